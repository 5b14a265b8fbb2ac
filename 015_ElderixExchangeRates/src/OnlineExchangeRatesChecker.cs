/*
 * Downloads one day's exchange rates from a selected feed and answers conversions between any two
 * currencies in it. The constructor picks one fetch routine by provider. That routine fills the
 * shared dictionary with one value per currency code, all measured against a single common base,
 * normally units of the currency per euro. Every fetch goes through DownloadData, or through the
 * UTF-8 reader for one provider, and both route addresses through FeedAddress. After construction
 * the dictionary is only read: IsCurrencySupported tests membership, and GetRate divides the local
 * currency's value by the wanted one's.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;

namespace Elderix.ExchangeRates
{
    public class OnlineExchangeRatesChecker
    {
        /// <summary>
        /// Maps a currency code to a value measured against one base shared by all entries. Only
        /// ratios between entries are ever used, so any common scaling cancels out. It is filled
        /// only during construction, by exactly one fetch routine.
        /// </summary>
        private readonly Dictionary<string, double> _rates;

        /// <summary>
        /// Code of the currency that results are expressed in. It is always upper-cased before
        /// lookup, so its case does not matter.
        /// </summary>
        private readonly string _localCurrency;
        /// <summary>
        /// Optional proxy applied to every WebClient. Null leaves each client's own proxy setting
        /// unchanged.
        /// </summary>
        private readonly WebProxy _proxy;

        /// <summary>
        /// All network work happens here, synchronously. Construction blocks until the feed is
        /// downloaded and parsed, and any download or parse failure surfaces from the constructor
        /// as an ExchangeRateException.
        /// </summary>
        public OnlineExchangeRatesChecker(
            string localCurrency,
            ExchangeRatesProvider exchangeRatesProvider,

            WebProxy proxy)
        {
            _localCurrency = localCurrency;
            _proxy = proxy;

            _rates = new Dictionary<string, double>();

            // Exactly one fetch routine runs. Each first adds its own home currency with value 1
            // and then adds the feed's entries.
            switch (exchangeRatesProvider)
            {
                case ExchangeRatesProvider.NationalBankDk:
                    GetNationalBankDkData();
                    break;
                case ExchangeRatesProvider.EuropeanCentralBank:
                    GetEuropeanCentralBankData();
                    break;
                case ExchangeRatesProvider.BankOfIsrael:
                    GetBankOfIsraelData();
                    break;
                case ExchangeRatesProvider.WestPacNz:
                    GetWestPacNzData();
                    break;
                case ExchangeRatesProvider.BankOfCanada:
                    GetBankOfCanadaData();
                    break;
                case ExchangeRatesProvider.CzechNationalBank:
                    GeatBankOfCzechData();
                    break;
                case ExchangeRatesProvider.Nordea:
                    NordeaData();
                    break;
                case ExchangeRatesProvider.ReserveBankOfAustralia:
                    GetAustraliasCentralBank();
                    break;
                case ExchangeRatesProvider.FederalTaxadministrationSwitzerland:
                    GetSwitzerland();
                    break;
                // Reached only for integer values cast to the enum that match no named member.
                default:
                    throw new ExchangeRateException("Unknown Exchange Rate Provider");

            }

            // Checked after the fetch, so a feed lacking the local currency fails at construction
            // rather than at the first GetRate call. A null local currency throws
            // NullReferenceException here.
            if (!_rates.ContainsKey(_localCurrency.ToUpperInvariant()))
            {
                throw new ExchangeRateException("Provided local currency '" + _localCurrency +
                                                "' is not supported in this module");
            }
        }

        /// <summary>
        /// Builds CHF-based values from an XML feed where each devise element gives a price (kurs)
        /// for a stated number of units (waehrung). It then rescales every entry to units per euro.
        /// </summary>
        private void GetSwitzerland()
        {
            // The home currency is seeded first, so a feed entry with the same code makes the
            // later Add throw, which the catch wraps.
            _rates.Add("CHF", 1);

            try
            {
                var data = DownloadData("http://www.afd.admin.ch/publicdb/newdb/mwst_kurse/estv/mittelkurse_xml.php");
                List<string> currencies = new List<string>() { "CHF" };
                // Stays 1 if no EUR entry is found. The values then remain relative to CHF, which
                // still gives correct ratios in GetRate because every entry shares that base.
                double eurToDkkValue = 1;
                // An empty download leaves only CHF in the dictionary, so the constructor's
                // local-currency check fails for any other currency.
                if (data != string.Empty)
                {
                    var xmlDoc = new XmlDocument();
                    // With no resolver, external entities and DTDs referenced by the feed are not
                    // fetched.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(data);
                    var listOfCubes = xmlDoc.GetElementsByTagName("devise");

                    foreach (XmlNode cube in listOfCubes)
                    {
                        // A devise element without a code attribute throws NullReferenceException
                        // here, which aborts the whole fetch through the catch.
                        string currencyValue = cube.Attributes["code"].Value.ToUpperInvariant();
                        string rateValue = string.Empty;
                        string quantityValue = string.Empty;
                        // If several kurs or waehrung children exist, the last one read wins.
                        foreach (XmlNode childNode in cube.ChildNodes)
                        {
                            if (childNode.Name == "kurs")
                            {
                                rateValue = childNode.InnerText;
                            }
                            else if (childNode.Name == "waehrung")
                            {
                                quantityValue = childNode.InnerText;
                            }
                        }

                        // Entries with no kurs child are skipped.
                        if (!string.IsNullOrEmpty(currencyValue) && !string.IsNullOrEmpty(rateValue))
                        {
                            // waehrung holds the unit count followed by the code, e.g. '100 JPY';
                            // removing the code and trimming leaves '100'. An empty or non-numeric
                            // remainder makes Convert.ToInt32 throw. A count of zero makes the
                            // division below yield infinity.
                            var quantity = Convert.ToInt32(quantityValue.Replace(currencyValue, string.Empty).Trim());

                            // Price of one unit: kurs 0.8 for 100 units gives 0.008 CHF.
                            var rate = Convert.ToDouble(rateValue, CultureInfo.InvariantCulture) / quantity;
                            if (currencyValue.ToUpperInvariant() == "EUR")
                            {
                                eurToDkkValue = rate;
                            }
                            // currencyValue is already upper-case, so this key matches the
                            // upper-cased lookups in GetRate. A repeated code makes Add throw.
                            _rates.Add(currencyValue, rate);
                            currencies.Add(currencyValue);
                        }
                    }

                    foreach (string currency in currencies)
                    {
                        // Converts a CHF price per unit into units per euro. With EUR at 0.95 CHF
                        // and USD at 0.88 CHF, USD becomes 0.95 / 0.88 ≈ 1.0795, CHF becomes 0.95,
                        // and EUR becomes exactly 1.
                        _rates[currency] = eurToDkkValue / _rates[currency];
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, including ExchangeRateExceptions raised inside the try, is
                // rewrapped. The original message goes into the text and the original exception
                // becomes the inner exception.
                throw (new ExchangeRateException(
                    "Unexpected error during retrival of Exchange rates (" + ex.Message + ")",
                    ex));
            }
        }
        /// <summary>
        /// Reads a fixed-width text feed whose buy rates are stored directly as units per euro. EUR
        /// is seeded at 1 and there is no rescaling pass.
        /// </summary>
        private void NordeaData()
        {
            _rates.Add("EUR", 1);

            try
            {
                var data = DownloadData("http://service.nordea.com/nordea-openpages/fi/lists/currency/elelctronicExchangeFI.dat");
                List<string> currencies = new List<string>() { "EUR" };

                if (data != string.Empty)
                {
                    // Split on line feed only, so a carriage return, if present, stays at the end
                    // of each line, past the columns read.
                    var lines = data.Split('\n');

                    // Skips the first two entries of the split and the last two. With a trailing
                    // newline the final entry is the empty string after it.
                    for (int i = 2; i < lines.Length - 2; i++)
                    {
                        var line = lines[i];

                        // Every line in range must be at least 108 characters long. A shorter one
                        // makes Substring throw ArgumentOutOfRangeException and fails the whole
                        // fetch.
                        var typecode = line.Substring(0, 4);
                        var currencydate = line.Substring(4, 3);
                        var extaddition = line.Substring(7, 8);
                        var version = line.Substring(15, 6);

                        var unit = line.Substring(21, 4);
                        var currencyCode = line.Substring(25, 3);
                        var country = line.Substring(28, 3); // not used - data available if needed.
                        var buyrate = line.Substring(31, 13);
                        var midrtae = line.Substring(44, 13); // not used - data available if needed.
                        var sellrate = line.Substring(57, 13);
                        var discountbuyrate = line.Substring(70, 13); // not used - data available if needed.
                        var discountSellrate = line.Substring(83, 13); // not used - data available if needed.
                        var averageUsperate = line.Substring(96, 1); // not used - data available if needed.
                        var rateType = line.Substring(97, 1);
                        var specialstatus = line.Substring(98, 1); // not used - data available if needed.
                        var resevere = line.Substring(99, 8); // not used - data available if needed.
                        var status = line.Substring(107, 1);

                        // Only rows quoted per single unit ('0001') with status 'K' are taken; all
                        // other rows are ignored.
                        if (unit == "0001" && status == "K")
                        {
                            // The 13-digit buy rate has an implied decimal point after six digits:
                            // '0000011234500' becomes '000001.1234500', i.e. 1.12345.
                            var pre = buyrate.Substring(0, 6);
                            var post = buyrate.Substring(6, 7);
                            var val = Convert.ToDouble(string.Format("{0}.{1}", pre, post), CultureInfo.InvariantCulture);

                            // Keeps the first row for a code. The check uses the code as read,
                            // while the stored key is its upper-case form.
                            if (!_rates.ContainsKey(currencyCode))
                            {
                                _rates.Add(currencyCode.ToUpperInvariant(), val);
                                currencies.Add(currencyCode.ToUpperInvariant());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw (new ExchangeRateException(
                    "Unexpected error during retrival of Exchange rates (" + ex.Message + ")",
                    ex));
            }
        }
        /// <summary>
        /// Builds CZK-based values from a pipe-separated text feed, then rescales them to units per
        /// euro in the same way as the other price-quoted feeds.
        /// </summary>
        private void GeatBankOfCzechData()
        {
            _rates.Add("CZK", 1);

            try
            {
                var data = DownloadData("http://www.cnb.cz/cs/financni_trhy/devizovy_trh/kurzy_devizoveho_trhu/denni_kurz.txt");

                List<string> currencies = new List<string>() { "CZK" };
                double czkToCzkValue = 1;
                if (data != string.Empty)
                {
                    // Parses numbers with a comma decimal separator and no group separator, so
                    // '25,340' reads as 25.34.
                    var nfi = new NumberFormatInfo() { NumberDecimalSeparator = ",", NumberGroupSeparator = string.Empty, NumberDecimalDigits = 3 };

                    var datarows = data.Split('\n');
                    // Guards only against fewer than two lines. A two-line feed passes and simply
                    // yields no rows.
                    if (datarows.Length < 2)
                    {
                        throw new Exception(string.Format("Invalid format expected more than two lines in the file but got {0}", datarows.Length));
                    }

                    // Rows 0 and 1 are skipped. Any row that does not split into exactly five
                    // fields, such as a trailing empty line, is ignored.
                    for (int i = 2; i < datarows.Length; i++)
                    {
                        var rowdata = datarows[i].Split('|');
                        if (rowdata.Length == 5)
                        {
                            var code = rowdata[3];
                            // Field 2 is the unit count, field 3 the code and field 4 the CZK
                            // price for that many units. Quantity 100 with price '15,500' gives
                            // 0.155 CZK per unit.
                            var quantity = Convert.ToInt32(rowdata[2], CultureInfo.InvariantCulture);
                            var rate = double.Parse(rowdata[4], nfi) / quantity;

                            // Keeps the first row for a code.
                            if (!_rates.ContainsKey(code))
                            {
                                if (code.ToUpperInvariant() == "EUR")
                                {
                                    czkToCzkValue = rate;
                                }

                                _rates.Add(code.ToUpperInvariant(), rate);

                                currencies.Add(code.ToUpperInvariant());
                            }
                        }
                    }

                    foreach (string currency in currencies)
                    {
                        // Converts to units per euro. With EUR at 25 CZK and USD at 23 CZK, USD
                        // becomes 25 / 23 ≈ 1.087 and CZK becomes 25.
                        _rates[currency] = czkToCzkValue / _rates[currency];
                    }
                }
            }
            catch (Exception ex)
            {
                throw (new ExchangeRateException(
                    "Unexpected error during retrival of Exchange rates (" + ex.Message + ")",
                    ex));
            }
        }
        /// <summary>
        /// Builds DKK-based values from an XML feed whose currency elements carry code and rate
        /// attributes. Each rate is treated as a DKK price for 100 units, and the values are then
        /// rescaled to units per euro.
        /// </summary>
        private void GetNationalBankDkData()
        {
            _rates.Add("DKK", 1);

            try
            {
                var data = DownloadData("http://www.nationalbanken.dk/dndk/valuta.nsf/valuta.xml");

                //In Denmark we are using "komma" as decimal separator..

                XmlDataDocument xmlDoc = new XmlDataDocument();
                xmlDoc.XmlResolver = null;
                // There is no empty-response check here. An empty download makes LoadXml throw
                // XmlException, which the catch wraps.
                xmlDoc.LoadXml(data);
                XmlNodeList dataList = xmlDoc.GetElementsByTagName("currency");

                double eurToDkkValue = 1;

                List<string> currencies = new List<string>() { "DKK" };

                for (int i = 0; i < dataList.Count; i++)
                {
                    XmlNode dataItem = dataList[i];

                    if (dataItem.Attributes != null)
                    {
                        // A currency element lacking either attribute throws
                        // NullReferenceException and aborts the fetch.
                        string currency = dataItem.Attributes["code"].Value;
                        string rate = dataItem.Attributes["rate"].Value;


                        // Converts Danish number formatting to invariant form in three steps:
                        // protect the comma, drop the dot group separators, then turn the comma
                        // into a dot. For example, '1.234,56' becomes '1234.56'.
                        rate = rate.Replace(",", "X");
                        rate = rate.Replace(".", string.Empty);
                        rate = rate.Replace("X", ".");

                        // Entries whose rate is empty or a lone '-' are skipped.
                        if (currency != string.Empty && rate != string.Empty && rate != "-")
                        {
                            // Divided by 100 to get DKK per unit, so '745.50' gives 7.455.
                            var value = Convert.ToDouble(rate, CultureInfo.InvariantCulture) / 100;
                            if (currency.ToUpperInvariant() == "EUR")
                            {
                                eurToDkkValue = value;
                            }

                            // Unlike most fetches there is no duplicate check here. A repeated
                            // code, or a DKK entry in the feed, makes Add throw and fails the
                            // fetch.
                            _rates.Add(currency, value);

                            currencies.Add(currency);
                        }
                    }
                }

                foreach (string currency in currencies)
                {
                    // Converts to units per euro. With EUR at 7.455 DKK and USD at 6.80 DKK, USD
                    // becomes 7.455 / 6.80 ≈ 1.096 and DKK becomes 7.455.
                    _rates[currency] = eurToDkkValue / _rates[currency];
                }
            }
            catch (Exception ex)
            {
                throw (new ExchangeRateException(
                    "Unexpected error during retrival of Exchange rates (" + ex.Message + ")",
                    ex));
            }
        }

        /// <summary>
        /// Reads rates that are already units per euro. Values are stored as given, with EUR at 1
        /// and no rescaling pass.
        /// </summary>
        private void GetEuropeanCentralBankData()
        {
            _rates.Add("EUR", 1);


            try
            {
                var data = DownloadData("http://www.ecb.int/stats/eurofxref/eurofxref-daily.xml");

                if (data != string.Empty)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(data);

                    var root = xmlDoc.DocumentElement;
                    if (root != null)
                    {

                        // Only direct children of the root named 'Cube' are examined, and of each
                        // only its first child, whose own children carry the currency and rate
                        // attributes.
                        for (int i = 0; i < root.ChildNodes.Count; i++)
                        {
                            var node = root.ChildNodes[i];

                            if (node.Name == "Cube")
                            {
                                if (node.HasChildNodes == false)
                                {
                                    throw (new ExchangeRateException(
                                        "Unexpected structure of downloaded content (Expected ChilNodes of Root Cube Node)"));
                                }

                                // Only the first grouping's rates are read; any later sibling
                                // groupings are ignored.
                                var node2 = node.ChildNodes[0];

                                if (node2.HasChildNodes == false)
                                {
                                    throw (new ExchangeRateException(
                                        "Unexpected structure of downloaded content (Expected ChilNodes of Time Cube Node)"));
                                }

                                try
                                {
                                    for (int j = 0; j < node2.ChildNodes.Count; j++)
                                    {
                                        XmlNode node3 = node2.ChildNodes[j];


                                        // Non-element children such as comments have null
                                        // Attributes and are skipped. An element missing either
                                        // attribute throws.
                                        if (node3.Attributes != null)
                                        {
                                            string currency = node3.Attributes["currency"].Value;
                                            double rate = Convert.ToDouble(node3.Attributes["rate"].Value,
                                                CultureInfo.InvariantCulture.NumberFormat);

                                            // we dont allow duplicates;
                                            if (!_rates.ContainsKey(currency))
                                            {
                                                // The check uses the code as read, while the stored
                                                // key is upper-cased. A repeated code keeps its
                                                // first rate.
                                                _rates.Add(currency.ToUpperInvariant(), rate);
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Wrapped once here and again by the outer catch, so the final
                                    // message nests both texts.
                                    throw (new ExchangeRateException("Unexpected error setting rates", ex));
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Thrown inside the try, so the outer catch rewraps it as well.
                    throw (new ExchangeRateException(
                        "Error downloading XML Content from http://www.ecb.int/stats/eurofxref/eurofxref-daily.xml"));
                }
            }
            catch (Exception ex)
            {
                throw (new ExchangeRateException(
                    "Unexpected error during retrival of Exchange rates (" + ex.Message + ")",
                    ex));
            }
        }

        /// <summary>
        /// Builds NIS-based values from an XML feed where each CURRENCY element has UNIT,
        /// CURRENCYCODE and RATE children, then rescales to units per euro. The home currency is
        /// keyed 'NIS', so that is the code callers must pass for it.
        /// </summary>
        private void GetBankOfIsraelData()
        {
            _rates.Add("NIS", 1);


            try
            {
                // Read through a UTF-8 reader instead of DownloadData, with no empty-response
                // check. Empty content makes Load throw, and the catch wraps it.
                var reader = GetStreamForTheBankOfIsrael("http://www.bankisrael.gov.il/currency.xml");

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(reader);

                XmlNodeList dataList = xmlDoc.GetElementsByTagName("CURRENCY");

                double shekalToShekalValue = 1;
                List<string> currencies = new List<string>() { "NIS" };

                for (int i = 0; i < dataList.Count; i++)
                {
                    XmlNode dataItem = dataList[i];

                    string currencyCode = string.Empty;
                    // Defaults to 1 when UNIT is missing. A UNIT of 0 turns the division below
                    // into infinity.
                    double quantity = 1;
                    double rate = 0;

                    for (int j = 0; j < dataItem.ChildNodes.Count; j++)
                    {
                        switch (dataItem.ChildNodes[j].Name)
                        {
                            case "UNIT":
                                quantity = Convert.ToDouble(dataItem.ChildNodes[j].InnerText,
                                    CultureInfo.InvariantCulture.NumberFormat);
                                break;
                            case "CURRENCYCODE":
                                currencyCode = dataItem.ChildNodes[j].InnerText;
                                break;
                            case "RATE":
                                rate = Convert.ToDouble(dataItem.ChildNodes[j].InnerText,
                                    CultureInfo.InvariantCulture.NumberFormat);
                                break;
                        }
                    }

                    // Entries missing a code or a nonzero rate are skipped.
                    if (currencyCode != string.Empty && rate != 0)
                    {
                        // Price per single unit: RATE 2.5 for UNIT 10 gives 0.25 NIS.
                        rate = rate / quantity;

                        if (!_rates.ContainsKey(currencyCode))
                        {
                            if (currencyCode.ToUpperInvariant() == "EUR")
                            {
                                shekalToShekalValue = rate;
                            }
                            _rates.Add(currencyCode, rate);

                            currencies.Add(currencyCode);
                        }
                    }
                }

                foreach (string currency in currencies)
                {
                    // Converts to units per euro. With EUR at 4.0 NIS and USD at 3.6 NIS, USD
                    // becomes 4.0 / 3.6 ≈ 1.111 and NIS becomes 4.0.
                    _rates[currency] = shekalToShekalValue / _rates[currency];
                }
            }
            catch (Exception ex)
            {
                throw (new ExchangeRateException(
                    "Unexpected error during retrival of Exchange rates (" + ex.Message + ")",
                    ex));
            }
        }

        /// <summary>
        /// Builds NZD-based values from an XML feed of country elements. Each indicative rate is
        /// divided by, not inverted against, the EUR entry, so each value is treated as units of
        /// that currency per one NZD.
        /// </summary>
        private void GetWestPacNzData()
        {
            _rates.Add("NZD", 1);

            try
            {
                var data = DownloadData("http://www.westpac.co.nz/olcontent/olcontent.nsf/fx.xml");

                if (data != string.Empty)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(data);
                    XmlNodeList dataList = xmlDoc.GetElementsByTagName("country");

                    double nzdToNzdValue = 1;

                    List<string> currencies = new List<string>() { "NZD" };

                    for (int i = 0; i < dataList.Count; i++)
                    {
                        XmlNode dataItem = dataList[i];

                        if (dataItem.Attributes != null)
                        {
                            // A country element without a code attribute throws and aborts the
                            // fetch.
                            string currencyCode = dataItem.Attributes["code"].Value;

                            double rate = 0;

                            for (int j = 0; j < dataItem.ChildNodes.Count; j++)
                            {
                                switch (dataItem.ChildNodes[j].Name)
                                {
                                    case "rate":
                                        // Only rate children whose type attribute is 'indicative'
                                        // are used, and the last such child wins. A rate child
                                        // without a type attribute throws NullReferenceException.
                                        if (dataItem.ChildNodes[j].Attributes["type"].Value == "indicative")
                                        {
                                            rate = Convert.ToDouble(dataItem.ChildNodes[j].InnerText,
                                                CultureInfo.InvariantCulture.NumberFormat);
                                        }
                                        break;
                                }
                            }

                            // A repeated code keeps its first entry. Entries with no indicative
                            // rate stay at 0 and are skipped.
                            if (currencyCode != string.Empty && rate != 0 && !_rates.ContainsKey(currencyCode))
                            {
                                if (currencyCode.ToUpperInvariant() == "EUR")
                                {
                                    nzdToNzdValue = rate;
                                }

                                _rates.Add(currencyCode, rate);

                                currencies.Add(currencyCode);
                            }
                        }
                    }

                    foreach (string currency in currencies)
                    {
                        // Rescales from per-NZD to per-euro. With EUR at 0.55 and USD at 0.60 per
                        // NZD, USD becomes 0.60 / 0.55 ≈ 1.091 and NZD becomes 1 / 0.55 ≈ 1.818.
                        var dkkRate = _rates[currency] / nzdToNzdValue;

                        _rates[currency] = dkkRate;
                    }
                }
                else
                {
                    throw (new ExchangeRateException(
                        "Error downloading XML Content from http://www.westpac.co.nz/olcontent/olcontent.nsf/fx.xml"));
                }
            }
            catch (Exception ex)
            {
                throw (new ExchangeRateException(
                    "Unexpected error during retrival of Exchange rates (" + ex.Message + ")",
                    ex));
            }
        }

        /// <summary>
        /// Builds AUD-based values from an RSS feed, dividing by the EUR entry as the NZD fetch
        /// does. Element names are compared including their prefix, so the feed must use the 'cb'
        /// prefix literally.
        /// </summary>
        private void GetAustraliasCentralBank()
        {
            _rates.Add("AUD", 1);
            try
            {
                var data = DownloadData("http://www.rba.gov.au/rss/rss-cb-exchange-rates.xml");

                // There is no else branch for an empty download. Only AUD is left, so any other
                // local currency fails the constructor's check.
                if (data != string.Empty)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(data);
                    XmlNodeList dataList = xmlDoc.GetElementsByTagName("item");

                    double audToAudValue = 1;

                    List<string> currencies = new List<string>() { "AUD" };

                    // Each item is read for a cb:statistics / cb:exchangeRate block holding the
                    // quoted value and the target currency.
                    foreach (XmlNode dataItem in dataList)
                    {
                        string currencyCode = string.Empty;
                        double rate = 0;

                        foreach (XmlNode item in dataItem.ChildNodes)
                        {
                            if (item.Name == "cb:statistics")
                            {
                                foreach (XmlNode statisticsNode in item.ChildNodes)
                                {
                                    if (statisticsNode.Name == "cb:exchangeRate")
                                    {
                                        foreach (XmlNode exchangeRateChild in statisticsNode.ChildNodes)
                                        {
                                            // cb:value is taken from inside cb:observation; if
                                            // several are present, the last one wins.
                                            if (exchangeRateChild.Name == "cb:observation")
                                            {
                                                foreach (XmlNode observationNode in exchangeRateChild.ChildNodes)
                                                {
                                                    if (observationNode.Name == "cb:value")
                                                    {
                                                        rate = Convert.ToDouble(
                                                            observationNode.InnerText,
                                                            CultureInfo.InvariantCulture.NumberFormat);
                                                    }
                                                }
                                            }
                                            else if (exchangeRateChild.Name == "cb:targetCurrency")
                                            {
                                                currencyCode = exchangeRateChild.InnerText;
                                                // Scanning of the exchange-rate children stops at
                                                // the target currency. An observation placed after
                                                // it is never read, and the item is then skipped
                                                // because its rate is still 0.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (currencyCode != string.Empty
                            && rate != 0
                            && !_rates.ContainsKey(currencyCode))
                        {
                            if (currencyCode.ToUpperInvariant() == "EUR")
                            {
                                audToAudValue = rate;
                            }

                            _rates.Add(currencyCode, rate);

                            currencies.Add(currencyCode);
                        }
                    }

                    foreach (string currency in currencies)
                    {
                        // Rescales from per-AUD to per-euro. With EUR at 0.61 and USD at 0.66 per
                        // AUD, USD becomes 0.66 / 0.61 ≈ 1.082 and AUD becomes 1 / 0.61 ≈ 1.639.
                        var dkkRate = _rates[currency] / audToAudValue;

                        _rates[currency] = dkkRate;
                    }
                }
            }
            catch (Exception ex)
            {
                throw (new ExchangeRateException(
                    "Unexpected error during retrival of Exchange rates (" + ex.Message + ")",
                    ex));
            }
        }

        /// <summary>
        /// Works like the AUD fetch, except that cb:value sits directly under cb:exchangeRate and
        /// every child is scanned, so the order of the value and the target currency does not
        /// matter.
        /// </summary>
        private void GetBankOfCanadaData()
        {
            _rates.Add("CAD", 1);

            try
            {
                var data = DownloadData("http://www.bankofcanada.ca/rss/fx/close/fx-close.xml");

                if (data != string.Empty)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(data);
                    XmlNodeList dataList = xmlDoc.GetElementsByTagName("item");

                    double cadToCadValue = 1;

                    List<string> currencies = new List<string>() { "CAD" };

                    foreach (XmlNode dataItem in dataList)
                    {
                        string currencyCode = string.Empty;
                        double rate = 0;

                        foreach (XmlNode item in dataItem.ChildNodes)
                        {
                            switch (item.Name)
                            {
                                case "cb:statistics":
                                    foreach (XmlNode statisticsNode in item.ChildNodes)
                                    {
                                        switch (statisticsNode.Name)
                                        {
                                            case "cb:exchangeRate":
                                                foreach (XmlNode exchangeRateChild in statisticsNode.ChildNodes)
                                                {
                                                    switch (exchangeRateChild.Name)
                                                    {
                                                        case "cb:targetCurrency":
                                                            currencyCode = exchangeRateChild.InnerText;
                                                            break;
                                                        case "cb:value":
                                                            rate = Convert.ToDouble(
                                                                exchangeRateChild.InnerText,
                                                                CultureInfo.InvariantCulture.NumberFormat);
                                                            break;
                                                    }
                                                }
                                                break;
                                        }
                                    }

                                    break;
                            }
                        }

                        if (currencyCode != string.Empty
                            && rate != 0
                            && !_rates.ContainsKey(currencyCode))
                        {
                            if (currencyCode.ToUpperInvariant() == "EUR")
                            {
                                cadToCadValue = rate;
                            }

                            _rates.Add(currencyCode, rate);

                            currencies.Add(currencyCode);
                        }
                    }

                    foreach (string currency in currencies)
                    {
                        // Rescales from per-CAD to per-euro. With EUR at 0.68 and USD at 0.74 per
                        // CAD, USD becomes 0.74 / 0.68 ≈ 1.088 and CAD becomes 1 / 0.68 ≈ 1.471.
                        var cadRate = _rates[currency] / cadToCadValue;

                        _rates[currency] = cadRate;
                    }
                }
                else
                {
                    // Thrown inside the try, so the outer catch rewraps it.
                    throw (new ExchangeRateException(
                        "Error downloading XML Content from http://www.bankofcanada.ca/rss/fx/close/fx-close.xml"));
                }
            }
            catch (Exception ex)
            {
                throw (new ExchangeRateException(
                    "Unexpected error during retrival of Exchange rates (" + ex.Message + ")",
                    ex));
            }
        }
        /// <summary>
        /// The query is upper-cased, so it matches keys only in their upper-case form. A null code
        /// throws NullReferenceException.
        /// </summary>
        public bool IsCurrencySupported(string currency)
        {
            return _rates.ContainsKey(currency.ToUpperInvariant());
        }

        /// <summary>
        /// The value -1 tells the overload below to skip rounding.
        /// </summary>
        public double GetRate(string currency)
        {
            return GetRate(currency, -1);
        }

        /// <summary>
        /// Returns how many units of the local currency equal one unit of the wanted currency, as
        /// the ratio of their stored values. For example, local DKK stored as 7.455 and wanted USD
        /// stored as 1.096, both per euro, give 7.455 / 1.096 ≈ 6.80. Asking for the local currency
        /// itself gives 1.
        /// </summary>
        public double GetRate(string currency, int decimals)
        {
            if (!_rates.ContainsKey(_localCurrency.ToUpperInvariant()))
            {
                throw new ExchangeRateException("Local currency '" + _localCurrency + "' is not supported");
            }

            if (!_rates.ContainsKey(currency.ToUpperInvariant()))
            {
                throw new ExchangeRateException("Wanted currency '" + currency + "' is not supported");
            }

            var localCurrencyRate = _rates[_localCurrency.ToUpperInvariant()];
            var wantedCurrencyRate = _rates[currency.ToUpperInvariant()];

            if (decimals != -1)
            {
                // Math.Round rounds midpoints to even by default. It throws
                // ArgumentOutOfRangeException for decimals outside 0 to 15, so any negative value
                // other than -1 throws here.
                return Math.Round((localCurrencyRate / wantedCurrencyRate), decimals);
            }

            return (localCurrencyRate / wantedCurrencyRate);
        }

        /// <summary>
        /// Fetches the raw bytes and turns each byte into the char with the same code. Plain ASCII
        /// comes through unchanged, but multi-byte UTF-8 sequences become several separate
        /// characters.
        /// </summary>
        private string DownloadData(string url)
        {

            var client = new WebClient();
            if (_proxy != null)
            {
                client.Proxy = _proxy;
            }

            // Network and HTTP errors throw WebException, which the calling fetch routine wraps
            // into an ExchangeRateException.
            byte[] raw = client.DownloadData(FeedAddress(url));

            client.Dispose();

            string webData = string.Empty;

            // An empty body returns string.Empty, which most callers test before parsing.
            if (raw.Length > 0)
            {
                webData =
                    raw.Aggregate(webData,
                        (current, t) => current + Convert.ToChar(t));
            }

            return webData;
        }

        /// <summary>
        /// The setting EXCHANGE_RATES_FEED_URL (environment variable), when set, replaces the scheme and
        /// host of every feed address, e.g. http://127.0.0.1:8080 reads the feeds from a server on this machine.
        /// </summary>
        private static string FeedAddress(string url)
        {
            // Read on every call, so a change to the variable applies to the next download. The
            // original scheme, host and port are replaced while path and query are kept. A
            // trailing slash is trimmed because PathAndQuery starts with one.
            var feedUrl = Environment.GetEnvironmentVariable("EXCHANGE_RATES_FEED_URL");
            return string.IsNullOrEmpty(feedUrl) ? url : feedUrl.TrimEnd('/') + new Uri(url).PathAndQuery;
        }

        /// <summary>
        /// Unlike DownloadData, this decodes as UTF-8, and StreamReader still honours a byte order
        /// mark if one is present.
        /// </summary>
        private TextReader GetStreamForTheBankOfIsrael(string url)
        {

            var client = new WebClient();
            if (_proxy != null)
            {
                client.Proxy = _proxy;
            }

            byte[] raw = client.DownloadData(FeedAddress(url));


            StreamReader reader = new StreamReader(new MemoryStream(raw), Encoding.UTF8);

            client.Dispose();

            // The whole body is already in memory, so disposing the client before returning does
            // not affect the reader.
            return reader;
        }
    }
}
