using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Provides wrapper functions for the B1 picture box
    /// </summary>
    public class B1PictureBox : B1Item
    {
        public B1PictureBox(Item innerItem, B1Form innerB1Form)
            : base(innerItem, innerB1Form)
        {
        }

        public PictureBox InnerPictureBox { get { return _cachedInnerSpecific ?? (_cachedInnerSpecific = (PictureBox)InnerItem.Specific); } }

        /// <summary>
        /// Gets or sets the path of the picture shown
        /// </summary>
        public string Picture
        {
            set { InnerPictureBox.Picture = value; }
            get { return InnerPictureBox.Picture; }
        }

        public DataBind DataBind
        {
            get { return InnerPictureBox.DataBind; }
        }

        private PictureBox _cachedInnerSpecific;
    }
}
