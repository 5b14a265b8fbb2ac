/*
 * Serves the directory's ticket, company search and subscriber search operations as SOAP over HTTP
 * on the loopback address. The constructor takes a free port, starts an HttpListener on it and
 * answers on a background thread. PointSettingsHere must run before the add-on calls out, because
 * it aims the add-on's three service addresses at this server. Each request's first Body element
 * names the operation. Answer checks the account or ticket against Products, filters the fixed
 * rows and returns a Response element; refusals become SOAP faults with status 500.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Tests.KrakIntegration
{
    /// <summary>
    /// Stands in for the directory's log-in, company search and phone subscriber search services:
    /// SOAP over HTTP on 127.0.0.1, answering from its own entries and accounts.
    /// </summary>
    public sealed class KrakDirectory
    {
        /// <summary>
        /// Request elements are looked up by these namespaced names, so they must match what the
        /// add-on's service proxies send.
        /// </summary>
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Ns = "http://webservice.krak.dk/";

        /// <summary>Account -> whether its product holds the phone subscriber search.</summary>
        private static readonly Dictionary<string, bool> Products = new Dictionary<string, bool> { { "krak|hemmelig|P-100", true }, { "krak|hemmelig|P-200", false } };

        /// <summary>
        /// The column order must follow the names in Listing; the filter reads index 1 (name), 5
        /// (postal code), 7 (phone) and 9 (CVR number).
        /// </summary>
        private static readonly string[][] Companies =
        {
            // KrakUid, Name, Street, StreetNumber, Place, PostalCode, City, Phone, CellPhone, CvrNumber, Url, Email
            new[] { "1001", "Bager Hansen ApS", "Algade", "12", "", "4000", "Roskilde", "46351200", "20304050", "12345678", "www.bagerhansen.dk", "info@bagerhansen.dk" },
            new[] { "1002", "Tømrer Jensen A/S", "Vestergade", "3", "", "8000", "Aarhus C", "86120000", "", "23456789", "www.jensen-toemrer.dk", "kontor@jensen-toemrer.dk" },
            new[] { "1003", "Tømrer Jensen & Søn", "Nørregade", "9", "Tilst", "8381", "Tilst", "86130000", "", "34567890", "", "post@jensenogsoen.dk" },
        };

        private static readonly string[][] Subscribers =
        {
            new[] { "2001", "Anna Holm", "Skovvej", "5", "", "2800", "Kongens Lyngby", "45870000", "", "", "", "" },
        };

        private readonly HttpListener _listener = new HttpListener();

        public KrakDirectory()
        {
            // Port 0 lets the operating system pick a free port. The probe is stopped at once so
            // the HttpListener can bind that same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            // A background thread does not keep the test process alive once the tests end.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url { get; private set; }

        /// <summary>Points the add-on's settings of the services' addresses at this directory.</summary>
        public void PointSettingsHere()
        {
            // The settings class is internal to the add-on, so it is found by name and its Default
            // instance is fetched by reflection; the indexer then overwrites the values held in
            // memory.
            var settings = (SettingsBase)typeof(global::KrakIntegration.Module).Assembly.GetType("KrakIntegration.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["Krak_integration_dk_krak_webservice_login_TicketCentral"] = Url + "ticketcentral.asmx";
            settings["Krak_integration_dk_krak_webservice_basicservices_CompanySearch"] = Url + "companysearch.asmx";
            settings["Krak_integration_dk_krak_webservice_basicservices2_TeleSearch"] = Url + "telesearch.asmx";
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                // GetContext blocks until a request arrives, so requests are answered one at a
                // time, in order.
                var context = _listener.GetContext();
                var request = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                // A missing argument reads as an empty string, so the filters treat absent and
                // empty alike.
                Func<string, string> arg = name => (string)request.Element(Ns + name) ?? string.Empty;
                XElement body;
                try
                {
                    body = Answer(request.Name.LocalName, arg);
                    context.Response.StatusCode = 200;
                }
                catch (InvalidOperationException ex)
                {
                    body = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", ex.Message));
                    context.Response.StatusCode = 500;
                }

                // The envelope declares the soap prefix explicitly, so the Fault and Body names
                // serialize as soap: elements.
                var bytes = Encoding.UTF8.GetBytes(new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", body))).ToString());
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static XElement Answer(string operation, Func<string, string> arg)
        {
            if (operation == "GetTicket")
            {
                // The joined account is also the ticket. For example, krak, hemmelig and P-100
                // give "krak|hemmelig|P-100", which later calls pass back and which is looked up
                // again in Products.
                string account = arg("username") + "|" + arg("password") + "|" + arg("productId");
                if (!Products.ContainsKey(account))
                    throw new InvalidOperationException("Forkert brugernavn, adgangskode eller produkt-id.");
                return Result(operation, account);
            }

            bool teleSearch;
            // Every operation except GetTicket needs a known ticket. A P-200 ticket can search
            // companies, but it fails on SearchSubscribers.
            if (!Products.TryGetValue(arg("ticket"), out teleSearch))
                throw new InvalidOperationException("Ugyldig billet.");
            if (operation == "SearchSubscribers" && !teleSearch)
                throw new InvalidOperationException("Produktet omfatter ikke søgning på privatpersoner.");

            // IndexOf("") returns 0, so an empty name matches every row; the first clause
            // therefore demands at least one of name, phone or CVR. For example, name "Tømrer
            // Jensen" with no postal code gives rows 1002 and 1003, and the phone is compared with
            // its spaces removed.
            var hits = (operation == "SearchCompanies" ? Companies : Subscribers).Where(entry =>
                (arg("name") + arg("phone") + arg("cvrNumber")).Length > 0 &&
                entry[1].IndexOf(arg("name"), StringComparison.OrdinalIgnoreCase) >= 0 &&
                (arg("phone").Length == 0 || entry[7] == arg("phone").Replace(" ", "")) &&
                (arg("cvrNumber").Length == 0 || entry[9] == arg("cvrNumber")) &&
                (arg("postalCode").Length == 0 || entry[5] == arg("postalCode")));
            return Result(operation, hits.Select(Listing).ToArray());
        }

        private static XElement Listing(string[] entry)
        {
            var names = new[] { "KrakUid", "Name", "Street", "StreetNumber", "Place", "PostalCode", "City", "Phone", "CellPhone", "CvrNumber", "Url", "Email" };
            // Beside the twelve columns, Address joins street, number, postal code and city, as in
            // "Algade 12, 4000 Roskilde".
            return new XElement(Ns + "Listing", names.Select((name, i) => new XElement(Ns + name, entry[i])),
                new XElement(Ns + "Address", entry[2] + " " + entry[3] + ", " + entry[5] + " " + entry[6]));
        }

        private static XElement Result(string operation, params object[] content)
        {
            // For example, GetTicket yields GetTicketResponse/GetTicketResult holding the ticket
            // string, and a search yields a Result holding the Listing elements.
            return new XElement(Ns + (operation + "Response"), new XElement(Ns + (operation + "Result"), content));
        }
    }
}
