/*
 * Provides the default account balance report actions: one that emails the report and one that
 * saves it. Each property read builds a new ReportAction from fixed codes, texts and flags. The
 * email action exports a PDF, sends it through Outlook to the BP header address as a To recipient
 * and groups per document. The save action writes a PDF to a path template. Texts keep their
 * $[...] placeholders literally.
 */
using B1Print.Control;
using B1Print.Model.Wizard.Interface;
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportActions
{
    public class AccountBalance : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                // There is a single recipient, of type To, taken from the BpHeader email type; its
                // two string arguments are left empty.
                var reportActionEmailRecipients = new List<ReportActionEmailRecipient>
                {
                    new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.BpHeader,
                        string.Empty, string.Empty)
                };

                // The email settings go in the fifth argument of ReportAction and the five action
                // slots after it are null. The closing flag is false here but true for the save
                // action. The ReportActionEmail repeats the action code RA-D006, so both objects
                // carry the same code.
                return new ReportAction(
                    "RA-D006",
                    "Email Account Balance Report",
                    ReportActionType.EmailReport,
                    "Default Report Action to Email an Account Balance",
                    new ReportActionEmail(
                        "RA-D006",
                        "Account Balance",
                        "Dear $[$7.0.0]\r\rAttached are your Account Balance\r\rKind Regards\r$[COMPANYNAME]",
                        EmailBodyFormat.PlainText,
                        ReportExportType.Pdf,
                        "Account Balance",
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
                // The save settings go in the eighth argument of ReportAction and every other
                // action slot is null. ReportActionSave repeats the code RA-D005. The file path
                // template contains a literal backslash after the folder placeholder, which is why
                // the string is verbatim.
                return new ReportAction(
                    "RA-D005",
                    "Save Account Balance Report",
                    ReportActionType.SaveReport,
                    "Default Report Action to save an account balance to PDF",
                    null, null, null,
                    new ReportActionSave("RA-D005",
                        ReportExportType.Pdf,
                        @"$[ATTACHMENT_FOLDER]\Account Balance - $[$7.0.0]",
                        false),
                    null, null, true);
            }
        }
    }
}
