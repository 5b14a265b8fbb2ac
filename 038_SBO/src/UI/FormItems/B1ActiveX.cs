/*
 * Extends the general item wrapper for an item whose specific object is an ActiveX host, exposing
 * the hosted object and its class ID.
 */
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
  public class B1ActiveX : B1Item
  {
    /// <summary>
    /// Filled on the first read of InnerActiveX, so the Specific cast runs once per wrapper. A
    /// non-ActiveX item makes that cast throw.
    /// </summary>
    private ActiveX _cachedInnerSpecific;
    public B1ActiveX(Item innerItem, B1Form innerB1Form) : base(innerItem, innerB1Form)
    {
    }
    public ActiveX InnerActiveX
    {
      get { return _cachedInnerSpecific ?? (_cachedInnerSpecific = (ActiveX) InnerItem.Specific); }
    }

    #region ActiveX exposed properties
    public object Object
    {
      get { return InnerActiveX.Object; }
    }
    public string ClassID
    {
      get { return InnerActiveX.ClassID; }
      set { InnerActiveX.ClassID = value; }
    }

    #endregion
  }
}
