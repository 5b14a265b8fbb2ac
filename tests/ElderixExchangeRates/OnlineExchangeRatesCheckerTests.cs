/*
 * Tests OnlineExchangeRatesChecker against fixed feeds served by an HttpListener on a loopback
 * port, one feed per provider, keyed by URL path. The constructor picks a free port, starts the
 * listener and points EXCHANGE_RATES_FEED_URL at it before any checker is made. Serve answers each
 * request from _feeds or with 404, and Dispose closes the listener and clears the variable. The
 * ExchangeRatesFeed collection keeps other classes that use this process-wide variable from
 * running at the same time. xUnit creates a new instance per test, so a test that changes _feeds
 * or closes the server affects only itself.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Elderix.ExchangeRates;
using Xunit;

namespace Tests.ElderixExchangeRates
{
    // The feeds are served on 127.0.0.1; EXCHANGE_RATES_FEED_URL points the checker there.
    [Collection("ExchangeRatesFeed")]
    public class OnlineExchangeRatesCheckerTests : IDisposable
    {
        /// <summary>
        /// Opening tag shared by the two RDF feeds. It declares the rdf, default and cb namespaces
        /// that their items use.
        /// </summary>
        private const string Rdf = "<rdf:RDF xmlns:rdf='http://www.w3.org/1999/02/22-rdf-syntax-ns#' xmlns='http://purl.org/rss/1.0/' xmlns:cb='http://www.cbwiki.net/wiki/index.php/Specification_1.1'>";

        // Fixed-width Nordea line: unit at 21, code at 25, buy rate (6+7 digits) at 31, status at 107.
        private static string NordeaLine(string unit, string code, string buyRate) =>
            "0001001" + new string('0', 14) + unit + code + "XX " + buyRate + new string('0', 55) + new string(' ', 8) + "K";

        /// <summary>
        /// Keyed by AbsolutePath, so a query string does not change the match. Serve reads the
        /// dictionary on every request, so a test can replace a feed before it builds a checker.
        /// </summary>
        private readonly Dictionary<string, string> _feeds = new Dictionary<string, string>
        {
            ["/dndk/valuta.nsf/valuta.xml"] = "<exchangerates><dailyrates><currency code='EUR' rate='746,00'/><currency code='USD' rate='640,00'/><currency code='ISK' rate='-'/></dailyrates></exchangerates>",
            ["/stats/eurofxref/eurofxref-daily.xml"] = "<gesmes:Envelope xmlns:gesmes='http://www.gesmes.org/xml/2002-08-01' xmlns='http://www.ecb.int/vocabulary/2002-08-01/eurofxref'><gesmes:subject>Reference rates</gesmes:subject><Cube><Cube time='2024-01-02'><Cube currency='USD' rate='1.25'/><Cube currency='DKK' rate='7.5'/></Cube></Cube></gesmes:Envelope>",
            ["/currency.xml"] = "<CURRENCIES><CURRENCY><UNIT>1</UNIT><CURRENCYCODE>EUR</CURRENCYCODE><RATE>4.0</RATE></CURRENCY><CURRENCY><UNIT>100</UNIT><CURRENCYCODE>JPY</CURRENCYCODE><RATE>2.5</RATE></CURRENCY></CURRENCIES>",
            ["/olcontent/olcontent.nsf/fx.xml"] = "<fx><country code='EUR'><rate type='spot'>0</rate><rate type='indicative'>0.5</rate></country><country code='USD'><rate type='indicative'>0.6</rate></country></fx>",
            ["/rss/fx/close/fx-close.xml"] = Rdf + "<item><cb:statistics><cb:exchangeRate><cb:value>0.68</cb:value><cb:targetCurrency>EUR</cb:targetCurrency></cb:exchangeRate></cb:statistics></item><item><cb:statistics><cb:exchangeRate><cb:value>0.8</cb:value><cb:targetCurrency>USD</cb:targetCurrency></cb:exchangeRate></cb:statistics></item></rdf:RDF>",
            ["/cs/financni_trhy/devizovy_trh/kurzy_devizoveho_trhu/denni_kurz.txt"] = "02.01.2024 #1\nzeme|mena|mnozstvi|kod|kurz\nEMU|euro|1|EUR|25,000\nJaponsko|jen|100|JPY|16,000\n",
            ["/nordea-openpages/fi/lists/currency/elelctronicExchangeFI.dat"] = "HEADER\nHEADER\n" + NordeaLine("0001", "USD", "0000012500000") + "\n" + NordeaLine("0100", "JPY", "0001600000000") + "\nTRAILER\n",
            ["/rss/rss-cb-exchange-rates.xml"] = Rdf + "<item><cb:statistics><cb:exchangeRate><cb:observation><cb:value>0.6</cb:value></cb:observation><cb:targetCurrency>EUR</cb:targetCurrency></cb:exchangeRate></cb:statistics></item><item><cb:statistics><cb:exchangeRate><cb:observation><cb:value>0.8</cb:value></cb:observation><cb:targetCurrency>USD</cb:targetCurrency></cb:exchangeRate></cb:statistics></item></rdf:RDF>",
            ["/publicdb/newdb/mwst_kurse/estv/mittelkurse_xml.php"] = "<devisen><devise code='eur'><waehrung>1 EUR</waehrung><kurs>0.95</kurs></devise><devise code='jpy'><waehrung>100 JPY</waehrung><kurs>0.60</kurs></devise></devisen>",
        };

        private readonly HttpListener _server = new HttpListener();

        public OnlineExchangeRatesCheckerTests()
        {
            // Port 0 lets the operating system choose a free port. The probe is stopped so that
            // the listener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _server.Prefixes.Add(url + "/");
            _server.Start();
            // Only one accept is pending at a time, and Serve queues the next one.
            _server.BeginGetContext(Serve, null);
            // Set without a trailing slash, after the listener is running, so the checkers built
            // later reach it.
            Environment.SetEnvironmentVariable("EXCHANGE_RATES_FEED_URL", url);
        }

        private void Serve(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _server.EndGetContext(result);
                // The next accept is queued before this request is answered, so requests keep
                // being accepted while one is being written.
                _server.BeginGetContext(Serve, null);
            }
            catch (Exception)
            {
                return; // the server was closed
            }
            // Any path not in _feeds gets an empty 404.
            if (_feeds.TryGetValue(context.Request.Url.AbsolutePath, out var feed))
            {
                var body = Encoding.UTF8.GetBytes(feed);
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            // Closing the response ends the request. The body is the feed as UTF-8 bytes, with no
            // content type set.
            context.Response.Close();
        }

        public void Dispose()
        {
            // Closing ends the pending accept, so Serve's EndGetContext throws and Serve returns.
            _server.Close();
            // Cleared so that later classes do not reach a closed port.
            Environment.SetEnvironmentVariable("EXCHANGE_RATES_FEED_URL", null);
        }

        // Each feed's rates are rebased, so GetRate gives local-currency units per one wanted unit.
        [Theory]
        [InlineData(ExchangeRatesProvider.NationalBankDk, "DKK", "USD", 6.4)]
        [InlineData(ExchangeRatesProvider.EuropeanCentralBank, "DKK", "USD", 6.0)]
        [InlineData(ExchangeRatesProvider.BankOfIsrael, "NIS", "JPY", 0.025)]
        [InlineData(ExchangeRatesProvider.WestPacNz, "NZD", "USD", 1.6667)]
        [InlineData(ExchangeRatesProvider.BankOfCanada, "CAD", "USD", 1.25)]
        [InlineData(ExchangeRatesProvider.CzechNationalBank, "CZK", "JPY", 0.16)]
        [InlineData(ExchangeRatesProvider.Nordea, "EUR", "USD", 0.8)]
        [InlineData(ExchangeRatesProvider.ReserveBankOfAustralia, "AUD", "USD", 1.25)]
        [InlineData(ExchangeRatesProvider.FederalTaxadministrationSwitzerland, "CHF", "JPY", 0.006)]
        public void LoadsRatesFromFeed(ExchangeRatesProvider provider, string local, string wanted, double expected)
        {
            var checker = new OnlineExchangeRatesChecker(local, provider, null);

            // The code is passed in lower case, so the support check must ignore case.
            Assert.True(checker.IsCurrencySupported(wanted.ToLowerInvariant()));
            // The expected values follow from the feeds. 640,00 per 100 USD gives 6.4. ECB rates
            // DKK 7.5 / USD 1.25 give 6.0. JPY 2.5 per 100 gives 0.025. The indicative 0.6 gives
            // 1/0.6 ≈ 1.6667. USD 0.8 in either RDF feed gives 1.25. 16,000 per 100 JPY gives
            // 0.16. The Nordea buy rate 000001.2500000 gives 1/1.25 = 0.8. 0.60 per 100 JPY gives
            // 0.006. GetRate rounds to 4 decimals.
            Assert.Equal(expected, checker.GetRate(wanted, 4));
        }

        [Fact]
        public void SkipsRatesTheFeedMarksUnusable()
        {
            // ISK's rate in the feed is '-' and is not reported as supported. The Nordea JPY line
            // must not be reported as supported either.
            Assert.False(new OnlineExchangeRatesChecker("DKK", ExchangeRatesProvider.NationalBankDk, null).IsCurrencySupported("ISK"));
            Assert.False(new OnlineExchangeRatesChecker("EUR", ExchangeRatesProvider.Nordea, null).IsCurrencySupported("JPY"));
        }

        [Fact]
        public void UnsupportedCurrenciesAreRefused()
        {
            // SEK is not in the ECB feed. As the local currency it makes the constructor throw,
            // and as the wanted currency it makes GetRate throw.
            Assert.Throws<ExchangeRateException>(() => new OnlineExchangeRatesChecker("SEK", ExchangeRatesProvider.EuropeanCentralBank, null));
            var checker = new OnlineExchangeRatesChecker("DKK", ExchangeRatesProvider.EuropeanCentralBank, null);
            Assert.Throws<ExchangeRateException>(() => checker.GetRate("SEK"));
        }

        [Fact]
        public void MalformedDocumentOrFeedDownThrows()
        {
            // A truncated document makes parsing fail, and the failure comes out as
            // ExchangeRateException.
            _feeds["/stats/eurofxref/eurofxref-daily.xml"] = "<gesmes:Envelope";
            Assert.Throws<ExchangeRateException>(() => new OnlineExchangeRatesChecker("EUR", ExchangeRatesProvider.EuropeanCentralBank, null));

            // With the listener closed, the download fails, and the WebException is kept as
            // InnerException.
            _server.Close();
            var down = Assert.Throws<ExchangeRateException>(() => new OnlineExchangeRatesChecker("EUR", ExchangeRatesProvider.BankOfCanada, null));
            Assert.IsType<WebException>(down.InnerException);
        }
    }
}
