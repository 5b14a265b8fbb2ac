/*
 * Supplies two default report actions for dunning reminders: an email action coded RA-D008 that
 * exports the report to PDF and sends it to a single To recipient, and a save action coded RA-D007
 * that writes a PDF under the $[ATTACHMENT_FOLDER] token. Each property getter builds a new
 * ReportAction on every read, so callers never share or mutate a common instance.
 */
using System;
using System.Collections.Generic;
using B1Print.LRF;
using SBO.UI;

namespace B1Print.Model.Wizard.ReportActions
{
    public class DunningReminder : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                var recipients = new List<ReportActionEmailRecipient>()
                {
                    new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.BpHeader, string.Empty, string.Empty )
                };

                // The action code is passed twice, to the ReportAction and to its
                // ReportActionEmail, and the two are kept equal. Subject, body and attachment name
                // hold their $[...] tokens as literal text, and the body's line breaks are bare
                // carriage returns.
                return new ReportAction("RA-D008", "Email dunning reminder", ReportActionType.EmailReport, "Default Report Action to Email a dunning reminder", new ReportActionEmail(
                       "RA-D008"
                     , "Late payment reminder $[BOY_DUNNING_LETTERLEVEL]"
                     , "Dear $[$7.0.0]\r\rOur records indicate the you have documents that are currently past due date.\r\rPlease review the attached document.\r\rKind Regards\r$[COMPANYNAME]"
                     , EmailBodyFormat.PlainText
                     , ReportExportType.Pdf
                     , "Late payment notice $[BOY_DUNNING_LETTERLEVEL]"
                     , string.Empty
                     , false
                     , GroupType.DocLevel
                     , EmailDeliveryMethod.Outlook
                     , true
                     , recipients
                     , null
                     , EmailDeliveryMethod.Outlook
                     , true
                     , null
                     , null
                     , null
                     , true
                     , true
                  ), null, null, null, null, null, false);
            }
        }

        public override ReportAction ReportActionSave
        {
            get
            {
                return new ReportAction("RA-D007", "Save Dunning Reminder", ReportActionType.SaveReport, "Default Report Action to save a dunning reminder to PDF",
                    null, null, null, new ReportActionSave("RA-D007", ReportExportType.Pdf, "$[ATTACHMENT_FOLDER]\\Dunning reminder - $[$5.0.0]", false),
                    null, null, true);
            }
        }
    }
}
