/*
 * Runs an HTTP listener on a free loopback port that answers VAT number checks with a SOAP reply,
 * and points the add-on's settings at it. The constructor finds the port, starts listening, starts
 * Serve on a background thread and writes Url into the Toolbox settings. Serve loops on incoming
 * requests until Dispose closes the listener, which makes GetContext throw and ends the thread.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Tests.Toolbox
{
    /// <summary>
    /// Stand-in for the EU VAT number service on this machine: answers the checkVat SOAP call from
    /// its own list of registered numbers, and counts the calls. The add-on's setting
    /// B1UP_Toolbox_eu_europa_ec_checkVatService points at it.
    /// </summary>
    public sealed class VatService : IDisposable
    {
        /// <summary>
        /// A number counts as registered only when its country code and number, joined, exactly
        /// match one of these entries.
        /// </summary>
        private static readonly string[] Registered = { "DK12345678", "DE811569869" };
        private readonly HttpListener _listener = new HttpListener();

        public VatService()
        {
            // Binding a TcpListener to port 0 lets the system pick a free port. The port is read
            // back and released so HttpListener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/taxation_customs/vies/services/checkVatService";
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            // The thread is a background thread so that a blocked GetContext does not keep the
            // test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
            // Settings.Default is reached by reflection on the Toolbox assembly, and the value is
            // changed through the SettingsBase indexer for this process.
            var settings = (System.Configuration.SettingsBase)typeof(global::Toolbox.Module).Assembly.GetType("Toolbox.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["B1UP_Toolbox_eu_europa_ec_checkVatService"] = Url;
        }

        public string Url { get; private set; }

        /// <summary>
        /// Counts every request received, whether or not the number is valid.
        /// </summary>
        public int Calls { get; private set; }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    // Closing the listener makes GetContext throw HttpListenerException, which
                    // ends the loop.
                    return;
                }
                Calls++;
                var request = new StreamReader(context.Request.InputStream).ReadToEnd();
                // The lazy patterns take the first countryCode and vatNumber elements. A missing
                // element yields an empty string, so such a request is answered as not valid.
                var country = Regex.Match(request, "<countryCode>(.*?)</countryCode>").Groups[1].Value;
                var number = Regex.Match(request, "<vatNumber>(.*?)</vatNumber>").Groups[1].Value;
                var valid = Array.IndexOf(Registered, country + number) >= 0;
                // The reply echoes the country and number, gives today's date, and names a company
                // only when the number is registered.
                var answer = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                             "<checkVatResponse xmlns=\"urn:ec.europa.eu:taxud:vies:services:checkVat:types\"><countryCode>" + country + "</countryCode><vatNumber>" + number +
                             "</vatNumber><valid>" + (valid ? "true" : "false") + "</valid><requestDate>" + DateTime.Today.ToString("yyyy-MM-dd") + "</requestDate><name>" +
                             (valid ? "Registered company" : "---") + "</name></checkVatResponse></soap:Body></soap:Envelope>";
                var bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
