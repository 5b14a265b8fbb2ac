/*
 * Carries everything needed for one outgoing email: the recipient element, subject, body, two
 * separate lists of attachment paths, the report action that produced it, external printing data
 * and the run identifier. Every value is set once in the constructor, and the private setters stop
 * outside code from reassigning it.
 */
using System.Collections.Generic;
using Elderix.Utilities;
namespace B1Print.Model
{
    public class GroupedEmail
    {
        /// <summary>
        /// Attachments and additionalAttachments stay separate lists. Both are kept as the
        /// references that were passed in.
        /// </summary>
        public GroupedEmail(EmailElement email, string subject, string body, List<string> attachments, List<string> additionalAttachments, ReportActionEmail reportActionEmail, ExternalFormPrintingData externalFormPrintingData, string runGuid)
        {
            ExternalFormPrintingData = externalFormPrintingData;
            RunGuid = runGuid;
            Email = email;
            Subject = subject;
            Body = body;
            Attachments = attachments;
            ReportActionEmail = reportActionEmail;
            AdditionalAttachments = additionalAttachments;
        }
        public ReportActionEmail ReportActionEmail { get; private set; }
        public EmailElement Email { get; private set; }
        public string Subject { get; private set; }
        public string Body { get; private set; }
        public List<string> Attachments { get; private set; }
        public List<string> AdditionalAttachments { get; private set; }
        public ExternalFormPrintingData ExternalFormPrintingData { get; private set; }
        public string RunGuid { get; private set; }
    }
}
