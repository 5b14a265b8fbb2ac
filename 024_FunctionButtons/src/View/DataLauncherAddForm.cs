/*
 * Shows a small floating dialog for adding or editing one data launcher line of a parent form, and
 * saves it into two user tables. The line itself (type, key, description, data and sort) goes into
 * BOY_BUTTONS_DL, and each ticked function becomes one BOY_BUTTONS_DLAF row linked to the line by
 * its code. OpenForm builds or loads the form, fills the function grid and stores the parent
 * form's UID, type and key in user datasources. When the add/update button is pressed, EventItem
 * reads those values back, writes the rows, closes the dialog and asks DataLauncherForm to redraw
 * the parent. An empty LineCode datasource selects adding, and a filled one selects updating.
 */
using FunctionButtons.Control;
using FunctionButtons.LRF;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.DI;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;

namespace FunctionButtons.View
{
    public class DataLauncherAddForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_BUTTON_DLADD";

        /// <summary>
        /// Check is addressed by position because OpenForm adds it as the third column, after Code
        /// and Name, so index 2 points at it. Inserting another column before it would move the
        /// ticks onto the wrong column.
        /// </summary>
        private struct DataTable
        {
            public struct Lines
            {
                public const string Uid = "BOY_14";
                public struct Columns
                {
                    public const string Code = "Code";
                    public const string Name = "U_BOY_NAME";
                }
                public struct ColumnsIndex
                {
                    public const int Check = 2;
                }
            }
        }

        private struct EditText
        {
            public const string Description = "BOY_11";
            public const string Data = "BOY_12";
        }

        private struct Grid
        {
            public const string Lines = "BOY_16";
        }

        private struct Button
        {
            public const string AddOrEdit = "BOY_4";
        }

        private struct StaticText
        {
            public const string Description = "BOY_1";
            public const string Data = "BOY_2";
            public const string Functions = "BOY_3";
        }

        /// <summary>
        /// Hidden per-form state that carries the parent form's identity and the line being edited
        /// from OpenForm to the button handler, because the handler receives only the form.
        /// </summary>
        private struct UserDatasource
        {
            public const string LineCode = "BOY_17";
            public const string ParentFormUid = "BOY_18";
            public const string ParentFormType = "BOY_19";
            public const string ParentFormKey = "BOY_20";
        }

        public DataLauncherAddForm(AddonData addonData) : base(addonData) { }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Item events of other form types reach this adapter too; they stop here after the
            // base handling.
            if (pVal.FormTypeEx != FormType)
                return;

            if (pVal.IsItemPressed(Button.AddOrEdit))
            {
                var lineCodeToEdit = eventForm.UserDatasources[UserDatasource.LineCode].ValueAsString;
                var dlType = eventForm.UserDatasources[UserDatasource.ParentFormType].ValueAsString;
                var dlKey = eventForm.UserDatasources[UserDatasource.ParentFormKey].ValueAsString;
                var parentFormUid = eventForm.UserDatasources[UserDatasource.ParentFormUid].ValueAsString;

                // New line: the header row and its sort are written inside a transaction. The
                // function rows are added only after the commit succeeds, each with its own
                // AddWithAutoCode call, so they are keyed to the code that the insert produced.
                if (lineCodeToEdit == string.Empty)
                {
                    var dataLauncherRow = new B1UserTable("BOY_BUTTONS_DL");

                    Transactions.Start();
                    dataLauncherRow["U_BOY_TYPE"].ValueAsString = dlType;
                    dataLauncherRow["U_BOY_KEY"].ValueAsString = dlKey;
                    dataLauncherRow["U_BOY_DESC"].ValueAsString = eventForm.EditTexts[EditText.Description].Value;
                    dataLauncherRow["U_BOY_DATA"].ValueAsString = eventForm.EditTexts[EditText.Data].Value;
                    // Puts the new line after all existing lines with the same parent type and
                    // key. For example, with sorts 1, 2 and 5 present, GetMaxSort gives 5 and the
                    // new line gets 6.
                    dataLauncherRow["U_BOY_SORT"].ValueAsInteger = DataLauncherController.GetMaxSort(dlType, dlKey) + 1;

                    string lineCode;
                    // lineCode receives the generated Code, which becomes the U_BOY_DATA link of
                    // every function row added below.
                    if (dataLauncherRow.AddWithAutoCode(true, out lineCode))
                    {
                        Transactions.EndAndCommit();

                        var lines = eventForm.DataTables[DataTable.Lines.Uid];
                        for (var i = 0; i < lines.Rows.Count; i++)
                        {
                            var functionName = lines.GetValueAsString(DataTable.Lines.Columns.Code, i);
                            var checkFunction = lines.GetValueAsString(DataTable.Lines.ColumnsIndex.Check, i);

                            // Only ticked rows are stored; unticked functions get no row at all.
                            if (checkFunction == "Y")
                            {
                                var dlaf = new B1UserTable("BOY_BUTTONS_DLAF");
                                dlaf["U_BOY_DATA"].ValueAsString = lineCode;
                                dlaf["U_BOY_FUNK"].ValueAsString = functionName;
                                dlaf.AddWithAutoCode(true);
                            }
                        }
                    }
                    else
                    {
                        Transactions.EndAndRollback();
                    }
                }
                else
                {
                    // Edit: only description and data change, while type, key and sort stay as
                    // stored. If the key lookup or the update fails, neither the line nor its
                    // function rows are touched.
                    var dataLauncherLineRow = new B1UserTable("BOY_BUTTONS_DL");

                    if (dataLauncherLineRow.GetByKey(lineCodeToEdit))
                    {
                        dataLauncherLineRow["U_BOY_DESC"].ValueAsString = eventForm.EditTexts[EditText.Description].Value;
                        dataLauncherLineRow["U_BOY_DATA"].ValueAsString = eventForm.EditTexts[EditText.Data].Value;

                        if (dataLauncherLineRow.Update())
                        {
                            // The old function links are deleted first and the ticked set is
                            // written afresh, so the stored links are rebuilt from the grid's
                            // current ticks and unticking a function drops its row.
                            DataLauncherController.DeleteOldTiedFunctions(lineCodeToEdit);

                            var lines = eventForm.DataTables[DataTable.Lines.Uid];
                            for (var i = 0; i < lines.Rows.Count; i++)
                            {
                                var functionName = lines.GetValueAsString(DataTable.Lines.Columns.Code, i);
                                var checkFunction = lines.GetValueAsString(DataTable.Lines.ColumnsIndex.Check, i);

                                if (checkFunction == "Y")
                                {
                                    var dlaf = new B1UserTable("BOY_BUTTONS_DLAF");
                                    dlaf["U_BOY_DATA"].ValueAsString = lineCodeToEdit;
                                    dlaf["U_BOY_FUNK"].ValueAsString = functionName;
                                    dlaf.AddWithAutoCode(true);
                                }
                            }
                        }
                    }
                }

                // The dialog closes on every path, including when the save above failed, and only
                // then is the parent form refreshed.
                eventForm.Close();

                // Any failure while looking up or refreshing the parent form is caught and
                // reported in the status bar instead of escaping the event handler.
                try
                {
                    var parentForm = B1Form.GetForm(parentFormUid);
                    DataLauncherForm.ShowDataLauncherGridData(parentForm, dlType, dlKey);
                    DataLauncherForm.ClearDataLauncherFunctions(parentForm);
                }
                catch{
                    Notification.StatusbarError(Translation.ParentFormCouldNotBeFound);
                }
            }
            else if (pVal.BeforeAction && pVal.EventType == SAPbouiCOM.BoEventTypes.et_DOUBLE_CLICK && pVal.ItemUID == EditText.Data)
            {
                // Reached on the before-action double-click of the data field. A cancelled pick
                // (null or empty path) leaves the field unchanged.
                var location = OpenFileDialog.ChooseFile();
                if (!string.IsNullOrEmpty(location))
                {
                    eventForm.EditTexts[EditText.Data].Value = location;
                }
            }

        }

        /// <summary>
        /// Opens the dialog for a parent form. addMode chooses the caption; only when it is false
        /// are lineCodeToEdit, data and description used to prefill the fields and tick the
        /// functions already linked to that line.
        /// </summary>
        public static void OpenForm(string parentFormUid, string parentFormType, string parentFormKey,
                                    bool addMode, string lineCodeToEdit, string data, string description)
        {
            var eventForm = DesignForm();

            try
            {
                eventForm.Freeze();

                // The data table is cleared and its columns are added again on each open, so a
                // reused form starts without the previous list.
                var lines = eventForm.DataTables[DataTable.Lines.Uid];
                lines.Clear();

                lines.Columns.Add(DataTable.Lines.Columns.Code, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                lines.Columns.Add(DataTable.Lines.Columns.Name, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                lines.Columns.Add("Check", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);

                var universalFunctions = DataLauncherController.GetAllFunctions();
                // All rows are added in one call and then filled by index, and every function
                // starts unticked ('N').
                lines.Rows.Add(universalFunctions.Count);
                var count = 0;
                foreach (var pair in universalFunctions)
                {
                    lines.SetValue(DataTable.Lines.Columns.Code, count, pair.Key);
                    lines.SetValue(DataTable.Lines.Columns.Name, count, pair.Value);
                    lines.SetValue(DataTable.Lines.ColumnsIndex.Check, count, "N");
                    count++;
                }

                FormatDataLauncherAddGrid(eventForm);

                eventForm.UserDatasources[UserDatasource.ParentFormUid].ValueAsString = parentFormUid;
                eventForm.UserDatasources[UserDatasource.ParentFormType].ValueAsString = parentFormType;
                eventForm.UserDatasources[UserDatasource.ParentFormKey].ValueAsString = parentFormKey;

                // Add mode never writes LineCode, so the add branch in EventItem depends on that
                // datasource being empty.
                if (addMode)
                {
                    eventForm.Title = SboTranslation.Add;
                    eventForm.Buttons[Button.AddOrEdit].Caption = SboTranslation.Add;
                }
                else
                {
                    eventForm.Title = SboTranslation.Update;
                    eventForm.Buttons[Button.AddOrEdit].Caption = SboTranslation.Update;
                    eventForm.UserDatasources[UserDatasource.LineCode].ValueAsString = lineCodeToEdit;

                    eventForm.EditTexts[EditText.Data].Value = data;
                    eventForm.EditTexts[EditText.Description].Value = description;

                    var linesDataTable = eventForm.DataTables[DataTable.Lines.Uid];

                    // A function is ticked when at least one link row exists for it and this line;
                    // a count of 0 keeps the 'N' set above.
                    for (var i = 0; i < linesDataTable.Rows.Count; i++)
                    {
                        var functionCode = linesDataTable.GetValueAsString(DataTable.Lines.Columns.Code, i);

                        var numberOfRecords = DataLauncherController.GetNumberOfRecordsForFunctionAndLine(lineCodeToEdit, functionCode);

                        if (numberOfRecords != 0)
                        {
                            linesDataTable.SetValue(DataTable.Lines.ColumnsIndex.Check, i, "Y");
                        }
                    }
                }
            }
            finally
            {
                // UnFreeze sits in finally so that an exception while filling the grid does not
                // leave the form frozen.
                eventForm.UnFreeze();
            }
        }
        /// <summary>
        /// Uses the design returned by GetFromXml when there is one. Otherwise it creates the
        /// controls in code, lays them out and calls SaveToXML.
        /// </summary>
        private static B1Form DesignForm()
        {
            var eventForm = B1Form.GetFromXml(FormType);

            if (eventForm == null)
            {
                eventForm = new B1Form(Translation.AddEditLine, FormType,
                                       SAPbouiCOM.BoFormBorderStyle.fbs_Floating, 320, 325, false);

                // LineCode is limited to 8 characters; the other three datasources hold up to 254.
                eventForm.UserDatasources.Add(UserDatasource.LineCode, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 8);
                eventForm.UserDatasources.Add(UserDatasource.ParentFormType, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserDatasource.ParentFormUid, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserDatasource.ParentFormKey, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);

                var dataStaticText = eventForm.StaticTexts.Add(StaticText.Data, SboTranslation.Data);
                var descriptionStaticText = eventForm.StaticTexts.Add(StaticText.Description, SboTranslation.Description);
                var functionsStaticText = eventForm.StaticTexts.Add(StaticText.Functions, Translation.AssociatedFunctions, 200);

                var descriptionEditText = eventForm.EditTexts.Add(EditText.Description, SboTranslation.Description, 175);

                var dataEditText = eventForm.EditTexts.Add(EditText.Data, SboTranslation.Data, 175);

                // The data table is created without columns; OpenForm adds them before the grid is
                // formatted.
                var universalFunctionsDataTable = eventForm.DataTables.Add(DataTable.Lines.Uid);
                var functionsGrid = eventForm.Grids.Add(Grid.Lines, universalFunctionsDataTable, 290, 200);

                descriptionStaticText.Move(5, 5);

                eventForm.PlaceItems(2, true, descriptionStaticText, descriptionEditText, dataStaticText, dataEditText);

                functionsStaticText.PlaceBelow(dataStaticText, 10);
                functionsGrid.PlaceBelow(functionsStaticText);

                // The add/update button is created as the form's OK button, and OpenForm resets
                // its caption to Add or Update.
                var ok = eventForm.Buttons.AddOk(Button.AddOrEdit, SboTranslation.Add);

                eventForm.Buttons.AddCancel();

                eventForm.AddSupportForHebrewLanguage();

                eventForm.SaveToXML();
            }
            return eventForm;
        }

        /// <summary>
        /// Relies on the columns OpenForm adds. The Code column is hidden but still read when
        /// saving, and the Check column is found by its index.
        /// </summary>
        private static void FormatDataLauncherAddGrid(B1Form eventForm)
        {
            var functionsGrid = eventForm.Grids[Grid.Lines];

            functionsGrid.Columns["RowsHeader"].SetInfo(true, 20, string.Empty);
            functionsGrid.Columns[DataTable.Lines.Columns.Code].Visible = false;

            var checkColumn = functionsGrid.CheckBoxColumns[DataTable.Lines.ColumnsIndex.Check];
            checkColumn.SetInfo(true, 50, string.Empty);

            var nameColumn = functionsGrid.Columns[DataTable.Lines.Columns.Name];
            nameColumn.SetInfo(false, 200, SboTranslation.Name);
        }
    }
}
