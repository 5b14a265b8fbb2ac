/*
 * Applies a BusinessPartnerManagerSettings to a business partner through seven section setters.
 * The constructor builds each setter once from its own section of the settings. SetData then calls
 * the section methods on the same bp in a fixed order: header, general, payment terms, payment
 * system, accounting, properties, and finally UDFs.
 */
using MasterDataManager.Model;
using SBO.UI;

namespace MasterDataManager.Control.OptionSetter
{
    public class BpOptionSetter
    {
        private readonly BpOptionSetterAccounting _accounting;
        private readonly BpOptionSetterGeneral _general;
        private readonly BpOptionSetterHeader _header;
        private readonly BpOptionSetterPaymentSystem _paymentSystem;
        private readonly BpOptionSetterPaymentTerms _paymentTerms;
        private readonly BpOptionSetterProperties _properties;
        private readonly BpOptionSetterUdf _udf;

        /// <summary>
        /// Every section of settings is read here, and each setter keeps only its own section, so
        /// later changes to the settings object are not seen unless the section objects themselves
        /// change.
        /// </summary>
        public BpOptionSetter(BusinessPartnerManagerSettings settings)
        {
            _header = new BpOptionSetterHeader(settings.Header);
            _general = new BpOptionSetterGeneral(settings.General);
            _paymentTerms = new BpOptionSetterPaymentTerms(settings.PaymentTerms);
            _paymentSystem = new BpOptionSetterPaymentSystem(settings.PaymentSystem);
            _accounting = new BpOptionSetterAccounting(settings.Accounting);
            _properties = new BpOptionSetterProperties(settings.Properties);
            _udf = new BpOptionSetterUdf(settings.Udfs);
        }

        /// <summary>
        /// Only assigns properties on bp and never calls Add or Update, so the caller must save the
        /// partner afterwards for the changes to persist. The header runs first, so the partner
        /// type, groups and currency are assigned before any other section writes.
        /// </summary>
        internal void SetData(SAPbobsCOM.BusinessPartners bp)
        {
            _header.SetBpType(bp);
            _header.SetCustomerAndSupplierGroup(bp);
            _header.SetCurrency(bp);

            _general.SetShippingType(bp);
            _general.SetProject(bp);
            _general.SetSalesEmployee(bp);
            _general.SetTerritory(bp);
            _general.SetBpChannelCode(bp);
            _general.SetTechnician(bp);
            _general.SetFactoringIndicator(bp);
            _general.SetLanguage(bp);
            _general.SetActiveInactive(bp);

            _paymentTerms.SetPaymentTerms(bp);
            _paymentTerms.SetInterestOnArrears(bp);
            _paymentTerms.SetPricelist(bp);
            _paymentTerms.SetTotalDiscount(bp);
            _paymentTerms.SetCreditLimit(bp);
            _paymentTerms.SetCommitmentLimit(bp);
            _paymentTerms.SetDunningTerm(bp);
            _paymentTerms.SetPriority(bp);
            _paymentTerms.SetAllowPartialDeliveryOnSalesOrder(bp);
            _paymentTerms.SetAllowPartialDeliveryPerRow(bp);

            _paymentSystem.SetSinglePayment(bp);
            _paymentSystem.SetCollectionAuthorization(bp);
            _paymentSystem.SetDefaultPaymentMethodInAndOut(bp);

            _accounting.SetBlockDunningLetters(bp);
            _accounting.SetDownPaymentClearingAccount(bp);
            _accounting.SetAccountReceivablePayableAccount(bp);
            _accounting.SetAdditionalAccounts(bp);
            _accounting.SetTaxStatus(bp);
            _accounting.SetTaxGroup(bp);

            _properties.SetProperties(bp);
            _udf.SetUdfs(bp);
        }
    }
}
