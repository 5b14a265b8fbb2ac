using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace B1Print.Control.Functions
{
    public static partial class OutlookEmailSender
    {
        private const int MaxAttempts = 3;

        /// <summary>
        /// Creates the mail item in Outlook: a draft is saved in the Drafts folder, otherwise it is
        /// sent. A COM error (Outlook busy) is tried again, up to MaxAttempts attempts in all.
        /// </summary>
        private static void SaveOrSend(string to, string cc, string bcc, string subject, string body, IEnumerable<string> attachmentPaths, bool draft, Model.EmailBodyFormat emailBodyFormat, int attempt)
        {
            try
            {
                var mailItem = (_MailItem)new Application().CreateItem(OlItemType.olMailItem);
                mailItem.To = to;
                mailItem.CC = cc;
                mailItem.BCC = bcc;
                mailItem.Subject = subject;
                if (emailBodyFormat == Model.EmailBodyFormat.Html)
                    mailItem.HTMLBody = body;
                else
                    mailItem.Body = body;
                AddAttachments(mailItem, attachmentPaths);

                if (draft)
                    mailItem.Save();
                else
                    mailItem.Send();
            }
            catch (COMException) when (attempt < MaxAttempts)
            {
                SaveOrSend(to, cc, bcc, subject, body, attachmentPaths, draft, emailBodyFormat, attempt + 1);
            }
        }
    }
}
