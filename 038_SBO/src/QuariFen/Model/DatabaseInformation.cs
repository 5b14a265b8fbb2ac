/*
 * Carries a company database's connection details, fixed at construction by private setters, and
 * turns them into an ADO.NET-style connection string. The older constructor always turns
 * integrated security off; the newer one takes it as a flag. GetConnectionString returns null for
 * DB2, Sybase and MaxDB, and a SQL Server style string for every other server type.
 */
using System;
using System.Text;
using SBO.UI;
using System.Windows.Forms;
using System.Security.Cryptography;
using SAPbobsCOM;
using SBO.QuariFen.LRF;

namespace SBO.QuariFen.Model
{
    public class DatabaseInformation
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseInformation"/> class.
        /// </summary>
        /// <param name="databaseUsername">The database username.</param>
        /// <param name="databasePassword">The database password.</param>
        /// <param name="server">The server.</param>
        /// <param name="database">The database.</param>
        /// <param name="dataServerType">Type of the data server.</param>

        [Obsolete("20120723 - Use overload that use integrated security")]
        public DatabaseInformation(string databaseUsername, string databasePassword, string server, string database, BoDataServerTypes dataServerType)
        {
            DatabaseUsername = databaseUsername;
            Database = database;
            Server = server;
            DatabasePassword = databasePassword;
            DataServerType = dataServerType;
            // The obsolete overload cannot ask for integrated security.
            UseIntegratedSecurity = false;
        }

        public DatabaseInformation( string databaseUsername, string databasePassword, bool useIntegratedSecurity, string server, string database, BoDataServerTypes dataServerType)
        {
            UseIntegratedSecurity = useIntegratedSecurity;
            DatabaseUsername = databaseUsername;
            Database = database;
            Server = server;
            DatabasePassword = databasePassword;
            DataServerType = dataServerType;
        }

        /// <summary>
        /// Gets a value indicating whether to use Integrated Security.
        /// </summary>
        public bool UseIntegratedSecurity { get; private set; }


        /// <summary>
        /// Gets the type of the data server.
        /// </summary>
        /// <value>The type of the data server.</value>
        public BoDataServerTypes DataServerType { get; private set; }


        /// <summary>
        /// Gets the server.
        /// </summary>
        /// <value>The server.</value>
        public string Server { get; private set; }


        /// <summary>
        /// Gets the database.
        /// </summary>
        /// <value>The database.</value>
        public string Database { get; private set; }

        /// <summary>
        /// Gets the database username.
        /// </summary>
        /// <value>The database username.</value>
        public string DatabaseUsername { get; private set; }

        /// <summary>
        /// Gets the database password.
        /// </summary>
        /// <value>The database password.</value>
        public string DatabasePassword { get; private set; }

        public string GetConnectionString() {
            switch (DataServerType) {
                case BoDataServerTypes.dst_DB_2:
                case BoDataServerTypes.dst_SYBASE:
                case BoDataServerTypes.dst_MAXDB:
                    // These server types get no connection string, so callers must handle null.
                    return null;
                default:
                    StringBuilder builder = new StringBuilder();
                    // With integrated security, the stored user name and password are ignored. For
                    // example, server SRV and database DB give Data Source=SRV;Initial Catalog=DB;
                    // Integrated Security = SSPI;
                    if (UseIntegratedSecurity) {
                        builder.AppendFormat("Data Source={0};", Server);
                        builder.AppendFormat("Initial Catalog={0};", Database);
                        builder.AppendFormat(" Integrated Security = SSPI;");
                    }
                    else {
                        // Otherwise the credentials are written as given. Server SRV, database DB,
                        // user u and password p give Data Source=SRV;Initial Catalog=DB;User
                        // Id=u;Password=p;
                        builder.AppendFormat("Data Source={0};", Server);
                        builder.AppendFormat("Initial Catalog={0};", Database);
                        builder.AppendFormat("User Id={0};", DatabaseUsername);
                        builder.AppendFormat("Password={0};", DatabasePassword);
                    }
                    return builder.ToString();
            }
        }
    }
}
