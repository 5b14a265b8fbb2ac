using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// Collection containing all <see cref="T:B1Rectangle"/>s in a <see cref="T:B1Form"/>.
    /// </summary>
    public class RectangleCollection : ItemCollection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RectangleCollection"/> class.
        /// </summary>
        /// <param name="innerB1Form">The inner B1 form.</param>
        public RectangleCollection(B1Form innerB1Form)
            : base(innerB1Form)
        { }

        /// <summary>
        /// Adds a new rectangle.
        /// </summary>
        /// <param name="itemUid">The item UID.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns></returns>
        public B1Rectangle Add(string itemUid, int width, int height)
        {
            // The item is created first and then sized; the caller still sets its position.
            SAPbouiCOM.Item sapItem = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_RECTANGLE);
            sapItem.Width = width;
            sapItem.Height = height;
            // The rectangle is tied to this form so that later calls act on the same form.
            return new B1Rectangle(sapItem, InnerB1Form);
        }

        /// <summary>
        /// Adds a new Rectangle which "floats" on a certain panelevel.
        /// </summary>
        /// <param name="panelevel">The panelevel.</param>
        /// <param name="itemUid">The item UID.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns></returns>
        public B1Rectangle AddToPane(int panelevel, string itemUid, int width, int height)
        {
            // The pane level decides on which tab or pane the rectangle shows; the constants in
            // Panelevel hold such numbers for standard windows.
            SAPbouiCOM.Item sapItem = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_RECTANGLE, panelevel);
            sapItem.Width = width;
            sapItem.Height = height;
            return new B1Rectangle(sapItem, InnerB1Form);
        }

        /// <summary>
        /// Gets the <see cref="SBO.UI.FormItems.B1Rectangle"/> with the specified item UID.
        /// </summary>
        /// <value></value>
        public B1Rectangle this[string itemUid]
        {
            // The item must already exist on the form; a new wrapper is returned on each access.
            get { return new B1Rectangle(GetItem(itemUid), InnerB1Form); }
        }
    }
}
