/*
 * Downloads one day's exchange-rate feed from a provider chosen once in the constructor, then
 * answers conversion rates between a local currency and other currencies. Each provider method
 * parses its own format into the shared _rates dictionary, keyed by currency code. Five of the
 * seven providers then rescale every entry against the EUR entry so that EUR ends at 1. The
 * EUR-based XML feed and the fixed-width file keep their values as read, with EUR seeded at 1.
 * DownloadData does the HTTP fetch for all providers, every failure inside a provider method is
 * rethrown as ExchangeRateException, and GetRate divides the local currency's entry by the wanted
 * one's.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Xml;
using SBO.Enviroment;

namespace SBO.Businesslogic
{
    [Obsolete("Contact JDX if you see this (candidate for deletion))02-11-2011")]
    public class OnlineExchangeRates
    {
        /// <summary>
        /// Filled only during construction. Keys are currency codes, and after rescaling the values
        /// share EUR as a common base, so dividing any two entries gives a cross rate.
        /// </summary>
        readonly Dictionary<string, double> _rates;

        /// <summary>
        /// Kept as passed in; every lookup with it upper-cases it first.
        /// </summary>
        readonly string _localCurrency;

        /// <summary>
        /// Construction runs exactly one provider method synchronously, so it blocks on a network
        /// download. An unknown enum value throws before anything is fetched.
        /// </summary>
        public OnlineExchangeRates(string localCurrency, RateProvider rateProvider)
        {
            _localCurrency = localCurrency;
            // Must exist before the switch, because every provider method adds to it.
            _rates = new Dictionary<string, double>();

            switch (rateProvider)
            {
                case RateProvider.NationalBankDk:
                    GetNationalBankDkData();
                    break;
                case RateProvider.EuropeanCentralBank:
                    GetEuropeanCentralBankData();
                    break;
                case RateProvider.BankOfIsrael:
                    GetBankOfIsraelData();
                    break;
                case RateProvider.WestPacNz:
                    GetWestPacNzData();
                    break;
                case RateProvider.BankOfCanada:
                    GetBankOfCanadaData();
                    break;
                case RateProvider.CzechNationalBank:
                    GeatBankOfCzechData();
                    break;
                case RateProvider.Nordea:
                    NordeaData();
                    break;
                default:
                    throw new ExchangeRateException("Unknown Exchange Rate Provider");
            }

            // The check can only happen after loading, since the set of supported codes comes from
            // the feed. The lookup is upper-cased, so it only matches codes that were stored in
            // upper case.
            if (!_rates.ContainsKey(_localCurrency.ToUpperInvariant()))
            {
                throw new ExchangeRateException("Provided local currency '" + _localCurrency + "' is not supported in this module");
            }
        }

        /// <summary>
        /// Reads a fixed-width text file whose fields sit at fixed character offsets. EUR is seeded
        /// at 1, values are stored exactly as read, and there is no rescaling step afterwards.
        /// </summary>
        void NordeaData()
        {
            _rates.Add("EUR", 1.0);

            try
            {
                var data = DownloadData("http://service.nordea.com/nordea-openpages/fi/lists/currency/elelctronicExchangeFI.dat");

                var currencies = new List<string>() { "EUR" };
                // An empty download leaves only EUR in the table and raises no error.
                if (data != String.Empty)
                {
                    var lines = data.Split('\n');
                    // Skips the first two and the last two lines of the split text. Every
                    // remaining line must be at least 108 characters long, or Substring throws and
                    // the outer catch wraps the error.
                    for (var i = 2; i < lines.Length - 2; i++)
                    {
                        var line = lines[i];

                        // Mark 1: 0000-0003 Identifier NBFX
                        var mark1Str = line.Substring(0, 4);

                        // Mark 2: 0004-0006 FI
                        var mark2Str = line.Substring(4, 3);

                        // Mark 3: 0007-0014 Date format ddMMyyyy
                        var mark3Str = line.Substring(7, 8);

                        // Mark 4: 0015-0020 The time format HHmmss
                        var mark4Str = line.Substring(15, 6);

                        // Mark 5: 0021-0024 Service type NFG1
                        var mark5Str = line.Substring(21, 4);

                        // Mark 6: Source currency code (3)
                        var mark6Str = line.Substring(25, 3);

                        // Mark 7: Source Currency numeric code (3)
                        var mark7Str = line.Substring(28, 3);

                        // Mark 8: Exchange rate (13)
                        var mark8Str = line.Substring(31, 13);

                        // Mark 9: Rate for foreign bank notes (13)
                        var mark9Str = line.Substring(44, 13);

                        // Mark 10: Bank selling rate (13)
                        var mark10Str = line.Substring(57, 13);

                        // Mark 11: Mid Point rate (13)
                        var mark11Str = line.Substring(70, 13);

                        // Mark 12: Bank buying rate (13)
                        var mark12Str = line.Substring(83, 13);

                        // Mark 13: Cross rates flag (1)
                        var mark13Str = line.Substring(96, 1);

                        // Mark 14: Cross-rates flag (1)
                        var mark14Str = line.Substring(97, 1);

                        // Mark 15: Cross-rates flag (1)
                        var mark15Str = line.Substring(98, 1);

                        // Mark 16: Validity date of the rate (8)
                        var mark16Str = line.Substring(99, 8);

                        // Mark 17: The updating indicator (1)
                        var mark17Str = line.Substring(107, 1);

                        // Now we have the data, so take the interresting ones!
                        if (mark5Str == "0001" && mark17Str == "K")
                        {
                            // mark6Str is the currency to convert from
                            var wholeValue = mark8Str.Substring(0, 6);
                            // The 13-character rate field holds six integer digits followed by
                            // seven decimals. For example, 0000011234500 becomes the text
                            // 000001.1234500, which is parsed invariantly as 1.12345.
                            var decimalValue = mark8Str.Substring(6, 7);
                            var value = Convert.ToDouble(String.Format("{0}.{1}", wholeValue, decimalValue), CultureInfo.InvariantCulture);

                            // The first accepted record for a code wins; later records for the
                            // same code are skipped.
                            if (!_rates.ContainsKey(mark6Str))
                            {
                                _rates.Add(mark6Str.ToUpperInvariant(), value);
                                currencies.Add(mark6Str.ToUpperInvariant());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, including parse and index errors, surfaces as
                // ExchangeRateException, with the original exception kept as the inner one.
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }

        /// <summary>
        /// Parses a pipe-separated text table with CZK seeded at 1. Each rate is divided by its
        /// quantity column, and afterwards every entry is rescaled against EUR.
        /// </summary>
        void GeatBankOfCzechData()
        {
            _rates.Add("CZK", 1.0);

            try
            {
                var data = DownloadData("http://www.cnb.cz/cs/financni_trhy/devizovy_trh/kurzy_devizoveho_trhu/denni_kurz.txt");

                var currencies = new List<string>() { "CZK" };
                double eurRate = 1.0;

                if (data != String.Empty)
                {
                    // The feed writes decimals with a comma and uses no group separator. This
                    // format therefore parses 16,613 as 16.613 whatever the machine's culture.
                    var nfi = new NumberFormatInfo
                                  {
                                      NumberDecimalSeparator = ",",
                                      NumberGroupSeparator = String.Empty,
                                      NumberDecimalDigits = 3
                                  };


                    var lines = data.Split('\n');
                    // Rejects a body of fewer than two lines. With exactly two lines the loop
                    // below finds no rows, and only CZK remains.
                    if (lines.Length < 2)
                    {
                        throw new Exception(String.Format("Invalid format expected more than two lines in the file but got {0}", lines.Length));
                    }

                    // Data rows start at the third line.
                    for (var i = 2; i < lines.Length; i++)
                    {
                        // Data structure:
                        // 06.11.2009 #216
                        // země|měna|množství|kód|kurz
                        // Austrálie|dolar|1|AUD|16,613

                        var elements = lines[i].Split('|');
                        // Lines that do not split into exactly five fields are ignored, for
                        // example a trailing empty line.
                        if (elements.Length == 5)
                        {
                            var currency = elements[3];
                            var count = Convert.ToInt32(elements[2], CultureInfo.InvariantCulture);
                            // Reduces the rate to one unit of the currency. For example, quantity
                            // 100 and rate 15,520 store 0.1552.
                            var value = Double.Parse(elements[4], nfi) / count;

                            if (!_rates.ContainsKey(currency))
                            {
                                // The EUR row supplies the divisor for the rescaling loop. If no
                                // EUR row appears, eurRate stays 1.
                                if (currency.ToUpperInvariant() == "EUR")
                                {
                                    eurRate = value;
                                }
                                _rates.Add(currency.ToUpperInvariant(), value);
                                currencies.Add(currency.ToUpperInvariant());
                            }
                        }
                    }

                    // Replaces each entry with eurRate divided by it. With EUR stored as 25 and
                    // USD as 20, USD becomes 1.25, EUR becomes 1 and CZK becomes 25.
                    foreach (var currency in currencies)
                    {
                        _rates[currency] = eurRate / _rates[currency];
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }

        /// <summary>
        /// Reads an XML feed whose currency elements carry code and rate attributes, with DKK
        /// seeded at 1. Each rate is divided by 100 and then rescaled against EUR.
        /// </summary>
        void GetNationalBankDkData()
        {
            _rates.Add("DKK", 1.0);
            const string requestUrl = "http://www.nationalbanken.dk/dndk/valuta.nsf/valuta.xml";
            try
            {
                var data = DownloadData(requestUrl);

                // There is no empty-body check, so an empty download fails inside LoadXml and the
                // catch below wraps that error.
                var currencyDataDocument = new XmlDataDocument();
                // Keeps the loader from resolving any external DTDs or entities that the
                // downloaded document refers to.
                currencyDataDocument.XmlResolver = null;
                currencyDataDocument.LoadXml(data);
                var currencyCollection = currencyDataDocument.GetElementsByTagName("currency");

                double eurRate = 1;
                var currencies = new List<string>() { "DKK" };
                for (var i = 0; i < currencyCollection.Count; i++)
                {
                    var element = currencyCollection[i];
                    // A missing code or rate attribute causes a null reference, which the outer
                    // catch wraps.
                    if (element.Attributes != null)
                    {
                        var currency = element.Attributes["code"].Value;
                        var value = element.Attributes["rate"].Value;
                        // Converts a number with dot grouping and comma decimals to invariant form
                        // by swapping through a marker character. For example, 1.234,56 becomes
                        // 1234.56.
                        value = value.Replace(",", "X");
                        value = value.Replace(".", string.Empty);
                        value = value.Replace("X", ".");

                        // Entries with an empty code, an empty rate or a rate of "-" are skipped.
                        if (currency != string.Empty && (value != string.Empty && value != "-"))
                        {
                            // For example, a feed value of 745,50 becomes 745.50 and then 7.455.
                            var valConv = Convert.ToDouble(value, CultureInfo.InvariantCulture) / 100.0;

                            if (currency.ToUpperInvariant() == "EUR")
                            {
                                eurRate = valConv;
                            }

                            // There is no ContainsKey guard here, so a repeated code makes Add
                            // throw. The code is also stored with its original casing.
                            _rates.Add(currency, valConv);
                            currencies.Add(currency);
                        }
                    }
                }

                // With EUR at 7.5 and USD at 6, the loop yields EUR 1, USD 1.25 and DKK 7.5.
                foreach (var currency in currencies)
                {
                    _rates[currency] = eurRate / _rates[currency];
                }
            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }

        /// <summary>
        /// Reads an XML feed of rates that are stored as read after EUR is seeded at 1; no
        /// rescaling follows.
        /// </summary>
        void GetEuropeanCentralBankData()
        {
            const string requestUrl = "http://www.ecb.int/stats/eurofxref/eurofxref-daily.xml";

            // Per the ECB - 1 Euro = 1 Euro ;)
            _rates.Add("EUR", 1.0);

            try
            {
                var xml = DownloadData(requestUrl);

                // An empty body is turned into an explicit error here, and the outer catch wraps
                // that error again.
                if (xml != String.Empty)
                {
                    var xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(xml);
                    var rootElement = xmlDoc.DocumentElement;

                    if (rootElement != null)
                    {
                        // Only direct children of the root that are named Cube are used. For each
                        // one, only its first child is read, as the group of per-currency nodes.
                        for (var iterator = 0; iterator < rootElement.ChildNodes.Count; iterator++)
                        {
                            var node = rootElement.ChildNodes[iterator];
                            if (node.Name == "Cube")
                            {
                                if (!node.HasChildNodes)
                                {
                                    throw new ExchangeRateException("Unexpected structure of downloaded content (Expected ChilNodes of Root Cube Node)");
                                }

                                var timeNode = node.ChildNodes[0];
                                if (!timeNode.HasChildNodes)
                                {
                                    throw new ExchangeRateException("Unexpected structure of downloaded content (Expected ChilNodes of Time Cube Node)");
                                }

                                // Errors in this block are wrapped once as rate-setting errors and
                                // then again by the outer catch, so the final message nests both.
                                try
                                {
                                    for (var xIterator = 0; xIterator < timeNode.ChildNodes.Count; xIterator++)
                                    {
                                        var currencyNode = timeNode.ChildNodes[xIterator];
                                        if (currencyNode.Attributes != null)
                                        {
                                            // A child node without a currency or rate attribute
                                            // causes a null reference, which is wrapped below.
                                            var currency = currencyNode.Attributes["currency"].Value;
                                            var rate = Convert.ToDouble(currencyNode.Attributes["rate"].Value, CultureInfo.InvariantCulture);

                                            // The first occurrence of a code wins.
                                            if (!_rates.ContainsKey(currency))
                                            {
                                                _rates.Add(currency.ToUpperInvariant(), rate);
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    throw new ExchangeRateException("Unexpected error setting rates", ex);
                                }
                            }
                        }
                    }
                }
                else
                {
                    throw new ExchangeRateException("Error downloading XML Content from " + requestUrl);
                }
            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }

        /// <summary>
        /// Reads CURRENCY elements whose child elements give the unit, code and rate, with NIS
        /// seeded at 1. Each rate is divided by its unit and then rescaled against EUR.
        /// </summary>
        void GetBankOfIsraelData()
        {
            const string requestUrl = "http://www.bankisrael.gov.il/currency.xml";

            _rates.Add("NIS", 1.0);
            try
            {
                var data = DownloadData(requestUrl);

                if (data != String.Empty)
                {
                    var xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(data);
                    var currencies = xmlDoc.GetElementsByTagName("CURRENCY");

                    double eurRate = 1;
                    var currencyCodes = new List<string>() { "NIS" };
                    for (var iterator = 0; iterator < currencies.Count; iterator++)
                    {
                        var currencyNode = currencies[iterator];
                        // Each element starts with unit 1, rate 0 and an empty code. An element
                        // missing its code or its rate is therefore dropped by the check below.
                        var currencyCode = string.Empty;
                        double count = 1;
                        double rate = 0;

                        for (var xIterator = 0; xIterator < currencyNode.ChildNodes.Count; xIterator++)
                        {
                            // Child elements are matched by exact upper-case name; any other
                            // children are ignored.
                            switch (currencyNode.ChildNodes[xIterator].Name)
                            {
                                case "UNIT":
                                    count = Convert.ToDouble(currencyNode.ChildNodes[xIterator].InnerText, CultureInfo.InvariantCulture);
                                    break;
                                case "CURRENCYCODE":
                                    currencyCode = currencyNode.ChildNodes[xIterator].InnerText;
                                    break;
                                case "RATE":
                                    rate = Convert.ToDouble(currencyNode.ChildNodes[xIterator].InnerText, CultureInfo.InvariantCulture);
                                    break;
                            }
                        }

                        if (currencyCode != string.Empty && rate != 0)
                        {
                            // Reduces the rate to one unit of the currency. For example, 4.5
                            // quoted for 10 units stores 0.45.
                            rate = rate / count;

                            if (!_rates.ContainsKey(currencyCode))
                            {
                                if (currencyCode.ToUpperInvariant() == "EUR")
                                {
                                    eurRate = rate;
                                }
                                _rates.Add(currencyCode, rate);
                                currencyCodes.Add(currencyCode);
                            }
                        }
                    }

                    // Uses the same eurRate divided by entry rescaling as the other feeds of this
                    // kind. Without a EUR entry the divisor stays 1.
                    foreach (var currency in currencyCodes)
                    {
                        _rates[currency] = eurRate / _rates[currency];
                    }
                }
                else
                {
                    throw new ExchangeRateException("Error downloading XML Content from " + requestUrl);
                }
            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }

        /// <summary>
        /// NZD is added as the home currency with rate 1 before the feed's rates are read.
        /// </summary>
        void GetWestPacNzData()
        {
            const string requestUrl = "http://www.westpac.co.nz/olcontent/olcontent.nsf/fx.xml";

            try
            {
                var data = DownloadData(requestUrl);
                if (data != String.Empty)
                {
                    var xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(data);
                    var currencies = xmlDoc.GetElementsByTagName("country");

                    // NZD is seeded only after a non-empty body has parsed. An empty download
                    // therefore throws before any entry exists.
                    _rates.Add("NZD", 1.0);
                    double eurRate = 1;
                    var currencyCode = new List<string> { "NZD" };
                    for (var iterator = 0; iterator < currencies.Count; iterator++)
                    {
                        var currencyNode = currencies[iterator];
                        // The code attribute is required; if it is missing, the resulting null
                        // reference is wrapped below.
                        if (currencyNode.Attributes != null)
                        {
                            var code = currencyNode.Attributes["code"].Value;
                            double rate = 0;

                            for (var xIterator = 0; xIterator < currencyNode.ChildNodes.Count; xIterator++)
                            {
                                switch (currencyNode.ChildNodes[xIterator].Name)
                                {
                                    case "rate":
                                        // Note: The other value retreived from the Westpac service is SPOT, however this pretains to (0)ZERO
                                        // The correct value is in fact "INDICATIVE"
                                        if (currencyNode.ChildNodes[xIterator].Attributes["type"].Value == "indicative")
                                        {
                                            // Only the rate child whose type attribute is
                                            // indicative is read. A rate child with no type
                                            // attribute causes a null reference, which is wrapped
                                            // below.
                                            rate = Convert.ToDouble(currencyNode.ChildNodes[xIterator].InnerText, CultureInfo.InvariantCulture);
                                        }
                                        break;
                                }

                            }

                            // A country without an indicative rate keeps rate 0 and is skipped.
                            if (code != string.Empty && rate != 0)
                            {
                                // encoding scheme is NZD = 1 NZD = x FC
                                // convert to FC = x FC = 1 NZD

                                if (!_rates.ContainsKey(code))
                                {
                                    if (code.ToUpperInvariant() == "EUR")
                                    {
                                        eurRate = rate;
                                    }
                                    _rates.Add(code, rate);
                                    currencyCode.Add(code);
                                }
                            }
                        }
                    }

                    // Each entry is divided by the EUR value, the opposite direction from the
                    // eurRate-divided-by-entry providers. With EUR at 0.5 and USD at 0.6, NZD
                    // becomes 2, EUR becomes 1 and USD becomes 1.2.
                    foreach (var currency in currencyCode)
                    {
                        var currenctRate = _rates[currency];
                        var newRate = currenctRate / eurRate;
                        _rates[currency] = newRate;
                    }
                }
                else
                {
                    throw new ExchangeRateException("Error downloading XML Content from " + requestUrl);
                }
            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }

        /// <summary>
        /// Reads RSS items and takes the target currency and value from the exchange-rate
        /// statistics inside each item, with CAD seeded at 1.
        /// </summary>
        void GetBankOfCanadaData()
        {
            const string requestUrl = "http://www.bankofcanada.ca/rss/fx/close/fx-close.xml";
            _rates.Add("CAD", 1.0);

            try
            {
                var data = DownloadData(requestUrl);
                if (data != String.Empty)
                {
                    var doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(data);

                    var xItemNodes = doc.GetElementsByTagName("item");
                    double eurRate = 1;
                    var currencyCode = new List<string> { "CAD" };
                    foreach (XmlNode xItem in xItemNodes)
                    {
                        var code = string.Empty;
                        double rate = 0;
                        // Nested switches walk the tree by element name, including the cb prefix.
                        // An item lacking either field keeps an empty code or a zero rate and is
                        // skipped.
                        foreach (XmlNode xStatisticsNode in xItem.ChildNodes)
                        {
                            switch (xStatisticsNode.Name)
                            {
                                case "cb:statistics":
                                    foreach (XmlNode xCbNode in xStatisticsNode.ChildNodes)
                                    {
                                        switch (xCbNode.Name)
                                        {
                                            case "cb:exchangeRate":
                                                foreach (XmlNode xExchnegeRateNode in xCbNode.ChildNodes)
                                                {
                                                    switch (xExchnegeRateNode.Name)
                                                    {
                                                        case "cb:targetCurrency":
                                                            code = xExchnegeRateNode.InnerText;
                                                            break;
                                                        case "cb:value":
                                                            rate = Convert.ToDouble(xExchnegeRateNode.InnerText, CultureInfo.InvariantCulture);
                                                            break;
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                    break;
                            }
                        }

                        if (code != string.Empty && rate != 0)
                        {
                            if (!_rates.ContainsKey(code))
                            {
                                if (code.ToUpperInvariant() == "EUR")
                                {
                                    eurRate = rate;
                                }

                                _rates.Add(code, rate);
                                currencyCode.Add(code);
                            }
                        }
                    }

                    // Rescales by dividing each entry by the EUR value, like the NZD provider. EUR
                    // 1.5 and USD 1.2 become EUR 1, USD 0.8 and CAD about 0.667.
                    foreach (var currency in currencyCode)
                    {
                        var currenctRate = _rates[currency];
                        var newRate = currenctRate / eurRate;
                        _rates[currency] = newRate;
                    }
                }
                else
                {
                    throw new ExchangeRateException("Error downloading XML Content from " + requestUrl);
                }
            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }

        /// <summary>
        /// Only the queried code is upper-cased, so a match is found only for codes stored in upper
        /// case.
        /// </summary>
        public bool IsCurrencySupported(string currency)
        {
            return _rates.ContainsKey(currency.ToUpperInvariant());
        }

        public double GetRate(string currency)
        {
            // -1 is the marker for returning the ratio unrounded.
            return GetRate(currency, -1);
        }

        /// <summary>
        /// Returns the local currency's entry divided by the wanted currency's entry. With DKK 7.5
        /// and USD 1.25 in the table and DKK as the local currency, asking for USD returns 6.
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

            var localRate = _rates[_localCurrency.ToUpperInvariant()];
            var wantedRate = _rates[currency.ToUpperInvariant()];

            // Any decimals value other than -1 is passed to Math.Round, which accepts 0 to 15 and
            // throws for anything else.
            if (decimals != -1)
            {
                return Math.Round(localRate / wantedRate, decimals);
            }
            return localRate / wantedRate;
        }

        /// <summary>
        /// Fetches the body in one blocking call. It uses the proxy from Proxy.GetWebProxy when
        /// that returns one and otherwise leaves WebClient's default.
        /// </summary>
        static string DownloadData(string url)
        {
            var wc = new WebClient();

            var proxy = Proxy.GetWebProxy();
            if (proxy != null)
            {
                wc.Proxy = proxy;
            }

            // Network and HTTP errors are thrown from here and reach the calling provider method's
            // catch.
            var byteArray = wc.DownloadData(url);
            wc.Dispose();

            var res = String.Empty;
            if (byteArray.Length > 0)
            {
                // Each byte becomes the char with the same code, 0 to 255, so no charset decoding
                // is applied. A multi-byte character therefore becomes several chars, and the text
                // is rebuilt by repeated concatenation.
                res = byteArray.Aggregate(res, (current, t) => current + Convert.ToChar(t).ToString());
            }

            return res;
        }
    }
}
