/*
 * Builds a Crystal report for the current form from its stored configuration. Each configured
 * parameter is turned into a value, and then the report is saved, printed and/or opened, depending
 * on which action flags are set. The save and print actions each load their own ReportDocument and
 * close it in a finally block. The save path and printer text go through ReplaceDynamicContent,
 * which calls GetSqlValuesToSet first. Any exception from the actions ends in
 * CheckForMissingCrystalRuntime. The messages collected along the way decide the final success
 * notice.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CrystalDecisions.CrystalReports.Engine;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.UI;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.CrystalReport.Control;
using UniversalFunctions.Functions.CrystalReport.Model;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.CrystalReport
{
    public class Function : IFunction
    {
        /// <summary>
        /// A missing current form throws. A missing configuration or report section only shows a
        /// statusbar error and returns, with nothing generated.
        /// </summary>
        public void ActivateFunction(IFunctionActivationArguments activationsArguments) {
            if (activationsArguments.CurrentForm == null) {
                throw new Exception(Translation.InOrderToActivateACrystalReport);
            }

            Notification.StatusbarWarning(Translation.GeneratingCrystalReportPleaseWait);
            var configuration = ConfigurationController.GetConfiguration(activationsArguments.Code);
            if (configuration == null || configuration.CrystalReport == null) {
                Notification.StatusbarError(Translation.WantedFunctionNotFoundInConfiguration);
                return;
            }

            var crystalReport = configuration.CrystalReport.Clone();
            var parameters = new Dictionary<string, object>();
            // Each value is resolved in this order: special keywords; then an exact OBJECTID@ or
            // DOCKEY@ (any case) is swapped for a value taken from the form; then $[NULL] turns
            // the value into null; otherwise form-data keywords and the special SQL replacement
            // are applied. Example: "docKey@" is uppercased to "DOCKEY@", so it becomes the form's
            // doc key.
            foreach (var parameter in crystalReport.Parameters) {
                var parameterName = parameter.Parameter;
                // Parameters with an empty name are skipped and never reach the report.
                if (parameterName == string.Empty) {
                    continue;
                }

                object value = parameter.Value;
                value = Module.ReplaceSpecialKeywords(value.ToString(), true);
                if (value.ToString().ToUpperInvariant() == "OBJECTID@") {
                    value = B1CrystalReportKeywords.GetCrystalReportObjectId(activationsArguments.CurrentForm.TypeEx);
                }
                if (value.ToString().ToUpperInvariant() == "DOCKEY@") {
                    value = B1CrystalReportKeywords.GetCrystalReportDocKey(activationsArguments.CurrentForm);
                }
                // $[NULL] matches in any letter case and anywhere in the text, so "x$[null]" also
                // gives null, and the dynamic-data replacement is then skipped.
                if (Regex.IsMatch(value.ToString(), "\\$\\[NULL\\]", RegexOptions.IgnoreCase)) {
                    value = null;
                } else {
                    value = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow, activationsArguments.CurrentForm, value.ToString(), DynamicItemDataOutputStyle.SqlStyle, activationsArguments.CommonEvent.FormDataObjectKey);
                    value = B1DynamicSyntax.HandleSpecialSqlReplacement(value.ToString());
                }
                // When names repeat, the first configured entry wins and later ones are dropped.
                if (!parameters.ContainsKey(parameterName)) {
                    parameters.Add(parameterName, value);
                }
            }

            GC.Collect();

            // This check runs after the parameters are resolved, so keyword lookups still happen
            // when there is no report file.
            if (crystalReport.File == null) {
                Notification.MessageBox(Translation.NoReportToView);
                return;
            }

            // Gets one line for each successful save or print. Opening adds nothing, so an
            // open-only run shows no success notice.
            var completedOperations = string.Empty;
            try {
                if (crystalReport.ActionSaveReport) {
                    ReportDocument saveReport = null;
                    try {
                        // Each action loads its own document with the same parameters, so enabling
                        // both save and print generates the report twice.
                        saveReport = CrystalReportDocumentController.GetReport(crystalReport.DataSource, crystalReport.File, parameters);
                        if (saveReport != null) {
                            try {
                                var savePath = crystalReport.SaveFilePath;
                                savePath = ReplaceDynamicContent(activationsArguments, savePath);
                                CrystalReportSaver.Save(saveReport, crystalReport.SaveFormat, savePath, crystalReport.OpenAfterGeneration);
                                completedOperations += Translation.CrystalReportWasSavedTo + " " + savePath + " " + Translation.AsType + " " + crystalReport.SaveFormat + Environment.NewLine;
                            } catch (SaveReportException ex) {
                                Notification.MessageBox(ex.Message);
                            }
                        }
                    } finally {
                        // Runs even when saving throws, so the loaded document is closed and
                        // disposed before the next action.
                        if (saveReport != null) {
                            saveReport.Close();
                            saveReport.Dispose();
                            GC.Collect();
                        }
                    }
                }

                if (crystalReport.ActionPrintReport) {
                    ReportDocument printReport = null;
                    try {
                        printReport = CrystalReportDocumentController.GetReport(crystalReport.DataSource, crystalReport.File, parameters);
                        if (printReport != null) {
                            var printer = crystalReport.Printer;
                            printer = ReplaceDynamicContent(activationsArguments, printer);
                            CrystalReportPrinter.Print(printReport, printer, crystalReport.NumberOfCopies);
                            // This runs after Print, so an empty printer only changes the message
                            // text to the default-printer label.
                            if (printer == string.Empty) {
                                printer = "(" + Translation.DefaultPrinter + ")";
                            }
                            completedOperations += Translation.CrystalReportWasPrintedTo + " " + printer + Environment.NewLine;
                        }
                    } finally {
                        if (printReport != null) {
                            printReport.Close();
                            printReport.Dispose();
                            GC.Collect();
                        }
                    }
                }

                if (crystalReport.ActionOpenReport) {
                    var openReport = CrystalReportDocumentController.GetReport(crystalReport.DataSource, crystalReport.File, parameters);
                    if (openReport != null) {
                        // The displayer gets the configured report definition, not the clone the
                        // parameters came from.
                        CrystalReportDisplayer.Show(configuration.CrystalReport, openReport);
                    }
                }

                // BubbleEvent is set only if no earlier step threw, because an exception skips
                // straight to the catch.
                if (crystalReport.BlockEvent) {
                    activationsArguments.CommonEvent.BubbleEvent = false;
                }
            } catch (Exception ex) {
                CheckForMissingCrystalRuntime(ex);
            }

            if (completedOperations != string.Empty) {
                // When the report is also opened, the results show in a message box; otherwise
                // they go to a success statusbar message.
                if (crystalReport.ActionOpenReport) {
                    Notification.MessageBox(Translation.TheFollowingOperationsWereSuccessfullyCompleted + Environment.NewLine + completedOperations);
                    return;
                }
                Notification.StatusbarSuccess(Translation.TheFollowingOperationsWereSuccessfullyCompleted + ": " + completedOperations);
            }
        }

        /// <summary>
        /// An error is treated as a missing runtime when its message contains CRYSTALDECISIONS in
        /// any case; that case offers to open a download page. Any other error shows a message box
        /// with the exception text.
        /// </summary>
        private static void CheckForMissingCrystalRuntime(Exception ex) {
            if (ex.Message.ToUpperInvariant().Contains("CRYSTALDECISIONS")) {
                if (Notification.Prompt("Could not launch report since it was detected that the Crystal Report Runtime Enviroment was not installed. Go to the download page?")) {
                    SBO.Businesslogic.ExternalLauncher.Run("http://www.vendor-site.example/sbo");
                }
            } else {
                Notification.MessageBox(string.Format("{0} ({1})", Translation.ErrorDuringGenerationOfCrystalReport, ex.Message));
            }
        }

        /// <summary>
        /// Resolves an optional leading "SQL:" query first, then form keywords, then the $[DATE],
        /// $[TIME] and $[LONGTIME] tokens. Each token matches in any case, and every occurrence is
        /// replaced.
        /// </summary>
        private static string ReplaceDynamicContent(IFunctionActivationArguments activationsArguments, string inputString) {
            inputString = GetSqlValuesToSet(activationsArguments.CurrentForm, activationsArguments.CommonEvent.TargetRow, inputString, activationsArguments);
            inputString = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow, activationsArguments.CurrentForm, inputString, DynamicItemDataOutputStyle.SqlStyle, activationsArguments.CommonEvent.FormDataObjectKey);

            if (Regex.IsMatch(inputString, "\\$\\[DATE\\]", RegexOptions.IgnoreCase)) {
                // Uses the current culture's format. Characters that are invalid in file names
                // become '_', so a date written with '/' separators gets '_' in their place, which
                // keeps it usable in a save path.
                var date = DateTime.Today.ToShortDateString();
                date = Path.GetInvalidFileNameChars().Aggregate(date, (current, invalidChar) => current.Replace(invalidChar, '_'));
                inputString = Regex.Replace(inputString, "\\$\\[DATE\\]", date, RegexOptions.IgnoreCase);
            }
            if (Regex.IsMatch(inputString, "\\$\\[TIME\\]", RegexOptions.IgnoreCase)) {
                var time = DateTime.Now.ToShortTimeString();
                time = Path.GetInvalidFileNameChars().Aggregate(time, (current, invalidChar) => current.Replace(invalidChar, '_'));
                inputString = Regex.Replace(inputString, "\\$\\[TIME\\]", time, RegexOptions.IgnoreCase);
            }
            if (Regex.IsMatch(inputString, "\\$\\[LONGTIME\\]", RegexOptions.IgnoreCase)) {
                var longTime = DateTime.Now.ToLongTimeString();
                longTime = Path.GetInvalidFileNameChars().Aggregate(longTime, (current, invalidChar) => current.Replace(invalidChar, '_'));
                inputString = Regex.Replace(inputString, "\\$\\[LONGTIME\\]", longTime, RegexOptions.IgnoreCase);
            }
            return inputString;
        }

        /// <summary>
        /// Only text starting with "SQL:" in any case is a query. The four-character prefix is
        /// removed, form keywords are substituted, and the query's result as a string is returned.
        /// Example: "sql:SELECT 1" runs "SELECT 1". Any other text is returned unchanged.
        /// </summary>
        public static string GetSqlValuesToSet(B1Form eventForm, int row, string valueToSet, IFunctionActivationArguments activationArguments) {
            if (valueToSet.ToUpperInvariant().StartsWith("SQL:")) {
                valueToSet = DataLayer.GetValueAsString(DynamicItemData.ReplaceDynamicKeywordsWithData(row, eventForm, valueToSet.Substring(4), activationArguments.CommonEvent.FormDataObjectKey));
            }
            return valueToSet;
        }
    }
}
