/*
 * Adds batch printing to forms of type "191", the form that lists documents in matrix "3". On load
 * it adds Select All and Select None buttons and a one-character user datasource that holds "N" or
 * "Y". Pressing item "1", or menus "519", "520", "7176" and "6657", collects the selected rows
 * into printing data. When configurations exist, those rows are handed to WorkerClass.Generer on a
 * new thread. While the flag is "Y", another batch cannot start and a visible form cannot be
 * closed. The worker resets the flag to "N" in its finally block, whether the run succeeds or
 * fails.
 */
namespace B1Print.View
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using global::B1Print.Control;
    using global::B1Print.Control.DI;
    using global::B1Print.LRF;
    using global::B1Print.Model;
    using SAPbouiCOM;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.QuariFen.Model;
    using SBO.Businesslogic;
    using SBO.ID;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    public class DocumentPrintingResultForm : ModuleFormAdapter
    {
        public DocumentPrintingResultForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// The base handler runs first. Everything else reacts only to form type "191". Only one
        /// branch runs for each event, in the order of the else-if chain.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == "191")
            {
                if (pVal.IsFormLoading())
                {
                    DesignForm(eventForm);
                }
                else if (pVal.IsItemPressed("1", EventState.Before))
                {
                    string isExecuting = eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString;

                    if (isExecuting == "Y")
                    {
                        Notification.MessageBox(Translation.YouCannotStartAnotherBatchWhilePreviousIsRunning);
                        pVal.BubbleEvent = false;
                    }
                    else
                    {
                        // ExecuteDocumentPrinting returns false once it has started a batch, which
                        // stops the standard handling of item "1". It returns true when no
                        // configuration exists for this form type and event, so the standard
                        // behaviour goes ahead.
                        pVal.BubbleEvent = ExecuteDocumentPrinting(eventForm, ReportEvent.DocumentPrinting);
                    }
                }
                else if (pVal.IsItemPressed(Button.SelectAll))
                {
                    ToggleSelection(eventForm, true);
                }
                else if (pVal.IsItemPressed(Button.SelectNone))
                {
                    ToggleSelection(eventForm, false);
                }
                else if ((pVal.EventType == BoEventTypes.et_FORM_CLOSE) && pVal.BeforeAction)
                {
                    // The running-batch check is made only for a visible form. A form that is not
                    // visible closes without looking at the flag.
                    if (eventForm.Visible)
                    {
                        string isExecuting = eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString;

                        if (isExecuting == "Y")
                        {
                            Notification.MessageBox(Translation.YouCannotCloseThisWindowWhileExecutingBatchRun);
                            pVal.BubbleEvent = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the two selection buttons and the executing flag. The flag starts at "N", so the
        /// "Y" checks pass until a batch runs. For Hebrew the buttons are placed to the left of
        /// item "2" instead of the right, and the second button is linked to the first in both
        /// layouts.
        /// </summary>
        private static void DesignForm(B1Form eventForm)
        {
            var bt1 = eventForm.Buttons.Add(Button.SelectAll, SboTranslation.SelectAll);

            var bt2 = eventForm.Buttons.Add(Button.SelectNone, SboTranslation.SelectNone);
            eventForm.UserDatasources.Add(Userdatasource.IsCurrentlyExecuting, BoDataType.dt_SHORT_TEXT, 1);
            eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString = "N";

            if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
            {
                bt1.PlaceRightTo("2", 5);
                bt2.PlaceRightTo(bt1, 5);
                bt2.LinkTo(bt1);
            }
            else
            {
                bt1.PlaceLeftTo("2", 5);
                bt2.PlaceLeftTo(bt1, 5);
                bt2.LinkTo(bt1);
            }
        }

        /// <summary>
        /// Maps the four menu ids to report events: "519" preview, "520" print, "7176" PDF and
        /// "6657" email. Any other menu id is left to the base handler.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "519":
                    HandleMenuClick(pVal, eventForm, ReportEvent.PrintPreviewButton);
                    break;

                case "520":
                    HandleMenuClick(pVal, eventForm, ReportEvent.PrintButton);
                    break;

                case "7176":
                    HandleMenuClick(pVal, eventForm, ReportEvent.PdfButton);
                    break;

                case "6657":
                    HandleMenuClick(pVal, eventForm, ReportEvent.EmailButton);
                    break;
            }
        }

        /// <summary>
        /// Acts only when the form is of type "191". It applies the same running-batch guard as
        /// item "1" before starting a batch for the given event.
        /// </summary>
        private static void HandleMenuClick(B1MenuEvent pVal, B1Form eventForm, ReportEvent eReportEvent)
        {
            if (eventForm.TypeEx == "191")
            {
                string isExecuting = eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString;

                if (isExecuting == "Y")
                {
                    Notification.MessageBox(Translation.YouCannotStartAnotherBatchWhilePreviousIsRunning);
                    pVal.BubbleEvent = false;
                }
                else
                {
                    pVal.BubbleEvent = ExecuteDocumentPrinting(eventForm, eReportEvent);
                }
            }
        }

        /// <summary>
        /// Clearing is done directly on matrix "3". Selecting is done with two simulated clicks on
        /// column "0": first on row 1, then on row VisualRowCount with modifier value 512.
        /// </summary>
        private static void ToggleSelection(B1Form eventForm, bool select)
        {
            B1Matrix matrix = eventForm.Matrixes["3"];

            if (select == false)
            {
                matrix.ClearSelections();
            }
            else
            {
                var cells = matrix.Columns["0"].Cells;
                cells.Item(1).Click(BoCellClickType.ct_Regular, 0);
                cells.Item(matrix.VisualRowCount).Click(BoCellClickType.ct_Regular, 512);
            }
        }

        /// <summary>
        /// The table is taken from the form's first DB datasource, and the form type is derived
        /// from it. If no configuration exists for that form type and event, no rows are read and
        /// true is returned. Otherwise, every selected row becomes one ExternalFormPrintingData,
        /// built from the BP code in column "4", the DocEntry in column "6" and the DocNum in
        /// column "1".
        /// </summary>
        public static bool ExecuteDocumentPrinting(B1Form eventForm, ReportEvent reportEvent)
        {
            List<ExternalFormPrintingData> selectedLines = new List<ExternalFormPrintingData>();
            B1Matrix matrix = eventForm.Matrixes["3"];
            int selectedRow = matrix.GetNextSelectedRow(BoOrderType.ot_RowOrder);
            string table = eventForm.DBDatasources[0].TableName;
            string formType = FormType.GetFromTable(table);

            if (ReportConfigurationController.HasConfigurations(formType, reportEvent))
            {
                // GetNextSelectedRow returns -1 when there are no more selected rows. With rows 2
                // and 5 selected, the calls return 2, then 5, then -1. If no row is selected, the
                // worker still starts, with an empty list.
                while (selectedRow != -1)
                {
                    string bpCode = matrix.Columns["4"].GetValueAsString(selectedRow);
                    int docEntry = matrix.Columns["6"].GetValueAsInteger(selectedRow);
                    int docNum = matrix.Columns["1"].GetValueAsInteger(selectedRow);
                    int? languageID = null;

                    // A language is looked up only when the company has multi-language support.
                    // Sales and purchase documents take it from the document itself, and other
                    // forms take it from the business partner. Without that support, languageID
                    // stays null.
                    if (B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport)
                    {
                        languageID = FormType.IsSalesOrPurchaseDocument(formType)
                                         ? LanguageController.GetLanguageFromDocument(table, docEntry)
                                         : LanguageController.GetLanguageFromBpCode(bpCode);
                    }

                    selectedLines.Add(new ExternalFormPrintingData(
                        ExternalPrintSource.DocumentPrinting,
                        table,
                        bpCode,
                        languageID,
                        new DocumentData(docEntry, docNum)));

                    selectedRow = matrix.GetNextSelectedRow(selectedRow, BoOrderType.ot_RowOrder);
                }

                WorkerClass workerClass = new WorkerClass(eventForm, selectedLines, reportEvent);
                // The batch runs off the UI thread; the executing flag is set here before the
                // thread starts, so a click that comes before the thread starts is blocked.
                eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString = "Y";
                System.Threading.Thread workerThread = new System.Threading.Thread(workerClass.Generer);
                workerThread.Start();

                // False is returned so the event that triggered the batch does not also run its
                // default action.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Carries the form, the collected lines and the report event from the UI thread to the
        /// worker thread.
        /// </summary>
        private class WorkerClass
        {
            private readonly B1Form _eventForm;
            private readonly List<ExternalFormPrintingData> _selectedLines;
            private readonly ReportEvent _reportEvent;

            public WorkerClass(B1Form eventForm, List<ExternalFormPrintingData> selectedLines, ReportEvent reportEvent)
            {
                _eventForm = eventForm;
                _selectedLines = selectedLines;
                _reportEvent = reportEvent;
            }

            /// <summary>
            /// Runs the whole batch on the worker thread. Errors are gathered across all lines,
            /// then shown once in the outer finally, together with any errors collected before an
            /// exception.
            /// </summary>
            public void Generer()
            {
                List<ExecutionError> errors = new List<ExecutionError>();

                try
                {
                    // The flag was already set to "Y" before the thread started. Setting it again
                    // here keeps it "Y" for the whole run.
                    _eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString = "Y";

                    DiReportExecutionController diReportExecutionController = new DiReportExecutionController();
                    diReportExecutionController.Notify += Module.ShowNotificationFromExecution;

                    try
                    {
                        diReportExecutionController.BatchBegin(_selectedLines.Count);

                        PostExecutionResult fullPostExecutionResult = new PostExecutionResult();
                        List<MarkAsPrinted> allIdsToMarkAsPrinted = new List<MarkAsPrinted>();

                        foreach (var selectedLine in _selectedLines)
                        {
                            PostExecutionResult postExecutionResult = new PostExecutionResult();
                            // Each line gets its own GUID. The same GUID goes into that line's
                            // MarkAsPrinted entry, which ties the marking to that run.
                            string batchId = Guid.NewGuid().ToString();
                            ExecutionResult executionResult = diReportExecutionController.ReactToEventBatchRun(_eventForm.TypeEx, _reportEvent, selectedLine, postExecutionResult, batchId, ExecutionSource.Window);

                            foreach (ExecutionError error in executionResult.Errors)
                            {
                                // Each error is prefixed with the document number. For DocNum 1042
                                // and description "X", the text becomes the translated word for
                                // Document, then ": 1042 - X".
                                error.Description = SboTranslation.Document + ": " + selectedLine.DocumentData.DocNum + " - " + error.Description;
                                errors.Add(error);
                            }

                            // Emails and SQL actions are merged only from lines that actually
                            // executed. EventParameters is overwritten each time, so the last
                            // executed line's parameters are the ones passed on.
                            if (executionResult.Executed)
                            {
                                fullPostExecutionResult.CreatedEmails.AddRange(postExecutionResult.CreatedEmails);
                                fullPostExecutionResult.SqlActions.AddRange(postExecutionResult.SqlActions);
                                fullPostExecutionResult.EventParameters = postExecutionResult.EventParameters;
                            }

                            if (executionResult.Executed && executionResult.MarkAsPrinted)
                            {
                                allIdsToMarkAsPrinted.Add(new MarkAsPrinted(selectedLine.DocumentData.DocEntry, selectedLine.Table, batchId));
                            }

                            // The progress counter advances for every line, whether it executed or
                            // not.
                            diReportExecutionController.BatchIncrementCounter(1);
                        }

                        DiCreatedEmailController diCreatedEmailController = new DiCreatedEmailController();
                        diCreatedEmailController.Notify += Module.ShowNotificationFromExecution;
                        // Emails are sent and SQL is run once, after all lines, using the merged
                        // results and the list of documents to mark as printed.
                        DiBatchExecutionHelper.SendEmailsAndExecuteSql(diCreatedEmailController, allIdsToMarkAsPrinted, errors, fullPostExecutionResult, _eventForm.TypeEx, ExecutionSource.Window, fullPostExecutionResult.EventParameters);

                        _eventForm.Matrixes["3"].ClearSelections();
                        Notification.StatusbarSuccess(Translation.PrintingComplete);
                    }
                    finally
                    {
                        // BatchEnd runs even when a line or the email step throws. The exception
                        // then reaches the outer catch.
                        diReportExecutionController.BatchEnd();
                    }
                }
                catch (Exception ex)
                {
                    Addon.ShowError(ex);
                }
                finally
                {
                    // The flag is reset here so a failed run does not leave the form locked
                    // against new batches and closing.
                    _eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString = "N";

                    if (errors.Count > 0)
                    {
                        ExecutionErrorForm.OpenForm(errors);
                    }
                }
            }
        }

        /// <summary>
        /// These are the item ids of the two buttons added in DesignForm.
        /// </summary>
        private struct Button
        {
            public const string SelectAll = "BOY_85_1";
            public const string SelectNone = "BOY_85_2";
        }

        /// <summary>
        /// This struct is public, unlike Button, so the flag id can be used outside this class.
        /// </summary>
        public struct Userdatasource
        {
            public const string IsCurrentlyExecuting = "BOY_85_3";
        }
    }
}
