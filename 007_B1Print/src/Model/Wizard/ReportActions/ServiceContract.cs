/*
 * Supplies the default email and save report actions for service contracts, built fresh on every
 * property read. They follow the same shape as the picklist defaults, but use codes RA-D026 and
 * RA-D025, address the selected contact person and use a longer body.
 */
using System;
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportActions
{
    public class ServiceContract : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
          get
          {
            // A single To recipient whose address comes from the SelectedContactPerson email type;
            // the direct address and category are left empty.
            List<ReportActionEmailRecipient> recipients =
              new List<ReportActionEmailRecipient>
              {
                new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.SelectedContactPerson, string.Empty, string.Empty)
              };

            // The plain-text body is joined from fixed lines separated only by carriage returns,
            // with a doubled \r between greeting, text and sign-off. Tokens such as $[COMPANYNAME]
            // and $[$4.0.0] are kept as written.
            return new ReportAction("RA-D026", "Email Service Contract Report", ReportActionType.EmailReport,
                                    "Default Report Action to Email a Service Contract",
                                    new ReportActionEmail("RA-D026", "$[OBJECTNAME_BP] - $[$10.0.0]",
                                                          "Dear $[$4.0.0]\r\r" +
                                                          "Attached are your $[OBJECTNAME_BP] $[$10.0.0]\r\r" +
                                                          "Kind Regards\r" +
                                                          "$[COMPANYNAME]", EmailBodyFormat.PlainText,
                                                          ReportExportType.Pdf, "$[OBJECTNAME_BP] - $[$10.0.0]", string.Empty,
                                                          false, GroupType.DocLevel, EmailDeliveryMethod.Outlook,
                                                          true, recipients, null, EmailDeliveryMethod.Outlook, true, null,
                                                          null, null,
                                                          true,
                                                          true), null, null, null, null, null, false);
          }
        }

        public override ReportAction ReportActionSave
        {
            get
            {
              // RA-D025 is passed again to ReportActionSave, where it keys the BOY_SAVE_FILE
              // translation of the file name template.
              return new ReportAction("RA-D025", "Save Service Contract Report", ReportActionType.SaveReport,
                                      "Default Report Action to save a Service Contract to PDF", null, null, null,
                                        new ReportActionSave("RA-D025", ReportExportType.Pdf,
                                                             @"$[ATTACHMENT_FOLDER]\$[OBJECTNAME_BP] - $[$10.0.0]", false), null, null, true);
            }
        }
    }
}
