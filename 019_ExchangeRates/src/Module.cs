/*
 * Connects the exchange-rate feature to the add-on framework by overriding ModuleAdapter hooks. It
 * creates the configuration table, its fields and the OCRN code field, and fills that OCRN field
 * during data setup. After startup it triggers a rate import, and it registers the configuration
 * menu entry, its UI event filters and its help texts. It also reports configuration values and
 * the controller's deviation and error counters as usage feedback.
 */
using ExchangeRates.Control;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.DI.Metadata;
using SBO.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ExchangeRates
{
    public class Module : ModuleAdapter
    {
        public Module(AddonData addonData)
            : base(addonData)
        { }

        public override void SetupData()
        {
            base.SetupData();

            // Runs after the base data setup, so the OCRN user field created in SetupFields is
            // expected to exist before codes are copied into it.
            CurrencyExtensionController.CopyCurrencyCodeToB1UpExCode();
        }

        public override void PostStartup()
        {
            base.PostStartup();

            // Starts a rate import each time the add-on finishes starting up, after the base
            // startup work has run.
            CurrencyRateController.SetCurrencyRates();
        }

        /// <summary>
        /// Builds the usage report. Days back and forward are reported with Overwrite, while deviation
        /// and error counts are reported with Sum, since those are running totals.
        /// </summary>
        public override SBO.Feedback.Control.FeedbackModule ReportFeedback()
        {
            SBO.Feedback.Control.FeedbackModule module = new SBO.Feedback.Control.FeedbackModule("BOY_EXCHANGE", "Exchange rates");

            ExchangeRates.Model.Config config = ConfigController.GetConfiguration();
            module.AddEntry(new SBO.Feedback.Model.ModuleEntry("Rate Provider", Convert.ToString(config.RateProvider)));
            module.AddEntry(new SBO.Feedback.Model.ModuleEntry("Interval Of Check", config.Interval));
            module.AddEntry(new SBO.Feedback.Model.ModuleEntry("Days Back", config.FillMissingDays, SBO.Feedback.Model.Operation.Overwrite));
            module.AddEntry(new SBO.Feedback.Model.ModuleEntry("Days Forward", config.SetInFuture, SBO.Feedback.Model.Operation.Overwrite));
            module.AddEntry(new SBO.Feedback.Model.ModuleEntry("Deviation count", SetCurrencyRatesController.Deviations, SBO.Feedback.Model.Operation.Sum));
            module.AddEntry(new SBO.Feedback.Model.ModuleEntry("Error count", SetCurrencyRatesController.Errors, SBO.Feedback.Model.Operation.Sum));

            // Reports whether the optional server component is switched on in the configuration.
            module.AddEntry(new SBO.Feedback.Model.ModuleEntry("Server Component Active", ConfigController.IsServerComponentEnabled()));
            
            return module;
        }

        #region MetaData Setup

        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            // bott_NoObject creates a plain user table with no business object attached to it.
            UserDefinedTables.Add(Tables.Config.Uid, "Exchange Rate Configuration", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
        }

        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            // The default of 100 sets a deviation band of plus or minus 100 percent around the
            // online rate, so with this default only a stored rate more than double the online
            // rate raises a warning.
            UserDefinedFields.AddNumeric(Tables.Config.Uid, Tables.Config.Fields.DeviationWarningPercentage, "Deviation in Percentage", 11, "100", true, ref metadataChanges);
            UserDefinedFields.AddNumeric(Tables.Config.Uid, Tables.Config.Fields.FillMissingDays, "Fill Missing days", 2, "0", true, ref metadataChanges);
            // Defaults to "D"; SetCurrency treats only "M" specially, so any other value stores a
            // single day.
            UserDefinedFields.AddAlphaRegular(Tables.Config.Uid, Tables.Config.Fields.Interval, "Interval", 1, "D", true, ref metadataChanges);
            // The rounding field defaults to 4 decimal places.
            UserDefinedFields.AddNumeric(Tables.Config.Uid, Tables.Config.Fields.Rounding, "Rounding", 1, "4", true, ref metadataChanges);
            UserDefinedFields.AddNumeric(Tables.Config.Uid, Tables.Config.Fields.SetInFuture, "Days set in future", 2, "0", true, ref metadataChanges);

            UserDefinedFields.AddPercentage(Tables.Config.Uid, Tables.Config.Fields.ProcentageFee, "Additional fee: Percentage", ref metadataChanges);
            UserDefinedFields.AddPrice(Tables.Config.Uid, Tables.Config.Fields.DirectFee, "Additional fee: Direct", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Tables.Config.Uid, Tables.Config.Fields.ConfigurationId, "Conf id", 100, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular(Tables.Config.Uid, Tables.Config.Fields.ServerUpdateAlways, "Server: Update always", 1, "N", false, ref metadataChanges);

            // The default provider is stored as the enum's integer value in a numeric field.
            // Companies with "DK" localization default to NationalBankDk, all others to
            // EuropeanCentralBank.
            string defaultRateProvider = Convert.ToInt32(Elderix.ExchangeRates.ExchangeRatesProvider.EuropeanCentralBank).ToString();
            if (SBO.UI.Connection.SboApplication.Company.Localization == "DK")
            {
                defaultRateProvider = Convert.ToInt32(Elderix.ExchangeRates.ExchangeRatesProvider.NationalBankDk).ToString();
            }
            UserDefinedFields.AddNumeric(Tables.Config.Uid, Tables.Config.Fields.Source, "Source", 11, defaultRateProvider, true, ref metadataChanges);

            // A three-character field on OCRN that holds the currency code the controller sends to
            // the provider when the standard ISO column is empty.
            UserDefinedFields.AddAlphaRegular("OCRN", ExchangeRates.Tables.Currencies.Fields.B1UpExchangeCodes, "B1UP ISO Extender", 3, ref metadataChanges);
        }

        #endregion

        #region Menu Items

        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            AddonData.AddonMenuItemHeader.AddMenuItem(MenuItems.Config, LRF.Translation.OnlineExchangeRateConfiguration);
        }
        #endregion

        #region Event Filter

        public override AddonEventFilter SetupEventFilter()
        {
            // Menu clicks are filtered without a form restriction so that the configuration menu
            // entry can be caught. The item, combo and click events are limited to the
            // configuration form's UID.
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_MENU_CLICK);
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED, MenuItems.Config);
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_COMBO_SELECT, MenuItems.Config);
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_CLICK, MenuItems.Config);
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_DOUBLE_CLICK, MenuItems.Config);

            return EventFilter;
        }

        #endregion

        #region Help Service

        public override List<HelpButtonEntry> SetupHelpButtons()
        {
            // Builds one help entry for the configuration form that holds five help items, each
            // keyed by a form item ID.
            HelpButtonEntry configHelpEntry = new HelpButtonEntry(MenuItems.Config);

            System.Text.StringBuilder configDaysBackBuilder = new System.Text.StringBuilder();
            configDaysBackBuilder.AppendLine("Here you have the option to backtrack the exchange rates if previous days are missing (Weekend and days where add-on was not started). [NB. Please do not set this to high, since it will lower performance].");
            configHelpEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_7", "Fill in indicated days back if missing", configDaysBackBuilder.ToString(), "http://help.example/education/b1-usability-package/e-learning/exchange-rates/#c6493", string.Empty));

            System.Text.StringBuilder configDeviationBuilder = new System.Text.StringBuilder();
            configDeviationBuilder.AppendLine("Here you can enter a warning system if exchange rates deviate too much. You can set the number of percentage that the rates can deviate without warnings.");
            configHelpEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_8", "Warn if deviation from last rate is above %", configDeviationBuilder.ToString(), "http://help.example/education/b1-usability-package/e-learning/exchange-rates/#c6493", string.Empty));

            System.Text.StringBuilder configDaysSetInFutureBuilder = new System.Text.StringBuilder();
            configDaysSetInFutureBuilder.AppendLine("Here you can set number of days you want to take todays rate and pass it into the future. This is handy if you need exchange rates in the weekend days but does not login during the weekend.");
            configHelpEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_16", "Days set in the future", configDaysSetInFutureBuilder.ToString(), "http://help.example/education/b1-usability-package/e-learning/exchange-rates/#c6493", string.Empty));

            System.Text.StringBuilder serverRunTimeBuilder = new System.Text.StringBuilder();
            serverRunTimeBuilder.AppendLine("Exchange Rates have an optional server component. If this is installed and turned on then these fields controls at what time of the day the import " 
                                            + "of exchange rates happen");
            serverRunTimeBuilder.AppendLine();
            serverRunTimeBuilder.AppendLine("For more information on the optional server component, please see the Server Component manual.");
            configHelpEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_21", "Server run time (24 H/M)", serverRunTimeBuilder.ToString(), "http://help.example/education/b1-usability-package/e-learning/exchange-rates/#c6493", string.Empty));

            System.Text.StringBuilder serverDayInMonthToRunBuilder = new System.Text.StringBuilder();
            serverDayInMonthToRunBuilder.AppendLine("If you run the optional server component and your exchange rate configuration is set up to run monthly then this field determine what day of the month the import of exchange " 
                                                    + "rates should take place");
            serverDayInMonthToRunBuilder.AppendLine();
            serverDayInMonthToRunBuilder.AppendLine("For more information on the optional server component, please see the Server Component manual.");
            configHelpEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_23", "Server day in month to run", serverDayInMonthToRunBuilder.ToString(), "http://help.example/education/b1-usability-package/e-learning/exchange-rates/#c6493", string.Empty));

            return new List<HelpButtonEntry>() 
            { 
                configHelpEntry
            };
        }

        #endregion
    }
}
