/*
 * Sends report emails and removes their attachment files afterwards. Both entry points feed a
 * private SendEmail, which merges the attachment lists and dispatches by execution source and
 * delivery method. One entry point handles a single created email, the other a grouped email to
 * one recipient. A created email deletes its own attachments and temporary folder right after
 * sending. Grouped emails leave their files in place until CleanupAfterGroupEmail runs over the
 * whole collection. AddExecutionError records a send failure keyed by the email's RunGuid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using B1Print.Control.Functions;
using B1Print.Model;
using Elderix.Utilities;
using Elderix.Utilities.Smtp;

namespace B1Print.Control
{
    public static class CreatedEmailControllerHelper
    {
        /// <summary>
        /// Keeps the first occurrence of each path in its original order, using case-sensitive
        /// string equality. Because Where is evaluated lazily, its check against result sees items
        /// added in earlier iterations, so a, b, a yields a, b.
        /// </summary>
        private static IEnumerable<string> RemoveDuplicateAdditionalAttachments(IEnumerable<string> additionalAttachments)
        {
            var result = new List<string>();
            foreach (var attachment in additionalAttachments.Where(additionalAttachment => !result.Contains(additionalAttachment)))
            {
                result.Add(attachment);
            }

            return result;
        }

        /// <summary>
        /// Attachments come first and additional attachments after them, in one list handed to the
        /// sender. Window runs may use Outlook, SMTP or Exchange with the interactive settings.
        /// External runs read the separate server delivery method and server configurations.
        /// Outlook is not handled for External, so it reaches the throwing default. The body is
        /// sent as HTML for any format other than PlainText.
        /// </summary>
        private static void SendEmail(ExecutionSource executionSource, ReportActionEmail reportActionEmail, IEnumerable<string> attachments, IEnumerable<string> additionalAttachmentsList, IEnumerable<EmailElement> emails, string subject, string body)
        {
            var allAttachements = new List<string>(attachments);
            allAttachements.AddRange(additionalAttachmentsList);

            switch (executionSource)
            {
                case ExecutionSource.Window:
                    switch (reportActionEmail.DeliveryMethod)
                    {
                        case EmailDeliveryMethod.Outlook:
                            OutlookEmailSender.CreateEmail(emails, subject, body, allAttachements, reportActionEmail.OutlookDraft,
                                reportActionEmail.BodyFormat);
                            break;
                        case EmailDeliveryMethod.Smtp:
                            SmtpEmailSender.SendEmail(emails, subject, body, reportActionEmail.BodyFormat != EmailBodyFormat.PlainText,
                                allAttachements, reportActionEmail.SmtpConfiguration.FromEmail,
                                reportActionEmail.SmtpConfiguration.UseAuthentication,
                                reportActionEmail.SmtpConfiguration.UseSsl, reportActionEmail.SmtpConfiguration.Server,
                                reportActionEmail.SmtpConfiguration.Port, reportActionEmail.SmtpConfiguration.Domain,
                                reportActionEmail.SmtpConfiguration.Username, reportActionEmail.SmtpConfiguration.Password);
                            break;
                        case EmailDeliveryMethod.Exchange:
                            ExchangeController.SendEmail(reportActionEmail.ExchangeConfiguration, emails, subject, body, allAttachements, reportActionEmail.ExchangeDraft, reportActionEmail.BodyFormat);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    break;
                case ExecutionSource.External:
                    switch (reportActionEmail.DeliveryMethodServer)
                    {
                        case EmailDeliveryMethod.Smtp:
                            SmtpEmailSender.SendEmail(emails, subject, body, reportActionEmail.BodyFormat != EmailBodyFormat.PlainText,
                                allAttachements, reportActionEmail.SmtpConfigurationServer.FromEmail,
                                reportActionEmail.SmtpConfigurationServer.UseAuthentication,
                                reportActionEmail.SmtpConfigurationServer.UseSsl, reportActionEmail.SmtpConfigurationServer.Server,
                                reportActionEmail.SmtpConfigurationServer.Port, reportActionEmail.SmtpConfigurationServer.Domain,
                                reportActionEmail.SmtpConfigurationServer.Username, reportActionEmail.SmtpConfigurationServer.Password);
                            break;
                        case EmailDeliveryMethod.Exchange:
                            ExchangeController.SendEmail(reportActionEmail.ExchangeConfigurationServer, emails, subject, body, allAttachements, reportActionEmail.ExchangeDraftServer, reportActionEmail.BodyFormat);
                            break;
                        case EmailDeliveryMethod.Undefined:
                        default:
                            throw new ArgumentOutOfRangeException(nameof(reportActionEmail.DeliveryMethodServer), "No Server Delivery Method defined on Report Action Email");
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(executionSource));
            }
        }

        internal static void AddExecutionError(Exception e, List<KeyValuePair<string, ExecutionError>> executionErrors, CreatedEmail createdEmail)
        {
            // The error label is the first recipient's address, falling back to the subject when
            // there are no recipients.
            string errorMsg = createdEmail.Subject;
            if (createdEmail.Emails.FirstOrDefault() != null)
            {
                errorMsg = createdEmail.Emails.FirstOrDefault().Address;
            }
            executionErrors.Add(new KeyValuePair<string, ExecutionError>(
                createdEmail.RunGuid,
                new ExecutionError(
                    $"Error performing action: [{createdEmail.ReportAction}] Could not send email: [{errorMsg}] ({e.Message})",
                    e)));
        }

        internal static string SendEmail(CreatedEmail createdEmail, ExecutionSource executionSource)
        {
            // Files are removed only after the send returns, so if sending throws, the attachments
            // and folder stay on disk. Additional attachments are not deleted here.
            SendEmail(
                executionSource,
                createdEmail.ReportAction.ReportActionEmail,
                createdEmail.Attachments,
                createdEmail.AdditionalAttachments,
                createdEmail.Emails,
                createdEmail.Subject,
                createdEmail.Body
            );

            //Delete attachments
            foreach (var attachment in createdEmail.Attachments)
            {
                File.Delete(attachment);
            }

            if (Directory.Exists(createdEmail.RandomFoldePath))
            {
                // The recursive delete also removes anything else left in the temporary folder.
                Directory.Delete(createdEmail.RandomFoldePath, true);
            }

            // Returns one entry per recipient, formatted as [address (type)] with a trailing
            // space, so two recipients give two bracketed entries in list order.
            var emailsAsString = createdEmail.Emails.Aggregate(string.Empty, (current, emailElement) => current + $"[{emailElement.Address} ({emailElement.Type})] ");
            return emailsAsString;
        }

        /// <summary>
        /// Wraps the single grouped recipient in a list and deduplicates the additional attachments
        /// so each file is attached once. No files are deleted here. CleanupAfterGroupEmail removes
        /// the attachment folders, so it has to run after every grouped email has been sent.
        /// </summary>
        internal static string SendGroupedEmail(GroupedEmail groupedEmail, ExecutionSource executionSource)
        {
            List<EmailElement> emails = new List<EmailElement>() { groupedEmail.Email };
            var reportActionEmail = groupedEmail.ReportActionEmail;
            SendEmail(
                executionSource,
                reportActionEmail,
                groupedEmail.Attachments,
                RemoveDuplicateAdditionalAttachments(groupedEmail.AdditionalAttachments),
                emails,
                groupedEmail.Subject,
                groupedEmail.Body
            );

            var emailsAsString = emails.Aggregate(string.Empty, (current, emailElement) => current + $"[{emailElement.Address} ({emailElement.Type})] ");
            return emailsAsString;
        }

        internal static void CleanupAfterGroupEmail(IEnumerable<GroupedEmail> groupedEmailCollection)
        {
            // Any exception ends the cleanup silently, leaving the remaining folders in place.
            try
            {
                foreach (var groupedEmail in groupedEmailCollection)
                {
                    // Each attachment still on disk has its whole containing folder deleted
                    // recursively. File.Exists is checked lazily per item, so later attachments in
                    // an already removed folder are skipped instead of failing.
                    foreach (string folder in groupedEmail.Attachments.Where(File.Exists).Select(Path.GetDirectoryName).Where(folder => folder != null))
                    {
                        Directory.Delete(folder, true);
                    }
                }
            }
            catch
            {
            }
        }
    }

}
