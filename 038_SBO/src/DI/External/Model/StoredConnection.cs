using System.Xml.Serialization;

namespace SBO.DI.External.Model
{
    /// <summary>
    /// [SAP DI API] Management of login settings, used by the Login Manager
    /// </summary>
    [XmlRoot("LoginSettings")]
    public class StoredConnection
    {
        /// <summary>
        /// Intialize connection variables and set values
        /// </summary>
        /// <param name="path">Save path of login settings</param>
        /// <param name="name">User UI title</param>
        /// <param name="server">Server name</param>
        /// <param name="serverType">SAP Server type</param>
        /// <param name="username">Server/DB username</param>
        /// <param name="password">Server/DB password</param>
        /// <param name="licenseServer">License server name</param>
        /// <param name="licenseServerPort">License server port</param>
        /// <param name="database">Database</param>
        /// <param name="language">Login Language</param>
        public StoredConnection(string path, string name, string server, string serverType, string username,
                                string password, string licenseServer, int licenseServerPort, string database,
                                string language)
        {
            // Holds one saved login entry, serialized as a LoginSettings XML element.
            Path = path;
            Name = name;
            Server = server;
            ServerType = serverType;
            Username = username;
            Password = password;
            LicenseServer = licenseServer;
            LicenseServerPort = licenseServerPort;
            Database = database;
            Language = language;
        }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor.
        /// </summary>
        public StoredConnection()
        { }

        /// <summary>
        /// Local Path to save login info at on disk
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Shown btn on UI for login
        /// </summary>
        [XmlElement("Name")]
        public string Name { get; set; }

        /// <summary>
        /// SAP server name or address
        /// </summary>
        [XmlElement("Server")]
        public string Server { get; set; }

        /// <summary>
        /// SAP Server type
        /// </summary>
        [XmlElement("ServerType")]
        public string ServerType { get; set; }

        /// <summary>
        /// Inner Server or DB-instance username determined by server type
        /// </summary>
        [XmlElement("Username")]
        public string Username { get; set; }

        /// <summary>
        /// Inner Server or DB-instance password determined by server type
        /// </summary>
        [XmlElement("Password")]
        public string Password { get; set; }

        /// <summary>
        /// License server name or address
        /// </summary>
        [XmlElement("LicenseServer")]
        public string LicenseServer { get; set; }

        /// <summary>
        /// License server port
        /// </summary>
        [XmlElement("LicensePort")]
        public int LicenseServerPort { get; set; }

        /// <summary>
        /// Name of company label (DB-instance)
        /// </summary>
        [XmlElement("DbName")]
        public string Database { get; set; }

        /// <summary>
        /// Login language
        /// </summary>
        [XmlElement("Language")]
        public string Language { get; set; }

        /// <summary>
        /// Port 0 counts as unset. Server "lic", port 30000 gives "lic:30000"; port 0 gives "lic".
        /// </summary>
        public string LicenseServerAndPort
        {
            get
            {
                string licenseServerAndPort = LicenseServer;
                if (LicenseServerPort != 0)
                {
                    licenseServerAndPort = licenseServerAndPort + ":" + LicenseServerPort;
                }

                return licenseServerAndPort;
            }
        }

        public override string ToString()
        {
            // Lists and combo boxes use this text when showing the entry.
            return Name;
        }
    }
}
