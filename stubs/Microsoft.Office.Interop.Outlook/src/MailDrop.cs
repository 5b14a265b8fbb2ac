// Stands in for a mail server's mailbox: a sent mail is a text file in the folder MAIL_DROP_DIR names (default
// <temp>/mail-drop), a draft one in its Drafts folder; attachments are copied beside the file, named after it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Outlook
{
    internal static class MailDrop
    {
        internal static string Write(bool draft, string from, string to, string cc, string bcc, string subject, bool html, string body,
            IEnumerable<KeyValuePair<string, byte[]>> attachments)
        {
            string folder = Environment.GetEnvironmentVariable("MAIL_DROP_DIR");
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Path.GetTempPath(), "mail-drop");
            if (draft)
                folder = Path.Combine(folder, "Drafts");
            Directory.CreateDirectory(folder);
            string name = DateTime.Now.ToString("yyyyMMdd-HHmmssfff") + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);

            var text = new StringBuilder();
            if (from != null)
                text.AppendLine("From: " + from);
            text.AppendLine("To: " + to);
            text.AppendLine("Cc: " + cc);
            text.AppendLine("Bcc: " + bcc);
            text.AppendLine("Subject: " + subject);
            text.AppendLine("Content-Type: " + (html ? "text/html" : "text/plain"));
            foreach (KeyValuePair<string, byte[]> attachment in attachments)
            {
                File.WriteAllBytes(Path.Combine(folder, name + "-" + attachment.Key), attachment.Value);
                text.AppendLine("Attachment: " + name + "-" + attachment.Key);
            }
            text.AppendLine();
            text.Append(body);
            string file = Path.Combine(folder, name + ".txt");
            File.WriteAllText(file, text.ToString());
            return file;
        }

        /// <summary>Deletes a mail file written by Write and the attachments beside it.</summary>
        internal static void Delete(string file)
        {
            foreach (string part in Directory.GetFiles(Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file) + "*"))
                File.Delete(part);
        }
    }
}
