using System;
using System.Threading;
using SAPbobsCOM;
using SBO.QuariFen.Control;
using SBO.DI.Metadata;
using SBO.Enviroment;
using Application = SAPbouiCOM.Application;
using SB1 = SAPbouiCOM;

namespace SBO.DI
{
    /// <summary>
    /// Used for connecting to SBO
    /// </summary>
    public abstract class Connection
    {
        /// <summary>
        /// Tries to create the DI company object up to three times, 100 ms apart. The third failure
        /// is not caught and propagates out.
        /// </summary>
        private static Company GetCompanyClass()
        {
            try
            {
                return new CompanyClass();
            }
            catch
            {
                try
                {
                    Thread.Sleep(100);
                    return new CompanyClass();
                }
                catch
                {
                    Thread.Sleep(100);
                    return new CompanyClass();
                }
            }
            
        }

        /// <summary>
        /// Used to connect to the current instance of SBO
        /// This method is supposed to be used when running as an addon, and not in debugging mode
        /// </summary>
        /// <param name="sboApplication">SBO Application, often stored into declared variable named SboApplication</param>
        /// <exception cref="DiConnectionException" />
        public static void Connect(Object sboApplication)
        {
            
            // The object must be a UI API Application. Any other type fails this cast with
            // InvalidCastException.
            Application sboApplicationSpecific = (Application)sboApplication;

            // get the cookie
            string cookie = SboCompany.GetContextCookie();
            // The cookie comes from the DI company and is exchanged through the running client for
            // a login context. That context is then given back to the same DI company.
            string connectionContext = GetConnectionContext(sboApplicationSpecific, cookie);

            SboCompany.SetSboLoginContext(connectionContext);

            // If the company is already connected, the new login context is set but no reconnect
            // is made.
            if (SboCompany.Connected == false)
            {
                if (SboCompany.Connect() != 0)
                    throw new DiConnectionException(GetLastError.ErrorNumberAndDescription);
            }
        }

        /// <summary>
        /// Same retry pattern as GetCompanyClass: three attempts, 100 ms apart, with the last
        /// exception propagating.
        /// </summary>
        private static string GetConnectionContext(Application sboApplicationSpecific , string cookie)
        {
            try
            {
                return sboApplicationSpecific.Company.GetConnectionContext(cookie);
            }
            catch
            {
                try
                {
                    Thread.Sleep(100);
                    return sboApplicationSpecific.Company.GetConnectionContext(cookie);
                }
                catch
                {
                    Thread.Sleep(100);
                    return sboApplicationSpecific.Company.GetConnectionContext(cookie);
                }
            }
        }

        /// <summary>
        /// Connect to the Company specified manually
        /// </summary>
        /// <param name="server">Server hostname</param>
        /// <param name="username">Username, SBO Username or SQL username if UseTrusted</param>
        /// <param name="password">Password, SBO Password or SQL password if UseTrusted</param>
        /// <param name="databaseName">SBO Company database name</param>
        /// <param name="licenseServer">SBO License Server</param>
        /// <param name="language">Client Language</param>
        /// <param name="serverType">ServerType</param>
        /// <exception cref="DiConnectionException" />
        public static void Connect(string server, string username, string password, string databaseName, string licenseServer, BoSuppLangs language, BoDataServerTypes serverType)
        {
            // These properties are assigned even when the company is already connected. In that
            // case they do not take effect until after a Disconnect.
            SboCompany.Server = server;
            SboCompany.UserName = username;
            SboCompany.Password = password;
            SboCompany.CompanyDB = databaseName;
            SboCompany.LicenseServer = licenseServer;
            SboCompany.language = language;
            SboCompany.DbServerType = serverType;

            if (SboCompany.Connected == false)
            {
                if (SboCompany.Connect() != 0)
                    throw new DiConnectionException(GetLastError.ErrorNumberAndDescription);
            }
        }

        /// <summary>
        /// Connect to the Company specified manually
        /// </summary>
        /// <param name="server">Server hostname</param>
        /// <param name="username">Username, SBO Username or SQL username if UseTrusted</param>
        /// <param name="password">Password, SBO Password or SQL password if UseTrusted</param>
        /// <param name="databaseName">SBO Company database name</param>
        /// <param name="dbUsername">Database Username</param>
        /// <param name="dbPassword">Database Password</param>
        /// <param name="licenseServer">SBO License Server</param>
        /// <param name="useTrusted">Use windows trusted connection</param>
        /// <param name="language">Client Language</param>
        /// <param name="serverType">ServerType</param>
        /// <exception cref="DiConnectionException" />
        public static void Connect(string server, string username, string password, string databaseName, string dbUsername, string dbPassword, string licenseServer, bool useTrusted, BoSuppLangs language, BoDataServerTypes serverType)
        {
            SboCompany.Server = server;
            SboCompany.UserName = username;
            SboCompany.Password = password;
            SboCompany.CompanyDB = databaseName;
            SboCompany.DbUserName = dbUsername;
            SboCompany.DbPassword = dbPassword;
            SboCompany.LicenseServer = licenseServer;
            SboCompany.UseTrusted = useTrusted;
            SboCompany.language = language;
            SboCompany.DbServerType = serverType;

            if (SboCompany.Connected == false)
            {
                if (SboCompany.Connect() != 0)
                    throw new DiConnectionException(GetLastError.ErrorNumberAndDescription);
            }
        }

        /// <summary>
        /// Recordset including a list of the companydatabases on the server specified
        /// </summary>
        /// <param name="server">Server hostname</param>
        public static Recordset GetCompanyList(string server)
        {
            // Builds a separate, unconnected company object just for this query. It does not use
            // or change SboCompany.
            Company company = new CompanyClass { Server = server };
            return company.GetCompanyList();
        }

        /// <summary>
        /// DisConnect from the current DB
        /// </summary>
        public static void Disconnect()
        {
            // Disconnecting when not connected does nothing, and the caches are left as they are.
            if (!SboCompany.Connected) return;
            SboCompany.Disconnect();
            // Caches are cleared after Disconnect, so the next connection, possibly to another
            // database, reloads the metadata.
            UserDefinedTables.ClearCache();
            UserDefinedFields.ClearCache();
            UserDefinedKeys.ClearCache();
            UserDefinedObjects.ClearCache();
            DatabaseInformationController.ClearCache();
            PartnerInformationController.ClearCache();
            UserInformation.ClearCache();
            SboVersion.ClearCache();
            Businesslogic.B1CompanyInfo.ClearCache();
        }

        /// <summary>
        /// Initialized when the class is first used, so a failure in GetCompanyClass surfaces as a
        /// type initializer exception.
        /// </summary>
        static Company _sboCompany = GetCompanyClass();

        /// <summary>
        /// Connects to the database with the settings used by SBO
        /// </summary>
        public static Company SboCompany
        {
            get { return _sboCompany; }
            set { _sboCompany = value; }
        }
    }
}
