using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using SAPbobsCOM;
using SBO.DI;
using SBO.QuariFen;

[assembly: Tests.AddonModule(typeof(ExchangeRates.Module), "ExchangeRates")]
[assembly: Tests.AddonModule(typeof(Tests.ExchangeRates.RateFeed), "ExchangeRates")]

namespace Tests.ExchangeRates
{
    /// <summary>
    /// What the company and the internet hold before the add-on starts, since the module's start
    /// jobs (ISO code fill, rate import) read them: created with the modules, before Addon.Start,
    /// it adds the company's currencies (one of them with no ISO code) through the DI stand-in and
    /// serves the National Bank feed on 127.0.0.1, where 015 reads it (EXCHANGE_RATES_FEED_URL).
    /// </summary>
    public sealed class RateFeed : ModuleAdapter
    {
        private static readonly HttpListener Server = new HttpListener();

        /// <summary>DKK per 100 pounds as the feed gives it (the rules are tried on GBP); null: the feed is down.</summary>
        public static string Gbp = "850,00";

        public RateFeed(AddonData addonData) : base(addonData)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server.Prefixes.Add(url + "/");
            Server.Start();
            Server.BeginGetContext(Serve, null);
            Environment.SetEnvironmentVariable("EXCHANGE_RATES_FEED_URL", url);

            var company = new CompanyClass { UserName = "manager", CompanyDB = "company" };
            company.Connect();
            ((Recordset)company.GetBusinessObject(BoObjectTypes.BoRecordset)).DoQuery(
                "INSERT INTO OCRN (CurrCode, CurrName, ISOCurrCod) VALUES ('DKK', 'Krone', 'DKK'), ('€', 'Euro', ''), ('USD', 'Dollar', 'USD'), ('GBP', 'Pound', 'GBP')");
            company.Disconnect();
        }

        /// <summary>One entry: an empty filter would reset the add-on's whole filter.</summary>
        public override AddonEventFilter SetupEventFilter()
        {
            EventFilter.Add(SAPbouiCOM.BoEventTypes.et_MENU_CLICK);
            return EventFilter;
        }

        private static void Serve(IAsyncResult result)
        {
            var context = Server.EndGetContext(result);
            Server.BeginGetContext(Serve, null);
            if (context.Request.Url.AbsolutePath == "/dndk/valuta.nsf/valuta.xml" && Gbp != null)
            {
                var body = Encoding.UTF8.GetBytes("<exchangerates><dailyrates><currency code='EUR' rate='746,00'/><currency code='USD' rate='640,00'/><currency code='GBP' rate='" + Gbp + "'/></dailyrates></exchangerates>");
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            context.Response.Close();
        }

        /// <summary>The company's rate of a currency on today + days; null when it has none.</summary>
        public static double? Rate(string currency, int days = 0)
        {
            try
            {
                return Math.Round(new B1BOB().GetCurrencyRate(currency, DateTime.Today.AddDays(days)), 4);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>Runs commands ("set ITEM VALUE", "click ITEM", "show", …) on the configuration form,
        /// as its user does, with save presses Update, closes it and returns what the client showed.</summary>
        public static string Form(AddonFixture addon, bool save, params string[] commands)
        {
            var output = addon.Run("menu BOY_EXCHANGE_CONFIG");
            foreach (var command in commands)
            {
                output += addon.Run(command.Contains(" ") ? command.Insert(command.IndexOf(' '), " BOY_EXCHANGE_CONFIG") : command + " BOY_EXCHANGE_CONFIG");
            }
            if (save)
            {
                output += addon.Run("click BOY_EXCHANGE_CONFIG 1");
            }
            addon.Run("close BOY_EXCHANGE_CONFIG");
            return output;
        }
    }
}
