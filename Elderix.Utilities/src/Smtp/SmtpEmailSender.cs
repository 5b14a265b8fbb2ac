/*
 * Builds one MailMessage from the recipients, texts and attachment paths, then hands it to an
 * SmtpClient created for this call only. Both are disposed when sending ends, which also releases
 * the attachments. Recipients are sorted into To, Cc and Bcc by their EmailType.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;

namespace Elderix.Utilities.Smtp
{
    public static class SmtpEmailSender
    {
        /// <summary>
        /// Sends one e-mail through the SMTP server, each address under its own header. The login
        /// (with its domain, which may be empty) is sent only when useAuthentication is true.
        /// Errors from the server are thrown as SmtpException.
        /// </summary>
        public static void SendEmail(IEnumerable<EmailElement> emails, string subject, string body, bool isHtml, IEnumerable<string> attachments,
                                     string from, bool useAuthentication, bool useSsl, string server, int port, string domain, string username, string password)
        {
            using (var message = new MailMessage())
            {
                // The sender address is parsed first, so an empty or malformed from throws before
                // any recipient is read.
                message.From = new MailAddress(from);
                foreach (EmailElement email in emails)
                {
                    switch (email.Type)
                    {
                        case EmailType.To:
                            message.To.Add(email.Address);
                            break;
                        case EmailType.Cc:
                            message.CC.Add(email.Address);
                            break;
                        case EmailType.Bcc:
                            message.Bcc.Add(email.Address);
                            break;
                        default:
                            // An EmailType other than To, Cc or Bcc aborts the whole call before
                            // anything is sent.
                            throw new ArgumentOutOfRangeException();
                    }
                }

                message.Subject = subject;
                message.Body = body;
                message.IsBodyHtml = isHtml;
                // Each string is taken as a file path and attached as that file.
                foreach (string attachment in attachments)
                    message.Attachments.Add(new Attachment(attachment));

                using (var client = new SmtpClient(server, port))
                {
                    client.EnableSsl = useSsl;
                    // Default Windows credentials are switched off, so without useAuthentication
                    // the server is contacted with no login at all.
                    client.UseDefaultCredentials = false;
                    if (useAuthentication)
                        client.Credentials = new NetworkCredential(username, password, domain);
                    client.Send(message);
                }
            }
        }
    }
}
