/*
 * Runs the mailing-list service for the add-on's tests and sets up each test class around it.
 * MailChimpService is a single instance on a free loopback port that answers XML-RPC posts on a
 * background thread. Read decodes the request values, Answer builds a reply from the Lists and
 * Members it keeps, Write encodes the reply, and Flat turns the call into text for Calls. Tests
 * seed the service through Member and Lists and inspect Calls, and MailChimpData points the add-on
 * at Url and resets both sides before every test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using global::B1MailChimp.Control;
using SBO.QuariFen;
using SBOLicense;

[assembly: Tests.AddonModule(typeof(B1MailChimp.Module), "B1MailChimp", "BOY_MAILCHIMP")]

namespace Tests.B1MailChimp
{
    /// <summary>
    /// The mailing-list service on this machine: an XML-RPC listener keeping lists, members (status, reason,
    /// merges), one interest grouping and the merge vars per list; the add-on reaches it through the setting
    /// MAILCHIMP_API_URL. Calls are recorded in Calls.
    /// </summary>
    public sealed class MailChimpService
    {
        /// <summary>
        /// Created once per process, so every test class shares one listener and one port.
        /// </summary>
        public static readonly MailChimpService Instance = new MailChimpService();
        /// <summary>
        /// Each entry is the method name followed by the arguments after the API key, as flattened
        /// by Flat.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// Maps list id to list name; the lists method answers from it.
        /// </summary>
        public readonly Dictionary<string, string> Lists = new Dictionary<string, string>();
        /// <summary>List id -> email -> member struct (status, reason, reason_text, merges).</summary>
        public readonly Dictionary<string, Dictionary<string, Hashtable>> Members = new Dictionary<string, Dictionary<string, Hashtable>>();
        private readonly HttpListener _listener = new HttpListener();

        private MailChimpService()
        {
            // Binding to port 0 lets the system pick a free port. The probe is stopped again so
            // that the HTTP listener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            _listener.Prefixes.Add(Url);
            _listener.Start();
            // A background thread, so the endless loop in Serve does not keep the test process
            // alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url { get; private set; }

        public void Reset()
        {
            // Clears the state but keeps the listener and Url, so the address given to the add-on
            // stays valid.
            Calls.Clear();
            Lists.Clear();
            Members.Clear();
        }

        /// <summary>
        /// Replaces any earlier entry for the same email. reason_text is filled only when a reason
        /// is given, so a plain subscribed member has empty reason fields.
        /// </summary>
        public void Member(string list, string email, string status, string reason = "", string fname = "")
        {
            if (!Members.ContainsKey(list))
                Members[list] = new Dictionary<string, Hashtable>();
            Members[list][email] = new Hashtable { { "status", status }, { "reason", reason }, { "reason_text", reason == "" ? "" : "by user" }, { "merges", new Hashtable { { "FNAME", fname } } } };
        }

        private void Serve()
        {
            while (true)
            {
                // Requests are handled one at a time on this one thread.
                var context = _listener.GetContext();
                var call = XDocument.Load(context.Request.InputStream).Root;
                var args = call.Element("params").Elements("param").Select(p => Read(p.Element("value"))).ToArray();
                string name = call.Element("methodName").Value;
                XElement answer;
                // The lock covers the recorded calls and the list and member state that Answer
                // reads and changes.
                lock (this)
                {
                    // Skip(1) leaves out the API key. A struct argument is written without outer
                    // braces, as in GROUPINGS={0={groups=News,id=7}}, and an empty struct gives an
                    // empty string, which shows as a doubled space.
                    Calls.Add(name + " " + string.Join(" ", args.Skip(1).Select(a => a is Hashtable ? string.Join(",", ((Hashtable)a).Keys.Cast<string>().OrderBy(k => k).Select(k => k + "=" + Flat(((Hashtable)a)[k]))) : Flat(a))));
                    // A key not starting with key- gets fault 104 in place of an answer. The call
                    // is still recorded above.
                    answer = !((string)args[0]).StartsWith("key-")
                        ? new XElement("fault", Write(new Hashtable { { "faultCode", 104 }, { "faultString", "Invalid API Key" } }))
                        : new XElement("params", new XElement("param", Write(Answer(name, args))));
                }
                byte[] body = Encoding.UTF8.GetBytes(new XElement("methodResponse", answer).ToString());
                context.Response.ContentType = "text/xml";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private object Answer(string name, object[] args)
        {
            // args[1] is the list id when it is a string. An unknown list reads as an empty member
            // set.
            string list = args.Length > 1 ? args[1] as string : null;
            var members = list != null && Members.ContainsKey(list) ? Members[list] : new Dictionary<string, Hashtable>();
            switch (name)
            {
                case "lists":
                    return new Hashtable { { "total", Lists.Count }, { "data", Lists.Select(l => (object)new Hashtable { { "id", l.Key }, { "web_id", 1 }, { "name", l.Value }, { "date_created", "2024-01-01 10:00:00" },
                        { "email_type_option", false }, { "use_awesomebar", true }, { "default_from_name", "Shop" }, { "default_from_email", "shop@a.example" }, { "default_subject", "" },
                        { "default_language", "en" }, { "list_rating", 0.0 }, { "stats", new Hashtable { { "member_count", members.Count } } }, { "modules", new object[0] } }).ToArray() } };
                case "listMembers":
                    // Any page above 0 returns nothing, so a client asking page after page stops
                    // after the first. Members are filtered by the status in args[2].
                    var found = (int)args[4] > 0 ? new object[0] : members.Where(m => (string)m.Value["status"] == (string)args[2])
                        .Select(m => (object)new Hashtable { { "email", m.Key }, { "reason", m.Value["reason"] }, { "reason_text", m.Value["reason_text"] } }).ToArray();
                    return new Hashtable { { "total", found.Length }, { "data", found } };
                case "listMemberInfo":
                    // Emails not on the list are skipped, and success counts only the ones found.
                    var infos = ((object[])args[2]).Cast<string>().Where(members.ContainsKey).Select(e => (object)new Hashtable
                        { { "id", e }, { "email", e }, { "status", members[e]["status"] }, { "member_rating", 3 }, { "merges", members[e]["merges"] } }).ToArray();
                    return new Hashtable { { "success", infos.Length }, { "errors", 0 }, { "data", infos } };
                case "listSubscribe":
                    var merges = (Hashtable)args[3];
                    // A new email is added as subscribed. In every case its merges are replaced by
                    // the struct sent in args[3].
                    if (!members.ContainsKey((string)args[2]))
                        Member(list, (string)args[2], "subscribed");
                    Members[list][(string)args[2]]["merges"] = merges;
                    return true;
                case "listUnsubscribe":
                    // Only the status changes, and the member stays in the list.
                    members[(string)args[2]]["status"] = "unsubscribed";
                    return true;
                case "listInterestGroupings":
                    // A single grouping with id 7 and one group, News. The tests select that
                    // grouping and expect it in GROUPINGS.
                    return new object[] { new Hashtable { { "id", 7 }, { "name", "Interests" }, { "form_field", "checkboxes" },
                        { "groups", new object[] { new Hashtable { { "bit", "1" }, { "name", "News" }, { "display_order", "1" }, { "subscribers", 0 } } } } } };
                default:
                    // Every other method gets the two merge vars, Email and First name.
                    return new object[] { new Hashtable { { "name", "Email" }, { "tag", "EMAIL" } }, new Hashtable { { "name", "First name" }, { "tag", "FNAME" } } };
            }
        }

        private static string Flat(object value)
        {
            // Keys are sorted so the recorded text does not depend on Hashtable order. Arrays are
            // joined with semicolons and scalars use the invariant culture, so false prints as
            // False.
            return value is Hashtable ? "{" + string.Join(",", ((Hashtable)value).Keys.Cast<string>().OrderBy(k => k).Select(k => k + "=" + Flat(((Hashtable)value)[k]))) + "}"
                : value is object[] ? string.Join(";", ((object[])value).Select(Flat)) : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static object Read(XElement value)
        {
            // A value element with no type child is an XML-RPC string, read from its text.
            var content = value.Elements().FirstOrDefault();
            if (content == null)
                return value.Value;
            switch (content.Name.LocalName)
            {
                case "i4":
                case "int":
                    return int.Parse(content.Value);
                case "boolean":
                    // XML-RPC booleans arrive as 1 or 0.
                    return content.Value == "1";
                case "struct":
                    var result = new Hashtable();
                    foreach (var member in content.Elements("member"))
                        result[member.Element("name").Value] = Read(member.Element("value"));
                    return result;
                case "array":
                    return content.Element("data").Elements("value").Select(Read).ToArray();
                default:
                    // string, double and any other type come back as text.
                    return content.Value;
            }
        }

        private static XElement Write(object value)
        {
            if (value is int)
                return new XElement("value", new XElement("int", value));
            // The invariant culture keeps the decimal separator the same on every machine.
            if (value is double)
                return new XElement("value", new XElement("double", ((double)value).ToString(CultureInfo.InvariantCulture)));
            if (value is bool)
                return new XElement("value", new XElement("boolean", (bool)value ? 1 : 0));
            if (value is Hashtable)
                return new XElement("value", new XElement("struct", ((Hashtable)value).Keys.Cast<string>().Select(k => new XElement("member", new XElement("name", k), Write(((Hashtable)value)[k])))));
            if (value is object[])
                return new XElement("value", new XElement("array", new XElement("data", ((object[])value).Select(Write))));
            // Anything not matched above is written as a string value.
            return new XElement("value", new XElement("string", value));
        }
    }

    /// <summary>
    /// Sets the module's licence component valid (the test's own call), points the setting of the service
    /// address at the service on this machine, stores the API key and adds two partners with contacts.
    /// </summary>
    public sealed class MailChimpData
    {
        /// <summary>
        /// The same single service serves every class that uses this fixture.
        /// </summary>
        public static readonly MailChimpService Service = MailChimpService.Instance;

        public MailChimpData()
        {
            // As a class fixture, this constructor runs once per test class, before its first
            // test.
            AddonFixture.SetComponentStatus("BOY_MAILCHIMP", SboLicenseStatus.Valid);
            Environment.SetEnvironmentVariable("MAILCHIMP_API_URL", Service.Url);
            // The database is shared, so the partners and contacts are inserted only the first
            // time.
            if (AddonFixture.Value("SELECT COUNT(*) FROM OCRD WHERE CardCode = 'C1'") != "0")
                return;
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType, GroupCode, frozenFor) VALUES ('C1', 'Alfa', 'C', 100, 'N'), ('L1', 'Beta', 'L', 100, 'N')");
            AddonFixture.Sql("INSERT INTO OCPR (CntctCode, CardCode, Name, E_MailL, U_BOY_18_BOUNCE, U_BOY_18_UNSUB) VALUES (1, 'C1', 'Ann', 'ann@a.example', 'N', 'N'), (2, 'C1', 'Bob', 'Bob@a.example', 'N', 'N'), (3, 'L1', 'Cid', 'cid@b.example', 'N', 'N')");
        }

        /// <summary>Empties the service and the module's tables, stores the key, and forgets every cached answer.</summary>
        public static void Reset(AddonFixture addon, string apiKey = "key-us1")
        {
            foreach (var form in new[] { "BOY_18_CONF", "BOY_18_MERGETAGS", "BOY_18_ADDSUB", "BOY_18_REPORT", "BOY_18_PROF", "134" })
            {
                // Each close removes one open instance of the form. The loop ends when close
                // reports an error, meaning none is left.
                while (!addon.Run("close " + form).StartsWith("[error]"))
                {
                }
            }
            Service.Reset();
            // L1, Newsletter, is the one list every test starts with.
            Service.Lists["L1"] = "Newsletter";
            AddonFixture.Sql("DELETE FROM [@BOY_18_MERGETAGS]");
            AddonFixture.Sql("UPDATE OCPR SET U_BOY_18_BOUNCE = 'N', U_BOY_18_UNSUB = 'N'");
            AddonFixture.Sql("DELETE FROM [@BOY_18_CONFIG]");
            AddonFixture.Sql("INSERT INTO [@BOY_18_CONFIG] (Code, Name, U_BOY_18_APIKEY, U_BOY_18_SECURE) VALUES ('Setup', 'Setup', '" + apiKey + "', 'N')");
            // Both caches are dropped so that the add-on reads the new key and lists, not answers
            // kept from an earlier test.
            ConfigurationController.RefreshCache();
            CacheController.ClearAllCache();
        }
    }
}
