/*
 * Runs the report output configured for a form event: it picks a report configuration for the
 * form, may block the run while the form is in add or update mode, and then, for each matching
 * configuration line, loads and parameterises a Crystal report and performs its action (show,
 * print, save, email, SQL or a list of these). Emails and SQL statements are not sent or run
 * inside the per-line loop. They are collected in a PostExecutionResult and dispatched afterwards
 * by ReactToNoneBatchRun, and SQL runs only when no error occurred. Progress goes out through the
 * Notify event, and each completed action may be written to a delivery log. One run guid links
 * every email and SQL action created by a single call.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using Elderix.Utilities;

using Elderix.Crystal.Control;
using B1Print.Control.Functions;
using B1Print.Model;
using CrystalDecisions.CrystalReports.Engine;
using SAPbouiCOM;
using SBO.UI;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.ID;
using SBO.UI.Dialogs;
using SBO.QuariFen.View;

namespace B1Print.Control.UI {
	/// <summary>
	/// Keeps no state apart from the Notify subscribers, so every public ReactToEvent call is an
	/// independent run.
	/// </summary>
	public class UiReportExecutionController {
		public delegate void NotificationDelegate(NotificationEventArgs e);
		/// <summary>
		/// Receives progress and completion messages; when nobody is subscribed, CreateNotification
		/// drops them.
		/// </summary>
		public event NotificationDelegate Notify;

		/// <summary>
		/// Passes no data object key and no override, so the configuration is looked up from the
		/// form.
		/// </summary>
		public ExecutionResult ReactToEvent(B1Form eventForm, ReportEvent reportEvent, bool doAddAndUpdateBlockCheck, ExecutionSource executionSource) {
			return ReactToNoneBatchRun(eventForm, reportEvent, null, null, doAddAndUpdateBlockCheck, executionSource);
		}

		/// <summary>
		/// Same as the overload above, except that a non-null configuration replaces the lookup
		/// from the form.
		/// </summary>
		public ExecutionResult ReactToEvent(B1Form eventForm, ReportEvent reportEvent, ReportConfiguration overriddenConfigurationToUse, bool doAddAndUpdateBlockCheck, ExecutionSource executionSource) {
			return ReactToNoneBatchRun(eventForm, reportEvent, null, overriddenConfigurationToUse, doAddAndUpdateBlockCheck, executionSource);
		}

        // To work against outside printing
        public ExecutionResult ReactToEvent(B1Form eventForm, ReportEvent reportEvent, string formDataObjectKey, ExecutionSource executionSource) {
            // Always skips the add/update block check, because false is passed, and supplies the
            // data object key that EventParameters carries into parameter and keyword mapping.
            return ReactToNoneBatchRun(eventForm, reportEvent, formDataObjectKey, null, false, executionSource);
        }

        /// <summary>
        /// Wraps one run: a fresh PostExecutionResult collects the deferred emails and SQL, and a
        /// new guid string marks everything this run creates.
        /// </summary>
        private ExecutionResult ReactToNoneBatchRun(B1Form eventForm, ReportEvent reportEvent, string formDataObjectKey, ReportConfiguration overriddenConfigurationToUse, bool doAddAndUpdateBlockCheck, ExecutionSource executionSource) {
			PostExecutionResult postExecutionResult = new PostExecutionResult();
			var result = ReactToEvent(eventForm, reportEvent, formDataObjectKey, overriddenConfigurationToUse, doAddAndUpdateBlockCheck, postExecutionResult, Guid.NewGuid().ToString(), executionSource);

			// Deferred work happens only when at least one configuration line executed; a blocked
			// run or a form with no configuration returns without sending anything.
			if (result.Executed) {
				// Email block
				var uiCreatedEmailController = new UiCreatedEmailController();
				// Sends the email controller's notifications to the module-level handler, not to
				// this controller's Notify subscribers.
				uiCreatedEmailController.Notify += Module.ShowNotificationFromExecution;
				// Email errors are added to the run's errors, taking each returned item's Value as
				// the ExecutionError.
				result.Errors.AddRange(uiCreatedEmailController.SendEmails(postExecutionResult.CreatedEmails, eventForm, executionSource, result.EventParameters).Select(executionError => executionError.Value));

				// SQL block
				if (result.Errors.Count == 0) {
					// SQL runs only if neither the report actions nor the emails produced errors.
					// Statements run in the order their actions were queued, and an error in one
					// statement does not stop the ones after it.
					foreach (SqlAction sqlAction in postExecutionResult.SqlActions) {
						result.Errors.AddRange(SqlActionHelper.ExecuteSql(sqlAction));
					}
				}
			}

			return result;
		}

		private ExecutionResult ReactToEvent(B1Form eventForm, ReportEvent reportEvent, string formDataObjectKey, ReportConfiguration overriddenConfigurationToUse, bool doAddAndUpdateBlockCheck, PostExecutionResult postExecutionResult, string runGuid, ExecutionSource executionSource) {
			// Default result is not executed and has no errors; the caller gets it when no
			// configuration exists or the missing-runtime exception is swallowed.
			ExecutionResult executionResult = new ExecutionResult(false, new List<ExecutionError>(), null);

			// An override wins; otherwise the configuration is chosen from the form type, and from
			// the business partner where that applies.
			ReportConfiguration reportConfigurationToUse = overriddenConfigurationToUse ?? GetReportConfigurationToUse(eventForm);

			// Without a configuration nothing runs and Executed stays false.
			if (reportConfigurationToUse != null) {
				if (doAddAndUpdateBlockCheck) {
					// Don't allow Direct Print, Direct Print Preview and Direct Print and Delivery during ADD or UPDATE mode
					if (eventForm.Mode == BoFormMode.fm_UPDATE_MODE || eventForm.Mode == BoFormMode.fm_ADD_MODE) {
						// The block applies only if some line has an action for the pressed
						// button. For example, PrintButton in update mode with no line having a
						// PrintAction is not blocked. Events not listed leave blockPrint false.
						bool blockPrint = false;
						switch (reportEvent) {
							case ReportEvent.PrintButton:
								blockPrint = reportConfigurationToUse.Lines.Any(x => x.PrintAction != null);
								break;
							case ReportEvent.PrintPreviewButton:
								blockPrint = reportConfigurationToUse.Lines.Any(x => x.PreviewAction != null);
								break;
							case ReportEvent.EmailButton:
								blockPrint = reportConfigurationToUse.Lines.Any(x => x.EmailAction != null);
								break;
							case ReportEvent.PdfButton:
								blockPrint = reportConfigurationToUse.Lines.Any(x => x.PdfAction != null);
								break;
							case ReportEvent.WordButton:
								blockPrint = reportConfigurationToUse.Lines.Any(x => x.WordAction != null);
								break;
							case ReportEvent.ExcelButton:
								blockPrint = reportConfigurationToUse.Lines.Any(x => x.ExcelAction != null);
								break;
						}

                        // Allow printing when document is a draft
                        switch (reportEvent) {
                            case ReportEvent.PrintButton:
                            case ReportEvent.PrintPreviewButton:
                            case ReportEvent.EmailButton:
                            case ReportEvent.PdfButton:
                            case ReportEvent.WordButton:
                            case ReportEvent.ExcelButton:
                                // This runs after the first switch so it can clear a block already
                                // set: drafts of sales or purchase documents are exempt when the
                                // base configuration allows draft printing, judged by combo box
                                // "81" holding "6".
                                if (BaseConfigurationController.GetBaseConfiguration().AllowDraftPrinting && FormType.IsSalesOrPurchaseDocument(eventForm.TypeEx) && eventForm.ComboBoxes["81"].SelectedValue == "6")
								{
                                    blockPrint = false;
                                }

                                // A blocked run returns before anything is executed, with Executed
                                // false and Blocked set, so ReactToNoneBatchRun sends no emails or
                                // SQL.
                                if (blockPrint) {
                                    executionResult.Blocked = true;
                                    executionResult.BlockedMessage = LRF.Translation.CannotExecuteB1PrintAndDeliveryInAddOrUpdateMode;
                                    return executionResult;
                                }

                                break;
                        }
                    }
				}

				try {
					EventParameters eventParameters = new EventParameters(reportConfigurationToUse, formDataObjectKey);
					// Execute replaces the default result, so Blocked is false for every run that
					// gets this far.
					executionResult = Execute(reportEvent, eventForm, eventParameters, postExecutionResult, runGuid);
					if (executionResult.Executed) {
						CreateNotification(LRF.Translation.GenerationComplete, NotificationType.Success);
					}
				} catch (Exception e) {
					// Only an exception recognised as a missing Crystal runtime for this execution
					// source is swallowed, and the default not-executed result is returned. Any
					// other exception is rethrown with its stack intact.
					if (!MissingCrystalReportRuntimeController.ErrorIsRegardingMissingCrystalRuntime(executionSource, e)) {
						throw;
					}
				}
			}

			return executionResult;
		}

		/// <summary>
		/// Handles every non-null line that reacts to this event and has a report definition. A
		/// line counts as executed when its report loaded and its action did not throw, and the run
		/// is Executed if any line was. For example, three lines where only the second loads a
		/// report give Executed true. markAsPrinted keeps the value of the last line that got as
		/// far as choosing an action.
		/// </summary>
		private ExecutionResult Execute(ReportEvent reportEvent, B1Form eventForm, EventParameters eventParameters, PostExecutionResult postExecutionResult, string runGuid) {
			List<ExecutionError> executionErrors = new List<ExecutionError>();
			bool executed = false;
			bool markAsPrinted = false;

			foreach (ReportConfigurationLine configurationLine in eventParameters.ReportConfiguration.Lines.Where(configurationLine => configurationLine != null && configurationLine.ShouldReactOnEvent(reportEvent) && configurationLine.CrystalReportDefinition != null)) {
				bool lineExecuted = true;
				CreateNotification(LRF.Translation.GettingReportToUse, NotificationType.Warning);

				ReportAction actionToPerform = null;
				Report report = null;
				try
				{
					// Parameters are mapped before the report is loaded because GetReportToUse
					// passes them to the loader as well.
					Dictionary<string, object> parameters = UiCrystalReportParameterMapper.MapParameters(eventForm, configurationLine.CrystalReportDefinition.Parameters, eventParameters);
					report = GetReportToUse(configurationLine, parameters);

					// GetReportToUse returns a null document when loading failed. Such a line is
					// skipped with no error entry, because the failure was already shown in the
					// error form.
					if (report.ReportDocument != null) {
						CrystalReportController.SetParameters(report.ReportDocument, parameters);

						actionToPerform = ReportExecutionControllerHelper.GetActionToPerform(reportEvent, configurationLine);

						markAsPrinted = actionToPerform.MarkAsPrinted;

						PerformAction(actionToPerform, report, eventForm, postExecutionResult, runGuid, eventParameters);
					} else {
						lineExecuted = false;
					}
				} catch (Exception ex) {
					// An error while performing the action is recorded and the loop moves on to
					// the next line. An error before an action was chosen (mapping, loading,
					// SetParameters or choosing the action) is rethrown and ends the whole run.
					lineExecuted = false;

					if (actionToPerform != null) {
						executionErrors.Add(new ExecutionError(string.Format("Error performing action: [{0}] ({1})", actionToPerform, ex.Message), ex));
					} else {
						throw;
					}
				} finally {
					// A report handed to a viewer has CanBeDisposed cleared by PerformAction and
					// stays open. Every other report is closed and disposed, even when its action
					// threw.
					if (report != null && report.ReportDocument != null && report.CanBeDisposed) {
						report.ReportDocument.Close();
						report.ReportDocument.Dispose();
					}
				}

				executed = executed || lineExecuted;
			}

			return new ExecutionResult(executed, executionErrors, markAsPrinted, eventParameters);
		}

		/// <summary>
		/// Loads the Crystal report with connection details chosen by the line's data source. Any
		/// failure, an unknown data source included, is shown in the error form, and a Report with
		/// a null document is returned instead of an exception.
		/// </summary>
		private Report GetReportToUse(ReportConfigurationLine configurationLine, Dictionary<string, object> parameters) {
			DatabaseInformation databaseInformation = DatabaseInformationController.GetDatabaseInformation();
			ReportDocument reportDocument = null;

			string pathAsInReport = configurationLine.CrystalReportDefinition.CrystalReportFilePath;

			try {
				string databaseUsername = databaseInformation.DatabaseUsername;
				string databasePassword = databaseInformation.DatabasePassword;
				// These defaults are what AsInReport uses: only the username and password are
				// passed, with no server or database and with both update flags off.
				bool databaseIntegratedSecurity = false;
				string database = null;
				string server = null;
				bool onlyUpdateReportDatasource = false;
				bool updateLogonInfo = false;

				switch (configurationLine.CrystalReportDefinition.ReportDataSource) {
					case ReportDatasource.ThisDatabase:
						server = databaseInformation.Server;
						database = databaseInformation.Database;
						databaseIntegratedSecurity = databaseInformation.UseIntegratedSecurity;
						onlyUpdateReportDatasource = true;
						// ThisDatabase points the report at the current server and database but
						// leaves updateLogonInfo false, unlike the compatible-connection case;
						// both then reach the shared load call.
						goto case ReportDatasource.AsInReport;

                    case ReportDatasource.ThisDatabaseCompatibleConnection:
                        server = databaseInformation.Server;
                        database = databaseInformation.Database;
                        databaseIntegratedSecurity = databaseInformation.UseIntegratedSecurity;
                        onlyUpdateReportDatasource = true;
                        updateLogonInfo = true;

                        goto case ReportDatasource.AsInReport;

					case ReportDatasource.AsInReport:						
						reportDocument = CrystalReportController.GetReportDocument(pathAsInReport, server, database, databaseUsername, databasePassword, databaseIntegratedSecurity, updateLogonInfo, onlyUpdateReportDatasource, parameters);
						break;

					default:
						throw new ArgumentOutOfRangeException();
				}
			} catch (Exception ex) {
                CrystalErrorForm.OpenForm(ex, pathAsInReport);
			}

			// canBeDisposed starts true, and only a ShowReport action clears it.
			return new Report(reportDocument, canBeDisposed: true);
		}

        /// <summary>
        /// Dispatches one action; a null action does nothing. The result's Notes become the
        /// delivery log notes. ShowReport and MultipleActions keep the initial empty notes, print
        /// logs the printer and the copy count, and save logs the exported path. Email and a
        /// cancelled print return null and therefore write no log entry here.
        /// </summary>
        private void PerformAction(ReportAction action, Report report, B1Form eventForm, PostExecutionResult postExecutionResult, string runGuid, EventParameters eventParameters) {
            if (action != null) {
                PerformActionResult performActionResult = new PerformActionResult(String.Empty);

                switch (action.Type) {
                    case ReportActionType.ShowReport:
                        CreateNotification(LRF.Translation.DisplayingReport, NotificationType.Warning);

                        // Use the B1Form.UniqueID to identify which form the CrystalReportViewer is supposed to be shown on
                        string crystalReportParentFormUniqueId = null;

                        // For configuration type code "00000035" the parent form id stays null;
                        // for every other type the event form's UniqueID is passed to the
                        // displayer.
                        if (eventParameters.ReportConfiguration.Type.Code != "00000035") {
                            crystalReportParentFormUniqueId = eventForm.UniqueID;
                        }

						CrystalReportDisplayer.Show(action, report.ReportDocument, crystalReportParentFormUniqueId);

						// We don't want to dispose the report if it's shown in a report viewer
						report.CanBeDisposed = false;

                        break;

                    case ReportActionType.PrintReport:
                        CreateNotification(LRF.Translation.PrintingReport, NotificationType.Warning);

                        performActionResult = PerformActionPrint(action, report);
                        break;

                    case ReportActionType.SaveReport:
						CreateNotification(LRF.Translation.SavingReport, NotificationType.Warning);

                        performActionResult = PerformActionSave(action, report.ReportDocument, eventForm, eventParameters);
                        break;

                    case ReportActionType.EmailReport:
                        CreateNotification(LRF.Translation.CreatingEmail, NotificationType.Warning);

                        performActionResult = PerformActionEmail(action, report.ReportDocument, eventForm, postExecutionResult, runGuid, eventParameters);
                        break;

                    case ReportActionType.SqlAction:
                        CreateNotification(LRF.Translation.PreparingSQL, NotificationType.Warning);

                        performActionResult = PerformActionSQL(eventForm, action, postExecutionResult, runGuid, eventParameters);
                        break;

                    case ReportActionType.MultipleActions:
                        // Sub-actions run in order against the same report, and each writes its
                        // own delivery log entry. Nesting goes one level only. A nested multiple
                        // action throws after the earlier sub-actions have already run, and
                        // Execute records the error for the line.
                        foreach (ReportAction subAction in action.ReportActionMultiple.SubActions) {
                            if (subAction.Type == ReportActionType.MultipleActions) {
                                throw new ApplicationException("It is not allowed to have a multiple action as a sub-action for another multiple-action. Please correct the configuration");
                            }

                            PerformAction(subAction, report, eventForm, postExecutionResult, runGuid, eventParameters);
                        }

                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // A null result (email, or a cancelled print) writes no log entry, even when the
                // delivery log is on.
                if (BaseConfigurationController.GetBaseConfiguration().UseDeliveryLog &&
                    performActionResult != null) {
                    UiDeliveryLogController.AddDeliveryLogEntry(action.Type, performActionResult.Notes, eventForm, eventParameters);
                }
            }
        }

        /// <summary>
        /// Nothing is executed here. The SQL text, with keywords replaced in the business partner's
        /// language, is queued with the action and the run guid, and ReactToNoneBatchRun runs it
        /// after the emails.
        /// </summary>
        private PerformActionResult PerformActionSQL(B1Form eventForm, ReportAction action, PostExecutionResult postExecutionResult, string runGuid, EventParameters eventParameters) {
            BusinessPartnerModel businessPartnerModel = UiBusinessPartnerMapper.GetBpModel(eventForm, eventParameters);

            //For SQL actions we are reusing the same Business Partner logic as Email
            postExecutionResult.SqlActions.Add(new SqlAction(
                UiKeywordMapper.ReplaceKeywords(eventForm, action.ReportActionSql.Sql, eventParameters.FormDataObjectKey, businessPartnerModel.Lang),
                action, runGuid));

            return new PerformActionResult(String.Empty);
        }

        /// <summary>
        /// Returns null when the user cancels the printer dialog, which skips both printing and the
        /// log entry. When the dialog is used, the chosen settings are passed along with the
        /// configured printer name; otherwise the settings stay null.
        /// </summary>
        private PerformActionResult PerformActionPrint(ReportAction action, Report report) {
            PrinterSettings selectedPrinterSettings = null;

            if (action.ReportActionPrint.UsePrinterDialog) {
                PrinterSettings chosenPrinterSettings = PrinterDialog.ChoosePrinter();

                if (chosenPrinterSettings != null) {
                    selectedPrinterSettings = chosenPrinterSettings;
                } else {
                    //User does not want to print
                    return null;
                }
            }

            CrystalReportPrinter.Print(report.ReportDocument, action.ReportActionPrint.PrinterName, action.ReportActionPrint.NumberOfCopies, selectedPrinterSettings);

            string printerName;

            if (selectedPrinterSettings != null) {
                printerName = selectedPrinterSettings.PrinterName;
            } else {
                // Notes name the printer picked in the dialog if there was one; otherwise the
                // configured printer, or the translated default-printer text when that name is
                // empty. For example, an empty name with 2 copies gives PrintedOnPrinterCopies
                // filled with the default-printer label and 2.
                printerName = string.IsNullOrEmpty(action.ReportActionPrint.PrinterName) ? LRF.Translation.DefaultPrinter : action.ReportActionPrint.PrinterName;
            }

            return new PerformActionResult(string.Format(LRF.Translation.PrintedOnPrinterCopies, printerName, action.ReportActionPrint.NumberOfCopies));
        }

        /// <summary>
        /// Builds the email in the business partner's language (subject, body and attachment file
        /// name) and queues it on postExecutionResult, where ReactToNoneBatchRun sends it later.
        /// The temp folder name is unique for each call, and it is handed to the CreatedEmail even
        /// when no report is exported and the folder is never created.
        /// </summary>
        private PerformActionResult PerformActionEmail(ReportAction action, ReportDocument reportDocument, B1Form eventForm, PostExecutionResult postExecutionResult, string runGuid, EventParameters eventParameters) {
			BusinessPartnerModel businessPartnerModel = UiBusinessPartnerMapper.GetBpModel(eventForm, eventParameters);

            IEnumerable<EmailElement> recipientsToUse = UiEmailMapper.GetEmails(eventForm, action.ReportActionEmail.Recipients, eventParameters.FormDataObjectKey, businessPartnerModel, eventParameters);
			
			string subjectToUse = UiKeywordMapper.ReplaceKeywords(eventForm, action.ReportActionEmail.GetSubject(businessPartnerModel.Lang), eventParameters.FormDataObjectKey, businessPartnerModel.Lang);
			string bodyToUse = UiKeywordMapper.ReplaceKeywords(eventForm, action.ReportActionEmail.GetBody(businessPartnerModel.Lang), eventParameters.FormDataObjectKey, businessPartnerModel.Lang);

			string tempFolder = string.Concat(Path.GetTempPath(), @"\B1PRINT_", Guid.NewGuid());
			
			//Report attachment
			List<string> reportAttachments = new List<string>();
			List<string> additionalAttachments = new List<string>();

            if (action.ReportActionEmail.AttachmentType != ReportExportType.NoType) {
                Directory.CreateDirectory(tempFolder);

				string reportExportPath = tempFolder + @"\" + FileMapper.MakeFileSafe(UiKeywordMapper.ReplaceKeywords(eventForm, action.ReportActionEmail.GetAttachmentFileTemplate(businessPartnerModel.Lang), eventParameters.FormDataObjectKey, businessPartnerModel.Lang), "_");
                
				// The exporter returns the path it actually wrote, and that path is what gets
				// attached.
				reportExportPath = CrystalReportFileExporter.Export(reportDocument, action.ReportActionEmail.AttachmentType, reportExportPath);

                reportAttachments.Add(reportExportPath);
            }

            //Additional attachments
            if (!string.IsNullOrEmpty(action.ReportActionEmail.AdditionalAttachments)) {
                // Entries are separated by semicolons and empty ones are dropped; "a.pdf;;b.pdf"
                // gives two entries.
                string[] additionalAttachmentsList = action.ReportActionEmail.AdditionalAttachments.Split(new [] {';'}, StringSplitOptions.RemoveEmptyEntries);

                foreach (string additionalAttachmentItem in additionalAttachmentsList) {
                    string additionalAttachment = UiKeywordMapper.ReplaceKeywords(eventForm, additionalAttachmentItem, eventParameters.FormDataObjectKey, businessPartnerModel.Lang);
					// After keyword replacement, each entry goes through the special SQL
					// replacement. An entry with the multi-SQL prefix expands into several paths
					// that are each resolved, while a single entry that ends up empty is skipped.
					additionalAttachment = B1DynamicSyntax.HandleSpecialSqlReplacement(additionalAttachment);

					if (EmailMapperHelper.IsSqlMultiPrefixed(additionalAttachment)) {
						IEnumerable<string> sqlAttachments = EmailMapperHelper.HandleSpecialSqlMultiReplacement(additionalAttachment);

						foreach (string item in sqlAttachments) {
							HandleAdditionalAttachment(additionalAttachments, item);
						}
					} else {
						if (!string.IsNullOrEmpty(additionalAttachment)) {
							HandleAdditionalAttachment(additionalAttachments, additionalAttachment);
						}
					}
                }
            }

            postExecutionResult.CreatedEmails.Add(new CreatedEmail(recipientsToUse, subjectToUse, bodyToUse, reportAttachments, additionalAttachments, action, tempFolder, externalFormPrintingData: null, runGuid: runGuid));

            // Returns null, so PerformAction writes no delivery log entry for the email at this
            // point.
            return null;
		}

	    /// <summary>
	    /// A file is added as it is, a directory adds only its top-level files, and anything else
	    /// throws. The throw fails the action, so Execute records the error for the line.
	    /// </summary>
	    private static void HandleAdditionalAttachment(List<string> additionalAttachmentsList, string attachment) {
	        if (File.Exists(attachment)) {
				additionalAttachmentsList.Add(attachment);
			} else if (Directory.Exists(attachment)) {
				additionalAttachmentsList.AddRange(Directory.GetFiles(attachment));
			} else {
				throw new FileNotFoundException(string.Format("Could not find the additional attachment: {0}. Please verify that the file exist and you have access to it.", attachment));
			}
	    }

        /// <summary>
        /// The keyword-replaced template name is made file-safe with "_" as the replacement and
        /// then exported. The returned path is the one opened and the one used as the log notes.
        /// </summary>
        private static PerformActionResult PerformActionSave(ReportAction action, ReportDocument reportDocument, B1Form eventForm, EventParameters eventParameters) {
            BusinessPartnerModel businessPartnerModel = UiBusinessPartnerMapper.GetBpModel(eventForm, eventParameters);

            string reportExportPath = FileMapper.MakeFileSafe(UiKeywordMapper.ReplaceKeywords(eventForm, action.ReportActionSave.GetTemplateFileName(businessPartnerModel.Lang), eventParameters.FormDataObjectKey, businessPartnerModel.Lang), "_");

			reportExportPath = CrystalReportFileExporter.Export(reportDocument, action.ReportActionSave.ReportExportType, reportExportPath);

            if (action.ReportActionSave.OpenAfterGeneration) {
                ExternalLauncher.Run(reportExportPath);
            }

            return new PerformActionResult(reportExportPath);
        }

        /// <summary>
        /// Chooses from the configurations for the corrected form type in this order: a
        /// business-partner choice when the form type is BP-controlled, then the default, then the
        /// first. Returns null when the form type has no configurations.
        /// </summary>
        public static ReportConfiguration GetReportConfigurationToUse(B1Form eventForm) {
            ReportConfiguration configurationToUse = null;

            string correctedFormTypeForExternalPrinting = UiFormTypeController.CorrectFormtypeForUse(eventForm.TypeEx);

            var possibleReportConfigurations = ReportConfigurationController.GetConfigurations().GetConfigurationsFromFormType(correctedFormTypeForExternalPrinting);

            if (possibleReportConfigurations.Count > 0) {
                if (ReportSelectionController.IsFormTypeBpControlled(correctedFormTypeForExternalPrinting)) {
                    configurationToUse = GetBpSelectedReportConfiguration(eventForm, possibleReportConfigurations, correctedFormTypeForExternalPrinting);
                }

                if (configurationToUse == null) {
                    configurationToUse = possibleReportConfigurations.GetDefault(correctedFormTypeForExternalPrinting);
                }

                if (configurationToUse == null) {
                    configurationToUse = possibleReportConfigurations.GetFirst(correctedFormTypeForExternalPrinting);
                }
            }

            return configurationToUse;
        }

        /// <summary>
        /// Returns null when the form has no BP code, so the caller falls back to the default. The
        /// BP model is read here with null event parameters.
        /// </summary>
        private static ReportConfiguration GetBpSelectedReportConfiguration(B1Form eventForm, ReportConfigurationCollection possibleReportConfigurations, string correctFormTypeForExternalPrinting) {
	        ReportConfiguration reportConfiguration = null;
	        string bpCode = UiBusinessPartnerMapper.GetBpModel(eventForm, null).BpCode;

	        if (!string.IsNullOrEmpty(bpCode)) {
	            reportConfiguration =
	                ReportSelectionController.GetReportConfigurationFromBpAndFormType(bpCode, correctFormTypeForExternalPrinting, possibleReportConfigurations);
	        }

	        return reportConfiguration;
	    }

        private void CreateNotification(string message, NotificationType type) {
            if (Notify != null) {
                Notify(new NotificationEventArgs(message, type));
            }
        }
	}
}
