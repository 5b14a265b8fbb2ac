/*
 * Supplies the two default report actions for goods issue and receipt documents: an email action,
 * RA-D032, and a save action, RA-D031. Each getter builds new objects on every read. The email
 * attachment name and the saved file path use the same pattern, the $[OBJECTNAME] token followed
 * by the $[$7.0.0] token, so both outputs get matching names.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;
namespace B1Print.Model.Wizard.ReportActions
{
    public class InventoryGoodsIssueAndReceipt : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                // A single To recipient with empty values.
                var recipient = new List<ReportActionEmailRecipient> { new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.Direct, string.Empty, string.Empty) };
                // The inner ReportActionEmail repeats the outer code, RA-D032. The subject, body
                // and attachment name are token templates, and delivery is set to Outlook in both
                // delivery positions.
                var reportActionEmail = new ReportAction("RA-D032", "Email Goods Issue/Receipt Report", ReportActionType.EmailReport, "Default Report Action to Email an Goods Issue/Receipt", new ReportActionEmail("RA-D032", "$[OBJECTNAME] - $[$7.0.0]", "Attached are $[OBJECTNAME] $[$7.0.0]", EmailBodyFormat.PlainText, ReportExportType.Pdf, "$[OBJECTNAME] - $[$7.0.0].pdf", string.Empty, false, GroupType.DocLevel, EmailDeliveryMethod.Outlook, true, recipient, null, EmailDeliveryMethod.Outlook, true, null, null, null, true, true), null, null, null, null, null, false);
                return reportActionEmail;
            }
        }
        public override ReportAction ReportActionSave
        {
            get
            {
                // The path starts from the $[ATTACHMENT_FOLDER] token and reuses the email file
                // name pattern. The inner ReportActionSave repeats the outer code, RA-D031.
                var reportActionSave = new ReportAction("RA-D031", "Save Goods Issue/Receipt Report", ReportActionType.SaveReport, "Default Report Action to save an Goods Issue/Receipt to PDF", null, null, null, new ReportActionSave("RA-D031", ReportExportType.Pdf, @"$[ATTACHMENT_FOLDER]\$[OBJECTNAME] - $[$7.0.0].pdf", false), null, null, true);
                return reportActionSave;
            }
        }
    }
}
