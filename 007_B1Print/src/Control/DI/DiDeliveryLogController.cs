/*
 * Records one delivery-log entry for a report action on a form. AddDeliveryLogEntry first returns
 * early for custom report configurations and for configuration type code "00000035". Otherwise it
 * asks three private helpers for the object id, entry and id; each helper branches on the form
 * type in the same fixed order. It takes the card code from DiBusinessPartnerMapper and stores the
 * result through B1UserTable.AddRecord, together with today's date, the current time and the
 * current user's internal key.
 */
using System;
using B1Print.LRF;
using B1Print.Model;
using SBO.DI;
using SBO.Enviroment;
using SBO.Businesslogic;
using SBO.ID;

namespace B1Print.Control.DI
{
    public static class DiDeliveryLogController
    {
        #region Public Methods

        public static void AddDeliveryLogEntry(string eventFormType, ReportActionType reportActionType, string notes, ExternalFormPrintingData externalFormPrintingData, EventParameters eventParameters)
        {
            // A null eventParameters skips this filter, so the entry is always logged; when it is
            // set, ReportConfiguration and its Type are read without null checks.
            if (eventParameters != null)
            {
                if (eventParameters.ReportConfiguration.Type.IsCustom || eventParameters.ReportConfiguration.Type.Code == "00000035")
                {
                    return;
                }
            }

            // The object id helper has a fallback for unmatched form types, but the entry and id
            // helpers throw for them. Such a form therefore aborts on the next line, before
            // anything is stored.
            string objectId      = GetObjectIdFromFormAndTable(eventFormType, externalFormPrintingData);
            string entry         = GetEntryFromFormAndExternalPrintdata(eventFormType, externalFormPrintingData);
            string id            = GetIdFromFormAndExternalPrintdata(eventFormType, externalFormPrintingData);
            var businessPartner  = DiBusinessPartnerMapper.GetBpModel(eventFormType, externalFormPrintingData);

            DeliveryLogEntry deliveryLogEntry = new DeliveryLogEntry(null, null, DateTime.Today, new B1Time(DateTime.Now), UserInformation.CurrentUser.InternalKey, reportActionType, objectId, entry, id, notes, businessPartner.BpCode);

            B1UserTable.AddRecord(deliveryLogEntry, true, true);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns DocEntry for documents, the card code for account balance printing or preview,
        /// the wizard id for dunning, and the translated internal-print text for internal forms.
        /// </summary>
        private static string GetEntryFromFormAndExternalPrintdata(string eventFormType, ExternalFormPrintingData externalFormPrintingData)
        {
            var formType = eventFormType;

            if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(formType))
            {
                return externalFormPrintingData.DocumentData.DocEntry.ToString();
            }

            if (ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(formType) || ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(formType))
            {
                return externalFormPrintingData.BpCardCode;
            }

            if (ExternalFormPrintingController.IsFormTypeDunningWizard(formType))
            {
                return externalFormPrintingData.DunningWizardData.WizardId.ToString();
            }

            if (ExternalFormPrintingController.IsFormTypeInternal(formType))
            {
                return Translation.InternalPrint;            
            }

            throw new Exception("FormType not found as valid External Source");
        }

        /// <summary>
        /// Mirrors the entry helper with different values: DocNum instead of DocEntry, and the
        /// dunning wizard name instead of its id.
        /// </summary>
        private static string GetIdFromFormAndExternalPrintdata(string eventFormType, ExternalFormPrintingData externalFormPrintingData)
        {
            var formType = eventFormType;

            if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(formType))
            {
                return externalFormPrintingData.DocumentData.DocNum.ToString();
            }

            if (ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(formType) || ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(formType))
            {
                return externalFormPrintingData.BpCardCode;
            }

            if (ExternalFormPrintingController.IsFormTypeDunningWizard(formType))
            {
                // The wizard name goes through ShortenString with a limit of 50.
                return Elderix.Utilities.StringHelper.ShortenString(externalFormPrintingData.DunningWizardData.WizardName, 50);
            }

            if (ExternalFormPrintingController.IsFormTypeInternal(formType))
            {
                return Translation.InternalPrint;
            }

            throw new Exception("FormType not found as valid External Source");
        }

        /// <summary>
        /// Documents and account balances both take their object id from the table via
        /// ObjectType.GetFromTable; dunning and internal forms get fixed codes.
        /// </summary>
        private static string GetObjectIdFromFormAndTable(string eventFormType, ExternalFormPrintingData externalFormPrintingData)
        {
            var formType = eventFormType;

            if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(formType) || ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(formType) || ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(formType))
            {
                return ObjectType.GetFromTable(externalFormPrintingData.Table);
            }

            if (ExternalFormPrintingController.IsFormTypeDunningWizard(formType))
            {
                return "BOY_DUN";
            }

            if (ExternalFormPrintingController.IsFormTypeInternal(formType))
            {
                return "BOY_INT";
            }

            // Any other form type falls back to the Crystal Report object id. Concatenating with
            // "" makes it a string and turns a null into an empty string.
            return B1CrystalReportKeywords.GetCrystalReportObjectId(formType) + "";
        }

        #endregion
    }
}
