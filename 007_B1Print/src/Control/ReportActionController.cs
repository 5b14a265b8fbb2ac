/*
 * Reads report action records and their child lines from the user-defined tables into a dictionary
 * keyed by code, and writes a new record with its child lines through the user object.
 * GetReportActions fills one dictionary in a fixed order. GetHeaderData first builds one
 * ReportAction per row, with only the part for its type filled in. The next two steps attach email
 * recipient rows and sub-action code rows to the entries of those types. The last step swaps the
 * code-only sub-actions for the full entries. Further helpers check existence, count references
 * before a delete, and filter email actions by mail configuration code. SQL text is built by
 * string concatenation, with values put in single quotes after EscapeSqlValue doubles any quote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SBO.DI;
using SBO.DataAccess;
using SBO.Logging;
using B1Print.Model;

namespace B1Print.Control
{
    /// <summary>
    /// Holds no state: each method runs its own queries and keeps nothing between calls.
    /// </summary>
    public static class ReportActionController
    {
        /// <summary>
        /// Get all report actions with the correct information and with things like subactions maybe filled in
        /// </summary>
        /// <returns>Return dictionary with as key "code" and as value "the action with remarks"</returns>
        public static Dictionary<string, ReportAction> GetReportActions()
        {
            // This dictionary is shared by all four steps, and their order matters. Each later
            // step finds its entries by the Type that GetHeaderData set.
            // AddSubActionsToAdvancedTypes looks sub-action codes up in this same dictionary, so
            // it must run after every entry and every sub-action code is loaded.
            Dictionary<string, ReportAction> result = new Dictionary<string, ReportAction>();

            // Get main data first
            GetHeaderData(result);

            //The recipients are only for mailFunctions. But they must exist for the others. An empty dictionay is fine
            GetEmailRecipients(result);

            //The subactions are only for MultipleAction functions. But they must exist for the others. An empty dictionay is fine
            GetMultipleSubActions(result);

            //Add the subActions to the MultiAction type
            AddSubActionsToAdvancedTypes(result);

            // If the header table has no rows, this is an empty dictionary. Any sub-action code
            // without a matching entry throws before this point, so no partial result is returned.
            return result;
        }
        /// <summary>
        /// Creates a record only when the code is not already stored; an existing code leaves the
        /// stored record as it is and returns silently. The common fields are set first, then only
        /// the fields for the action's type. An unhandled type throws before Add, so nothing is
        /// written.
        /// </summary>
        public static void AddReportActionToUdo(ReportAction reportAction)
        {
            B1UserObjectMasterData udoConfiguration = new B1UserObjectMasterData(@"BOY_85_REPORTACTION");

            // The whole write, child lines included, is skipped when this code exists.
            if (!udoConfiguration.ExistRecord(reportAction.Code))
            {

                udoConfiguration[@"Code"].ValueAsString = reportAction.Code;
                udoConfiguration[@"Name"].ValueAsString = reportAction.Name;
                // Stored as the enum's integer value; GetHeaderData casts the integer back to
                // ReportActionType.
                udoConfiguration[@"U_BOY_TYPE"].ValueAsInteger = (int) reportAction.Type;
                udoConfiguration[@"U_BOY_REMARKS"].ValueAsString = reportAction.Remarks;
                udoConfiguration[@"U_BOY_MARKASPRINT"].ValueAsBoolean = reportAction.MarkAsPrinted;

                // Each case reads the sub-object for its own type, so that sub-object must be
                // non-null. Fields of other types are left unset.
                switch (reportAction.Type)
                {
                    case ReportActionType.ShowReport:
                        udoConfiguration[@"U_BOY_SHOW_VIEWER"].ValueAsInteger =
                            (int)reportAction.ReportActionShow.ReportViewerType;
                        break;

                    case ReportActionType.PrintReport:
                        udoConfiguration[@"U_BOY_PRINT_COPIES"].ValueAsInteger =
                            reportAction.ReportActionPrint.NumberOfCopies;
                        udoConfiguration[@"U_BOY_PRINT_NAME"].ValueAsString =
                            reportAction.ReportActionPrint.PrinterName;
                        // Flags are stored as Y or N. The readers compare with Y, so any other
                        // stored value reads back as false.
                        udoConfiguration[@"U_BOY_PRINT_DIALOG"].ValueAsString =
                            reportAction.ReportActionPrint.UsePrinterDialog ? @"Y" : @"N";
                        break;

                    case ReportActionType.SaveReport:
                        udoConfiguration[@"U_BOY_SAVE_OPEN"].ValueAsString =
                            reportAction.ReportActionSave.OpenAfterGeneration ? @"Y" : @"N";
                        udoConfiguration[@"U_BOY_SAVE_TYPE"].ValueAsInteger =
                            (int)reportAction.ReportActionSave.ReportExportType;
                        udoConfiguration[@"U_BOY_SAVE_FILE"].ValueAsString =
                            reportAction.ReportActionSave.GetTemplateFileName(null);
                        break;

                    case ReportActionType.SqlAction:
                        udoConfiguration[@"U_BOY_PRINT_SQL"].ValueAsString = reportAction.ReportActionSql.Sql;
                        break;

                    case ReportActionType.EmailReport:
                        udoConfiguration[@"U_BOY_MAIL_ATTFILE"].ValueAsString =
                            reportAction.ReportActionEmail.GetAttachmentFileTemplate(null);
                        udoConfiguration[@"U_BOY_MAIL_ATTTYPE"].ValueAsInteger =
                            (int)reportAction.ReportActionEmail.AttachmentType;
                        udoConfiguration[@"U_BOY_MAIL_ADDATT"].ValueAsString =
                            reportAction.ReportActionEmail.AdditionalAttachments;
                        udoConfiguration[@"U_BOY_MAIL_BODY"].ValueAsString = reportAction.ReportActionEmail.GetBody(null);
                        udoConfiguration[@"U_BOY_MAIL_BODYFOR"].ValueAsInteger =
                            (int)reportAction.ReportActionEmail.BodyFormat;
                        udoConfiguration[@"U_BOY_MAIL_DELI"].ValueAsInteger =
                            (int)reportAction.ReportActionEmail.DeliveryMethod;
                        udoConfiguration[@"U_BOY_MAIL_GROUP"].ValueAsString = reportAction.ReportActionEmail.GroupEmails
                            ? @"Y" : @"N";
                        udoConfiguration[@"U_BOY_MAIL_GROUPTYPE"].ValueAsInteger =
                            (int)reportAction.ReportActionEmail.GroupType;
                        udoConfiguration[@"U_BOY_MAIL_ODRAFT"].ValueAsString =
                            reportAction.ReportActionEmail.OutlookDraft ? @"Y" : @"N";

	                    // Only the configuration's code is stored. When the configuration is null
	                    // the field stays unset, and the reader later passes whatever it reads to
	                    // the controller lookup.
	                    if (reportAction.ReportActionEmail.SmtpConfiguration != null)
	                    {
							udoConfiguration[@"U_BOY_SMTP_CONFIG"].ValueAsString = reportAction.ReportActionEmail.SmtpConfiguration.Code;
	                    }
                        if (reportAction.ReportActionEmail.ExchangeConfiguration != null)
                        {
                            udoConfiguration[@"U_BOY_EXCH_CONFIG"].ValueAsString = reportAction.ReportActionEmail.ExchangeConfiguration.Code;
                        }
                        udoConfiguration[@"U_BOY_MAIL_DELIS"].ValueAsInteger =
                            (int)reportAction.ReportActionEmail.DeliveryMethodServer;
                        udoConfiguration[@"U_BOY_MAIL_ODRAFTS"].ValueAsString =
                            reportAction.ReportActionEmail.OutlookDraftServer ? @"Y" : @"N";

						if (reportAction.ReportActionEmail.SmtpConfigurationServer != null)
	                    {
						    udoConfiguration[@"U_BOY_SMTP_CONFIGS"].ValueAsString = reportAction.ReportActionEmail.SmtpConfigurationServer.Code;
	                    }
	                    if (reportAction.ReportActionEmail.ExchangeConfigurationServer != null)
	                    {
		                    // The server Exchange code goes into U_BOY_EXCG_CONFIG, the same
		                    // column GetReportActionEmail reads it back from.
		                    udoConfiguration[@"U_BOY_EXCG_CONFIG"].ValueAsString = reportAction.ReportActionEmail.ExchangeConfigurationServer.Code;
	                    }

                        // Built from the shared field-name constant with the U_ prefix, the same
                        // way GetHeaderData and GetReportActionEmail build it when reading.
                        udoConfiguration[@"U_" + Tables.ReportAction.Fields.Email.ExchangeDraft].ValueAsString = reportAction.ReportActionEmail.ExchangeDraft ? @"Y" : @"N";
                        udoConfiguration[@"U_" + Tables.ReportAction.Fields.Email.ExchangeDraftServer].ValueAsString = reportAction.ReportActionEmail.ExchangeDraftServer ? @"Y" : @"N";

                        udoConfiguration[@"U_BOY_MAIL_SUBJECT"].ValueAsString = reportAction.ReportActionEmail.GetSubject(null);

                        // Each recipient becomes one line of child table BOY_85_ACTION_L03.
                        // GetEmailRecipients reads these lines back by the parent Code.
                        B1UserObjectLineCollection mailRecipients = udoConfiguration.Childs[@"BOY_85_ACTION_L03"].Lines;
                        foreach (ReportActionEmailRecipient recipient in reportAction.ReportActionEmail.Recipients)
                        {
                            B1UserObjectLine line = mailRecipients.Add();
                            line[@"U_BOY_DIRECTMAILEX"].ValueAsString = recipient.DirectEmail;
                            line[@"U_BOY_EMAILTYPE"].ValueAsInteger = (int)recipient.EmailType;
                            line[@"U_BOY_TO_CC_BCC"].ValueAsInteger = (int)recipient.Type;
                            line[@"U_BOY_EMAILCAT"].ValueAsString = recipient.EmailCategory;
                        }
                        break;

                    case ReportActionType.MultipleActions:
                        // Only each sub-action's code is stored, one line per sub-action in list
                        // order. GetMultipleSubActions reads the codes back and
                        // AddSubActionsToAdvancedTypes resolves them.
                        B1UserObjectLineCollection multipleActions = udoConfiguration.Childs[@"BOY_85_ACTION_L01"].Lines;
                        foreach (ReportAction action in reportAction.ReportActionMultiple.SubActions)
                        {
                            B1UserObjectLine line = multipleActions.Add();
                            line[@"U_BOY_SUBACTION"].ValueAsString = action.Code;
                        }
                        break;

                    default:
                        // Any type outside the six cases, such as NotDefined, ends up here.
                        throw new ArgumentOutOfRangeException();
                }

                // One Add call writes the header together with the child lines added above.
                udoConfiguration.Add();
            }
        }

        /// <summary>
        /// Get the email recipients that make up the multiEmail
        /// </summary>
        /// <param name="result">The dictionary to put the recipients in</param>
        private static void GetEmailRecipients(Dictionary<string, ReportAction> result)
        {
            // Codes come back as a ready-made IN list, for example N'A',N'B'. The list is empty
            // when no email action exists, and then no query runs.
            string codes = GetCodesFromFunctionType(result, ReportActionType.EmailReport);

            if (!string.IsNullOrEmpty(codes))
            {
               StringBuilder builder = new StringBuilder();
               builder.AppendFormat(@"SELECT ");
               builder.AppendFormat(@"[Code], ");
               builder.AppendFormat(@"[U_{0}], ", @"BOY_TO_CC_BCC");
               builder.AppendFormat(@"[U_{0}], ", @"BOY_EMAILTYPE");
               builder.AppendFormat(@"[U_{0}], ", @"BOY_DIRECTMAILEX");
               builder.AppendFormat(@"[U_{0}] ", @"BOY_EMAILCAT");
               builder.AppendFormat(@"FROM [@{0}] ", @"BOY_85_ACTION_L03");
               builder.AppendFormat(@"WHERE Code IN ({0})", codes);

               // The reader is closed in the finally block, even when building a recipient throws.
               IDataLayerReader rs = DataLayer.GetRecords(builder.ToString());

                try
                {
                    foreach (IDataLayerReaderRow row in rs.Rows)
                    {
                        string code = row.GetValueAsString(@"Code");
                        // A row whose Code is not in the dictionary, or whose entry has a null
                        // recipient list, is skipped rather than failing.
                        if (!result.ContainsKey(code) || result[code].ReportActionEmail.Recipients == null) continue;
                        // The integer columns are cast straight to the enums with no range check,
                        // so an unknown number becomes an undefined enum value.
                        RecipientType type = (RecipientType)row.GetValueAsInteger(@"U_BOY_TO_CC_BCC");
                        RecipientEmailType emailType =
                            (RecipientEmailType)
                                row.GetValueAsInteger(@"U_BOY_EMAILTYPE");
                        string direct = row.GetValueAsString(@"U_BOY_DIRECTMAILEX");
                        string category = row.GetValueAsString(@"U_BOY_EMAILCAT");

                        result[code].ReportActionEmail.Recipients.Add(
                            new ReportActionEmailRecipient(type, emailType, direct, category)
                            );
                    }
                }
                finally
                {
                    rs.Close();
                }
            }
        }
        /// <summary>
        /// Adds a placeholder ReportAction for each sub-action line of a multiple-action entry. A
        /// placeholder holds only the sub-action's code, type NotDefined and null parts.
        /// AddSubActionsToAdvancedTypes later replaces every placeholder with the loaded entry of
        /// that code.
        /// </summary>
        private static void GetMultipleSubActions(Dictionary<string, ReportAction> result)
        {
            string codes = GetCodesFromFunctionType(result, ReportActionType.MultipleActions);

           if (!string.IsNullOrEmpty(codes))
           {
               StringBuilder builder = new StringBuilder();
               builder.AppendFormat(@"SELECT ");
               builder.AppendFormat(@"Code, ");
               builder.AppendFormat(@"[U_{0}] ", @"BOY_SUBACTION");
               builder.AppendFormat(@"FROM [@{0}] ", @"BOY_85_ACTION_L01");
               builder.AppendFormat(@"WHERE [Code] IN ({0})", codes);

               IDataLayerReader rs = DataLayer.GetRecords(builder.ToString());

                try
                {
                    foreach (IDataLayerReaderRow row in rs.Rows)
                    {
                        string code = row.GetValueAsString(@"Code");
                        if (!result.ContainsKey(code) || result[code].ReportActionMultiple.SubActions == null) continue;
                        string subAction = row.GetValueAsString(@"U_BOY_SUBACTION");
                        // Only the code of this placeholder is used later; the type and every
                        // other value are thrown away when it is replaced.
                        result[code].ReportActionMultiple.SubActions.Add(new ReportAction(subAction, null, ReportActionType.NotDefined, null, null, null, null, null, null, null, false));
                    }
                }
                finally
                {
                    rs.Close();
                }
            }
        }


        /// <summary>
        /// Check if specific code exists
        /// </summary>
        /// <param name="code">The code to check</param>
        /// <returns>true if exist otherwise false</returns>
        public static bool Exist(string code)
        {
            // The code is wrapped as a Unicode literal with its quotes doubled; for example O'Neil
            // becomes N'O''Neil'.
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat(@"SELECT ");
            builder.AppendFormat(@"T0.Code ");
            builder.AppendFormat(@"FROM [@{0}] T0 ", @"BOY_85_ACTION");
            builder.AppendFormat(@"WHERE T0.Code = N'{0}'", EscapeSqlValue(code));

            // An empty or null first value from the query counts as not existing.
            return !string.IsNullOrEmpty(DataLayer.GetValueAsString(builder.ToString()));
        }

        /// <summary>
        /// Selects every row of BOY_85_ACTION together with every type-specific column. For each
        /// row it builds the sub-object for the row's own type only; the other five are passed as
        /// null.
        /// </summary>
        private static void GetHeaderData(Dictionary<string, ReportAction> result)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat(@"SELECT ");
            builder.AppendFormat(@"T0.Code, ");
            builder.AppendFormat(@"T0.Name, ");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_TYPE");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_REMARKS");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_MARKASPRINT");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_MAIL_SUBJECT");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_MAIL_BODY");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_MAIL_ODRAFT");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_MAIL_ODRAFTS");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_MAIL_DELI");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_MAIL_DELIS");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_MAIL_GROUP");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_MAIL_GROUPTYPE");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_MAIL_ATTFILE");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_MAIL_ATTTYPE");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_MAIL_ADDATT");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_SMTP_CONFIG");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_SMTP_CONFIGS");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_EXCH_CONFIG");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_EXCG_CONFIG");
            builder.AppendFormat(@"T0.U_{0}, ", Tables.ReportAction.Fields.Email.ExchangeDraft);
            builder.AppendFormat(@"T0.U_{0}, ", Tables.ReportAction.Fields.Email.ExchangeDraftServer);
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_MAIL_BODYFOR");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_PRINT_COPIES");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_PRINT_NAME");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_PRINT_DIALOG");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_PRINT_SQL");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_SHOW_VIEWER");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_SAVE_FILE");
            builder.AppendFormat(@"T0.U_{0}, ", @"BOY_SAVE_OPEN");
            builder.AppendFormat(@"T0.U_{0} ", @"BOY_SAVE_TYPE");
            builder.AppendFormat(@"FROM [@{0}] T0 ", @"BOY_85_ACTION");

            // The reader is closed in the finally block, even when one row throws.
            IDataLayerReader rs = DataLayer.GetRecords(builder.ToString());

            try
            {
                foreach (IDataLayerReaderRow row in rs.Rows)
                {
                    string code = row.GetValueAsString(@"Code");
                    string name = row.GetValueAsString(@"Name");
                    // The stored integer is cast without a check. A value matching none of the six
                    // types gets no sub-object, and it also makes AddReportActionToUdo throw if
                    // that action is written back.
                    ReportActionType function = (ReportActionType)row.GetValueAsInteger(@"U_BOY_TYPE");
                    string remarks = row.GetValueAsString(@"U_BOY_REMARKS");
                    // An empty or N value reads as false.
                    bool markAsPrinted = row.GetValueAsString(@"U_BOY_MARKASPRINT") == @"Y";

                    // Dictionary.Add throws on a duplicate key, so two rows with the same Code
                    // abort the whole load.
                    result.Add(
                        code,
                        new ReportAction(
                            code,
                            name,
                            function,
                            remarks,
                            function == ReportActionType.EmailReport ? GetReportActionEmail(row, code) : null,
                            function == ReportActionType.MultipleActions ? GetCodeOnlyReportActionMultiple() : null,
                            function == ReportActionType.PrintReport ? GetReportActionPrint(row) : null,
                            function == ReportActionType.SaveReport ? GetReportActionSave(row, code) : null,
                            function == ReportActionType.SqlAction ? GetReportActionSql(row) : null,
                            function == ReportActionType.ShowReport ? GetReportActionShow(row) : null,
                            markAsPrinted
                            )
                        );
                }
            }
            finally
            {
                rs.Close();
            }
        }

        private static ReportActionShow GetReportActionShow(IDataLayerReaderRow rs)
        {
            // Cast straight from the stored integer without a range check.
            ReportViewerType type = (ReportViewerType) rs.GetValueAsInteger(@"U_BOY_SHOW_VIEWER");
            return new ReportActionShow(type);
        }

        /// <summary>
        /// Builds the IN-list text for every entry of the given type. For keys A and B'C it builds
        /// N'A',N'B''C', and then drops the trailing comma. When no entry has that type the result
        /// is an empty string, which callers test before querying.
        /// </summary>
        private static string GetCodesFromFunctionType(Dictionary<string, ReportAction> result, ReportActionType functionType)
        {
           string codes = result.Where(configuration => configuration.Value.Type == functionType)
                                .Aggregate(string.Empty, (current, configuration) => current + string.Format(@"N'{0}',", EscapeSqlValue(configuration.Key)));

           // Only the last comma is removed; the empty string has none, so it passes through
           // unchanged.
           if (codes.EndsWith(","))
           {
               codes = codes.Remove(codes.Length - 1);
           }

            return codes;
        }

        /// <summary>
        /// Doubles every single quote so the value stays inside its quoted literal. Null stays
        /// null, which string.Format then turns into an empty literal.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace(@"'", @"''");
        }
        
        /// <summary>
        /// Replaces each multiple-action entry's placeholder list with a new list holding the full
        /// entries from the same dictionary. The same object can therefore appear as a normal entry
        /// and inside several sub-action lists. Setting a property on an entry's value does not
        /// change the dictionary, so the enumeration stays valid.
        /// </summary>
        private static void AddSubActionsToAdvancedTypes(IDictionary<string, ReportAction> allActions)
        {
            foreach (KeyValuePair<string, ReportAction> configuration in allActions)
            {
                switch (configuration.Value.Type)
                {
                    case ReportActionType.MultipleActions:
                        List<ReportAction> subActions = new List<ReportAction>();
                        // Line order is kept: the resolved list holds the entries in the order
                        // their codes were read.
                        for (int index = 0; index < configuration.Value.ReportActionMultiple.SubActions.Count; index++)
                        {
                            ReportAction reportActionWithOnlyCode = configuration.Value.ReportActionMultiple.SubActions[index];
                            if(!allActions.ContainsKey(reportActionWithOnlyCode.Code))
                            {
                                // A sub-action code with no header row fails the whole
                                // GetReportActions call, with the code in the message.
                                throw new Exception(string.Format(@"Sub Action for MultipleActions with code: {0} was not found", reportActionWithOnlyCode.Code));
                            }

                            // The placeholder is swapped for the dictionary's own instance, not a
                            // copy, so later changes to that entry show through every list that
                            // holds it.
                            reportActionWithOnlyCode = allActions[reportActionWithOnlyCode.Code];

                            subActions.Add(reportActionWithOnlyCode);
                        }
                        //Inserts the collected MultipleActions
                        allActions[configuration.Key].ReportActionMultiple.SubActions = subActions;
                        break;
                }
            }
        }

        /// <summary>
        /// The code is passed through to ReportActionSave together with the stored template text,
        /// export type and open flag.
        /// </summary>
        private static ReportActionSave GetReportActionSave(IDataLayerReaderRow rs, string code)
        {
            string templateFile = rs.GetValueAsString(@"U_BOY_SAVE_FILE");
            bool openAfterGeneration = rs.GetValueAsString(@"U_BOY_SAVE_OPEN") == @"Y";
            ReportExportType exportType = (ReportExportType) rs.GetValueAsInteger(@"U_BOY_SAVE_TYPE");

            return new ReportActionSave(code, exportType, templateFile, openAfterGeneration);
        }

        private static ReportActionSql GetReportActionSql(IDataLayerReaderRow rs)
        {
            string sql = rs.GetValueAsString(@"U_BOY_PRINT_SQL");

            return new ReportActionSql(sql);
        }

        /// <summary>
        /// The copy count is passed on as read; no minimum is enforced here.
        /// </summary>
        private static ReportActionPrint GetReportActionPrint(IDataLayerReaderRow rs)
        {
            int numberOfCopies = rs.GetValueAsInteger(@"U_BOY_PRINT_COPIES");
            string printerName = rs.GetValueAsString(@"U_BOY_PRINT_NAME");
            bool showDialog = rs.GetValueAsString(@"U_BOY_PRINT_DIALOG") == @"Y";

            return new ReportActionPrint(printerName, numberOfCopies, showDialog);
        }

        /// <summary>
        /// Starts with an empty, non-null list so GetMultipleSubActions can add to it without a
        /// null check.
        /// </summary>
        private static ReportActionMultiple GetCodeOnlyReportActionMultiple()
        {
            return new ReportActionMultiple(new List<ReportAction>());
        }

        /// <summary>
        /// Reads every email column from the header row. The client and server delivery settings
        /// are read separately, each with its own SMTP and Exchange configuration code. Each email
        /// action makes four controller lookups, one per configuration code. Recipients start as an
        /// empty list that GetEmailRecipients fills later.
        /// </summary>
        private static ReportActionEmail GetReportActionEmail(IDataLayerReaderRow rs, string code)
        {
            string subject = rs.GetValueAsString(@"U_BOY_MAIL_SUBJECT");
            string body = rs.GetValueAsString(@"U_BOY_MAIL_BODY");
            bool outlookDraft = rs.GetValueAsString(@"U_BOY_MAIL_ODRAFT") == @"Y";
            EmailDeliveryMethod deliveryMethod = (EmailDeliveryMethod)rs.GetValueAsInteger(@"U_BOY_MAIL_DELI");
            bool groupEmails = rs.GetValueAsString(@"U_BOY_MAIL_GROUP") == @"Y";
            GroupType groupType = (GroupType) rs.GetValueAsInteger(@"U_BOY_MAIL_GROUPTYPE");
            string attachmentFile = rs.GetValueAsString(@"U_BOY_MAIL_ATTFILE");
            string attachmentAdditional = rs.GetValueAsString(@"U_BOY_MAIL_ADDATT");
            ReportExportType attachmentType = (ReportExportType)rs.GetValueAsInteger(@"U_BOY_MAIL_ATTTYPE");
            string smtpConfigurationCode = rs.GetValueAsString(@"U_BOY_SMTP_CONFIG");
            EmailBodyFormat bodyFormat = (EmailBodyFormat) rs.GetValueAsInteger(@"U_BOY_MAIL_BODYFOR");
            EmailDeliveryMethod deliveryMethodServer = (EmailDeliveryMethod)rs.GetValueAsInteger(@"U_BOY_MAIL_DELIS");
            bool outlookDraftServer = rs.GetValueAsString(@"U_BOY_MAIL_ODRAFTS") == @"Y";
            bool exchangeDraft = rs.GetValueAsString(@"U_" + Tables.ReportAction.Fields.Email.ExchangeDraft) == @"Y";
            bool exchangeDraftServer = rs.GetValueAsString(@"U_" + Tables.ReportAction.Fields.Email.ExchangeDraftServer) == @"Y";

            string smtpConfigurationCodeServer =
	            rs.GetValueAsString(@"U_BOY_SMTP_CONFIGS");

            string exchangeConfigurationCode =
	            rs.GetValueAsString(@"U_BOY_EXCH_CONFIG");
            
            string exchangeConfigurationCodeServer =
	            rs.GetValueAsString(@"U_BOY_EXCG_CONFIG");

            // The constructor arguments are positional, so a change to the field order here must
            // follow the ReportActionEmail constructor.
            return new ReportActionEmail(
                code,
                subject,
                body,
                bodyFormat,
                attachmentType,
                attachmentFile,
                attachmentAdditional,
                groupEmails,
                groupType,
                deliveryMethod,
                outlookDraft,
                new List<ReportActionEmailRecipient>(),
                SmtpConfigurationController.GetSmtpConfigurationFromCode(smtpConfigurationCode),
                deliveryMethodServer,
                outlookDraftServer,
				SmtpConfigurationController.GetSmtpConfigurationFromCode(smtpConfigurationCodeServer),
                ExchangeConfigurationController.GetExchangeConfigurationFromCode(exchangeConfigurationCode),
                ExchangeConfigurationController.GetExchangeConfigurationFromCode(exchangeConfigurationCodeServer),
                exchangeDraft, 
                exchangeDraftServer);
        }

        /// <summary>
        /// Counts references to the code in six job columns of BOY_85_REP_CONFIGL and in the
        /// sub-action lines. Deletion is allowed only when both counts are zero. Any exception is
        /// logged and also returns false.
        /// </summary>
        public static bool IsAllowedToDelete(string code)
        {
            try
            {
                string escapedCode = EscapeSqlValue(code);
                // The literals here have no N prefix, unlike the ones in Exist and
                // GetCodesFromFunctionType.
                int numberOfJobs = DataLayer.GetValueAsInteger(@"SELECT COUNT(*) FROM [@BOY_85_REP_CONFIGL] WHERE (U_BOY_ADD = '" + escapedCode + @"' OR U_BOY_DOCPRINT = '" + escapedCode + @"' OR U_BOY_EMAIL = '" + escapedCode + @"' OR U_BOY_PDF = '" + escapedCode + @"' OR U_BOY_PREVIEW = '" + escapedCode + @"' OR U_BOY_PRINT = '" + escapedCode + @"')");
                int numberOfMultipleActions = DataLayer.GetValueAsInteger(@"SELECT COUNT(*) FROM [@BOY_85_ACTION_L01] WHERE (U_BOY_SUBACTION = '" + escapedCode + @"')");
                
                return numberOfMultipleActions == 0 && numberOfJobs == 0;
            }
            catch (Exception exception)
            {
                Log.WriteDefaultLogEntry(exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Counts all header rows, whatever their type.
        /// </summary>
        public static int GetNumberOfReportActions()
        {
            return DataLayer.GetValueAsInteger(@"SELECT COUNT(*) FROM [@BOY_85_ACTION]");
        }

        /// <summary>
        /// Loads the full set through GetReportActions and keeps only email actions with
        /// client-side delivery over SMTP whose SMTP configuration code equals smtpCode. The
        /// server-side delivery fields are not compared.
        /// </summary>
        public static Dictionary<string, ReportAction> GetReportActionsWithSmtpUsage(string smtpCode)
        {
            Dictionary<string, ReportAction> result = new Dictionary<string, ReportAction>();
            Dictionary<string, ReportAction> reportActions = GetReportActions();

            foreach (KeyValuePair<string, ReportAction> reportActionKvp in reportActions)
            {
                if (reportActionKvp.Value.Type == ReportActionType.EmailReport)
                {
                    ReportActionEmail emailAction = reportActionKvp.Value.ReportActionEmail;
                    if (emailAction != null && 
                        emailAction.DeliveryMethod == EmailDeliveryMethod.Smtp && 
                        emailAction.SmtpConfiguration != null && 
                        emailAction.SmtpConfiguration.Code == smtpCode)
                    {
                        // The matching objects are the same instances as in the loaded set, not
                        // copies.
                        result.Add(reportActionKvp.Key, reportActionKvp.Value);
                    }
                }
            }
            
            return result;
        }

        /// <summary>
        /// Works the same way as GetReportActionsWithSmtpUsage, but matches client-side Exchange
        /// delivery and the Exchange configuration code. The server-side Exchange fields are not
        /// compared.
        /// </summary>
        public static Dictionary<string, ReportAction> GetReportActionsWithExchangeUsage(string exchangeCode)
        {
            Dictionary<string, ReportAction> result = new Dictionary<string, ReportAction>();
            Dictionary<string, ReportAction> reportActions = GetReportActions();

            foreach (KeyValuePair<string, ReportAction> reportActionKvp in reportActions)
            {
                if (reportActionKvp.Value.Type == ReportActionType.EmailReport)
                {
                    ReportActionEmail emailAction = reportActionKvp.Value.ReportActionEmail;
                    if (emailAction != null &&
                        emailAction.DeliveryMethod == EmailDeliveryMethod.Exchange &&
                        emailAction.ExchangeConfiguration != null && emailAction.ExchangeConfiguration.Code == exchangeCode)
                    {
                        result.Add(reportActionKvp.Key, reportActionKvp.Value);
                    }
                }
            }
            
            return result;
        }

	    /// <summary>
	    /// Keys are the enum values as integer strings, the same form U_BOY_TYPE stores, and values
	    /// are the translated labels. NotDefined is not offered.
	    /// </summary>
	    public static Dictionary<string, string> GetReportActionTypesAsValidValues()
	    {

		    return new Dictionary<string, string>
		    {
				{ ((int)ReportActionType.EmailReport).ToString(), LRF.Translation.Email },
				{ ((int)ReportActionType.PrintReport).ToString(), LRF.Translation.Print },
				{ ((int)ReportActionType.SaveReport).ToString(), LRF.Translation.SaveReport },
				{ ((int)ReportActionType.ShowReport).ToString(), LRF.Translation.ShowReport },
				{ ((int)ReportActionType.SqlAction).ToString(), SBO.QuariFen.LRF.SboTranslation.Sql },
				{ ((int)ReportActionType.MultipleActions).ToString(), LRF.Translation.MultipleActions }
			};
	    }
    }
}
