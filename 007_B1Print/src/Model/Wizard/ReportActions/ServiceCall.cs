/*
 * Provides the default service call report actions: an email action (RA-D022) and a save action
 * (RA-D021). Both are rebuilt on each property read from constant values. They follow the same
 * argument layout as the other ReportActionImpl subclasses, differing only in codes, texts and the
 * $[...] placeholders used. The email is a plain-text Outlook message with a PDF attachment, sent
 * to the selected contact person.
 */
using B1Print.Control;
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportActions
{
    public class ServiceCall : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                // The single To recipient comes from the SelectedContactPerson email type; the two
                // string arguments are empty.
                var reportActionEmailRecipients = new List<ReportActionEmailRecipient>
                {
                    new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.SelectedContactPerson,
                        string.Empty, string.Empty)
                };

                // The email object fills the fifth argument of ReportAction and the remaining
                // action slots are null. The subject and the attachment name share one template,
                // while the body greets the recipient with a different placeholder.
                return new ReportAction(
                    "RA-D022",
                    "Email Service Call Report",
                    ReportActionType.EmailReport,
                    "Default Report Action to Email a Service Call",
                    new ReportActionEmail(
                        "RA-D022",
                        "$[OBJECTNAME_BP] - $[$540000180.0.0]",
                        "Dear $[$14.0.0]\r\rAttached are your $[OBJECTNAME_BP] $[$540000180.0.0]\r\rKind Regards\r$[COMPANYNAME]",
                        EmailBodyFormat.PlainText,
                        ReportExportType.Pdf,
                        "$[OBJECTNAME_BP] - $[$540000180.0.0]",
                        string.Empty,
                        false,
                        GroupType.DocLevel,
                        EmailDeliveryMethod.Outlook,
                        true,
                        reportActionEmailRecipients,
                        null,
                        EmailDeliveryMethod.Outlook,
                        true,
                        null,
                        null,
                        null,
                        true,
                        true
                    ),
                    null, null, null, null, null,
                    false);
            }
        }

        public override ReportAction ReportActionSave
        {
            get
            {
                // The save object fills the eighth argument and carries the same code as the
                // action, RA-D021. The output path is the attachment folder placeholder followed
                // by the same name template the email uses.
                return new ReportAction(
                    "RA-D021",
                    "Save Service Call Report",
                    ReportActionType.SaveReport,
                    "Default Report Action to save a Service Call to PDF",
                    null, null, null,
                    new ReportActionSave("RA-D021",
                        ReportExportType.Pdf,
                        @"$[ATTACHMENT_FOLDER]\$[OBJECTNAME_BP] - $[$540000180.0.0]",
                        false),
                    null, null, true);
            }
        }
    }
}
