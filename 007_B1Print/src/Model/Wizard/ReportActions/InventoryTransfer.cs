/*
 * Supplies the two default report actions for inventory transfers: an email action, RA-D030, and a
 * save action, RA-D029, both built fresh on each read. Their names use the $[OBJECTNAME] and
 * $[$11.0.0] tokens, so the emailed attachment and the saved PDF share one naming pattern. The
 * email body is plain text that ends with the company name token.
 */
using System.Collections.Generic;
using B1Print.Model.Wizard.Interface;
namespace B1Print.Model.Wizard.ReportActions
{
    public class InventoryTransfer : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                // A single To recipient with empty values.
                var recipient = new List<ReportActionEmailRecipient> { new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.Direct, string.Empty, string.Empty) };
                // In the body, "\r\r" leaves a blank line before "Kind Regards", and the single
                // "\r" after it puts $[COMPANYNAME] on its own line.
                var reportActionEmail = new ReportAction("RA-D030", "Email Inventory Transfer Report", ReportActionType.EmailReport, "Default Report Action to Email a Inventory Transfer", new ReportActionEmail("RA-D030", "$[OBJECTNAME] - $[$11.0.0]", "Attached are your $[OBJECTNAME] - $[$11.0.0]" + "\r\r" + "Kind Regards\r$[COMPANYNAME]", EmailBodyFormat.PlainText, ReportExportType.Pdf, "$[OBJECTNAME] - $[$11.0.0].pdf", string.Empty, false, GroupType.DocLevel, EmailDeliveryMethod.Outlook, true, recipient, null, EmailDeliveryMethod.Outlook, true, null, null, null, true, true), null, null, null, null, null, false);
                return reportActionEmail;
            }
        }
        public override ReportAction ReportActionSave
        {
            get
            {
                // The path joins the $[ATTACHMENT_FOLDER] token with the same name pattern that
                // the email attachment uses.
                var reportActionSave = new ReportAction("RA-D029", "Save Inventory Transfer Report", ReportActionType.SaveReport, "Default Report Action to save a Inventory Transfer to PDF", null, null, null, new ReportActionSave("RA-D029", ReportExportType.Pdf, @"$[ATTACHMENT_FOLDER]\$[OBJECTNAME] - $[$11.0.0].pdf", false), null, null, true);
                return reportActionSave;
            }
        }
    }
}
