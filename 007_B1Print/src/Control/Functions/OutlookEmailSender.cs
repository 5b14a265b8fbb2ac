/*
 * Builds an Outlook mail from recipient elements, a subject, a body and attachment paths. The
 * recipients are turned into three semicolon-separated strings, and everything is handed to
 * SaveOrSend together with the draft flag and body format. Two failure kinds are turned into
 * localized, logged errors: a missing interop assembly, and one specific Outlook COM cast failure.
 * Any other COM error propagates unchanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Elderix.Utilities;
using Microsoft.Office.Interop.Outlook;
using SBO.Logging;
using Exception = System.Exception;
using Translation = B1Print.LRF.Translation;

namespace B1Print.Control.Functions
{
    [ExcludeFromCodeCoverage]
    public static partial class OutlookEmailSender
    {
        public static void CreateEmail(IEnumerable<EmailElement> emails, string subject, string body, IEnumerable<string> attachmentPaths, bool draft, Model.EmailBodyFormat emailBodyFormat)
        {
            string to = GetEmailsAsString(emails, EmailType.To);
            string cc = GetEmailsAsString(emails, EmailType.Cc);
            string bcc = GetEmailsAsString(emails, EmailType.Bcc);

            try
            {
                SaveOrSend(to, cc, bcc, subject, body, attachmentPaths, draft, emailBodyFormat, 1);
            }
            catch (FileNotFoundException exception)
            {
                // The user-facing message carries only the original message text, while the log
                // entry receives the whole exception, including its stack trace.
                string msg = Translation.ErrorMissingDotNetIntegration + " [" + exception.Message + "]";
                Log.DefaultLog.WriteEntry(Translation.ErrorMissingDotNetIntegration + " " + exception, LogEntryType.Error);

                throw new FileNotFoundException(msg);
            }
            catch (COMException exception)
            {
                // The COM message is upper-cased with the invariant culture and compared for exact
                // equality, so only this cast failure is rewrapped. Any other message falls
                // through to the bare rethrow, which keeps the original stack trace.
                string until = "UNABLE TO CAST COM OBJECT OF TYPE 'MICROSOFT.OFFICE.INTEROP.OUTLOOK.APPLICATIONCLASS' TO INTERFACE TYPE 'MICROSOFT.OFFICE.INTEROP.OUTLOOK._APPLICATION'";

                if (exception.Message.ToUpperInvariant() == until)
                {
                    string msg = Translation.ErrorCorruptedOutlook + " [" + exception.Message + "]";
                    Log.DefaultLog.WriteEntry(Translation.ErrorCorruptedOutlook + " " + exception, LogEntryType.Error);

                    throw new COMException(msg);
                }
                else
                {
                    throw;
                }
            }
        }

        private static void AddAttachments(_MailItem mailItem, IEnumerable<string> attachmentPaths)
        {
            // A null collection adds nothing; otherwise each path is attached in enumeration
            // order.
            if (attachmentPaths != null)
            {
                foreach (string attachment in attachmentPaths)
                {
                    mailItem.Attachments.Add(attachment);
                }
            }
        }

        private static string GetEmailsAsString(IEnumerable<EmailElement> emails, EmailType type)
        {
            string list = null;

            if (emails != null)
            {
                // Aggregate starts from a null seed, and in C# null plus a string yields that
                // string. Addresses "a@x" and "b@y" of the requested type therefore give
                // "a@x;b@y;" with a trailing separator, and no matching element leaves the result
                // null.
                list = emails.Where(email => email.Type == type).Aggregate(list, (current, email) => current + (email.Address + ";"));
            }

            return list;
        }
    }
}
