/*
 * Reads the letters of one dunning wizard from the database, runs report actions for them and
 * writes a status back to the wizard record. GetDunningWizardLines returns one line per card and
 * letter. ExecuteAction runs the action for only the first line and returns its result.
 * ExecuteBatchAction wraps every line in ExternalFormPrintingData and hands them all to
 * WorkerClass.Generate on a new thread. The worker runs each line, sends all created emails at the
 * end, and calls UpdateWizardStatus only when the batch finished with no errors and no exception.
 * The keyword constants serve as report parameter names for dunning reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using B1Print.Control.DI;
using B1Print.LRF;
using B1Print.Model;
using B1Print.View;
using Elderix.Utilities;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.DataAccess;
using SBO.UI;

namespace B1Print.Control
{
    public class DunningWizardController
    {
        public const string DunningWizardObjectType = "BOY_DUN";
        public const string SpecialWizardIdKeyword = "$[BOY_DUNNING_WIZARDID]";
        public const string SpecialBpCodeKeyword = "$[BOY_DUNNING_CARDCODE]";
        public const string SpecialLetterNumKeyword = "$[BOY_DUNNING_LETTERNUM]";

        public static List<DunningWizardLine> GetDunningWizardLines(int wizardId, string cardCode)
        {
            // A null or empty card code leaves the extra condition empty, so lines for every card
            // in the wizard are returned.
            string addOnCardConditions = string.Empty;
            if (!string.IsNullOrEmpty(cardCode))
                addOnCardConditions = " AND T0.CardCode='" + StringHelper.PrepareAsSqlValue(cardCode) + "'";

            var qb = new StringBuilder();
            qb.AppendFormat(@"SELECT");
            qb.AppendFormat(@" T0.LetterNum,");
            qb.AppendFormat(@" T0.LetterLvl,");
            qb.AppendFormat(@" T0.Cardcode,");
            qb.AppendFormat(@" T2.WizardName,");
            qb.AppendFormat(@" T1.LangCode,");
            qb.AppendFormat(@" T2.CreateDate,");
            qb.AppendFormat(@" T2.ToDueDate");
            qb.AppendFormat(@" FROM {0} T0", "DWZ2");
            qb.AppendFormat(@" JOIN {0} T1 ON T0.CardCode = T1.CardCode", "OCRD");
            qb.AppendFormat(@" JOIN {0} T2 ON T0.WizardId = T2.WizardId", "ODWZ");
            // Only lines with ChckLine 'N' are read. The GROUP BY folds duplicate rows into one
            // per wizard, card, language, letter number and letter level, and ORDER BY keeps each
            // card's letters together.
            qb.AppendFormat(@" WHERE T0.WizardId='{0}' AND T0.ChckLine='N' {1}", wizardId, addOnCardConditions);
            qb.AppendFormat(@" GROUP BY T0.WizardId, T2.WizardName, T2.CreateDate, T2.ToDueDate, T0.CardCode, T1.LangCode, T0.LetterNum, T0.LetterLvl");
            qb.AppendFormat(@" ORDER BY T0.CardCode");

            var retVal = new List<DunningWizardLine>();
            var recordSet = DataLayer.GetRecords(qb.ToString());
            try
            {
                foreach (IDataLayerReaderRow row in recordSet.Rows)
                {
                    var wizardDescription = row.GetValueAsString("WizardName");

                    retVal.Add(new DunningWizardLine(wizardId, wizardDescription, row.GetValueAsString("CardCode"),
                        row.GetValueAsInteger("LetterNum"), row.GetValueAsString("LetterLvl"),
                        row.GetValueAsInteger("LangCode"), row.GetValueAsDateTime("CreateDate"), row.GetValueAsDateTime("ToDueDate")));
                }
            }
            finally
            {
                // The record set is closed in finally, even when building a line throws.
                recordSet.Close();
            }
            return retVal;
        }
        

        public static void ExecuteBatchAction(B1Form eventForm, int wizardId, List<DunningWizardLine> dunningWizardLines, ReportEvent eReportEvent)
        {
            var selectedLines = new List<ExternalFormPrintingData>();

            foreach (var line in dunningWizardLines)
                selectedLines.Add(new ExternalFormPrintingData(ExternalPrintSource.DunningWizard, "OCRD",
                    line.CardCode,
                    line.LangCode,
                    new DunningWizardData(line.WizardId, line.WizardName, line.LetterNum, line.LetterLevel, line.DueDate, line.ToDueDate)));


            // Returns at once. Progress, errors and the status update are handled by the worker on
            // its own thread, and the form object is shared with that thread.
            new Thread(new WorkerClass(eventForm, wizardId, selectedLines, eReportEvent).Generate).Start();
        }

        public static ExecutionResult ExecuteAction(B1Form eventForm, List<DunningWizardLine> dunningWizardLines, ReportEvent eReportEvent, ReportConfiguration overriddenConfigurationToUse)
        {
            var diRec = new DiReportExecutionController();
            diRec.Notify += new DiReportExecutionController.NotificationDelegate(Module.ShowNotificationFromExecution);

            // Only the first line is used; an empty list returns null without running anything.
            var line = dunningWizardLines.FirstOrDefault();

            if (line != null)
            {
                var formPrintingData = new ExternalFormPrintingData(ExternalPrintSource.DunningWizard, "OCRD", line.CardCode, line.LangCode,
                    new DunningWizardData(line.WizardId, line.WizardName, line.LetterNum, line.LetterLevel, line.DueDate, line.ToDueDate));

                var executionResult = diRec.ReactToNoneBatchRun(eventForm.TypeEx, eReportEvent, formPrintingData, overriddenConfigurationToUse, ExecutionSource.Window);

                return executionResult;
            }

            return null;
        }

        public static int GetWizardId(B1Form eventForm)
        {
            // The wizard is found by the name and creation date held in the form's edit texts 21
            // and 22. The date is compared as a yyyyMMdd string, so only the calendar day takes
            // part.
            string wizardName = eventForm.EditTexts["21"].GetDataSourceValueAsString();
            DateTime createDate = eventForm.EditTexts["22"].GetDataSourceValueAsDateTime();
            return DataLayer.GetValueAsInteger(
                string.Format("SELECT WizardId FROM {0} WHERE WizardName='{1}' AND CreateDate = '{2}'",
                              "ODWZ", StringHelper.PrepareAsSqlValue(wizardName), createDate.ToString("yyyyMMdd")));
        }

        public static string GetStatusFromWizardByWizardId(int wizardId)
        {
            return DataLayer.GetValueAsString(string.Format("SELECT Status FROM {0} WHERE WizardId='{1}'",
                                                            "ODWZ", wizardId));
        }

        public static void UpdateWizardStatus(int wizardId, ReportEvent eReportEvent)
        {
            // Stores the integer value of the report event in the wizard's U_BOY_85_DSTATUS field.
            DataLayer.ExecuteCommand(String.Format("UPDATE {0} SET U_{1} = {2} WHERE WizardId = {3}", "ODWZ", "BOY_85_DSTATUS", Convert.ToInt32(eReportEvent).ToString(), wizardId));
        }

        /// <summary>
        /// Holds everything the background batch needs. The form type is read once in the
        /// constructor, on the calling thread.
        /// </summary>
        private class WorkerClass
        {
            private readonly string _eventFormType;
            private readonly B1Form _eventForm;
            private readonly int _wizardId;
            private readonly List<ExternalFormPrintingData> _selectedLines;
            private readonly ReportEvent _reportEvent;

            public WorkerClass(B1Form eventForm, int wizardId, List<ExternalFormPrintingData> selectedLines, ReportEvent reportEvent)
            {
                _eventFormType = eventForm.TypeEx;
                _eventForm = eventForm;
                _wizardId = wizardId;
                _selectedLines = selectedLines;
                _reportEvent = reportEvent;
            }

            public void Generate()
            {
                var errors = new List<ExecutionError>();
                bool hasExceptions = false;

                try
                {
                    var diRec = new DiReportExecutionController();
                    diRec.Notify += new DiReportExecutionController.NotificationDelegate(Module.ShowNotificationFromExecution);

                    try
                    {
                        // BatchBegin gets the total line count, and BatchIncrementCounter advances
                        // it once per line. BatchEnd runs in the inner finally, so the batch is
                        // closed even when a line throws.
                        diRec.BatchBegin(_selectedLines.Count);


                        var postExecutionResult = new PostExecutionResult();

                        foreach (ExternalFormPrintingData inputFormPrintingData in _selectedLines)
                        {
                            // Each line gets its own batch id and its own PostExecutionResult, so
                            // per-line results can be merged selectively.
                            string uniqueBatchID = Guid.NewGuid().ToString();
                            var theLocalPostExecutionResult = new PostExecutionResult();

                            ExecutionResult executionResult = diRec.ReactToEventBatchRun(_eventFormType,
                                                                                         _reportEvent,
                                                                                         inputFormPrintingData,
                                                                                         theLocalPostExecutionResult, uniqueBatchID, ExecutionSource.Window);

                            // Only executed lines contribute emails. EventParameters is
                            // overwritten each time, so the last executed line's parameters go
                            // with the combined email send.
                            if (executionResult.Executed)
                            {
                                postExecutionResult.CreatedEmails.AddRange(theLocalPostExecutionResult.CreatedEmails);
                                postExecutionResult.EventParameters = theLocalPostExecutionResult.EventParameters;
                            }

                            
                            foreach (var error in executionResult.Errors)
                            {
                                // Each error is prefixed with the translated document label and
                                // the document number, so the error form can tell lines apart.
                                error.Description = SboTranslation.Document + ": " + inputFormPrintingData.DocumentData.DocNum + " - " + error.Description;
                                errors.Add(error);
                            }

                            diRec.BatchIncrementCounter(1);
                        }

                        var controller = new DiCreatedEmailController();
                        controller.Notify += new DiCreatedEmailController.NotificationDelegate(Module.ShowNotificationFromExecution);
                        // All emails collected across the batch are sent in one call after the
                        // loop, and their errors join the line errors.
                        List<KeyValuePair<string, Model.ExecutionError>> emailResult = controller.SendEmails(postExecutionResult.CreatedEmails, _eventForm.TypeEx, ExecutionSource.Window, postExecutionResult.EventParameters);

                        errors.AddRange(emailResult.Select(executionError => executionError.Value));

                        Notification.StatusbarSuccess(Translation.PrintingComplete);
                    }
                    finally
                    {
                        diRec.BatchEnd();
                    }
                }
                catch (Exception e)
                {
                    hasExceptions = true;
                    Addon.ShowError(e);
                }
                finally
                {
                    // Any collected error opens the error form and skips the status update. The
                    // status is written only when there were no errors and no exception.
                    if (errors.Count > 0)
                    {
                        ExecutionErrorForm.OpenForm(errors);
                    }
                    else
                    {
                        if (!hasExceptions)
                            UpdateWizardStatus(_wizardId, _reportEvent);
                    }
                }
            }

        }
    }
}
