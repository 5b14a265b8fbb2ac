/*
 * Sends or drafts an email through Exchange Web Services. SendEmail installs the certificate
 * validation callback and builds an ExchangeService from the configuration's version, credentials
 * and URL. It applies the configured proxy when there is one, then fills in recipients, body
 * format and file attachments. The message is always saved first and is sent only when draft is
 * false.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using B1Print.Model;
using Elderix.Utilities;
using Microsoft.Exchange.WebServices.Data;
using SBO.Enviroment;

namespace B1Print.Control
{
	public static class ExchangeController
	{
		public static void SendEmail(ExchangeConfiguration exchangeConfiguration, IEnumerable<EmailElement> emails, 
            string subject, string body, IEnumerable<string> attachmentPaths, bool draft, EmailBodyFormat emailBodyFormat)
		{
			// ServicePointManager is static, so this callback governs every later HTTPS connection
			// in the process, not just this service.
			ServicePointManager.ServerCertificateValidationCallback = CertificateValidationCallBack;

            ExchangeService service = new ExchangeService(exchangeConfiguration.ExchangeVersion) { Credentials = new WebCredentials(exchangeConfiguration.Username, exchangeConfiguration.Password), Url = new Uri(exchangeConfiguration.Url) };
            WebProxy proxy = Proxy.GetWebProxy();
            if (proxy != null)
            {
                service.WebProxy = proxy;
            }

		    EmailMessage email = new EmailMessage(service) { Subject = subject, Body = body};
			SetRecipients(emails, email);
			SetBodyFormat(emailBodyFormat, email);

			foreach (string filePath in attachmentPaths)
			{
				email.Attachments.AddFileAttachment(filePath);
			}

			// Save stores the message in the mailbox's Drafts folder; SendAndSaveCopy then sends
			// it and keeps a copy in Sent Items.
			email.Save();

			if (!draft) email.SendAndSaveCopy();
		}

		private static void SetBodyFormat(EmailBodyFormat emailBodyFormat, EmailMessage message)
		{
			// Undefined falls back to plain text; any value outside the three listed cases throws.
			switch (emailBodyFormat)
			{
				case EmailBodyFormat.PlainText:
					message.Body.BodyType = BodyType.Text;
					return;
				case EmailBodyFormat.Html:
					message.Body.BodyType = BodyType.HTML;
					return;
				case EmailBodyFormat.Undefined:
					message.Body.BodyType = BodyType.Text;
					return;
				default:
					throw new ArgumentOutOfRangeException("emailBodyFormat");
			}
		}

		private static void SetRecipients(IEnumerable<EmailElement> emails, EmailMessage message)
		{
			// Each address goes to To, Cc or Bcc by its type; an unknown type throws partway
			// through, so nothing is saved or sent.
			foreach (var emailElement in emails)
			{
				switch (emailElement.Type)
				{
					case EmailType.To:
						message.ToRecipients.Add(emailElement.Address);
						break;
					case EmailType.Cc:
						message.CcRecipients.Add(emailElement.Address);
						break;
					case EmailType.Bcc:
						message.BccRecipients.Add(emailElement.Address);
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}

		private static bool CertificateValidationCallBack(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
			// Only a valid, signed certificate is accepted.
			return sslPolicyErrors == SslPolicyErrors.None;
		}
	}
}
