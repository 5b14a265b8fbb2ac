using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// Creates and wraps static text items on the owning form.
    /// </summary>
    public class StaticTextCollection : ItemCollection
    {
        public StaticTextCollection(B1Form innerB1Form) : base(innerB1Form)
        {
        }

        #region Methods
        /// <summary>
        /// Creates a new <see cref="B1StaticText"/> and returns a <see cref="B1StaticText"/> 
        /// referencing that's newly created <see cref="B1StaticText"/>
        /// </summary>
        /// <param name="itemUid">The itemId of the <see cref="B1StaticText"/></param>
        /// <param name="caption">The text that should be displayed by the newly created <see cref="B1StaticText"/></param>
        /// <returns>A new <see cref="B1StaticText"/> and returns a <see cref="B1StaticText"/> referencing 
        /// that's newly created <see cref="B1StaticText"/></returns>
        public B1StaticText Add(string itemUid, string caption)
        {
            // Caption can only be set through the StaticText specific object, not through the
            // generic item.
            var item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_STATIC);
            var staticText = (SAPbouiCOM.StaticText)item.Specific;
            staticText.Caption = caption;

            // The wrapper refers to the same form item, so later changes to it apply to the item
            // on the form.
            return new B1StaticText(item, InnerB1Form);
        }

        /// <summary>
        /// Creates a new <see cref="B1StaticText"/> and returns a <see cref="B1StaticText"/> referencing that's newly 
        /// created <see cref="B1StaticText"/>
        /// </summary>
        /// <param name="itemUid">The itemId of the <see cref="B1StaticText"/></param>
        /// <param name="caption">The text that should be displayed by the newly created <see cref="B1StaticText"/></param>
        /// <param name="width">The width of the <see cref="B1StaticText"/> in total</param>
        /// <returns>A new <see cref="B1StaticText"/> and returns a <see cref="B1StaticText"/> referencing 
        /// that's newly created <see cref="B1StaticText"/></returns>
        public B1StaticText Add(string itemUid, string caption, int width)
        {
            var b1StaticText = Add(itemUid, caption);
            // Width is set after the item is created and the caption assigned, and it applies to
            // the whole item.
            b1StaticText.Width = width;
            return b1StaticText;
        }

        /// <summary>
        /// Creates a new <see cref="B1StaticText"/> and returns a <see cref="B1StaticText"/> referencing that's 
        /// newly created <see cref="B1StaticText"/>
        /// </summary>
        /// <param name="panelevel">The paneLevel to draw the <see cref="B1StaticText"/></param>
        /// <param name="itemUid">The itemId of the <see cref="B1StaticText"/></param>
        /// <param name="caption">The text that should be displayed by the newly created <see cref="B1StaticText"/></param>
        /// <returns>A new <see cref="B1StaticText"/> and returns a <see cref="B1StaticText"/> referencing that's newly 
        /// created <see cref="B1StaticText"/></returns>
        public B1StaticText AddToPane(int panelevel, string itemUid, string caption)
        {
            // The pane level goes to CreateItem; otherwise this matches Add.
            var item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_STATIC, panelevel);
            var staticText = (SAPbouiCOM.StaticText)item.Specific;
            staticText.Caption = caption;
            return new B1StaticText(item, InnerB1Form);
        }

        /// <summary>
        /// Creates a new <see cref="B1StaticText"/> and returns a <see cref="B1StaticText"/> referencing that's newly 
        /// created <see cref="B1StaticText"/>
        /// </summary>
        /// <param name="panelevel">The paneLevel to draw the <see cref="B1StaticText"/></param>
        /// <param name="itemUid">The itemId of the <see cref="B1StaticText"/></param>
        /// <param name="caption">The text that should be displayed by the newly created <see cref="B1StaticText"/></param>
        /// <param name="width">The width of the <see cref="B1StaticText"/> in total</param>
        /// <returns>A new <see cref="B1StaticText"/> and returns a <see cref="B1StaticText"/> referencing that's newly 
        /// created <see cref="B1StaticText"/></returns>
        public B1StaticText AddToPane(int panelevel, string itemUid, string caption, int width)
        {
            // The width is applied after pane creation, in the same way as the Add overload with a
            // width.
            var b1StaticText = AddToPane(panelevel, itemUid, caption);
            b1StaticText.Width = width;
            return b1StaticText;
        }
        #endregion

        #region Indexers
        /// <summary>
        /// Returns a <see cref="B1StaticText"/> referencing the form item with the specified <see cref="ItemCollection.IUidId"/>
        /// </summary>
        /// <param name="uid">The <see cref="ItemCollection.IUidId"/> of the item to return a <see cref="B1StaticText"/> to</param>
        /// <returns>A <see cref="B1StaticText"/> referencing the form item with the specified <see cref="ItemCollection.IUidId"/></returns>
        public B1StaticText this[string uid]
        {
            // Each access builds a new wrapper around the item GetItem returns, so no wrapper
            // state is kept between calls.
            get { return new B1StaticText(GetItem(uid), InnerB1Form); }
        }
        #endregion
    }
}
