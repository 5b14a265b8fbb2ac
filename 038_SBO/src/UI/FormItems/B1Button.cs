using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Provides wrapper functions for the B1 button
    /// </summary>
    public class B1Button : B1Item
    {
        public B1Button(Item innerItem, B1Form innerB1Form)
            : base(innerItem, innerB1Form)
        {
        }

        public Button InnerButton { get { return _cachedInnerSpecific ?? (_cachedInnerSpecific = (Button)InnerItem.Specific); } }

        /// <summary>
        /// Gets or sets the caption
        /// </summary>
        public string Caption
        {
            set { InnerButton.Caption = value; }
            get { return InnerButton.Caption; }
        }

        private Button _cachedInnerSpecific;
    }
}
