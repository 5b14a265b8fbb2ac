/*
 * Runs the mass delivery window, where the user picks a stored mass delivery configuration and an
 * action, can narrow the run by posting date and internal number ranges, and presses OK. EventItem
 * checks the two required combos, and HandleDocuments copies every user data source into an
 * ExecuteMassDeliveryParams. ExecuteMassDelivery then takes a custom SQL path or a normal path by
 * configuration type. Each path either opens a preview form, or runs the query, turns the rows
 * into ExternalFormPrintingData and starts a WorkerClass thread that prints or sends them. The
 * worker sets the IsCurrentlyExecuting user data source to Y while it runs, and EventItem refuses
 * to close the form while it holds Y. DesignForm builds the layout only once and caches it as XML,
 * while OpenForm refills the combos on every open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using B1Print.Control;
using B1Print.Control.DI;
using B1Print.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.Enviroment;
using SBO.ID;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using B1FormType = SBO.UI.B1Form;
using LrfTranslation = B1Print.LRF.Translation;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace B1Print.View
{
    /// <summary>
    /// Form adapter for the mass delivery window. Every override calls the base handler first.
    /// EventItem and EventRightClick then act only when the event's form type equals FormType, and
    /// EventMenu filters by menu UID instead.
    /// </summary>
    public class MassDeliveryForm : ModuleFormAdapter
    {
        /// <summary>
        /// Identifies this form. It is the key for loading and saving the cached XML design, and it
        /// filters out events raised by other forms.
        /// </summary>
        public const string FormType = "BOY_85_CDPRINT";

        public MassDeliveryForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Handles three cases: OK presses, an After selection in the configuration combo, and a
        /// before-action close. Any other item event is left to the base handler.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1FormType eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx != FormType)
                return;

            // Both the configuration and the action combo must hold a value before anything runs.
            // Otherwise a status bar error is shown and BubbleEvent is set to false, which cancels
            // the press.
            if (pVal.IsItemPressed(Button.Ok))
            {
                // Reads the values through the combos' bound data sources, so an empty string
                // means nothing was chosen yet.
                if (string.IsNullOrEmpty(eventForm.ComboBoxes[ComboBox.SelectConfigurtion].GetDataSourceValueAsString()) ||
                    string.IsNullOrEmpty(eventForm.ComboBoxes[ComboBox.Action].GetDataSourceValueAsString()))
                {
                    Notification.StatusbarError(LrfTranslation.PleaseSelectDocumentAndAction);
                    pVal.BubbleEvent = false;
                    return;
                }
                // The returns after each branch make the cases exclusive, so a single event is
                // handled at most once here.
                HandleDocuments(pVal, eventForm);
                return;
            }
            // Only After selections react, so the new configuration code is already in its user
            // data source when HandlePaneChange reads it.
            if (pVal.IsComboSelect(ComboBox.SelectConfigurtion, EventState.After))
            {
                HandlePaneChange(eventForm);
                return;
            }
            // Closing is vetoed in the before phase only, because setting BubbleEvent to false has
            // an effect there.
            if (pVal.EventType == BoEventTypes.et_FORM_CLOSE && pVal.BeforeAction)
            {
                // WorkerClass.Generer writes Y here when a batch starts and writes N in its
                // finally block. Closing is therefore allowed again once a run ends, even one that
                // failed.
                String userDataInBatchRun = eventForm.UserDatasources[UserdataSource.IsCurrentlyExecuting].ValueAsString;
                if (userDataInBatchRun == "Y")
                {
                    Notification.MessageBox(LrfTranslation.YouCannotCloseThisWindowWhileExecutingBatchRun);
                    pVal.BubbleEvent = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Reshapes the form for the selected configuration. It loads the configuration, maps its
        /// type to a form type, rebuilds the report configuration combo, and then chooses the pane
        /// and which range fields and checkboxes to show. Freeze and UnFreeze sit in try/finally so
        /// an exception cannot leave the form frozen.
        /// </summary>
        static void HandlePaneChange(B1FormType eventForm)
        {
            try
            {
                eventForm.Freeze();
                // All three flags start true and are cleared per form type below. showPanel1
                // controls the posting date and internal number range fields, showPanel2 controls
                // the Preview checkbox, and showIncludeAlreadyHandled controls its own checkbox.
                Boolean showPanel1 = true;
                Boolean showPanel2 = true;
                bool showIncludeAlreadyHandled = true;

                String selectedDocumentCode = eventForm.UserDatasources[UserdataSource.SelectConfigurtion].ValueAsString;
                // HandleDocuments and ExecuteMassDelivery later reload the same configuration from
                // the same code.
                MassDelivery configuration = MassDeliveryController.GetConfiguration(selectedDocumentCode);

                //Get form type
                String formType = MassDeliveryHelperController.GetFormTypeFromConfigurationType(configuration.ConfigurationType);

                //Set report configuration
                if (configuration.ShowReportSelection)
                {
                    // The report configuration label and combo are shown only when the
                    // configuration asks for report selection.
                    eventForm.StaticTexts[StaticText.ReportConfiguration].Visible = true;
                    eventForm.ComboBoxes[ComboBox.ReportConfiguration].Visible = true;

                    B1ComboBox combo = eventForm.ComboBoxes[ComboBox.ReportConfiguration];
                    // Old entries are cleared first, otherwise report configurations for the
                    // previously chosen form type would remain selectable.
                    combo.ValidValues.Clear();

                    // The earlier choice comes from the user data source, which clearing the valid
                    // values does not touch, so it can be restored below if it still applies.
                    String reportConfigurationDsValue = eventForm.UserDatasources[UserdataSource.ReportConfiguration].ValueAsString;

                    ReportConfigurationCollection reportConfigurationsForForms = ReportConfigurationController.GetConfigurations().GetConfigurationsFromFormType(formType);
                    // Only active report configurations for this form type become choices. The key
                    // is turned into its string form, and HandleDocuments matches on that same
                    // form.
                    var validValues = reportConfigurationsForForms
                        .Where(x=>x.Value.Active)
                        .ToDictionary(x => x.Key.ToString(), y => y.Value.Description);
                    // If any configuration for the form type is marked Default, a "-1" entry for
                    // the default business partner selection is put in front. This check does not
                    // filter on Active.
                    if (ReportConfigurationController.GetConfigurations().GetConfigurationsFromFormType(formType).Any(x => x.Value.Default))
                    {
                        ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", LrfTranslation.DefaultBPSelection), ref validValues);
                    }
                    combo.SetValidValues(validValues);
                    
                    // Example: if the earlier choice "3" is still among the new choices, it stays
                    // selected. If it is not, "-1" is chosen when a default exists, and otherwise
                    // the combo is emptied.
                    if (!String.IsNullOrEmpty(reportConfigurationDsValue) && validValues.ContainsKey(reportConfigurationDsValue))
                    {
                        combo.SetDatasourceValue(reportConfigurationDsValue);
                    }
                    else if (ReportConfigurationController.GetConfigurations().GetConfigurationsFromFormType(formType).Any(x => x.Value.Default))
                    {
                        combo.SetDatasourceValue("-1");
                    }
                    else
                    {
                        combo.SetDatasourceValue(string.Empty);
                    }
                }
                else
                {
                    // When hidden, HandleDocuments also ignores whatever the report configuration
                    // data source still holds, because it checks ShowReportSelection too.
                    eventForm.StaticTexts[StaticText.ReportConfiguration].Visible = false;
                    eventForm.ComboBoxes[ComboBox.ReportConfiguration].Visible = false;
                }

                //Set the form to one panel if the document is one
                if (SBO.ID.FormType.IsSalesOrPurchaseDocument(formType) || formType == "85" 
                    || formType == "940" || formType == "720"
                    || formType == "721" || formType == "65211")
                {
                    // Sales and purchase document form types, plus the listed literal types,
                    // switch to the documents pane. That pane holds the open only and already
                    // printed checkboxes added with AddToPane.
                    eventForm.PaneLevel = PaneLevel.Documents;
                    var checkBox = eventForm.CheckBoxes[CheckBox.OpenDocumentsOnly];
                    // The same checkbox and data source serve both cases, and only the caption
                    // differs: type "65211" shows released only, and every other document type
                    // shows open only.
                    switch (formType)
                    {
                        case "65211":
                            checkBox.Caption = LrfTranslation.ReleasedOnly;
                            break;
                        default:
                            checkBox.Caption = LrfTranslation.OpenOnly;
                            break;
                    }
                }
                else if (formType == "170" || formType == "426")
                    eventForm.PaneLevel = PaneLevel.Payments;
                else if (formType == "672")
                {
                    // Type "672" hides the range fields but keeps the Preview checkbox visible.
                    eventForm.PaneLevel = PaneLevel.None;
                    showPanel1 = false;
                }
                else if (formType == "BOY_85_ACCTBAL")
                {
                    // Hides both the range fields and Preview. WorkerClass passes this same string
                    // as the form type for account balance printing.
                    eventForm.PaneLevel = PaneLevel.None;
                    showPanel1 = false;
                    showPanel2 = false;
                }
                else if (formType == "-1")
                {
                    // Type "-1" also hides the include already handled checkbox. WorkerClass
                    // passes "-1" as the form type for internal printing.
                    eventForm.PaneLevel = PaneLevel.None;
                    showPanel1 = false;
                    showPanel2 = false;
                    showIncludeAlreadyHandled = false;
                }
                else if (configuration.ConfigurationType == "00000036")
                {
                    // This test looks at the configuration type rather than the mapped form type.
                    // It uses the value that makes ExecuteMassDelivery take the custom SQL path,
                    // whose query ignores these ranges.
                    eventForm.PaneLevel = PaneLevel.None;
                    showPanel1 = false;
                    showPanel2 = false;
                }
                else
                    eventForm.PaneLevel = PaneLevel.None;

                //Dates
                B1StaticText textDatefrom = eventForm.StaticTexts[StaticText.PostingDateFrom];
                // The labels and edit texts are fetched by UID from the existing form, because
                // DesignForm created them once for all configurations.
                B1StaticText textDateTo = eventForm.StaticTexts[StaticText.PostingDateTo];
                B1StaticText textNrFrom = eventForm.StaticTexts[StaticText.InternalNumberFrom];
                B1StaticText textNrTo = eventForm.StaticTexts[StaticText.InternalNumberTo];
                B1EditText textDateFromValue = eventForm.EditTexts[EditText.PostingDateFrom];
                B1EditText textDateToValue = eventForm.EditTexts[EditText.PostingDateTo];
                B1EditText textNrFromValue = eventForm.EditTexts[EditText.InternalNumberFrom];
                B1EditText textNrToValue = eventForm.EditTexts[EditText.InternalNumberTo];

                //Set visibility
                textDatefrom.Visible = showPanel1;
                // All eight range controls are shown or hidden together, so the from and to fields
                // never appear without each other.
                textDateTo.Visible = showPanel1;
                textNrFrom.Visible = showPanel1;
                textNrTo.Visible = showPanel1;
                textDateFromValue.Visible = showPanel1;
                textDateToValue.Visible = showPanel1;
                textNrFromValue.Visible = showPanel1;
                textNrToValue.Visible = showPanel1;

                // The range fields are emptied on every configuration change, so limits typed for
                // one configuration are not carried into the next run.
                textDateFromValue.ValueAsString = String.Empty;
                textDateToValue.ValueAsString = String.Empty;
                textNrFromValue.ValueAsString = String.Empty;
                textNrToValue.ValueAsString = String.Empty;

                // Visibility alone changes here, and the checkbox's data source value is left as
                // it was.
                eventForm.CheckBoxes[CheckBox.IncludeAlreadyHandled].Visible = showIncludeAlreadyHandled;
                eventForm.CheckBoxes[CheckBox.Preview].Visible = showPanel2;
                // When Preview is hidden, its data source is forced to false, so a true left from
                // OpenForm's default or an earlier configuration cannot reach HandleDocuments.
                if (!showPanel2)
                {
                    eventForm.UserDatasources[UserdataSource.Preview].ValueAsBoolean = false;
                }
            }
            finally
            {
                // Unfreezing runs even after an exception in the configuration lookups, which
                // keeps the window usable.
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Reads every user data source and packs the values into ExecuteMassDeliveryParams. The
        /// action's integer value is cast to ReportEvent, which works because OpenForm keyed the
        /// action choices by each ReportEvent's integer value.
        /// </summary>
        private static void HandleDocuments(B1ItemEvent pVal, B1FormType eventForm)
        {
            ReportEvent reportEvent = (ReportEvent)eventForm.UserDatasources[UserdataSource.Action].ValueAsInteger;
            String selectedDocumentCode = eventForm.UserDatasources[UserdataSource.SelectConfigurtion].ValueAsString;
            bool includeDocumentsAlreadyHandledByMassDelivery = eventForm.UserDatasources[UserdataSource.IncludeAlreadyHandled].ValueAsBoolean;
            bool includeDocumentsAlreadPrinted = eventForm.UserDatasources[UserdataSource.IncludDocumentsAlreadyPrinted].ValueAsBoolean;
            bool openDocumentsOnly = eventForm.UserDatasources[UserdataSource.OpenDocumentsOnly].ValueAsBoolean;

            // Dates and numbers are read typed, because DesignForm declared these data sources as
            // date and short number.
            DateTime selectedPostingDateFrom = eventForm.UserDatasources[UserdataSource.PostingDateFrom].ValueAsDateTime;
            DateTime selectedPostingDateTo = eventForm.UserDatasources[UserdataSource.PostingDateTo].ValueAsDateTime;
            Int32 selectedNumberFrom = eventForm.UserDatasources[UserdataSource.InternalNumberFrom].ValueAsInteger;
            Int32 selectedNumberTo = eventForm.UserDatasources[UserdataSource.InternalNumberTo].ValueAsInteger;
            Boolean usePreview = eventForm.UserDatasources[UserdataSource.Preview].ValueAsBoolean;

            // The configuration is reloaded here rather than taken from HandlePaneChange, so it
            // reflects the currently stored code.
            MassDelivery configuration = MassDeliveryController.GetConfiguration(selectedDocumentCode);
            ReportConfiguration reportConfiguration = null;
            // reportConfiguration stays null unless the configuration shows report selection and
            // the user chose a value.
            if (configuration.ShowReportSelection)
            {
                String reportConfigurationToUse = eventForm.UserDatasources[UserdataSource.ReportConfiguration].ValueAsString;
                if (!String.IsNullOrEmpty(reportConfigurationToUse))
                {
                    var reportConfigurations = ReportConfigurationController.GetConfigurations();
                    // All report configurations are searched by the string form of their key, the
                    // same form HandlePaneChange used as combo values, not only those for this
                    // form type.
                    reportConfiguration = reportConfigurations.FirstOrDefault(x => x.Key.ToString() == reportConfigurationToUse).Value;
                }
            }

            // Arguments are positional. The fixed false, nulls, true and false after the user's
            // values are constants for runs started from this window.
            var executeMassDeliveryParams = new ExecuteMassDeliveryParams(
                    reportEvent,
                    reportConfiguration,
                    usePreview,
                    false,
                    selectedDocumentCode, includeDocumentsAlreadyHandledByMassDelivery, includeDocumentsAlreadPrinted,
                    selectedNumberFrom, selectedNumberTo,
                    openDocumentsOnly,
                    selectedPostingDateFrom, selectedPostingDateTo,
                    null, null, null, null,
                    true, null, false); 

            // Passes pVal on so the downstream checks can cancel the OK press by clearing
            // BubbleEvent.
            ExecuteMassDelivery(pVal, eventForm, executeMassDeliveryParams);
        }

        /// <summary>
        /// Entry point for running a mass delivery from a filled parameter object. It reloads the
        /// configuration by SelectedDocument and sends type "00000036" to the custom SQL handler
        /// and every other type to the normal handler.
        /// </summary>
        public static void ExecuteMassDelivery(B1ItemEvent pVal, B1FormType eventForm, ExecuteMassDeliveryParams executeMassDeliveryParams)
        {
            var massDelivery = MassDeliveryController.GetConfiguration(executeMassDeliveryParams.SelectedDocument);
            if (massDelivery.ConfigurationType == "00000036")
            {
                HandeExecuteOfCustomMassDelivery(pVal, eventForm, executeMassDeliveryParams, massDelivery);
                return;
            }
            HandleExecuteOfNormalMassDelivery(pVal, eventForm, executeMassDeliveryParams, massDelivery);

        }

        /// <summary>
        /// Custom SQL path. It needs at least one custom report configuration whose type's
        /// CustomMassDelivery code equals this configuration's code. Without one it shows an error
        /// and cancels the event.
        /// </summary>
        private static void HandeExecuteOfCustomMassDelivery(B1ItemEvent pVal, B1FormType eventForm, ExecuteMassDeliveryParams executeMassDeliveryParams, MassDelivery selectedConfiguration)
        {
            if (
                !ReportConfigurationController.GetCustomReportConfigurations()
                    .Any(x => x.Type.CustomMassDelivery.Code == selectedConfiguration.Code))
            {
                Notification.StatusbarError(LrfTranslation.ThereIsNoActiveB1PrintDeliveryReportConfigurationsForThisTypePleaseCreateAConfiguration);
                pVal.BubbleEvent = false;
                return;
            }

            // The configuration's own SQL is run unchanged. The date and number ranges in the
            // params are not merged into it here.
            var sql = selectedConfiguration.CustomSql;
            // The first matching custom report configuration replaces whatever ReportConfiguration
            // the params carried.
            ReportConfiguration reportConfiguration = ReportConfigurationController.GetCustomReportConfigurations().FirstOrDefault(x => x.Type.CustomMassDelivery.Code == selectedConfiguration.Code);
            executeMassDeliveryParams.ReportConfiguration = reportConfiguration;


            // In preview mode the SQL and params go to the custom preview form and this method
            // returns without querying.
            if (executeMassDeliveryParams.OpenPreviewForm)
            {
                MassDeliveryCustomPreviewForm.OpenForm(
                    executeMassDeliveryParams.ReportEvent,
                    selectedConfiguration,
                    executeMassDeliveryParams,
                    sql);
                return;
            }

            IDataLayerReader rs;
            try
            {
                // A failing query opens SqlErrorForm with the configuration code, the SQL and the
                // exception, and then ends the run.
                rs = DataLayer.GetRecords(sql);
            }
            catch (Exception e)
            {
                SqlErrorForm.OpenForm(new SqlErrorException("Error executing Mass Delivery: " + selectedConfiguration.Code, sql, e));
                return;
            }
            if (rs == null)
                return;
            // The finally block closes the reader on every way out after it was opened: no data, a
            // thrown exception, or a started worker.
            try
            {
                // Column names are collected once, so each configured field can be checked as
                // either a column or a fixed value for every row.
                var fieldsInRs = new List<String>();
                for (int i = 0; i < rs.ColumnCount; i++)
                {
                    fieldsInRs.Add(rs.GetColumnName(i));
                }

                List<ExternalFormPrintingData> externalPrintingDatate = new List<ExternalFormPrintingData>();

                // Each row becomes one printing entry. Document key, business partner, contact and
                // language each come from a column or a fixed value.
                foreach (var row in rs.Rows)
                {
                    //DocKey
                    var docKey = GetValueFromRsOrMassDeliveryFixedValue(row, fieldsInRs, selectedConfiguration.CustomDocKeyDi);
                    //CardCode
                    var bpCardCode = GetValueFromRsOrMassDeliveryFixedValue(row, fieldsInRs, selectedConfiguration.CustomBpCodeDi);
                    //contactCardCode
                    var contactCardCode = GetValueFromRsOrMassDeliveryFixedValue(row, fieldsInRs, selectedConfiguration.CustomContactCodeDi);
                    //Language
                    var langIdString = GetValueFromRsOrMassDeliveryFixedValue(row, fieldsInRs, selectedConfiguration.CustomLangIdDi);
                    // The language ID is optional. Text such as "8" parses to 8, while empty or
                    // non-numeric text leaves langIdInt null.
                    var langId = 0;
                    int? langIdInt = null;
                    if (Int32.TryParse(langIdString, out langId))
                    {
                        langIdInt = langId;
                    }

                    // CustomPrintingData also carries the configured form type, which WorkerClass
                    // passes as the form type for CustomPrinting entries, and the DocKey column
                    // setting.
                    externalPrintingDatate.Add(
                        new ExternalFormPrintingData(ExternalPrintSource.CustomPrinting,
                            selectedConfiguration.CustomTable, bpCardCode, langIdInt, new CustomPrintingData(docKey, contactCardCode,
                                selectedConfiguration.CustomFormType, selectedConfiguration.CustomDocKeyDi)));

                }

                // An empty result only gives a warning, and no worker thread is started.
                if (externalPrintingDatate.Count == 0)
                {
                    Notification.StatusbarWarning(SboTranslation.NoData);
                    return;
                }

                // The worker receives the form, the OK button UID and the IsCurrentlyExecuting
                // data source UID so it can lock and unlock the window. The thread is not joined,
                // so this event returns while the batch continues.
                WorkerClass workerClass = new WorkerClass(eventForm, externalPrintingDatate, executeMassDeliveryParams.ReportEvent, executeMassDeliveryParams.ReportConfiguration, Button.Ok, UserdataSource.IsCurrentlyExecuting);
                Thread vTaskThread = new Thread(workerClass.Generer);
                vTaskThread.Start();
            }
            finally
            {
                rs.Close();
            }

        }

        /// <summary>
        /// Treats uid as a column name when a result column matches it ignoring case, and otherwise
        /// as a literal value. Example: uid "CardCode" with a column "CARDCODE" reads that row's
        /// value. A uid with no such column is returned unchanged for every row.
        /// </summary>
        private static string GetValueFromRsOrMassDeliveryFixedValue(IDataLayerReaderRow row, IEnumerable<string> fieldsInRs, string uid)
        {
            var fieldIsActiveInRs = fieldsInRs.Any(x => x.ToUpperInvariant() == uid.ToUpperInvariant());
            if (!fieldIsActiveInRs)
                return uid; //Is only a fixed value                

            // The row is read with uid as written, not with the column's own casing.
            return row.GetValueAsString(uid);
        }

        /// <summary>
        /// Normal path. It needs a report configuration for the form type mapped from the
        /// configuration type, and gets its SQL from the helper, which receives the full params.
        /// </summary>
        private static void HandleExecuteOfNormalMassDelivery(B1ItemEvent pVal, B1FormType eventForm, ExecuteMassDeliveryParams executeMassDeliveryParams, MassDelivery selectedConfiguration)
        {
            if (!ReportConfigurationController.HasConfiguration(MassDeliveryHelperController.GetFormTypeFromConfigurationType(selectedConfiguration.ConfigurationType)))
            {
                Notification.StatusbarError(LrfTranslation.ThereIsNoActiveB1PrintDeliveryReportConfigurationsForThisTypePleaseCreateAConfiguration);
                pVal.BubbleEvent = false;
                return;
            }
            String sql = MassDeliveryHelperController.GetSqlFromConfiguration(selectedConfiguration,
              executeMassDeliveryParams);

            // In preview mode the built SQL goes to MassDeliveryPreviewForm and nothing is
            // executed here.
            if (executeMassDeliveryParams.OpenPreviewForm)
            {
                MassDeliveryPreviewForm.OpenForm(
                    executeMassDeliveryParams.ReportEvent,
                    selectedConfiguration,
                    executeMassDeliveryParams,
                    sql);
                return;
            }

            // rs starts as null so the finally block can skip Close when GetRecords threw before
            // assigning it.
            IDataLayerReader rs = null;
            try
            {
                try
                {
                    rs = DataLayer.GetRecords(sql);
                }
                catch (Exception e)
                {
                    SqlErrorForm.OpenForm(new SqlErrorException("Error executing Mass Delivery: " + selectedConfiguration.Code, sql, e));
                    return;
                }

                // The helper turns the reader's rows into printing entries and receives the
                // include already handled flag and the action.
                List<ExternalFormPrintingData> externalPrintingDatate = MassDeliveryHelperController.CreateExternalFormPrintingData(executeMassDeliveryParams.IncludDocumentAlreadyHandled, selectedConfiguration, rs, executeMassDeliveryParams.ReportEvent);

                if (externalPrintingDatate.Count == 0)
                {
                    Notification.StatusbarWarning(SboTranslation.NoData);
                    return;
                }

                // The worker is built the same way as in the custom path, so both paths share one
                // locking and execution routine.
                WorkerClass workerClass = new WorkerClass(eventForm, externalPrintingDatate, executeMassDeliveryParams.ReportEvent, executeMassDeliveryParams.ReportConfiguration, Button.Ok, UserdataSource.IsCurrentlyExecuting);
                Thread vTaskThread = new Thread(workerClass.Generer);
                vTaskThread.Start();
            }
            finally
            {
                if (rs != null)
                    rs.Close();
            }
        }

        /// <summary>
        /// Menu handling. The five UIDs open a new mass delivery window, and BOY_85_MASS_DEL_R
        /// opens the configuration editor for the configuration code currently selected in
        /// eventForm. Both act only in the after phase, so each click opens one window.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1FormType eventForm)
        {
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
                case "BOY_85_NO_CDP":
                case "BOY_85_NO_CDP1":
                case "BOY_85_NO_CDP2":
                case "BOY_85_NO_CDP3":
                case "BOY_85_NO_CDP4":
                    if (pVal.BeforeAction)
                        return;
                    OpenForm();
                    break;
                case "BOY_85_MASS_DEL_R":
                    if (pVal.BeforeAction)
                        return;

                    MassDeliveryConfigurationForm.OpenForm(eventForm.UserDatasources[UserdataSource.SelectConfigurtion].ValueAsString);
                    break;
            }
        }

        /// <summary>
        /// Offers a right-click menu entry for editing mass delivery configurations. It is added in
        /// the before phase for super users only and removed in the after phase for everyone.
        /// EventMenu handles the click.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1FormType eventForm)
        {
            base.EventRightClick(pVal, eventForm);
            if (eventForm.TypeEx == FormType)
            {
                if (pVal.BeforeAction)
                {
                    if (UserInformation.CurrentUser.IsSuperUser)
                        B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_85_MASS_DEL_R", LrfTranslation.MassDeliveryConfiguration, AddonData.GetAddonResourceFolder() + "\\print_and_delivery_edit.bmp");
                }
                else
                {
                    // The entry is removed unconditionally, so an entry added for a super user
                    // does not stay in the menu after the click.
                    B1MenuItem.RemoveMenuItem("BOY_85_MASS_DEL_R");
                }
            }
        }

        /// <summary>
        /// Loads or builds the design, then refills everything that can change between opens.
        /// Preview starts checked, the configuration list is filtered for the current user, the
        /// action list is rebuilt and preselected from the base configuration, and the report
        /// configuration controls stay hidden until HandlePaneChange runs.
        /// </summary>
        public static void OpenForm()
        {
            B1FormType vForm = DesignForm();
            try
            {
                vForm.Freeze();
                vForm.UserDatasources[UserdataSource.Preview].ValueAsBoolean = true;

                // Only configurations returned for the current user and marked to show in the form
                // become choices.
                Dictionary<string, string> massDeliveryValidValues = MassDeliveryController.GetConfigurationsAsValidValuesUserSpecificAndShowInForm();
                vForm.ComboBoxes[ComboBox.SelectConfigurtion].SetValidValues(massDeliveryValidValues);

                //Action Valid values
                B1ComboBox actionComboBox = vForm.ComboBoxes[ComboBox.Action];
                // Keys are each ReportEvent's integer value as text, so HandleDocuments gets the
                // enum back with ValueAsInteger and a cast. The four entries are the only actions
                // this window offers.
                var actionValidValues = new Dictionary<string, string>
                                            {
                                                {Convert.ToInt32(ReportEvent.EmailButton).ToString(), SboTranslation.Email},
                                                {Convert.ToInt32(ReportEvent.PrintPreviewButton).ToString(), LrfTranslation.PrintPreview},
                                                {Convert.ToInt32(ReportEvent.PrintButton).ToString(), SboTranslation.Print},
                                                {Convert.ToInt32(ReportEvent.PdfButton).ToString(), LrfTranslation.SaveAsFile}
                                            };
                actionComboBox.SetValidValues(actionValidValues);
                // The default action from the base configuration is selected by its integer value,
                // which must match one of the four keys above.
                actionComboBox.SelectByValue((int)BaseConfigurationController.GetBaseConfiguration().DefaultMassDeliveryAction);

                vForm.StaticTexts[StaticText.ReportConfiguration].Visible = false;
                vForm.ComboBoxes[ComboBox.ReportConfiguration].Visible = false;
            }
            finally
            {
                vForm.UnFreeze();
            }
        }

        /// <summary>
        /// Returns the form from its cached XML design when GetFromXml finds one. Otherwise it
        /// builds the form, lays it out and saves it with SaveToXML. Layout changes below therefore
        /// take effect only when no saved XML is found.
        /// </summary>
        private static B1FormType DesignForm()
        {
            var vForm = B1FormType.GetFromXml(FormType);

            if (vForm == null)
            {
                // Creates a floating window, 380 by 240, with the translated title.
                vForm = new B1FormType(LrfTranslation.MassDelivery, FormType, BoFormBorderStyle.fbs_Floating, 380, 240, false);
                // Data sources are added before the items, because the combos, checkboxes and edit
                // texts below bind to them by UID.
                vForm.UserDatasources.Add(UserdataSource.SelectConfigurtion, BoDataType.dt_LONG_TEXT, 8);
                vForm.UserDatasources.Add(UserdataSource.Action, BoDataType.dt_SHORT_TEXT, 11);
                vForm.UserDatasources.Add(UserdataSource.ReportConfiguration, BoDataType.dt_LONG_TEXT, 11);
                // One-character flags hold Y or N. IsCurrentlyExecuting is the lock that
                // WorkerClass sets and EventItem checks.
                vForm.UserDatasources.Add(UserdataSource.IsCurrentlyExecuting, BoDataType.dt_LONG_TEXT, 1);
                vForm.UserDatasources.Add(UserdataSource.IncludeAlreadyHandled, BoDataType.dt_LONG_TEXT, 1);
                vForm.UserDatasources.Add(UserdataSource.Preview, BoDataType.dt_LONG_TEXT, 1);
                vForm.UserDatasources.Add(UserdataSource.IncludDocumentsAlreadyPrinted, BoDataType.dt_LONG_TEXT, 1);
                vForm.UserDatasources.Add(UserdataSource.OpenDocumentsOnly, BoDataType.dt_LONG_TEXT, 1);
                // The range sources are typed date and short number, which HandleDocuments relies
                // on when it reads them as DateTime and Int32.
                vForm.UserDatasources.Add(UserdataSource.PostingDateFrom, BoDataType.dt_DATE);
                vForm.UserDatasources.Add(UserdataSource.PostingDateTo, BoDataType.dt_DATE);
                vForm.UserDatasources.Add(UserdataSource.InternalNumberFrom, BoDataType.dt_SHORT_NUMBER);
                vForm.UserDatasources.Add(UserdataSource.InternalNumberTo, BoDataType.dt_SHORT_NUMBER);

                //Labels: select configuration, action documents, report configuration
                B1StaticText textSelectCof = vForm.StaticTexts.Add(StaticText.SelectConfigurtion, LrfTranslation.SelectDocument, 120);
                B1StaticText textSelectActionDocuments = vForm.StaticTexts.Add(StaticText.Action, LrfTranslation.Action, 120);
                var textReportConfiguration = vForm.StaticTexts.Add(StaticText.ReportConfiguration, LrfTranslation.ReportConfiguration, 120);

                //Select configuration
                B1ComboBox comboSelectCof = vForm.ComboBoxes.Add(ComboBox.SelectConfigurtion, true, UserdataSource.SelectConfigurtion, 210);

                //Action documents
                B1ComboBox comboAction = vForm.ComboBoxes.Add(ComboBox.Action, true, UserdataSource.Action, 210);

                //Include documents already handled
                B1CheckBox checkIncludeAlredyHandled = vForm.CheckBoxes.Add(CheckBox.IncludeAlreadyHandled, LrfTranslation.IncludeDocumentsAlreadyHandledByB1PrintDelivery, UserdataSource.IncludeAlreadyHandled, 400);

                //Preview check box
                B1CheckBox checkPreview = vForm.CheckBoxes.Add(CheckBox.Preview, LrfTranslation.Preview, UserdataSource.Preview, 100);

                //Report configration
                var comboReportConfiguration = vForm.ComboBoxes.Add(ComboBox.ReportConfiguration, true, UserdataSource.ReportConfiguration, 210);

                //Include documents already printed by SAP Native printing
                B1CheckBox checkIncludeAlredyPrinted = vForm.CheckBoxes.AddToPane(1, CheckBox.IncludDocumentsAlreadyPrinted, LrfTranslation.IncludeDocumentsAlreadyPrinted, UserdataSource.IncludDocumentsAlreadyPrinted, 400);

                //Only open documents
                B1CheckBox checkOpenDocumentsOnly = vForm.CheckBoxes.AddToPane(1, CheckBox.OpenDocumentsOnly, LrfTranslation.OpenOnly, UserdataSource.OpenDocumentsOnly, 400);

                // The already printed checkbox is set to appear in both the documents and payments
                // panes, while the open only checkbox stays on pane 1 only.
                checkIncludeAlredyPrinted.Panelevel(PaneLevel.Documents, PaneLevel.Payments);


                //Set dates
                B1StaticText textDatefrom = vForm.StaticTexts.Add(StaticText.PostingDateFrom, LrfTranslation.PostingDateFrom, 120);
                B1StaticText textDateTo = vForm.StaticTexts.Add(StaticText.PostingDateTo, SboTranslation.To, 20);
                B1StaticText textNrFrom = vForm.StaticTexts.Add(StaticText.InternalNumberFrom, LrfTranslation.InternalNumberFrom, 120);
                B1StaticText textNrTo = vForm.StaticTexts.Add(StaticText.InternalNumberTo, SboTranslation.To, 20);
                B1EditText textDateFromValue = vForm.EditTexts.Add(EditText.PostingDateFrom, LrfTranslation.PostingDateFrom, UserdataSource.PostingDateFrom);
                B1EditText textDateToValue = vForm.EditTexts.Add(EditText.PostingDateTo, SboTranslation.To, UserdataSource.PostingDateTo);
                B1EditText textNrFromValue = vForm.EditTexts.Add(EditText.InternalNumberFrom, LrfTranslation.InternalNumberFrom, UserdataSource.InternalNumberFrom);
                B1EditText textNrToValue = vForm.EditTexts.Add(EditText.InternalNumberTo, SboTranslation.To, UserdataSource.InternalNumberTo);


                // The first label is anchored at 5,5, and PlaceItems lays out the following
                // controls in two columns from there.
                textSelectCof.Move(5, 5);
                vForm.PlaceItems(2, true, textSelectCof, comboSelectCof, textSelectActionDocuments, comboAction, textReportConfiguration, comboReportConfiguration);

                //OK BUTTON
                vForm.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                // Preview sits just above the OK button, away from the range area.
                checkPreview.PlaceAboveEx(Button.Ok);

                // The range block starts 8 below the report configuration label, so room is kept
                // for that combo even while it is hidden.
                textDatefrom.PlaceBelow(textReportConfiguration, 8);

                // Four items per row: a from label, the from field, a To label and the to field,
                // first for dates and then for internal numbers.
                vForm.PlaceItems(4, true, textDatefrom, textDateFromValue, textDateTo,
                    textDateToValue, textNrFrom, textNrFromValue, textNrTo, textNrToValue);
                // The checkboxes are chained below the number range so their order stays fixed
                // whatever the form type.
                checkIncludeAlredyHandled.PlaceBelow(textNrFrom, 8);

                checkIncludeAlredyPrinted.PlaceBelow(checkIncludeAlredyHandled, 10);
                checkOpenDocumentsOnly.PlaceBelow(checkIncludeAlredyPrinted);

                //Cancel button
                vForm.Buttons.AddCancel();
                vForm.AddSupportForHebrewLanguage();

                // Saving is what lets later opens skip this build through GetFromXml.
                vForm.SaveToXML();
            }
            return vForm;
        }


        #region Nested type: EditText

        /// <summary>
        /// Item UIDs of the range edit texts, which bind to the matching UserdataSource entries.
        /// Item and data source UIDs must not collide on this form.
        /// </summary>
        struct EditText
        {
            public const String PostingDateFrom = "BOY_25";
            public const String PostingDateTo = "BOY_26";
            public const String InternalNumberFrom = "BOY_27";
            public const String InternalNumberTo = "BOY_28";

        }
        #endregion

        #region Nested type: CheckBox

        /// <summary>
        /// Item UIDs of the checkboxes. The two last ones are placed on pane 1 in DesignForm.
        /// </summary>
        struct CheckBox
        {
            public const String IncludeAlreadyHandled = "BOY_9";
            public const String Preview = "BOY_12";
            public const String IncludDocumentsAlreadyPrinted = "BOY_13";
            public const String OpenDocumentsOnly = "BOY_15";

        }
        #endregion

        #region Nested type: ComboBox

        /// <summary>
        /// Item UIDs of the combos. ReportConfiguration is the one HandlePaneChange shows, hides
        /// and refills.
        /// </summary>
        struct ComboBox
        {
            public const String SelectConfigurtion = "BOY_2";
            public const String Action = "BOY_4";
            public const String ReportConfiguration = "BOY_30";

        }
        #endregion

        #region Nested type: StaticText

        /// <summary>
        /// Item UIDs of the labels. ReportConfiguration is toggled together with its combo.
        /// </summary>
        struct StaticText
        {
            public const String SelectConfigurtion = "BOY_1";
            public const String Action = "BOY_6";
            public const String PostingDateFrom = "BOY_17";
            public const String PostingDateTo = "BOY_18";
            public const String InternalNumberFrom = "BOY_19";
            public const String InternalNumberTo = "BOY_20";
            public const String ReportConfiguration = "BOY_29";
        }
        #endregion

        #region Nested type: UserdataSource

        /// <summary>
        /// UIDs of the form's user data sources, which hold all the values that HandleDocuments
        /// reads and the execution lock.
        /// </summary>
        struct UserdataSource
        {
            public const String SelectConfigurtion = "BOY_3";
            public const String Action = "BOY_5";
            public const String ReportConfiguration = "BOY_31";
            public const String IsCurrentlyExecuting = "BOY_8";
            public const String IncludeAlreadyHandled = "BOY_10";
            public const String Preview = "BOY_11";
            public const String IncludDocumentsAlreadyPrinted = "BOY_14";
            public const String OpenDocumentsOnly = "BOY_16";
            public const String PostingDateFrom = "BOY_21";
            public const String PostingDateTo = "BOY_22";
            public const String InternalNumberFrom = "BOY_23";
            public const String InternalNumberTo = "BOY_24";
        }
        #endregion

        /// <summary>
        /// Pane numbers set on the form. Documents has the value 1, which matches the pane index
        /// passed to AddToPane in DesignForm.
        /// </summary>
        struct PaneLevel
        {
            public const Int32 None = 0;
            public const Int32 Documents = 1;
            public const Int32 Payments = 2;
        }

        #region Nested type: Button

        /// <summary>
        /// UID of the OK button. The cancel button keeps UID "2", which WorkerClass disables and
        /// enables by that literal.
        /// </summary>
        struct Button
        {
            public const String Ok = "BOY_7";

        }
        #endregion

        /// <summary>
        /// Holds everything a batch needs so Generer can run as a thread start method without
        /// parameters. Every field is readonly and set once in the constructor.
        /// </summary>
        public class WorkerClass
        {
            private readonly B1FormType _eventForm;
            private readonly List<ExternalFormPrintingData> _externalPrintingDatate;
            private readonly ReportEvent _reportEvent;
            private readonly ReportConfiguration _reportConfiguration;
            private readonly String _buttonOk;
            private readonly String _userdataSourceAlreadyExecuting;

            public WorkerClass(B1FormType eventForm, List<ExternalFormPrintingData> externalPrintingDatate, ReportEvent reportEvent, ReportConfiguration reportConfiguration, String buttonOk, String userdataSourceAlreadyExecuting)
            {
                _eventForm = eventForm;
                _externalPrintingDatate = externalPrintingDatate;
                _reportEvent = reportEvent;
                _reportConfiguration = reportConfiguration;
                _buttonOk = buttonOk;
                _userdataSourceAlreadyExecuting = userdataSourceAlreadyExecuting;
            }

            /// <summary>
            /// Runs the whole batch. It locks the window, executes each entry, merges the results
            /// of executed entries, sends e-mails and runs SQL once at the end, reports errors, and
            /// unlocks in finally.
            /// </summary>
            public void Generer()
            {
                // Counts a run as soon as it starts, including runs that fail later.
                Module.Feedback.MassDeliveryRuns++;
                List<ExecutionError> executionErrors = new List<ExecutionError>();
                try
                {
                    // OK and cancel stay disabled for the whole run, so a second batch cannot
                    // start and the button cannot close the form. The finally block enables them
                    // again.
                    _eventForm.Buttons[_buttonOk].Enabled = false;
                    _eventForm.Buttons["2"].Enabled = false;

                    //The below UDS is implemented because we have to prevent closing the form while executing.
                    //It's required because we do not use the addon.status bar, but the form.statusbar
                    _eventForm.UserDatasources[_userdataSourceAlreadyExecuting].ValueAsString = "Y";

                    DiReportExecutionController diReportExecutionController =
                        new DiReportExecutionController();
                    // BatchBegin gets the item count, BatchIncrementCounter is called once per
                    // entry, and BatchEnd follows saving, so the counter goes from 0 up to Count.
                    diReportExecutionController.BatchBegin(_externalPrintingDatate.Count);
                    diReportExecutionController.Notify += Module.ShowNotificationFromExecution;
                    PostExecutionResult postExecutionResult = new PostExecutionResult();
                    List<MarkAsPrinted> markAsPrinted = new List<MarkAsPrinted>();
                    foreach (var externalFormPrintingData in _externalPrintingDatate)
                    {
                        // Each entry writes to a fresh result object, which is merged into the
                        // batch result only when the entry actually executed.
                        PostExecutionResult postExecutionResultLocal = new PostExecutionResult();
                        // A new GUID per entry ties its mark as printed record to that single
                        // execution.
                        String executionGuid = Guid.NewGuid().ToString();
                        ExecutionResult executionResult;
                        // The form type passed depends on the source. Document printing passes
                        // this window's own type, while account balance, internal and custom
                        // printing pass their fixed or configured type.
                        switch (externalFormPrintingData.ExternalPrintSource)
                        {
                            case ExternalPrintSource.DocumentPrinting:
                                executionResult = diReportExecutionController.ReactToEventBatchRun(_eventForm.TypeEx, _reportEvent, externalFormPrintingData, _reportConfiguration, postExecutionResultLocal, executionGuid, ExecutionSource.Window);
                                
                                break;
                            case ExternalPrintSource.AccountBalancePrinting:
                                executionResult = diReportExecutionController.ReactToEventBatchRun("BOY_85_ACCTBAL", _reportEvent, externalFormPrintingData, _reportConfiguration, postExecutionResultLocal, executionGuid, ExecutionSource.Window);
                                break;
                            case ExternalPrintSource.InternalPrinting:
                                executionResult = diReportExecutionController.ReactToEventBatchRun("-1", _reportEvent, externalFormPrintingData, _reportConfiguration, postExecutionResultLocal, executionGuid, ExecutionSource.Window);
                                break;
                            case ExternalPrintSource.CustomPrinting:
                                executionResult = diReportExecutionController.ReactToEventBatchRun(externalFormPrintingData.CustomPrintingData.FormType, _reportEvent, externalFormPrintingData, _reportConfiguration, postExecutionResultLocal, executionGuid, ExecutionSource.Window);
                                break;
                            default:
                                // An unknown source throws. The catch shows the error, the finally
                                // unlocks the window, and e-mails and SQL collected so far are not
                                // processed.
                                throw new ArgumentException("Not supported ExternalPrintSource", "ExternalPrintSource");
                        }

                        foreach (var executionError in executionResult.Errors)
                        {
                            // Each error is prefixed with the business partner, for example
                            // "<label>: C1 - <error>", so the error form can show which partner
                            // failed.
                            executionError.Description = string.Format("{0}: {1} - {2}", SboTranslation.BusinessPartner, externalFormPrintingData.BpCardCode, executionError.Description);
                            executionErrors.Add(executionError);
                        }

                        if (executionResult.Executed)
                        {
                            //PostExecutionResult
                            postExecutionResult.CreatedEmails.AddRange(postExecutionResultLocal.CreatedEmails);
                            postExecutionResult.SqlActions.AddRange(postExecutionResultLocal.SqlActions);
                            // EventParameters is overwritten rather than merged, so the value from
                            // the last executed entry is the one passed on.
                            postExecutionResult.EventParameters = postExecutionResultLocal.EventParameters;
                        }
                        if (executionResult.Executed && executionResult.MarkAsPrinted)
                        {
                            // Only entries that executed and asked to be marked are recorded, with
                            // the document entry and table taken from the entry.
                            markAsPrinted.Add(new MarkAsPrinted(externalFormPrintingData.DocumentData.DocEntry,
                                externalFormPrintingData.Table, executionGuid));
                        }
                        diReportExecutionController.BatchIncrementCounter(1);
                    }

                    //Save result
                    DiCreatedEmailController diCreatedEmailController = new DiCreatedEmailController();
                    diCreatedEmailController.Notify += Module.ShowNotificationFromExecution;
                    // E-mails and SQL actions from all entries, together with the print marks and
                    // collected errors, are handled in one call after the loop.
                    DiBatchExecutionHelper.SendEmailsAndExecuteSql(
              diCreatedEmailController, markAsPrinted,
              executionErrors,
              postExecutionResult, _eventForm.TypeEx, ExecutionSource.Window, postExecutionResult.EventParameters);

                    diReportExecutionController.BatchEnd();

                    // The success message appears even when errors were collected, and those
                    // errors are then listed in ExecutionErrorForm.
                    Notification.StatusbarSuccess(LrfTranslation.PrintingComplete);

                    if (executionErrors.Count > 0)
                    {
                        ExecutionErrorForm.OpenForm(executionErrors);
                    }

                }
                catch (Exception e)
                {
                    // Any exception ends the batch early and is shown through the add-on, and the
                    // finally block still unlocks the window.
                    Addon.ShowError(e);
                }
                finally
                {
                    // Writing N releases the close lock that EventItem checks, and the buttons are
                    // enabled again on every way out.
                    _eventForm.UserDatasources[_userdataSourceAlreadyExecuting].ValueAsString = "N";
                    _eventForm.Buttons[_buttonOk].Enabled = true;
                    _eventForm.Buttons["2"].Enabled = true;
                }
            }
        }
    }
}
