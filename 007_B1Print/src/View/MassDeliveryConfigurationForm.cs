/*
 * Builds and runs the configuration form for mass delivery records. Its fields are bound to the
 * @BOY_85_CUSTOMPRINT table, plus one unbound data source that holds a generated SQL preview.
 * OpenForm gets the form from DesignForm, which either loads a saved XML layout or builds every
 * item and saves it. OpenForm then sets enabled states and combo values, and may open a given
 * record or start a new one with a given type. From then on the overridden event handlers drive
 * the form: saving checks Code, Name and document type, menu events reset the code and the SQL
 * preview, and the document type combo picks one of three panes. After a save, a delete or menu
 * 1282, the handlers reload MassDeliveryController, the module cache and the add-on's event filter
 * so the rest of the add-on sees the change.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using B1Print.Control;
using B1Print.Control.ImportExport;
using B1Print.LRF;
using B1Print.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.UI.Dialogs;

namespace B1Print.View
{
    /// <summary>
    /// Form adapter whose static members build and open the form and whose overridden Event methods
    /// react to its items, data and menus. Every helper is static and takes the form as an
    /// argument, and the type holds only constants, so no state is kept between events.
    /// </summary>
    public class MassDeliveryConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type key. The handlers compare FormTypeEx or TypeEx against it so that events from
        /// other forms are ignored. DesignForm uses it both to look up the saved XML layout and as
        /// the new form's type.
        /// </summary>
        public const string FormType = "BOY_85_CDPC";

        public MassDeliveryConfigurationForm(AddonData addonData)
            : base(addonData)
        {

        }

        /// <summary>
        /// Runs after the base adapter's own item handling. Button "1" is handled in two phases:
        /// before the press it checks the fields and can cancel the save; after the press it
        /// reloads shared data. The other buttons and the combo are handled by the else-if chain
        /// hanging off the after-press check.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            
            if (pVal.FormTypeEx == FormType)
            {
                // Only add and update modes are checked before the press, so a press of "1" in any
                // other mode passes through to the chain below without validation.
                if (pVal.IsItemPressed("1", EventState.Before))
                {
                    if ((pVal.IsFormModeAdd || pVal.IsFormModeUpdate))
                    {
                        // An empty Code is filled before the check below. Without this, a new
                        // record whose Code was left blank would fail the check and the save would
                        // be cancelled.
                        if (pVal.IsFormModeAdd)
                        {
                            SetNewCode(eventForm);
                        }

                        // Code, Name and document type must all be non-empty. Returning here
                        // leaves BubbleEvent untouched, so the press goes on and the record is
                        // saved.
                        if (!string.IsNullOrEmpty(eventForm.EditTexts[EditText.Code].GetDataSourceValueAsString()) &&
                            !string.IsNullOrEmpty(eventForm.EditTexts[EditText.Name].GetDataSourceValueAsString()) &&
                            !string.IsNullOrEmpty(eventForm.ComboBoxes[Combobox.DocumentType].GetDataSourceValueAsString()))
                        {
                            return;
                        }
                        else
                        {
                            Notification.StatusbarError(Translation.CodeNameAndDocumentTypeNeedToBeFilled);
                            // Setting BubbleEvent to false cancels the press, so the record is not
                            // saved while any of the three fields is empty.
                            pVal.BubbleEvent = false;
                            return;
                        }
                    }
                }
                // After the press, add mode gets a fresh Code ready for the next record and the
                // SQL preview is cleared. Then the controller, the module cache and the event
                // filter are reloaded so they include the configuration just written.
                if (pVal.IsItemPressed("1", EventState.After))
                {
                    if(pVal.IsFormModeAdd)
                    {
                        SetNewCode(eventForm);
                        eventForm.UserDatasources[UserdataSource.Sql].ValueAsString = string.Empty;    
                    }
                    
                    MassDeliveryController.Refresh();
                    Module.RefreshCache();
                    Addon.SetupEventFilter();
                }
                else if (pVal.IsItemPressed(Buttons.SelectUsers))
                {
                    // Opens the user picker and passes the Users edit field as its target.
                    Shared.SelectUsers.OpenForm(eventForm, BoFormItemTypes.it_EDIT, EditText.Users);
                }
                else if (pVal.IsItemPressed(Buttons.DidYouKnow))
                {
                    ExternalLauncher.Run("http://service.vendor.example/education/b1-productivity-package/b1-print-and-delivery/e-learning/#c7468");
                }
                else if (pVal.IsItemPressed(Buttons.Export))
                {
                    Export(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.Import))
                {
                    Import(eventForm);
                }
                else if (pVal.IsComboSelect(Combobox.DocumentType, EventState.After))
                {
                    // Every change of the combo picks the pane again. For ordinary types it also
                    // rebuilds the SQL preview, so the preview always follows the current
                    // selection.
                    ReactToDocumentTypeChange(eventForm);
                }
            }
        }

        /// <summary>
        /// A successful update reloads the same shared data as a save through button "1". A
        /// successful load applies the pane for the loaded document type and enables menu 1287. The
        /// handlers for 1281 and 1282, and the after phase of 1287 itself, disable that menu again.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsDataUpdate() && pVal.ActionSuccess)
                {
                    MassDeliveryController.Refresh();
                    Module.RefreshCache();
                    Addon.SetupEventFilter();
                }
                if (pVal.IsDataLoad() && pVal.ActionSuccess)
                {
                    ReactToDocumentTypeChange(eventForm);
                    eventForm.EnableMenu("1287", true);
                }
            }
        }

        /// <summary>
        /// Picks the pane from the combo's selected value. The two fixed values show the internal
        /// and the custom pane and leave the SQL preview as it is. Any other value, including an
        /// empty selection, shows the default pane and rebuilds the preview from that type's table
        /// and fields.
        /// </summary>
        private static void ReactToDocumentTypeChange(B1Form eventForm)
        {
            string documentType = eventForm.ComboBoxes[Combobox.DocumentType].SelectedValue;

            switch (documentType)
            {
                case "00000035":
                    eventForm.PaneLevel = PaneLevels.InternalPaneLevel;
                    break;
                case "00000036":
                    eventForm.PaneLevel = PaneLevels.CustomPaneLevel;
                    break;
                default:
                    eventForm.PaneLevel = PaneLevels.DefaultPanelevel;
                    LoadAndShowSqlForDocumentType(eventForm, documentType);
                    break;
                  
            }
        }

        /// <summary>
        /// Builds a display-only query of the form SELECT T0.&lt;field&gt; AS &lt;alias&gt;, ...
        /// FROM &lt;table&gt; T0. The configuration type whose value equals the combo value gives
        /// the form type key, and GetTableAndFieldFromFormType turns that key into a table name and
        /// field names. Each field whose name is empty is left out.
        /// </summary>
        private static void LoadAndShowSqlForDocumentType(B1Form eventForm, string selectedDocumentType)
        {
            string formTypeKey = MassDeliveryHelperController.GetConfigurationTypes()
                                                             .FirstOrDefault(x => x.Value == selectedDocumentType)
                                                             .Key;

            MassDeliveryHelperController.TableAndField tableAndFieldFromFormType =
                MassDeliveryHelperController.GetTableAndFieldFromFormType(formTypeKey);

            StringBuilder sqlBuilder = new StringBuilder();
            sqlBuilder.AppendFormat("SELECT ");
            // Fields are appended in the fixed order DocEntry, CardCode, DocNum, ItemCode. Only
            // the first two are written with a trailing comma and space.
            if (!string.IsNullOrEmpty(tableAndFieldFromFormType.DocEntry))
            {
                sqlBuilder.AppendFormat("T0.{0} AS DocEntry, ", tableAndFieldFromFormType.DocEntry);
            }

            if (!string.IsNullOrEmpty(tableAndFieldFromFormType.CardCode))
            {
                sqlBuilder.AppendFormat("T0.{0} AS CardCode, ", tableAndFieldFromFormType.CardCode);
            }

            if (!string.IsNullOrEmpty(tableAndFieldFromFormType.DocNum))
            {
                sqlBuilder.AppendFormat("T0.{0} AS DocNum ", tableAndFieldFromFormType.DocNum);
            }
            if(!string.IsNullOrEmpty(tableAndFieldFromFormType.ItemCode))
            {
                sqlBuilder.AppendFormat("T0.{0} AS ItemCode ", tableAndFieldFromFormType.ItemCode);
            }

                        // Example: DocEntry and CardCode are set, DocNum and ItemCode are empty.
                        // The text is then "SELECT T0.a AS DocEntry, T0.b AS CardCode, ". Removing
                        // one character at Length - 2 drops the comma but keeps the space, so
                        // "FROM" still follows a space.
                        if (sqlBuilder.ToString().EndsWith(", "))
            {
                sqlBuilder.Remove(sqlBuilder.Length - 2, 1);
            }

            sqlBuilder.AppendFormat("FROM {0} T0", tableAndFieldFromFormType.Table);

            // The result goes into the unbound data source behind the disabled Sql edit. It is
            // shown to the user but is not stored in a table column.
            eventForm.UserDatasources[UserdataSource.Sql].ValueAsString = sqlBuilder.ToString();
        }

        /// <summary>
        /// Asks whether to import one configuration or several, with the first button as the
        /// default. One: the user picks an XML file; unless the form is already in add mode, menu
        /// 1282 is activated; then, if IsMassDeliveryXml accepts the file, it is imported into the
        /// form and the single-import counter goes up. Several: the import/export form opens with
        /// argument 1. Cancel does nothing here.
        /// </summary>
        private static void Import(B1Form eventForm)
        {
            var result = Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations, SboTranslation.One, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.First);
            
            switch (result)
            {
                case MessageBoxButton.First:
                    string fileSelected1 = SBO.UI.Dialogs.OpenFileDialog.ChooseFile(SBO.UI.Dialogs.CommonDialogFilterTypes.Xml);
                    // An empty path means the dialog closed without a choice, so the form's mode
                    // is left unchanged.
                    if(!string.IsNullOrEmpty(fileSelected1))    
                    {
                        if (eventForm.Mode != BoFormMode.fm_ADD_MODE)
                        {
                            B1MenuItem.ActivateMenuItem("1282");
                        }

                        // A file that fails the check only shows a message box. The form may
                        // already have been switched by menu 1282 at this point.
                        if (MassDeliveryImportExportController.IsMassDeliveryXml(fileSelected1))
                        {
                            MassDeliveryImportExportController.Import(fileSelected1, eventForm);
                            Module.Feedback.NumberOfSingleMassDeliveryImports++;
                        }
                        else
                        {
                            Notification.MessageBox(string.Format(SboTranslation.TheFileYouHaveSelectedIsNotValid,
                                                              Translation.MassDeliveryConfiguration));
                        }
                    }

                    break;
                case MessageBoxButton.Second:
                    MassDeliveryImportExportForm.OpenForm(1);
                    break;
            }
            // Runs for every prompt result, including cancel, so the pane and the SQL preview
            // match whatever document type the form now holds.
            ReactToDocumentTypeChange(eventForm);
        }

        /// <summary>
        /// Exporting a single configuration is offered only when the form holds an existing record,
        /// that is in OK or update mode. In any other mode the multiple-export path runs straight
        /// away, without a prompt.
        /// </summary>
        private static void Export(B1Form eventForm)
        {
            if (eventForm.Mode == BoFormMode.fm_OK_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
            {
                var result =
                    Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations, SboTranslation.This, SboTranslation.Multiple, SboTranslation.Cancel, MessageBoxButton.First);
                switch (result)
                {
                    case MessageBoxButton.First:
                        string fileSelected1 = SaveFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);
                        if(string.IsNullOrEmpty(fileSelected1))
                        {
                            break;
                        }
                        // Exports the record shown in the form to the chosen file, then reports
                        // success and raises the single-export counter. An empty path leaves the
                        // switch before any of this runs.
                        MassDeliveryImportExportController.Export(eventForm, fileSelected1);
                        Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                        Module.Feedback.NumberOfSingleMassDeliveryExports++;
                        break;
                    case MessageBoxButton.Second:
                        ExportMultiple();
                        break;
                }
            }
            else
            {
                ExportMultiple();
            }
        }

        /// <summary>
        /// Reloads the controller, the module cache and the event filter first, then opens the
        /// import/export form with argument 2. Import passes 1 to the same form.
        /// </summary>
        private static void ExportMultiple()
        {
            MassDeliveryController.Refresh();
            Module.RefreshCache();
            Addon.SetupEventFilter();
            MassDeliveryImportExportForm.OpenForm(2);
        }

        /// <summary>
        /// Menu events. Only BOY_85_NO_CDPCONFIG acts whatever form is active; the numbered menus
        /// act only when the event form has this form type.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            
            switch (pVal.MenuUID)
            {
                case "BOY_85_NO_CDPCONFIG":
                    if (pVal.BeforeAction)
                    {
                        // Opens the form in the before phase, with no record and no type
                        // preselected.
                        OpenForm();
                    }
                    break;

                // BeforeAction is not checked here, so these steps run in every phase the event
                // arrives in. They fill an empty Code, focus it, disable menu 1287, clear the SQL
                // preview and reload the shared data.
                case "1282":

                    if (eventForm.TypeEx == FormType)
                    {
                        SetNewCode(eventForm);
                        eventForm.EditTexts[EditText.Code].Focus();
                        eventForm.EnableMenu("1287", false);

                        eventForm.UserDatasources[UserdataSource.Sql].ValueAsString = string.Empty;

                        MassDeliveryController.Refresh();
                        Module.RefreshCache();
                        Addon.SetupEventFilter();
                    }
                    break;

                // Keeps the Code value as it is, but focuses the Code field, disables menu 1287
                // and clears the SQL preview.
                case "1281":

                    if (eventForm.TypeEx == FormType)
                    {
                        eventForm.EditTexts[EditText.Code].Focus();
                        eventForm.EnableMenu("1287", false);

                        eventForm.UserDatasources[UserdataSource.Sql].ValueAsString = string.Empty;
                    }
                    break;

                case "1283":
                    // Delete guard. A configuration that a custom report configuration or a
                    // company schedule refers to by its Code cannot be removed. The report check
                    // runs first, so at most one message is shown, and the confirmation prompt
                    // appears only when neither reference was found.
                    if (pVal.BeforeAction && (eventForm.TypeEx == FormType))
                    {
                        string massDeliveryCode = eventForm.EditTexts[EditText.Code].GetDataSourceValueAsString();

                        var scheduleWithMassDeliveryCode =
                            CompanyScheduleController.GetSchedules().FirstOrDefault(x => x.MassDelivery == massDeliveryCode);
                        var reportConfigWithMassDeliveryCode = ReportConfigurationController.GetCustomReportConfigurations()
                            .FirstOrDefault(x => x.Type.CustomMassDelivery.Code == massDeliveryCode);
                        if (pVal.BubbleEvent && reportConfigWithMassDeliveryCode != null)
                        {
                            Notification.StatusbarError(string.Format(Translation.MassDeliveryInUse,
                                                                      reportConfigWithMassDeliveryCode.DocEntry));
                            pVal.BubbleEvent = false;
                        }
                        if (pVal.BubbleEvent && scheduleWithMassDeliveryCode != null)
                        {
                            Notification.StatusbarError(
                                string.Format(Translation.ThisConfigurationIsUsedByAScheduleWithTheName0TheConfigurationCannotBeDeletedUntilItIsNoLongerInUse, scheduleWithMassDeliveryCode.Name));
                            pVal.BubbleEvent = false;
                        }

                        if (pVal.BubbleEvent && !Notification.Prompt(Translation.AreYouSureYouWantToRemove))
                        {
                            pVal.BubbleEvent = false;
                        }
                        else
                        {
                            eventForm.UserDatasources[UserdataSource.Sql].ValueAsString = string.Empty;
                            MassDeliveryController.Refresh();
                        }
                    }

                    // After the delete has run, the shared data is reloaded so it no longer
                    // reflects the removed configuration.
                    if (!pVal.BeforeAction && (eventForm.TypeEx == FormType))
                    {
                        MassDeliveryController.Refresh();
                        Module.RefreshCache();
                        Addon.SetupEventFilter();
                    }
                    break;

                case "1287":

                    // After menu 1287 has run, the Code is replaced with a new one, because
                    // SetNewAutoCode does not look at the current value. The menu stays disabled
                    // until the next successful data load enables it again.
                    if ((eventForm.TypeEx == FormType) && (!pVal.BeforeAction))
                    {
                        eventForm.EnableMenu("1287", false);
                        SetNewAutoCode(eventForm);
                    }

                    break;
            }
        }

        /// <summary>
        /// Fills Code from MassDeliveryController.GetNextCode only when the bound value is exactly
        /// empty. A Code that was typed in or loaded is kept.
        /// </summary>
        private static void SetNewCode(B1Form eventForm)
        {
            string code = eventForm.EditTexts[EditText.Code].GetDataSourceValueAsString();
            if (code == string.Empty)
            {
                string nextCode = MassDeliveryController.GetNextCode();
                eventForm.EditTexts[EditText.Code].SetDatasourceValue(nextCode);
            }
        }

        /// <summary>
        /// Unlike SetNewCode, this overwrites whatever Code the form holds.
        /// </summary>
        private static void SetNewAutoCode(B1Form eventForm)
        {
            string nextCode = MassDeliveryController.GetNextCode();
            eventForm.EditTexts[EditText.Code].SetDatasourceValue(nextCode);
        }

        /// <summary>
        /// The overloads pass null for the missing arguments. The main overload treats null and
        /// empty alike.
        /// </summary>
        public static void OpenForm()
        {
            OpenForm(null, null);
        }

        public static void OpenForm(string selectedConfiguration)
        {
            OpenForm(selectedConfiguration, null);
        }

        /// <summary>
        /// The first non-empty argument decides how the form opens. With selectedConfiguration,
        /// that code is written into the Code field and button "1" is clicked. Otherwise, with
        /// defaultselectedTypeInAddMode, menu 1282 is activated, the type is selected and Name gets
        /// focus. With neither, no record or type is set.
        /// </summary>
        public static void OpenForm(string selectedConfiguration, string defaultselectedTypeInAddMode)
        {
            B1Form form = DesignForm();
            // Freeze holds back redrawing while the form is set up. The finally block makes
            // UnFreeze run even if a step throws.
            try
            {
                form.Freeze();
                form.AddEnviromentInformationToTitle();

                // Code cannot be edited in OK mode, so a loaded record keeps its key. The SQL
                // preview is disabled in every mode.
                form.EditTexts[EditText.Code].SetEnabledStatus(BoAutoFormMode.afm_Ok, false);
                form.EditTexts[EditText.Sql].SetEnabledStatus(BoAutoFormMode.afm_All, false);

                B1ComboBox comboBox = form.ComboBoxes[Combobox.DocumentType];
                comboBox.ExpandType = BoExpandType.et_ValueDescription;
                // The combo's values are set on every open, because DesignForm may return a saved
                // layout instead of building the form anew.
                comboBox.SetValidValues(MassDeliveryHelperController.GetConfigurationTypesAsValidValues());
                form.PaneLevel = PaneLevels.DefaultPanelevel;

                if(!string.IsNullOrEmpty(selectedConfiguration))
                {
                    form.EditTexts[EditText.Code].ValueAsString = selectedConfiguration;
                    form.Buttons["1"].Click();
                }
                else if(!string.IsNullOrEmpty(defaultselectedTypeInAddMode))
                {
                    B1MenuItem.ActivateMenuItem("1282");
                    // The type is selected after menu 1282 runs, because that menu's handler in
                    // EventMenu clears the SQL data source.
                    comboBox.SelectByValue(defaultselectedTypeInAddMode);
                    form.EditTexts[EditText.Name].Focus();
                }
            }
            finally
            {
                form.UnFreeze();    
            }
        }

        /// <summary>
        /// If GetFromXml finds a layout saved under FormType, that layout is returned as it is.
        /// Otherwise every item is built and placed, and SaveToXML stores the result so later opens
        /// take the first path. Changes to the items below therefore only take effect when no saved
        /// layout is found.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.MassDeliveryConfiguration, FormType, BoFormBorderStyle.fbs_Sizable, 810, 435, "BOY_85_CUSTOMPRINT", true);

                // Unbound long-text source for the generated SQL preview. Every other data item on
                // the form is bound to a column of @BOY_85_CUSTOMPRINT.
                form.UserDatasources.Add(UserdataSource.Sql, BoDataType.dt_LONG_TEXT);

                B1StaticText staticCode = form.StaticTexts.Add(StaticText.Code, SboTranslation.Code);
                B1StaticText staticName = form.StaticTexts.Add(StaticText.Name, SboTranslation.Name);
                B1StaticText staticRemarks = form.StaticTexts.Add(StaticText.Remarks, SboTranslation.Remarks, 60);
                B1StaticText staticSql = form.StaticTexts.AddToPane(PaneLevels.DefaultPanelevel, StaticText.SqlWhere, Translation.WhereCondition);
                B1StaticText staticSqlFinal = form.StaticTexts.AddToPane(PaneLevels.DefaultPanelevel, StaticText.Sql, Translation.SQL);
                B1StaticText staticOrderBy = form.StaticTexts.AddToPane(PaneLevels.DefaultPanelevel, StaticText.OrderByCondition, Translation.OrderByCondition);
                B1StaticText staticUsers = form.StaticTexts.Add(StaticText.Users, SboTranslation.UsersEmptyAll);
                B1StaticText staticDocType = form.StaticTexts.Add(StaticText.DocumentType, Translation.DocumentType);
                B1StaticText staticDidYouKnow = form.StaticTexts.Add(StaticText.DidYouKnow, Translation.DidYouKnowThatYouCanRunTheseOnASchedule, 245);
                staticDidYouKnow.ForeColorEx = Color.Maroon;
                
                B1EditText editCode = form.EditTexts.Add(EditText.Code, SboTranslation.Code,
                                                        "@BOY_85_CUSTOMPRINT",
                                                        "Code", 150);

                B1EditText editName = form.EditTexts.Add(EditText.Name, SboTranslation.Name,
                                                        "@BOY_85_CUSTOMPRINT",
                                                        "Name", 150);

                B1EditText editRemarks = form.EditTexts.AddTextArea(EditText.Remarks, SboTranslation.Remarks,
                                                                                   "@BOY_85_CUSTOMPRINT",
                                                                                   "U_BOY_RMKS",
                                                                                   425, 29, false);
                B1CheckBox checkActive = form.CheckBoxes.Add(Checkboxs.Active, SboTranslation.Active, "@BOY_85_CUSTOMPRINT", "U_BOY_ACTIVE", 95);
                B1CheckBox checkShowInRunMassDeliveryForm = form.CheckBoxes.Add(Checkboxs.ShowInForm, Translation.ShowAsAOptionInTheMassDeliveryForm, "@BOY_85_CUSTOMPRINT", "U_BOY_SHOWF", 225);
                checkShowInRunMassDeliveryForm.Panelevel(PaneLevels.DefaultPanelevel, 2);
                B1CheckBox checkShowInReportSelection = form.CheckBoxes.Add(Checkboxs.ShowReportSelection, Translation.AllowTheUserToSelectADifferentReportConfigurationWhenRunningMassDelivery, "@BOY_85_CUSTOMPRINT", "U_BOY_SHOWRS", 400);
                checkShowInReportSelection.Panelevel(PaneLevels.DefaultPanelevel, 2);

                // editSqlFinal is the SqlWhere text area bound to U_BOY_SQLCON. editSqlForm is the
                // disabled Sql edit bound to the preview data source.
                B1EditText editSqlFinal = form.EditTexts.AddTextAreaToPane(PaneLevels.DefaultPanelevel, EditText.SqlWhere,
                                                                                   SboTranslation.Sql,
                                                                                   "@BOY_85_CUSTOMPRINT",
                                                                                   "U_BOY_SQLCON",
                                                                                   665, 235, true);
                B1EditText editSqlForm = form.EditTexts.AddToPane(PaneLevels.DefaultPanelevel, EditText.Sql, SboTranslation.Sql, UserdataSource.Sql, 665);
                B1EditText editOrderBy = form.EditTexts.AddToPane(PaneLevels.DefaultPanelevel, EditText.OrderByCondition, Translation.OrderByCondition, "@BOY_85_CUSTOMPRINT", "U_BOY_ORDERBY", width: 665);
                editSqlForm.Enabled = false;

                B1EditText editUsers = form.EditTexts.Add(EditText.Users, SboTranslation.UsersEmptyAll,
                                                                                   "@BOY_85_CUSTOMPRINT",
                                                                                   "U_BOY_USR", 420);

                B1ComboBox cbxDocumentType = form.ComboBoxes.Add(Combobox.DocumentType, true, "@BOY_85_CUSTOMPRINT",
                                                                "U_BOY_DTYPE", 665);

                form.Buttons.AddBottomRight(Buttons.Export, SboTranslation.Export);
                var importButton = form.Buttons.Add(Buttons.Import, SboTranslation.Import);
                importButton.PlaceLeftTo(Buttons.Export);

                B1Button btnUserChooser = form.Buttons.Add(Buttons.SelectUsers, "..", 20, 14);
                B1Button btnDediYouKnow = form.Buttons.Add(Buttons.DidYouKnow, "?", 14, 14);

                // Both option buttons store into U_BOY_USRS, and the second is grouped with the
                // first. Each stores the integer of UserSetting.Include or Exclude as its on value
                // and the other one as its off value. A saved record therefore holds one integer
                // for include or exclude.
                B1OptionBtn optionUserInclude = form.OptionBtns.Add(RadioButton.UserInclude, SboTranslation.IncludeUsers, "@BOY_85_CUSTOMPRINT", "U_BOY_USRS", string.Empty);
                B1OptionBtn optionUserExclude = form.OptionBtns.Add(RadioButton.UserExclude, SboTranslation.ExcludeUsers, "@BOY_85_CUSTOMPRINT", "U_BOY_USRS", RadioButton.UserInclude);
                optionUserInclude.Width = 90;
                optionUserExclude.Width = 90;

                optionUserInclude.ValOn = ((int)Shared.Model.UserSetting.Include).ToString();
                optionUserInclude.ValOff = ((int)Shared.Model.UserSetting.Exclude).ToString();
                optionUserExclude.ValOn = ((int)Shared.Model.UserSetting.Exclude).ToString();
                optionUserExclude.ValOff = ((int)Shared.Model.UserSetting.Include).ToString();

                // Layout starts with the Code label at (5, 5). Later items are placed relative to
                // items already placed, so the order of these calls sets the positions.
                staticCode.Move(5, 5);
                form.PlaceItems(2, true, staticCode, editCode, staticName, editName);
                staticUsers.PlaceBelow(staticName, 10);
                form.PlaceItems(2, true, staticUsers, editUsers, staticDocType, cbxDocumentType, staticSqlFinal, editSqlForm);
                
                staticRemarks.PlaceRightTo(editCode);
                editRemarks.PlaceRightTo(staticRemarks);
                staticSql.PlaceBelow(staticSqlFinal);
                editSqlFinal.PlaceRightTo(staticSql);
                
                btnUserChooser.PlaceRightTo(editUsers, 1);
                optionUserInclude.PlaceRightTo(btnUserChooser, 2);
                optionUserExclude.PlaceRightTo(optionUserInclude);
                
                staticSql.LinkTo(editSqlFinal);

                // This block is placed from the bottom up. The checkboxes sit 10 above button "1",
                // and the order-by row sits 10 above the checkboxes.
                checkActive.PlaceAboveEx("1", 10);
                checkShowInRunMassDeliveryForm.PlaceRightTo(checkActive);
                checkShowInReportSelection.PlaceRightTo(checkShowInRunMassDeliveryForm);

                staticOrderBy.PlaceAboveEx(checkActive, 10);
                editOrderBy.PlaceRightTo(staticOrderBy);
                staticOrderBy.LinkTo(editOrderBy);

                form.SetTabOrder(editCode, editName, editRemarks, editUsers, cbxDocumentType, editSqlFinal);

                staticDidYouKnow.PlaceRightTo("2", 1);
                btnDediYouKnow.PlaceRightTo(staticDidYouKnow);

                form.Buttons.AddHelpButtonToPane(PaneLevels.DefaultPanelevel, EditText.Sql, true);

                #region Ui Item Info

                // Items for the custom pane: a SQL text area and two framed blocks, one of UI item
                // fields and one of DI field names, each bound to its own U_BOY_CUSTOM column.
                B1StaticText staticCustomSql = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.CustomSql, Translation.SQL);
                B1EditText editCustomSql = form.EditTexts.AddTextAreaToPane(PaneLevels.CustomPaneLevel, EditText.CustomSql,
                                                                                   SboTranslation.Sql,"@BOY_85_CUSTOMPRINT", "U_BOY_SQLCUSTOM",
                                                                                   665, 185, true);
                
                B1Rectangle rectUiItemInfo = form.Rectangles.AddToPane(PaneLevels.CustomPaneLevel, Rectangle.UiItemInfo, 315, 87);

                B1StaticText staticUiItemInfo = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.UiItemInfo, Translation.UiItemInfo);
                staticUiItemInfo.TextStyle = BoTextStyle.ts_BOLD;

                B1StaticText staticCustomFormType = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.CustomFormType, Translation.FormType);
                B1StaticText staticCustomBpCodeUi = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.CustomBpCodeUi, SboTranslation.BpCode);
                B1StaticText staticCustomContactCodeUi = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.CustomContactCodeUi, Translation.ContactCode);
                B1StaticText staticCustomLanguageIdUi = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.CustomLanguageIdUi, Translation.LanguageId);
                B1StaticText staticCustomDocKeyUi = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.CustomDocKeyUi, Translation.DocKey);

                B1EditText editCustomFormType = form.EditTexts.AddToPane(PaneLevels.CustomPaneLevel, EditText.CustomFormType, Translation.FormType, "@BOY_85_CUSTOMPRINT", "U_BOY_CUSTOMFORMT", 160);
                B1EditText editCustomBpCodeUi = form.EditTexts.AddToPane(PaneLevels.CustomPaneLevel, EditText.CustomBpCodeUi, Translation.CardCode, "@BOY_85_CUSTOMPRINT", "U_BOY_CUSTOMCARD", 160);
                B1EditText editCustomContactCodeUi = form.EditTexts.AddToPane(PaneLevels.CustomPaneLevel, EditText.CustomContactCodeUi, Translation.ContactCode, "@BOY_85_CUSTOMPRINT", "U_BOY_CUSTOMCONT", 160);
                B1EditText editCustomLanguageIdUi = form.EditTexts.AddToPane(PaneLevels.CustomPaneLevel, EditText.CustomLanguageIdUi, Translation.LanguageId, "@BOY_85_CUSTOMPRINT", "U_BOY_CUSTOMLANG", 160);
                B1EditText editCustomDocKeyUi = form.EditTexts.AddToPane(PaneLevels.CustomPaneLevel, EditText.CustomDocKeyUi, Translation.DocKey, "@BOY_85_CUSTOMPRINT", "U_BOY_CUSTOMKEY", 160);

                #endregion

                #region DI Item Info

                B1Rectangle rectDiItemInfo = form.Rectangles.AddToPane(PaneLevels.CustomPaneLevel, Rectangle.DiItemInfo, 315, 87);

                B1StaticText staticDiItemInfo = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.DiItemInfo, Translation.DiFieldInfo);
                staticDiItemInfo.TextStyle = BoTextStyle.ts_BOLD;

                B1StaticText staticCustomTable = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.CustomTable, Translation.Table);
                B1StaticText staticCustomBpCodeDi = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.CustomBpCodeDi, SboTranslation.BpCode);
                B1StaticText staticCustomContactCodeDi = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.CustomContactCodeDi, Translation.ContactCode);
                B1StaticText staticCustomLanguageIdDi = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.CustomLanguageIdDi, Translation.LanguageId);
                B1StaticText staticCustomDocKeyDi = form.StaticTexts.AddToPane(PaneLevels.CustomPaneLevel, StaticText.CustomDocKeyDi, Translation.DocKey);


                B1EditText editCustomTable = form.EditTexts.AddToPane(PaneLevels.CustomPaneLevel, EditText.CustomTable, Translation.Table, "@BOY_85_CUSTOMPRINT", "U_BOY_CUSTOMTABLE", 160);
                B1EditText editCustomBpCodeDi = form.EditTexts.AddToPane(PaneLevels.CustomPaneLevel, EditText.CustomBpCodeDi, Translation.CardCode, "@BOY_85_CUSTOMPRINT", "U_BOY_CUSTOMCARDDI", 160);
                B1EditText editCustomContactCodeDi = form.EditTexts.AddToPane(PaneLevels.CustomPaneLevel, EditText.CustomContactCodeDi, Translation.ContactCode, "@BOY_85_CUSTOMPRINT", "U_BOY_CUSTOMCONTDI", 160);
                B1EditText editCustomLanguageIdDi = form.EditTexts.AddToPane(PaneLevels.CustomPaneLevel, EditText.CustomLanguageIdDi, Translation.LanguageId, "@BOY_85_CUSTOMPRINT", "U_BOY_CUSTOMLANGDI", 160);
                B1EditText editCustomDocKeyDi = form.EditTexts.AddToPane(PaneLevels.CustomPaneLevel, EditText.CustomDocKeyDi, Translation.DocKey, "@BOY_85_CUSTOMPRINT", "U_BOY_CUSTOMKEYDI", 160);

                #endregion

                staticCustomSql.PlaceBelow(staticDocType);
                editCustomSql.PlaceRightTo(staticCustomSql);
                
                // The first UI label sits at (125, 287) and its frame at (120, 282), 5 up and 5 to
                // the left, so the frame encloses the block. The DI block starts 70 to the right
                // of the form type edit, and its frame is set at x 465.
                staticCustomFormType.Move(125, 287);
                form.PlaceItems(2, true, staticCustomFormType, editCustomFormType, staticCustomDocKeyUi, editCustomDocKeyUi, staticCustomBpCodeUi, editCustomBpCodeUi, staticCustomContactCodeUi, editCustomContactCodeUi, staticCustomLanguageIdUi, editCustomLanguageIdUi);

                staticCustomTable.PlaceRightTo(editCustomFormType, 70);
                form.PlaceItems(2, true, staticCustomTable, editCustomTable, staticCustomDocKeyDi, editCustomDocKeyDi, staticCustomBpCodeDi, editCustomBpCodeDi, staticCustomContactCodeDi, editCustomContactCodeDi, staticCustomLanguageIdDi, editCustomLanguageIdDi);

                staticUiItemInfo.PlaceAboveEx(staticCustomFormType, 5);
                staticDiItemInfo.PlaceAboveEx(staticCustomTable, 5);

                rectUiItemInfo.Move(120, 282);
                rectDiItemInfo.Move(465, 282);
                
                // Tab order covering every pane: header fields, then the default pane, then the
                // custom pane's UI and DI fields.
                form.SetTabOrder(editCode, editName, editRemarks, editUsers, cbxDocumentType, editSqlForm, editSqlFinal, editOrderBy, editCustomSql,
                                 editCustomFormType, editCustomDocKeyUi, editCustomBpCodeUi, editCustomContactCodeUi, editCustomLanguageIdUi, 
                                 editCustomTable, editCustomDocKeyDi, editCustomBpCodeDi, editCustomContactCodeDi, editCustomLanguageIdDi);

                form.Buttons.AddHelpButtonToPane(PaneLevels.CustomPaneLevel, EditText.CustomFormType, false);
                form.Buttons.AddHelpButtonToPane(PaneLevels.CustomPaneLevel, EditText.CustomTable, false);
                form.Buttons.AddHelpButtonToPane(PaneLevels.CustomPaneLevel, EditText.CustomDocKeyDi, false);
                form.Buttons.AddHelpButtonToPane(PaneLevels.CustomPaneLevel, EditText.CustomDocKeyUi, false);
                form.Buttons.AddHelpButtonToPane(PaneLevels.CustomPaneLevel, EditText.CustomBpCodeUi, false);
                form.Buttons.AddHelpButtonToPane(PaneLevels.CustomPaneLevel, EditText.CustomBpCodeDi, false);
                form.Buttons.AddHelpButtonToPane(PaneLevels.CustomPaneLevel, EditText.CustomContactCodeUi, false);
                form.Buttons.AddHelpButtonToPane(PaneLevels.CustomPaneLevel, EditText.CustomContactCodeDi, false);
                form.Buttons.AddHelpButtonToPane(PaneLevels.CustomPaneLevel, EditText.CustomLanguageIdUi, false);
                form.Buttons.AddHelpButtonToPane(PaneLevels.CustomPaneLevel, EditText.CustomLanguageIdDi, false);
                form.Buttons.AddHelpButtonToPane(PaneLevels.CustomPaneLevel, EditText.CustomSql, true);
                // Record browsing is keyed on the Code field.
                form.BrowseBy = EditText.Code;
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }
            return form;
        }
        
        // ReSharper disable UnusedMember.Local
        private struct Buttons
        {
            public const string Import = "BOY_15";
            public const string Export = "BOY_16";
            public const string SelectUsers = "BOY_17";
            public const string DidYouKnow = "BOY_26";
        }

        private struct Checkboxs
        {
            public const string ShowReportSelection = "BOY_24";
            public const string Active = "BOY_18";
            public const string ShowInForm = "BOY_23";
        }
        
        public struct Combobox
        {
            public const string DocumentType = "BOY_11";
        }

        public struct EditText
        {
            public const string Code = "BOY_8";
            public const string Name = "BOY_9";
            public const string Remarks = "BOY_10";
            public const string SqlWhere = "BOY_12";
            public const string Sql = "BOY_13";
            public const string Users = "BOY_14";
            public const string CustomSql = "BOY_E1";
            public const string CustomBpCodeUi = "BOY_E8";
            public const string CustomFormType = "BOY_E4";
            public const string CustomTable = "BOY_E5";
            public const string CustomContactCodeUi = "BOY_E2";
            public const string CustomLanguageIdUi = "BOY_E3";
            public const string CustomDocKeyUi = "BOY_E6";
            public const string CustomContactCodeDi = "BOY_E10";
            public const string CustomLanguageIdDi = "BOY_E11";
            public const string CustomDocKeyDi = "BOY_E12";
            public const string CustomBpCodeDi = "BOY_E13";
            public const string OrderByCondition = "BOY_E9";
        }

        /// <summary>
        /// Values assigned to form.PaneLevel. Items added with AddToPane are tied to one of these
        /// levels. ReactToDocumentTypeChange uses 1 for the generated SQL view, 2 for the internal
        /// type and 3 for the custom type.
        /// </summary>
        private struct PaneLevels
        {
            public const int DefaultPanelevel = 1;
            public const int InternalPaneLevel = 2;
            public const int CustomPaneLevel = 3;
        }

        private struct RadioButton
        {
            public const string UserInclude = "BOY_19";
            public const string UserExclude = "BOY_20";
        }

        public struct Rectangle
        {
            public const string UiItemInfo = "BOY_R1";
            public const string DiItemInfo = "BOY_R2";
        }

        private struct StaticText
        {
            public const string Code = "BOY_1";
            public const string Name = "BOY_2";
            public const string Remarks = "BOY_3";
            public const string DocumentType = "BOY_4";
            public const string SqlWhere = "BOY_5";
            public const string Sql = "BOY_6";
            public const string Users = "BOY_7";
            public const string DidYouKnow = "BOY_25";
            public const string CustomSql = "BOY_S1";
            public const string CustomFormType = "BOY_S4";

            public const string CustomTable = "BOY_S5";
            public const string CustomDocKeyUi = "BOY_S6";
            public const string CustomBpCodeUi = "BOY_S8";
            public const string CustomContactCodeUi = "BOY_S2";
            public const string CustomLanguageIdUi = "BOY_S3";
            public const string CustomDocKeyDi = "BOY_S10";
            public const string CustomBpCodeDi = "BOY_S11";
            public const string CustomContactCodeDi = "BOY_S12";
            public const string CustomLanguageIdDi = "BOY_S13";
            public const string UiItemInfo = "BOY_S14";
            public const string DiItemInfo = "BOY_S15";
            public const string OrderByCondition = "BOY_S9";
        }

        /// <summary>
        /// UID of the unbound data source that holds the SQL preview. The handlers clear it on save
        /// in add mode, on menus 1281, 1282 and 1283, and on delete.
        /// </summary>
        private struct UserdataSource
        {
            public const string Sql = "BOY_22";
        }
        // ReSharper restore UnusedMember.Local
    }
}
