/*
 * Defines the two default report actions for sales opportunities. RA-D020 emails the report as a
 * PDF attachment through Outlook, and RA-D019 saves it as a PDF. Each getter constructs a new
 * ReportAction on every access, with null in the constructor slots its action kind does not fill.
 */
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportActions
{
    public class SalesOpportunity : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                // A single To recipient of type Direct with both strings empty.
                var recipients = new List<ReportActionEmailRecipient>
                {
                    new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.Direct, string.Empty,
                        string.Empty)
                };

                // Subject, body and attachment name all use the $[OBJECTNAME] and $[$74.0.0]
                // keywords, so each email carries the same identifying text.
                return new ReportAction("RA-D020", "Email Sales Opportunity Report", ReportActionType.EmailReport,
                    "Default Report Action to Email a Sales Opportunity",
                    new ReportActionEmail("RA-D020", "$[OBJECTNAME] - $[$74.0.0]",
                        "Attached are your $[OBJECTNAME] $[$74.0.0]",
                        EmailBodyFormat.PlainText, ReportExportType.Pdf, "$[OBJECTNAME] - $[$74.0.0]",
                        string.Empty, false, GroupType.DocLevel, EmailDeliveryMethod.Outlook, true,
                        recipients, null,
                        EmailDeliveryMethod.Outlook, true,
                        null, null, null, true, true),
                    null, null, null, null, null, false);
            }
        }

        public override ReportAction ReportActionSave
        {
            get
            {
                // The save path is a template under $[ATTACHMENT_FOLDER] that uses the same name
                // pattern as the email attachment.
                return new ReportAction("RA-D019", "Save Sales Opportunity Report", ReportActionType.SaveReport,
                    "Default Report Action to save a Sales Opportunity  to PDF",
                    null, null, null,
                    new ReportActionSave("RA-D019", ReportExportType.Pdf,
                        @"$[ATTACHMENT_FOLDER]\$[OBJECTNAME] - $[$74.0.0]", false),
                    null, null, true);
            }
        }
    }
}
