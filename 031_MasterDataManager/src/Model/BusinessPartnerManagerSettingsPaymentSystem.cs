namespace MasterDataManager.Model
{
    /// <summary>
    /// Model for payment system settings
    /// </summary>
    public class BusinessPartnerManagerSettingsPaymentSystem
    {
        /// <summary>
        /// Model for payment system settings
        /// </summary>
        /// <param name="collectionAuthorization">Integer for the field: collection authorization (<see cref="Module.IgnoreValueInteger"/> if ignored)</param>
        /// <param name="defaultPaymentMethodIn">String for the field: default payment method in (<see cref="Module.IgnoreValueString"/> if ignored)</param>
        /// <param name="defaultPaymentMethodOut">String for the field: default payment method out (<see cref="Module.IgnoreValueString"/> if ignored)</param>
        /// <param name="singlePayment">Integer for the field: single payment (<see cref="Module.IgnoreValueInteger"/> if ignored)</param>
        public BusinessPartnerManagerSettingsPaymentSystem(int collectionAuthorization, string defaultPaymentMethodIn, string defaultPaymentMethodOut, int singlePayment)
        {
            CollectionAuthorization = collectionAuthorization;
            DefaultPaymentMethodIn = defaultPaymentMethodIn;
            DefaultPaymentMethodOut = defaultPaymentMethodOut;
            SinglePayment = singlePayment;
        }

        /// <summary>
        /// Integer for the field: collection authorization (<see cref="Module.IgnoreValueInteger"/> if ignored)
        /// </summary>
        public int CollectionAuthorization { get; private set; }
        /// <summary>
        /// String for the field: default payment method in (<see cref="Module.IgnoreValueString"/> if ignored)
        /// </summary>
        public string DefaultPaymentMethodIn { get; private set; }
        /// <summary>
        /// String for the field: default payment method out (<see cref="Module.IgnoreValueString"/> if ignored)
        /// </summary>
        public string DefaultPaymentMethodOut { get; private set; }
        /// <summary>
        /// Integer for the field: single payment (<see cref="Module.IgnoreValueInteger"/> if ignored)
        /// </summary>
        public int SinglePayment { get; private set; }
    }
}
