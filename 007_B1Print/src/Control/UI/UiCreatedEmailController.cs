/*
 * Sends the emails created for a print run and raises progress notifications through Notify.
 * Emails whose report action asks for grouping are collected into a GroupedEmailCollection and
 * sent together after the loop; the rest are sent one by one. When the delivery log is enabled,
 * each send adds a log entry. A failure is caught per email and added to the returned list, so one
 * failed email does not stop the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Print.Control;
using B1Print.Model;

namespace B1Print.Control.UI
{
	public class UiCreatedEmailController
	{
		public delegate void NotificationDelegate(NotificationEventArgs e);
		public event NotificationDelegate Notify;
		/// <summary>
		/// Recreated on each SendEmails call, so groups never carry over between calls;
		/// SendGroupedEmails reads it and has to run after the collecting loop.
		/// </summary>
		private GroupedEmailCollection _groupedEmailCollection;

		public List<KeyValuePair<string, ExecutionError>> SendEmails(IEnumerable<CreatedEmail> createdEmails, SBO.UI.B1Form eventForm, ExecutionSource executionSource, EventParameters eventParameters)
		{
			List<KeyValuePair<string, ExecutionError>> executionErrors = new List<KeyValuePair<string, ExecutionError>>();
			_groupedEmailCollection = new GroupedEmailCollection();

			// With no created emails nothing is sent, no notification is raised and the returned
			// list is empty.
			if (createdEmails.Count() > 0)
			{
				CreateNotification(LRF.Translation.Emailing, NotificationType.Warning);
				foreach (CreatedEmail createdEmail in createdEmails)
				{
					try
					{
						ReportActionEmail reportAction = createdEmail.ReportAction.ReportActionEmail;
						// Grouping applies only when the email has at least one address; otherwise
						// it is sent directly even if the action requests grouping.
						if (reportAction.GroupEmails && createdEmail.Emails.Count() > 0)
						{
							_groupedEmailCollection.Add(createdEmail.Emails, createdEmail.Subject, createdEmail.Body, createdEmail.Attachments, createdEmail.AdditionalAttachments, reportAction, createdEmail.ExternalFormPrintingData, createdEmail.RunGuid, executionSource);
						}
						else
						{
							string emailen = CreatedEmailControllerHelper.SendEmail(createdEmail, executionSource);
							if (BaseConfigurationController.GetBaseConfiguration().UseDeliveryLog)
							{
								PerformActionResult emailResult = new PerformActionResult(string.Format(LRF.Translation.ToSubjectAttachments, emailen, createdEmail.Subject, createdEmail.Attachments.Count));
								UiDeliveryLogController.AddDeliveryLogEntry(ReportActionType.EmailReport, emailResult.Notes, eventForm, eventParameters);
							}
						}
					}
					catch (Exception ex)
					{
						CreatedEmailControllerHelper.AddExecutionError(ex, executionErrors, createdEmail);
					}
				}

				// Grouped emails go out after all individual ones, and the Clear notification ends
				// the Emailing warning raised above.
				SendGroupedEmails(eventForm, executionErrors, executionSource, eventParameters);
				CreateNotification(string.Empty, NotificationType.Clear);
			}

			return executionErrors;
		}

		private void SendGroupedEmails(SBO.UI.B1Form eventForm, List<KeyValuePair<string, ExecutionError>> executionErrors, ExecutionSource executionSource, EventParameters eventParameters)
		{
			foreach (GroupedEmail groupedEmail in _groupedEmailCollection)
			{
				try
				{
					string emailen = CreatedEmailControllerHelper.SendGroupedEmail(groupedEmail, executionSource);
					if (_groupedEmailCollection.Count() > 0)
						if (BaseConfigurationController.GetBaseConfiguration().UseDeliveryLog)
						{
							PerformActionResult emailResult = new PerformActionResult(string.Format(LRF.Translation.ToSubjectAttachments, emailen, groupedEmail.Subject, groupedEmail.Attachments.Count));
							UiDeliveryLogController.AddDeliveryLogEntry(ReportActionType.EmailReport, emailResult.Notes, eventForm, eventParameters);
						}
				}
				catch (Exception ex)
				{
					// The error is keyed by the group's run GUID and names the group's address.
					executionErrors.Add(
						new KeyValuePair<string, ExecutionError>(groupedEmail.RunGuid,
						                                         new ExecutionError(
						                                         	string.Format("Error sending grouped email: [{0}] ({1})", groupedEmail.Email.Address, ex.Message), ex)));
				}
			}

			// Cleanup runs once every group has been attempted, including the groups that failed.
			CreatedEmailControllerHelper.CleanupAfterGroupEmail(_groupedEmailCollection);
		}

		private void CreateNotification(string message, NotificationType type)
		{
			// Nothing is raised when no handler is attached.
			if (Notify != null)
			{
				Notify(new NotificationEventArgs(message, type));
			}
		}
	}
}
