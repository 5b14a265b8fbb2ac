/*
 * Groups outgoing e-mails by recipient, delivery settings and business partner, merging the
 * attachments of e-mails that fall into the same group. For each recipient, Add asks
 * GetExistingMatch for a group; the execution source decides whether server or client delivery
 * settings are compared. With no match a new group is stored; with a match only the new
 * attachments are merged in. Document level groups also need the same run GUID, while business
 * partner level groups do not. Enumeration returns the groups in the order they were created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;

namespace B1Print.Model
{
    public class GroupedEmailCollection : IEnumerable<GroupedEmail>
    {
        /// <summary>
        /// Groups in creation order. The match search returns the first group that fits, so when
        /// several fit, this order decides which one receives the merged attachments.
        /// </summary>
        private readonly List<GroupedEmail> _groupedEmails;

        public GroupedEmailCollection()
        {
            _groupedEmails = new List<GroupedEmail>();
        }

        /// <summary>
        /// Each element of emails is matched on its own, so one call can create some groups and
        /// extend others. bpCardCode is empty when externalFormPrintingData is null. Subject and
        /// body come from the call that creates a group; later matching calls only add attachments.
        /// </summary>
        public void Add(IEnumerable<EmailElement> emails, string subject, string body, List<string> attachments, List<string> additionalAttachments, ReportActionEmail reportActionEmail, ExternalFormPrintingData externalFormPrintingData, string guid, ExecutionSource executionSource)
        {
            foreach (EmailElement email in emails)
            {
                GroupedEmail existingMatch = GetExistingMatch(executionSource, email, reportActionEmail, externalFormPrintingData == null ? string.Empty : externalFormPrintingData.BpCardCode, guid);
                if (existingMatch == null)
                {
                    // Each new group gets its own copies of both attachment lists. Without the
                    // copies, every group created in this loop would share the caller's lists, and
                    // merging attachments into one group would change the others too.
                    var tmpAttachments = new List<string>();
                    tmpAttachments.AddRange(attachments);
                    var tmpAdditionalAttachments = new List<string>();
                    tmpAdditionalAttachments.AddRange(additionalAttachments);
                    _groupedEmails.Add(new GroupedEmail(email, subject, body, tmpAttachments, tmpAdditionalAttachments, reportActionEmail, externalFormPrintingData, guid));
                }
                else
                {
                    // An attachment is appended only when the list holds no equal string, so
                    // adding the same file to a group twice keeps one entry. The two lists are
                    // checked separately, so one file can appear in both Attachments and
                    // AdditionalAttachments.
                    foreach (var attachment in attachments)
                    {
                        if (!existingMatch.Attachments.Contains(attachment))
                        {
                            existingMatch.Attachments.Add(attachment);
                        }
                    }
                    foreach (var attachment in additionalAttachments)
                    {
                        if (!existingMatch.AdditionalAttachments.Contains(attachment))
                        {
                            existingMatch.AdditionalAttachments.Add(attachment);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// External compares the server delivery settings and Window the client ones. Any other
        /// execution source throws ArgumentOutOfRangeException, even when the collection is empty.
        /// </summary>
        private GroupedEmail GetExistingMatch(ExecutionSource executionSource, EmailElement emailElement, ReportActionEmail reportActionEmail, string bpCardCode, string guid)
        {
            switch (executionSource)
            {
                case ExecutionSource.External:
                    return ExistingMatchServer(emailElement, reportActionEmail, bpCardCode, guid);
                case ExecutionSource.Window:
                    return ExistingMatchClient(emailElement, reportActionEmail, bpCardCode, guid);
                default:
                    throw new ArgumentOutOfRangeException("executionSource");
            }
        }

        /// <summary>
        /// Returns the first stored group with the same client delivery method for which the rules
        /// of the incoming e-mail's group type hold, or null. Group type and delivery method are
        /// read from reportActionEmail, not from the stored group. An unknown group type or
        /// delivery method throws only if some stored group passes the delivery method filter;
        /// otherwise the method returns null.
        /// </summary>
        private GroupedEmail ExistingMatchClient(EmailElement emailElement, ReportActionEmail reportActionEmail, string bpCardCode, string guid)
        {
            foreach (GroupedEmail groupedEmail in _groupedEmails.Where(groupedEmail => reportActionEmail.DeliveryMethod == groupedEmail.ReportActionEmail.DeliveryMethod))
            {
                switch (reportActionEmail.GroupType)
                {
                    // Document level: a stored group matches only when it has the same run GUID,
                    // so e-mails from different runs stay separate even for one recipient.
                    // Example: two Add calls for the same address and SMTP configuration with run
                    // GUIDs A and B give two groups.
                    case GroupType.DocLevel:
                        switch (reportActionEmail.DeliveryMethod)
                        {
                            case EmailDeliveryMethod.Outlook:
                                if (groupedEmail.RunGuid == guid)
                                {
                                    // A stored group without external printing data matches any
                                    // business partner code; otherwise the codes must be equal.
                                    if (groupedEmail.ExternalFormPrintingData == null || groupedEmail.ExternalFormPrintingData.BpCardCode == bpCardCode)
                                    {
                                        // The recipient is compared with ==, and the Outlook draft
                                        // setting must match too, so the same recipient with a
                                        // different draft setting gets a separate group.
                                        if (groupedEmail.Email == emailElement && groupedEmail.ReportActionEmail.OutlookDraft == reportActionEmail.OutlookDraft)
                                        {
                                            return groupedEmail;
                                        }
                                    }

                                }
                                break;
                            case EmailDeliveryMethod.Smtp:
                                if (groupedEmail.RunGuid == guid)
                                {
                                    if (groupedEmail.ExternalFormPrintingData == null || groupedEmail.ExternalFormPrintingData.BpCardCode == bpCardCode)
                                    {
                                        // For SMTP, the SMTP configurations of both e-mails must
                                        // be equal under == besides the recipient.
                                        if (groupedEmail.Email == emailElement && groupedEmail.ReportActionEmail.SmtpConfiguration == reportActionEmail.SmtpConfiguration)
                                        {
                                            return groupedEmail;
                                        }
                                    }
                                }
                                break;
                            case EmailDeliveryMethod.Exchange:
                                if (groupedEmail.RunGuid == guid)
                                {
                                    if (groupedEmail.ExternalFormPrintingData == null || groupedEmail.ExternalFormPrintingData.BpCardCode == bpCardCode)
                                    {
                                        // For Exchange, the Exchange configurations must be equal
                                        // under == besides the recipient.
                                        if (groupedEmail.Email == emailElement && groupedEmail.ReportActionEmail.ExchangeConfiguration == reportActionEmail.ExchangeConfiguration)
                                        {
                                            return groupedEmail;
                                        }
                                    }
                                }
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        break;
                    // Business partner level: the same rules without the run GUID check, so
                    // e-mails for one recipient, business partner and delivery setting are merged
                    // across runs. Example: the two calls with GUIDs A and B above give one group
                    // holding the attachments of both.
                    case GroupType.BpLevel:
                        switch (reportActionEmail.DeliveryMethod)
                        {
                            case EmailDeliveryMethod.Outlook:
                                if (groupedEmail.ExternalFormPrintingData == null || groupedEmail.ExternalFormPrintingData.BpCardCode == bpCardCode)
                                {
                                    if (groupedEmail.Email == emailElement && groupedEmail.ReportActionEmail.OutlookDraft == reportActionEmail.OutlookDraft)
                                    {
                                        return groupedEmail;
                                    }
                                }
                                break;
                            case EmailDeliveryMethod.Smtp:
                                if (groupedEmail.ExternalFormPrintingData == null || groupedEmail.ExternalFormPrintingData.BpCardCode == bpCardCode)
                                {
                                    if (groupedEmail.Email == emailElement && groupedEmail.ReportActionEmail.SmtpConfiguration == reportActionEmail.SmtpConfiguration)
                                    {
                                        return groupedEmail;
                                    }
                                }
                                break;
                            case EmailDeliveryMethod.Exchange:
                                if (groupedEmail.ExternalFormPrintingData == null || groupedEmail.ExternalFormPrintingData.BpCardCode == bpCardCode)
                                {
                                    if (groupedEmail.Email == emailElement && groupedEmail.ReportActionEmail.ExchangeConfiguration == reportActionEmail.ExchangeConfiguration)
                                    {
                                        return groupedEmail;
                                    }
                                }
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

            }

            // No stored group fits, so Add creates a new one.
            return null;
        }

        /// <summary>
        /// Same matching as ExistingMatchClient, but the delivery method and configuration
        /// comparisons use DeliveryMethodServer, OutlookDraftServer, SmtpConfigurationServer and
        /// ExchangeConfigurationServer.
        /// </summary>
        private GroupedEmail ExistingMatchServer(EmailElement emailElement, ReportActionEmail reportActionEmail, string bpCardCode, string guid)
        {
            foreach (GroupedEmail groupedEmail in _groupedEmails.Where(groupedEmail => reportActionEmail.DeliveryMethodServer == groupedEmail.ReportActionEmail.DeliveryMethodServer))
            {
                switch (reportActionEmail.GroupType)
                {
                    // Document level again requires the same run GUID before the business partner,
                    // recipient and configuration checks.
                    case GroupType.DocLevel:
                        switch (reportActionEmail.DeliveryMethodServer)
                        {
                            case EmailDeliveryMethod.Outlook:
                                if (groupedEmail.RunGuid == guid)
                                {
                                    if (groupedEmail.ExternalFormPrintingData == null || groupedEmail.ExternalFormPrintingData.BpCardCode == bpCardCode)
                                    {
                                        if (groupedEmail.Email == emailElement && groupedEmail.ReportActionEmail.OutlookDraftServer == reportActionEmail.OutlookDraftServer)
                                        {
                                            return groupedEmail;
                                        }
                                    }

                                }
                                break;
                            case EmailDeliveryMethod.Smtp:
                                if (groupedEmail.RunGuid == guid)
                                {
                                    if (groupedEmail.ExternalFormPrintingData == null || groupedEmail.ExternalFormPrintingData.BpCardCode == bpCardCode)
                                    {
                                        if (groupedEmail.Email == emailElement && groupedEmail.ReportActionEmail.SmtpConfigurationServer == reportActionEmail.SmtpConfigurationServer)
                                        {
                                            return groupedEmail;
                                        }
                                    }

                                }
                                break;
                            case EmailDeliveryMethod.Exchange:
                                if (groupedEmail.RunGuid == guid)
                                {
                                    if (groupedEmail.ExternalFormPrintingData == null || groupedEmail.ExternalFormPrintingData.BpCardCode == bpCardCode)
                                    {
                                        if (groupedEmail.Email == emailElement && groupedEmail.ReportActionEmail.ExchangeConfigurationServer == reportActionEmail.ExchangeConfigurationServer)
                                        {
                                            return groupedEmail;
                                        }
                                    }
                                }
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        break;
                    // Business partner level skips the run GUID check, as on the client side, so
                    // groups can collect e-mails from several runs.
                    case GroupType.BpLevel:
                        switch (reportActionEmail.DeliveryMethodServer)
                        {
                            case EmailDeliveryMethod.Outlook:
                                if (groupedEmail.ExternalFormPrintingData == null || groupedEmail.ExternalFormPrintingData.BpCardCode == bpCardCode)
                                {
                                    if (groupedEmail.Email == emailElement && groupedEmail.ReportActionEmail.OutlookDraftServer == reportActionEmail.OutlookDraftServer)
                                    {
                                        return groupedEmail;
                                    }
                                }
                                break;
                            case EmailDeliveryMethod.Smtp:
                                if (groupedEmail.ExternalFormPrintingData == null || groupedEmail.ExternalFormPrintingData.BpCardCode == bpCardCode)
                                {
                                    if (groupedEmail.Email == emailElement && groupedEmail.ReportActionEmail.SmtpConfigurationServer == reportActionEmail.SmtpConfigurationServer)
                                    {
                                        return groupedEmail;
                                    }
                                }
                                break;
                            case EmailDeliveryMethod.Exchange:
                                if (groupedEmail.ExternalFormPrintingData == null || groupedEmail.ExternalFormPrintingData.BpCardCode == bpCardCode)
                                {
                                    if (groupedEmail.Email == emailElement && groupedEmail.ReportActionEmail.ExchangeConfigurationServer == reportActionEmail.ExchangeConfigurationServer)
                                    {
                                        return groupedEmail;
                                    }
                                }
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

            }

            return null;
        }

        /// <summary>
        /// Hands out the stored groups in creation order. These are the same GroupedEmail objects
        /// that later Add calls merge attachments into. Calling Add while an enumeration is running
        /// makes the List enumerator throw on its next step.
        /// </summary>
        public IEnumerator<GroupedEmail> GetEnumerator()
        {
            return _groupedEmails.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
