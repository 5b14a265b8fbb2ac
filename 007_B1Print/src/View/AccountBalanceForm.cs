/*
 * Builds and runs the account balance window. The user picks a customer code range, a group, a
 * property filter, a report action and, when shown, a to-date; pressing OK runs that action for
 * every matching business partner. OpenForm loads or designs the form, then fills the combo boxes
 * and default values. EventItem routes button presses, choose-from-list picks and close attempts,
 * and LaunchReports turns the user datasources into a partner list that goes either to a preview
 * window or to WorkerClass on a new thread. The IsCurrentlyExecuting datasource is shared by the
 * worker and the close handler, which blocks closing while a batch runs.
 */
namespace B1Print.View
{
    using Elderix.Crystal;
    using SAPbobsCOM;
    using SAPbouiCOM;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using Model;
    using SBO.Businesslogic;
    using SBO.UI;
    using Control;
    using Control.DI;
    using LRF;
    using SBO.UI.FormItems;
    using SBO.UI.Events;
    using static SBO.UI.B1Conditions;

    public class AccountBalanceForm : ModuleFormAdapter
    {
        /// <summary>
        /// Serves both as the form type and as the menu UID that opens the form, and it is also
        /// passed to the report configuration lookup.
        /// </summary>
        public const string FormType = "BOY_85_ACCTBAL";
        /// <summary>
        /// Value stored in PropertiesAndOr that GetPropertiesSummeryText shows as AND; any other
        /// value is shown as OR.
        /// </summary>
        private const string PropertiesAll = "A";

        public AccountBalanceForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// Opens the window only on the before-action pass of the menu whose UID equals FormType,
        /// so one click opens it once.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
                case FormType:
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles item events for this form type only. A choose-from-list pick copies the CardCode
        /// of the first selected row into the From or To datasource, and the Properties button
        /// opens the properties dialog with the current filter values.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Ok))
                {
                    LaunchReports(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.From, ChooseFromList.From))
                {
                    eventForm.UserDatasources[Userdatasource.From].ValueAsString =
                        pVal.SelectedObjects.GetValueAsString("CardCode", 0);
                }
                else if (pVal.IsChooseFromList(EditText.To, ChooseFromList.To))
                {
                    eventForm.UserDatasources[Userdatasource.To].ValueAsString =
                        pVal.SelectedObjects.GetValueAsString("CardCode", 0);
                }
                else if (pVal.IsItemPressed(Button.Properties))
                {
                    BpPropertiesForm.OpenForm(eventForm,
                                              eventForm.UserDatasources[Userdatasource.Properties].ValueAsString,
                                              eventForm.UserDatasources[Userdatasource.PropertiesAndOr].ValueAsString,
                                              eventForm.UserDatasources[Userdatasource.PropertiesIgnore].ValueAsString);
                }
                else if (pVal.EventType == BoEventTypes.et_FORM_CLOSE && pVal.BeforeAction)
                {
                    // A yes flag means WorkerClass is still running; setting BubbleEvent to false
                    // on the before-action pass cancels the close.
                    string isExecuting = eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString;
                    if (isExecuting == BoYesNoEnum.tYES.GetDescription())
                    {
                        Notification.MessageBox(Translation.YouCannotCloseThisWindowWhileExecutingBatchRun);
                        pVal.BubbleEvent = false;
                    }
                }
            }
        }

        /// <summary>
        /// UIDs of the form's items and datasources. DesignForm creates items with these UIDs and
        /// the event handlers compare against them, so both sides must use the same values.
        /// </summary>
        private struct Button
        {
            public const string Properties = "BOY_12";
            public const string Ok = "BOY_13";
        }

        private struct CheckBox
        {
            public const string DisplayBpWithZeroBalance = "BOY_11";
            public const string Preview = "BOY_26";
        }

        private struct ChooseFromList
        {
            public const string From = "BOY_8";
            public const string To = "BOY_9";
        }

        private struct Combobox
        {
            public const string BpGroup = "BOY_10";
            public const string Action = "BOY_19";
        }

        private struct EditText
        {
            public const string From = "BOY_5";
            public const string To = "BOY_6";
            public const string Properties = "BOY_7";
            public const string ToDate = "BOY_29";
        }

        private struct StaticText
        {
            public const string BpCardCode = "BOY_1";
            public const string From = "BOY_2";
            public const string To = "BOY_3";
            public const string BpGroup = "BOY_4";
            public const string Action = "BOY_20";
            public const string ToDate = "BOY_28";
        }

        /// <summary>
        /// PropertiesSummary is display text only; the actual property filter lives in Properties,
        /// PropertiesAndOr and PropertiesIgnore, which LaunchReports passes on.
        /// </summary>
        private struct Userdatasource
        {
            public const string PropertiesIgnore = "BOY_22";
            public const string PropertiesAndOr = "BOY_23";
            public const string Properties = "BOY_24";
            public const string From = "BOY_14";
            public const string To = "BOY_15";
            public const string PropertiesSummary = "BOY_16";
            public const string BpGroup = "BOY_17";
            public const string DisplayBpWithZeroBalance = "BOY_18";
            public const string Action = "BOY_21";
            public const string IsCurrentlyExecuting = "BOY_25";
            public const string Preview = "BOY_27";
            public const string ToDate = "BOY_30";
        }

        /// <summary>
        /// Validates the input, collects the filter values, and then opens either the preview
        /// window or a background batch. A failed check sets BubbleEvent to false, and the check
        /// below then skips the whole run.
        /// </summary>
        private static void LaunchReports(B1ItemEvent pVal, B1Form eventForm)
        {
            DateTime? toDate = null;
            // The to-date is required only while its field is visible. When the field is hidden,
            // toDate stays null. DateTime.MinValue counts as no date entered.
            if (eventForm.Items[EditText.ToDate].Visible)
            {
                toDate = eventForm.UserDatasources[Userdatasource.ToDate].ValueAsDateTime;
                if (toDate == DateTime.MinValue)
                {
                    Notification.StatusbarError(Translation.PleaseInputAToDate);
                    pVal.BubbleEvent = false;
                }
            }
            if (pVal.BubbleEvent)
            {
                // -1 is the All entry placed at the front of the group combo, and it is also the
                // default set in OpenForm; it becomes null before it reaches GetFromTo.
                int? bpGroup = eventForm.UserDatasources[Userdatasource.BpGroup].ValueAsInteger;
                if (bpGroup.Value == -1)
                {
                    bpGroup = null;
                }
                string from = eventForm.UserDatasources[Userdatasource.From].ValueAsString;
                string to = eventForm.UserDatasources[Userdatasource.To].ValueAsString;
                // The action combo's keys are ReportEvent values written as integers in OpenForm,
                // so the cast maps the selection back to the event; choosing Print stores
                // (int)ReportEvent.PrintButton.
                ReportEvent reportEvent =
                    (ReportEvent) eventForm.UserDatasources[Userdatasource.Action].ValueAsInteger;
                string properties = eventForm.UserDatasources[Userdatasource.Properties].ValueAsString;
                string propertiesAndOr = eventForm.UserDatasources[Userdatasource.PropertiesAndOr].ValueAsString;
                // Flags are stored as the description of BoYesNoEnum.tYES, so any other stored
                // value, including an empty one, reads as false.
                bool ignoreProperties = eventForm.UserDatasources[Userdatasource.PropertiesIgnore].ValueAsString ==
                    BoYesNoEnum.tYES.GetDescription();
                bool displayBpWithZeroBalance = eventForm.UserDatasources[Userdatasource.DisplayBpWithZeroBalance].
                    ValueAsString == BoYesNoEnum.tYES.GetDescription();

                bool preview = eventForm.UserDatasources[Userdatasource.Preview].ValueAsString ==
                    BoYesNoEnum.tYES.GetDescription();

                List<BusinessPartnerModel> bpModels =
                    Control.AccountBalanceController.GetFromTo(from, to, bpGroup, properties, propertiesAndOr, ignoreProperties,
                                                               displayBpWithZeroBalance);
                // An empty partner list only shows a warning; neither the preview nor the batch
                // starts.
                if (bpModels.Count > 0)
                {
                    if (preview)
                    {
                        // Use different logic...
                        AccountBalancePreviewForm.OpenForm(bpModels, reportEvent, toDate);
                    }
                    else
                    {
                        // The batch runs on its own thread, so this handler returns at once.
                        // WorkerClass itself disables OK and sets the executing flag that
                        // EventItem checks on close.
                        WorkerClass worker = new WorkerClass(eventForm, bpModels, reportEvent, Userdatasource.IsCurrentlyExecuting, Button.Ok, toDate);
                        Thread thread = new Thread(worker.Generer);
                        thread.Start();
                    }
                }
                else
                {
                    Notification.StatusbarWarning(SboTranslation.NoData);
                }
            }
        }

        /// <summary>
        /// Carries one batch run's inputs from LaunchReports to the background thread. It keeps the
        /// form and the UIDs of the OK button and the executing flag so it can lock and unlock the
        /// window.
        /// </summary>
        public class WorkerClass
        {
            private readonly DateTime? _toDate;
            private readonly B1Form _eventForm;
            private readonly List<BusinessPartnerModel> _bpModels;
            private readonly ReportEvent _reportEvent;
            private readonly string _isCurrentlyExecutingUdsUid;
            private readonly string _buttonOkUid;

            public WorkerClass(B1Form eventForm, List<BusinessPartnerModel> bpModels, ReportEvent reportEvent, string isCurrentlyExecutingUdsUid, string buttonOkUid, DateTime? toDate)
            {
                _toDate = toDate;
                _eventForm = eventForm;
                _buttonOkUid = buttonOkUid;
                _isCurrentlyExecutingUdsUid = isCurrentlyExecutingUdsUid;
                _bpModels = bpModels;
                _reportEvent = reportEvent;
            }

            /// <summary>
            /// Runs the chosen report event for each business partner in list order, collecting
            /// created emails, SQL actions and errors; after the loop it sends the emails and runs
            /// the SQL once for the whole batch. An exception stops the rest of the batch and goes
            /// to Addon.ShowError. The finally block clears the executing flag and re-enables both
            /// buttons on success and failure alike.
            /// </summary>
            public void Generer()
            {
                List<ExecutionError> executionErrors = new List<ExecutionError>();
                try
                {
                    // The run is counted before any work starts, so runs that fail are counted
                    // too.
                    Module.Feedback.AccountBalanceRuns++;
                    // Disable buttons...
                    _eventForm.Buttons[_buttonOkUid].Enabled = false;
                    // Button "2" is disabled together with OK and is re-enabled in the finally
                    // block.
                    _eventForm.Buttons["2"].Enabled = false;
                    // EventItem reads this flag when the window is closed, so a yes here keeps the
                    // window open until the finally block sets it back to no.
                    _eventForm.UserDatasources[_isCurrentlyExecutingUdsUid].ValueAsString = BoYesNoEnum.tYES.GetDescription();

                    DiReportExecutionController diReportExecutionController = new DiReportExecutionController();
                    // Gives the controller the batch size. BatchIncrementCounter(1) is called once
                    // per partner, and BatchEnd is called after the emails and SQL are handled.
                    diReportExecutionController.BatchBegin(_bpModels.Count);
                    diReportExecutionController.Notify += Module.ShowNotificationFromExecution;

                    // Should the BankIn integration be active
                    bool bankIdIntegrationActive = BaseConfigurationController.GetBaseConfiguration().UseBankInIntegration &&
                                                   ReportConfigurationController.HasConfigurations(FormType, _reportEvent);

                    // Gathers emails and SQL actions from every partner so they can be handled in
                    // one pass after the loop.
                    PostExecutionResult postExecutionResult = new PostExecutionResult();

                    foreach (BusinessPartnerModel bpModel in _bpModels)
                    {
                        // Get the account balance data
                        AccountBalanceData reportData = new AccountBalanceData("<<BANKIN INTEGRATION IS NOT ACTIVE IN BASE CONFIG>>", _toDate);
                        // Execute the BankIn Integration in case it should be done.
                        try
                        {
                            // A failure here is only reported on the status bar. The partner is
                            // still processed, so one failed BankIn update does not stop the
                            // batch.
                            AccountBalanceController.HandelBankInIntegration(bankIdIntegrationActive, reportData, bpModel);
                        }
                        catch (Exception e)
                        {
                            Notification.StatusbarError("Could not update BankInformation for {0} - {1}",
                                                        bpModel.BpCode, e);
                        }

                        // Ties the balance data to this partner's OCRD record and language,
                        // forming the input for the report event.
                        ExternalFormPrintingData externalFormPrintingData =
                            new ExternalFormPrintingData(ExternalPrintSource.AccountBalancePrinting,
                                                         "OCRD",
                                                         bpModel.BpCode, bpModel.Lang,
                                                         reportData);

                        // A fresh result per partner means only that partner's emails and SQL
                        // actions are merged below; each call also gets a new Guid string.
                        PostExecutionResult getDataResult = new PostExecutionResult();

                        ExecutionResult result = diReportExecutionController.ReactToEventBatchRun(_eventForm.TypeEx,
                                                                                                  _reportEvent,
                                                                                                  externalFormPrintingData,
                                                                                                  getDataResult, Guid.NewGuid().ToString(), ExecutionSource.Window);
                        // Only executed runs add emails and SQL. EventParameters is overwritten by
                        // each executed partner, so after the loop it holds the last executed
                        // partner's parameters, which SendEmailsAndExecuteSql receives.
                        if (result.Executed)
                        {
                            postExecutionResult.CreatedEmails.AddRange(getDataResult.CreatedEmails);
                            postExecutionResult.SqlActions.AddRange(getDataResult.SqlActions);
                            postExecutionResult.EventParameters = getDataResult.EventParameters;
                        }
                        // Errors are collected even when the run did not execute. Each description
                        // gets a prefix of the form "<BusinessPartner label>: <partner> -
                        // <original description>", and the partner part comes from its ToString.
                        foreach (ExecutionError executionError in result.Errors)
                        {
                            executionError.Description = string.Format("{0}: {1} - {2}", SboTranslation.BusinessPartner,
                                                                       bpModel, executionError.Description);
                            executionErrors.Add(executionError);
                        }
                        diReportExecutionController.BatchIncrementCounter(1);
                    }

                    // Send emails and execute sql...
                    DiCreatedEmailController diCreatedEmailController = new DiCreatedEmailController();
                    diCreatedEmailController.Notify += Module.ShowNotificationFromExecution;

                    // Sends all collected emails and runs the collected SQL once, after every
                    // partner has been processed. The shared error list is passed in as well.
                    DiBatchExecutionHelper.SendEmailsAndExecuteSql(diCreatedEmailController,
                                                                   null,
                                                                   executionErrors,
                                                                   postExecutionResult,
                                                                   _eventForm.TypeEx,
                                                                   ExecutionSource.Window,
                                                                   postExecutionResult.EventParameters);

                    diReportExecutionController.BatchEnd();

                    // Job has finished!                
                    Notification.StatusbarSuccess(Translation.PrintingComplete);

                    // Errors do not stop the batch; after the success message they are shown
                    // together in one window.
                    if (executionErrors.Count > 0)
                    {
                        ExecutionErrorForm.OpenForm(executionErrors);
                    }
                }
                catch (Exception ex)
                {
                    Addon.ShowError(ex);
                }
                finally
                {
                    // Runs on success and on failure, so the window can always be closed and
                    // started again.
                    _eventForm.UserDatasources[_isCurrentlyExecutingUdsUid].ValueAsString = BoYesNoEnum.tNO.GetDescription();
                    _eventForm.Buttons[_buttonOkUid].Enabled = true;
                    _eventForm.Buttons["2"].Enabled = true;
                }
            }
        }

        /// <summary>
        /// Menu entry point; opens the window with no partner preselected.
        /// </summary>
        private static void OpenForm()
        {
            OpenForm(null);
        }

        /// <summary>
        /// Loads or builds the form, then fills the combo boxes and resets the datasources to their
        /// defaults while the form is frozen. UnFreeze sits in the finally block, so the form is
        /// redrawn even if setup throws.
        /// </summary>
        public static void OpenForm(string bpCardCode)
        {
            B1Form eventForm = DesignForm();
            try
            {
                eventForm.Freeze();
                eventForm.EnableMenu("519", false);
                eventForm.EnableMenu("520", false);
                eventForm.EnableMenu("6657", false);

                B1ComboBox bpGroup = eventForm.ComboBoxes[Combobox.BpGroup];
                Dictionary<string, string> comboBoxValidValues = ValidValuesHelper.Common.BpCustomerGroups;
                // Puts an All entry with key -1 in front of the customer groups; LaunchReports
                // turns -1 back into a null group.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", SboTranslation.All),
                                                            ref comboBoxValidValues);
                bpGroup.SetValidValues(comboBoxValidValues);
                B1ComboBox action = eventForm.ComboBoxes[Combobox.Action];
                // Keys are ReportEvent values written as integer strings so LaunchReports can cast
                // the selection back. Only these four events can be chosen here.
                Dictionary<string, string> actionValues = new Dictionary<string, string>
                    {
                        {Convert.ToInt32(ReportEvent.EmailButton).ToString(), SboTranslation.Email},
                        {Convert.ToInt32(ReportEvent.PrintPreviewButton).ToString(), Translation.PrintPreview},
                        {Convert.ToInt32(ReportEvent.PrintButton).ToString(), SboTranslation.Print},
                        {Convert.ToInt32(ReportEvent.PdfButton).ToString(), Translation.SaveAsFile}
                    };
                action.SetValidValues(actionValues);
                // Preselects the base configuration's default action by its integer value.
                action.SelectByValue((int)BaseConfigurationController.GetBaseConfiguration().DefaultAccountBalanceAction);

                eventForm.UserDatasources[Userdatasource.BpGroup].ValueAsInteger = -1; // All bp groups...
                // These defaults mean no property filter: the ignore flag is yes, the property
                // list is empty, the mode is PropertiesAll and the summary reads Ignore.
                eventForm.UserDatasources[Userdatasource.PropertiesSummary].ValueAsString = SboTranslation.Ignore;
                eventForm.UserDatasources[Userdatasource.PropertiesAndOr].ValueAsString = PropertiesAll;
                eventForm.UserDatasources[Userdatasource.PropertiesIgnore].ValueAsString = BoYesNoEnum.tYES.GetDescription();
                eventForm.UserDatasources[Userdatasource.Properties].ValueAsString = string.Empty;
                eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString = BoYesNoEnum.tNO.GetDescription();

                // A card code sets both From and To to the same value, so the range is that one
                // partner; null or empty leaves From and To unset.
                if (!string.IsNullOrEmpty(bpCardCode))
                {
                    eventForm.UserDatasources[Userdatasource.From].ValueAsString = bpCardCode;
                    eventForm.UserDatasources[Userdatasource.To].ValueAsString = bpCardCode;
                }

                var crystalReportDefinitions = CrystalReportDefinitionController.GetCrystalReportDefinitions();

                // The to-date fields stay visible only if at least one Crystal report definition
                // has a parameter named $[BOY_AB_TODATE]. Hiding them also makes LaunchReports
                // skip the to-date check and pass null.
                var showToDate = crystalReportDefinitions.Any(crystalReportDefinition =>
                    crystalReportDefinition.Value.Parameters.Any(parameter => parameter.ParameterName == "$[BOY_AB_TODATE]")
                );

                if (!showToDate)
                {
                    eventForm.Items[StaticText.ToDate].Visible = false;
                    eventForm.Items[EditText.ToDate].Visible = false;
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Returns the saved definition for FormType when GetFromXml finds one. Otherwise it builds
        /// the form in code, saves it with SaveToXML and returns it, so the layout code runs only
        /// when no saved definition exists.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form xmlFile = B1Form.GetFromXml(FormType);
            if (xmlFile == null)
            {
                xmlFile = new B1Form(Translation.AccountBalance, FormType, BoFormBorderStyle.fbs_Fixed, 365, 220, false);

                // Both pickers list business partners limited by CommonConditions.BpOnlyCustomers.
                xmlFile.ChooseFromLists.Add(ChooseFromList.From, ((int)BoLinkedObject.lf_BusinessPartner).ToString(), false, CommonConditions.BpOnlyCustomers);
                xmlFile.ChooseFromLists.Add(ChooseFromList.To, ((int)BoLinkedObject.lf_BusinessPartner).ToString(), false, CommonConditions.BpOnlyCustomers);
                // Sizes bound what each field can hold; From and To take up to 15 characters, and
                // each yes/no flag takes one.
                xmlFile.UserDatasources.Add(Userdatasource.BpGroup, BoDataType.dt_LONG_NUMBER, 11);
                xmlFile.UserDatasources.Add(Userdatasource.DisplayBpWithZeroBalance, BoDataType.dt_SHORT_TEXT, 1);
                xmlFile.UserDatasources.Add(Userdatasource.From, BoDataType.dt_SHORT_TEXT, 15);
                xmlFile.UserDatasources.Add(Userdatasource.PropertiesSummary, BoDataType.dt_SHORT_TEXT, 254);
                xmlFile.UserDatasources.Add(Userdatasource.To, BoDataType.dt_SHORT_TEXT, 15);
                xmlFile.UserDatasources.Add(Userdatasource.Action, BoDataType.dt_LONG_NUMBER, 11);
                xmlFile.UserDatasources.Add(Userdatasource.Properties, BoDataType.dt_SHORT_TEXT, 64);
                xmlFile.UserDatasources.Add(Userdatasource.PropertiesAndOr, BoDataType.dt_SHORT_TEXT, 1);
                xmlFile.UserDatasources.Add(Userdatasource.PropertiesIgnore, BoDataType.dt_SHORT_TEXT, 1);
                xmlFile.UserDatasources.Add(Userdatasource.IsCurrentlyExecuting, BoDataType.dt_SHORT_TEXT, 1);
                xmlFile.UserDatasources.Add(Userdatasource.Preview, BoDataType.dt_SHORT_TEXT, 1);
                xmlFile.UserDatasources.Add(Userdatasource.ToDate, BoDataType.dt_DATE);

                B1StaticText accountCardCode = xmlFile.StaticTexts.Add(StaticText.BpCardCode, SboTranslation.BpCode, 50);
                B1StaticText bpGroup = xmlFile.StaticTexts.Add(StaticText.BpGroup, SboTranslation.Group, 50);
                B1StaticText from = xmlFile.StaticTexts.Add(StaticText.From, SboTranslation.From, 30);
                B1StaticText to = xmlFile.StaticTexts.Add(StaticText.To, SboTranslation.To, 30);
                B1StaticText action = xmlFile.StaticTexts.Add(StaticText.Action, Translation.Action, 50);
                B1StaticText toDate = xmlFile.StaticTexts.Add(StaticText.ToDate, Translation.ToDate, 50);

                B1EditText fromEditText = xmlFile.EditTexts.Add(EditText.From, SboTranslation.From, Userdatasource.From);
                fromEditText.SetChooseFromList(ChooseFromList.From, "CardCode");
                B1EditText toEditText = xmlFile.EditTexts.Add(EditText.To, SboTranslation.To, Userdatasource.To);
                toEditText.SetChooseFromList(ChooseFromList.To, "CardCode");
                B1EditText properties = xmlFile.EditTexts.Add(EditText.Properties, SboTranslation.Properties,
                                                              Userdatasource.PropertiesSummary, 220);
                properties.Enabled = false;
                B1EditText toDateEditText = xmlFile.EditTexts.Add(EditText.ToDate, Translation.ToDate, Userdatasource.ToDate, 220);

                B1ComboBox bpGroupComboBox = xmlFile.ComboBoxes.Add(Combobox.BpGroup, true, Userdatasource.BpGroup, 220);
                B1ComboBox actionComboBox = xmlFile.ComboBoxes.Add(Combobox.Action, true, Userdatasource.Action, 220);

                B1Button propertiesButton = xmlFile.Buttons.Add(Button.Properties, SboTranslation.Properties);
                xmlFile.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                xmlFile.Buttons.AddCancel();

                B1CheckBox displayBpWithZeroBalance = xmlFile.CheckBoxes.Add(CheckBox.DisplayBpWithZeroBalance, Translation.DisplayBusinessPartnerWithZeroBalance, Userdatasource.DisplayBpWithZeroBalance, 300);
                B1CheckBox preview = xmlFile.CheckBoxes.Add(CheckBox.Preview, Translation.PreviewBeforeExecution, Userdatasource.Preview, 300);

                // The layout is relative: the first label goes at 5,5, and each later item is
                // placed right of or below an item placed before it, so the order of these calls
                // matters.
                accountCardCode.Move(5, 5);
                from.PlaceRightTo(accountCardCode);
                fromEditText.PlaceRightTo(from);
                to.PlaceRightTo(fromEditText);
                toEditText.PlaceRightTo(to);

                bpGroup.PlaceBelow(accountCardCode, 5);
                bpGroupComboBox.PlaceBelow(fromEditText, 5);
                propertiesButton.PlaceBelow(bpGroup, 3);
                properties.PlaceBelow(bpGroupComboBox, 5);

                action.PlaceBelow(propertiesButton, 12);
                actionComboBox.PlaceBelow(properties, 15);

                toDate.PlaceBelow(action, 8);
                toDateEditText.PlaceBelow(actionComboBox, 8);

                // The check boxes are stacked above the OK button, with preview on top.
                displayBpWithZeroBalance.PlaceAboveEx(Button.Ok, 5);
                preview.PlaceAboveEx(displayBpWithZeroBalance);

                xmlFile.AddSupportForHebrewLanguage();

                xmlFile.SaveToXML();
            }
            return xmlFile;
        }

        /// <summary>
        /// Stores the property filter from the properties dialog in the parent form, rebuilds the
        /// summary text shown in the disabled properties field, and then selects the parent. Any
        /// exception ends in a message box with the exception message added.
        /// </summary>
        public static void SetPropertiesData(B1Form parent, string properties, int numOfCheckedProperties,
                                             string ignoreProperties, string andOr)
        {
            try
            {
                parent.UserDatasources[Userdatasource.Properties].ValueAsString = properties;
                parent.UserDatasources[Userdatasource.PropertiesIgnore].ValueAsString = ignoreProperties;
                parent.UserDatasources[Userdatasource.PropertiesAndOr].ValueAsString = andOr;

                string propertiesText = GetPropertiesSummeryText(numOfCheckedProperties, andOr, ignoreProperties);

                parent.UserDatasources[Userdatasource.PropertiesSummary].ValueAsString = propertiesText;
                parent.Select();
            }
            catch (Exception ex)
            {
                Notification.MessageBox(Translation.ErrorTheFormThatOpenedTheWindowHasBeenClosed + " (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// An ignore flag other than no gives IgnoreProperties; no with zero checked gives
        /// NoneOfTheProperties. Otherwise the text is the count, the Properties label and the
        /// operator: 3 checked with PropertiesAll gives "3 &lt;Properties&gt; ]AND[", and with any
        /// other mode "3 &lt;Properties&gt; ]OR[".
        /// </summary>
        private static string GetPropertiesSummeryText(int numOfCheckedProperties, string andOr, string ignoreProperties)
        {
            string propertiesText = Translation.IgnoreProperties;
            if (ignoreProperties == BoYesNoEnum.tNO.GetDescription())
            {
                propertiesText = Translation.NoneOfTheProperties;
                if (numOfCheckedProperties > 0)
                {
                    string logicalOperator = andOr == PropertiesAll ? "AND" :
                        "OR";
                    propertiesText = numOfCheckedProperties + " " + SboTranslation.Properties + " ]" + logicalOperator + "[";
                }
            }
            return propertiesText;
        }
    }
}
