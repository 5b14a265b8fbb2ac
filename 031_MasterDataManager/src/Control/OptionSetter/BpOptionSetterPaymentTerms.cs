/*
 * Copies the payment-terms part of the bulk-update settings onto a DI API BusinessPartners object,
 * one field per method. Each method writes its field only when the settings ask for a change.
 * Numeric choices use -999 to mean leave unchanged, the dunning term uses "X", and the remaining
 * values have a separate boolean change flag. These methods change only the object in memory; none
 * of them saves it.
 */
using MasterDataManager.Model;
using SAPbobsCOM;

namespace MasterDataManager.Control.OptionSetter
{
    public class BpOptionSetterPaymentTerms
    {
        readonly BusinessPartnerManagerSettingsPaymentTerms _paymentTerms;
        public BpOptionSetterPaymentTerms(BusinessPartnerManagerSettingsPaymentTerms paymentTerms)
        {
            _paymentTerms = paymentTerms;
        }
        internal void SetPaymentTerms(BusinessPartners bp)
        {
            // The value -999 leaves the partner's current payment terms group untouched.
            if (_paymentTerms.PaymentTerms != -999)
            {
                bp.PayTermsGrpCode = _paymentTerms.PaymentTerms;
            }
        }

        internal void SetInterestOnArrears(BusinessPartners bp)
        {
            if (_paymentTerms.InterestOnArrearsChange)
            {
                // The change flag, not the value, decides whether to write, so a rate of zero is
                // still applied when the flag is set.
                bp.IntrestRatePercent = _paymentTerms.InterestOnArrears;
            }
        }

        internal void SetPricelist(BusinessPartners bp)
        {
            if (_paymentTerms.Pricelist != -999)
            {
                bp.PriceListNum = _paymentTerms.Pricelist;
            }
        }

        internal void SetTotalDiscount(BusinessPartners bp)
        {
            if (_paymentTerms.TotalDiscountChange)
            {
                bp.DiscountPercent = _paymentTerms.TotalDiscount;
            }
        }

        internal void SetCreditLimit(BusinessPartners bp)
        {
            if (_paymentTerms.CreditLimitChange)
            {
                bp.CreditLimit = _paymentTerms.CreditLimit;
            }
        }
        internal void SetCommitmentLimit(BusinessPartners bp)
        {
            if (_paymentTerms.CommitmentLimitChange)
            {
                bp.MaxCommitment = _paymentTerms.CommitmentLimit;
            }
        }

        internal void SetDunningTerm(BusinessPartners bp)
        {
            // This is a string comparison, so only an exact "X" skips the write, and a null
            // dunning term would still be assigned.
            if (_paymentTerms.DunningTerm != "X")
            {
                bp.DunningTerm = _paymentTerms.DunningTerm;
            }
        }

        internal void SetPriority(BusinessPartners bp)
        {
            if (_paymentTerms.Priority != -999)
            {
                bp.Priority = _paymentTerms.Priority;
            }
        }

        internal void SetAllowPartialDeliveryOnSalesOrder(BusinessPartners bp)
        {
            if (_paymentTerms.AllowPartialDeliveryOnSalesOrder != -999)
            {
                // The stored integer is cast straight to BoYesNoEnum, so any value other than -999
                // must be a valid member of that enum.
                bp.PartialDelivery = (BoYesNoEnum)_paymentTerms.AllowPartialDeliveryOnSalesOrder;
            }
        }

        internal void SetAllowPartialDeliveryPerRow(BusinessPartners bp)
        {
            if (_paymentTerms.AllowPartialDeliveryPerRow != -999)
            {
                // Partial delivery per row is written to the BackOrder field.
                bp.BackOrder = (BoYesNoEnum)_paymentTerms.AllowPartialDeliveryPerRow;
            }
        }
    }
}
