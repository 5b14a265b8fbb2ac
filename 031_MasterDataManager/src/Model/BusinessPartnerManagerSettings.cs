/*
 * Groups the per-section business partner settings and the transaction flag into one object so
 * that they can be passed around as a unit. Every property is set only in the constructor and has
 * a private setter, so the bundle does not change after construction.
 */
using SAPbobsCOM;
using MasterDataManager.Model;

namespace MasterDataManager.Model
{
    public class BusinessPartnerManagerSettings
    {
        /// <summary>
        /// Arguments are stored exactly as given; none is checked for null.
        /// </summary>
        public BusinessPartnerManagerSettings(BusinessPartnerManagerSettingsHeader header, BusinessPartnerManagerSettingsGeneral general,
            BusinessPartnerManagerSettingsPaymentTerms paymentTerms, BusinessPartnerManagerSettingsPaymentSystem paymentSystem,
            BusinessPartnerManagerSettingsAccounting accounting, ManagerSettingsProperties properties, ManagerSettingsUdf udfs, bool useTransActions)
        {
            UseTransActions = useTransActions;
            Udfs = udfs;
            Accounting = accounting;
            General = general;
            Header = header;
            PaymentSystem = paymentSystem;
            PaymentTerms = paymentTerms;
            Properties = properties;
        }

        public ManagerSettingsUdf Udfs { get; private set; }

        public BusinessPartnerManagerSettingsAccounting Accounting { get; private set; }

        public BusinessPartnerManagerSettingsGeneral General { get; private set; }

        public BusinessPartnerManagerSettingsHeader Header { get; private set; }

        public BusinessPartnerManagerSettingsPaymentSystem PaymentSystem { get; private set; }

        public BusinessPartnerManagerSettingsPaymentTerms PaymentTerms { get; private set; }

        public ManagerSettingsProperties Properties { get; private set; }

        public bool UseTransActions { get; private set; }
    }
}
