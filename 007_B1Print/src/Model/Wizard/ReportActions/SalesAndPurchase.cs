/*
 * Provides the default report actions for sales and purchase documents: an email action (RA-D004)
 * and a save action (RA-D003). Each property read builds a new ReportAction. The email subject,
 * attachment name and body use the $[OBJECTNAME_BP] placeholder, so one definition serves every
 * document type. The email goes through Outlook as a PDF, grouped per document.
 */
using B1Print.Control;
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportActions
{
    public class SalesAndPurchase : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                // The single To recipient is the contact person selected on the document, not an
                // address taken from the BP header.
                var reportActionEmailRecipients = new List<ReportActionEmailRecipient>
                {
                    new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.SelectedContactPerson,
                        string.Empty, string.Empty)
                };

                // The email settings sit in the fifth argument of ReportAction and the following
                // five slots are null. The body is plain text, with "\r" as its line breaks. The
                // subject and the attachment name use the same placeholder template.
                return new ReportAction(
                    "RA-D004",
                    "Email Document Report",
                    ReportActionType.EmailReport,
                    "Default Report Action to Email a document",
                    new ReportActionEmail(
                        "RA-D004",
                        "$[OBJECTNAME_BP] - $[$8.0.0]",
                        "Dear $[DOCUMENT_CONTACTPERSON]\r\rAttached are your $[OBJECTNAME_BP] - $[$8.0.0]\r\rKind Regards\r$[COMPANYNAME]",
                        EmailBodyFormat.PlainText,
                        ReportExportType.Pdf,
                        "$[OBJECTNAME_BP] - $[$8.0.0]",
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
                // Mirrors the email action's layout: the ReportActionSave sits in the eighth
                // argument of ReportAction and carries the same code, RA-D003. The closing flag is
                // true, while the email action passes false.
                return new ReportAction(
                    "RA-D003",
                    "Save Document Report",
                    ReportActionType.SaveReport,
                    "Default Report Action to save a document to PDF",
                    null, null, null,
                    new ReportActionSave("RA-D003",
                        ReportExportType.Pdf,
                        @"$[ATTACHMENT_FOLDER]\$[OBJECTNAME_BP] - $[$8.0.0]",
                        false),
                    null, null, true);
            }
        }
    }
}
