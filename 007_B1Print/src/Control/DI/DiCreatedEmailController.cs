/*
 * Sends the emails produced for a run. Emails whose action asks for grouping and that have
 * recipients are added to a shared grouped collection, and all other emails are sent at once. The
 * grouped emails are sent after the loop. Each send raises EmailSend and, when the delivery log is
 * on, writes a log entry. Failures are caught per email and returned as string-keyed errors rather
 * than stopping the batch, and Notify frames the work with a warning and a clear notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Print.LRF;
using B1Print.Model;

namespace B1Print.Control.DI {
    public class DiCreatedEmailController {
        public event NotificationDelegate Notify;
        public event EmailDelegate EmailSend;

        public delegate void EmailDelegate(EmailEventArgs e);
        public delegate void NotificationDelegate(NotificationEventArgs e);

        /// <summary>
        /// SendEmails rebuilds this collection on each call and SendGroupedEmails reads it, so it
        /// only holds the groups of the current call.
        /// </summary>
        private GroupedEmailCollection _groupedEmailCollection;

        public List<KeyValuePair<string, ExecutionError>> SendEmails(IEnumerable<CreatedEmail> createdEmails, string eventFormType, ExecutionSource executionSource, EventParameters eventParameters) {
            var executionErrors = new List<KeyValuePair<string, ExecutionError>>();
            // The collection is reset before the empty check so that groups from an earlier call
            // never carry over.
            _groupedEmailCollection = new GroupedEmailCollection();
            // With no emails the method returns an empty list and raises no notification at all.
            if (createdEmails.Count() <= 0) {
                return executionErrors;
            }

            CreateNotification(Translation.Emailing, NotificationType.Warning);

            foreach (var createdEmail in createdEmails) {
                try {
                    var emailAction = createdEmail.ReportAction.ReportActionEmail;
                    // An email with grouping enabled but no recipients takes the single-send path.
                    if (emailAction.GroupEmails && createdEmail.Emails.Count() > 0) {
                        _groupedEmailCollection.Add(createdEmail.Emails, createdEmail.Subject, createdEmail.Body, createdEmail.Attachments, createdEmail.AdditionalAttachments, emailAction, createdEmail.ExternalFormPrintingData, createdEmail.RunGuid, executionSource);
                    } else {
                        var emailAddress = CreatedEmailControllerHelper.SendEmail(createdEmail, executionSource);
                        if (BaseConfigurationController.GetBaseConfiguration().UseDeliveryLog) {
                            var executionResult = new PerformActionResult(string.Format(LRF.Translation.ToSubjectAttachments, emailAddress, createdEmail.Subject, createdEmail.Attachments.Count));
                            DiDeliveryLogController.AddDeliveryLogEntry(eventFormType, ReportActionType.EmailReport, executionResult.Notes, createdEmail.ExternalFormPrintingData, eventParameters);
                        }
                        OnEmailSend(EmailSendType.SingleEmail);
                    }
                } catch (Exception ex) {
                    // Catching each email's failure lets the rest of the batch continue, and the
                    // helper records the error into the shared list.
                    CreatedEmailControllerHelper.AddExecutionError(ex, executionErrors, createdEmail);
                }
            }

            // Grouped emails go out only after every created email in this call has been handled.
            SendGroupedEmails(eventFormType, executionErrors, executionSource, eventParameters);
            // This clears the warning raised at the start, and it still runs after failures
            // because they are caught inside the loops.
            CreateNotification(string.Empty, NotificationType.Clear);
            return executionErrors;
        }

        private void SendGroupedEmails(string eventFormType, List<KeyValuePair<string, ExecutionError>> executionErrors, ExecutionSource executionSource, EventParameters eventParameters) {
            foreach (var groupedEmail in _groupedEmailCollection) {
                try {
                    // Failures while sending, logging or running an EmailSend handler all fall
                    // into the catch below.
                    var emailAddress = CreatedEmailControllerHelper.SendGroupedEmail(groupedEmail, executionSource);
                    if (_groupedEmailCollection.Count() > 0 && BaseConfigurationController.GetBaseConfiguration().UseDeliveryLog) {
                        var executionResult = new PerformActionResult(string.Format(LRF.Translation.ToSubjectAttachments, emailAddress, groupedEmail.Subject, groupedEmail.Attachments.Count));
                        DiDeliveryLogController.AddDeliveryLogEntry(eventFormType, ReportActionType.EmailReport, executionResult.Notes, groupedEmail.ExternalFormPrintingData, eventParameters);
                    }
                    OnEmailSend(EmailSendType.GroupedEmail);
                } catch (Exception ex) {
                    // The error is keyed by the group's RunGuid, and its message names the group's
                    // email address.
                    executionErrors.Add(new KeyValuePair<string, ExecutionError>(groupedEmail.RunGuid, new ExecutionError(string.Format("Error sending grouped email: [{0}] ({1})", groupedEmail.Email.Address, ex.Message), ex)));
                }
            }

            // Cleanup runs once after the whole loop, even when some groups failed.
            CreatedEmailControllerHelper.CleanupAfterGroupEmail(_groupedEmailCollection);
        }

        private void OnEmailSend(EmailSendType emailType) {
            // Copying the event to a local first means a handler removed between the check and the
            // call cannot cause a null invocation.
            var handler = EmailSend;
            if (handler != null) {
                handler(new EmailEventArgs(emailType));
            }
        }

        private void CreateNotification(string message, NotificationType type) {
            if (Notify != null) {
                Notify(new NotificationEventArgs(message, type));
            }
        }
    }
}
