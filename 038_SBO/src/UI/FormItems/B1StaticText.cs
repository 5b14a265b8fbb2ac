/*
 * Wraps a B1 static text item and exposes its caption. The item's Specific object is cast to
 * StaticText on first use and cached, so later Caption reads and writes reuse the same object.
 */
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Provides wrapper functions for the B1 staic text
    /// </summary>
    public class B1StaticText : B1Item
    {
        /// <summary>
        /// Initializes a new B1StaticText instance
        /// </summary>
        /// <param name="innerItem"></param>
        public B1StaticText(SAPbouiCOM.Item innerItem,B1Form innerB1Form)
            :base(innerItem,innerB1Form)
        {
            
        }

        /// <summary>
        /// The ?? assignment fills the cache on first access.
        /// </summary>
        public StaticText InnerStaticText { get { return _cachedInnerSpecific ?? (_cachedInnerSpecific = (StaticText)InnerItem.Specific); } }

        /// <summary>
        /// Gets or sets the caption
        /// </summary>
        public string Caption
        {
            set { InnerStaticText.Caption = value; }
            get { return InnerStaticText.Caption; }
        }

        private StaticText _cachedInnerSpecific;
    }
}
