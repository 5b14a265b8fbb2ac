/*
 * Shows a choose-from-list dialog of universal functions read from the @BOY_41_FUNCTIONS table.
 * OpenForm loads or builds the form, records the target form, item, column and row in user data
 * sources, and fills the grid with matching codes. Choosing a row by the Choose button or a double
 * click writes its code into the target edit box or matrix cell and closes the dialog; the New
 * button closes it and opens ConfigurationForm for the same target.
 */
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.Model;
using UniversalFunctions.LRF;
using SBO.UI;

namespace UniversalFunctions.View
{
    public class CustomUfChooseFromListForm : ModuleFormAdapter
    {
        /// <summary>
        /// Hides the base FormType; it is the key for the stored form XML and for filtering events
        /// to this dialog.
        /// </summary>
        public new const string FormType = "BOY_41_SELECTUF";

        private struct Grid
        {
            public const string Result = "BOY_3";
        }
        private struct Button
        {
            public const string Choose = "BOY_5";
            public const string New = "BOY_6";
        }

        private struct Datatable
        {
            public struct Result
            {
                public const string Uid = "BOY_4";
                public struct Columns
                {
                    public const string Code = "Code";
                    public const string Name = "Name";
                }
            }
        }

        /// <summary>
        /// These user data sources carry the target form UID, item, matrix column and row from
        /// OpenForm to the event handlers, which read them back to know where the chosen code goes.
        /// </summary>
        private struct Userdatasource
        {
            public const string TargetItem = "BOY_8";
            public const string TargetCol = "BOY_9";
            public const string TargetRow = "BOY_10";
            public const string TargetFormUid = "BOY_11";
        }

        public CustomUfChooseFromListForm(AddonData addonData)
            : base(addonData)
        {
        }

        #region Overrides of B1Form

        /// <summary>
        /// Runs the base handling first, then reacts only to events of this dialog's form type.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            pVal.DisableGridColumnSelect(FormType, Grid.Result);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Choose))
                {
                    SelectUfFromCustomChooseFromList(eventForm);
                }
                    // Enable double click select
                else if (pVal.ItemUID == Grid.Result && pVal.Row != -1 && pVal.EventType == SAPbouiCOM.BoEventTypes.et_CLICK && !pVal.BeforeAction && pVal.ColUID != "RowsHeader")
                {
                    // Only after-action clicks on a real grid row (Row not -1) and outside the row
                    // header column add that row to the selection, so Choose then picks it.
                    eventForm.Grids[pVal.ItemUID].Rows.SelectedRows.Add(pVal.Row);
                }
                else if (pVal.ItemUID == Grid.Result && pVal.Row != -1 && pVal.EventType == SAPbouiCOM.BoEventTypes.et_DOUBLE_CLICK && !pVal.BeforeAction)
                {
                    SelectUfFromCustomChooseFromList(eventForm);
                }
                else if (pVal.IsItemPressed(Button.New))
                {   
                    // The targets are read before the dialog is closed through its Cancel button,
                    // UID 2, and are then handed unchanged to ConfigurationForm.
                    string targetFormUid = eventForm.UserDatasources[Userdatasource.TargetFormUid].ValueAsString;
                    string targetItem = eventForm.UserDatasources[Userdatasource.TargetItem].ValueAsString;
                    string targetCol = eventForm.UserDatasources[Userdatasource.TargetCol].ValueAsString;
                    int targetRow = eventForm.UserDatasources[Userdatasource.TargetRow].ValueAsInteger;

                    // Close form
                    ((B1Item)eventForm.Buttons["2"]).Click();

                    // Fire configuration form
                    ConfigurationForm.OpenForm(targetFormUid, targetItem, targetCol, targetRow);
                }
            }
        }

        #endregion Overrides of B1Form


        /// <summary>
        /// Opens the list for the given target. An asterisk in the current value becomes the SQL
        /// wildcard %, and single quotes are doubled for the SQL literal. With a % the value is the
        /// whole LIKE pattern, otherwise it is wrapped in % on both sides: AB* gives LIKE 'AB%', AB
        /// gives LIKE '%AB%'. An empty value adds no WHERE, listing every function.
        /// </summary>
        public static void OpenForm(string currentValue, string targetFormUid, string targetItem, string targetCol, int targetRow)
        {
            // Get form
            B1Form form = DesignForm();

            try
            {
                // The form is frozen during the update and unfrozen in the finally block, so it is
                // released even when the query fails.
                form.Freeze();
                currentValue = currentValue.Replace("*", "%");
                string escapedValue = currentValue.Replace("'", "''");

                // Set datasources 
                form.UserDatasources[Userdatasource.TargetFormUid].ValueAsString = targetFormUid;
                form.UserDatasources[Userdatasource.TargetCol].ValueAsString = targetCol;
                form.UserDatasources[Userdatasource.TargetItem].ValueAsString = targetItem;
                form.UserDatasources[Userdatasource.TargetRow].ValueAsInteger = targetRow;

                // Create query
                string query = "SELECT Code, Name FROM [@BOY_41_FUNCTIONS] ";
                if (!string.IsNullOrEmpty(currentValue))
                {
                    if (currentValue.IndexOf("%") != -1)
                    {
                        query += "WHERE Code LIKE '" + escapedValue + "' ";
                    }
                    else
                    {
                        query += "WHERE Code LIKE '%" + escapedValue + "%' ";       
                    }
                }

                // Execute query
                form.DataTables[Datatable.Result.Uid].ExecuteQuery(query);

                // Fire form
                B1Grid grid = (B1Grid)form.Grids[Grid.Result];
                // The first row is preselected so Choose works without a click; an empty result
                // leaves nothing selected and Choose just closes.
                if (grid.Rows.Count > 0)
                {
                    grid.Rows.SelectedRows.Add(0);
                }
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Loads the form from its stored XML by FormType; only when none exists is it built in
        /// code and then saved, so later calls reuse that definition.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.ListOfUniversalFunctions, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 450, 275, false);

                form.UserDatasources.Add(Userdatasource.TargetFormUid, SAPbouiCOM.BoDataType.dt_LONG_TEXT, 255);
                form.UserDatasources.Add(Userdatasource.TargetCol, SAPbouiCOM.BoDataType.dt_LONG_TEXT, 20);
                form.UserDatasources.Add(Userdatasource.TargetItem, SAPbouiCOM.BoDataType.dt_LONG_TEXT, 10);
                form.UserDatasources.Add(Userdatasource.TargetRow, SAPbouiCOM.BoDataType.dt_LONG_NUMBER, 11);

                // SetDataTable
                B1DataTable results = form.DataTables.Add(Datatable.Result.Uid);
                results.Columns.Add(Datatable.Result.Columns.Code, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 8);
                results.Columns.Add(Datatable.Result.Columns.Name, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 100);

                // Add Grid
                B1Grid lv_BPSelected = form.Grids.Add(Grid.Result, results, 420, 200, SAPbouiCOM.BoMatrixSelect.ms_Extended);

                // Disable the grid
                lv_BPSelected.Enabled = false;

                // Add button
                form.Buttons.AddOk(Button.Choose, SboTranslation.Choose);
                B1Button button = form.Buttons.Add(Button.New, SboTranslation.New);
                form.Buttons.AddCancel();

                // Target Item BP Source Grid
                lv_BPSelected.Move(5, 5);

                // The New button is placed to the right of the Cancel button, UID 2, with a gap of
                // 5.
                button.PlaceRightTo("2", 5);

                form.AddSupportForHebrewLanguage(); //International

                // Save the form
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Writes the selected function code to the recorded target and always closes the dialog,
        /// even with nothing selected. Only an edit box or a matrix target is written; any other
        /// item type is ignored.
        /// </summary>
        private static void SelectUfFromCustomChooseFromList(B1Form eventForm)
        {
            // Get To Bpb Source Grid
            string targetFormUid = eventForm.UserDatasources[Userdatasource.TargetFormUid].ValueAsString;
            string targetItem = eventForm.UserDatasources[Userdatasource.TargetItem].ValueAsString;
            string targetCol = eventForm.UserDatasources[Userdatasource.TargetCol].ValueAsString;
            int targetRow = eventForm.UserDatasources[Userdatasource.TargetRow].ValueAsInteger;
            B1Grid grid = (B1Grid)eventForm.Grids[Grid.Result];
            B1DataTable dt = eventForm.DataTables[Datatable.Result.Uid];
            if (grid.Rows.SelectedRows.Count != 0)
            {
                // Takes the first selected row in row order and maps the grid row to its data
                // table row, since the two indexes need not match.
                int index = grid.GetDataTableRowIndex(grid.Rows.SelectedRows.Item(0, SAPbouiCOM.BoOrderType.ot_RowOrder));
                string ufCode = dt.GetValueAsString(Datatable.Result.Columns.Code, index);

                // Set to UF
                if (B1Form.IsFormOpen(targetFormUid, true))
                {
                    // The value goes to B1Form.ActiveForm, and only after IsFormOpen succeeds for
                    // the target UID; if the target is not open nothing is written.
                    B1Form f = B1Form.ActiveForm;
                    B1Item item = f.Items[targetItem];
                    switch (item.Type)
                    {
                        case SAPbouiCOM.BoFormItemTypes.it_EDIT:
                            f.EditTexts[targetItem].ValueAsString = ufCode;
                            break;
                        case SAPbouiCOM.BoFormItemTypes.it_MATRIX:
                            f.Matrixes[targetItem].Columns[targetCol].SetValue(targetRow, ufCode);
                            break;
                    }
                }
            }

            // Close form
            eventForm.Close();
        }
    }
}
