/*
 * Decides which report configuration answers a form event and runs the configuration lines that
 * react to that event, and each runs its Crystal report action: show, print, save, email, SQL or a
 * list of these. Email and SQL actions are not carried out here; they are queued on the
 * PostExecutionResult, and ReactToNoneBatchRun sends the emails and then runs the SQL. A batch is
 * bracketed by BatchBegin and BatchEnd. Inside a batch, loaded reports are cached by definition
 * code, one printer choice is reused, and notifications carry a "count/total" prefix. Outside a
 * batch, reports are disposed after each line.
 */
namespace B1Print.Control.DI
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing.Printing;
    using System.IO;
    using System.Linq;

    using B1Print.LRF;
    using B1Print.Model;

    using Elderix.Crystal.Control;

    using CrystalDecisions.CrystalReports.Engine;

    using SBO.Businesslogic;
    using SBO.UI.Dialogs;

    using Elderix.Utilities;

    using B1Print.Control.Functions;

    #endregion

    /// <summary>
    /// The report exection controller.
    /// </summary>
    public class DiReportExecutionController
    {
        /// <summary>
        /// The cached reports.
        /// </summary>
        private Dictionary<string, Report> _cachedReports = new Dictionary<string, Report>();

        /// <summary>
        /// Set by BatchBegin and cleared by BatchEnd; it decides between caching reports and
        /// disposing them, between one printer prompt per batch and one per print, and whether
        /// notifications get the batch prefix.
        /// </summary>
        private bool _inBatchRun;

        /// <summary>
        /// One-based position in the batch shown in notifications; BatchBegin sets it to 1 and
        /// callers advance it through BatchIncrementCounter.
        /// </summary>
        private int _inBatchCount;

        /// <summary>
        /// Total shown in notifications; -1 turns the "count/total" prefix off.
        /// </summary>
        private int _inBatchTotalCount;

        /// <summary>
        /// Printer chosen in the dialog at the first dialog print of a batch, reused for every
        /// later dialog print until BatchBegin starts a new batch.
        /// </summary>
        private PrinterSettings _cachedBatchPrinterSettings;

        /// <summary>
        /// Once the user cancels the printer dialog, every later print fails at once without a new
        /// prompt, until BatchBegin, BatchEnd or a non-batch event resets it.
        /// </summary>
        private bool _printerselectionCancel;

        /// <summary>
        /// Delegate for the Notification.
        /// </summary>
        /// <param name="e">NotificationEventArgs.</param>
        public delegate void NotificationDelegate(NotificationEventArgs e);

        /// <summary>
        /// Delegate for the action event.
        /// </summary>
        /// <param name="e">ActionEventArgs.</param>
        public delegate void ActionDelegate(ActionEventArgs e);

        /// <summary>
        /// Raise this event when a notification should be shown.
        /// </summary>
        public event NotificationDelegate Notify;

        /// <summary>
        /// Occurs when action done.
        /// </summary>
        public event ActionDelegate ActionDone;

        /// <summary>
        /// The on action done.
        /// </summary>
        /// <param name="reportAction">
        /// The report action.
        /// </param>
        public void OnActionDone(ReportActionType reportAction)
        {
            if (ActionDone != null)
            {
                ActionDone(new ActionEventArgs(reportAction));
            }
        }

        /// <summary>
        /// Calling this again while a batch is already running resets the counter and total but
        /// keeps the report cache and the chosen printer.
        /// </summary>
        public void BatchBegin(int totalCount)
        {
            _printerselectionCancel = false;
            this._inBatchCount = 1;
            this._inBatchTotalCount = totalCount;
            if (this._inBatchRun == false)
            {
                _cachedReports = new Dictionary<string, Report>();
                this._inBatchRun = true;
                this._cachedBatchPrinterSettings = null;
            }
        }

        /// <summary>
        /// The increment can be any number; for example, a count of 3 with increment 2 shows as 5
        /// in the next notification.
        /// </summary>
        public void BatchIncrementCounter(int increment)
        {
            _inBatchCount += increment;
        }

        /// <summary>
        /// Does nothing outside a batch. The cached reports are handed to the helper to be emptied
        /// before the flag drops, and the Clear notification is sent after the flag drops, so it
        /// carries no batch prefix.
        /// </summary>
        public void BatchEnd()
        {
            if (this._inBatchRun == true)
            {
                _printerselectionCancel = false;
                ReportExecutionControllerHelper.EmptyReportCache(this._cachedReports);
                this._inBatchRun = false;
                CreateNotification(string.Empty, NotificationType.Clear);
            }
        }

        /// <summary>
        /// Unlike ReactToNoneBatchRun, neither overload sends the queued emails or runs the queued
        /// SQL; they stay on the caller's PostExecutionResult.
        /// </summary>
        public ExecutionResult ReactToEventBatchRun(string eventFormType, ReportEvent reportEvent, ExternalFormPrintingData externalFormPrintingData, PostExecutionResult postExecutionResult, string runGuid, ExecutionSource executionSource)
        {
            return this.ReactToEvent(eventFormType, reportEvent, externalFormPrintingData, null, postExecutionResult, runGuid, executionSource);
        }

        public ExecutionResult ReactToEventBatchRun(string eventFormType, ReportEvent reportEvent, ExternalFormPrintingData externalFormPrintingData, ReportConfiguration overriddenConfigurationToUse, PostExecutionResult postExecutionResult, string runGuid, ExecutionSource executionSource)
        {
            return this.ReactToEvent(eventFormType, reportEvent, externalFormPrintingData, overriddenConfigurationToUse, postExecutionResult, runGuid, executionSource);
        }

        /// <summary>
        /// Runs one event on its own: it executes the reports, then sends the queued emails, and
        /// runs the queued SQL actions only when no error came from either step.
        /// </summary>
        public ExecutionResult ReactToNoneBatchRun(string eventFormType, ReportEvent reportEvent, ExternalFormPrintingData externalFormPrintingData, ReportConfiguration overriddenConfigurationToUse, ExecutionSource executionSource)
        {
            PostExecutionResult postExecutionResult = new PostExecutionResult();
            // Built from the overridden configuration, which may be null; it is passed only to the
            // email sending below.
            EventParameters eventParameters = new EventParameters(overriddenConfigurationToUse, string.Empty);
            var executionResult = this.ReactToEvent(eventFormType, reportEvent, externalFormPrintingData, overriddenConfigurationToUse, postExecutionResult, System.Guid.NewGuid().ToString(), executionSource);

            // An event with no matching configuration, or one whose lines all failed, sends
            // nothing and runs no SQL.
            if (executionResult.Executed)
            {
                var de = new DiCreatedEmailController();
                de.Notify += Module.ShowNotificationFromExecution;
                executionResult.Errors.AddRange(de.SendEmails(postExecutionResult.CreatedEmails, eventFormType, executionSource, eventParameters).Select(executionError => executionError.Value));

                // One failed email or one failed report action is enough to skip all SQL actions
                // of the event.
                if (executionResult.Errors.Count == 0)
                {
                    foreach (SqlAction sqlAction in postExecutionResult.SqlActions)
                    {
                        executionResult.Errors.AddRange(SqlActionHelper.ExecuteSql(sqlAction));
                    }
                }
            }

            return executionResult;
        }

        /// <summary>
        /// Shared by all entry points. It returns a not-executed result with no errors when no
        /// configuration is found.
        /// </summary>
        private ExecutionResult ReactToEvent(string eventFormType, ReportEvent reportEvent, ExternalFormPrintingData externalFormPrintingData, ReportConfiguration overriddenConfigurationToUse, PostExecutionResult postExecutionResult, string runGuid, ExecutionSource executionSource)
        {
            var result = new ExecutionResult(false, new List<ExecutionError>(), null);

            // A cancelled printer dialog only carries over within a batch; each single event
            // starts with a fresh prompt.
            if (this._inBatchRun == false)
            {
                this._printerselectionCancel = false;
            }

            ReportConfiguration reportConfiguration;

            if (overriddenConfigurationToUse != null)
            {
                reportConfiguration = overriddenConfigurationToUse;
            }
            else
            {
                // An overridden configuration wins; otherwise the lookup by form type and business
                // partner below is used.
                reportConfiguration = GetReportConfigurationToUse(eventFormType, externalFormPrintingData);
            }

            if (reportConfiguration != null)
            {
                try
                {
                    EventParameters eventParameters = new EventParameters(reportConfiguration, string.Empty);
                    postExecutionResult.EventParameters = eventParameters;
                    result = Execute(eventFormType, reportEvent, externalFormPrintingData, postExecutionResult, runGuid, executionSource, eventParameters);


                    // Inside a batch the completion message is left out, so the caller can report
                    // progress with the prefix instead.
                    if ((result.Executed) && (this._inBatchRun == false))
                    {
                        CreateNotification(Translation.GenerationComplete, NotificationType.Success);
                    }
                }
                catch (Exception exception)
                {
                    // Only a missing Crystal runtime is swallowed, and the result then stays not
                    // executed; any other exception goes to the caller.
                    bool missingRuntime = MissingCrystalReportRuntimeController.ErrorIsRegardingMissingCrystalRuntime(executionSource, exception);

                    if (!missingRuntime)
                    {
                        throw;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Runs every configuration line that reacts to the event and has a report definition. The
        /// result's executed flag is set when at least one line was performed.
        /// </summary>
        private ExecutionResult Execute(string eventFormType, ReportEvent reportEvent, ExternalFormPrintingData externalFormPrintingData, PostExecutionResult postExecutionResult, string runGuid, ExecutionSource executionSource, EventParameters eventParameters)
        {
            var errors = new List<ExecutionError>();

            bool atLeastTryToPerformOne = false;
            bool markAsPrinted = false;

            // Null lines, lines not reacting to this event and lines without a report definition
            // are skipped without affecting the result.
            foreach (ReportConfigurationLine configurationLine in eventParameters.ReportConfiguration.Lines.Where(configurationLine => configurationLine != null && configurationLine.ShouldReactOnEvent(reportEvent) && configurationLine.CrystalReportDefinition != null))
            {
                bool linePerformed = true;

                CreateNotification(Translation.GettingReportToUse, NotificationType.Warning);

                ReportAction actionToPerform = null;
                Report report = null;
                try
                {
                    // Parameters are mapped before the report is fetched because the helper
                    // receives them too, and they are applied to the document again below.
                    Dictionary<string, object> parameters = DiCrystalReportParameterMapper.MapParameters(eventFormType, configurationLine.CrystalReportDefinition.Parameters, externalFormPrintingData, eventParameters);
                    // In a batch the helper gets the cache, so a report kept by an earlier event
                    // can be reused.
                    report = ReportExecutionControllerHelper.GetReportToUse(executionSource, configurationLine, parameters, this._cachedReports);

                    // A report without a document counts as not performed, and no action or error
                    // is recorded for it.
                    if (report.ReportDocument != null)
                    {
                        CrystalReportController.SetParameters(report.ReportDocument, parameters);

                        actionToPerform = ReportExecutionControllerHelper.GetActionToPerform(reportEvent, configurationLine);
                        // With several lines, the flag returned is the one from the last line
                        // whose action was chosen.
                        markAsPrinted = actionToPerform.MarkAsPrinted;

                        PerformAction(eventFormType, actionToPerform, report, externalFormPrintingData, postExecutionResult, runGuid, executionSource, eventParameters);
                        OnActionDone(actionToPerform.Type);
                    }
                    else
                    {
                        // Not an error: the line is just left out of the executed flag.
                        linePerformed = false;
                    }
                }
                catch (Exception exception)
                {
                    linePerformed = false;

                    // Failures after the action is chosen become execution errors and the loop
                    // moves on to the next line. Earlier failures, in parameter mapping, report
                    // loading or choosing the action, end the whole run.
                    if (actionToPerform != null)
                    {
                        errors.Add(new ExecutionError(string.Format("Error performing action: [{0}] ({1})", actionToPerform, exception.Message), exception));
                    }
                    else
                    {
                        throw;
                    }
                }
                finally
                {
                    // Runs on success and on failure alike, so every report is either cached or
                    // closed.
                    if (report != null)
                    {
                        // Inside a batch the report is kept under its definition code for later
                        // events, only if it may be disposed and that code isn't cached yet. A
                        // displayed report, flagged as not disposable, is neither cached nor
                        // closed.
                        if ((this._inBatchRun == true) && (report.CanBeDisposed) && (_cachedReports.ContainsKey(configurationLine.CrystalReportDefinition.Code) == false))
                        {
                            this._cachedReports.Add(configurationLine.CrystalReportDefinition.Code, report);
                        }
                        else if ((this._inBatchRun == false) && (report.ReportDocument != null) && (report.CanBeDisposed))
                        {
                            // Outside a batch a disposable report is closed and disposed here; the
                            // document is not used after this.
                            report.ReportDocument.Close();
                            report.ReportDocument.Dispose();
                        }
                    }
                }

                // One line performed is enough; for example, lines that end performed, failed and
                // performed give true.
                atLeastTryToPerformOne = atLeastTryToPerformOne || linePerformed;
            }

            return new ExecutionResult(atLeastTryToPerformOne, errors, markAsPrinted, eventParameters);
        }

        private void PerformAction(string eventFormType, ReportAction action, Report report, ExternalFormPrintingData externalFormPrintingData, PostExecutionResult postExecutionResult, string runGuid, ExecutionSource executionSource, EventParameters parameters)
        {
            // A null action does nothing and writes no delivery log entry.
            if (action != null)
            {
                // Starts as an empty note, so a multiple action that reaches the log writes its
                // entry with empty notes.
                PerformActionResult performActionResult = new PerformActionResult(string.Empty);

                switch (action.Type)
                {
                    case ReportActionType.ShowReport:
                        {
                            CreateNotification(Translation.DisplayingReport, NotificationType.Warning);
                            CrystalReportDisplayer.Show(action, report.ReportDocument, null);
                            // The viewer keeps using the document, so the finally block in Execute
                            // must neither dispose nor cache it.
                            report.CanBeDisposed = false;
                        }
                        break;
                    case ReportActionType.PrintReport:
                        {
                            CreateNotification(Translation.PrintingReport, NotificationType.Warning);
                            performActionResult = PerformActionPrint(action, report);
                        }
                        break;
                    case ReportActionType.SaveReport:
                        {
                            CreateNotification(Translation.SavingReport, NotificationType.Warning);
                            performActionResult = PerformActionSave(eventFormType, action, report.ReportDocument, externalFormPrintingData, executionSource);
                        }
                        break;
                    case ReportActionType.EmailReport:
                        {
                            CreateNotification(Translation.CreatingEmail, NotificationType.Warning);
                            performActionResult = PerformActionEmail(eventFormType, action, report.ReportDocument, externalFormPrintingData, postExecutionResult, runGuid, executionSource);
                        }
                        break;
                    case ReportActionType.SqlAction:
                        {
                            CreateNotification(Translation.PreparingSQL, NotificationType.Warning);
                            performActionResult = PerformActionSQL(eventFormType, action, externalFormPrintingData, postExecutionResult, executionSource, runGuid);
                        }
                        break;
                    case ReportActionType.MultipleActions:
                        {
                            // Sub-actions run in order on the same report; one that throws stops
                            // the rest, and the outer loop records the error.
                            foreach (ReportAction subAction in action.ReportActionMultiple.SubActions)
                            {
                                // Sub-actions listed before the nested multiple action have
                                // already run when this is thrown.
                                if (subAction.Type == ReportActionType.MultipleActions)
                                {
                                    throw new ApplicationException("It is not allowed to have a multiple action as a sub-action for another multiple-action. Please correct the configuration");
                                }
                                PerformAction(eventFormType, subAction, report, externalFormPrintingData, postExecutionResult, runGuid, executionSource, parameters);
                            }
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // The email action returns null, so no delivery log entry is written for it here.
                if (BaseConfigurationController.GetBaseConfiguration().UseDeliveryLog && performActionResult != null)
                {
                    DiDeliveryLogController.AddDeliveryLogEntry(eventFormType, action.Type, performActionResult.Notes, externalFormPrintingData, parameters);
                }
            }
        }

        /// <summary>
        /// Keywords are filled in now, while the form data is at hand, but the SQL is only queued
        /// under this run's id and runs later.
        /// </summary>
        private PerformActionResult PerformActionSQL(string eventFormType, ReportAction action, ExternalFormPrintingData externalFormPrintingData, PostExecutionResult postExecutionResult, ExecutionSource executionSource, string runGuid)
        {
            String sql = DiKeywordMapper.ReplaceKeywords(eventFormType, action.ReportActionSql.Sql, externalFormPrintingData, executionSource);
            postExecutionResult.SqlActions.Add(new SqlAction(sql, action, runGuid));
            return new PerformActionResult(String.Empty);
        }

        private PerformActionResult PerformActionPrint(ReportAction action, Report report)
        {
            // Within a batch, a cancel during an earlier print fails this print at once.
            if (_printerselectionCancel == true)
            {
                throw new Exception(Translation.UserCanceledPrinterSelectionAbortingPrinting);
            }

            PrinterSettings printerSettings = null;
            // Without user interaction no dialog is shown and the configured printer name is used.
            if (action.ReportActionPrint.UsePrinterDialog && Environment.UserInteractive)
            {
                // In a batch the first dialog choice is stored and reused; cancelling sets the
                // cancel flag and throws, and Execute turns that into an error for this line.
                if (this._inBatchRun == true)
                {
                    if (this._cachedBatchPrinterSettings == null)
                    {
                        PrinterSettings dialogResult = PrinterDialog.ChoosePrinter();
                        if (dialogResult != null)
                        {
                            this._cachedBatchPrinterSettings = dialogResult;
                        }
                        else
                        {
                            this._printerselectionCancel = true;
                            throw new Exception(Translation.UserCanceledPrinterSelectionAbortingPrinting);
                        }
                    }

                    printerSettings = this._cachedBatchPrinterSettings;
                }
                else
                {
                    // Outside a batch the dialog opens on every print.
                    PrinterSettings dialogResult = PrinterDialog.ChoosePrinter();
                    if (dialogResult != null)
                    {
                        printerSettings = dialogResult;
                    }
                    else
                    {
                        this._printerselectionCancel = true;
                        throw new Exception(Translation.UserCanceledPrinterSelectionAbortingPrinting);
                    }
                }
            }

            // A null printerSettings value means the configured printer name and copy count decide
            // where the report goes.
            CrystalReportPrinter.Print(report.ReportDocument, action.ReportActionPrint.PrinterName, action.ReportActionPrint.NumberOfCopies, printerSettings);

            // The note names the printer used: the dialog choice, else the configured name, else
            // the default-printer text. For example, an empty name and 2 copies give the
            // PrintedOnPrinterCopies text filled with the default-printer text and 2.
            string printer;
            if (printerSettings != null)
            {
                printer = printerSettings.PrinterName;
            }
            else
            {
                printer = (string.IsNullOrEmpty(action.ReportActionPrint.PrinterName)) ? Translation.DefaultPrinter : action.ReportActionPrint.PrinterName;
            }

            return new PerformActionResult(string.Format(Translation.PrintedOnPrinterCopies, printer, action.ReportActionPrint.NumberOfCopies));
        }

        /// <summary>
        /// Builds an email and queues it on the PostExecutionResult instead of sending it; the
        /// business partner's language chooses the subject, body and attachment name templates.
        /// </summary>
        private PerformActionResult PerformActionEmail(string eventFormType, ReportAction action, ReportDocument reportDocument, ExternalFormPrintingData externalFormPrintingData, PostExecutionResult postExecutionResult, string runGuid, ExecutionSource executionSource)
        {
            BusinessPartnerModel businessPartnerModel =
                DiBusinessPartnerMapper.GetBpModel(eventFormType, externalFormPrintingData);
            IEnumerable<EmailElement> emailElements = DiEmailMapper.GetEmails(eventFormType, action.ReportActionEmail.Recipients, externalFormPrintingData, businessPartnerModel, executionSource);

            string subject = DiKeywordMapper.ReplaceKeywords(eventFormType, action.ReportActionEmail.GetSubject(businessPartnerModel.Lang), externalFormPrintingData, executionSource);
            string body = DiKeywordMapper.ReplaceKeywords(eventFormType, action.ReportActionEmail.GetBody(businessPartnerModel.Lang), externalFormPrintingData, executionSource);

            // A GUID in the folder name keeps each email's export folder separate; the path goes
            // along with the queued email.
            string tempDir = string.Format(@"{0}\B1PRINT_{1}", Path.GetTempPath(), Guid.NewGuid());

            List<string> attachments = new List<string>();
            List<string> additionalAttachmentsList = new List<string>();

            // The folder is created only when the report itself is attached; with NoType only the
            // additional attachments go out.
            if (action.ReportActionEmail.AttachmentType != ReportExportType.NoType)
            {
                Directory.CreateDirectory(tempDir);
                var fileName = tempDir + "\\" + FileMapper.MakeFileSafe(DiKeywordMapper.ReplaceKeywords(eventFormType, action.ReportActionEmail.GetAttachmentFileTemplate(businessPartnerModel.Lang), externalFormPrintingData, executionSource), "_");
                // The exporter's return value replaces the name built above, and that returned
                // path is what gets attached.
                fileName = CrystalReportFileExporter.Export(reportDocument, action.ReportActionEmail.AttachmentType, fileName);
                attachments.Add(fileName);
            }

            if (!string.IsNullOrEmpty(action.ReportActionEmail.AdditionalAttachments))
            {
                // The setting is a semicolon-separated list; empty entries, as in "a;;b", are
                // dropped.
                string[] attachmentArray = action.ReportActionEmail.AdditionalAttachments.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string attachment in attachmentArray)
                {
                    string attachmentPath = DiKeywordMapper.ReplaceKeywords(eventFormType, attachment, externalFormPrintingData, executionSource);

                    attachmentPath = B1DynamicSyntax.HandleSpecialSqlReplacement(attachmentPath);

                    // An entry in SQL multi form may give several paths, each checked on its own;
                    // any other entry that is empty after replacement is skipped.
                    if (EmailMapperHelper.IsSqlMultiPrefixed(attachmentPath))
                    {
                        IEnumerable<string> values = EmailMapperHelper.HandleSpecialSqlMultiReplacement(attachmentPath);
                        foreach (string value in values)
                        {
                            HandleAdditionalAttachment(additionalAttachmentsList, value);
                        }
                    }
                    else if (!string.IsNullOrEmpty(attachmentPath))
                    {
                        HandleAdditionalAttachment(additionalAttachmentsList, attachmentPath);
                    }
                }
            }

            // The queued email holds the recipients, texts, both attachment lists and the temp
            // folder, and is sent later by DiCreatedEmailController.
            postExecutionResult.CreatedEmails.Add(new CreatedEmail(emailElements, subject, body, attachments, additionalAttachmentsList, action, tempDir, externalFormPrintingData, runGuid));

            return null;
        }

        /// <summary>
        /// A file is added as it is; a directory adds the files directly inside it. Any other path
        /// throws, which fails the whole email action.
        /// </summary>
        private static void HandleAdditionalAttachment(List<string> additionalAttachmentsList, string attachment)
        {
            if (File.Exists(attachment))
            {
                additionalAttachmentsList.Add(attachment);
            }
            else if (Directory.Exists(attachment))
            {
                additionalAttachmentsList.AddRange(Directory.GetFiles(attachment));
            }
            else
            {
                throw new FileNotFoundException(string.Format("Could not find the additional attachment: {0}. Please verify that the file exist and you have access to it.", attachment));
            }
        }

        /// <summary>
        /// Exports the report to a file named from the language template with keywords replaced and
        /// unsafe characters turned into "_". The path returned by the exporter is opened if
        /// configured, and it is the note for the delivery log.
        /// </summary>
        private static PerformActionResult PerformActionSave(string eventFormType, ReportAction action, ReportDocument reportDocument, ExternalFormPrintingData externalFormPrintingData, ExecutionSource executionSource)
        {
            BusinessPartnerModel businessPartnerModel =
                DiBusinessPartnerMapper.GetBpModel(eventFormType, externalFormPrintingData);

            string fileNameWithoutExtension = FileMapper.MakeFileSafe(DiKeywordMapper.ReplaceKeywords(eventFormType, action.ReportActionSave.GetTemplateFileName(businessPartnerModel.Lang), externalFormPrintingData, executionSource), "_");

            fileNameWithoutExtension = CrystalReportFileExporter.Export(reportDocument, action.ReportActionSave.ReportExportType, fileNameWithoutExtension);

            if (action.ReportActionSave.OpenAfterGeneration)
            {
                ExternalLauncher.Run(fileNameWithoutExtension);
            }

            return new PerformActionResult(fileNameWithoutExtension);
        }

        /// <summary>
        /// The find report configuration.
        /// </summary>
        /// <param name="eventFormType">
        /// The event Form Type.
        /// </param>
        /// <param name="externalFormPrintingData">
        /// The external form printing data.
        /// </param>
        /// <returns>
        /// The report configuration.
        /// </returns>
        public static ReportConfiguration GetReportConfigurationToUse(string eventFormType, ExternalFormPrintingData externalFormPrintingData)
        {
            // The form type is corrected for external printing first, so the lookups below use
            // that type. With no configurations for it, the result is null.
            var formType = ExternalFormPrintingController.CorrectFormTypeForExternalPrinting(eventFormType, externalFormPrintingData);
            ReportConfiguration result = null;

            // Try find a reportconfiguration based on form type.
            ReportConfigurationCollection possibleReportConfigurations = ReportConfigurationController.GetConfigurations().GetConfigurationsFromFormType(formType);

            if (possibleReportConfigurations.Count > 0)
            {
                // The business partner's choice is tried only for form types under business
                // partner control; then the default configuration, then the first one.
                if (ReportSelectionController.IsFormTypeBpControlled(formType))
                {
                    result = GetBpSelectedReportConfiguration(eventFormType, possibleReportConfigurations, externalFormPrintingData, formType);
                }

                if (result == null)
                {
                    result = possibleReportConfigurations.GetDefault(formType);
                }

                if (result == null)
                {
                    result = possibleReportConfigurations.GetFirst(formType);
                }
            }

            return result;
        }

        private static ReportConfiguration GetBpSelectedReportConfiguration(string eventFormType, ReportConfigurationCollection possibleReportConfigurations, ExternalFormPrintingData externalFormPrintingData, string correctFormTypeForExternalPrinting)
        {
            ReportConfiguration result = null;
            string businessPartnerCode = DiBusinessPartnerMapper.GetBpModel(eventFormType, externalFormPrintingData).BpCode;

            // Without a business partner code no choice is made, and the caller falls back to the
            // default configuration.
            if (!string.IsNullOrEmpty(businessPartnerCode))
            {
                result = ReportSelectionController.GetReportConfigurationFromBpAndFormType(businessPartnerCode, correctFormTypeForExternalPrinting, possibleReportConfigurations);
            }
            return result;
        }

        private void CreateNotification(string message, NotificationType type)
        {
            if (Notify != null)
            {
                // For example, count 3 and total 10 turn "Printing" into "3/10: Printing"; outside
                // a batch, or with total -1, the message is sent as it is.
                if ((this._inBatchRun == true) && (this._inBatchTotalCount != -1))
                {
                    message = string.Format("{0}/{1}: {2}", this._inBatchCount, this._inBatchTotalCount, message);
                }

                this.Notify(new NotificationEventArgs(message, type));
            }
        }
    }
}
