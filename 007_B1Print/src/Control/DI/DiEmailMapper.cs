/*
 * Resolves the email addresses for a report action's recipients. GetEmails handles each recipient
 * according to its email type, and there are three sources. A direct address is run through
 * keyword replacement and dynamic-syntax transformation, chosen by the event form type. The email
 * of the contact person selected on the form is looked up through the business partner code. Any
 * other type reads an address from the business partner model. A recipient that resolves to null
 * adds nothing. A value with the SQL multi prefix is split into several addresses, and each one is
 * added on its own through EmailMapperHelper.AddEmailToResult. The private helpers follow one
 * order: adjust the form type, replace keywords using the original form type, then transform
 * dynamic syntax using the adjusted one.
 */
using System.Collections.Generic;
using B1Print.Control.DI;
using B1Print.Model;
using Elderix.Utilities;

namespace B1Print.Control.DI
{
    public static class DiEmailMapper
    {
        /// <summary>
        /// Builds a new list on each call, so an empty recipient sequence gives an empty list. The
        /// contact-person branch and the fallback branch both read businessPartnerModel, so it must
        /// be non-null whenever such recipients are present.
        /// </summary>
        public static IEnumerable<EmailElement> GetEmails(string eventFormType, IEnumerable<ReportActionEmailRecipient> recipients, ExternalFormPrintingData externalFormPrintingData, BusinessPartnerModel businessPartnerModel, ExecutionSource executionSource)
        {
            var resultEmailElements = new List<EmailElement>();
            foreach (var recipient in recipients)
            {
                // Null stands for "nothing resolved". The recipient is skipped below if the value
                // is still null after the branch runs.
                string email = null;
                if (recipient.EmailType == RecipientEmailType.Direct)
                {
                    email = GetDirectEmail(eventFormType, externalFormPrintingData, recipient, executionSource);
                }
                else if (recipient.EmailType == RecipientEmailType.SelectedContactPerson)
                {
                    var contactPersonCode = DiBusinessPartnerMapper.GetContactPersonCode(eventFormType, externalFormPrintingData);
                    // Both a non-empty business partner code and a contact person code are
                    // required. If either is missing, email stays null and the recipient is
                    // silently dropped.
                    if (!string.IsNullOrEmpty(businessPartnerModel.BpCode) && contactPersonCode.HasValue)
                    {
                        email = EmailMapperHelper.GetEmailFromSelectedContactPerson(businessPartnerModel.BpCode, contactPersonCode);
                    }
                }
                else
                {
                    email = EmailMapperHelper.GetEmailFromEmailType(businessPartnerModel, recipient);
                }

                if (email != null)
                {
                    // A prefixed value stands for several addresses. Each piece returned by
                    // HandleSpecialSqlMultiReplacement becomes a separate result entry for the
                    // same recipient.
                    if (EmailMapperHelper.IsSqlMultiPrefixed(email))
                    {
                        foreach (string splitEmail in EmailMapperHelper.HandleSpecialSqlMultiReplacement(email))
                        {
                            EmailMapperHelper.AddEmailToResult(recipient, resultEmailElements, splitEmail);
                        }
                    }
                    else
                    {
                        EmailMapperHelper.AddEmailToResult(recipient, resultEmailElements, email);
                    }
                }

            }

            return resultEmailElements;
        }

        /// <summary>
        /// The form-type checks run in order and the first match wins. If no category matches and
        /// the print source is not custom printing, the method returns null and the recipient
        /// contributes nothing.
        /// </summary>
        private static string GetDirectEmail(string eventFormType, ExternalFormPrintingData externalFormPrintingData, ReportActionEmailRecipient recipient, ExecutionSource executionSource)
        {
            string extractedEmailFromMail = null;

            if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(eventFormType))
            {
                extractedEmailFromMail = GetEmailFromDocumentPrinting(recipient, eventFormType, externalFormPrintingData, executionSource);
            }
            else if (ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(eventFormType) || ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(eventFormType))
            {
                extractedEmailFromMail = GetEmailFromAccountBalancePrinting(recipient, eventFormType, externalFormPrintingData, executionSource);
            }
            else if (ExternalFormPrintingController.IsFormTypeDunningWizard(eventFormType))
            {
                extractedEmailFromMail = GetEmailFromDunningWizard(recipient, eventFormType, externalFormPrintingData, executionSource);
            }
            else if (ExternalFormPrintingController.IsFormTypeInternal(eventFormType))
            {
                // Internal form types use the configured address exactly as entered, without
                // keyword replacement or dynamic-syntax transformation.
                extractedEmailFromMail = recipient.DirectEmail;
            }
            else if (externalFormPrintingData.ExternalPrintSource == ExternalPrintSource.CustomPrinting)
            {
                // Custom printing takes the form type from CustomPrintingData for both steps, not
                // the event form type.
                extractedEmailFromMail = DiKeywordMapper.ReplaceKeywords(externalFormPrintingData.CustomPrintingData.FormType,
                    recipient.DirectEmail, externalFormPrintingData, executionSource);
                extractedEmailFromMail = ExternalFormPrintingController.TransformDynamicSyntax(externalFormPrintingData.CustomPrintingData.FormType, extractedEmailFromMail, externalFormPrintingData);
            }

            return extractedEmailFromMail;
        }

        /// <summary>
        /// Keyword replacement gets the original form type, while dynamic-syntax transformation
        /// gets the type returned by GetFormTypeFromTable. Swapping the two arguments would change
        /// which form type each step works against.
        /// </summary>
        private static string GetEmailFromAccountBalancePrinting(ReportActionEmailRecipient recipient, string formType, ExternalFormPrintingData externalFormPrintingData, ExecutionSource executionSource)
        {
            string extractedEmailFromMail;
            string adjustedFormType = ExternalFormPrintingController.GetFormTypeFromTable(formType, externalFormPrintingData);
            extractedEmailFromMail = DiKeywordMapper.ReplaceKeywords(formType, recipient.DirectEmail, externalFormPrintingData, executionSource);
            extractedEmailFromMail = ExternalFormPrintingController.TransformDynamicSyntax(adjustedFormType, extractedEmailFromMail, externalFormPrintingData);
            return extractedEmailFromMail;
        }

        /// <summary>
        /// Same two steps as the account balance path, except that the form type for the
        /// dynamic-syntax step comes from CorrectFormTypeForExternalPrinting.
        /// </summary>
        private static string GetEmailFromDocumentPrinting(ReportActionEmailRecipient recipient, string formType, ExternalFormPrintingData externalFormPrintingData, ExecutionSource executionSource)
        {
            string extractedEmailFromMail;
            var adjustedFormType = ExternalFormPrintingController.CorrectFormTypeForExternalPrinting(formType, externalFormPrintingData);
            extractedEmailFromMail = DiKeywordMapper.ReplaceKeywords(formType, recipient.DirectEmail, externalFormPrintingData, executionSource);
            extractedEmailFromMail = ExternalFormPrintingController.TransformDynamicSyntax(adjustedFormType, extractedEmailFromMail, externalFormPrintingData);
            return extractedEmailFromMail;
        }

        /// <summary>
        /// Steps identical to GetEmailFromAccountBalancePrinting, including the
        /// GetFormTypeFromTable lookup for the dynamic-syntax step.
        /// </summary>
        private static string GetEmailFromDunningWizard(ReportActionEmailRecipient recipient, string formType, ExternalFormPrintingData externalFormPrintingData, ExecutionSource executionSource)
        {
            string extractedEmailFromMail;
            string adjustedFormType = ExternalFormPrintingController.GetFormTypeFromTable(formType, externalFormPrintingData);
            extractedEmailFromMail = DiKeywordMapper.ReplaceKeywords(formType, recipient.DirectEmail, externalFormPrintingData, executionSource);
            extractedEmailFromMail = ExternalFormPrintingController.TransformDynamicSyntax(adjustedFormType, extractedEmailFromMail, externalFormPrintingData);
            return extractedEmailFromMail;
        }
    }
}
