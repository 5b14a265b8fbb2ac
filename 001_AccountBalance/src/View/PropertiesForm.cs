/*
 * Shows a fixed-size dialog that lists each GroupName from OCQG, in GroupCode order, as a
 * checkable grid row for the form that opened it. OpenForm loads the layout from saved XML, or
 * builds and saves it the first time, then fills the grid with every row unchecked, selects Or and
 * stores the opener's UID in a user datasource. On OK, SelectProperties folds the checkbox column
 * into a Y/N string, counts the Y rows, and hands them with the ignore flag and the and/or choice
 * to MainForm.UpdateProperties for that opener. Clicking the title of the checkbox column toggles
 * every row at once.
 */
using System;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.DI.Metadata;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using AccountBalance.IXVONIX;

namespace AccountBalance.View
{
    public class PropertiesForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used as the key of the saved XML layout, in Module's event filter, and to route events
        /// in EventItem.
        /// </summary>
        public const string FormType = "BOY_10_PROPERTIES";

        #region User interface structs

        /// <summary>
        /// Item UIDs are used both when building the form and when matching events; a layout
        /// already saved to XML keeps the UIDs it was saved with.
        /// </summary>
        private struct Buttons
        {
            public const string ClearSelection = "BOY_1";
            public const string SelectAll = "BOY_2";
            public const string Ok = "BOY_10";
        }

        private struct CheckBoxes
        {
            public const string IgnoreProperties = "BOY_3";
        }

        private struct OptionButtons
        {
            public const string Or = "BOY_4";

            public const string And = "BOY_5";
        }

        private struct StaticTexts
        {
            public const string Link = "BOY_6";
        }

        private struct Grids
        {
            public struct GridProperties
            {
                public const string Uid = "BOY_7";

                public struct DataTable
                {
                    public const string Uid = "BOY_8";

                    /// <summary>
                    /// These names double as the aliases in the OCQG query in OpenForm, so the
                    /// query result maps onto the declared columns.
                    /// </summary>
                    public struct Columns
                    {
                        public const string Property = "PROPERTY";
                        public const string CheckBox = "CHECKBOX";
                    }
                }
            }
        }

        private struct UserDatasources
        {
            /// <summary>
            /// User datasources hold the ignore checkbox value, the shared value of the Or/And
            /// option group, and up to 20 characters of the opener's UID.
            /// </summary>
            public const string IgnoreProperties = "BOY_3U";
            public const string And = "BOY_5U";
            public const string ParentForm = "BOY_9U";
        }

        #endregion User interface structs

        public PropertiesForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// Receives the item events let through by Module's filter. DisableGridColumnSelect runs
        /// before the form-type check and is given this form's type itself; only after that check
        /// are button and header presses dispatched.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            pVal.DisableGridColumnSelect(FormType, Grids.GridProperties.Uid);
            if (pVal.FormTypeEx != FormType)
                return;
            if (pVal.IsItemPressed(Buttons.Ok))
                SelectProperties(eventForm);
            if (pVal.IsItemPressed(Buttons.ClearSelection))
                SelectOrDeselectAllPropertiesInGrid(eventForm, "N");
            if (pVal.IsItemPressed(Buttons.SelectAll))
                SelectOrDeselectAllPropertiesInGrid(eventForm, "Y");
            // Row -1 is the grid header, so pressing the checkbox column title toggles all rows;
            // it is handled in the Before phase, ahead of the grid's own handling.
            if (pVal.IsItemPressed(Grids.GridProperties.Uid, "CHECKBOX", EventState.Before) && pVal.Row == -1)
                CheckAndSelectAllOrNoCheckBoxesInProperties(eventForm);
        }

        #region User interface methods

        /// <summary>
        /// Reuses a layout saved as XML when GetFromXml finds one; otherwise it builds the
        /// datasources, table, grid and controls, positions them and saves the result, so the build
        /// runs only until the first save.
        /// </summary>
        private static B1Form DesignFormProperties()
        {
            var formProperties = B1Form.GetFromXml(FormType);
            if (formProperties == null)
            {
                formProperties = new B1Form(SboTranslation.Properties, FormType, BoFormBorderStyle.fbs_Fixed, 365, 350, false);
                formProperties.UserDatasources.Add(UserDatasources.IgnoreProperties, BoDataType.dt_SHORT_TEXT, 1);
                formProperties.UserDatasources.Add(UserDatasources.And, BoDataType.dt_SHORT_TEXT, 1);
                formProperties.UserDatasources.Add(UserDatasources.ParentForm, BoDataType.dt_SHORT_TEXT, 20);

                var table = formProperties.DataTables.Add(Grids.GridProperties.DataTable.Uid);
                table.Columns.Add(Grids.GridProperties.DataTable.Columns.Property, BoFieldsType.ft_AlphaNumeric, 50);
                table.Columns.Add(Grids.GridProperties.DataTable.Columns.CheckBox, BoFieldsType.ft_Integer, 1);

                var grid = formProperties.Grids.Add(Grids.GridProperties.Uid, table, 335, 240, BoMatrixSelect.ms_Auto);
                var checkBox = formProperties.CheckBoxes.Add(CheckBoxes.IgnoreProperties, Translation.IgnoreProperties, UserDatasources.IgnoreProperties, 100);
                var clearSelectionButton = formProperties.Buttons.Add(Buttons.ClearSelection, Translation.ClearSelection, 100);
                var selectAllButton = formProperties.Buttons.Add(Buttons.SelectAll, SboTranslation.SelectAll, 100);
                formProperties.Buttons.AddCancel();
                formProperties.Buttons.AddOk(Buttons.Ok, SboTranslation.Ok);
                var and = formProperties.OptionBtns.Add(OptionButtons.And, SboTranslation.And, UserDatasources.And, string.Empty);
                // Both options are bound to the same datasource, which makes them one group; the
                // last argument links Or to And.
                var or = formProperties.OptionBtns.Add(OptionButtons.Or, SboTranslation.Or, UserDatasources.And, OptionButtons.And);
                var link = formProperties.StaticTexts.Add(StaticTexts.Link, Translation.Link, 20);

                // "2" is the UID SAP Business One gives the Cancel button, so the two extra
                // buttons line up to its right.
                clearSelectionButton.PlaceRightTo("2", 2);
                selectAllButton.PlaceRightTo(clearSelectionButton, 2);
                grid.Move(5, 45);
                checkBox.Move(5, 5);
                or.Move(285, 5);
                and.PlaceBelow(or, 2);
                link.PlaceLeftTo(or, 2);

                formProperties.AddSupportForHebrewLanguage();
                formProperties.SaveToXML();
            }
            return formProperties;
        }

        public static void OpenForm(B1Form eventForm)
        {
            var formProperties = DesignFormProperties();
            // The finally block unfreezes the form even when the query or the column setup throws.
            try
            {
                formProperties.Freeze();
                // SelectProperties reads this UID later to tell MainForm which opener to update.
                formProperties.UserDatasources[UserDatasources.ParentForm].ValueAsString = eventForm.UniqueID;

                var gridProperties = formProperties.Grids[Grids.GridProperties.Uid];
                var dataTablePropertiesInGrid = formProperties.DataTables[Grids.GridProperties.DataTable.Uid];
                // Every row starts unchecked ('N'), whatever was chosen last time. Rows come in
                // GroupCode order, which fixes the position of each flag in the string built by
                // SelectProperties.
                dataTablePropertiesInGrid.ExecuteQuery($"SELECT GroupName AS {Grids.GridProperties.DataTable.Columns.Property}, 'N' AS {Grids.GridProperties.DataTable.Columns.CheckBox} FROM OCQG ORDER BY GroupCode");
                var checkBoxColumnProperties = gridProperties.CheckBoxColumns[Grids.GridProperties.DataTable.Columns.CheckBox];
                checkBoxColumnProperties.Title = string.Empty;
                var propertyColumnProperties = gridProperties.EditTextColumns[Grids.GridProperties.DataTable.Columns.Property];
                propertyColumnProperties.Title = SboTranslation.Property;
                // Property names are read-only, so only the checkbox column can be changed.
                propertyColumnProperties.Editable = false;
                // Or is the default each time the form opens.
                formProperties.OptionBtns[OptionButtons.Or].Selected = true;
                gridProperties.AutoResizeColumns();
            }
            finally
            {
                formProperties.UnFreeze();
            }
        }

        #endregion User interface methods

        /// <summary>
        /// Toggles all rows from the header. If any row is Y, the loop stops there and every row is
        /// cleared; if none is, every row is set. Rows N, Y, N stop at the second row and become N,
        /// N, N, while rows N, N become Y, Y. An empty table is left as it is.
        /// </summary>
        private static void CheckAndSelectAllOrNoCheckBoxesInProperties(B1Form eventForm)
        {
            var dataTablePropertiesInGrid = eventForm.DataTables[Grids.GridProperties.DataTable.Uid];
            if (dataTablePropertiesInGrid.Rows.Count > 0)
            {
                var selectAll = true;
                for (var i = 0; i < dataTablePropertiesInGrid.Rows.Count && selectAll != false; i++)
                {
                    var value = dataTablePropertiesInGrid.GetValueAsString(Grids.GridProperties.DataTable.Columns.CheckBox, i);
                    if (value == "Y")
                        selectAll = false;
                }
                SelectOrDeselectAllPropertiesInGrid(eventForm, selectAll ? "Y" : "N");
            }
        }

        /// <summary>
        /// Concatenates the checkbox value of every row in grid order, so rows Y, N, Y give "YNY"
        /// with a count of 2. The Or option maps to "O" and otherwise "A"; the ignore checkbox maps
        /// to "Y" or "N".
        /// </summary>
        private static void SelectProperties(B1Form propertiesForm)
        {
            var dataTablePropertiesInGrid = propertiesForm.DataTables[Grids.GridProperties.DataTable.Uid];
            var allProperties = string.Empty;
            var selectedProperties = 0;
            for (var i = 0; i < dataTablePropertiesInGrid.Rows.Count; i++)
            {
                var value = dataTablePropertiesInGrid.GetValueAsString(Grids.GridProperties.DataTable.Columns.CheckBox, i);
                allProperties += value;
                if (value == "Y")
                    selectedProperties++;
            }
            var ignoreProperties = propertiesForm.CheckBoxes[CheckBoxes.IgnoreProperties].Checked ? "Y" : "N";
            var and = propertiesForm.OptionBtns[OptionButtons.Or].Selected ? "O" : "A";

            // Any exception from UpdateProperties is treated as the opener having been closed: the
            // user is told, and the dialog closes.
            try
            {
                var parentFormUid = propertiesForm.UserDatasources[UserDatasources.ParentForm].ValueAsString;
                MainForm.UpdateProperties(propertiesForm, allProperties, selectedProperties, parentFormUid, ignoreProperties, and);
            }
            catch (Exception)
            {
                Notification.MessageBox(Translation.TheFormThatOpenedTheWindowHasBeenClosed);
                propertiesForm.Close();
            }
        }

        /// <summary>
        /// Writes the same value into every row; freezing around the loop keeps the form from
        /// redrawing after each row.
        /// </summary>
        private static void SelectOrDeselectAllPropertiesInGrid(B1Form formProperties, string value)
        {
            var dataTablePropertiesInGrid = formProperties.DataTables[Grids.GridProperties.DataTable.Uid];
            formProperties.Freeze();
            for (var i = 0; i < dataTablePropertiesInGrid.Rows.Count; i++)
                dataTablePropertiesInGrid.SetValue(Grids.GridProperties.DataTable.Columns.CheckBox, i,value);
            formProperties.UnFreeze();
        }
    }
}
