/*
 * Shows a fixed dialog that lists Code and Name from [@BOY_85_ACTION] and writes the chosen Code
 * into an edit field or matrix cell of another form. OpenForm loads or builds the dialog, stores
 * the target form UID, item, column and row in user data sources, runs the filtered query and
 * preselects the first row. EventItem commits the choice on Choose or a double-click, adds a
 * single-clicked row to the selection, and on New closes the dialog and opens ReportActionForm
 * with the same target. SelectUfFromCustomChooseFromList reads the stored target back, writes the
 * value and closes the dialog. The target values live only in the dialog's user data sources.
 */
namespace B1Print.View
{
    using System;
    using SAPbouiCOM;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    using B1Print.LRF;

    /// <summary>
    /// Represents the Custom Report Action Choose From List Module.
    /// </summary>
    public class CustomReportActionChooseFromList : ModuleFormAdapter
    {
        /// <summary>
        /// Represents the FormType Code.
        /// </summary>
        public const string FormType = "BOY_85_SELECTAC";

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomReportActionChooseFromList"/> class.
        /// </summary>
        /// <param name="addonData">The addon data.</param>
        public CustomReportActionChooseFromList(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// The event item.
        /// </summary>
        /// <param name="pVal">The item event.</param>
        /// <param name="eventForm">The event form.</param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Called for every item event before the form type check below.
            pVal.DisableGridColumnSelect(CustomReportActionChooseFromList.FormType, Grid.Result);

            if (pVal.FormTypeEx == CustomReportActionChooseFromList.FormType)
            {
                // Choose and a double-click on a data row both commit through the same method.
                if (pVal.IsItemPressed(Button.Choose))
                {
                    SelectUfFromCustomChooseFromList(eventForm);
                }
                else if (pVal.ItemUID == Grid.Result && 
                         pVal.Row != -1 &&
                         pVal.EventType == BoEventTypes.et_CLICK && 
                         !pVal.BeforeAction && 
                         pVal.ColUID != "RowsHeader")
                {
                    // Reacts only after the click and ignores the row header column and row -1, so
                    // only a real data row is added to the selection.
                    eventForm.Grids[pVal.ItemUID].Rows.SelectedRows.Add(pVal.Row);
                }
                else if (
                pVal.ItemUID == Grid.Result &&
                pVal.Row != -1 &&
                pVal.EventType == BoEventTypes.et_DOUBLE_CLICK &&
                !pVal.BeforeAction)
                {
                    SelectUfFromCustomChooseFromList(eventForm);
                }
                else if (pVal.IsItemPressed(Button.New))
                {
                    string targetFormUid = eventForm.UserDatasources[Userdatasource.TargetFormUid].ValueAsString;
                    string targetItem = eventForm.UserDatasources[Userdatasource.TargetItem].ValueAsString;
                    string targetCol = eventForm.UserDatasources[Userdatasource.TargetCol].ValueAsString;
                    int targetRow = eventForm.UserDatasources[Userdatasource.TargetRow].ValueAsInteger;
                    // The target values are read first, because clicking item "2", the cancel
                    // button added in DesignForm, closes this dialog and its data sources with it.
                    eventForm.Buttons["2"].Click();
                    ReportActionForm.OpenForm(targetFormUid, targetItem, targetCol, targetRow);
                }
            }
        }

        /// <summary>
        /// Opens the search for a SAP chooseFromList with the specified parameter.
        /// </summary>
        /// <param name="currentValue">The current value.</param>
        /// <param name="targetFormUid">The target form UID.</param>
        /// <param name="targetItem">The target item.</param>
        /// <param name="targetCol">The target col.</param>
        /// <param name="targetRow">The target row.</param>
        public static void OpenForm(string currentValue, string targetFormUid, string targetItem, string targetCol, int targetRow)
        {
            // The trailing space lets a WHERE clause be appended directly.
            const string sql = @"SELECT Code, Name
                                     FROM [@BOY_85_ACTION] ";

            // "*" becomes the SQL wildcard and single quotes are doubled for the literal, so O'AC*
            // becomes O''AC%.
            currentValue = currentValue.Replace("*", "%");
            currentValue = currentValue.Replace("'", "''");

            // DesignForm returns either the form loaded from saved XML or a newly built one.
            B1Form eventForm = CustomReportActionChooseFromList.DesignForm();

            try
            {
                // Freezing holds redraws while the form is filled, and the finally block unfreezes
                // it even if the query throws.
                eventForm.Freeze();

                eventForm.UserDatasources[Userdatasource.TargetFormUid].ValueAsString = targetFormUid;
                eventForm.UserDatasources[Userdatasource.TargetCol].ValueAsString = targetCol;
                eventForm.UserDatasources[Userdatasource.TargetItem].ValueAsString = targetItem;
                eventForm.UserDatasources[Userdatasource.TargetRow].ValueAsInteger = targetRow;

                string newSql = sql;

                if (!string.IsNullOrEmpty(currentValue))
                {
                    // A value with a wildcard is used as given, so "AC%" matches codes starting
                    // with AC. A value without one is wrapped, so "AC" matches codes containing
                    // AC. An empty value adds no filter and lists every row.
                    if (currentValue.IndexOf("%") != -1)
                    {
                        newSql = newSql + "WHERE Code LIKE '" + currentValue + "' ";
                    }
                    else
                    {
                        newSql = newSql + "WHERE Code LIKE '%" + currentValue + "%' ";
                    }
                }

                eventForm.DataTables[Datatable.Result.Uid].ExecuteQuery(newSql);

                B1Grid grid = eventForm.Grids[Grid.Result];

                if (grid.Rows.Count > 0)
                {
                    // The first row is preselected so that Choose works without a click, and an
                    // empty result selects nothing.
                    grid.Rows.SelectedRows.Add(0);
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// If no saved XML exists, the form is built with its data sources, data table, grid and
        /// buttons and then saved with SaveToXML, so later calls load it from XML.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(CustomReportActionChooseFromList.FormType);

            if (form == null)
            {
                form = new B1Form(LRF.Translation.ListOfReportActions, CustomReportActionChooseFromList.FormType, BoFormBorderStyle.fbs_Fixed, 450, 275, false);

                form.UserDatasources.Add(Userdatasource.TargetFormUid, BoDataType.dt_SHORT_TEXT, 255);
                form.UserDatasources.Add(Userdatasource.TargetCol, BoDataType.dt_SHORT_TEXT, 20);
                form.UserDatasources.Add(Userdatasource.TargetItem, BoDataType.dt_SHORT_TEXT, 10);
                form.UserDatasources.Add(Userdatasource.TargetRow, BoDataType.dt_LONG_NUMBER, 11);
                // The data table columns must match the names the query returns, Code and Name, so
                // ExecuteQuery can fill them.
                var datatable = form.DataTables.Add(Datatable.Result.Uid);

                datatable.Columns.Add(Datatable.Result.Columns.Code, BoFieldsType.ft_AlphaNumeric, 8);
                datatable.Columns.Add(Datatable.Result.Columns.Name, BoFieldsType.ft_AlphaNumeric, 100);

                var grid = form.Grids.Add(Grid.Result, datatable, 420, 200, BoMatrixSelect.ms_Auto);

                // The grid is disabled so cells can't be edited, and selection is done by the
                // click handler in EventItem.
                grid.Enabled = false;

                form.Buttons.AddOk(Button.Choose, SboTranslation.Choose);
                var createButton = form.Buttons.Add(Button.New, SboTranslation.New);

                form.Buttons.AddCancel();
                grid.Move(5, 5);
                // The New button is placed 5 to the right of the cancel button "2".
                createButton.PlaceRightTo("2", 5);
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Only the first selected row in row order is used. GetDataTableRowIndex maps the grid row
        /// to its data table row before Code is read, because the two indexes can differ.
        /// </summary>
        private static void SelectUfFromCustomChooseFromList(B1Form eventForm)
        {
            string targetFormUid = eventForm.UserDatasources[Userdatasource.TargetFormUid].ValueAsString;
            string targetItem = eventForm.UserDatasources[Userdatasource.TargetItem].ValueAsString;
            string targetCol = eventForm.UserDatasources[Userdatasource.TargetCol].ValueAsString;
            int targetRow = eventForm.UserDatasources[Userdatasource.TargetRow].ValueAsInteger;

            B1Grid grid = eventForm.Grids[Grid.Result];
            B1DataTable datatable = eventForm.DataTables[Datatable.Result.Uid];

            if (grid.Rows.SelectedRows.Count != 0)
            {
                int index = grid.GetDataTableRowIndex(grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder));

                string bp = datatable.GetValueAsString(Datatable.Result.Columns.Code, index);

                // The value is written into B1Form.ActiveForm rather than a form looked up by
                // targetFormUid, so the target must be the active form once this check passes.
                if (B1Form.IsFormOpen(targetFormUid, true))
                {
                    B1Form form = B1Form.ActiveForm;

                    B1Item item = form.Items[targetItem];

                    // An edit field takes the value directly and a matrix takes it in column
                    // targetCol at targetRow. Other item types get nothing, and the dialog still
                    // closes.
                    switch (item.Type)
                    {
                        case BoFormItemTypes.it_EDIT:
                            form.EditTexts[targetItem].ValueAsString = bp;

                            break;
                        case BoFormItemTypes.it_MATRIX:
                            form.Matrixes[targetItem].Columns[targetCol].SetValue(targetRow, bp);
                            break;
                    }
                }
            }

            // The dialog closes whether or not a row was selected or written.
            eventForm.Close();
        }

        /// <summary>
        /// Holds only the UIDs and column names shared by DesignForm, OpenForm and the event
        /// handlers.
        /// </summary>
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

        private struct Grid
        {
            public const string Result = "BOY_3";
        }

        private struct Userdatasource
        {
            public const string TargetItem = "BOY_8";
            public const string TargetCol = "BOY_9";
            public const string TargetRow = "BOY_10";
            public const string TargetFormUid = "BOY_11";
        }

        private struct Button
        {
            public const string Choose = "BOY_5";
            public const string New = "BOY_6";
        }
    }
}
