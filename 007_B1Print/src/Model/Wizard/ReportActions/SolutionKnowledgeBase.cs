/*
 * Supplies the two default report actions for a solution knowledge base: an e-mail action with
 * code RA-D028 and a save action with code RA-D027. Each property builds a new ReportAction on
 * every read, so callers never share an instance. Both produce PDF output and use the same
 * $[OBJECTNAME] - $[$7.0.0] pattern for titles and file names.
 */
using System.Collections.Generic;
using B1Print.LRF;
using SBO.DataAccess;

namespace B1Print.Model.Wizard.ReportActions {
    public class SolutionKnowledgeBase : ReportActionImpl {
        /// <summary>
        ///   Report Action to Email SolutionKnowledgeBase
        /// </summary>
        public override ReportAction ReportActionEmail {
            get {
                // The single recipient is a direct To entry whose two string fields are left
                // empty.
                var recipients = new List <ReportActionEmailRecipient> {
                    new ReportActionEmailRecipient (RecipientType.To, RecipientEmailType.Direct, string.Empty,
                                                    string.Empty)
                };
                // The e-mail details go in the fifth constructor slot while the save slot stays
                // null; the nested ReportActionEmail repeats the action code RA-D028.
                return new ReportAction (
                    "RA-D028", "Email Solution Knowledge Base Report", ReportActionType.EmailReport,
                    "Default Report Action to Email a Solution Knowledge Base",
                    new ReportActionEmail ("RA-D028", "$[OBJECTNAME] - $[$7.0.0]",
                                           "Attached are $[OBJECTNAME] $[$7.0.0]",
                                           EmailBodyFormat.PlainText, ReportExportType.Pdf,
                                           "$[OBJECTNAME] - $[$7.0.0]", string.Empty, false,
                                           GroupType.DocLevel, EmailDeliveryMethod.Outlook,
                                           true, recipients, null,
                                           EmailDeliveryMethod.Outlook, true, null, null, null, true, true),
                    null, null, null, null, null, false);
            }
        }

        /// <summary>
        ///   Report Action to Save SolutionKnowledgeBase
        /// </summary>
        public override ReportAction ReportActionSave {
            get {
                // Here the e-mail slot is null and the ReportActionSave sits in the eighth slot,
                // again repeating its action's code; the last constructor flag is true, where the
                // e-mail action passes false.
                return new ReportAction (
                    "RA-D027", "Save Solution Knowledge Base Report", ReportActionType.SaveReport,
                    "Default Report Action to save a Solution Knowledge Base to PDF", null,
                    null, null,
                    new ReportActionSave ("RA-D027", ReportExportType.Pdf,
                                          "$[ATTACHMENT_FOLDER]\\$[OBJECTNAME] - $[$7.0.0]",
                                          false), null,
                    null, true);
            }
        }
    }
}
