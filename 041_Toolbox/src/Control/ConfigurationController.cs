/*
 * Loads, caches and saves the add-on's settings, which live as one record keyed "Setup" in the
 * BOY_TOOLBOX_CONFIG user table. GetConfiguration reads that record once through GetFromDatabase,
 * creating it when absent. It maps the record's U_BOY_ fields into seven Config sections and keeps
 * the result in a static field. UpdateConfiguration writes a whole Config back and, only on
 * success, makes it the cached instance and sets up the add-on's event filter again. UpdateBpSql
 * and UpdateItemSql write just their SQL fields and patch the cached object in place, so they
 * expect the cache to be loaded already.
 */
using System;
using SBO.QuariFen;
using SBO.DI;
using Toolbox.LRF;
using Toolbox.Model;
using SBO.UI;

namespace Toolbox.Control
{
    internal static class ConfigurationController
    {
        private const string DefaultSetupCode = "Setup";
        /// <summary>
        /// Null until the first GetConfiguration call. After that it is replaced only by a
        /// successful UpdateConfiguration, so all callers share one Config instance.
        /// </summary>
        private static Config _cachedConfig;

        public static Config GetConfiguration()
        {
            // The database is read only while the cache is null. If the load throws, the
            // assignment never happens and the cache stays null, so the next call tries again.
            return _cachedConfig ?? (_cachedConfig = GetFromDatabase());
        }

        private static void CreateDefaultConfiguration(B1UserTable ut)
        {
            // Only Code and Name are set, so every U_BOY_ field of the new record keeps whatever
            // default the table gives it.
            ut.Code = DefaultSetupCode;
            ut.Name = "Toolbox Config";
            ut.Add();

            GC.Collect();
        }

        private static Config GetFromDatabase()
        {
            // A fresh user-table object is made per call; _cachedConfig is the only state shared
            // with the other methods.
            var ut = new B1UserTable("BOY_TOOLBOX_CONFIG");
            try
            {
                // If no Setup record exists, one is added and read again. A second miss means the
                // record still cannot be read, and the exception stops the load instead of
                // returning a half-built Config.
                if (!ut.GetByKey(DefaultSetupCode))
                {
                    CreateDefaultConfiguration(ut);
                    if (!ut.GetByKey(DefaultSetupCode))
                    {
                        throw new Exception("Error reading toolbox config. Make sure a record with Code='Setup' is present by restarting the add-on");
                    }
                }

                // Each section is built from positional arguments, so the order here must match
                // each constructor's parameter order. Swapping two bools would still compile but
                // would mix up the settings.
                var configBusinessPartner = new ConfigBusinessPartner(
                    ut["U_BOY_ZIP"].ValueAsBool,
                    ut["U_BOY_WEB"].ValueAsBool,
                    ut["U_BOY_GTF"].ValueAsBool,
                    ut["U_BOY_GTFC"].ValueAsBool,
                    ut["U_BOY_AFP"].ValueAsBool,
                    ut["U_BOY_PW"].ValueAsBool,
                    ut["U_BOY_PWB"].ValueAsBool,
                    ut["U_BOY_WEBB"].ValueAsBool,
                    ut["U_BOY_PWL"].ValueAsInteger,
                    ut["U_BOY_BPFL"].ValueAsBool,
                    ut["U_BOY_AD"].ValueAsBool,
                    ut["U_BOY_EMB"].ValueAsBool,
                    ut["U_BOY_UPT"].ValueAsBool,
                    ut["U_BOY_VFC"].ValueAsBool,
                    ut["U_BOY_SINB"].ValueAsBool,
                    ut["U_BOY_SOBP"].ValueAsBool,
                    ut["U_BOY_HIDB"].ValueAsBool,
                    ut["U_BOY_UMCP"].ValueAsBool,
                    ut["U_BOY_MCPT"].ValueAsString,
                    ut["U_BOY_UMBT"].ValueAsBool,
                    ut["U_BOY_MBTT"].ValueAsString,
                    ut["U_BOY_UMST"].ValueAsBool,
                    ut["U_BOY_MBST"].ValueAsString,
                    ut["U_BOY_SBPL"].ValueAsString,
                    ut["U_BOY_SBPC"].ValueAsString,
                    ut["U_BOY_SBPS"].ValueAsString
                );
                // The item SQL text is the last item argument; UpdateItemSql writes this same
                // U_BOY_SIM field.
                var configItems = new ConfigItems(
                     ut["U_BOY_GTA"].ValueAsBool,
                     ut["U_BOY_GTAC"].ValueAsBool,
                     ut["U_BOY_AART"].ValueAsBool,
                     ut["U_BOY_STP"].ValueAsBool,
                     ut["U_BOY_SIDI"].ValueAsBool,
                     ut["U_BOY_HIDI"].ValueAsBool,
                     ut["U_BOY_SIM"].ValueAsString
                );
                var configDocuments = new ConfigDocuments(
                    ut["U_BOY_OPEN"].ValueAsBool,
                    ut["U_BOY_ENT"].ValueAsBool,
                    ut["U_BOY_LINE"].ValueAsBool,
                    ut["U_BOY_DOFL"].ValueAsBool,
                    ut["U_BOY_JR"].ValueAsBool,
                    ut["U_BOY_SIND"].ValueAsBool,
                    ut["U_BOY_GTNP"].ValueAsBool,
                    ut["U_BOY_GTNS"].ValueAsBool,
                    ut["U_BOY_JRS"].ValueAsString,
                    ut["U_BOY_GTNSS"].ValueAsString,
                    ut["U_BOY_GTNPS"].ValueAsString,
                    ut["U_BOY_UOCR"].ValueAsBool);

                var configFinancials = new ConfigFinancials(
                    ut["U_BOY_ENTJ"].ValueAsBool,
                    ut["U_BOY_DJES"].ValueAsBool,
                    ut["U_BOY_JES"].ValueAsString,
                    ut["U_BOY_COAP"].ValueAsBool);

                var configBanking = new ConfigBanking(
                    ut["U_BOY_BETM"].ValueAsBool,
                    ut["U_BOY_UBET"].ValueAsBool,
                    ut["U_BOY_BTAB"].ValueAsString,
                    ut["U_BOY_UTAB"].ValueAsString,
                    ut["U_BOY_BACT"].ValueAsString,
                    ut["U_BOY_OACT"].ValueAsString,
                    ut["U_BOY_SINK"].ValueAsBool,
                    ut["U_BOY_ATSI"].ValueAsBool,
                    ut["U_BOY_ATSO"].ValueAsBool);

                var configHumanResources = new ConfigHumanResources(
                    ut["U_BOY_GTE"].ValueAsBool,
                    ut["U_BOY_GTEC"].ValueAsBool,
                    ut["U_BOY_HIDE"].ValueAsBool);

                // The query-enhancer flag is read as a string and compared with "Y", so any other
                // stored value, including empty, gives false.
                var configUsability = new ConfigUsability(
                    ut["U_BOY_DMF"].ValueAsString,
                    ut["U_BOY_DFF"].ValueAsString,
                    ut["U_BOY_UQE"].ValueAsString == "Y",
                    ut["U_BOY_UAE"].ValueAsBool);

                // Config receives banking before financials, unlike the order the sections are
                // built above; only position matters.
                return new Config(
                    configBusinessPartner,
                    configItems,
                    configDocuments,
                    configBanking,
                    configFinancials,
                    configHumanResources,
                    configUsability);
            }
            finally
            {
                // Forces a garbage collection after the user-table object is used, whether the
                // load returned or threw.
                GC.Collect();
            }
        }

        /// <summary>
        /// Does nothing when the Setup record cannot be found: no write, no cache change and no
        /// message.
        /// </summary>
        public static void UpdateConfiguration(Config config)
        {
            var ut = new B1UserTable("BOY_TOOLBOX_CONFIG");
            if (ut.GetByKey(DefaultSetupCode))
            {
                // Every field read in GetFromDatabase is written back here under the same U_BOY_
                // name. A field added to one method but not the other would not survive a save and
                // reload.
                ut["U_BOY_AART"].ValueAsBool = config.Items.UseAutoCodes;
                ut["U_BOY_AFP"].ValueAsBool = config.BusinessPartner.UseAutoCodes;
                ut["U_BOY_SBPL"].ValueAsString = config.BusinessPartner.LeadSql;
                ut["U_BOY_SBPC"].ValueAsString = config.BusinessPartner.CustomerSql;
                ut["U_BOY_SBPS"].ValueAsString = config.BusinessPartner.SupplierSql;
                ut["U_BOY_ZIP"].ValueAsBool = config.BusinessPartner.UseAutoZipCode;
                ut["U_BOY_GTAC"].ValueAsBool = config.Items.UseGoToNewCtrlTrigger;
                ut["U_BOY_GTFC"].ValueAsBool = config.BusinessPartner.UseGoToNewCtrlTrigger;
                ut["U_BOY_GTEC"].ValueAsBool = config.HumanResources.UseGoToNewCtrlTrigger;
                ut["U_BOY_GTA"].ValueAsBool = config.Items.UseGoToNew;
                ut["U_BOY_SIM"].ValueAsString = config.Items.ItemSql;
                ut["U_BOY_GTF"].ValueAsBool = config.BusinessPartner.UseGoToNew;
                ut["U_BOY_GTE"].ValueAsBool = config.HumanResources.UseGoToNew;
                ut["U_BOY_BETM"].ValueAsBool = config.Banking.UsePaymentMeansInConfig;
                ut["U_BOY_UBET"].ValueAsBool = config.Banking.UsePaymentMeansOutConfig;
                ut["U_BOY_OPEN"].ValueAsBool = config.Documents.UseUpdateOpenItems;
                ut["U_BOY_WEB"].ValueAsBool = config.BusinessPartner.UseOpenWebsite;
                ut["U_BOY_STP"].ValueAsBool = config.Items.UseSaleToPurchaseDimensions;
                ut["U_BOY_PW"].ValueAsBool = config.BusinessPartner.UsePasswordGenerator;
                ut["U_BOY_ENT"].ValueAsBool = config.Documents.UseEnterGoToLastLine;
                ut["U_BOY_ENTJ"].ValueAsBool = config.Financials.UseEnterGotoLastLine;
                ut["U_BOY_PWB"].ValueAsBool = config.BusinessPartner.PasswordGeneratorButton;
                ut["U_BOY_WEBB"].ValueAsBool = config.BusinessPartner.WebsiteButton;
                ut["U_BOY_LINE"].ValueAsBool = config.Documents.UseLineSearch;
                ut["U_BOY_DJES"].ValueAsBool = config.Financials.UseDefaultJournalEntrySeries;
                ut["U_BOY_JES"].ValueAsString = config.Financials.JournalSeries;
                ut["U_BOY_BTAB"].ValueAsString = config.Banking.PaymentMeansInDefaultTab;
                ut["U_BOY_UTAB"].ValueAsString = config.Banking.PaymentMeansOutDefaultTab;
                ut["U_BOY_BACT"].ValueAsString = config.Banking.PaymentMeansInDefaultAccount;
                ut["U_BOY_OACT"].ValueAsString = config.Banking.PaymentMeansOutDefaultAccount;
                ut["U_BOY_DMF"].ValueAsString = config.Usability.DefaultMainmenuFolder;
                ut["U_BOY_DFF"].ValueAsString = config.Usability.DefaultFormSettingsFolder;
                // The password length is the only integer field in the record; all the others go
                // through ValueAsBool or ValueAsString.
                ut["U_BOY_PWL"].ValueAsInteger = config.BusinessPartner.PasswordGeneratorLenght;
                ut["U_BOY_BPFL"].ValueAsBool = config.BusinessPartner.UseFlags;
                ut["U_BOY_DOFL"].ValueAsBool = config.Documents.UseFlags;
                ut["U_BOY_JR"].ValueAsBool = config.Documents.UseJournalRemarksSystem;
                ut["U_BOY_AD"].ValueAsBool = config.BusinessPartner.UseAddressCopySystem;
                ut["U_BOY_JRS"].ValueAsString = config.Documents.JournalRemarkTemplate;
                ut["U_BOY_COAP"].ValueAsBool = config.Financials.UseChartOfAccountPrint;
                ut["U_BOY_EMB"].ValueAsBool = config.BusinessPartner.UseEmailButton;
                ut["U_BOY_UPT"].ValueAsBool = config.BusinessPartner.UseUpdatePaymentTerm;
                ut["U_BOY_VFC"].ValueAsBool = config.BusinessPartner.UseValidFederalTaxIdCheck;
                ut["U_BOY_SINB"].ValueAsBool = config.BusinessPartner.UseStartInName;
                ut["U_BOY_SIND"].ValueAsBool = config.Documents.UseStartInName;
                ut["U_BOY_SIDI"].ValueAsBool = config.Items.UseStartInDescription;
                ut["U_BOY_SINK"].ValueAsBool = config.Banking.UseStartInName;
                ut["U_BOY_HIDB"].ValueAsBool = config.BusinessPartner.UseHideFromList;
                ut["U_BOY_SOBP"].ValueAsBool = config.BusinessPartner.UseShowOnlyCurrentUserBps;
                ut["U_BOY_HIDI"].ValueAsBool = config.Items.UseHideFromList;
                ut["U_BOY_HIDE"].ValueAsBool = config.HumanResources.UseHideFromList;
                ut["U_BOY_ATSI"].ValueAsBool = config.Banking.UseAutomaticTransferSumIn;
                ut["U_BOY_ATSO"].ValueAsBool = config.Banking.UseAutomaticTransferSumOut;
                ut["U_BOY_GTNS"].ValueAsBool = config.Documents.UseGoToNewSales;
                ut["U_BOY_GTNP"].ValueAsBool = config.Documents.UseGoToNewPurchase;
                ut["U_BOY_UQE"].ValueAsBool = config.Usability.UseQueryGeneratorEnhancer;
                ut["U_BOY_GTNSS"].ValueAsString = config.Documents.GoToNewSalesFormTypes;
                ut["U_BOY_GTNPS"].ValueAsString = config.Documents.GoToNewPurchaseFormTypes;
                ut["U_BOY_UMCP"].ValueAsBool = config.BusinessPartner.UseMandatoryContactPerson;
                ut["U_BOY_MCPT"].ValueAsString = config.BusinessPartner.MandatoryContactPersonType;
                ut["U_BOY_UMBT"].ValueAsBool = config.BusinessPartner.UseMandatoryBillTo;
                ut["U_BOY_MBTT"].ValueAsString = config.BusinessPartner.MandatoryBillToType;
                ut["U_BOY_UMST"].ValueAsBool = config.BusinessPartner.UseMandatoryShipTo;
                ut["U_BOY_MBST"].ValueAsString = config.BusinessPartner.MandatoryShipToType;
                ut["U_BOY_UOCR"].ValueAsBool = config.Documents.UseOpenCloseRemarks;
                ut["U_BOY_UAE"].ValueAsBool = config.Usability.UseAdvancedEditor;

                // The cache and event filter change only after the table update succeeds. On
                // failure the old cached Config stays in effect, and the status bar shows the
                // translated error with %s replaced by the table name.
                if (ut.Update())
                {
                    // The caller's own instance becomes the cache, so any later change the caller
                    // makes to it is seen by every GetConfiguration caller.
                    _cachedConfig = config;
                    // The add-on's event filter is set up again after every successful save;
                    // filters such as StartInName's depend on the config flags.
                    Addon.SetupEventFilter();
                    return;
                }
                Notification.StatusbarError(Translation.ErrorDuringUpdateOfConfiguration.Replace("%s", "BOY_TOOLBOX_CONFIG"));
            }
        }

        /// <summary>
        /// Saves only the three business partner SQL texts and leaves every other field of the
        /// record untouched.
        /// </summary>
        public static void UpdateBpSql(string leadSql, string customerSql, string supplierSql)
        {
            var ut = new B1UserTable("BOY_TOOLBOX_CONFIG");
            if (ut.GetByKey(DefaultSetupCode))
            {
                ut["U_BOY_SBPL"].ValueAsString = leadSql;
                ut["U_BOY_SBPC"].ValueAsString = customerSql;
                ut["U_BOY_SBPS"].ValueAsString = supplierSql;

                if (ut.Update())
                {
                    // Patches the cached Config in place rather than reloading it, which requires
                    // GetConfiguration to have loaded the cache first. The event filter is not set
                    // up again here.
                    _cachedConfig.BusinessPartner.LeadSql = leadSql;
                    _cachedConfig.BusinessPartner.CustomerSql = customerSql;
                    _cachedConfig.BusinessPartner.SupplierSql = supplierSql;
                    return;
                }
                Notification.StatusbarError(Translation.ErrorDuringUpdateOfConfiguration.Replace("%s", "BOY_TOOLBOX_CONFIG"));
            }
        }

        /// <summary>
        /// Follows the same pattern as UpdateBpSql for the single item SQL field. A missing Setup
        /// record does nothing, and a failed update only shows the status bar error.
        /// </summary>
        public static void UpdateItemSql(string itemSql)
        {
            var ut = new B1UserTable("BOY_TOOLBOX_CONFIG");
            if (ut.GetByKey(DefaultSetupCode))
            {
                ut["U_BOY_SIM"].ValueAsString = itemSql;

                if (ut.Update())
                {
                    // The cached Items.ItemSql changes only after a successful update, keeping the
                    // cache and the table in step.
                    _cachedConfig.Items.ItemSql = itemSql;
                    return;
                }
                Notification.StatusbarError(Translation.ErrorDuringUpdateOfConfiguration.Replace("%s", "BOY_TOOLBOX_CONFIG"));
            }
        }
    }
}
