/*
 * Supplies the default email and save report actions for picklists. Each property builds a new
 * ReportAction on every read, with fixed codes and PDF export.
 */
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportActions
{
    public class Picklist : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
          get
          {
            // One To recipient of the Direct email type, with an empty address and category.
            List<ReportActionEmailRecipient> recipients =
              new List<ReportActionEmailRecipient>
              {
                new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.Direct, string.Empty, string.Empty)
              };

            // The inner ReportActionEmail repeats the outer code RA-D014, and the email is grouped
            // at document level. Subject, body and attachment name hold $[...] tokens, kept as
            // written in this code.
            return new ReportAction("RA-D014", "Email Picklist Report", ReportActionType.EmailReport,
                                    "Default Report Action to Email an Picklist",
                                    new ReportActionEmail("RA-D014", "$[OBJECTNAME] - $[$6.0.0]",
                                                          @"Attached are $[OBJECTNAME] $[$6.0.0]", EmailBodyFormat.PlainText,
                                                          ReportExportType.Pdf, "$[OBJECTNAME] - $[$6.0.0]", string.Empty,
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
              // The code RA-D013 given to ReportActionSave is the key its GetTemplateFileName uses
              // to look up translated file names. The template puts the file under the
              // $[ATTACHMENT_FOLDER] token.
              return new ReportAction("RA-D013", "Save Picklist Report", ReportActionType.SaveReport,
                                      "Default Report Action to save an Picklist to PDF", null, null, null,
                                        new ReportActionSave("RA-D013", ReportExportType.Pdf,
                                                             @"$[ATTACHMENT_FOLDER]\$[OBJECTNAME] - $[$6.0.0]", false), null, null, true);
            }
        }
    }
}
