using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// <para>Represents a collection of option buttons for a Form</para>
    /// </summary>
    public class OptionBtnCollection : ItemCollection
    {
        /// <summary>
        /// Each Add returns a new wrapper around the created item; the wrapper is not stored in
        /// this collection.
        /// </summary>
        public OptionBtnCollection(B1Form innerB1Form)
            : base(innerB1Form)
        {
        }

        /// <summary>
        /// Adds a new item to the collection
        /// </summary>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="caption">Caption of the item</param>
        /// <param name="udsUid">UDS to bind the display value (use empty string if you dont want to bind the item)</param>
        /// <param name="groupWith">Uid of the item to group with (use empty string if you dont want to group the item)</param>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1OptionBtn Add(string itemUid, string caption, string udsUid, string groupWith)
        {
            // CreateItem enforces the UID rules, so a too long or duplicate UID fails before any
            // binding is attempted.
            Item newItem = CreateItem(itemUid, BoFormItemTypes.it_OPTION_BUTTON);

            OptionBtn innerOptionBtn = (OptionBtn)newItem.Specific;
            // Binding happens before the caption and grouping; an empty udsUid leaves the item
            // unbound.
            if (!string.IsNullOrEmpty(udsUid))
                innerOptionBtn.DataBind.SetBound(true, string.Empty, udsUid);
            // On a Hebrew UI, accelerator ampersands are stripped from the caption.
            innerOptionBtn.Caption = LanguageHandler.PrepareCaption(caption);

            // Grouping is skipped for null or empty groupWith; the target item must already exist
            // on the form.
            if (!string.IsNullOrEmpty(groupWith))
                innerOptionBtn.GroupWith(groupWith);

            return new B1OptionBtn(newItem, InnerB1Form);
        }

        /// <summary>
        /// Adds a new item to the collection
        /// </summary>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="caption">Caption of the item</param>
        /// <param name="table">Table to bind the display value</param>
        /// <param name="field">Field to bind the display value</param>
        /// <param name="groupWith">Uid of the item to group with (use empty string if you dont want to group the item)</param>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1OptionBtn Add(string itemUid, string caption, string table, string field, string groupWith)
        {
            Item newItem = CreateItem(itemUid, BoFormItemTypes.it_OPTION_BUTTON);

            OptionBtn innerOptionBtn = (OptionBtn)newItem.Specific;
            // Binds to a table field instead of a user data source; user-defined tables need their
            // '@' prefix.
            innerOptionBtn.DataBind.SetBound(true, table, field);
            innerOptionBtn.Caption = LanguageHandler.PrepareCaption(caption);

            if (!string.IsNullOrEmpty(groupWith))
                innerOptionBtn.GroupWith(groupWith);

            return new B1OptionBtn(newItem, InnerB1Form);
        }

        /// <summary>
        /// Adds a new item to a pane of the form
        /// </summary>
        /// <param name="panelevel">Pane to add</param>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="caption">Caption of the item</param>
        /// <param name="udsUid">UDS to bind the display value (use empty string if you dont want to bind the item)</param>
        /// <param name="groupWith">Uid of the item to group with (use empty string if you dont want to group the item)</param>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1OptionBtn AddToPane(int panelevel, string itemUid, string caption, string udsUid, string groupWith)
        {
            // Same as Add, but the item is created on the given pane level.
            Item newItem = CreateItem(itemUid, BoFormItemTypes.it_OPTION_BUTTON, panelevel);

            OptionBtn innerOptionBtn = (OptionBtn)newItem.Specific;
            if (!string.IsNullOrEmpty(udsUid))
                innerOptionBtn.DataBind.SetBound(true, string.Empty, udsUid);
            innerOptionBtn.Caption = LanguageHandler.PrepareCaption(caption);

            if (!string.IsNullOrEmpty(groupWith))
                innerOptionBtn.GroupWith(groupWith);

            return new B1OptionBtn(newItem, InnerB1Form);
        }

        /// <summary>
        /// Adds a new item to a pane of the form
        /// </summary>
        /// <param name="panelevel">Pane to add</param>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="caption">Caption of the item</param>
        /// <param name="table">Table to bind the display value</param>
        /// <param name="field">Field to bind the display value</param>
        /// <param name="groupWith">Uid of the item to group with (use empty string if you dont want to group the item)</param>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1OptionBtn AddToPane(int panelevel, string itemUid, string caption, string table, string field, string groupWith)
        {
            Item newItem = CreateItem(itemUid, BoFormItemTypes.it_OPTION_BUTTON, panelevel);

            OptionBtn innerOptionBtn = (OptionBtn)newItem.Specific;
            innerOptionBtn.DataBind.SetBound(true, table, field);
            innerOptionBtn.Caption = LanguageHandler.PrepareCaption(caption);

            if (!string.IsNullOrEmpty(groupWith))
                innerOptionBtn.GroupWith(groupWith);

            return new B1OptionBtn(newItem, InnerB1Form);
        }

        /// <summary>
        /// Get the specified option button in the collection by UniqueId
        /// </summary>
        /// <param name="itemUid">UniqueID of the item</param>
        /// <returns>The requested object</returns>
        public B1OptionBtn this[string itemUid]
        {
            // Each access builds a fresh wrapper; an unknown UID fails inside GetItem.
            get { return new B1OptionBtn(GetItem(itemUid), InnerB1Form); }
        }
    }
}
