/*
 * A modal form for picking a saved batch configuration and running it. The menu entry opens the
 * form; OpenForm builds it from cached XML or designs it, then fills the combobox with the batch
 * configurations. Pressing OK looks up the batch, then its universal function. A file importer is
 * run by Runner on a separate thread, a file exporter opens a selection form, and anything else is
 * reported as not runnable. Runner turns the importer's results into status entries for the result
 * form.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Elderix.Utilities.FileHandler.Model;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.FileImporter;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using BoDataType = SAPbouiCOM.BoDataType;
using BoEventTypes = SAPbouiCOM.BoEventTypes;
using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;
using BoLinkedObject = SAPbouiCOM.BoLinkedObject;

namespace UniversalFunctions.View
{
    class BatchRunForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used both as the key for the saved form design and to keep this form's item events apart
        /// from other forms.
        /// </summary>
        public const string FormType = "BOY_41_BATCCRFROM";
        
        public BatchRunForm(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler sees every item event; the checks below only act for this form
            // type.
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx != FormType) return;

            if (pVal.IsItemPressed(Button.Ok))
            {
                string batchConfiguration = eventForm.UserDatasources[UserdataSources.UFBacthConfiguration].ValueAsString;

                // With nothing selected, BubbleEvent is set to false, so the block below is
                // skipped and the OK press is cancelled.
                if (string.IsNullOrEmpty(batchConfiguration))
                {
                    pVal.BubbleEvent = false;
                    Notification.StatusbarError(Translation.PleaseSelectAConfigurationToRun);
                }

                if (pVal.BubbleEvent)
                {
                    var configurationToRun = UniversalFunctionBatchController.GetConfiguration(batchConfiguration);
                    var universalFunctionToRun = UniversalFunctionController.GetConfiguration(configurationToRun.UniversalFunction);

                    // The function field is compared with pane-level strings to pick the runner:
                    // importer, exporter, or neither.
                    if (universalFunctionToRun.Function == Module.GetPaneLevelAsString(Module.PaneLevelFileImporter))
                    {
                        var runner = new Runner(configurationToRun);
                        // The thread is started and not awaited, so the OK handling returns at
                        // once. Errors inside Run are caught there and shown on the result form.
                        Thread runnerThread = new Thread(runner.Run);
                        runnerThread.Start();
                    }
                    else if (universalFunctionToRun.Function == Module.GetPaneLevelAsString(Module.PaneLevelFileExporter))
                    {
                        BatchRunSelectionForm.OpenForm(configurationToRun);
                    }
                    else
                    {
                        Notification.StatusbarError(string.Format(Translation.CouldNotRunTheConfiguration, configurationToRun.Code));
                    }
                }
            }
            else if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && !pVal.BeforeAction && pVal.ItemUID.StartsWith(LinkedButton.UFBatchConfiguration))
            {
                string comboboxUid = eventForm.LinkedButtons[pVal.ItemUID].InnerItem.LinkTo;
                string valueSelected = eventForm.ComboBoxes[comboboxUid].GetDataSourceValueAsString();
                BatchConfigurationForm.OpenForm(valueSelected);
            }

        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "BOY_41_UFBRUNNER":
                    // Opens only on the before-action pass, so one menu click opens the form once.
                    if (pVal.BeforeAction)
                        OpenForm();
                    break;
            }
        }

        public static void OpenForm()
        {
            // The combobox's valid values are reloaded on each open, so batches added since the
            // design was saved still appear.
            var form = DesignForm();
            try
            {
                form.Freeze();
                var combobox = form.ComboBoxes[Combobox.UFBatchConfiguration];
                combobox.ExpandType = BoExpandType.et_ValueDescription;
                combobox.SetValidValues(UniversalFunctionBatchController.GetAsValidValuesShouldShowInForm());
            }
            finally
            {
                // UnFreeze sits in finally so the form is unfrozen even when loading the valid
                // values throws.
                form.UnFreeze();
            }
            
        }

        private static B1Form DesignForm()
        {
            // A design saved earlier is reused. Only when none is found is the form built item by
            // item and saved for the next open.
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.UniversalFunctionBatchRunner, FormType, BoFormBorderStyle.fbs_Modal, 300, 80);
                // The user datasource is created before the combobox that binds to it. OK later
                // reads the selection from it.
                form.UserDatasources.Add(UserdataSources.UFBacthConfiguration, BoDataType.dt_SHORT_TEXT, 100);
                B1StaticText staticTextUFConfiguration = form.StaticTexts.Add(StaticText.UFBacthConfiguration, Translation.ConfigurationToRun, 130);
                B1ComboBox comboboxUFConfiguration = form.ComboBoxes.Add(Combobox.UFBatchConfiguration, true, UserdataSources.UFBacthConfiguration, 130);
                staticTextUFConfiguration.Move(5, 5);
                comboboxUFConfiguration.PlaceRightTo(staticTextUFConfiguration);
                B1LinkedButton comboboxUFBatchConfigLB = form.LinkedButtons.Add(LinkedButton.UFBatchConfiguration, Combobox.UFBatchConfiguration, BoLinkedObject.lf_None);
                comboboxUFConfiguration.LinkToLinkButton(comboboxUFBatchConfigLB);
                form.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                form.Buttons.AddCancel();
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }
            return form;
        }
        
        /// <summary>
        /// The nested structs only hold the item and datasource uids shared by the design code and
        /// the event handlers.
        /// </summary>
        struct StaticText
        {
            public const string UFBacthConfiguration = "BOY_S1";
        }
        
        struct Combobox
        {
            public const string UFBatchConfiguration = "BOY_CB1";
        }

        struct LinkedButton
        {
            public const string UFBatchConfiguration = "BOY_LB1";
        }

        struct Button
        {
            public const string Ok = "BOY_B1";
        }

        struct UserdataSources
        {
            public const string UFBacthConfiguration = "BOY_U1";
        }

        private class Runner
        {
            private readonly UniversalFunctionBatch _configurationToRun;

            public Runner(UniversalFunctionBatch configurationToRun)
            {
                _configurationToRun = configurationToRun;
            }

            /// <summary>
            /// Runs on the worker thread started from OK. Each importer result becomes a status
            /// entry: Success is a pass, while SourceNotFound and Fail are failures. Other statuses
            /// add no entry.
            /// </summary>
            public void Run()
            {
                try
                {
                    Notification.StatusbarWarning(Translation.Running);

                    var function = new Function();
                    var handlingResult = function.ActivateFunctionServer(_configurationToRun.UniversalFunction, _configurationToRun.LoggingEnabled);
                    var resultEntries = handlingResult.FileHandlerResultCollection;
                    List<UniversalFunctionGenerationStatus> statusMessages = new List<UniversalFunctionGenerationStatus>();

                    foreach (FileHandlerResultEntry fileHandlerResultEntry in resultEntries)
                    {
                        switch (fileHandlerResultEntry.FileHandlerResultStatus)
                        {
                            case FileHandlerResultStatus.Success:
                                statusMessages.Add(new UniversalFunctionGenerationStatus(fileHandlerResultEntry.TargetKey, true, fileHandlerResultEntry.ToString()));
                                break;
                            case FileHandlerResultStatus.SourceNotFound:
                            case FileHandlerResultStatus.Fail:
                                statusMessages.Add(new UniversalFunctionGenerationStatus(fileHandlerResultEntry.TargetKey, false, fileHandlerResultEntry.ToString()));
                                break;
                        }
                    }

                    // With no entries, an empty warning is sent to the status bar instead of
                    // opening the result form.
                    if (statusMessages.Count > 0)
                        BatchRunnerResultForm.OpenForm(statusMessages);
                    else
                        Notification.StatusbarWarning(string.Empty);
                }
                catch (Exception ex)
                {
                    // Any exception becomes a single failed entry with an empty key, so the result
                    // form still opens.
                    var universalFunctionGenerationStatus = new List<UniversalFunctionGenerationStatus> {new UniversalFunctionGenerationStatus(string.Empty,false, "Error in run: " + ex)};
                    BatchRunnerResultForm.OpenForm(universalFunctionGenerationStatus);
                }
            }
        }
    }
}
