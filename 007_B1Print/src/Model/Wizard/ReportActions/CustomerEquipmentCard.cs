/*
 * Supplies the default email and save report actions for customer equipment cards, overriding
 * ReportActionImpl. Each getter builds a fresh ReportAction whose code matches the code of the
 * email or save settings it wraps.
 */
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportActions
{
    public class CustomerEquipmentCard : ReportActionImpl
    {
        #region Public Properties

        public override ReportAction ReportActionEmail
        {
            get
            {
                // The only recipient is a single To entry of type Direct with empty strings.
                var recipients = new List<ReportActionEmailRecipient>
                                 {
                                     new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.Direct, string.Empty, string.Empty)
                                 };

                // Subject, body and attachment name contain $[...] tokens that are stored
                // unresolved here; the attachment is exported as PDF.
                return new ReportAction("RA-D024", "Email Customer Equipment Card Report", ReportActionType.EmailReport, "Default Report Action to Email a Customer Equipment Card", new ReportActionEmail("RA-D024", "$[OBJECTNAME] - Serial-number: $[$44.0.0]", "Attached are $[OBJECTNAME] for Customer $[$48.0.0] - $[$49.0.0] on Serial Number $[$44.0.0] (Item: $[$45.0.0] - $[$46.0.0])", EmailBodyFormat.PlainText, ReportExportType.Pdf, "$[OBJECTNAME] - Serial-number: $[$44.0.0]", string.Empty, false,
                                                       GroupType.DocLevel, EmailDeliveryMethod.Outlook, true, recipients, null, EmailDeliveryMethod.Outlook, true, null, null, null, true, true), null, null, null, null, null, false);
            }
        }

        public override ReportAction ReportActionSave
        {
            get
            {
                // The save path joins the $[ATTACHMENT_FOLDER] token and the file name with one
                // backslash, written escaped in the literal.
                return new ReportAction("RA-D023", "Save Customer Equipment Card Report", ReportActionType.SaveReport, "Default Report Action to save a Customer Equipment Card to PDF", null, null, null, new ReportActionSave("RA-D023", ReportExportType.Pdf, "$[ATTACHMENT_FOLDER]\\$[OBJECTNAME] - Serial-number: $[$44.0.0]", false), null, null, true);
            }
        }

        #endregion
    }
}
