/*
 * Supplies the default report actions for payments: an email action, RA-D010, and a save action,
 * RA-D009, both producing PDF output. Each property builds a fresh ReportAction on every read, so
 * changing one result does not affect later reads.
 */
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportActions
{
    public class Payments : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                // One To recipient whose address type is the business partner header, with its two
                // text values left empty.
                var recipients = new List<ReportActionEmailRecipient> { new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.BpHeader, string.Empty, string.Empty) };
                // Uses a plain-text body with Outlook delivery. The subject, body and attachment
                // name are templates built from $[...] placeholders.
                var defaultEmail = new ReportAction("RA-D010", "Email Payments", ReportActionType.EmailReport, "Default Report Action to Email payments",
                                                    new ReportActionEmail("RA-D010", "$[OBJECTNAME_BP] - $[$3.0.0]",
                                                                          "Dear $[$32.0.0]\r\rAttached are your $[OBJECTNAME_BP] - $[$3.0.0]\r\rKind Regards\r$[COMPANYNAME]", EmailBodyFormat.PlainText, ReportExportType.Pdf, "$[OBJECTNAME_BP] - $[$3.0.0]", string.Empty, false, GroupType.DocLevel, EmailDeliveryMethod.Outlook, true, recipients, null, EmailDeliveryMethod.Outlook, true, null, null, null, true, true),
                                                    null, null, null, null, null, false);

                return defaultEmail;
            }
        }

        public override ReportAction ReportActionSave
        {
            get
            {
                //Save PDF
                var defaultSave = new ReportAction("RA-D009", "Save Payments", ReportActionType.SaveReport, "Default Report Action to save a payment to PDF", null, null, null, new ReportActionSave("RA-D009", ReportExportType.Pdf, "$[ATTACHMENT_FOLDER]\\$[OBJECTNAME] - $[$3.0.0]", false), null, null, true);
                return defaultSave;
            }
        }
    }
}
