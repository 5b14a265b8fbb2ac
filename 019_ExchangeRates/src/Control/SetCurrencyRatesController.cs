/*
 * Fetches current exchange rates from an online provider and writes them into the company's
 * currency rate table for every currency except the local one. SetCurrencyRates reads the
 * currencies from OCRN and resolves an ISO code for each. SetCurrency then optionally compares the
 * last stored rate against today's online rate and asks a caller-supplied callback whether to
 * save. It then writes one day or a whole month, plus back-filled days, through
 * SetRateForDateTime. The online rates come from one OnlineExchangeRatesChecker that is cached in
 * a static field for the duration of a single SetCurrencyRates run and cleared at its end.
 */
using Elderix.ExchangeRates;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DI;
using SBO.Logging;
using System;
using System.Collections.Generic;
using System.Net;

namespace ExchangeRates.Control
{
    public static class SetCurrencyRatesController
    {
        /// <summary>
        /// Running totals across every call in the process lifetime; nothing in this class resets
        /// them, which is why the feedback report sums them.
        /// </summary>
        public static int Deviations;
        public static int Errors;

        /// <summary>
        /// Returns one pair per non-local currency, holding the currency code and whether
        /// SetCurrency saved it; false means only that the deviation callback refused. Any failure
        /// inside the loop is logged, counted in Errors and rethrown wrapped.
        /// </summary>
        public static List<KeyValuePair<string, bool>> SetCurrencyRates(B1BOB bob, HandleCurrencyDeviations handleCurrencyDeviations, WebProxy proxy, bool fillEvenIfThere)
        {
            List<KeyValuePair<string, bool>> updatedCurrencies = new List<KeyValuePair<string, bool>>();

            try
            {
                Model.Config config = ConfigController.GetConfiguration();

                DateTime today = DateTime.Today;

                B1CompanyInfo compInfo = B1CompanyInfo.GetCompanyInfo();

                bool directRate = compInfo.DirectRate;

                GC.Collect();

                try
                {
                    string orgLocalCurrency = compInfo.LocalCurrency;

                    // Excludes the company's local currency, because a rate of the local currency
                    // against itself is never stored.
                    string query = string.Format("SELECT CurrCode AS CurrSap, ISOCurrCod AS CurrIso, U_{0} FROM {1} WHERE CurrCode <> @LocalCurrency",
                                                                            Tables.Currencies.Fields.B1UpExchangeCodes,
                                                                            "OCRN");

                    DataLayerCommand dlc = new DataLayerCommand(query);
                    dlc.AddParameter("@LocalCurrency", orgLocalCurrency, 254);

                    IDataLayerReader dr = DataLayer.GetRecords(dlc);
                    try
                    {
                        foreach (IDataLayerReaderRow dataReader in dr.Rows)
                        {
                            string currency = dataReader.GetValueAsString("CurrSap");
                            string isoCurrency = dataReader.GetValueAsString("CurrIso");

                            // The ISO code falls back in order: the ISOCurrCod column, then the
                            // user field on OCRN, then the currency code itself, so a currency is
                            // never sent with an empty code.
                            if (string.IsNullOrEmpty(isoCurrency))
                            {
                                string b1UpExchangeCode = dataReader.GetValueAsString("U_" + Tables.Currencies.Fields.B1UpExchangeCodes);
                                isoCurrency = b1UpExchangeCode;
                            }

                            if (string.IsNullOrEmpty(isoCurrency))
                            {
                                isoCurrency = currency;
                            }

                            bool success = SetCurrency(today, bob, currency, isoCurrency, config, directRate, orgLocalCurrency, handleCurrencyDeviations, proxy, fillEvenIfThere);

                            updatedCurrencies.Add(new KeyValuePair<string, bool>(currency, success));
                        }
                    }
                    finally
                    {
                        dr.Close();
                    }
                }
                catch (Exception ex)
                {
                    Errors++;
                    // The log keeps the full exception text, while the rethrown exception carries
                    // only the message and wraps the original as inner exception.
                    Log.WriteDefaultLogEntry(LRF.Translation.CouldNotSetCurrencyRates + ": " + ex, SBO.Logging.LogEntryType.Error);
                    throw new Exception(LRF.Translation.CouldNotSetCurrencyRates + ": " + ex.Message, ex);
                }
            }
            finally
            {
                // Clearing the cache in finally makes the next run query the provider again, even
                // after an exception, instead of reusing rates from an earlier day.
                _cachedRates = null;
            }
            return updatedCurrencies;
        }

        /// <summary>
        /// When WarnOfDeviations is non-zero and the target day has no rate (or fillEvenIfThere is
        /// set), the last rate stored within 31 days is checked against a band around today's
        /// online rate. A rate outside the band is passed to the callback, whose answer decides
        /// whether anything is written. The method returns false only when that callback declines.
        /// </summary>
        private static bool SetCurrency(DateTime today, B1BOB bob, string sapCurrency, string isoCurrency, 
                                    Model.Config config, bool directRate, string orgLocalCurrency,  HandleCurrencyDeviations handleCurrencyDeviations, WebProxy proxy, bool fillEvenIfThere)
        {
            bool hasDeviation = false;
            if (config.SetInFuture != 0)
            {
                // SetInFuture shifts the target date forward, so a value of 2 on a Friday stores
                // rates dated Sunday; the back-fill loop below then counts back from that shifted
                // date.
                today = today.AddDays(config.SetInFuture);
            }

            double lastRate = 0;
            if (config.WarnOfDeviations != 0)
            {
                bool haveRateForDay = HaveRateForDay(bob, sapCurrency, today);
                if (haveRateForDay == false || fillEvenIfThere == true)
                {
                    lastRate = GetLastSetRate(bob, sapCurrency, today);

                    // A zero last rate means nothing was stored in the last 31 days, so there is
                    // nothing to compare and no deviation is raised.
                    if (lastRate != 0)
                    {
                        OnlineExchangeRatesChecker ratesForToday = GetOnlineRatesForToday(orgLocalCurrency, config, proxy);

                        if (ratesForToday.IsCurrencySupported(isoCurrency))
                        {
                            double warnRate = GetRateForToday(config, ratesForToday, isoCurrency, directRate);

                            // Example: WarnOfDeviations 10 and an online rate of 7.50 give a band
                            // of 6.75 to 8.25; a last rate of 8.40 lies outside it and counts as a
                            // deviation.
                            double rangeMin = warnRate - (warnRate * (Convert.ToDouble(config.WarnOfDeviations) / 100));
                            double rangeMax = warnRate + (warnRate * (Convert.ToDouble(config.WarnOfDeviations) / 100));

                            if ((lastRate > rangeMax || lastRate < rangeMin))
                            {
                                hasDeviation = true;
                            }
                        }
                    }
                }
            }

            bool allowSaveOnDeviation = true;
            if (hasDeviation)
            {
                OnlineExchangeRatesChecker ratesForToday = GetOnlineRatesForToday(orgLocalCurrency, config, proxy);

                if (ratesForToday.IsCurrencySupported(isoCurrency))
                {
                    double todaysRate = GetRateForToday(config, ratesForToday, isoCurrency, directRate);

                    Deviations++;
                    // The callback receives the freshly computed online rate and the previously
                    // stored rate; returning false skips all writes for this currency, including
                    // back-filled days.
                    allowSaveOnDeviation = handleCurrencyDeviations(sapCurrency, todaysRate, lastRate);
                }
            }

            if (allowSaveOnDeviation == true)
            {
                // Interval "M" writes every day of the target date's month, starting at day 1 and
                // stopping when AddDays rolls into the next month.
                if (config.Interval == "M")
                {
                    DateTime monthDateTime = new DateTime(today.Year, today.Month, 1);
                    int month = monthDateTime.Month;

                    for (; monthDateTime.Month == month; monthDateTime = monthDateTime.AddDays(1))
                    {
                        SetRateForDateTime(bob, monthDateTime, sapCurrency, orgLocalCurrency, config, isoCurrency, directRate, proxy, fillEvenIfThere);
                    }
                }
                else
                {
                    SetRateForDateTime(bob, today, sapCurrency, orgLocalCurrency, config, isoCurrency, directRate, proxy, fillEvenIfThere);
                }

                // Back-fill always passes false for fillEvenIfThere, so earlier days get a rate
                // only when they have none, and an existing rate is never overwritten. Today's
                // online rate is reused for each of them.
                for (int i = 0; i < config.FillMissingDays; i++)
                {
                    today = today.AddDays(-1);

                    SetRateForDateTime(bob, today, sapCurrency, orgLocalCurrency, config, isoCurrency, directRate, proxy, false);
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// The first call in a run looks up the local currency's ISO code and builds the provider
        /// client; later calls return the same instance whatever arguments they get.
        /// </summary>
        private static OnlineExchangeRatesChecker GetOnlineRatesForToday(string orgLocalCurrency, Model.Config config, WebProxy proxy)
        {
            if (_cachedRates == null)
            {
                string query = string.Format("SELECT ISOCurrCod, U_{0} FROM OCRN WHERE CurrCode = @CurrCode", Tables.Currencies.Fields.B1UpExchangeCodes);

                DataLayerCommand dlc = new DataLayerCommand(query);
                dlc.AddParameter("@CurrCode", orgLocalCurrency, 254);
                string isoCurrency;
                IDataLayerRecord dr = DataLayer.GetRecord(dlc);
                try
                {
                    if (dr.HasRow == false)
                    {
                        // The local currency must exist in OCRN; otherwise the exception ends the
                        // whole run through the caller's catch.
                        throw new Exception(string.Format("Currency {0} was not found in OCRN", orgLocalCurrency));
                    }

                    isoCurrency = dr.GetValueAsString("ISOCurrCod");
                    if (string.IsNullOrEmpty(isoCurrency))
                    {
                        isoCurrency = dr.GetValueAsString("U_" + Tables.Currencies.Fields.B1UpExchangeCodes);
                    }
                    else
                    {
                        if (isoCurrency == "ILS")
                        {
                            // ILS from the ISO column is replaced by NIS before it is handed to
                            // the provider, but a code taken from the user field is used as
                            // stored.
                            isoCurrency = "NIS";
                        }
                    }
                }
                finally
                {
                    dr.Close();
                }

                if (string.IsNullOrEmpty(isoCurrency))
                {
                    isoCurrency = orgLocalCurrency;
                }

                _cachedRates = new OnlineExchangeRatesChecker(isoCurrency, config.RateProvider, proxy);
            }
            return _cachedRates;
        }

        /// <summary>
        /// The direct fee is added before the percentage fee, and both are applied before any
        /// inversion. Example: provider rate 0.134, percentage fee 2 gives 0.13668; with directRate
        /// false this becomes 1/0.13668 = 7.3164 after rounding to 4 decimals.
        /// </summary>
        private static double GetRateForToday(Model.Config config, OnlineExchangeRatesChecker ratesForToday, string isoCurrency, bool directRate)
        {
            double results = ratesForToday.GetRate(isoCurrency);

            if (config.DirectFee != 0)
            {
                results = results + config.DirectFee;
            }

            if (config.ProcentageFee != 0)
            {
                results = results * (1 + ((double)config.ProcentageFee / 100));
            }

            if (directRate == false)
            {
                results = 1 / results;
            }

            results = Math.Round(results, config.Decimals);

            return results;
        }

        /// <summary>
        /// Writes a rate only when the date has none or fillEvenIfThere is set. A currency the
        /// provider does not support, or a computed rate of 0, leaves the date untouched without an
        /// error.
        /// </summary>
        private static void SetRateForDateTime(B1BOB bob, DateTime dateTimeToSet, string currency, string orgLocalCurrency,
            Model.Config config, string isoCurrency, bool directRate, System.Net.WebProxy proxy, bool fillEvenIfThere)
        {
            double haveRate = 0;
            try
            {
                // A failing lookup is treated as "no rate" so that the date gets filled rather
                // than aborting the run.
                haveRate = bob.GetCurrencyRate(currency, dateTimeToSet);
            }
            catch
            { }

            if (haveRate == 0 || fillEvenIfThere == true)
            {
                OnlineExchangeRatesChecker ratesForToday = GetOnlineRatesForToday(orgLocalCurrency, config, proxy);
                if (ratesForToday.IsCurrencySupported(isoCurrency))
                {
                    double rateToAdd = GetRateForToday(config, ratesForToday, isoCurrency, directRate);
                    if (rateToAdd != 0)
                    {
                        bob.SetCurrencyRate(currency, dateTimeToSet, rateToAdd, true);
                    }
                }
            }
        }

        /// <summary>
        /// Starts at dateToCheckFrom itself and walks back one day at a time, trying 31 dates at
        /// most. It returns the first non-zero rate, or 0 when none is found; lookup exceptions
        /// count as a missing rate.
        /// </summary>
        private static double GetLastSetRate(B1BOB bob, string currency, DateTime dateToCheckFrom)
        {
            double results = 0;
            bool done = false;
            int iteration = 0;

            while (done == false && iteration < 31)    //Do not search more than a month back.
            {
                double rate = 0;
                try
                {
                    rate = bob.GetCurrencyRate(currency, dateToCheckFrom);
                }
                catch
                { }

                if (rate != 0)
                {
                    results = rate;
                    done = true;
                }
                else
                {
                    dateToCheckFrom = dateToCheckFrom.AddDays(-1);
                    iteration++;
                }
            }

            return results;
        }

        private static bool HaveRateForDay(B1BOB bob, string currency, DateTime dateToCheck)
        {
            double haveRate = 0;
            try
            {
                haveRate = bob.GetCurrencyRate(currency, dateToCheck);
            }
            catch
            { }

            // An exception from the lookup also yields false, so the day is treated as still
            // needing a rate.
            return haveRate != 0;
        }

        /// <summary>
        /// Shared by every method above and valid only while SetCurrencyRates runs; it is reset to
        /// null in that method's finally block.
        /// </summary>
        private static OnlineExchangeRatesChecker _cachedRates;

        /// <summary>
        /// Returning true lets the rate be saved despite the deviation; rateForToday is the online
        /// rate after fees, inversion and rounding.
        /// </summary>
        public delegate bool HandleCurrencyDeviations(string sapCurrency, double rateForToday, double lastRate);
    }
}
