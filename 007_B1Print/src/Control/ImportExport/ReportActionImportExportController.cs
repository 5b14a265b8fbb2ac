/*
 * Moves report-action definitions between XML files, the form's data sources and the user-defined
 * object "BOY_85_REPORTACTION". On import, GetXmlData parses a file into a ReportAction. That
 * action then either fills an open form (ImportFromXml) or becomes a new object record for each
 * file (ImportAll). On export, GetFormData reads the form, or a caller supplies the actions, and
 * SetXmlData writes them out. Each path switches on ReportActionType and hands the type-specific
 * part to one matching helper, so element names, data-source field names and object field names
 * must stay in step across all the read and write helpers; language files travel only with save
 * and email actions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using B1Print.LRF;
using B1Print.Model;
using SBO.DI;
using SBO.UI;
using SBO.UI.FormItems;

namespace B1Print.Control.ImportExport
{

    /// <summary>
    /// All members are static and the class keeps no fields. Each call works only on its arguments:
    /// the form passed in and the files at the given paths.
    /// </summary>
    public static class ReportActionImportExportController
    {

        /// <summary>
        /// Element names of the exported XML. The readers match child elements by these names and
        /// the writers emit them, so renaming a constant stops files already exported from being
        /// read.
        /// </summary>
        private struct XmlStructure
        {
            /// <summary>
            /// The reader accepts a file only if this element is present somewhere in it.
            /// GetXmlData and IsReportAction both use this check.
            /// </summary>
            public const string Root = "BOY_B1PRINT_REPORT_ACTION";

            public const string Code = "Code";
            public const string Name = "Name";
            public const string Remarks = "Remarks";
            public const string Type = "Type";
            public const string ShowReportViewerType = "ShowReportViewerType";

            public const string SaveReportFileType = "SaveReportFileType";
            public const string SaveReportFileTemplate = "SaveReportFileTemplate";
            public const string SaveReportOpenFileAfterGeneration = "SaveReportOpenFileAfterGeneration";

            public const string PrintReportPrinter = "PrintReportPrinter";
            public const string PrintReportNumberOfCopies = "PrintReportNumberOfCopies";
            public const string PrintReportUsePrinterDialog = "PrintReportUsePrinterDialog";

            public const string EmailReportSubject = "EmailReportSubject";
            public const string EmailReportBody = "EmailReportBody";
            public const string EmailReportBodyFormat = "EmailReportBodyFormat";
            public const string EmailReportAttachmentTemplate = "EmailReportAttachmentTemplate";
            public const string EmailReportAttachmentType = "EmailReportAttachmentType";
            public const string EmailReportAdditionalAttachments = "EmailReportAdditionalAttachments";
            public const string EmailReportDeliveryType = "EmailReportDeliveryType";
            public const string EmailReportDeliveryTypeServer = "EmailReportDeliveryTypeServer";
            public const string EmailReportOutlookSaveAsDraft = "EmailReportOutlookSaveAsDraft";
            public const string EmailReportOutlookSaveAsDraftServer = "EmailReportOutlookSaveAsDraftServer";
            public const string EmailReportSmtpConfiguration = "EmailReportSmtpConfiguration";
            public const string EmailReportSmtpConfigurationServer = "EmailReportSmtpConfigurationServer";
            public const string EmailReportExchangeConfiguration = "EmailReportExchangeConfiguration";
            public const string EmailReportExchangeConfigurationServer = "EmailReportExchangeConfigurationServer";
            public const string EmailReportExchangeDraft = "EmailReportExchangeDraft";
            public const string EmailReportExchangeDraftServer = "EmailReportExchangeDraftServer";
            public const string EmailReportGroupEmails = "EmailReportGroupEmails";
            public const string EmailReportGroupType = "EmailReportGroupType";
            public const string EmailReportRecipients = "EmailReportRecipients";
            /// <summary>
            /// Recipient rows and sub-action rows both use the element name "Entry". The readers
            /// find them with a document-wide tag search, so every Entry element in the file is
            /// picked up by whichever reader runs.
            /// </summary>
            public const string EmailReportRecipientsEntry = "Entry";
            public const string EmailReportRecipientsEntryToCcBcc = "ToCcBcc";
            public const string EmailReportRecipientsEntryEmailToUse = "EmailToUse";
            public const string EmailReportRecipientsEntryDirectEmail = "DirectEmail";
            public const string EmailReportRecipientsEntryEmailCategory = "EmailCategory";

            public const string SqlActionSqlToExecute = "SqlActionSqlToExecute";

            public const string MultipleActions = "MultipleActions";
            public const string MultipleActionsEntry = "Entry";
            public const string MultipleActionsEntryAction = "Action";

            /// <summary>
            /// Sits at root level next to Code, Name, Remarks and Type, and is written as "Y" or
            /// "N".
            /// </summary>
            public const string MarkAsPrinted = "MarkAsPrinted";
        }

        #region Import

        /// <summary>
        /// Loads one exported file into an open form. The file is parsed completely before the form
        /// is touched, so a parse error leaves the form unchanged. Nothing is saved to the database
        /// here; only the data sources and the two matrices named by the UIDs change.
        /// </summary>
        public static void ImportFromXml(string path, B1Form eventForm, string emailRecipientsMattrixUid,
            string multipleActionsMatrixUid)
        {
            ReportAction reportAction = GetXmlData(path);
            SetFormData(eventForm, reportAction, emailRecipientsMattrixUid, multipleActionsMatrixUid);
        }

        /// <summary>
        /// Adds one object record for each file. The dictionary key is the XML path, and the value
        /// tells whether a new code is generated (true) or the file's code is kept (false). When
        /// adding an action fails, the user is asked whether to go on, and declining stops before
        /// the next file is added.
        /// </summary>
        public static void ImportAll(Dictionary<string, bool> files)
        {
            // Set only from the catch block below, once the user declines to continue after a
            // failed action.
            bool abortedByUser = false;
            foreach (var file in files)
            {
                ReportAction reportAction = GetXmlData(file.Key);
                // Leaves the loop before the current file is added when the user declined the
                // prompt for an earlier file.
                if (abortedByUser) break;
                try
                {
                    // The returned code is the one actually stored. It differs from
                    // reportAction.Code when a new code was requested, and the language import
                    // below is keyed on it so the language rows attach to the new record.
                    string code = AddReportActionToUdo(reportAction, file.Value);
                    switch (reportAction.Type)
                    {
                        // Only save and email actions carry a language file. Every other type goes
                        // straight to the next file.
                        default: continue;
                        case ReportActionType.SaveReport:
                        case ReportActionType.EmailReport:
                            // The language file name is derived from the XML path, which pairs it
                            // with the file Export and ExportAll write beside the XML. A missing
                            // language file is simply skipped and is not an error.
                            string langFileName = ReportActionImportExportHelpers.GetLanguageFileName(file.Key);
                            if (File.Exists(langFileName))
                            {
                                ReportActionLanguageImportExport.ImportReportActionLanguageFile(
                                    code,
                                    langFileName,
                                    reportAction.Type);
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // The prompt text is built from the action code and the exception message. A
                    // false answer from Notification.Prompt marks the import as aborted; a true
                    // answer lets the loop move on to the next file.
                    if (!Notification.Prompt(
                            string.Format(Translation.ErrorDuringImportOfActionContinueImport, reportAction.Code,
                                          ex.Message,
                                          Environment.NewLine)))
                    {
                        abortedByUser = true;
                    }
                }
            }
            // Runs once after the loop, whether it finished or was aborted, so actions added
            // before an abort are still picked up by the refreshed caches and event filter.
            ReportConfigurationController.RefreshCachedConfigurations();
            SBO.QuariFen.Addon.SetupEventFilter();
        }

        /// <summary>
        /// Builds and adds one object record in three stages: header fields shared by all types,
        /// the fields of the one type-specific part, then child lines for email recipients or
        /// sub-actions. Returns the code written to the record. A type without a case, such as
        /// NotDefined, throws before anything is added.
        /// </summary>
        private static string AddReportActionToUdo(ReportAction reportAction, bool assignNewCode)
        {
            var userObject = new B1UserObjectMasterData("BOY_85_REPORTACTION");
            // With assignNewCode, the next code is suggested with the prefix "RA-". Otherwise the
            // code from the file is reused unchanged.
            string newCode = assignNewCode
                ? AutoCodeController.SuggestNextConfigurationCode("RA-", "BOY_85_ACTION")
                : reportAction.Code;
            // Code and Name are plain fields and the rest are user fields with the "U_" prefix.
            // These are the same names SetFormData writes to the "@BOY_85_ACTION" data source.
            userObject["Code"].ValueAsString = newCode;
            userObject["Name"].ValueAsString = reportAction.Name;
            // The enum is stored as its integer, the same integer SetXmlData writes to the Type
            // element and GetXmlData casts back. The numbering of ReportActionType therefore has
            // to stay fixed between export and import.
            userObject["U_BOY_TYPE"].ValueAsInteger = (int) reportAction.Type;
            userObject["U_BOY_REMARKS"].ValueAsString = reportAction.Remarks;
            userObject["U_BOY_MARKASPRINT"].ValueAsBoolean = reportAction.MarkAsPrinted;
            // Only the part that matches the type is read. For an action built by GetXmlData the
            // other five parts are null.
            switch (reportAction.Type)
            {
                case ReportActionType.ShowReport:
                    userObject["U_BOY_SHOW_VIEWER"].ValueAsInteger =
                        (int) reportAction.ReportActionShow.ReportViewerType;
                    break;
                case ReportActionType.PrintReport:
                    userObject["U_BOY_PRINT_COPIES"].ValueAsInteger =
                        reportAction.ReportActionPrint.NumberOfCopies;
                    userObject["U_BOY_PRINT_NAME"].ValueAsString =
                        reportAction.ReportActionPrint.PrinterName;
                    userObject["U_BOY_PRINT_DIALOG"].ValueAsBoolean =
                        reportAction.ReportActionPrint.UsePrinterDialog;
                    break;
                case ReportActionType.SaveReport:
                    userObject["U_BOY_SAVE_OPEN"].ValueAsBoolean =
                        reportAction.ReportActionSave.OpenAfterGeneration;
                    userObject["U_BOY_SAVE_TYPE"].ValueAsInteger =
                        (int) reportAction.ReportActionSave.ReportExportType;
                    userObject["U_BOY_SAVE_FILE"].ValueAsString =
                        reportAction.ReportActionSave.GetTemplateFileName();
                    break;
                case ReportActionType.SqlAction:
                    userObject["U_BOY_PRINT_SQL"].ValueAsString =
                        reportAction.ReportActionSql.Sql;
                    break;
                case ReportActionType.EmailReport:
                    userObject["U_BOY_MAIL_ATTFILE"].ValueAsString =
                        reportAction.ReportActionEmail.GetAttachmentFileTemplate();
                    userObject["U_BOY_MAIL_ATTTYPE"].ValueAsInteger =
                        (int) reportAction.ReportActionEmail.AttachmentType;
                    userObject["U_BOY_MAIL_ADDATT"].ValueAsString =
                        reportAction.ReportActionEmail.AdditionalAttachments;
                    userObject["U_BOY_MAIL_BODY"].ValueAsString =
                        reportAction.ReportActionEmail.GetBody();
                    userObject["U_BOY_MAIL_BODYFOR"].ValueAsInteger =
                        (int) reportAction.ReportActionEmail.BodyFormat;
                    userObject["U_BOY_MAIL_DELI"].ValueAsInteger =
                        (int) reportAction.ReportActionEmail.DeliveryMethod;
                    userObject["U_BOY_MAIL_GROUP"].ValueAsBoolean =
                        reportAction.ReportActionEmail.GroupEmails;
                    userObject["U_BOY_MAIL_GROUPTYPE"].ValueAsInteger =
                        (int) reportAction.ReportActionEmail.GroupType;
                    userObject["U_BOY_MAIL_ODRAFT"].ValueAsBoolean =
                        reportAction.ReportActionEmail.OutlookDraft;
                    // These two field names come from the Tables constants with "U_" prepended.
                    // SetFormDataEmail and GetFormDataFromEmail build the names the same way.
                    userObject["U_" + Tables.ReportAction.Fields.Email.ExchangeDraft].ValueAsBoolean =
                        reportAction.ReportActionEmail.ExchangeDraft;
                    userObject["U_" + Tables.ReportAction.Fields.Email.ExchangeDraftServer].ValueAsBoolean =
                        reportAction.ReportActionEmail.ExchangeDraftServer;
                    userObject["U_BOY_MAIL_DELIS"].ValueAsInteger =
                        (int) reportAction.ReportActionEmail.DeliveryMethodServer;
                    userObject["U_BOY_MAIL_ODRAFTS"].ValueAsString =
                        reportAction.ReportActionEmail.OutlookDraftServer ? "Y" : "N";
                    // A null configuration leaves its field unset on the new record. Each of the
                    // four configuration codes is copied only when its object is present.
                    if (reportAction.ReportActionEmail.SmtpConfiguration != null)
                    {
                        userObject["U_BOY_SMTP_CONFIG"].ValueAsString =
                            reportAction.ReportActionEmail.SmtpConfiguration.Code;
                    }
                    if (reportAction.ReportActionEmail.SmtpConfigurationServer != null)
                    {
                        userObject["U_BOY_SMTP_CONFIGS"].ValueAsString =
                            reportAction.ReportActionEmail.SmtpConfigurationServer.Code;
                    }
                    if (reportAction.ReportActionEmail.ExchangeConfiguration != null)
                    {
                        userObject["U_BOY_EXCH_CONFIG"].ValueAsString =
                            reportAction.ReportActionEmail.ExchangeConfiguration.Code;
                    }
                    if (reportAction.ReportActionEmail.ExchangeConfigurationServer != null)
                    {
                        userObject["U_BOY_EXCG_CONFIG"].ValueAsString =
                            reportAction.ReportActionEmail.ExchangeConfigurationServer.Code;
                    }
                    userObject["U_BOY_MAIL_SUBJECT"].ValueAsString =
                        reportAction.ReportActionEmail.GetSubject();
                    // Recipients go to the child table "BOY_85_ACTION_L03", one line per recipient
                    // in list order. An empty list adds no lines.
                    B1UserObjectLineCollection linesReceipients = userObject.Childs["BOY_85_ACTION_L03"].Lines;
                    foreach (ReportActionEmailRecipient recipient in reportAction.ReportActionEmail.Recipients)
                    {
                        B1UserObjectLine newLinesReceipients = linesReceipients.Add();
                        newLinesReceipients["U_BOY_DIRECTMAILEX"].ValueAsString = recipient.DirectEmail;
                        newLinesReceipients["U_BOY_EMAILTYPE"].ValueAsInteger = (int) recipient.EmailType;
                        newLinesReceipients["U_BOY_TO_CC_BCC"].ValueAsInteger = (int) recipient.Type;
                        newLinesReceipients["U_BOY_EMAILCAT"].ValueAsString = recipient.EmailCategory;
                    }
                    break;
                case ReportActionType.MultipleActions:
                    // Sub-actions are stored by code only in the child table "BOY_85_ACTION_L01".
                    // The codes are taken exactly as they stand in the file, and the referenced
                    // actions are neither looked up nor added here.
                    B1UserObjectLineCollection linesActions =
                        userObject.Childs["BOY_85_ACTION_L01"].Lines;
                    foreach (ReportAction act in reportAction.ReportActionMultiple.SubActions)
                    {
                        B1UserObjectLine newLinesActions = linesActions.Add();
                        newLinesActions["U_BOY_SUBACTION"].ValueAsString = act.Code;
                    }
                    break;
                // NotDefined lands here. That is the value GetXmlData keeps when the file has no
                // Type element, so such a file is never added.
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // The record is written only here, after every field and child line has been set. An
            // exception earlier in the method therefore adds nothing.
            userObject.Add();
            return newCode;
        }

        /// <summary>
        /// Fills an open form from an action: header fields first, then the pane, then the
        /// type-specific part through one helper. The form is unfrozen on both success and failure.
        /// Any exception is rethrown with its message wrapped in "Error setting data (...)".
        /// </summary>
        private static void SetFormData(B1Form eventForm, ReportAction action, string emailRecipientsMatrixUid,
            string multipleActionsMatrixUid)
        {
            try
            {
                // Freezing stops the form from redrawing after each SetValue. A freeze without a
                // matching UnFreeze would leave the form frozen, which is why the catch block
                // unfreezes too.
                eventForm.Freeze();
                B1DBDatasource dbds = eventForm.DBDatasources["@BOY_85_ACTION"];
                dbds.SetValue("Code", action.Code);
                dbds.SetValue("Name", action.Name);
                dbds.SetValue("U_BOY_REMARKS", action.Remarks);
                dbds.SetValue("U_BOY_TYPE", (int) action.Type);
                dbds.SetValue("U_BOY_MARKASPRINT", action.MarkAsPrinted);
                // The pane level is the type's integer, so the form shows the pane whose number
                // equals the enum value. Renumbering the enum changes which pane opens.
                eventForm.PaneLevel = (int) action.Type;
                // A type without a case, such as NotDefined, sets only the header fields.
                switch (action.Type)
                {
                    case ReportActionType.ShowReport:
                        SetFormDataShow(dbds, action.ReportActionShow);
                        break;
                    case ReportActionType.PrintReport:
                        SetFormDataPrint(dbds, action.ReportActionPrint);
                        break;
                    case ReportActionType.SaveReport:
                        SetFormDataSave(dbds, action.ReportActionSave);
                        break;
                    case ReportActionType.SqlAction:
                        SetFormDataSql(dbds, action.ReportActionSql);
                        break;
                    case ReportActionType.EmailReport:
                        SetFormDataEmail(eventForm, dbds, emailRecipientsMatrixUid, action.ReportActionEmail);
                        break;
                    case ReportActionType.MultipleActions:
                        SetFormDataMultipleActions(eventForm, multipleActionsMatrixUid, action.ReportActionMultiple);
                        break;
                }
                // Update runs after UnFreeze so the form redraws once with all the new values.
                eventForm.UnFreeze();
                eventForm.Update();
            }
            catch (Exception ex)
            {
                // The original exception is replaced, and only its message is carried into the new
                // one.
                eventForm.UnFreeze();
                throw new Exception("Error setting data (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// The SQL text is copied into the field unchanged.
        /// </summary>
        private static void SetFormDataSql(B1DBDatasource dbds, ReportActionSql reportActionSql)
        {
            dbds.SetValue("U_BOY_PRINT_SQL", reportActionSql.Sql);
        }

        /// <summary>
        /// Copies every email setting to the header data source and rebuilds the recipient rows.
        /// Boolean flags are written as "Y" or "N" and enums as integers, which is what
        /// GetFormDataFromEmail reads back.
        /// </summary>
        private static void SetFormDataEmail(B1Form eventForm, B1DBDatasource dbds, string emailRecipientsMatrixUid,
            ReportActionEmail actionEmail)
        {
            dbds.SetValue("U_BOY_MAIL_ATTFILE", actionEmail.GetAttachmentFileTemplate());
            dbds.SetValue("U_BOY_MAIL_ATTTYPE", (int) actionEmail.AttachmentType);
            dbds.SetValue("U_BOY_MAIL_ADDATT",
                          actionEmail.AdditionalAttachments);
            dbds.SetValue("U_BOY_MAIL_BODY", actionEmail.GetBody());
            dbds.SetValue("U_BOY_MAIL_BODYFOR", (int) actionEmail.BodyFormat);
            dbds.SetValue("U_BOY_MAIL_DELI",
                          (int) actionEmail.DeliveryMethod);
            // GetFormDataFromEmail compares this field with "Y" exactly, so no other spelling of
            // true is written.
            dbds.SetValue("U_BOY_MAIL_GROUP",
                          actionEmail.GroupEmails ? "Y" : "N");
            dbds.SetValue("U_BOY_MAIL_GROUPTYPE", (int) actionEmail.GroupType);
            dbds.SetValue("U_BOY_MAIL_ODRAFT",
                          actionEmail.OutlookDraft ? "Y" : "N");
            dbds.SetValue("U_BOY_MAIL_SUBJECT", actionEmail.GetSubject());
            // A missing configuration writes an empty string instead of being skipped, which
            // clears any code left in the data source from the record shown before. The other
            // three configuration fields below follow the same rule.
            if (actionEmail.SmtpConfiguration != null)
            {
                dbds.SetValue("U_BOY_SMTP_CONFIG", actionEmail.SmtpConfiguration.Code);
            }
            else
            {
                dbds.SetValue("U_BOY_SMTP_CONFIG", string.Empty);
            }
            dbds.SetValue("U_BOY_MAIL_DELIS",
                          (int) actionEmail.DeliveryMethodServer);
            dbds.SetValue("U_BOY_MAIL_ODRAFTS",
                          actionEmail.OutlookDraftServer ? "Y" : "N");
            if (actionEmail.SmtpConfigurationServer != null)
            {
                dbds.SetValue("U_BOY_SMTP_CONFIGS", actionEmail.SmtpConfigurationServer.Code);
            }
            else
            {
                dbds.SetValue("U_BOY_SMTP_CONFIGS", string.Empty);
            }
            if (actionEmail.ExchangeConfiguration != null)
            {
                dbds.SetValue("U_BOY_EXCH_CONFIG",
                              actionEmail.ExchangeConfiguration.Code);
            }
            else
            {
                dbds.SetValue("U_BOY_EXCH_CONFIG",
                              string.Empty);
            }
            if (actionEmail.ExchangeConfigurationServer != null)
            {
                dbds.SetValue("U_BOY_EXCG_CONFIG",
                              actionEmail.ExchangeConfigurationServer.Code);
            }
            else
            {
                dbds.SetValue("U_BOY_EXCG_CONFIG",
                              string.Empty);
            }
            dbds.SetValue("U_" + Tables.ReportAction.Fields.Email.ExchangeDraft,
                          actionEmail.ExchangeDraft ? "Y" : "N");
            dbds.SetValue("U_" + Tables.ReportAction.Fields.Email.ExchangeDraftServer,
                          actionEmail.ExchangeDraftServer ? "Y" : "N");

            // Recipients live in the child data source "@BOY_85_ACTION_L03", one record per
            // recipient, at indices 0 to Count-1.
            B1DBDatasource dbdl = eventForm.DBDatasources["@BOY_85_ACTION_L03"];
            // Clearing first drops the rows of the previously shown record. InsertRecord(c) then
            // adds the row at the same index the SetValue calls address; for example, three
            // recipients give records 0, 1 and 2.
            dbdl.Clear();
            for (int c = 0; c < actionEmail.Recipients.Count; c++)
            {
                dbdl.InsertRecord(c);
                dbdl.SetValue("U_BOY_DIRECTMAILEX", c, actionEmail.Recipients[c].DirectEmail);
                dbdl.SetValue("U_BOY_EMAILTYPE", c, (int) actionEmail.Recipients[c].EmailType);
                dbdl.SetValue("U_BOY_TO_CC_BCC", c, (int) actionEmail.Recipients[c].Type);
                dbdl.SetValue("U_BOY_EMAILCAT", c, actionEmail.Recipients[c].EmailCategory);
            }
            // LoadFromDataSource copies the rebuilt rows into the matrix so the screen shows them.
            // UpdateRowHeaderNumbers then renumbers the row headers to match.
            B1Matrix matrix = eventForm.Matrixes[emailRecipientsMatrixUid];
            matrix.LoadFromDataSource();
            matrix.UpdateRowHeaderNumbers();
        }

        private static void SetFormDataMultipleActions(B1Form eventForm, string multipleActionsMatrixUid,
            ReportActionMultiple reportActionMultiple)
        {
            B1DBDatasource dbds = eventForm.DBDatasources["@BOY_85_ACTION_L01"];
            dbds.Clear();
            for (int c = 0; c < reportActionMultiple.SubActions.Count; c++)
            {
                dbds.InsertRecord(c);
                dbds.SetValue("U_BOY_SUBACTION", c, reportActionMultiple.SubActions[c].Code);
            }
            B1Matrix matrix = eventForm.Matrixes[multipleActionsMatrixUid];
            matrix.LoadFromDataSource();
            matrix.UpdateRowHeaderNumbers();
        }

        /// <summary>
        /// Writes the template name, the export type as an integer and the open flag as "Y"/"N".
        /// GetFormDataFromSave reads these same three fields.
        /// </summary>
        private static void SetFormDataSave(B1DBDatasource dbds, ReportActionSave reportActionSave)
        {
            dbds.SetValue("U_BOY_SAVE_FILE", reportActionSave.GetTemplateFileName());
            dbds.SetValue("U_BOY_SAVE_TYPE", (int) reportActionSave.ReportExportType);
            dbds.SetValue("U_BOY_SAVE_OPEN", reportActionSave.OpenAfterGeneration ? "Y" : "N");
        }

        /// <summary>
        /// Writes the copy count as an integer and the dialog flag as "Y"/"N". GetFormDataFromPrint
        /// compares the dialog flag with "Y".
        /// </summary>
        private static void SetFormDataPrint(B1DBDatasource dbds, ReportActionPrint reportActionPrint)
        {
            dbds.SetValue("U_BOY_PRINT_NAME", reportActionPrint.PrinterName);
            dbds.SetValue("U_BOY_PRINT_COPIES", reportActionPrint.NumberOfCopies);
            dbds.SetValue("U_BOY_PRINT_DIALOG", reportActionPrint.UsePrinterDialog ? "Y" : "N");
        }

        /// <summary>
        /// The viewer type is stored as its integer and cast back in GetFormDataFromShow.
        /// </summary>
        private static void SetFormDataShow(B1DBDatasource dbds, ReportActionShow reportActionShow)
        {
            dbds.SetValue("U_BOY_SHOW_VIEWER", (int) reportActionShow.ReportViewerType);
        }

        #endregion Import

        #region ImportFromXmlFile

        /// <summary>
        /// Parses an exported file into a ReportAction. Header fields come from the direct children
        /// of the first root element. The Type value then selects one type-specific reader, and
        /// every other part stays null. Any error, including a missing root or a non-numeric number
        /// field, is rethrown as "Error parsing XML File (...)" with the original message inside.
        /// </summary>
        public static ReportAction GetXmlData(string path)
        {
            // These are the values kept when an element is absent from the file: empty strings,
            // false, and NotDefined for the type.
            string code = string.Empty;
            string name = string.Empty;
            string remarks = string.Empty;
            bool markAsPrint = false;
            ReportActionType reportActionType = ReportActionType.NotDefined;
            ReportActionEmail reportActionEmail = null;
            ReportActionMultiple reportActionMultiple = null;
            ReportActionPrint reportActionPrint = null;
            ReportActionSave reportActionSave = null;
            ReportActionSql reportActionSql = null;
            ReportActionShow reportActionShow = null;

            try
            {
                // Load reads the whole file, and malformed XML throws at this point, to be wrapped
                // by the catch below.
                var xmlDataDocument = new XmlDataDocument();
                xmlDataDocument.Load(path);

                // This check sits inside the try, so the caller sees the message wrapped as "Error
                // parsing XML File (XML File does not appear to be a valid B1 Print Action)".
                if (xmlDataDocument.GetElementsByTagName(XmlStructure.Root).Count == 0)
                {
                    throw new Exception("XML File does not appear to be a valid B1 Print Action");
                }

                // Only the first root element is used. Because the search is by tag name, the root
                // need not be the document element.
                XmlNode root = xmlDataDocument.GetElementsByTagName(XmlStructure.Root)[0];
                // Only direct children are examined, and unknown names are ignored. If a name
                // repeats, the later element wins, because each match overwrites the variable.
                for (int childIndex = 0; childIndex < root.ChildNodes.Count; childIndex++)
                {
                    switch (root.ChildNodes[childIndex].Name)
                    {
                        case XmlStructure.Code:
                            code = root.ChildNodes[childIndex].InnerText;
                            break;
                        case XmlStructure.Name:
                            name = root.ChildNodes[childIndex].InnerText;
                            break;
                        case XmlStructure.Remarks:
                            remarks = root.ChildNodes[childIndex].InnerText;
                            break;
                        case XmlStructure.Type:
                            // The integer is cast without a range check. An unknown number gives
                            // an enum value that matches no case below, which leaves every part
                            // null. Non-numeric or empty text makes Convert.ToInt32 throw a
                            // FormatException.
                            reportActionType = (ReportActionType) Convert.ToInt32(root.ChildNodes[childIndex].InnerText);
                            break;
                        case XmlStructure.MarkAsPrinted:
                            // Only the exact text "Y" counts as true. "y", "yes" or an empty
                            // element all give false.
                            markAsPrint = root.ChildNodes[childIndex].InnerText == "Y";
                            break;
                    }
                }

                // For each of the six known types exactly one part is filled. For NotDefined or an
                // unknown value, none is.
                switch (reportActionType)
                {
                    case ReportActionType.ShowReport:
                        reportActionShow = GetXmlDataShow(root);
                        break;
                    case ReportActionType.PrintReport:
                        reportActionPrint = GetXmlDataPrint(root);
                        break;
                    case ReportActionType.SaveReport:
                        reportActionSave = GetXmlDataSave(root, code);
                        break;
                    case ReportActionType.EmailReport:
                        reportActionEmail = GetXmlDataEmail(xmlDataDocument, root, code);
                        break;
                    case ReportActionType.MultipleActions:
                        reportActionMultiple = GetXmlDataMultipleActions(xmlDataDocument, root);
                        break;
                    case ReportActionType.SqlAction:
                        reportActionSql = GetXmlDataSql(root);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Wraps every failure from loading, validating or converting. The caller receives
                // a plain Exception that carries only the original message text.
                throw new Exception("Error parsing XML File (" + ex.Message + ")");
            }

            // All six parts are passed positionally, in the same argument order GetFormData uses.
            var output = new ReportAction(code, name, reportActionType, remarks, reportActionEmail,
                                          reportActionMultiple, reportActionPrint, reportActionSave, reportActionSql,
                                          reportActionShow, markAsPrint);
            return output;
        }

        /// <summary>
        /// Reads the viewer type. If the element is missing, the default ExternalViewer is used.
        /// </summary>
        private static ReportActionShow GetXmlDataShow(XmlNode root)
        {
            ReportViewerType viewerType = ReportViewerType.ExternalViewer;
            for (int childIndex = 0; childIndex < root.ChildNodes.Count; childIndex++)
            {
                switch (root.ChildNodes[childIndex].Name)
                {
                    case XmlStructure.ShowReportViewerType:
                        viewerType = (ReportViewerType) Convert.ToInt32(root.ChildNodes[childIndex].InnerText);
                        break;
                }
            }
            return new ReportActionShow(viewerType);
        }

        /// <summary>
        /// Reads the SQL text as stored, or an empty string when the element is missing.
        /// </summary>
        private static ReportActionSql GetXmlDataSql(XmlNode root)
        {
            string sql = string.Empty;
            for (int childIndex = 0; childIndex < root.ChildNodes.Count; childIndex++)
            {
                switch (root.ChildNodes[childIndex].Name)
                {
                    case XmlStructure.SqlActionSqlToExecute:
                        sql = root.ChildNodes[childIndex].InnerText;
                        break;
                }
            }
            return new ReportActionSql(sql);
        }

        /// <summary>
        /// Missing elements leave the printer empty, the copies at 0 and the dialog off. The copy
        /// count is not range-checked, so whatever integer the file holds is passed through.
        /// </summary>
        private static ReportActionPrint GetXmlDataPrint(XmlNode root)
        {
            string printer = string.Empty;
            int numberOfCopies = 0;
            bool printerDialog = false;
            for (int childIndex = 0; childIndex < root.ChildNodes.Count; childIndex++)
            {
                switch (root.ChildNodes[childIndex].Name)
                {
                    case XmlStructure.PrintReportPrinter:
                        printer = root.ChildNodes[childIndex].InnerText;
                        break;
                    case XmlStructure.PrintReportNumberOfCopies:
                        numberOfCopies = Convert.ToInt32(root.ChildNodes[childIndex].InnerText);
                        break;
                    case XmlStructure.PrintReportUsePrinterDialog:
                        printerDialog = root.ChildNodes[childIndex].InnerText == "Y";
                        break;
                }
            }
            return new ReportActionPrint(printer, numberOfCopies, printerDialog);
        }

        /// <summary>
        /// The export type defaults to Undefinded when its element is missing. The action code goes
        /// to ReportActionSave along with the template.
        /// </summary>
        private static ReportActionSave GetXmlDataSave(XmlNode root, string code)
        {
            ReportExportType reportExportType = ReportExportType.Undefinded;
            string fileTemplate = string.Empty;
            bool openAfter = false;
            for (int childIndex = 0; childIndex < root.ChildNodes.Count; childIndex++)
            {
                switch (root.ChildNodes[childIndex].Name)
                {
                    case XmlStructure.SaveReportFileTemplate:
                        fileTemplate = root.ChildNodes[childIndex].InnerText;
                        break;
                    case XmlStructure.SaveReportFileType:
                        reportExportType = (ReportExportType) Convert.ToInt32(root.ChildNodes[childIndex].InnerText);
                        break;
                    case XmlStructure.SaveReportOpenFileAfterGeneration:
                        openAfter = root.ChildNodes[childIndex].InnerText == "Y";
                        break;
                }
            }
            return new ReportActionSave(code, reportExportType, fileTemplate, openAfter);
        }

        /// <summary>
        /// Reads all email settings from the root's direct children. Configuration elements hold
        /// codes, which the two controllers turn into configuration objects only after the loop.
        /// Recipients are collected when the Recipients element is reached.
        /// </summary>
        private static ReportActionEmail GetXmlDataEmail(XmlDataDocument xmlDataDocument, XmlNode root, string code)
        {
            string additionalAttachments = string.Empty;
            string body = string.Empty;
            EmailBodyFormat bodyFormat = EmailBodyFormat.Undefined;
            string attachmentFile = string.Empty;
            ReportExportType attachmentType = ReportExportType.Undefinded;
            EmailDeliveryMethod deliveryMethod = EmailDeliveryMethod.Undefined;
            EmailDeliveryMethod deliverMethodServer = EmailDeliveryMethod.Undefined;
            string subject = string.Empty;
            bool groupEmails = false;
            GroupType groupType = GroupType.DocLevel;
            bool outlookDraft = false;
            bool outlookDraftServer = false;
            // These stay null when the element is absent. A file written by SetXmlDataEmail always
            // has these elements, with empty text when no configuration was set, so the lookups
            // then receive an empty string rather than null.
            string smtpCode = null;
            string smtpCodeServer = null;
            string exchangeCode = null;
            string exchangeCodeServer = null;
            // Filled only when a Recipients element is present. Without one, the action has no
            // recipients.
            var recipients = new List<ReportActionEmailRecipient>();

            bool exchangeDraft = false;
            bool exchangeDraftServer = false;
            
            for (int childIndex = 0; childIndex < root.ChildNodes.Count; childIndex++)
            {
                switch (root.ChildNodes[childIndex].Name)
                {
                    case XmlStructure.EmailReportAttachmentTemplate:
                        attachmentFile = root.ChildNodes[childIndex].InnerText;
                        break;
                    case XmlStructure.EmailReportAttachmentType:
                        attachmentType = (ReportExportType) Convert.ToInt32(root.ChildNodes[childIndex].InnerText);
                        break;
                    case XmlStructure.EmailReportAdditionalAttachments:
                        additionalAttachments = root.ChildNodes[childIndex].InnerText;
                        break;
                    case XmlStructure.EmailReportBody:
                        body = root.ChildNodes[childIndex].InnerText;
                        break;
                    case XmlStructure.EmailReportBodyFormat:
                        bodyFormat = (EmailBodyFormat) Convert.ToInt32(root.ChildNodes[childIndex].InnerText);
                        break;
                    case XmlStructure.EmailReportDeliveryType:
                        deliveryMethod = (EmailDeliveryMethod) Convert.ToInt32(root.ChildNodes[childIndex].InnerText);
                        break;
                    case XmlStructure.EmailReportGroupEmails:
                        groupEmails = root.ChildNodes[childIndex].InnerText == "Y";
                        break;
                    case XmlStructure.EmailReportGroupType:
                        groupType = (GroupType) Convert.ToInt32(root.ChildNodes[childIndex].InnerText);
                        break;
                    case XmlStructure.EmailReportOutlookSaveAsDraft:
                        outlookDraft = root.ChildNodes[childIndex].InnerText == "Y";
                        break;
                    case XmlStructure.EmailReportSmtpConfiguration:
                        smtpCode = root.ChildNodes[childIndex].InnerText;
                        break;
                    case XmlStructure.EmailReportSubject:
                        subject = root.ChildNodes[childIndex].InnerText;
                        break;

                    case XmlStructure.EmailReportOutlookSaveAsDraftServer:
                        outlookDraftServer = root.ChildNodes[childIndex].InnerText == "Y";
                        break;
                    case XmlStructure.EmailReportDeliveryTypeServer:
                        deliverMethodServer = (EmailDeliveryMethod) Convert.ToInt32(root.ChildNodes[childIndex].InnerText);
                        break;
                    case XmlStructure.EmailReportSmtpConfigurationServer:
                        smtpCodeServer = root.ChildNodes[childIndex].InnerText;
                        break;

                    case XmlStructure.EmailReportExchangeDraft:
                        exchangeDraft = root.ChildNodes[childIndex].InnerText == "Y";
                        break;
                    case XmlStructure.EmailReportExchangeDraftServer:
                        exchangeDraftServer = root.ChildNodes[childIndex].InnerText == "Y";
                        break;
                    case XmlStructure.EmailReportExchangeConfiguration:
                        exchangeCode = root.ChildNodes[childIndex].InnerText;
                        break;
                    case XmlStructure.EmailReportExchangeConfigurationServer:
                        exchangeCodeServer = root.ChildNodes[childIndex].InnerText;
                        break;
                    case XmlStructure.EmailReportRecipients:
                        // The Entry search covers the whole document, not just this Recipients
                        // element. In an exported email action the only Entry elements are the
                        // recipient rows, so each one becomes one recipient.
                        XmlNodeList recipientsNodesList = xmlDataDocument.GetElementsByTagName(XmlStructure.EmailReportRecipientsEntry);
                        for (int xmlItem = 0; xmlItem < recipientsNodesList.Count; xmlItem++)
                        {
                            XmlNode recipientsNode = recipientsNodesList[xmlItem];
                            string emailAddress = string.Empty;
                            RecipientEmailType senderEmailType = RecipientEmailType.Undefined;
                            RecipientType recipientType = RecipientType.Undefined;
                            string category = string.Empty;
                            for (int recipientsChildIndex = 0;
                                 recipientsChildIndex < recipientsNode.ChildNodes.Count;
                                 recipientsChildIndex++)
                            {
                                switch (recipientsNode.ChildNodes[recipientsChildIndex].Name)
                                {
                                    case XmlStructure.EmailReportRecipientsEntryDirectEmail:
                                        emailAddress = recipientsNode.ChildNodes[recipientsChildIndex].InnerText;
                                        break;
                                    case XmlStructure.EmailReportRecipientsEntryEmailToUse:
                                        senderEmailType =
                                            (RecipientEmailType)
                                            Convert.ToInt32(recipientsNode.ChildNodes[recipientsChildIndex].InnerText);
                                        break;
                                    case XmlStructure.EmailReportRecipientsEntryToCcBcc:
                                        recipientType =
                                            (RecipientType) Convert.ToInt32(recipientsNode.ChildNodes[recipientsChildIndex].InnerText);
                                        break;
                                    case XmlStructure.EmailReportRecipientsEntryEmailCategory:
                                        category = recipientsNode.ChildNodes[recipientsChildIndex].InnerText;
                                        break;
                                }
                            }
                            // Sub-elements that are missing keep their defaults: an empty address
                            // and category, and Undefined for both enums.
                            recipients.Add(new ReportActionEmailRecipient(recipientType, senderEmailType, emailAddress,
                                                                          category));
                        }
                        break;
                }
            }
            // Argument order follows the ReportActionEmail constructor, the same order
            // GetFormDataFromEmail uses. The four configuration codes are resolved here, after the
            // whole loop.
            return new ReportActionEmail(code, subject, body, bodyFormat, attachmentType, attachmentFile,
                                         additionalAttachments, groupEmails, groupType, deliveryMethod, outlookDraft,
                                         recipients,
                                         SmtpConfigurationController.GetSmtpConfigurationFromCode(smtpCode),
                                         deliverMethodServer, outlookDraftServer,
                                         SmtpConfigurationController.GetSmtpConfigurationFromCode(smtpCodeServer),
                                         ExchangeConfigurationController.GetExchangeConfigurationFromCode(exchangeCode),
                                         ExchangeConfigurationController.GetExchangeConfigurationFromCode(exchangeCodeServer),
                                         exchangeDraft, exchangeDraftServer);
        }

        /// <summary>
        /// Builds the sub-action list from Entry/Action elements. Each sub-action is a placeholder
        /// holding only its code, with type NotDefined and every other part null. That is enough
        /// for AddReportActionToUdo, SetFormDataMultipleActions and SetXmlDataMultipleActions,
        /// which read only Code.
        /// </summary>
        private static ReportActionMultiple GetXmlDataMultipleActions(XmlDataDocument xmlDataDocument, XmlNode root)
        {
            var subActions = new List<ReportAction>();
            for (int childIndex = 0; childIndex < root.ChildNodes.Count; childIndex++)
            {
                switch (root.ChildNodes[childIndex].Name)
                {
                    case XmlStructure.MultipleActions:
                        // Like the recipient search, this scans the whole document for Entry
                        // elements, so the list follows the document order of all entries.
                        XmlNodeList multipleActions =
                            xmlDataDocument.GetElementsByTagName(XmlStructure.MultipleActionsEntry);
                        for (int xmlItem = 0; xmlItem < multipleActions.Count; xmlItem++)
                        {
                            XmlNode multipleActionNode = multipleActions[xmlItem];
                            string actionCode = string.Empty;
                            for (int recipientsChildIndex = 0;
                                 recipientsChildIndex < multipleActionNode.ChildNodes.Count;
                                 recipientsChildIndex++)
                            {
                                switch (multipleActionNode.ChildNodes[recipientsChildIndex].Name)
                                {
                                    case XmlStructure.MultipleActionsEntryAction:
                                        actionCode = multipleActionNode.ChildNodes[recipientsChildIndex].InnerText;
                                        break;
                                }
                            }
                            // An Entry without an Action child still adds a sub-action, with an
                            // empty code.
                            subActions.Add(new ReportAction(actionCode, null, ReportActionType.NotDefined,
                                                            null, null, null, null, null, null, null, false));
                        }
                        break;
                }
            }
            return new ReportActionMultiple(subActions);
        }

        #endregion ImportFromXmlFile

        #region ExportToXmlFile

        /// <summary>
        /// Exports the action shown in the form. The form is read into a ReportAction and written
        /// to path. When exportLang is set, a language file is also written for save and email
        /// actions, keyed on the code taken from the form and placed next to the same path.
        /// </summary>
        public static void Export(B1Form eventForm, string path, bool exportLang)
        {
            ReportAction reportAction = GetFormData(eventForm);
            SetXmlData(path, reportAction);
            // Other types have no language data, so the flag has no effect for them.
            if (exportLang)
            {
                switch (reportAction.Type)
                {
                    case ReportActionType.SaveReport:
                        ReportActionLanguageImportExport.ExportReportActionSaveLanguageFile(reportAction.Code, path);
                        break;
                    case ReportActionType.EmailReport:
                        ReportActionLanguageImportExport.ExportReportActionEmailLanguageFile(reportAction.Code, path);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the header data source into a ReportAction, mirroring GetXmlData: the type integer
        /// selects one part reader and the other parts stay null.
        /// </summary>
        private static ReportAction GetFormData(B1Form eventForm)
        {
            B1DBDatasource dbds = eventForm.DBDatasources["@BOY_85_ACTION"];
            string code = dbds.GetValueAsString("Code");
            string name = dbds.GetValueAsString("Name");
            string remarks = dbds.GetValueAsString("U_BOY_REMARKS");
            bool markAsPrint = dbds.GetValueAsBoolean("U_BOY_MARKASPRINT");
            // The cast has no range check. A type outside the six cases returns an action with
            // header fields only.
            var reporActionType = (ReportActionType) dbds.GetValueAsInteger("U_BOY_TYPE");
            ReportActionEmail reportActionEmail = null;
            ReportActionMultiple reportActionMultiple = null;
            ReportActionSave reportActionSave = null;
            ReportActionPrint reportActionPrint = null;
            ReportActionSql reportActionSql = null;
            ReportActionShow reportActionShow = null;
            switch (reporActionType)
            {
                case ReportActionType.PrintReport:
                    reportActionPrint = GetFormDataFromPrint(dbds);
                    break;
                case ReportActionType.SaveReport:
                    reportActionSave = GetFormDataFromSave(dbds, code);
                    break;
                case ReportActionType.EmailReport:
                    reportActionEmail = GetFormDataFromEmail(eventForm, dbds, code);
                    break;
                case ReportActionType.MultipleActions:
                    reportActionMultiple = GetFormDataFromMultipleActions(eventForm);
                    break;
                case ReportActionType.SqlAction:
                    reportActionSql = GetFormDataSqlAction(dbds);
                    break;
                case ReportActionType.ShowReport:
                    reportActionShow = GetFormDataFromShow(dbds);
                    break;
            }
            return new ReportAction(code, name, reporActionType, remarks,
                                    reportActionEmail, reportActionMultiple, reportActionPrint,
                                    reportActionSave, reportActionSql, reportActionShow, markAsPrint);
        }

        private static ReportActionShow GetFormDataFromShow(B1DBDatasource dbds)
        {
            var viewerType = (ReportViewerType) dbds.GetValueAsInteger("U_BOY_SHOW_VIEWER");
            return new ReportActionShow(viewerType);
        }

        private static ReportActionSql GetFormDataSqlAction(B1DBDatasource dbds)
        {
            string sqlCommand = dbds.GetValueAsString("U_BOY_PRINT_SQL");
            return new ReportActionSql(sqlCommand);
        }

        private static ReportActionEmail GetFormDataFromEmail(B1Form eventForm, B1DBDatasource dbds, string code)
        {
            string attachmentFile = dbds.GetValueAsString("U_BOY_MAIL_ATTFILE");
            var attachmentType = (ReportExportType) dbds.GetValueAsInteger("U_BOY_MAIL_ATTTYPE");
            string additionalAttachments =
                dbds.GetValueAsString("U_BOY_MAIL_ADDATT");
            string body = dbds.GetValueAsString("U_BOY_MAIL_BODY");
            var bodyFormat = (EmailBodyFormat) dbds.GetValueAsInteger("U_BOY_MAIL_BODYFOR");
            var deliveryMethod = (EmailDeliveryMethod)dbds.GetValueAsInteger("U_BOY_MAIL_DELI");
            // Each of these flags is compared with "Y" exactly, so an empty field gives false.
            bool groupEmails = dbds.GetValueAsString("U_BOY_MAIL_GROUP") == "Y";
            var groupType = (GroupType) dbds.GetValueAsInteger("U_BOY_MAIL_GROUPTYPE");
            bool outlookDraft = dbds.GetValueAsString("U_BOY_MAIL_ODRAFT") == "Y";
            string smtpSelected = dbds.GetValueAsString("U_BOY_SMTP_CONFIG");
            string subject = dbds.GetValueAsString("U_BOY_MAIL_SUBJECT");

            var deliveryMethodServer = (EmailDeliveryMethod)dbds.GetValueAsInteger("U_BOY_MAIL_DELIS");
            bool outlookDraftServer = dbds.GetValueAsString("U_BOY_MAIL_ODRAFTS") == "Y";
            string smtpSelectedServer = dbds.GetValueAsString("U_BOY_SMTP_CONFIGS");
            string exchangeSelectedServer = dbds.GetValueAsString("U_BOY_EXCG_CONFIG");
            string exchangeSelected = dbds.GetValueAsString("U_BOY_EXCH_CONFIG");

            // Field names are built from the Tables constants, the same way SetFormDataEmail
            // writes them.
            bool exchangeDraft = dbds.GetValueAsBoolean("U_" + Tables.ReportAction.Fields.Email.ExchangeDraft);
            bool exchangeDraftServer = dbds.GetValueAsBoolean("U_" + Tables.ReportAction.Fields.Email.ExchangeDraftServer);
            
            B1DBDatasource dbdl = eventForm.DBDatasources["@BOY_85_ACTION_L03"];
            var recipients = new List<ReportActionEmailRecipient>();
            // dbdl.Size is the record count of the child source, so every row becomes a recipient,
            // in row order. A form with no rows yields an empty list.
            for (int recipientIndex = 0; recipientIndex < dbdl.Size; recipientIndex++)
            {
                var recipientType =
                    (RecipientType) dbdl.GetValueAsInteger("U_BOY_TO_CC_BCC", recipientIndex);
                var senderType =
                    (RecipientEmailType) dbdl.GetValueAsInteger("U_BOY_EMAILTYPE", recipientIndex);
                string recipientEmail = dbdl.GetValueAsString("U_BOY_DIRECTMAILEX", recipientIndex);
                string category = dbdl.GetValueAsString("U_BOY_EMAILCAT", recipientIndex);
                var recipientItem = new ReportActionEmailRecipient(recipientType, senderType, recipientEmail, category);
                recipients.Add(recipientItem);
            }
            return new ReportActionEmail(code, subject, body, bodyFormat, attachmentType, attachmentFile,
                                         additionalAttachments, groupEmails, groupType, deliveryMethod, outlookDraft,
                                         recipients, SmtpConfigurationController.GetSmtpConfigurationFromCode(smtpSelected),
                                         deliveryMethodServer, outlookDraftServer,
                                         SmtpConfigurationController.GetSmtpConfigurationFromCode(smtpSelectedServer),
                                         ExchangeConfigurationController.GetExchangeConfigurationFromCode(exchangeSelected),
                                         ExchangeConfigurationController.GetExchangeConfigurationFromCode(exchangeSelectedServer),
                                         exchangeDraft, exchangeDraftServer);
        }

        private static ReportActionMultiple GetFormDataFromMultipleActions(B1Form eventForm)
        {
            B1DBDatasource dbds = eventForm.DBDatasources["@BOY_85_ACTION_L01"];
            var subActions = new List<ReportAction>();
            for (int subActionIndex = 0; subActionIndex < dbds.Size; subActionIndex++)
            {
                string actionCode = dbds.GetValueAsString("U_BOY_SUBACTION", subActionIndex);
                subActions.Add(new ReportAction(actionCode, null, ReportActionType.NotDefined,
                                                null, null, null, null, null, null, null, false));
            }
            return new ReportActionMultiple(subActions);
        }

        /// <summary>
        /// The open flag is true only for "Y". The template, the type and the action code go to
        /// ReportActionSave, as in GetXmlDataSave.
        /// </summary>
        private static ReportActionSave GetFormDataFromSave(B1DBDatasource dbds, string code)
        {
            string fileTemplate = dbds.GetValueAsString("U_BOY_SAVE_FILE");
            bool openFile = dbds.GetValueAsString("U_BOY_SAVE_OPEN") == "Y";
            var saveFileType = (ReportExportType) dbds.GetValueAsInteger("U_BOY_SAVE_TYPE");
            return new ReportActionSave(code, saveFileType, fileTemplate, openFile);
        }

        /// <summary>
        /// Copies and printer name are read as stored. The dialog flag is true only for "Y".
        /// </summary>
        private static ReportActionPrint GetFormDataFromPrint(B1DBDatasource dbds)
        {
            int copies = dbds.GetValueAsInteger("U_BOY_PRINT_COPIES");
            string printerName = dbds.GetValueAsString("U_BOY_PRINT_NAME");
            bool withDialog = dbds.GetValueAsString("U_BOY_PRINT_DIALOG") == "Y";
            return new ReportActionPrint(printerName, copies, withDialog);
        }

        /// <summary>
        /// Writes one XML file per action into folder, creating the folder first if needed. File
        /// names are built from code, name and type and passed through MakeNameFileSafe.
        /// XmlTextWriter opens each path for creation, so an existing file with the same name is
        /// replaced. Language files follow the same rule as in Export.
        /// </summary>
        public static void ExportAll(string folder, IEnumerable<ReportAction> actionsToExport, bool exportLang)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            foreach (ReportAction act in actionsToExport)
            {
                // Example: code "RA-0001" and name "Invoice" give "Report Action - RA-0001 -
                // Invoice (<type name>).xml" before MakeNameFileSafe adjusts it. If two actions
                // map to the same safe name, they write the same path and the later one is kept.
                string name = ReportActionImportExportHelpers.MakeNameFileSafe(
                    string.Format("Report Action - {0} - {1} ({2}).xml",
                                  act.Code,
                                  act.Name,
                                  ReportActionImportExportHelpers.GetTypeNameFromEnum(act.Type)));
                // Folder and file name are joined with a backslash separator.
                string path = string.Format(string.Format("{0}\\{1}", folder, name));
                SetXmlData(path, act);
                if (exportLang)
                {
                    switch (act.Type)
                    {
                        case ReportActionType.SaveReport:
                            ReportActionLanguageImportExport.ExportReportActionSaveLanguageFile(act.Code, path);
                            break;
                        case ReportActionType.EmailReport:
                            ReportActionLanguageImportExport.ExportReportActionEmailLanguageFile(act.Code, path);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes one action as an indented XML document: root, header elements, then the
        /// type-specific elements from one helper. GetXmlData matches elements by name, so their
        /// order does not matter to it. Every name written here must exist in XmlStructure for the
        /// reader to find it.
        /// </summary>
        private static void SetXmlData(string path, ReportAction reportAction)
        {
            // The file at path is created or overwritten and encoded with Encoding.Default.
            // WriteStartDocument names that encoding in the XML declaration, which Load uses when
            // it reads the file back.
            var xmlTextWriter = new XmlTextWriter(path, Encoding.Default) {Formatting = Formatting.Indented};
            xmlTextWriter.WriteStartDocument();
            xmlTextWriter.WriteStartElement(XmlStructure.Root);
            xmlTextWriter.WriteElementString(XmlStructure.Code, reportAction.Code);
            xmlTextWriter.WriteElementString(XmlStructure.Name, reportAction.Name);
            xmlTextWriter.WriteElementString(XmlStructure.Remarks, reportAction.Remarks);
            // The type goes out as the enum's integer, which GetXmlData casts back. The numbering
            // of ReportActionType must therefore stay the same between export and import.
            xmlTextWriter.WriteElementString(XmlStructure.Type, Convert.ToInt32(reportAction.Type).ToString());
            // Written as "Y" or "N"; GetXmlData treats only "Y" as true.
            xmlTextWriter.WriteElementString("MarkAsPrinted", reportAction.MarkAsPrinted ? "Y" : "N");
            // NotDefined writes only the header, which GetXmlData reads back as an action with no
            // part. AddReportActionToUdo rejects such an action through its default case.
            switch (reportAction.Type)
            {
                case ReportActionType.PrintReport:
                    SetXmlDataPrint(xmlTextWriter, reportAction);
                    break;
                case ReportActionType.SaveReport:
                    SetXmlDataSave(xmlTextWriter, reportAction);
                    break;
                case ReportActionType.EmailReport:
                    SetXmlDataEmail(xmlTextWriter, reportAction);
                    break;
                case ReportActionType.MultipleActions:
                    SetXmlDataMultipleActions(xmlTextWriter, reportAction);
                    break;
                case ReportActionType.SqlAction:
                    SetXmlDataSql(xmlTextWriter, reportAction);
                    break;
                case ReportActionType.ShowReport:
                    SetXmlDataShow(xmlTextWriter, reportAction);
                    break;
            }
            // WriteEndDocument closes the root element that is still open. Flush and Close release
            // the file so it can be read or imported straight away.
            xmlTextWriter.WriteEndDocument();
            xmlTextWriter.Flush();
            xmlTextWriter.Close();
        }

        /// <summary>
        /// Writes the email part as flat children of the root. The exceptions are the body, which
        /// goes into CDATA, and the nested Recipients list. Every element written here has a
        /// matching case in GetXmlDataEmail.
        /// </summary>
        private static void SetXmlDataEmail(XmlTextWriter xmlTextWriter, ReportAction reportAction)
        {
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportAttachmentTemplate,
                                             reportAction.ReportActionEmail.GetAttachmentFileTemplate());
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportAttachmentType,
                                             Convert.ToInt32(reportAction.ReportActionEmail.AttachmentType).ToString());
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportAdditionalAttachments,
                                             reportAction.ReportActionEmail.AdditionalAttachments);
            // The body goes into a CDATA section, so HTML or other markup is kept as-is instead of
            // escaped, and InnerText on import returns it unchanged. XmlTextWriter.WriteCData
            // throws if the text contains "]]>".
            xmlTextWriter.WriteStartElement(XmlStructure.EmailReportBody);
            xmlTextWriter.WriteCData(reportAction.ReportActionEmail.GetBody());
            xmlTextWriter.WriteEndElement();
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportBodyFormat,
                                             Convert.ToInt32(reportAction.ReportActionEmail.BodyFormat).ToString());
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportDeliveryType,
                                             Convert.ToInt32(reportAction.ReportActionEmail.DeliveryMethod).ToString());
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportGroupEmails,
                                             reportAction.ReportActionEmail.GroupEmails ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportGroupType,
                                             Convert.ToInt32(reportAction.ReportActionEmail.GroupType).ToString());
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportOutlookSaveAsDraft,
                                             reportAction.ReportActionEmail.OutlookDraft ? "Y" : "N");
            // A null configuration is written as an empty element, so the element is present in
            // every exported email action.
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportSmtpConfiguration,
                                                reportAction.ReportActionEmail.SmtpConfiguration != null
                                                    ? reportAction.ReportActionEmail.SmtpConfiguration.Code
                                                    : string.Empty);
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportDeliveryTypeServer,
                                             Convert.ToInt32(reportAction.ReportActionEmail.DeliveryMethodServer).ToString());
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportOutlookSaveAsDraftServer,
                                             reportAction.ReportActionEmail.OutlookDraftServer ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportSmtpConfigurationServer,
                                                reportAction.ReportActionEmail.SmtpConfigurationServer != null
                                                    ? reportAction.ReportActionEmail.SmtpConfigurationServer.Code
                                                    : string.Empty);
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportExchangeConfiguration,
                                             reportAction.ReportActionEmail.ExchangeConfiguration != null
                                                 ? reportAction.ReportActionEmail.ExchangeConfiguration.Code
                                                 : string.Empty);
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportExchangeConfigurationServer,
                                             reportAction.ReportActionEmail.ExchangeConfigurationServer != null
                                                 ? reportAction.ReportActionEmail.ExchangeConfigurationServer.Code
                                                 : string.Empty);
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportExchangeDraft,
                                             reportAction.ReportActionEmail.ExchangeDraft ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportExchangeDraftServer,
                                             reportAction.ReportActionEmail.ExchangeDraftServer ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.EmailReportSubject,
                                             reportAction.ReportActionEmail.GetSubject());
            // Recipients are nested as Entry elements with four children each. An empty list
            // writes an empty Recipients element.
            xmlTextWriter.WriteStartElement(XmlStructure.EmailReportRecipients);
            foreach (ReportActionEmailRecipient recipient in reportAction.ReportActionEmail.Recipients)
            {
                xmlTextWriter.WriteStartElement(XmlStructure.EmailReportRecipientsEntry);
                xmlTextWriter.WriteElementString(XmlStructure.EmailReportRecipientsEntryDirectEmail,
                                                 recipient.DirectEmail);
                xmlTextWriter.WriteElementString(XmlStructure.EmailReportRecipientsEntryEmailToUse,
                                                 Convert.ToInt32(recipient.EmailType).ToString());
                xmlTextWriter.WriteElementString(XmlStructure.EmailReportRecipientsEntryToCcBcc,
                                                 Convert.ToInt32(recipient.Type).ToString());
                xmlTextWriter.WriteElementString(XmlStructure.EmailReportRecipientsEntryEmailCategory,
                                                 recipient.EmailCategory);
                xmlTextWriter.WriteEndElement();
            }
            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Sub-actions are written by code only, one Entry/Action pair each inside MultipleActions.
        /// An empty list gives an empty MultipleActions element.
        /// </summary>
        private static void SetXmlDataMultipleActions(XmlTextWriter xmlTextWriter, ReportAction reportAction)
        {
            xmlTextWriter.WriteStartElement(XmlStructure.MultipleActions);
            foreach (ReportAction act in reportAction.ReportActionMultiple.SubActions)
            {
                xmlTextWriter.WriteStartElement(XmlStructure.MultipleActionsEntry);
                // Only Code is written, because the placeholders built on import and from the form
                // carry nothing else.
                xmlTextWriter.WriteElementString(XmlStructure.MultipleActionsEntryAction, act.Code);
                xmlTextWriter.WriteEndElement();
            }
            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes the save part: the template name, the export type as an integer and the open flag
        /// as "Y"/"N", all read back by GetXmlDataSave.
        /// </summary>
        private static void SetXmlDataSave(XmlTextWriter xmlTextWriter, ReportAction reportAction)
        {
            xmlTextWriter.WriteElementString(XmlStructure.SaveReportFileTemplate,
                                             reportAction.ReportActionSave.GetTemplateFileName());
            xmlTextWriter.WriteElementString(XmlStructure.SaveReportFileType,
                                             Convert.ToInt32(reportAction.ReportActionSave.ReportExportType).ToString());
            xmlTextWriter.WriteElementString(XmlStructure.SaveReportOpenFileAfterGeneration,
                                             reportAction.ReportActionSave.OpenAfterGeneration ? "Y" : "N");
        }

        /// <summary>
        /// Writes the print part. The copy count is written as integer text, which GetXmlDataPrint
        /// converts back with Convert.ToInt32.
        /// </summary>
        private static void SetXmlDataPrint(XmlTextWriter xmlTextWriter, ReportAction reportAction)
        {
            xmlTextWriter.WriteElementString(XmlStructure.PrintReportPrinter,
                                             reportAction.ReportActionPrint.PrinterName);
            xmlTextWriter.WriteElementString(XmlStructure.PrintReportNumberOfCopies,
                                             reportAction.ReportActionPrint.NumberOfCopies.ToString());
            xmlTextWriter.WriteElementString(XmlStructure.PrintReportUsePrinterDialog,
                                             reportAction.ReportActionPrint.UsePrinterDialog ? "Y" : "N");
        }

        /// <summary>
        /// The SQL text is written as element text. The writer escapes characters such as "&lt;"
        /// and "&amp;", and InnerText restores them on import.
        /// </summary>
        private static void SetXmlDataSql(XmlTextWriter xmlTextWriter, ReportAction reportAction)
        {
            xmlTextWriter.WriteElementString(XmlStructure.SqlActionSqlToExecute, reportAction.ReportActionSql.Sql);
        }

        /// <summary>
        /// The viewer type is written as integer text formatted with the invariant culture.
        /// </summary>
        private static void SetXmlDataShow(XmlTextWriter xmlTextWriter, ReportAction reportAction)
        {
            xmlTextWriter.WriteElementString(XmlStructure.ShowReportViewerType,
                                             Convert.ToInt32(reportAction.ReportActionShow.ReportViewerType)
                                                 .ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Returns true when the file loads as XML and contains the root element anywhere. Any load
        /// failure, such as a missing file or malformed XML, returns false instead of throwing.
        /// Only the root is checked, so a file can pass here and still fail in GetXmlData.
        /// </summary>
        public static bool IsReportAction(string path)
        {
            var xmlDataDocument = new XmlDataDocument();
            try
            {
                xmlDataDocument.Load(path);
                return xmlDataDocument.GetElementsByTagName(XmlStructure.Root).Count != 0;
            }
            catch
            {
                return false;
            }
        }
        #endregion ExportToXmlFile

        /// <summary>
        /// Copies the action shown in the form into add mode. The form is read first, so the values
        /// come from the record that was displayed. SwitchToAdd follows, and then SetFormData
        /// writes the same values, including the same Code, back into the add-mode form.
        /// </summary>
        public static void Duplicate(B1Form eventForm, string emailRecipientsMattrixUid, string multipleActionsMatrixUid)
        {
            ReportAction reportAction = GetFormData(eventForm);
            // SetFormData runs only after this switch, so the values end up in the add-mode form.
            eventForm.SwitchToAdd();
            SetFormData(eventForm, reportAction, emailRecipientsMattrixUid, multipleActionsMatrixUid);
        }
    }
}
