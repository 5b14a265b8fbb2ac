/*
 * Supplies the default email action (RA-D018) and save action (RA-D017) for production orders,
 * both exporting to PDF. Every read of either property constructs a fresh ReportAction. The email
 * subject, the attachment name and the saved file name all use the same $[OBJECTNAME] - $[$18.0.0]
 * token pattern.
 */
using System;
using System.Collections.Generic;
using SBO.QuariFen;

namespace B1Print.Model.Wizard.ReportActions
{
    public class ProductionOrder : ReportActionImpl
    {
        public override ReportAction ReportActionEmail
        {
            get
            {
                var recipients = new List<ReportActionEmailRecipient>()
                {
                    new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.Direct, string.Empty, string.Empty )
                };

                // As in the save action below, the same code is handed both to the ReportAction
                // and to its ReportActionEmail. The $[...] tokens stay as literal text in this
                // getter.
                return new ReportAction("RA-D018", "Email Production Order  Report", ReportActionType.EmailReport, "Default Report Action to Email a Production Order", new ReportActionEmail(
                       "RA-D018"
                     , "$[OBJECTNAME] - $[$18.0.0]"
                     , "Attached are $[OBJECTNAME] $[$18.0.0]"
                     , EmailBodyFormat.PlainText
                     , ReportExportType.Pdf
                     , "$[OBJECTNAME] - $[$18.0.0]"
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
                // The file goes under the $[ATTACHMENT_FOLDER] token, and the backslash is escaped
                // as \\ in the C# literal.
                return new ReportAction("RA-D017", "Save Production Order Report", ReportActionType.SaveReport, "Default Report Action to save a Production Order  to PDF",
                    null, null, null, new ReportActionSave("RA-D017", ReportExportType.Pdf, "$[ATTACHMENT_FOLDER]\\$[OBJECTNAME] - $[$18.0.0]", false),
                    null, null, true);
            }
        }
    }
}
