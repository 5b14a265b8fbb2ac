/*
 * Provides the SAP Business One form for editing report configurations. Each configuration has a
 * header in @BOY_85_REP_CONFIG (description, category, type, number and the active, default and
 * show-on-right-click flags) and a matrix of lines in @BOY_85_REP_CONFIGL. Each line holds a
 * Crystal report definition code plus one report action code per output kind. OpenForm gets the
 * form from DesignForm, fills the category combo and sets which items are enabled in each mode;
 * after that, EventMenu, EventItem and EventFormData react to platform events for forms of
 * FormType. The category decides the type list through GetTypesFromCategory, and
 * HandleCustomCategory swaps buttons when the category is "CUSTOM". ValidateForm guards saving
 * from both the item-press and form-data events, and a successful add, update or delete refreshes
 * the cached configurations and reruns Addon.SetupEventFilter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using B1Print.Control;
using B1Print.Control.ImportExport;
using B1Print.LRF;
using B1Print.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1Print.View
{
    /// <summary>
    /// Keeps no per-instance state: every helper is static, and each of the three event overrides
    /// first passes the event to the base class and then checks the form type before touching
    /// items.
    /// </summary>
    public class ReportConfigurationForm : ModuleFormAdapter
    {
        #region Variables & Constants

        /// <summary>
        /// Form type string used to load or create the form and to filter events; most branches of
        /// the handlers compare eventForm.TypeEx or pVal.FormTypeEx against it, so events from
        /// other forms fall through untouched.
        /// </summary>
        public const string FormType = "BOY_85_REP_CONFIG";

        #endregion

        #region Items

        /// <summary>
        /// Item unique IDs; the event handlers match them against pVal.ItemUID, so changing a value
        /// here also changes which branch an item's events reach.
        /// </summary>
        private struct Button
        {
            public const string AddReport = "BOY_17";
            public const string RemoveReport = "BOY_18";
            public const string Export = "BOY_19";
            public const string Import = "BOY_20";
            public const string ReportSelection = "BOY_22";
            public const string SetAsDefault = "BOY_34";
        }

        private struct CheckBox
        {
            public const string Active = "BOY_23";
            public const string Default = "BOY_24";
            public const string ShowOnRightClick = "BOY_37";
        }

        /// <summary>
        /// IDs of the choose-from-list objects created in DesignForm; the eight action lists are
        /// bound to object BOY_85_REPORTACTION and the Crystal list to BOY_85_REPORTDEF.
        /// </summary>
        private struct ChooseFromList
        {
            public const string CrystalReportDefinition = "BOY_10";
            public const string PrintAction = "BOY_11";
            public const string PrintPreviewAction = "BOY_12";
            public const string AddAction = "BOY_13";
            public const string EmailAction = "BOY_14";
            public const string PdfAction = "BOY_15";
            public const string WordAction = "BOY_34";
            public const string ExcelAction = "BOY_35";
            public const string DocumentPrintingAction = "BOY_16";
        }

        /// <summary>
        /// The type combo's valid values depend on the category combo's value and are rebuilt by
        /// GetTypesFromCategory whenever the category changes or a record is loaded.
        /// </summary>
        private struct ComboBox
        {
            public const string Category = "BOY_8";
            public const string Type = "BOY_9";
        }

        private struct EditText
        {
            public const string Description = "BOY_6";
            public const string Number = "BOY_7";
        }

        private struct LinkedButton
        {
            public const string MassDelivery = "BOY_38";
        }

        private struct Matrix
        {
            #region Matrixes

            public struct ReportsToUse
            {
                #region Main

                public const string Uid = "BOY_25";

                #endregion

                public struct Columns
                {
                    /// <summary>
                    /// Shows the data source's VisOrder; EventItem turns off column selection on it
                    /// for every item event.
                    /// </summary>
                    public const string Hash = "BOY_26";
                    public const string CrystalReportDefinition = "BOY_27";
                    public const string PrintAction = "BOY_28";
                    public const string PrintPreviewAction = "BOY_29";
                    public const string AddAction = "BOY_30";
                    public const string EmailAction = "BOY_31";
                    public const string PdfAction = "BOY_32";
                    public const string DocumentPrintingAction = "BOY_33";
                    public const string WordAction = "BOY_35";
                    public const string ExcelAction = "BOY_36";
                }
            }

            #endregion
        }

        private struct StaticText
        {
            public const string Category = "BOY_1";
            public const string Type = "BOY_2";
            public const string Description = "BOY_3";
            public const string Number = "BOY_4";
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Passes addonData straight to the base adapter; no further setup is done here.
        /// </summary>
        public ReportConfigurationForm(AddonData addonData)
            : base(addonData)
        {
            return;
        }

        #endregion

        #region EventMenu

        /// <summary>
        /// Handles menu events; SetupAutoNumberControl runs for every menu event, before the switch
        /// and without a form-type check, with this form type and the description field.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            pVal.SetupAutoNumberControl(eventForm, FormType, EditText.Description);

            switch (pVal.MenuUID)
            {
                case "BOY_85_REPORT_CONFIG":

                    // Opening is done in the before-action phase; the parameterless OpenForm
                    // always starts a fresh form, not a loaded record.
                    if (pVal.BeforeAction)
                        OpenForm();

                    break;
                case "1282":

                    if (eventForm.TypeEx == FormType && !pVal.BeforeAction)
                    {
                        // Once the form has entered add mode, the cursor goes to the description,
                        // menu 1287 is disabled (it is only enabled after a record is loaded) and
                        // one empty line is added so the new record starts with a row to fill.
                        if (eventForm.Mode == BoFormMode.fm_ADD_MODE)
                        {
                            eventForm.EditTexts[EditText.Description].Focus();
                            eventForm.EnableMenu("1287", false);
                            AddLineWhenInAddMode(eventForm);
                        }
                    }
                    break;
                case "1281":

                    if (eventForm.TypeEx == FormType && !pVal.BeforeAction)
                    {
                        if (eventForm.Mode == BoFormMode.fm_FIND_MODE)
                        {
                            // In find mode the type list is emptied because its values belong to
                            // whatever category was shown before; choosing a category fills it
                            // again.
                            B1ComboBox cmb = eventForm.ComboBoxes[ComboBox.Type];
                            cmb.Clear();
                            eventForm.EnableMenu("1287", false);
                        }
                    }
                    break;
                case "1283":

                    if (eventForm.TypeEx == FormType && pVal.BeforeAction)
                    {
                        // Schedules store the configuration number as a string, so the number is
                        // read as a string for the comparison; only the first schedule found is
                        // named in the message.
                        string currentConfiguration = eventForm.EditTexts[EditText.Number].GetDataSourceValueAsString();
                        var schedules = CompanyScheduleController.GetSchedules();
                        var scheduleWithReportConfig = schedules.FirstOrDefault(x => x.ReportConfiguration == currentConfiguration);

                        // Each check tests pVal.BubbleEvent first, so once one check cancels the
                        // removal the later ones are skipped. Example: configuration 12 is used by
                        // schedule "A", so the message names "A", BubbleEvent becomes false, and
                        // neither the open-selection check nor the prompt runs.
                        if (pVal.BubbleEvent && scheduleWithReportConfig != null)
                        {
                            Notification.MessageBox(string.Format(Translation.ThisConfigurationIsUsedByAScheduleWithTheName0TheConfigurationCannotBeDeletedUntilItIsNoLongerInUse, scheduleWithReportConfig.Name));
                            pVal.BubbleEvent = false;
                        }

                        // Removal is only allowed when no BOY_85_REP_SEL form is open. If the user
                        // confirms, the layout selections for this number are removed now, in the
                        // before-action phase, and the platform then goes on with the removal; if
                        // the user declines, the removal is cancelled.
                        if (pVal.BubbleEvent && B1Form.GetFormsOfType("BOY_85_REP_SEL").Length == 0)
                        {
                            if (Notification.Prompt(Translation.AreYouSureYouWishToRemoveTheSelectedConfiguration + " - " + Translation.ThisWillAlsoRemoveAnyLayoutSelections))
                                ReportSelectionController.RemoveSelectionsForReportConfiguration(eventForm.EditTexts[EditText.Number].ValueAsInteger);
                            else
                                pVal.BubbleEvent = false;
                        }
                        else if (pVal.BubbleEvent)
                        {
                            pVal.BubbleEvent = false;
                            Notification.MessageBox(Translation.YouCannotRemoveReportConfigWhileASelectionIsOpen);
                        }
                    }
                    break;

                case "1287":

                    if (eventForm.TypeEx == FormType && !pVal.BeforeAction)
                    {
                        // Runs after menu 1287 has done its work; the import/export controller's
                        // Duplicate is given the matrix and type combo IDs to rebuild the copy on
                        // the form. The menu is then disabled again, a new number is assigned and
                        // the button visibility is set for the copied category.
                        ReportConfigurationImportExportController iEC = new ReportConfigurationImportExportController();
                        iEC.Duplicate(eventForm, Matrix.ReportsToUse.Uid, ComboBox.Type);
                        eventForm.EnableMenu("1287", false);

                        eventForm.SetNextAutoNumber();

                        HandleCustomCategory(eventForm);
                    }
                    break;
            }
        }

        /// <summary>
        /// Appends one row to the matrix through the lines data source. It runs when the form opens
        /// in add mode, after the add menu, and after a successful add, so every new record starts
        /// with a line.
        /// </summary>
        private static void AddLineWhenInAddMode(B1Form eventForm)
        {
            var matrix = eventForm.Matrixes[Matrix.ReportsToUse.Uid];
            var datasource = eventForm.DBDatasources["@BOY_85_REP_CONFIGL"];
            matrix.Data.Add(false, datasource, true, true);
        }

        #endregion

        #region EventItem

        /// <summary>
        /// Handles item events as one if/else chain, so at most one branch runs per event;
        /// DisableMatrixColumnSelectEx runs before the form-type check and so sees every item
        /// event.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.Hash);
            if (pVal.FormTypeEx == FormType)
            {
                // Before item "1" saves in add or update mode, the form is validated and a failed
                // check cancels the save. When the Default flag is "Y", the controller also
                // updates the default setting for this type before the save goes on.
                if (pVal.IsItemPressed("1", EventState.Before) && (pVal.IsFormModeAdd || pVal.IsFormModeUpdate))
                {
                    pVal.BubbleEvent = ValidateForm(eventForm);

                    if (pVal.BubbleEvent && eventForm.CheckBoxes[CheckBox.Default].GetDataSourceValueAsString() == "Y")
                        UpdateDefaultOnConfigurations(pVal, eventForm);
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.AfterSuccess))
                {
                    // After a successful add the form is ready for the next record: it gets an
                    // empty line and the next auto number.
                    AddLineWhenInAddMode(eventForm);
                    eventForm.SetNextAutoNumber(EditText.Description);
                }
                else if (pVal.IsItemPressed(Button.AddReport))
                {
                    AddLine(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.Export))
                {
                    Export(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Import))
                {
                    Import(eventForm);
                }
                else if (pVal.IsItemPressed(Button.RemoveReport))
                {
                    RemoveLine(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.SetAsDefault))
                {
                    MarkConfigurationAsDefault(eventForm);
                }
                else if (pVal.IsItemPressed(Button.ReportSelection))
                {
                    ReportSelectionForm.OpenForm(null);
                }
                else if (pVal.IsComboSelect(ComboBox.Category))
                {
                    // Choosing a category rebuilds the type list. In find mode the first type is
                    // preselected when the list has any. In other modes the button visibility
                    // follows the category and the stored type is blanked, because the old type
                    // came from the previous category's list.
                    GetTypesFromCategory(eventForm);

                    var cmbType = eventForm.ComboBoxes[ComboBox.Type];

                    if (eventForm.Mode == BoFormMode.fm_FIND_MODE)
                    {
                        if (cmbType.ValidValues.Count > 0)
                            cmbType.SelectByIndex(0);
                    }
                    else
                    {
                        HandleCustomCategory(eventForm);
                        cmbType.SetDatasourceValue(string.Empty);
                    }
                }
                else if (pVal.IsChooseFromList(Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.AddAction, ChooseFromList.AddAction))
                {
                    // Each of the nine choose-from-list branches writes the "Code" of the first
                    // selected object (index 0) into the cell the list was opened from; any
                    // further selected objects are ignored.
                    SetColumnChooseFromList(pVal, eventForm, pVal.SelectedObjects.GetValueAsString("Code", 0));
                }
                else if (pVal.IsChooseFromList(Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.CrystalReportDefinition, ChooseFromList.CrystalReportDefinition))
                {
                    SetColumnChooseFromList(pVal, eventForm, pVal.SelectedObjects.GetValueAsString("Code", 0));
                }
                else if (pVal.IsChooseFromList(Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.DocumentPrintingAction, ChooseFromList.DocumentPrintingAction))
                {
                    SetColumnChooseFromList(pVal, eventForm, pVal.SelectedObjects.GetValueAsString("Code", 0));
                }
                else if (pVal.IsChooseFromList(Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.EmailAction, ChooseFromList.EmailAction))
                {
                    SetColumnChooseFromList(pVal, eventForm, pVal.SelectedObjects.GetValueAsString("Code", 0));
                }
                else if (pVal.IsChooseFromList(Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.PdfAction, ChooseFromList.PdfAction))
                {
                    SetColumnChooseFromList(pVal, eventForm, pVal.SelectedObjects.GetValueAsString("Code", 0));
                }
                else if (pVal.IsChooseFromList(Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.PrintAction, ChooseFromList.PrintAction))
                {
                    SetColumnChooseFromList(pVal, eventForm, pVal.SelectedObjects.GetValueAsString("Code", 0));
                }
                else if (pVal.IsChooseFromList(Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.PrintPreviewAction, ChooseFromList.PrintPreviewAction))
                {
                    SetColumnChooseFromList(pVal, eventForm, pVal.SelectedObjects.GetValueAsString("Code", 0));
                }
                else if (pVal.IsChooseFromList(Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.WordAction, ChooseFromList.WordAction))
                {
                    SetColumnChooseFromList(pVal, eventForm, pVal.SelectedObjects.GetValueAsString("Code", 0));
                }
                else if (pVal.IsChooseFromList(Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.ExcelAction, ChooseFromList.ExcelAction))
                {
                    SetColumnChooseFromList(pVal, eventForm, pVal.SelectedObjects.GetValueAsString("Code", 0));
                }
                else if (pVal.IsColumnLinkedButtonPressed(Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.CrystalReportDefinition))
                {
                    // The linked arrow on a Crystal report cell opens the report definition form
                    // for the code in the clicked row.
                    ReportDefinitionForm.OpenForm(eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row));
                }
                else if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_MATRIX_LINK_PRESSED && pVal.ItemUID == Matrix.ReportsToUse.Uid
                         && (pVal.ColUID == Matrix.ReportsToUse.Columns.AddAction || pVal.ColUID == Matrix.ReportsToUse.Columns.DocumentPrintingAction || pVal.ColUID == Matrix.ReportsToUse.Columns.EmailAction || pVal.ColUID == Matrix.ReportsToUse.Columns.PdfAction || pVal.ColUID == Matrix.ReportsToUse.Columns.PrintAction || pVal.ColUID == Matrix.ReportsToUse.Columns.PrintPreviewAction || pVal.ColUID == Matrix.ReportsToUse.Columns.WordAction || pVal.ColUID == Matrix.ReportsToUse.Columns.ExcelAction))
                {
                    // A link press on any of the eight action columns, in the before-action phase,
                    // opens the report action form for the code in that cell.
                    ReportActionForm.OpenForm(eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row));
                }
                else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.CrystalReportDefinition && pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST && pVal.ItemUID == Matrix.ReportsToUse.Uid && pVal.ColUID == Matrix.ReportsToUse.Columns.CrystalReportDefinition)
                {
                    // Before the Crystal choose-from-list opens, the target cell (form UniqueID,
                    // matrix, column and row) is passed to
                    // ChooseFromListCrystalDefinitionForm.ReadyForOpen.
                    ChooseFromListCrystalDefinitionForm.ReadyForOpen(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
                }
                else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.AddAction && pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST && pVal.ItemUID == Matrix.ReportsToUse.Uid && pVal.ColUID == Matrix.ReportsToUse.Columns.AddAction)
                {
                    // The action columns pass the same cell coordinates to
                    // ChooseFromListReportActionForm.ReadyForOpen; the eight branches differ only
                    // in the list and column they match.
                    ChooseFromListReportActionForm.ReadyForOpen(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
                }
                else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.DocumentPrintingAction && pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST && pVal.ItemUID == Matrix.ReportsToUse.Uid && pVal.ColUID == Matrix.ReportsToUse.Columns.DocumentPrintingAction)
                {
                    ChooseFromListReportActionForm.ReadyForOpen(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
                }
                else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.EmailAction && pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST && pVal.ItemUID == Matrix.ReportsToUse.Uid && pVal.ColUID == Matrix.ReportsToUse.Columns.EmailAction)
                {
                    ChooseFromListReportActionForm.ReadyForOpen(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
                }
                else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.PdfAction && pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST && pVal.ItemUID == Matrix.ReportsToUse.Uid && pVal.ColUID == Matrix.ReportsToUse.Columns.PdfAction)
                {
                    ChooseFromListReportActionForm.ReadyForOpen(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
                }
                else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.PrintAction && pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST && pVal.ItemUID == Matrix.ReportsToUse.Uid && pVal.ColUID == Matrix.ReportsToUse.Columns.PrintAction)
                {
                    ChooseFromListReportActionForm.ReadyForOpen(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
                }
                else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.PrintPreviewAction && pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST && pVal.ItemUID == Matrix.ReportsToUse.Uid && pVal.ColUID == Matrix.ReportsToUse.Columns.PrintPreviewAction)
                {
                    ChooseFromListReportActionForm.ReadyForOpen(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
                }
                else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.WordAction && pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST && pVal.ItemUID == Matrix.ReportsToUse.Uid && pVal.ColUID == Matrix.ReportsToUse.Columns.WordAction)
                {
                    ChooseFromListReportActionForm.ReadyForOpen(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
                }
                else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.ExcelAction && pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST && pVal.ItemUID == Matrix.ReportsToUse.Uid && pVal.ColUID == Matrix.ReportsToUse.Columns.ExcelAction)
                {
                    ChooseFromListReportActionForm.ReadyForOpen(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
                }
                else if (pVal.IsItemPressed(LinkedButton.MassDelivery))
                {
                    OpenMassDelivery(eventForm);
                }
            }
        }

        /// <summary>
        /// Works only for the "CUSTOM" category, where the type combo holds a custom mass delivery
        /// code (the same code ValidateForm checks for reuse); other categories make the linked
        /// button do nothing.
        /// </summary>
        private static void OpenMassDelivery(B1Form eventForm)
        {
            var category = eventForm.ComboBoxes[ComboBox.Category].GetDataSourceValueAsString();
            if (category == "CUSTOM")
            {
                string code = eventForm.ComboBoxes[ComboBox.Type].GetDataSourceValueAsString();
                MassDeliveryConfigurationForm.OpenForm(code);
            }
        }

        /// <summary>
        /// The controller gets the type, the configuration number and a flag that is true in update
        /// mode; the caller only reaches here in add or update mode, so false means add.
        /// </summary>
        private static void UpdateDefaultOnConfigurations(B1ItemEvent pVal, B1Form eventForm)
        {
            var type = eventForm.ComboBoxes[ComboBox.Type].GetDataSourceValueAsString();
            int configuration = eventForm.EditTexts[EditText.Number].GetDataSourceValueAsInteger();
            ReportConfigurationController.SetConfigurationAsDefault(configuration, type, pVal.IsFormModeUpdate);
        }

        /// <summary>
        /// The Default checkbox is disabled in add and OK modes (see OpenForm), so this button is
        /// the way to set it on a saved record. Switching from OK to update mode makes the platform
        /// treat the change as something to save.
        /// </summary>
        private static void MarkConfigurationAsDefault(B1Form eventForm)
        {
            eventForm.CheckBoxes[CheckBox.Default].SetDatasourceValue(true);

            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                eventForm.SwitchToUpdate();

            eventForm.Update();
        }

        /// <summary>
        /// Collects every problem before reporting, so the user sees all missing items in one
        /// status-bar message rather than one at a time. Example: empty category and empty type
        /// append "[Category] [Type] " (translated labels), and the method returns false.
        /// </summary>
        private static bool ValidateForm(B1Form eventForm)
        {
            bool isValid = true;
            var messageBuilder = new System.Text.StringBuilder();

            string category = eventForm.ComboBoxes[ComboBox.Category].GetDataSourceValueAsString();
            if (category == "")
                messageBuilder.AppendFormat("[{0}] ", SboTranslation.Category);

            string type = eventForm.ComboBoxes[ComboBox.Type].GetDataSourceValueAsString();
            if (type == "")
                messageBuilder.AppendFormat("[{0}] ", SboTranslation.Type);

            string description = eventForm.EditTexts[EditText.Description].GetDataSourceValueAsString();
            if (description == "")
                messageBuilder.AppendFormat("[{0}] ", SboTranslation.Description);

            // In add mode a "CUSTOM" configuration may not reuse a mass delivery code that another
            // custom configuration already has; update mode skips this check.
            if (eventForm.Mode == BoFormMode.fm_ADD_MODE && category == "CUSTOM")
                if (ReportConfigurationController.GetCustomReportConfigurations().Any(x => x.Type.CustomMassDelivery.Code == type))
                    messageBuilder.AppendFormat("[{0}] ", Translation.TheCustomMassDeliveryIsAlreadyInUse);

            var matirx = eventForm.Matrixes[Matrix.ReportsToUse.Uid];
            if (matirx.RowCount == 0)
                messageBuilder.AppendFormat("[{0}] ", Translation.AtLeastOneReportIsNeeded);

            // Matrix rows are 1-based. The loop stops at the first row without a Crystal report,
            // so the message is added once: with three rows and row 2 empty, row 3 is never
            // checked.
            for (int i = 1; i <= matirx.RowCount; i++)
            {
                if (string.IsNullOrEmpty(matirx.Columns[Matrix.ReportsToUse.Columns.CrystalReportDefinition].GetValueAsString(i)))
                {
                    messageBuilder.AppendFormat("[{0}] ", Translation.AllLinesNeedACrystalReport);
                    break;
                }
            }

            // isValid only turns false here, so the result depends entirely on whether any text
            // was appended.
            if (messageBuilder.Length > 0)
            {
                isValid = false;
                Notification.StatusbarError(Translation.TheFollowingDataIsMissing + ": " + messageBuilder);
            }

            return isValid;
        }

        #endregion

        #region EventFormData

        /// <summary>
        /// Handles data events for this form type; the add and update path validates again before
        /// the platform writes the record.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsDataAdd() || pVal.IsDataUpdate())
                {
                    if (pVal.BeforeAction)
                    {
                        // A failed check cancels the write and adds a message box on top of
                        // ValidateForm's status-bar error; the return then ends before-action
                        // handling, so the after-action steps below never run in that phase.
                        pVal.BubbleEvent = ValidateForm(eventForm);
                        if (!pVal.BubbleEvent)
                        {
                            Notification.MessageBox(Translation.CouldNotSaveDuringCloseSinceDataIsNotValid);
                        }
                        return;
                    }
                }

                // After a record loads, the type list is rebuilt for the loaded category so the
                // stored type can be shown. Menu 1287 becomes available, row header numbers are
                // renumbered for the load, and the buttons are matched to the category.
                if (pVal.IsDataLoad() && pVal.ActionSuccess)
                {
                    GetTypesFromCategory(eventForm);
                    eventForm.EnableMenu("1287", true);
                    eventForm.Matrixes[Matrix.ReportsToUse.Uid].UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);

                    HandleCustomCategory(eventForm);
                }
                else if (pVal.IsDataUpdate() || pVal.IsDataDelete() || pVal.IsDataAdd())
                {
                    if (pVal.ActionSuccess)
                    {
                        // Runs only when ActionSuccess is true, so a failed add, update or delete
                        // leaves the cached configurations as they were.
                        ReportConfigurationController.RefreshCachedConfigurations();
                        Addon.SetupEventFilter();
                    }
                }
            }
        }

        /// <summary>
        /// Keeps exactly one of two items visible: "CUSTOM" shows the mass delivery linked button
        /// and hides the report selection button, and every other category, including an empty one,
        /// does the reverse.
        /// </summary>
        private static void HandleCustomCategory(B1Form eventForm)
        {
            var categoryDataSource = eventForm.ComboBoxes[ComboBox.Category].GetDataSourceValueAsString();
            if (categoryDataSource == "CUSTOM")
            {
                eventForm.Buttons[Button.ReportSelection].Visible = false;
                eventForm.LinkedButtons[LinkedButton.MassDelivery].Visible = true;
            }
            else
            {
                eventForm.Buttons[Button.ReportSelection].Visible = true;
                eventForm.LinkedButtons[LinkedButton.MassDelivery].Visible = false;
            }
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Rebuilds the type combo's valid values for the current category. Find mode reads the
        /// combo's selected value and other modes read the bound data source value. The form is
        /// frozen while the list is replaced, and the finally block unfreezes it even if the
        /// controller throws.
        /// </summary>
        private static void GetTypesFromCategory(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                B1ComboBox cmbCategory = eventForm.ComboBoxes[ComboBox.Category];
                if (eventForm.Mode == BoFormMode.fm_FIND_MODE)
                {
                    string categorySelected = cmbCategory.SelectedValue;

                    B1ComboBox cmbType = eventForm.ComboBoxes[ComboBox.Type];

                    cmbType.Clear();

                    var types = CategoryAndTypeController.GetTypesAsValidValuesFromCategory(categorySelected);
                    cmbType.SetValidValues(types);

                    // When "CUSTOM" has no types, the user is offered to open the mass delivery
                    // configuration form so one can be created; declining leaves the type list
                    // empty.
                    if (types.Count == 0 && categorySelected == "CUSTOM")
                    {
                        if (Notification.Prompt(Translation.ThereAreNoMassDeliveryConfigurationsOfTypeCustom))
                            MassDeliveryConfigurationForm.OpenForm((string)null, "00000036");
                    }
                }
                else
                {
                    string category = cmbCategory.GetDataSourceValueAsString();

                    B1ComboBox cmbType = eventForm.ComboBoxes[ComboBox.Type];

                    cmbType.Clear();

                    var types = CategoryAndTypeController.GetTypesAsValidValuesFromCategory(category);
                    cmbType.SetValidValues(types);

                    if (types.Count == 0 && category == "CUSTOM")
                    {
                        if (Notification.Prompt(Translation.ThereAreNoMassDeliveryConfigurationsOfTypeCustom))
                            MassDeliveryConfigurationForm.OpenForm((string)null, "00000036");
                    }
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Reads the row into the bound data source, changes the one field and writes the row back,
        /// so the other cells in that row keep their values. A form in OK mode is then switched to
        /// update mode so the changed cell can be saved.
        /// </summary>
        private static void SetColumnChooseFromList(B1ItemEvent pVal, B1Form eventForm, string chooseFromListValue)
        {
            var matrix = eventForm.Matrixes[pVal.ItemUID];
            matrix.GetLineData(pVal.Row);
            var column = matrix.Columns[pVal.ColUID];
            column.SetDatasourceValue(chooseFromListValue);
            matrix.SetLineData(pVal.Row);

            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                eventForm.SwitchToUpdate();
        }

        /// <summary>
        /// Adds an empty line and places the cursor on the CrystalReport cell
        /// </summary>
        private static void AddLine(B1ItemEvent pVal, B1Form eventForm)
        {
            var matrix = eventForm.Matrixes[Matrix.ReportsToUse.Uid];
            var datasource = eventForm.DBDatasources["@BOY_85_REP_CONFIGL"];

            // The new row is expected to be the last one: after LoadFromDataSource refreshes the
            // matrix from the data source, focus goes to row RowCount.
            matrix.Data.Add(pVal, datasource, true, true);

            matrix.LoadFromDataSource();
            matrix.Columns[Matrix.ReportsToUse.Columns.CrystalReportDefinition].Focus(matrix.RowCount);
        }

        /// <summary>
        /// Nothing is removed unless the user confirms. RemoveSelected also receives the message
        /// text to use when no row is selected.
        /// </summary>
        private static void RemoveLine(B1ItemEvent pVal, B1Form eventForm)
        {
            if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
            {
                var matrix = eventForm.Matrixes[Matrix.ReportsToUse.Uid];
                var datasource = eventForm.DBDatasources["@BOY_85_REP_CONFIGL"];

                matrix.Data.RemoveSelected(pVal, datasource, true, SboTranslation.NoLineSelected, true);
            }
        }

        #endregion

        #region Form Life Cycle

        /// <summary>
        /// Used by the opening menu; a null number opens the form without loading any record.
        /// </summary>
        private static void OpenForm()
        {
            OpenForm(null);
        }

        /// <summary>
        /// Opens the form and, when docNum has a value, loads that record. Example: OpenForm(42)
        /// switches to find mode, puts 42 in the number field and clicks item "1" to run the
        /// search.
        /// </summary>
        public static void OpenForm(int? docNum)
        {
            B1Form eventForm = DesignForm();
            try
            {
                eventForm.Freeze();
                eventForm.AddEnviromentInformationToTitle();

                // The form's starting mode decides whether an empty line is needed; a form that
                // starts in add mode gets one, just as the add menu does.
                if (eventForm.Mode == BoFormMode.fm_ADD_MODE)
                    AddLineWhenInAddMode(eventForm);

                B1ComboBox cmb = eventForm.ComboBoxes[ComboBox.Category];
                // Both combos use value-description expansion; the category list is filled once
                // here, while the type list is rebuilt per category.
                cmb.ExpandType = BoExpandType.et_ValueDescription;
                cmb.SetValidValues(CategoryAndTypeController.GetCategoriesAsValidValues());

                var cmbType = eventForm.ComboBoxes[ComboBox.Type];
                cmbType.ExpandType = BoExpandType.et_ValueDescription;

                eventForm.SetNextAutoNumber(EditText.Description);

                // Enabled state per mode: find mode turns off the line and file buttons; add mode
                // turns off export, the number and Default; OK mode turns off import, the number,
                // category, type and Default, so category and type are fixed once a record has
                // been saved.
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_Find, false, Button.AddReport, Button.RemoveReport, Button.Export, Button.Import, Button.SetAsDefault);
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_Add, false, Button.Export, EditText.Number, CheckBox.Default);
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_Ok, false, Button.Import, EditText.Number, ComboBox.Category, ComboBox.Type, CheckBox.Default);

                if (docNum != null)
                {
                    eventForm.SwitchToFind();
                    eventForm.EditTexts[EditText.Number].ValueAsInteger = docNum.Value;
                    eventForm.Buttons["1"].Click();
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            // The form is built item by item only when no stored XML is found for FormType; that
            // branch ends by saving the layout with SaveToXML.
            B1Form eventForm = B1Form.GetFromXml(FormType);

            if (eventForm == null)
            {
                eventForm = new B1Form(Translation.ReportConfiguration, FormType, BoFormBorderStyle.fbs_Fixed, 890, 280, "BOY_85_REPORTCONFIG", true);

                #region ChooseFromLists

                // Eight action lists share the BOY_85_REPORTACTION object; the first two pass
                // false as an extra argument, while the rest and the Crystal list use the default.
                eventForm.ChooseFromLists.Add(ChooseFromList.DocumentPrintingAction, "BOY_85_REPORTACTION", false);
                eventForm.ChooseFromLists.Add(ChooseFromList.AddAction, "BOY_85_REPORTACTION", false);
                eventForm.ChooseFromLists.Add(ChooseFromList.EmailAction, "BOY_85_REPORTACTION");
                eventForm.ChooseFromLists.Add(ChooseFromList.PdfAction, "BOY_85_REPORTACTION");
                eventForm.ChooseFromLists.Add(ChooseFromList.PrintAction, "BOY_85_REPORTACTION");
                eventForm.ChooseFromLists.Add(ChooseFromList.PrintPreviewAction, "BOY_85_REPORTACTION");
                eventForm.ChooseFromLists.Add(ChooseFromList.WordAction, "BOY_85_REPORTACTION");
                eventForm.ChooseFromLists.Add(ChooseFromList.ExcelAction, "BOY_85_REPORTACTION");
                eventForm.ChooseFromLists.Add(ChooseFromList.CrystalReportDefinition, "BOY_85_REPORTDEF");

                #endregion

                #region Items

                var categoryLabel = eventForm.StaticTexts.Add(StaticText.Category, SboTranslation.Category, 50);
                var descriptionLabel = eventForm.StaticTexts.Add(StaticText.Description, SboTranslation.Description, 60);
                var numberLabel = eventForm.StaticTexts.Add(StaticText.Number, SboTranslation.Number, 50);
                var typeLabel = eventForm.StaticTexts.Add(StaticText.Type, SboTranslation.Type, 40);

                // Header fields are bound to @BOY_85_REP_CONFIG; the number edit is bound to
                // DocNum, which BrowseBy later uses to move between records.
                var edtDescription = eventForm.EditTexts.Add(EditText.Description, SboTranslation.Description, "@BOY_85_REP_CONFIG", "U_BOY_DESC", 227);
                var edtNumber = eventForm.EditTexts.Add(EditText.Number, SboTranslation.Number, "@BOY_85_REP_CONFIG", "DocNum", 30);
                edtNumber.RightJustified = true;

                var cmbCategory = eventForm.ComboBoxes.Add(ComboBox.Category, true, "@BOY_85_REP_CONFIG", "U_BOY_CATEGORY", 150);
                var cmbType = eventForm.ComboBoxes.Add(ComboBox.Type, true, "@BOY_85_REP_CONFIG", "U_BOY_TYPE", 150);

                var btnAdd = eventForm.Buttons.Add(Button.AddReport, SboTranslation.Add);
                var btnExp = eventForm.Buttons.AddBottomRight(Button.Export, SboTranslation.Export);
                var btnImp = eventForm.Buttons.Add(Button.Import, SboTranslation.Import);
                var btnRem = eventForm.Buttons.Add(Button.RemoveReport, SboTranslation.Remove);
                var btnReportSelection = eventForm.Buttons.Add(Button.ReportSelection, Translation.ReportSelection, 150);
                var btnSetAsDefault = eventForm.Buttons.Add(Button.SetAsDefault, SboTranslation.SetAsDefault, 100);

                var chkActive = eventForm.CheckBoxes.Add(CheckBox.Active, SboTranslation.Active, "@BOY_85_REP_CONFIG", "U_BOY_ACTIVE");
                var chkDefault = eventForm.CheckBoxes.Add(CheckBox.Default, SboTranslation.Default, "@BOY_85_REP_CONFIG", "U_BOY_DEFAULT");
                var chkShow = eventForm.CheckBoxes.Add(CheckBox.ShowOnRightClick, "Show on right-click", "@BOY_85_REP_CONFIG", "U_BOY_SHOW", 130);

                // The mass delivery linked button is attached to the type combo by
                // LinkToLinkButton below; OpenMassDelivery reads the type value when it is
                // pressed.
                var btnMassDel = eventForm.LinkedButtons.Add(LinkedButton.MassDelivery, ComboBox.Type, BoLinkedObject.lf_None);

                // Each matrix column is bound to a field of @BOY_85_REP_CONFIGL, and every linked
                // column gets its own choose-from-list that returns the "Code" field, which
                // SetColumnChooseFromList then writes into the cell.
                var matReports = eventForm.Matrixes.Add(Matrix.ReportsToUse.Uid, 770, 165, BoMatrixSelect.ms_Auto);
                matReports.Columns.AddEditText(Matrix.ReportsToUse.Columns.Hash, "#", 25, false, true, "@BOY_85_REP_CONFIGL", "VisOrder");
                var lbtnCRD = matReports.Columns.AddLinkedButton(Matrix.ReportsToUse.Columns.CrystalReportDefinition, SboTranslation.CrystalReport, 80, true, true, "@BOY_85_REP_CONFIGL", "U_BOY_CRYSTAL", BoLinkedObject.lf_None);
                lbtnCRD.SetChooseFromList(ChooseFromList.CrystalReportDefinition, "Code");
                var lbtnPRT = matReports.Columns.AddLinkedButton(Matrix.ReportsToUse.Columns.PrintAction, Translation.PrintButton, 73, true, true, "@BOY_85_REP_CONFIGL", "U_BOY_PRINT", BoLinkedObject.lf_None);
                lbtnPRT.SetChooseFromList(ChooseFromList.PrintAction, "Code");
                var lbtnPRP = matReports.Columns.AddLinkedButton(Matrix.ReportsToUse.Columns.PrintPreviewAction, Translation.PrintPreviewButton, 110, true, true, "@BOY_85_REP_CONFIGL", "U_BOY_PREVIEW", BoLinkedObject.lf_None);
                lbtnPRP.SetChooseFromList(ChooseFromList.PrintPreviewAction, "Code");
                var lbtnADD = matReports.Columns.AddLinkedButton(Matrix.ReportsToUse.Columns.AddAction, Translation.Addbutton, 73, true, true, "@BOY_85_REP_CONFIGL", "U_BOY_ADD", BoLinkedObject.lf_None);
                lbtnADD.SetChooseFromList(ChooseFromList.AddAction, "Code");
                var lbtnEML = matReports.Columns.AddLinkedButton(Matrix.ReportsToUse.Columns.EmailAction, Translation.EmailButton, 80, true, true, "@BOY_85_REP_CONFIGL", "U_BOY_EMAIL", BoLinkedObject.lf_None);
                lbtnEML.SetChooseFromList(ChooseFromList.EmailAction, "Code");
                var lbtnPDF = matReports.Columns.AddLinkedButton(Matrix.ReportsToUse.Columns.PdfAction, Translation.PdfButton, 70, true, true, "@BOY_85_REP_CONFIGL", "U_BOY_PDF", BoLinkedObject.lf_None);
                lbtnPDF.SetChooseFromList(ChooseFromList.PdfAction, "Code");
                var lbtnWord = matReports.Columns.AddLinkedButton(Matrix.ReportsToUse.Columns.WordAction, Translation.WordButton, 70, true, true, "@BOY_85_REP_CONFIGL", "U_BOY_WORD", BoLinkedObject.lf_None);
                lbtnWord.SetChooseFromList(ChooseFromList.WordAction, "Code");
                var lbtnExcel = matReports.Columns.AddLinkedButton(Matrix.ReportsToUse.Columns.ExcelAction, Translation.ExcelButton, 70, true, true, "@BOY_85_REP_CONFIGL", "U_BOY_EXCEL", BoLinkedObject.lf_None);
                lbtnExcel.SetChooseFromList(ChooseFromList.ExcelAction, "Code");
                var lbtnDOC = matReports.Columns.AddLinkedButton(Matrix.ReportsToUse.Columns.DocumentPrintingAction, Translation.DocumentPrinting, 100, true, true, "@BOY_85_REP_CONFIGL", "U_BOY_DOCPRINT", BoLinkedObject.lf_None);
                lbtnDOC.SetChooseFromList(ChooseFromList.DocumentPrintingAction, "Code");
                #endregion

                #region Arrangement

                // Layout is relative: the header items run left to right from the description
                // label at (5, 5), the matrix sits below with its add and remove buttons, the
                // checkboxes sit above item "1", and the lower buttons are chained leftwards from
                // Export at the bottom right.
                descriptionLabel.Move(5, 5);
                edtDescription.PlaceRightTo(descriptionLabel);
                categoryLabel.PlaceRightTo(edtDescription);
                cmbCategory.PlaceRightTo(categoryLabel);
                typeLabel.PlaceRightTo(cmbCategory);
                cmbType.PlaceRightTo(typeLabel);
                numberLabel.PlaceRightTo(cmbType);
                edtNumber.PlaceRightTo(numberLabel);

                cmbType.LinkToLinkButton(btnMassDel);

                matReports.PlaceBelow(descriptionLabel, 10);
                matReports.PlaceRelatedButtons(btnAdd, btnRem);

                chkActive.PlaceAboveEx("1", 5);
                chkShow.PlaceRightTo(chkActive);
                chkDefault.PlaceRightTo(chkShow);
                btnImp.PlaceLeftTo(btnExp);
                btnReportSelection.PlaceLeftTo(btnImp);
                btnSetAsDefault.PlaceLeftTo(btnReportSelection);
                #endregion

                // Record navigation is keyed on the number field.
                eventForm.BrowseBy = EditText.Number;

                eventForm.AddSupportForHebrewLanguage();

                eventForm.SaveToXML();
            }

            return eventForm;
        }

        #endregion

        #region Import / Export

        /// <summary>
        /// Lets the user pick an XML file and loads it into the form through the controller; an
        /// empty result from the dialog does nothing. Any exception is shown as a status-bar error,
        /// and the import counter only increases after a successful import.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            var importFile = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);

            if (!string.IsNullOrEmpty(importFile))
            {
                try
                {
                    ReportConfigurationImportExportController iEC = new ReportConfigurationImportExportController();
                    iEC.ImportFromXml(importFile, eventForm, Matrix.ReportsToUse.Uid, ComboBox.Type);

                    Notification.StatusbarSuccess(SboTranslation.ImportComplete);

                    Module.Feedback.NumberOfSingleReportConfigurationImport++;
                }
                catch (Exception ex)
                {
                    Notification.StatusbarError(ex.Message);
                }
            }
        }

        private static void Export(B1Form eventForm)
        {
            // Suggests a file name of the form "number - description". Each character the file
            // system rejects becomes '_', so "7 - Sales: A/B" becomes "7 - Sales_ A_B" on Windows.
            string fileName = string.Format("{0} - {1}", eventForm.EditTexts[EditText.Number].ValueAsString, eventForm.EditTexts[EditText.Description].ValueAsString);

            //Remove invalid chars (replace with '_')
            foreach (var c in Path.GetInvalidFileNameChars())
            {
                fileName = fileName.Replace(c, '_');
            }

            // RestoreDirectory puts the process's current directory back after the dialog closes,
            // and the filter limits the choice to XML files.
            var saveFileDialog = new System.Windows.Forms.SaveFileDialog
            {
                RestoreDirectory = true,
                Filter = CommonDialogFunctions.GetFilter(CommonDialogFilterTypes.Xml),
                FileName = fileName
            };

            var file = SaveFileDialog.ChooseFile(saveFileDialog);

            // An empty or null path means nothing was chosen and nothing is written. Export errors
            // go to the status bar, and the export counter only increases after ExportToXml
            // returns.
            if (!string.IsNullOrEmpty(file))
            {
                try
                {
                    ReportConfigurationImportExportController iEC = new ReportConfigurationImportExportController();
                    iEC.ExportToXml(eventForm, file);

                    Notification.StatusbarSuccess(SboTranslation.ExportComplete);

                    Module.Feedback.NumberOfSingleReportConfigurationExports++;
                }
                catch (Exception ex)
                {
                    Notification.StatusbarError(ex.Message);
                }
            }
        }

        #endregion
    }
}
