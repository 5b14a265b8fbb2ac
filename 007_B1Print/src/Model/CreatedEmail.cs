/*
 * Carries one prepared email from creation to sending: recipients, subject, body, report
 * attachments and extra attachments, the report action that produced it, a folder path, data for
 * external form printing and a run identifier. Every value is set once through the constructor and
 * has a private setter. The two attachment lists are stored as the given references, so changes
 * the caller makes to them remain visible here.
 */
using System.Collections.Generic;
using Elderix.Utilities;

namespace B1Print.Model
{
    public class CreatedEmail
    {
        public IEnumerable<EmailElement> Emails { get; private set; }
        public string Subject { get; private set; }
        public string Body { get; private set; }
        public List<string> Attachments { get; private set; }
        public List<string> AdditionalAttachments { get; private set; }
        public ReportAction ReportAction { get; private set; }
        public string RandomFoldePath { get; private set; }
        public ExternalFormPrintingData ExternalFormPrintingData { get; private set; }
        public string RunGuid { get; private set; }

        public CreatedEmail(IEnumerable<EmailElement> emails, string subject, string body, List<string> attachments, List<string> additionalAttachments, ReportAction reportAction, string randomFoldePath, ExternalFormPrintingData externalFormPrintingData, string runGuid)
        {
            RandomFoldePath = randomFoldePath;
            Emails = emails;
            Subject = subject;
            Body = body;
            Attachments = attachments;
            ReportAction = reportAction;
            AdditionalAttachments = additionalAttachments;
            ExternalFormPrintingData = externalFormPrintingData;
            RunGuid = runGuid;
        }
    }
}
