/*
 * Creates and fetches check box items on a B1Form. Every Add overload first creates the item
 * through the base overload, which sets the caption via LanguageHandler.PrepareCaption. Depending
 * on the overload it then binds the check box to a table field or to a user data source, and sets
 * the width. The AddToPane overloads follow the same pattern but create the item on a given pane
 * level. A binding failure is rethrown as a plain Exception whose message names the table and
 * field, or the data source UID, and includes the original error text.
 */
using System;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI.FormItems;

// ReSharper disable once CheckNamespace

namespace SBO.UI.FormItemCollections
{
    #region CheckBoxCollection

    public class CheckBoxCollection : ItemCollection
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckBoxCollection" /> class.
        /// </summary>
        /// <param name="innerB1Form">The inner B1 form.</param>
        public CheckBoxCollection(B1Form innerB1Form) : base(innerB1Form)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the <see cref="B1CheckBox" /> with the specified item UID.
        /// </summary>
        /// <value></value>
        public B1CheckBox this[string itemUid]
        {
            // Does not create anything; each access wraps the existing item with that UID in a new
            // B1CheckBox.
            get { return new B1CheckBox(GetItem(itemUid), InnerB1Form); }
        }

        #endregion

        #region Functions and subs

        /// <summary>
        /// Base overload used by every other Add overload. The cast of Specific to CheckBox holds
        /// because the item is created as it_CHECK_BOX.
        /// </summary>
        public B1CheckBox Add(string itemUid, string caption)
        {
            Item item = CreateItem(itemUid, BoFormItemTypes.it_CHECK_BOX);

            var checkBox = (CheckBox) item.Specific;

            checkBox.Caption = LanguageHandler.PrepareCaption(caption);

            return new B1CheckBox(item, InnerB1Form);
        }

        public B1CheckBox Add(string itemUid, string caption, int width)
        {
            B1CheckBox b1CheckBox = Add(itemUid, caption);

            b1CheckBox.Width = width;

            return b1CheckBox;
        }

        /// <summary>
        /// Binds to a table field. The check box already exists when binding is tried, so a failed
        /// binding throws after the item has been added to the form.
        /// </summary>
        public B1CheckBox Add(string itemUid, string caption, string table, string field)
        {
            B1CheckBox b1CheckBox = Add(itemUid, caption);

            try
            {
                //Associate the check box with the table field
                b1CheckBox.InnerCheckBox.DataBind.SetBound(true, table, field);
            }
            catch (Exception ex)
            {
                // The new exception carries only the original message text, plus a reminder that
                // user-defined tables are named with a leading '@'.
                throw new Exception(string.Format("Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}", table, field, ex.Message));
            }
            return b1CheckBox;
        }

        public B1CheckBox Add(string itemUid, string caption, string udsUid)
        {
            B1CheckBox b1CheckBox = Add(itemUid, caption);
            try
            {
                // An empty table name binds the check box to the user data source with this UID
                // instead of to a table field.
                b1CheckBox.InnerCheckBox.DataBind.SetBound(true, string.Empty, udsUid);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, ex.Message));
            }
            return b1CheckBox;
        }

        /// <summary>
        /// The width is set only after binding succeeds; if binding throws, the width is left
        /// unchanged.
        /// </summary>
        public B1CheckBox Add(string itemUid, string caption, string udsUid, int width)
        {
            B1CheckBox b1CheckBox = Add(itemUid, caption);

            try
            {
                b1CheckBox.InnerCheckBox.DataBind.SetBound(true, string.Empty, udsUid);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, ex.Message));
            }
            b1CheckBox.Width = width;

            return b1CheckBox;
        }

        /// <summary>
        /// Reuses the table-field overload, so the binding happens first and the width is set
        /// afterwards.
        /// </summary>
        public B1CheckBox Add(string itemUid, string caption, string table, string field, int width)
        {
            B1CheckBox b1CheckBox = Add(itemUid, caption, table, field);

            b1CheckBox.Width = width;

            return b1CheckBox;
        }

        //panel levels
        public B1CheckBox AddToPane(int panelevel, string itemUid, string caption)
        {
            // Same as the base Add, except CreateItem places the new item on the given pane level.
            Item item = CreateItem(itemUid, BoFormItemTypes.it_CHECK_BOX, panelevel);
            var checkBox = (CheckBox) item.Specific;

            checkBox.Caption = LanguageHandler.PrepareCaption(caption);

            return new B1CheckBox(item, InnerB1Form);
        }

        /// <summary>
        /// Sets the width and then applies the pane level again through Panelevel.
        /// </summary>
        public B1CheckBox AddToPane(int panelevel, string itemUid, string caption, int width)
        {
            B1CheckBox b1CheckBox = AddToPane(panelevel, itemUid, caption);

            b1CheckBox.Width = width;

            b1CheckBox.Panelevel(panelevel);

            return b1CheckBox;
        }

        /// <summary>
        /// Table-field binding for a pane item; on failure it throws the same message as the
        /// non-pane overload.
        /// </summary>
        public B1CheckBox AddToPane(int panelevel, string itemUid, string caption, string table, string field)
        {
            B1CheckBox b1CheckBox = AddToPane(panelevel, itemUid, caption);
            try
            {
                //Associate the check box with the table field
                b1CheckBox.InnerCheckBox.DataBind.SetBound(true, table, field);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}", table, field, ex.Message));
            }
            return b1CheckBox;
        }

        /// <summary>
        /// Applies the pane level again before binding to the user data source.
        /// </summary>
        public B1CheckBox AddToPane(int panelevel, string itemUid, string caption, string udsUid)
        {
            B1CheckBox b1CheckBox = AddToPane(panelevel, itemUid, caption);

            b1CheckBox.Panelevel(panelevel);

            try
            {
                b1CheckBox.InnerCheckBox.DataBind.SetBound(true, string.Empty, udsUid);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, ex.Message));
            }
            return b1CheckBox;
        }

        /// <summary>
        /// Unlike the non-pane version, the width is set before binding, so it stays set even when
        /// binding throws.
        /// </summary>
        public B1CheckBox AddToPane(int panelevel, string itemUid, string caption, string udsUid, int width)
        {
            B1CheckBox b1CheckBox = AddToPane(panelevel, itemUid, caption);

            b1CheckBox.Panelevel(panelevel);

            b1CheckBox.Width = width;

            try
            {
                b1CheckBox.InnerCheckBox.DataBind.SetBound(true, string.Empty, udsUid);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, ex.Message));
            }
            return b1CheckBox;
        }

        /// <summary>
        /// Reuses the pane table-field overload, then sets the width and applies the pane level
        /// once more.
        /// </summary>
        public B1CheckBox AddToPane(int panelevel, string itemUid, string caption, string table, string field, int width)
        {
            B1CheckBox b1CheckBox = AddToPane(panelevel, itemUid, caption, table, field);

            b1CheckBox.Width = width;

            b1CheckBox.Panelevel(panelevel);

            return b1CheckBox;
        }

        #endregion
    }

    #endregion
}
