using SBO.UI.FormItems;
using SBOItemType = SAPbouiCOM.BoFormItemTypes;

namespace SBO.UI.FormItemCollections
{
  /// <summary>
  /// Creates and looks up ActiveX items on one form, wrapping each raw item in a B1ActiveX tied to
  /// that form.
  /// </summary>
  public class ActiveXCollection : ItemCollection
  {
    public ActiveXCollection(B1Form innerB1Form) : base(innerB1Form) { }

    /// <summary>
    /// Adds a new item of the ActiveX type to the form under the given unique ID.
    /// </summary>
    public B1ActiveX Add(string itemUid)
    {
      var item = CreateItem(itemUid, SBOItemType.it_ACTIVE_X);
      return new B1ActiveX(item, InnerB1Form);
    }

    /// <summary>
    /// Each lookup builds a new wrapper, so two reads of the same ID give different objects.
    /// </summary>
    public B1ActiveX this[string itemUid]
    {
      get
      {
        var item = GetItem(itemUid);
        return new B1ActiveX(item, InnerB1Form);
      }
    }
  }
}
