/*
 * Imports today's currency rates when the user asks for them. Only a user with full rights on
 * system permission "6" gets past the first check. The import itself is passed to
 * SetCurrencyRatesController together with a callback that asks the user about large deviations.
 * Each currency the import reports as not imported gets a status-bar warning, and any exception
 * ends in a single message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExchangeRates.LRF;
using SBO.DI;
using SBO.Enviroment;
using SBO.UI;

namespace ExchangeRates.Control
{
    internal class CurrencyRateController
    {
        internal static void SetCurrencyRates()
        {
            try
            {
                B1BOB boxAccess = new B1BOB();
                SAPbobsCOM.BoPermission p = boxAccess.GetSystemPermission(UserInformation.CurrentUser.Username, "6");

                // Any permission level other than full returns without telling the user anything.
                if (p != SAPbobsCOM.BoPermission.boper_Full)
                    return;

                List<KeyValuePair<string, bool>> result = SetCurrencyRatesController.SetCurrencyRates(boxAccess, HandleCurrencyDeviations, Proxy.GetWebProxy(), false);
                // Each pair holds a currency key and whether it was imported. Only the false
                // entries are reported.
                foreach (KeyValuePair<string, bool> kv in result.Where(kv => !kv.Value))
                {
                    Notification.StatusbarWarning(String.Format(Translation.RatesForNotImportedDueToDeviations, kv.Key));
                }
            }
            catch (Exception e)
            {
                Notification.MessageBox(e.Message + " - " + Translation.PleaseEnsureThatIsoCurrencyCodesAreSpecified);
            }
        }

        private static bool HandleCurrencyDeviations(string sapCurrency, double rateForToday, double lastRate)
        {
            // The prompt shows the absolute difference; for example, a last rate of 7.40 and a
            // rate today of 7.50 show 0.10. The user's answer is returned as the callback's
            // result.
            return Notification.Prompt(String.Format(Translation.TheRateOfCurrencyDeviatesByTodayVsLastRateProceedAnyway, sapCurrency, Math.Abs(lastRate - rateForToday), rateForToday, lastRate));
        }
    }
}
