/*
 * Builds the list of email addresses for a report's recipients from the open form and the business
 * partner. Each recipient's EmailType picks where its address comes from, and the text may then
 * expand into several addresses. Every address is added through EmailMapperHelper.AddEmailToResult
 * together with its recipient.
 */
using System.Collections.Generic;
using Elderix.Utilities;
using SBO.UI;
using SBO.Businesslogic;
using B1Print.Model;

namespace B1Print.Control.UI
{
    public static class UiEmailMapper
    {
        public static IEnumerable<EmailElement> GetEmails(B1Form eventForm, IEnumerable<ReportActionEmailRecipient> recipients, string formDataObjectKey, BusinessPartnerModel businessPartnerModel, EventParameters eventParameters)
        {
            var emails = new List<EmailElement>();

            // Recipients are handled in the given order. One that yields no address is skipped
            // without any message.
            foreach (ReportActionEmailRecipient recipient in recipients)
            {
                string email = null;

                if (recipient.EmailType == RecipientEmailType.Direct)
                {
                    email = GetDirectEmailFromUi(recipient, eventForm, formDataObjectKey);
                }
                else if (recipient.EmailType == RecipientEmailType.SelectedContactPerson)
                {
                    // The contact person code comes from the form. With no business partner code
                    // or no contact code, email stays null and the recipient adds nothing.
                    int? code = UiBusinessPartnerMapper.GetContactPersonCode(eventForm, eventParameters);
                    if (!string.IsNullOrEmpty(businessPartnerModel.BpCode) && code != null)
                    {
                        email = EmailMapperHelper.GetEmailFromSelectedContactPerson(businessPartnerModel.BpCode, code);
                    }
                }
                else
                {
                    email = EmailMapperHelper.GetEmailFromEmailType(businessPartnerModel, recipient);
                }

                if (email != null)
                {
                    // A result with the SQL multi prefix is expanded into several addresses, and
                    // each is added as its own entry for the same recipient.
                    if (EmailMapperHelper.IsSqlMultiPrefixed(email))
                    {
                        IEnumerable<string> emailList = EmailMapperHelper.HandleSpecialSqlMultiReplacement(email);

                        foreach (string item in emailList)
                        {
                            EmailMapperHelper.AddEmailToResult(recipient, emails, item);
                        }
                    }
                    else
                    {
                        EmailMapperHelper.AddEmailToResult(recipient, emails, email);
                    }
                }
            }

            return emails;
        }

        /// <summary>
        /// Fills a fixed address text in three steps, in this order: the document number is
        /// adjusted for add situations, form keywords are replaced with data, then the special SQL
        /// replacement runs on the result. Any keyword inside an SQL part is therefore already
        /// filled in when that replacement runs.
        /// </summary>
        private static string GetDirectEmailFromUi(ReportActionEmailRecipient recipient, B1Form eventForm, string formDataObjectKey)
        {
            string directEmail = recipient.DirectEmail;
            string email = UiKeywordMapper.AdjustDocNumInAddSituations(eventForm, formDataObjectKey, directEmail);
            email = DynamicItemData.ReplaceDynamicKeywordsWithData(0, eventForm, email, DynamicItemDataOutputStyle.RawStyle, formDataObjectKey);
            email = B1DynamicSyntax.HandleSpecialSqlReplacement(email);
            return email;
        }
    }
}
