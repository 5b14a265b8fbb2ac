using SAPbouiCOM;
using SBO.UI.FormItems;
using System;
using System.Collections.Generic;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// Auto Adds Items and returns preconfigured B1 Form Items
    /// </summary>
    public class ButtonComboboxCollection : ItemCollection
    {
        /// <summary>
        /// Creates a new instance of a collection containing intelligent WinForm Methods to facility BusinessOne UI
        /// </summary>
        /// <param name="innerB1Form">The inner B1 form.</param>
        public ButtonComboboxCollection(B1Form innerB1Form)
            : base(innerB1Form)
        {
        }

        /// <summary>
        /// Shared worker for every Add, AddOk, AddBottomRight and AddToPane overload. A null or
        /// empty argument leaves that setting untouched, so callers pass null for whatever they do
        /// not set.
        /// </summary>
        private SBO.UI.FormItems.B1ButtonCombobox Create(string itemUid, bool displayDescription, string table, string field, string udsUid, int? width, int? height, int? panelevel,
                                               string caption)
        {
            //Create and default settings
            Item item = CreateItem(itemUid, BoFormItemTypes.it_BUTTON_COMBO, panelevel);

            // Size is set before any caller reads Height or Width, because the bottom placement in
            // the public overloads uses these values right after Create returns.
            item.DisplayDesc = displayDescription;
            if (width.HasValue) item.Width = width.Value;
            if (height.HasValue) item.Height = height.Value;

            // Item.Specific is cast to ButtonCombo, which holds only because the item was created
            // as it_BUTTON_COMBO just above.
            ButtonCombo buttonCombo = (ButtonCombo)item.Specific;

            // An empty caption is skipped rather than assigned, so the default caption is kept.
            if (!string.IsNullOrEmpty(caption)) buttonCombo.Caption = caption;

            // Table binding needs both table and field. If only one of them is given, no table
            // binding is made and nothing is thrown.
            if (!string.IsNullOrEmpty(table) && !string.IsNullOrEmpty(field))
            {
                try
                {
                    // The first argument true turns binding on. A failure here is rethrown with
                    // the table and field named, but only the inner message is kept, not the
                    // original exception or its stack.
                    buttonCombo.DataBind.SetBound(true, table, field);
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}", table, field, ex.Message));
                }
            }

            // This is checked separately from table binding. If a caller passes both a table field
            // and a UDS uid, SetBound runs twice and the UDS binding is applied last.
            if (!string.IsNullOrEmpty(udsUid))
            {
                try
                {
                    // An empty table name binds the item to the form's user data source with this
                    // uid, not to a database table.
                    buttonCombo.DataBind.SetBound(true, string.Empty, udsUid);
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, ex.Message));
                }
            }

            // Returns a fresh wrapper around the new item. The wrapper holds no state beyond the
            // item and the form.
            return new B1ButtonCombobox(item, this.InnerB1Form);
        }

        /// <summary>
        /// Add inline Button Combo
        /// </summary>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <returns></returns>
        public B1ButtonCombobox Add(string itemUid, string caption, bool displayDescription)
        {
            return Create(itemUid, displayDescription, null, null, null, null, null, null, caption);
        }

        /// <summary>
        /// Add Combobox on bottom left, AND setting DefaultButton
        /// </summary>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <returns></returns>
        public B1ButtonCombobox AddOk(string itemUid, string caption, bool displayDescription)
        {
            // Bottom-left placement with a 5-unit margin. This item also becomes the form's
            // default button.
            B1ButtonCombobox buttonCombobox = Create(itemUid, displayDescription, null, null, null, null, null, null, caption);

            buttonCombobox.Left = 5;
            // Top is measured up from the client area. For example, ClientHeight 300 and Height 19
            // give Top 276, which leaves 5 below the item.
            buttonCombobox.Top = this.InnerB1Form.ClientHeight - 5 - buttonCombobox.Height;

            // DefButton is replaced, so the last AddOk call on a form decides which item is the
            // default.
            InnerB1Form.DefButton = itemUid;

            return buttonCombobox;
        }

        /// <summary>
        /// Add Combobox on bottom right
        /// </summary>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <returns></returns>
        public B1ButtonCombobox AddBottomRight(string itemUid, string caption, bool displayDescription)
        {
            // Bottom-right placement uses the same 5-unit bottom margin as AddOk, but does not
            // touch DefButton.
            B1ButtonCombobox buttonCombobox = Create(itemUid, displayDescription, null, null, null, null, null, null, caption);

            buttonCombobox.Top = this.InnerB1Form.ClientHeight - 5 - buttonCombobox.Height;
            // Left uses the form's outer Width minus 20, not ClientHeight's counterpart. For
            // example, Width 400 and item Width 80 give Left 300.
            buttonCombobox.Left = this.InnerB1Form.Width - buttonCombobox.Width - 20;

            return buttonCombobox;
        }

        /// <summary>
        /// Add Combobox on bottom right
        /// </summary>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <param name="width">The width.</param>
        /// <returns></returns>
        public B1ButtonCombobox AddBottomRight(string itemUid, string caption, bool displayDescription, int width)
        {
            // The width is applied inside Create before Left is computed, so the right edge stays
            // 20 units in from the form's Width.
            B1ButtonCombobox buttonCombobox = Create(itemUid, displayDescription, null, null, null, width, null, null, caption);

            buttonCombobox.Top = this.InnerB1Form.ClientHeight - 5 - buttonCombobox.Height;
            buttonCombobox.Left = this.InnerB1Form.Width - buttonCombobox.Width - 20;

            return buttonCombobox;
        }

        /// <summary>
        /// Add inline Button Combo
        /// </summary>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <param name="width">The width.</param>
        /// <returns></returns>
        public B1ButtonCombobox Add(string itemUid, string caption, bool displayDescription, int width)
        {
            return Create(itemUid, displayDescription, null, null, null, width, null, null, caption);
        }

        /// <summary>
        /// Add inline Button Combo
        /// </summary>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns></returns>
        public B1ButtonCombobox Add(string itemUid, string caption, bool displayDescription, int width, int height)
        {
            return Create(itemUid, displayDescription, null, null, null, width, height, null, caption);
        }

        /// <summary>
        /// Add Combobox with binding
        /// </summary>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <param name="table">The table.</param>
        /// <param name="field">The field.</param>
        /// <returns></returns>
        public B1ButtonCombobox Add(string itemUid, bool displayDescription, string table, string field)
        {
            return Create(itemUid, displayDescription, table, field, null, null, null, null, null);
        }

        /// <summary>
        /// Add Combobox on bottom right with binding
        /// </summary>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <param name="table">The table.</param>
        /// <param name="field">The field.</param>
        /// <returns></returns>
        public B1ButtonCombobox AddBottomRight(string itemUid, bool displayDescription, string table, string field)
        {
            // Same bottom-right placement as the caption overloads, applied after any binding has
            // succeeded. A binding failure throws before the item is positioned.
            B1ButtonCombobox buttonCombobox = Create(itemUid, displayDescription, table, field, null, null, null, null, null);

            buttonCombobox.Top = this.InnerB1Form.ClientHeight - 5 - buttonCombobox.Height;
            buttonCombobox.Left = this.InnerB1Form.Width - buttonCombobox.Width - 20;

            return buttonCombobox;
        }

        /// <summary>
        /// Add Combobox on bottom right with binding
        /// </summary>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <param name="table">The table.</param>
        /// <param name="field">The field.</param>
        /// <param name="width">The width.</param>
        /// <returns></returns>
        public B1ButtonCombobox AddBottomRight(string itemUid, bool displayDescription, string table, string field,
                                       int width)
        {
            B1ButtonCombobox buttonCombobox = Create(itemUid, displayDescription, table, field, null, width, null, null, null);

            buttonCombobox.Top = this.InnerB1Form.ClientHeight - 5 - buttonCombobox.Height;
            buttonCombobox.Left = this.InnerB1Form.Width - buttonCombobox.Width - 20;

            return buttonCombobox;
        }

        /// <summary>
        /// Add Combobox on bottom left with binding, AND setting DefaultButton
        /// </summary>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <param name="table">The table.</param>
        /// <param name="field">The field.</param>
        /// <returns></returns>
        public B1ButtonCombobox AddOk(string itemUid, bool displayDescription, string table, string field)
        {
            // The table-bound variant of AddOk. If binding throws, the item stays on the form but
            // is neither positioned nor set as default.
            B1ButtonCombobox buttonCombobox = Create(itemUid, displayDescription, table, field, null, null, null, null, null);

            buttonCombobox.Left = 5;
            buttonCombobox.Top = this.InnerB1Form.ClientHeight - 5 - buttonCombobox.Height;

            InnerB1Form.DefButton = itemUid;

            return buttonCombobox;
        }

        /// <summary>
        /// Add Combobox with binding
        /// </summary>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <param name="table">The table.</param>
        /// <param name="field">The field.</param>
        /// <param name="width">The width.</param>
        /// <returns></returns>
        public B1ButtonCombobox Add(string itemUid, bool displayDescription, string table, string field, int width)
        {
            return Create(itemUid, displayDescription, table, field, null, width, null, null, null);
        }

        /// <summary>
        /// Add Combobox with binding
        /// </summary>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <param name="table">The table.</param>
        /// <param name="field">The field.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns></returns>
        public B1ButtonCombobox Add(string itemUid, bool displayDescription, string table, string field, int width, int height)
        {
            return Create(itemUid, displayDescription, table, field, null, width, height, null, null);
        }

        /// <summary>
        /// Add Combobox with binding to UDS
        /// </summary>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <param name="udsUid">The uds uid.</param>
        /// <returns></returns>
        public B1ButtonCombobox Add(string itemUid, bool displayDescription, string udsUid)
        {
            return Create(itemUid, displayDescription, null, null, udsUid, null, null, null, null);
        }

        /// <summary>
        /// Add Combobox on bottom left with binding to UDS
        /// </summary>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <param name="udsUid">The uds uid.</param>
        /// <returns></returns>
        public B1ButtonCombobox AddOk(string itemUid, bool displayDescription, string udsUid)
        {
            // The UDS-bound variant of AddOk. Placement and DefButton are set only after the UDS
            // binding succeeds.
            B1ButtonCombobox buttonCombobox = Create(itemUid, displayDescription, null, null, udsUid, null, null, null, null);

            buttonCombobox.Left = 5;
            buttonCombobox.Top = this.InnerB1Form.ClientHeight - 5 - buttonCombobox.Height;

            InnerB1Form.DefButton = itemUid;

            return buttonCombobox;
        }

        /// <summary>
        /// Add Combobox on bottom right with binding to UDS
        /// </summary>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <param name="udsUid">The uds uid.</param>
        /// <returns></returns>
        public B1ButtonCombobox AddBottomRight(string itemUid, bool displayDescription, string udsUid)
        {
            B1ButtonCombobox buttonCombobox = Create(itemUid, displayDescription, null, null, udsUid, null, null, null, null);

            buttonCombobox.Top = this.InnerB1Form.ClientHeight - 5 - buttonCombobox.Height;
            buttonCombobox.Left = this.InnerB1Form.Width - buttonCombobox.Width - 20;

            return buttonCombobox;
        }

        /// <summary>
        /// Add Combobox on bottom right with binding to UDS
        /// </summary>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <param name="udsUid">The uds uid.</param>
        /// <param name="width">The width.</param>
        /// <returns></returns>
        public B1ButtonCombobox AddBottomRight(string itemUid, bool displayDescription, string udsUid, int width)
        {
            B1ButtonCombobox buttonCombobox = Create(itemUid, displayDescription, null, null, udsUid, width, null, null, null);

            buttonCombobox.Top = this.InnerB1Form.ClientHeight - 5 - buttonCombobox.Height;
            buttonCombobox.Left = this.InnerB1Form.Width - buttonCombobox.Width - 20;

            return buttonCombobox;
        }

        /// <summary>
        /// Add Combobox with binding to UDS
        /// </summary>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <param name="udsUid">The uds uid.</param>
        /// <param name="width">The width.</param>
        /// <returns></returns>
        public B1ButtonCombobox Add(string itemUid, bool displayDescription, string udsUid, int width)
        {
            return Create(itemUid, displayDescription, null, null, udsUid, width, null, null, null);
        }

        /// <summary>
        /// Add Combobox with binding to UDS
        /// </summary>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <param name="udsUid">The uds uid.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns></returns>
        public B1ButtonCombobox Add(string itemUid, bool displayDescription, string udsUid, int width, int height)
        {
            return Create(itemUid, displayDescription, null, null, udsUid, width, height, null, null);
        }

        /// <summary>
        /// Add Combobox with pane
        /// </summary>
        /// <param name="panelevel">The panelevel.</param>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <param name="table">The table.</param>
        /// <param name="field">The field.</param>
        /// <returns></returns>
        public B1ButtonCombobox AddToPane(int panelevel, string itemUid, bool displayDescription, string table, string field)
        {
            // The pane level goes to CreateItem, so the item is created on that pane. No position
            // is set here.
            return Create(itemUid, displayDescription, table, field, null, null, null, panelevel, null);
        }

        /// <summary>
        /// Add Combobox with pane
        /// </summary>
        /// <param name="panelevel">The panelevel.</param>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <param name="table">The table.</param>
        /// <param name="field">The field.</param>
        /// <param name="width">The width.</param>
        /// <returns></returns>
        public B1ButtonCombobox AddToPane(int panelevel, string itemUid, bool displayDescription, string table, string field,
                                      int width)
        {
            return Create(itemUid, displayDescription, table, field, null, width, null, panelevel, null);
        }

        /// <summary>
        /// Add Combobox with pane
        /// </summary>
        /// <param name="panelevel">The panelevel.</param>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <param name="table">The table.</param>
        /// <param name="field">The field.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns></returns>
        public B1ButtonCombobox AddToPane(int panelevel, string itemUid, bool displayDescription, string table, string field,
                                      int width, int height)
        {
            return Create(itemUid, displayDescription, table, field, null, width, height, panelevel, null);
        }

        /// <summary>
        /// Add Combobox with pane
        /// </summary>
        /// <param name="panelevel">The panelevel.</param>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <param name="udsUid">The uds uid.</param>
        /// <param name="width">The width.</param>
        /// <returns></returns>
        public B1ButtonCombobox AddToPane(int panelevel, string itemUid, bool displayDescription, string udsUid, int width)
        {
            return Create(itemUid, displayDescription, null, null, udsUid, width, null, panelevel, null);
        }

        /// <summary>
        /// Add Combobox with pane
        /// </summary>
        /// <param name="panelevel">The panelevel.</param>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <param name="udsUid">The uds uid.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns></returns>
        public B1ButtonCombobox AddToPane(int panelevel, string itemUid, bool displayDescription, string udsUid, int width, int height)
        {
            return Create(itemUid, displayDescription, null, null, udsUid, width, height, panelevel, null);
        }

        /// <summary>
        /// Add Combobox with pane
        /// </summary>
        /// <param name="panelevel">The panelevel.</param>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <returns></returns>
        public B1ButtonCombobox AddToPane(int panelevel, string itemUid, string caption, bool displayDescription)
        {
            return Create(itemUid, displayDescription, null, null, null, null, null, panelevel, caption);
        }

        /// <summary>
        /// Add Combobox with pane
        /// </summary>
        /// <param name="panelevel">The panelevel.</param>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <param name="width">The width.</param>
        /// <returns></returns>
        public B1ButtonCombobox AddToPane(int panelevel, string itemUid, string caption, bool displayDescription, int width)
        {
            return Create(itemUid, displayDescription, null, null, null, width, null, panelevel, caption);
        }

        /// <summary>
        /// Add Combobox with pane
        /// </summary>
        /// <param name="panelevel">The panelevel.</param>
        /// <param name="itemUid">The item uid.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="displayDescription">if set to <c>true</c> [display description].</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns></returns>
        public B1ButtonCombobox AddToPane(int panelevel, string itemUid, string caption, bool displayDescription, int width, int height)
        {
            return Create(itemUid, displayDescription, null, null, null, width, height, panelevel, caption);
        }

        /// <summary>
        /// Mass set valid values
        /// </summary>
        /// <param name="validValues">The valid values.</param>
        /// <param name="buttomComboboxes">The buttom comboboxes.</param>
        public void MassSetValidValues(Dictionary<string, string> validValues, params B1ButtonCombobox[] buttomComboboxes)
        {
            // Each combobox gets the same dictionary. An empty params array does nothing.
            foreach (B1ButtonCombobox buttonCombobox in buttomComboboxes)
            {
                buttonCombobox.SetValidValues(validValues);
            }
        }

        /// <summary>
        /// Mass set valid values
        /// </summary>
        /// <param name="validValues">The valid values.</param>
        /// <param name="buttonComboUids">The button combo uids.</param>
        public void MassSetValidValues(Dictionary<string, string> validValues, params string[] buttonComboUids)
        {
            // The uids are looked up through the form's ComboBoxes collection, not through this
            // collection.
            ComboBoxCollection comboBoxCollection = InnerB1Form.ComboBoxes;

            foreach (string buttonComboUid in buttonComboUids)
            {
                // Each uid must match an existing item on the form. This loop has no check before
                // the lookup.
                comboBoxCollection[buttonComboUid].SetValidValues(validValues);
            }
        }

        /// <summary>
        /// Gets the specified item UID.
        /// </summary>
        /// <value>The <see cref="B1ButtonCombobox" />.</value>
        public B1ButtonCombobox this[string itemUid]
        {
            // Every access builds a new wrapper, so two reads with the same uid give different
            // objects for the same item.
            get { return new B1ButtonCombobox(this.GetItem(itemUid), InnerB1Form); }
        }
    }
}
