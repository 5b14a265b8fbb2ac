/*
 * Extends the wizard form of type "60014" whenever a report configuration exists for it. On load
 * it adds an option button and an action combo box to the last pane, moves two existing option
 * buttons off-screen and swaps a matrix column for a status combo column. Item events keep those
 * hidden options in step with the added option and decide whether the chosen report action runs at
 * once or when the form unloads; the _catchClose field carries that decision between events. Menu
 * and right-click events run report actions, through DunningWizardController, for the card code of
 * the selected line in matrix "67".
 */
using System;
using System.Collections.Generic;
using B1Print.Control;
using B1Print.LRF;
using B1Print.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1Print.View
{
    public class DunningWizardForm : ModuleFormAdapter
    {
        /// <summary>
        /// This is the combo value meaning no action; HandleExecuteAction returns without doing
        /// anything while the Action datasource holds it.
        /// </summary>
        private const string DoNothing = "-1";

        /// <summary>
        /// The Sap* codes are wizard status values read through DunningWizardController. The
        /// Elderix* codes are what SetupMatrixStatus writes into the status column in place of some
        /// of those statuses.
        /// </summary>
        private const string SapSavedParameters = "S";
        private const string SapRecommended = "R";
        private const string SapPartiallyExecuted = "T";
        private const string ElderixPartiallyExecuted = "BOY_OT";
        private const string ElderixExecuted = "BOY_OE";
        private const string SapExecutedAndPrinted = "E";

        /// <summary>
        /// These private structs only group the item, column and datasource IDs used on this form.
        /// </summary>
        private struct Button
        {
            public const string NextButton = "80";
        }

        private struct Combobox
        {
            public const string Action = "BOY_1";
        }

        private struct Matrix
        {
            public struct Columns
            {
                public const string DunningStatus = "BOY_5";
            }
        }

        /// <summary>
        /// The first four IDs name items that already exist on the wizard form; ExecuteAndDoAction
        /// is added by DesignForm.
        /// </summary>
        private struct OptionBtns
        {
            public const string ExecuteOnlyPrintLaterAndExit = "230000096";
            public const string PrintDunningLettersAndExit = "77";
            public const string SaveRecommendationReportAsDraft = "76";
            public const string SaveSelectionParaterAndExit = "75";
            public const string ExecuteAndDoAction = "BOY_3";
        }

        /// <summary>
        /// DesignForm creates these user datasources. Action holds the chosen ReportEvent number as
        /// text, or DoNothing. RecommendedServiceInvoicesShown is set when Next is pressed on pane
        /// 6 and is read by HasFinalStep.
        /// </summary>
        private struct Userdatasource
        {
            public const string Action = "BOY_2";
            public const string ExecuteAndDoAction = "BOY_4";
            public const string DunningStatus = "BOY_6";
            public const string RecommendedServiceInvoicesShown = "BOY_7";
        }

        /// <summary>
        /// When true, the report action must run when the form unloads rather than immediately.
        /// ShouldRunNowOrWaitForClose sets it; DesignForm, the unload branch and the immediate-run
        /// path clear it.
        /// </summary>
        private bool _catchClose;

        public DunningWizardForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Base handling runs first. The branches form one else-if chain, so at most one of them
        /// runs per event, and their order decides which one wins.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            var typeEx = pVal.FormTypeEx;

            if (ReportConfigurationController.HasConfiguration(typeEx))
            {
                if (typeEx == "60014")
                {
                    // Load builds the extra controls and datasources; every later branch reads
                    // them.
                    if (pVal.IsFormLoading())
                    {
                        DesignForm(eventForm);
                    }
                    else if (pVal.IsItemPressed(OptionBtns.ExecuteAndDoAction, EventState.After))
                    {
                        // Selecting the added option also selects one of the hidden existing
                        // options, so the wizard's own finish step does the matching work: it
                        // prints the letters when the wizard is already executed, and otherwise
                        // only executes.
                        if (AllreadyExecuted(eventForm))
                        {
                            eventForm.OptionBtns[OptionBtns.PrintDunningLettersAndExit].Selected = true;
                        }
                        else
                        {
                            eventForm.OptionBtns[OptionBtns.ExecuteOnlyPrintLaterAndExit].Selected = true;
                        }
                    }
                    else if (pVal.IsItemPressed(OptionBtns.SaveRecommendationReportAsDraft))
                    {
                        // Choosing a competing option clears the added option's bound value, so
                        // the added option no longer reads as selected.
                        eventForm.UserDatasources[Userdatasource.ExecuteAndDoAction].ValueAsBoolean = false;
                    }
                    else if (pVal.IsItemPressed(OptionBtns.SaveSelectionParaterAndExit))
                    {
                        eventForm.UserDatasources[Userdatasource.ExecuteAndDoAction].ValueAsBoolean = false;
                    }
                    else if (pVal.IsItemPressed("12", EventState.Before) &&
                             !HasFinalStep(eventForm))
                    {
                        // Item 12 reaches here only when HasFinalStep is false. Item 1320000158
                        // below takes the same path without that condition.
                        ShouldRunNowOrWaitForClose(pVal, eventForm);
                    }
                    else if (pVal.IsItemPressed("1320000158", EventState.Before))
                    {
                        ShouldRunNowOrWaitForClose(pVal, eventForm);
                    }
                    else if (pVal.EventType == BoEventTypes.et_FORM_UNLOAD && _catchClose)
                    {
                        _catchClose = false; // The unload after-event hands over the active form, not the wizard
                        // Runs the action deferred by ShouldRunNowOrWaitForClose. The flag is
                        // reset first so that a second unload does not run it again.
                        HandleExecuteAction(eventForm);
                    }
                    else if (pVal.IsItemPressed(Button.NextButton, EventState.After) &&
                             eventForm.PaneLevel == 6)
                    {
                        // Leaving pane 6 sets the option defaults and records that this step was
                        // shown, which HasFinalStep depends on.
                        SetupOptionBtns(eventForm);
                        eventForm.UserDatasources[Userdatasource.RecommendedServiceInvoicesShown].ValueAsBoolean = true;
                    }
                    else if (pVal.IsItemPressed(Button.NextButton, EventState.After) &&
                             eventForm.PaneLevel == 7 && SboVersion.IsDunningWizardAutomaticPostingSupported())
                    {
                        // With automatic posting supported, DesignForm puts the added controls on
                        // pane 7, so the defaults are also set when leaving that pane.
                        SetupOptionBtns(eventForm);
                    }
                    else if (pVal.IsItemPressed(Button.NextButton, EventState.After) &&
                             eventForm.PaneLevel == 1)
                    {
                        // Next on pane 1, or item 13 on pane 1, refreshes the status column of
                        // matrix 10.
                        SetupMatrixStatus(eventForm);
                    }
                    else if (pVal.IsItemPressed("13", EventState.After) &&
                             eventForm.PaneLevel == 1)
                    {
                        SetupMatrixStatus(eventForm);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless the added option is selected. For an already executed wizard the
        /// action runs now, the pressed item is cancelled and the form closes; otherwise the action
        /// waits for the unload event.
        /// </summary>
        private void ShouldRunNowOrWaitForClose(B1ItemEvent pVal, B1Form eventForm)
        {
            if (eventForm.OptionBtns[OptionBtns.ExecuteAndDoAction].Selected)
            {
                if (AllreadyExecuted(eventForm))
                {
                    HandleExecuteAction(eventForm);
                    // Stops the press from reaching the form. The Close that follows still raises
                    // unload, but by then _catchClose is false.
                    pVal.BubbleEvent = false;
                    _catchClose = false; // If we found something executed, then we dont want to actually run "internally in B1" twice
                    eventForm.Close();
                }
                else
                {
                    // The wizard runs its own step first; the et_FORM_UNLOAD branch of EventItem
                    // then calls HandleExecuteAction.
                    _catchClose = true;
                }
            }
        }

        /// <summary>
        /// Returns true only when the RecommendedServiceInvoicesShown flag is set, AllreadyExecuted
        /// reports true, and a separate status read for the same wizard id returns
        /// SapPartiallyExecuted; in every other case it returns false.
        /// </summary>
        private static bool HasFinalStep(B1Form eventForm)
        {
            var checkStatus = eventForm.UserDatasources[Userdatasource.RecommendedServiceInvoicesShown].ValueAsBoolean;

            var isCompletelyDone = false;
            var alreadyExecuted = AllreadyExecuted(eventForm);

            if (alreadyExecuted)
            {
                var wizardId = DunningWizardController.GetWizardId(eventForm);
                var status = DunningWizardController.GetStatusFromWizardByWizardId(wizardId);

                if (status == SapPartiallyExecuted)
                {
                    isCompletelyDone = true;
                }
            }

            if (checkStatus)
            {
                return isCompletelyDone;
            }

            return false;
        }

        /// <summary>
        /// Each clause reads the status anew. The result is true when the wizard id is non-zero and
        /// its status is SapExecutedAndPrinted, or when the status read for the id is "O"; the
        /// second clause does not check for id 0.
        /// </summary>
        private static bool AllreadyExecuted(B1Form eventForm)
        {
            var wizardId = DunningWizardController.GetWizardId(eventForm);

            return (wizardId != 0 &&
                    DunningWizardController.GetStatusFromWizardByWizardId(wizardId) == SapExecutedAndPrinted) ||
                   DunningWizardController.GetStatusFromWizardByWizardId(wizardId) == "O";
        }

        /// <summary>
        /// Preselects a hidden existing option, as EventItem does, then enables the added option
        /// and the combo only when matrix 67 has rows. Freeze suspends redraw while several
        /// controls change.
        /// </summary>
        private static void SetupOptionBtns(B1Form eventForm)
        {
            eventForm.Freeze();

            if (AllreadyExecuted(eventForm))
            {
                eventForm.OptionBtns[OptionBtns.PrintDunningLettersAndExit].Selected = true;
            }
            else
            {
                eventForm.OptionBtns[OptionBtns.ExecuteOnlyPrintLaterAndExit].Selected = true;
            }

            // With zero rows in matrix 67 both added controls are disabled and keep whatever
            // selection they had.
            if (eventForm.Matrixes["67"].RowCount == 0)
            {
                eventForm.OptionBtns[OptionBtns.ExecuteAndDoAction].Enabled = false;
                eventForm.ComboBoxes[Combobox.Action].Enabled = false;
            }
            else
            {
                eventForm.OptionBtns[OptionBtns.ExecuteAndDoAction].Enabled = true;
                eventForm.ComboBoxes[Combobox.Action].Enabled = true;
                // With rows present, the added option also becomes selected through its bound
                // datasource.
                eventForm.OptionBtns[OptionBtns.ExecuteAndDoAction].SetDatasourceValue(true);
            }

            eventForm.UnFreeze();
        }

        /// <summary>
        /// Fills the added status column of matrix 10 row by row from the ODWZ datasource and the
        /// U_BOY_85_DSTATUS field.
        /// </summary>
        private static void SetupMatrixStatus(B1Form eventForm)
        {
            eventForm.Freeze();

            var dataSource = eventForm.DBDatasources["ODWZ"];
            var matrix = eventForm.Matrixes["10"];

            foreach (SBO.UI.FormItems.B1MatrixRow matrixRow in matrix.Rows)
            {
                // Loads this row into the bound datasources, so the two reads below return this
                // row's values.
                matrixRow.GetLineData();

                var status = dataSource.GetValueAsString("Status");
                var elderixStatus = dataSource.GetValueAsString("U_BOY_85_DSTATUS");

                // Example: status T gives BOY_OT, and R or S are written unchanged. Any other
                // status gives BOY_OE when the field is empty or "N"; otherwise it gives "BOY_" +
                // status + field, so status O with the field holding a ReportEvent number matches
                // a BOY_O entry added in DesignForm.
                switch (status) // Check if sap is telling us it is done or not.. 
                {
                    case SapPartiallyExecuted:
                        matrixRow.SetValue(Matrix.Columns.DunningStatus, ElderixPartiallyExecuted);

                        break;
                    case SapRecommended:
                    case SapSavedParameters:
                        matrixRow.SetValue(Matrix.Columns.DunningStatus, status);

                        break;
                    default:

                        if (string.IsNullOrEmpty(elderixStatus) || elderixStatus == "N")
                        {
                            matrixRow.SetValue(Matrix.Columns.DunningStatus, ElderixExecuted);
                        }
                        else
                        {
                            matrixRow.SetValue(Matrix.Columns.DunningStatus, "BOY_" + status + elderixStatus);
                        }

                        break;
                }
            }

            eventForm.UnFreeze();
        }

        /// <summary>
        /// Only before-action events on form 60014 with a configuration are handled. Fixed menu IDs
        /// map to ReportEvent values, and menu IDs made of a prefix plus a DocEntry run that
        /// specific configuration.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            if (ReportConfigurationController.HasConfiguration(eventForm.TypeEx) &&
                eventForm.TypeEx == "60014")
            {
                if (pVal.BeforeAction)
                {
                    // The four fixed menus run HandleMenuClick without an overriding
                    // configuration: 519 runs print preview, 7176 PDF and 6657 email.
                    switch (pVal.MenuUID)
                    {
                        case "520": // Print
                            HandleMenuClick(pVal, eventForm, ReportEvent.PrintButton);

                            break;
                        case "519":
                            HandleMenuClick(pVal, eventForm, ReportEvent.PrintPreviewButton);

                            break;
                        case "7176":
                            HandleMenuClick(pVal, eventForm, ReportEvent.PdfButton);

                            break;
                        case "6657":
                            HandleMenuClick(pVal, eventForm, ReportEvent.EmailButton);

                            break;
                    }

                    // None of the fixed IDs above starts with these prefixes, so each menu event
                    // is handled at most once across the switch and this chain.
                    if (pVal.MenuUID.StartsWith("BOY_85_REPPREVIEW_"))
                    {
                        RightClickReactToEvent(pVal, eventForm, "BOY_85_REPPREVIEW_",
                            ReportEvent.PrintPreviewButton);
                    }
                    else if (pVal.MenuUID.StartsWith("BOY_85_REPPRINT_"))
                    {
                        RightClickReactToEvent(pVal, eventForm, "BOY_85_REPPRINT_",
                            ReportEvent.PrintButton);
                    }
                    else if (pVal.MenuUID.StartsWith("BOY_85_REPEMAIL_"))
                    {
                        RightClickReactToEvent(pVal, eventForm, "BOY_85_REPEMAIL_",
                            ReportEvent.EmailButton);
                    }
                    else if (pVal.MenuUID.StartsWith("BOY_85_REPPDF_"))
                    {
                        RightClickReactToEvent(pVal, eventForm, "BOY_85_REPPDF_",
                            ReportEvent.PdfButton);
                    }
                }
            }
        }

        private static void RightClickReactToEvent(B1MenuEvent pVal, B1Form eventForm, string prefix,
            ReportEvent reportEvent)
        {
            // Example: "BOY_85_REPPDF_12" with the prefix "BOY_85_REPPDF_" yields DocEntry 12. The
            // remainder must be decimal integer text, because Convert.ToInt32 throws on anything
            // else.
            var docEntry = Convert.ToInt32(pVal.MenuUID.Replace(prefix, string.Empty));

            // A DocEntry of 0, or one with no configuration, leaves the menu event bubbling with
            // no action taken.
            if (docEntry != 0)
            {
                var configuration = ReportConfigurationController.GetConfigurations().GetByDocEntry(docEntry);

                if (configuration != null)
                {
                    HandleMenuClick(pVal, eventForm, reportEvent, configuration);
                }
            }
        }

        /// <summary>
        /// Applies only to matrix 67. Before the menu opens, items are added when the selected line
        /// resolves to a card code; after it, the BOY_85_RC_HEADER item is removed.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            if (ReportConfigurationController.HasConfiguration(eventForm.TypeEx) &&
                eventForm.TypeEx == "60014" &&
                pVal.ItemUid == "67")
            {
                if (pVal.BeforeAction)
                {
                    var cardCode = GetCardCodeFromMatrixSelectedLine(eventForm);

                    if (!string.IsNullOrEmpty(cardCode))
                    {
                        Module.AddRightClickMenuItems(eventForm);
                    }
                }
                else
                {
                    B1MenuItem.RemoveMenuItem("BOY_85_RC_HEADER");
                }
            }
        }

        /// <summary>
        /// The variable status holds the wizard id. A zero id, or a wizard whose status is
        /// SapSavedParameters, only shows a status bar warning and lets the menu event bubble.
        /// Otherwise the lines for this card code go to ExecuteAction and the menu event is
        /// cancelled. Without a card code nothing happens.
        /// </summary>
        private static void HandleMenuClick(B1MenuEvent pVal, B1Form eventForm, ReportEvent eReportEvent, ReportConfiguration overriddenConfigurationToUse = null)
        {
            var cardCode = GetCardCodeFromMatrixSelectedLine(eventForm);

            if (!string.IsNullOrEmpty(cardCode))
            {
                var status = DunningWizardController.GetWizardId(eventForm);

                if (status != 0 && DunningWizardController.GetStatusFromWizardByWizardId(status) != SapSavedParameters)
                {
                    var dunningWizardLines = DunningWizardController.GetDunningWizardLines(status, cardCode);

                    var result = DunningWizardController.ExecuteAction(eventForm, dunningWizardLines, eReportEvent, overriddenConfigurationToUse);

                    // Any errors are listed in ExecutionErrorForm; a null result is skipped.
                    if (result != null && result.Errors.Count > 0)
                    {
                        ExecutionErrorForm.OpenForm(result.Errors);
                    }

                    pVal.BubbleEvent = false;
                }
                else
                {
                    Notification.StatusbarWarning(Translation.B1PrintDeliveryCannotHandleDunningWizardsThatAreNotExecutedYet);
                }
            }
        }

        /// <summary>
        /// Walks up from the first selected row toward row 1 until column 18 yields a non-empty
        /// value. Example: with the selection on row 5, rows 5 and 4 empty and row 3 filled, row
        /// 3's value is returned. Returns null when nothing is selected or no row up to 1 has a
        /// value.
        /// </summary>
        private static string GetCardCodeFromMatrixSelectedLine(B1Form eventForm)
        {
            var matrix = eventForm.Matrixes["67"];

            var selectedRow = matrix.GetNextSelectedRow();
            string cardCode = null;

            if (selectedRow != -1)
            {
                var c = matrix.Columns["18"];

                for (; selectedRow >= 1 && string.IsNullOrEmpty(cardCode); selectedRow--)
                {
                    // Loads the row into the datasource behind column 18 before reading it.
                    matrix.GetLineData(selectedRow);
                    cardCode = c.GetDataSourceValueAsString();
                }
            }

            return cardCode;
        }

        /// <summary>
        /// Runs the batch action for the whole wizard unless the combo holds DoNothing or the
        /// status is SapPartiallyExecuted. The lines are fetched with an empty card code, unlike
        /// HandleMenuClick, which passes one.
        /// </summary>
        private static void HandleExecuteAction(B1Form eventForm)
        {
            if (eventForm.UserDatasources[Userdatasource.Action].ValueAsString != DoNothing)
            {
                var status = DunningWizardController.GetWizardId(eventForm);
                var sapStatus = DunningWizardController.GetStatusFromWizardByWizardId(status);

                if (sapStatus != SapPartiallyExecuted)
                {
                    // The counter is incremented before the batch starts, so a batch that fails is
                    // still counted.
                    Module.Feedback.DunningWizardRuns++;

                    var lines = DunningWizardController.GetDunningWizardLines(status, string.Empty);
                    // The Action value is the key of the selected combo entry, which is a
                    // ReportEvent number stored as text.
                    var reportEvent =
                        (ReportEvent)Convert.ToInt32(eventForm.UserDatasources[Userdatasource.Action].ValueAsString);

                    DunningWizardController.ExecuteBatchAction(eventForm, status, lines, reportEvent);
                }
            }
        }

        /// <summary>
        /// Runs on form load. The try/finally keeps UnFreeze running even when one of the steps
        /// throws.
        /// </summary>
        private void DesignForm(B1Form eventForm)
        {
            try
            {
                _catchClose = false;
                eventForm.Freeze();

                eventForm.UserDatasources.Add(
                    Userdatasource.Action, BoDataType.dt_LONG_NUMBER, 11);

                eventForm.UserDatasources.Add(
                    Userdatasource.ExecuteAndDoAction, BoDataType.dt_SHORT_TEXT, 1);

                eventForm.UserDatasources.Add(
                    Userdatasource.DunningStatus, BoDataType.dt_SHORT_TEXT, 11);

                eventForm.UserDatasources.Add(
                    Userdatasource.RecommendedServiceInvoicesShown, BoDataType.dt_SHORT_TEXT, 1);

                // Hide them
                eventForm.OptionBtns[OptionBtns.ExecuteOnlyPrintLaterAndExit].Move(-1000, -1000);
                // The buttons are moved off-screen instead of removed, because SetupOptionBtns and
                // EventItem still select them to drive the wizard's own finish.
                eventForm.OptionBtns[OptionBtns.PrintDunningLettersAndExit].Move(-1000, -1000);

                // The added controls go on pane 6, or on pane 7 when automatic posting is
                // supported, matching the Next-button branches in EventItem.
                var pane = 6;

                if (SboVersion.IsDunningWizardAutomaticPostingSupported())
                {
                    pane = 7;
                }

                // Design our own                    
                var optionBtn = eventForm.OptionBtns.AddToPane(pane, OptionBtns.ExecuteAndDoAction, Translation.Execute_and, Userdatasource.ExecuteAndDoAction, string.Empty);
                var comboBox = eventForm.ComboBoxes.AddToPane(pane, Combobox.Action, true, Userdatasource.Action, 220);
                // The keys are ReportEvent numbers as text, plus DoNothing; HandleExecuteAction
                // converts the selected key back to a ReportEvent.
                var actionValues = new Dictionary<string, string>
                {
                    { DoNothing, Translation.DoNothing },
                    { ((int)ReportEvent.EmailButton).ToString(), SboTranslation.Email },
                    { ((int)ReportEvent.PrintPreviewButton).ToString(), Translation.PrintPreview },
                    { ((int)ReportEvent.PrintButton).ToString(), SboTranslation.Print },
                    { ((int)ReportEvent.PdfButton).ToString(), Translation.SaveAsFile }
                };
                comboBox.SetValidValues(actionValues);
                // The initial selection comes from DefaultDunningWizardyAction in the base
                // configuration.
                comboBox.SelectByValue((int)BaseConfigurationController.GetBaseConfiguration().DefaultDunningWizardyAction);

                optionBtn.PlaceBelow(eventForm.Items[OptionBtns.SaveRecommendationReportAsDraft]);
                comboBox.PlaceRightTo(optionBtn);

                var matrix = eventForm.Matrixes["10"];

                // Column 4 is hidden, and the added status column bound to the DunningStatus
                // datasource shows the values SetupMatrixStatus writes.
                var c4 = matrix.Columns["4"];
                c4.Visible = false;

                var column = matrix.Columns.AddComboBox(Matrix.Columns.DunningStatus, Translation.Status, 300, false, true, Userdatasource.DunningStatus);
                // Includes every code SetupMatrixStatus writes directly (R, S, BOY_OT, BOY_OE),
                // plus the composite BOY_O and BOY_E entries it builds from the wizard status and
                // the stored ReportEvent number.
                var uoms = new Dictionary<string, string>
                {
                    { SapSavedParameters, Translation.SavedParameters },
                    { SapRecommended, Translation.RecommendedWizard },
                    { SapExecutedAndPrinted, Translation.ExecutedAndPrintedWizard },
                    { ElderixExecuted, Translation.Executed },
                    { ElderixPartiallyExecuted, Translation.PartiallyExecuted },
                    { "BOY_O" +((int)ReportEvent.EmailButton), Translation.ExecutedAndEmailed },
                    { "BOY_O" +((int)ReportEvent.PrintPreviewButton), Translation.ExecutedAndPrintPreviewed },
                    { "BOY_O" +((int)ReportEvent.PrintButton), Translation.ExecutedAndPrinted },
                    { "BOY_O" +((int)ReportEvent.PdfButton), Translation.ExecutedAndSaved },
                    { "BOY_E" +((int)ReportEvent.EmailButton), Translation.ExecutedAndEmailed },
                    { "BOY_E" +((int)ReportEvent.PrintPreviewButton), Translation.ExecutedAndPrintPreviewed },
                    { "BOY_E" +((int)ReportEvent.PrintButton), Translation.ExecutedAndPrinted },
                    { "BOY_E" +((int)ReportEvent.PdfButton), Translation.ExecutedAndSaved }
                };
                column.SetValidValues(uoms);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }
    }
}
