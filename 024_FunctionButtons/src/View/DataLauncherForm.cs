/*
 * Shows a floating form that lists the data-launcher lines stored for one form type and record
 * key. The user can add, edit, remove and reorder those lines, and can start a chosen function
 * with a line's data. OpenForm loads or builds the design and writes the parent form's UID, its
 * form type and the key into user datasources. It then fills the grid, and every later handler
 * reads those three values back from the form instead of getting them as arguments. EventItem
 * sends each click or press to one static handler, which changes data through
 * DataLauncherController and then reloads the grid.
 */
using System;
using System.Collections.Generic;

using SAPbouiCOM;

using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

using FunctionButtons.Control;
using FunctionButtons.LRF;
using FunctionButtons.Model;

namespace FunctionButtons.View
{
    /// <summary>
    /// Only the instance method EventItem receives events. All other work is static, so any state
    /// between events lives on the form itself, in its user datasources, data table and combo box.
    /// </summary>
    public class DataLauncherForm : ModuleFormAdapter
    {
        #region Constants

        /// <summary>
        /// Button item UIDs that EventItem checks presses against.
        /// </summary>
        private struct Button
        {
            public const string Add = "BOY_4";
            public const string Remove = "BOY_5";
            public const string Edit = "BOY_6";
            public const string MoveUp = "BOY_7";
            public const string MoveDown = "BOY_8";
            public const string Start = "BOY_9";
            public const string FunctionKonfiguration = "BOY_10";
        }

        private struct EditText
        {
            public const string Type = "BOY_11";
            public const string Code = "BOY_12";
        }

        /// <summary>
        /// UID of the lines data table and the column names that ShowDataLauncherGridData creates.
        /// The handlers read these columns back by data-table row index.
        /// </summary>
        private struct DataTable
        {
            public struct Lines
            {
                public const string Uid = "BOY_14";

                public struct Columns
                {
                    public const string Code = "Code";
                    public const string Sort = "U_BOY_SORT";
                    public const string Description = "U_BOY_DESC";
                    public const string Data = "U_BOY_DATA";
                }
            }
        }

        private struct StaticText
        {
            public const string Type = "BOY_1";
            public const string Code = "BOY_2";
            public const string Function = "BOY_3";
        }

        private struct Grid
        {
            public const string Lines = "BOY_16";
        }

        private struct ComboBox
        {
            public const string Function = "BOY_13";
        }

        /// <summary>
        /// Form-scoped values. ParentForm, FormType and Key are written once by OpenForm and read
        /// by every handler. Function is the combo box's bound value.
        /// </summary>
        private struct UserDatasource
        {
            public const string ParentForm = "BOY_15";
            public const string Function = "BOY_17";
            public const string Key = "BOY_18";
            public const string FormType = "BOY_19";
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Form type used both to load and save the design XML in DesignForm and to filter events
        /// in EventItem.
        /// </summary>
        public const string FormType = "BOY_BUTTON_DL";

        public DataLauncherForm(
            AddonData addonData)
            : base(addonData)
        {
              
        }

        #endregion

        #region Forwarded events

        /// <summary>
        /// The base handler runs first. Only events whose FormTypeEx matches this form are then
        /// handled, and the else-if chain makes sure at most one action runs per event.
        /// </summary>
        public override void EventItem(
            B1ItemEvent pVal,
            B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Runs before the form type check because it takes FormType itself as a filter.
            pVal.DisableGridColumnSelect(
                FormType,
                Grid.Lines);

            if (pVal.FormTypeEx == FormType)
            {
                // Select grid
                if (pVal.IsClick(
                    Grid.Lines,
                    EventState.AfterAction) &&
                    pVal.Row != -1)
                {
                    SelectLine(
                        pVal,
                        eventForm);
                }
                    // Button press
                else if (pVal.IsItemPressed(Button.Start))
                {
                    Start(
                        pVal,
                        eventForm);
                }
                else if (pVal.IsItemPressed(Button.MoveDown))
                {
                    MoveDown(
                        eventForm);
                }
                else if (pVal.IsItemPressed(Button.MoveUp))
                {
                    MoveUp(
                        eventForm);
                }
                else if (pVal.IsItemPressed(Button.Remove))
                {
                    Remove(
                        eventForm);
                }
                else if (pVal.IsItemPressed(Button.FunctionKonfiguration))
                {
                    // Opens the function configuration form without passing any context from this
                    // form.
                    DataLauncherFunctionsForm.OpenForm();
                }
                else if (pVal.IsItemPressed(Button.Add))
                {
                    // Add mode ignores the grid selection. Edit mode (below) needs a selected
                    // line.
                    InitiateDatalaunchAddEdit(
                        eventForm,
                        true);
                }
                else if (pVal.IsItemPressed(Button.Edit))
                {
                    InitiateDatalaunchAddEdit(
                        eventForm,
                        false);
                }
            }
        }

        #endregion

        #region Eventhandling

        /// <summary>
        /// Uses the first selected row in row order. After the user confirms, the controller
        /// removes the element by code, sort, key and form type. The grid is then rebuilt and the
        /// combo cleared because the selected line no longer exists. If the user declines the
        /// prompt, nothing changes and no message is shown.
        /// </summary>
        private static void Remove(
            B1Form eventForm)
        {
            var dtLines = eventForm.DataTables[DataTable.Lines.Uid];

            var grdLines = eventForm.Grids[Grid.Lines];

            if (grdLines.Rows.SelectedRows.Count > 0)
            {
                if (Notification.Prompt(
                    SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                {
                    var formType = eventForm.UserDatasources[UserDatasource.FormType]
                        .ValueAsString;

                    var key = eventForm.UserDatasources[UserDatasource.Key]
                        .ValueAsString;

                    // Converts the visible grid row to its data-table row, so Code and Sort come
                    // from the line the user actually selected even if the grid order differs from
                    // the table order.
                    var gridRowId = grdLines.GetDataTableRowIndex(grdLines.Rows.SelectedRows.Item(
                        0,
                        BoOrderType.ot_RowOrder));

                    var code = dtLines.GetValueAsString(
                        DataTable.Lines.Columns.Code,
                        gridRowId);

                    var sort = dtLines.GetValueAsInteger(
                        DataTable.Lines.Columns.Sort,
                        gridRowId);

                    DataLauncherController.RemoveElement(
                        code,
                        sort,
                        key,
                        formType);

                    ShowDataLauncherGridData(
                        eventForm,
                        formType,
                        key);

                    ClearDataLauncherFunctions(
                        eventForm);
                }
            }
            else
            {
                Notification.StatusbarError(
                    SboTranslation.NoLineSelected);
            }
        }

        /// <summary>
        /// A Sort value of 1 is treated as the top position. For example, if the selected line has
        /// sort 3, the controller receives MoveElementUp(3, key, formType, code). The grid is
        /// reloaded, which loses the selection, so the row one above the old index is selected
        /// again. For instance, data-table row 2 becomes selection 1.
        /// </summary>
        private static void MoveUp(
            B1Form eventForm)
        {
            var dtLines = eventForm.DataTables[DataTable.Lines.Uid];

            var grdLines = eventForm.Grids[Grid.Lines];

            if (grdLines.Rows.SelectedRows.Count > 0)
            {
                var formType = eventForm.UserDatasources[UserDatasource.FormType]
                    .ValueAsString;

                var key = eventForm.UserDatasources[UserDatasource.Key]
                    .ValueAsString;

                var gridRowId = grdLines.GetDataTableRowIndex(grdLines.Rows.SelectedRows.Item(
                    0,
                    BoOrderType.ot_RowOrder));

                var sort = dtLines.GetValueAsInteger(
                    DataTable.Lines.Columns.Sort,
                    gridRowId);

                // No controller call is made for a line at the top; the user only gets a warning.
                if (sort != 1)
                {
                    var code = dtLines.GetValueAsString(
                        DataTable.Lines.Columns.Code,
                        gridRowId);

                    DataLauncherController.MoveElementUp(
                        sort,
                        key,
                        formType,
                        code);

                    ShowDataLauncherGridData(
                        eventForm,
                        formType,
                        key);

                    ClearDataLauncherFunctions(
                        eventForm);

                    // Select the new selected line.
                    grdLines.Rows.SelectedRows.Add(gridRowId - 1);
                }
                else
                {
                    Notification.StatusbarWarning(
                        Translation.SelectedIsAlreadyInTheTop);
                }
            }
            else
            {
                Notification.StatusbarError(
                    SboTranslation.NoLineSelected);
            }
        }

        /// <summary>
        /// The bottom position is the controller's maximum sort for this key and form type, not the
        /// grid's row count. For example, if the maximum is 5 and the selected line has sort 5,
        /// only a warning is shown. Otherwise the element moves down and the row below the old
        /// index is selected after the reload.
        /// </summary>
        private static void MoveDown(
            B1Form eventForm)
        {
            var dtLines = eventForm.DataTables[DataTable.Lines.Uid];

            var grdLines = eventForm.Grids[Grid.Lines];

            if (grdLines.Rows.SelectedRows.Count > 0)
            {
                var formType = eventForm.UserDatasources[UserDatasource.FormType]
                    .ValueAsString;

                var key = eventForm.UserDatasources[UserDatasource.Key]
                    .ValueAsString;

                var gridRowId = grdLines.GetDataTableRowIndex(grdLines.Rows.SelectedRows.Item(
                    0,
                    BoOrderType.ot_RowOrder));

                var sort = dtLines.GetValueAsInteger(
                    DataTable.Lines.Columns.Sort,
                    gridRowId);

                var maxSort = DataLauncherController.GetMaxElementSort(
                    key,
                    formType);

                if (sort != maxSort)
                {
                    var code = dtLines.GetValueAsString(
                        DataTable.Lines.Columns.Code,
                        gridRowId);

                    DataLauncherController.MoveElementDown(
                        sort,
                        key,
                        formType,
                        code);

                    ShowDataLauncherGridData(
                        eventForm,
                        formType,
                        key);

                    ClearDataLauncherFunctions(
                        eventForm);

                    // Select the new selected line
                    grdLines.Rows.SelectedRows.Add(gridRowId + 1);
                }
                else
                {
                    Notification.StatusbarWarning(
                        Translation.SelectedIsAlreadyInTheBottom);
                }
            }
            else
            {
                Notification.StatusbarError(
                    SboTranslation.NoLineSelected);
            }
        }

        /// <summary>
        /// The parent form is found by the UID stored in the ParentForm datasource, and the
        /// selected line's Data text is read. Dynamic keywords in that text are resolved against
        /// the parent form in raw style. Each "[$itemUid]" placeholder is then replaced with that
        /// item's value; for example, "no=[$txtNo]" with item txtNo holding 42 becomes "no=42".
        /// Finally the result goes to the function selected in the combo. The inner catch reports
        /// data-collection errors, and the outer catch reports any other error as a failure to
        /// start the function.
        /// </summary>
        private static void Start(
            B1ItemEvent pVal,
            B1Form eventForm)
        {
            try
            {
                var dtLines = eventForm.DataTables[DataTable.Lines.Uid];

                var grdLines = eventForm.Grids[Grid.Lines];

                if (grdLines.Rows.SelectedRows.Count > 0)
                {
                    try
                    {
                        var formUid = eventForm.UserDatasources[UserDatasource.ParentForm]
                            .ValueAsString;

                        var sourceForm = B1Form.GetForm(formUid);

                        var data = dtLines.GetValueAsString(
                            DataTable.Lines.Columns.Data,
                            grdLines.GetDataTableRowIndex(grdLines.Rows.SelectedRows.Item(
                                0,
                                BoOrderType.ot_RowOrder)));

                        // Parse line
                        data = DynamicItemData
                            .ReplaceDynamicKeywordsWithData(
                            pVal.Row,
                            sourceForm,
                            data,
                            DynamicItemDataOutputStyle.RawStyle);

                        // Set to false after the first item that cannot be read. This ends the
                        // loop and keeps the function from launching with unresolved placeholders.
                        var stringsPresent = true;

                        // Look for parameters
                        while (stringsPresent && data
                            .IndexOf("[$") != -1)
                        {
                            var itemUniqueIdInForm = String.Empty;

                            // tempData is the text after the first "[$". The scan below walks it
                            // one character at a time to the first "]", and the text before that
                            // is taken as the item UID.
                            var tempData = data.Substring(
                                data.IndexOf("[$") + 2);

                            var found = false;
                            var i = 0;
                            while (!found && i <= tempData.Length)
                            {
                                if (tempData.Substring(i, 1) == "]")
                                {
                                    itemUniqueIdInForm = tempData.Substring(
                                        0,
                                        i);
                                    found = true;
                                }
                                else
                                {
                                    i++;
                                }
                            }

                            try
                            {
                                // Replace swaps every occurrence of the same placeholder at once,
                                // so the loop ends once no "[$" remains. If the item lookup
                                // throws, an error is shown and the launch is skipped.
                                data = data.Replace(
                                    "[$" + itemUniqueIdInForm + "]",
                                    sourceForm.Items[itemUniqueIdInForm]
                                    .ItemValue);
                            }
                            catch (Exception e1)
                            {
                                Notification.StatusbarError(
                                    Translation.ErrorDuringCollectionOfDataFromParentForm + ":" + e1.Message);
                                stringsPresent = false;
                            }
                        }


                        if (stringsPresent)
                        {
                            var cbFunction = eventForm.ComboBoxes[
                                ComboBox.Function];
                            var function = cbFunction.SelectedValue;
                            // An empty SelectedValue means the combo has no function, for example
                            // because the selected line has none linked to it.
                            if (function != String.Empty)
                                DataLauncherController.LaunchDataLauncherFunction(
                                    function,
                                    data);
                            else
                                Notification.StatusbarError(
                                    Translation.NoFunctionSelectedSelectAFunctionAndTryAgain);
                        }
                    }
                    catch (Exception e)
                    {
                        Notification.StatusbarError(
                            Translation.ErrorDuringCollectionOfDataFromParentForm + ":" + e.Message);
                    }
                }
                else
                {
                    Notification.StatusbarError(
                        SboTranslation.NoLineSelected);
                }
            }
            catch (Exception e)
            {
                Notification.StatusbarError(
                    Translation.ErrorStartingFunction + 
                    " (" + e.Message + ")");
            }
        }

        /// <summary>
        /// After a grid click, the clicked row is added to the selection and the element's code is
        /// read from the matching data-table row. The combo is then refilled with the functions
        /// linked to that element. Both the list and the bound datasource are cleared first so no
        /// function from the previously selected line remains. If the element has no functions, the
        /// combo stays empty and Start will report that no function is selected.
        /// </summary>
        private static void SelectLine(
            B1ItemEvent pVal,
            B1Form eventForm)
        {
            var grdLines = eventForm.Grids[Grid.Lines];

            // Mark the row on the grid
            grdLines.Rows.SelectedRows.Add(pVal.Row);

            var dtLines = eventForm.DataTables[DataTable.Lines.Uid];

            var rowId = grdLines.GetDataTableRowIndex(pVal.Row);

            var code = dtLines.GetValueAsString(
                DataTable.Lines.Columns.Code,
                rowId);

            // Get the functions that has connection with the data launcher
            var functionsByDataLauncher = DataLauncherController.GetFunctionsFromDataLauncherElement(code);

            var cbFunctions = eventForm.ComboBoxes[ComboBox.Function];

            cbFunctions.Clear();
            cbFunctions.SetDatasourceValue(String.Empty);

            if (functionsByDataLauncher.Count > 0)
            {
                cbFunctions.SetValidValues(functionsByDataLauncher);
                cbFunctions.SelectByIndex(0);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The form is frozen while the data table is rebuilt. The columns Code, Description, Data
        /// and Sort are recreated after Clear, and these are the columns every handler reads. Rows
        /// follow the order of the list returned by the controller. In the grid, Data and
        /// Description are shown non-editable, while Code and Sort are hidden but can still be read
        /// from the data table.
        /// </summary>
        public static void ShowDataLauncherGridData(
            B1Form eventForm,
            string formType,
            string key)
        {
            eventForm.Freeze();

            List<DataLauncherElement> lines = DataLauncherController.GetDataLauncherElements(
                formType,
                key);

            var dtLines = eventForm.DataTables[DataTable.Lines.Uid];

            dtLines.Clear();
            // Create in memory columns
            dtLines.Columns.Add(
                DataTable.Lines.Columns.Code,
                BoFieldsType.ft_AlphaNumeric,
                8);
            dtLines.Columns.Add(
                DataTable.Lines.Columns.Description,
                BoFieldsType.ft_Text,
                -1);
            dtLines.Columns.Add(
                DataTable.Lines.Columns.Data,
                BoFieldsType.ft_Text,
                -1);
            dtLines.Columns.Add(
                DataTable.Lines.Columns.Sort,
                BoFieldsType.ft_Integer,
                11);

            // Adds all rows in one call, one per element. With no elements, the grid is empty and
            // every handler that needs a selection reports no line selected.
            dtLines.Rows.Add(lines.Count);

            for (var i = 0;
                i < lines.Count;
                i++)
            {
                dtLines.SetValue(
                    DataTable.Lines.Columns.Code,
                    i,
                    lines[i].Code);
                dtLines.SetValue(
                    DataTable.Lines.Columns.Description,
                    i,
                    lines[i].Description);
                dtLines.SetValue(
                    DataTable.Lines.Columns.Data,
                    i,
                    lines[i].Data);
                dtLines.SetValue(
                    DataTable.Lines.Columns.Sort,
                    i,
                    lines[i].Sort);
            }

            var grdLines = eventForm.Grids[Grid.Lines];

            grdLines.RowHeaders.Width = 20;

            grdLines.EditTextColumns[DataTable.Lines.Columns.Data]
                .SetInfo(
                false,
                210,
                SboTranslation.Data);
            grdLines.EditTextColumns[DataTable.Lines.Columns.Description]
                .SetInfo(
                false,
                180,
                SboTranslation.Description);
            grdLines.EditTextColumns[DataTable.Lines.Columns.Sort]
                .Visible = false;
            grdLines.EditTextColumns[DataTable.Lines.Columns.Code]
                .Visible = false;

            eventForm.UnFreeze();
        }

        private static void InitiateDatalaunchAddEdit(
            B1Form eventForm,
            bool addMode)
        {
            // Adding or editing a line requires at least one function to be defined first.
            if (DataLauncherController.GetNumberOfDataLauncherFunctions() != 0)
            {
                var dtLines = eventForm.DataTables[DataTable.Lines.Uid];

                var grdLines = eventForm.Grids[Grid.Lines];

                var description = String.Empty;
                var data = String.Empty;
                var code = String.Empty;


                var formType = eventForm.UserDatasources[UserDatasource.FormType]
                    .ValueAsString;

                var key = eventForm.UserDatasources[UserDatasource.Key]
                    .ValueAsString;

                // In edit mode, code, data and description come from the first selected line. A
                // line with an empty code falls back to add mode with a warning, and having no
                // selection ends the method with an error. In add mode, all three values stay
                // empty strings.
                if (!addMode)
                {
                    if (grdLines.Rows.SelectedRows.Count > 0)
                    {
                        code = dtLines.GetValueAsString(
                            DataTable.Lines.Columns.Code,
                            grdLines.GetDataTableRowIndex(grdLines.Rows.SelectedRows.Item(
                                0,
                                BoOrderType.ot_RowOrder)));

                        data = dtLines.GetValueAsString(
                            DataTable.Lines.Columns.Data,
                            grdLines.GetDataTableRowIndex(grdLines.Rows.SelectedRows.Item(
                                0,
                                BoOrderType.ot_RowOrder)));

                        description = dtLines.GetValueAsString(
                            DataTable.Lines.Columns.Description,
                            grdLines.GetDataTableRowIndex(grdLines.Rows.SelectedRows.Item(
                                0,
                                BoOrderType.ot_RowOrder)));

                        if (code == String.Empty)
                        {
                            Notification.StatusbarWarning(
                                Translation.EmptyLineSelectedSwitchingToAddMode);
                            addMode = true;
                        }
                    }
                    else
                    {
                        Notification.StatusbarError(SboTranslation.NoLineSelected);
                        return;
                    }
                }

                // Passes this form's UID along with the form type and key, so the add/edit form
                // receives the context of this data launcher.
                DataLauncherAddForm.OpenForm(
                    eventForm.UniqueID,
                    formType,
                    key,
                    addMode,
                    code,
                    data,
                    description);
            }
            else
            {
                Notification.StatusbarError(
                    Translation.NoFunctionsDefinedDefineFunctionsBeforeYouAddEditLines);
            }
        }

        #endregion

        #region Form design

        /// <summary>
        /// Loads the stored design for FormType when GetFromXml returns a form. The form is only
        /// built here and saved to XML when no stored design exists. Design changes in this method
        /// therefore have no effect while a saved design is present. The initial data table has
        /// only Description and Data; ShowDataLauncherGridData replaces that column set before any
        /// handler reads it.
        /// </summary>
        private static B1Form DesignForm()
        {
            var newForm = B1Form.GetFromXml(FormType);

            if (newForm == null)
            {
                newForm = new B1Form(
                    Translation.DataLauncher,
                    FormType,
                    BoFormBorderStyle.fbs_Floating,
                    535,
                    320,
                    false);

                // Datasource
                newForm.UserDatasources.Add(
                    UserDatasource.ParentForm,
                    BoDataType.dt_SHORT_TEXT,
                    254);
                // Holds the combo box's selected function value, limited to 8 characters.
                newForm.UserDatasources.Add(
                    UserDatasource.Function,
                    BoDataType.dt_SHORT_TEXT,
                    8);
                newForm.UserDatasources.Add(
                    UserDatasource.FormType,
                    BoDataType.dt_SHORT_TEXT,
                    254);
                newForm.UserDatasources.Add(
                    UserDatasource.Key,
                    BoDataType.dt_SHORT_TEXT,
                    254);


                // Datatables
                var dtLines = newForm.DataTables.Add(DataTable.Lines.Uid);
                dtLines.Columns.Add(
                    DataTable.Lines.Columns.Description,
                    BoFieldsType.ft_AlphaNumeric,
                    254);
                dtLines.Columns.Add(
                    DataTable.Lines.Columns.Data,
                    BoFieldsType.ft_Text,
                    -1);


                // Static elements
                var stParameterValue = newForm.StaticTexts.Add(StaticText.Code, SboTranslation.Code, 50);
                var stFunction = newForm.StaticTexts.Add(StaticText.Function, Translation.FunctionsForSelected, 200);
                var stGridTitle = newForm.StaticTexts.Add(StaticText.Type, SboTranslation.Type, 50);

                // Bound to the Key datasource, so the key set by OpenForm appears here without
                // further code. The field is disabled, so it is read-only.
                var etCode = newForm.EditTexts.Add(EditText.Code, SboTranslation.Code, UserDatasource.Key, 100);
                etCode.Enabled = false;
                var etType = newForm.EditTexts.Add(EditText.Type, SboTranslation.Type, 170);
                etType.Enabled = false;

                // Bound to the Function datasource, which ClearDataLauncherFunctions and
                // SelectLine reset to an empty string.
                var cbFunction = newForm.ComboBoxes.Add(ComboBox.Function, true, UserDatasource.Function, 200);

                // Buttons
                newForm.Buttons.AddOk(Button.Start, SboTranslation.Start);
                newForm.Buttons.AddBottomRight(Button.FunctionKonfiguration, Translation.FunctionConfiguration, 150);

                var btnAdd = newForm.Buttons.Add(Button.Add, SboTranslation.Add);
                var btnEdit = newForm.Buttons.Add(Button.Edit, Translation.Edit);
                var btnDown = newForm.Buttons.Add(Button.MoveDown, SboTranslation.MoveDown);
                var btnUp = newForm.Buttons.Add(Button.MoveUp, SboTranslation.MoveUp);
                var btnRemove = newForm.Buttons.Add(Button.Remove, SboTranslation.Remove);
                
                newForm.Buttons.AddCancel();

                // The grid
                var grdLines = newForm.Grids.Add(
                    Grid.Lines,
                    dtLines,
                    430,
                    200,
                    BoMatrixSelect.ms_Auto);


                // Layout

                // Set the start coordinates
                stGridTitle.Move(
                    5,
                    5);

                // Lays out the type and code labels and fields in sequence, starting from the
                // position of stGridTitle set just above.
                newForm.PlaceItems(
                    4,
                    true,
                    stGridTitle,
                    etType,
                    stParameterValue,
                    etCode);

                grdLines.PlaceBelow(
                    stGridTitle,
                    10);

                // Attaches the line-editing buttons next to the grid.
                grdLines.PlaceRelatedButtons(
                    5,
                    btnAdd,
                    btnRemove,
                    btnEdit,
                    btnUp,
                    btnDown);

                stFunction.PlaceBelow(
                    grdLines,
                    10);

                // Place combo at the right of the static text
                cbFunction.PlaceRightTo(stFunction);

                // Link the static text to the combobox (click on text, combobox gets the focus)
                stFunction.LinkTo(cbFunction);

                newForm.AddSupportForHebrewLanguage();

                // Save form design to file
                newForm.SaveToXML();
            }

            // Returns either the loaded design or the newly built and saved form.
            return newForm;
        }
        #endregion

        /// <summary>
        /// Empties the combo box and its bound value. After a remove or move, the reloaded grid has
        /// no line whose functions the combo could show.
        /// </summary>
        public static void ClearDataLauncherFunctions(
            B1Form eventForm)
        {
            var cbFunction = eventForm.ComboBoxes[ComboBox.Function];
            cbFunction.Clear();
            cbFunction.SetDatasourceValue(String.Empty);
        }

        /// <summary>
        /// The datasources are written before ShowDataLauncherGridData because every handler later
        /// reads the parent UID, form type and key from them. The Type field shows the description
        /// of the parent form's type. The finally block unfreezes the form even if a step throws.
        /// </summary>
        public static void OpenForm(
            B1Form eventForm,
            string key)
        {
            var dlForm = DesignForm();
            try
            {
                dlForm.Freeze();

                // Show the data launcher form

                dlForm.UserDatasources[UserDatasource.ParentForm].ValueAsString = eventForm.UniqueID;

                var formType = eventForm.TypeEx;
                dlForm.UserDatasources[UserDatasource.FormType]
                    .ValueAsString = formType;

                dlForm.UserDatasources[UserDatasource.Key]
                    .ValueAsString = key;

                var type = new SBO.Businesslogic.FormInfo.TypeAndDescription(formType);
                dlForm.EditTexts[EditText.Type].Value = type.Description;
                ShowDataLauncherGridData(
                    dlForm,
                    formType,
                    key);
            }
            finally
            {
                dlForm.UnFreeze();
            }
        }
    }
}
