/*
 * Copies payment-system options onto a DI API BusinessPartners object, skipping each option that
 * holds Module.IgnoreValueInteger or Module.IgnoreValueString. The default payment method depends
 * on the partner's CardType: customers and leads take the incoming method, and suppliers take the
 * outgoing one. Before a default is set, AddPaymentMethodIfMissing makes sure the partner's
 * payment method list contains it. It fills an empty first line or otherwise appends a new one.
 */
using MasterDataManager.Model;
using SAPbobsCOM;

namespace MasterDataManager.Control.OptionSetter
{
    /// <summary>
    /// Class for handling payment system settings
    /// </summary>
    public class BpOptionSetterPaymentSystem
    {
        private readonly BusinessPartnerManagerSettingsPaymentSystem _paymentSystem;

        /// <summary>
        /// Class for handling payment system settings
        /// </summary>
        /// <param name="paymentSystem"><see cref="BusinessPartnerManagerSettingsPaymentSystem"/></param>
        public BpOptionSetterPaymentSystem(BusinessPartnerManagerSettingsPaymentSystem paymentSystem)
        {
            _paymentSystem = paymentSystem;
        }

        internal void SetSinglePayment(BusinessPartners bp)
        {
            // -999 leaves SinglePayment unchanged; other values are cast to BoYesNoEnum unchecked.
            if (_paymentSystem.SinglePayment != Module.IgnoreValueInteger)
            {
                bp.SinglePayment = (BoYesNoEnum)_paymentSystem.SinglePayment;
            }
        }

        internal void SetCollectionAuthorization(BusinessPartners bp)
        {
            if (_paymentSystem.CollectionAuthorization != Module.IgnoreValueInteger)
            {
                bp.CollectionAuthorization = (BoYesNoEnum)_paymentSystem.CollectionAuthorization;
            }
        }

        internal void SetDefaultPaymentMethodInAndOut(BusinessPartners bp)
        {
            // Any card type other than the three listed matches no case, and the partner is left
            // unchanged.
            switch (bp.CardType)
            {
                case BoCardTypes.cCustomer:
                case BoCardTypes.cLid:
                    if (_paymentSystem.DefaultPaymentMethodIn != Module.IgnoreValueString)
                    {
                        AddPaymentMethodIfMissing(bp, _paymentSystem.DefaultPaymentMethodIn);
                        // Set only after the method is in the partner's list, so the default
                        // always names a listed entry, though its case may differ from the matched
                        // line.
                        bp.PeymentMethodCode = _paymentSystem.DefaultPaymentMethodIn;
                    }
                    break;
                case BoCardTypes.cSupplier:
                    if (_paymentSystem.DefaultPaymentMethodOut != Module.IgnoreValueString)
                    {
                        AddPaymentMethodIfMissing(bp, _paymentSystem.DefaultPaymentMethodOut);
                        bp.PeymentMethodCode = _paymentSystem.DefaultPaymentMethodOut;
                    }
                    break;
            }
        }

        /// <summary>
        /// Case-insensitive linear search via ToUpperInvariant that stops at the first match.
        /// Example: list ["BT", "chk"] with "CHK" matches at index 1, and nothing is added.
        /// </summary>
        private static void AddPaymentMethodIfMissing(BusinessPartners bp, string paymentMethodToCheck)
        {
            BPPaymentMethods paymentMethods = bp.BPPaymentMethods;

            int pointer = 0;
            bool methodFound = false;
            while (!methodFound && pointer < paymentMethods.Count)
            {
                paymentMethods.SetCurrentLine(pointer);
                if (paymentMethods.PaymentMethodCode.ToUpperInvariant() == paymentMethodToCheck.ToUpperInvariant())
                {
                    methodFound = true;
                }
                pointer++;
            }

            if (!methodFound)
            {
                // A blank first code is filled in place; otherwise a new line is appended for the
                // method.
                paymentMethods.SetCurrentLine(0);
                if (string.IsNullOrEmpty(paymentMethods.PaymentMethodCode))
                {
                    paymentMethods.PaymentMethodCode = paymentMethodToCheck;
                }
                else
                {
                    paymentMethods.Add();
                    paymentMethods.PaymentMethodCode = paymentMethodToCheck;
                }
            }
        }
    }
}
