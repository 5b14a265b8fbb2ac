/*
 * Prepares a SQL Server connection to the VELREVIK database and makes sure the database, its five
 * tables and some columns that existing tables may lack are in place. ConnectToDatabase runs that
 * check once, building SQL text from the Tables name constants and running each statement through
 * ExecuteSqlCommand or ExecuteSqlScalar, then caches a connection that names the database until
 * ClearCache resets the flag. The setup steps share the static _connection, and the helpers open
 * it before each statement and close it after, so it is closed between calls.
 * CreateConnectionString builds every connection string, including those for the separate
 * connections that GetConnection and CheckDatabaseExists create.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using VELREVIK.Model;

namespace VELREVIK.Control
{
    /// <summary>
    /// All members are static, so the cached connection and its flag are shared by every caller in
    /// the process.
    /// </summary>
    public class DatabaseController
    {
        /// <summary>
        /// Name constants for the database, its tables and columns; each nested Uid is a table name
        /// and each Fields member a column name, pasted into the SQL text built below.
        /// </summary>
        public struct Tables
        {
            /// <summary>
            /// Several statements below hardcode [VELREVIK], so changing this alone leaves them
            /// pointing at the old name.
            /// </summary>
            public const string DatabaseName = "VELREVIK";

            /// <summary>
            /// Used by CreateCompanyTable and VerifyDatabaseColumnsForB1Time.
            /// </summary>
            public struct Company
            {
                public const string Uid = "Company";

                public struct Fields
                {
                    public const string Id = "Id";
                    public const string Username = "Username";
                    public const string Password = "Password";
                    public const string DatabaseName = "DatabaseName";
                    public const string HumanName = "HumanName";
                    public const string RemoteAccess = "RemoteAccess";
                    public const string OverwrittenGuid = "OverwrittenGuid";
                }
            }

            public struct Config
            {
                public const string Uid = "Config";

                public struct Fields
                {
                    public const string Id = "Id";
                    public const string Guid = "Guid";
                    public const string RemoteAccessUri = "RemoteAccessUri";
                    public const string RemoteAccessPassword = "RemoteAccessPassword";
                }
            }

            /// <summary>
            /// The Key column gets a UNIQUE constraint in CreateExtendedStorageTable, so a key can
            /// appear at most once.
            /// </summary>
            public struct ExtendedStorage
            {
                public const string Uid = "ExtendedStorage";

                public struct Fields
                {
                    public const string Key = "Key";
                    public const string Value = "Value";
                }
            }

            /// <summary>
            /// The table name is "Plugins", not the struct name; Identifier is declared UNIQUE when
            /// the table is created.
            /// </summary>
            public struct PluginTable
            {
                public const string Uid = "Plugins";

                public struct Fields
                {
                    public const string Identifier = "Identifier";
                    public const string Name = "Name";
                    public const string Binary = "Binary";
                    public const string Version = "Version";
                    public const string Dlls = "Dlls";
                    public const string Description = "Description";
                    public const string MoreInformation = "MoreInformation";
                    public const string RequireLicense = "RequireLicense";
                    public const string PartnerName = "PartnerName";
                    public const string PartnerEmail = "PartnerEmail";
                    public const string ParentMinVersion = "ParentMinVersion";
                    public const string IsElderixPlugin = "IsElderixPlugin";
                    public const string Is64BitPlugin = "Is64BitPlugin";
                    
                }
            }

            public struct Schedules
            {
                public const string Uid = "Schedules";

                public struct Fields
                {
                    public const string Id = "Id";
                    public const string Name = "Name";
                    public const string ComponentName = "ComponentName";
                    public const string RecuringType = "RecuringType";
                    public const string EndType = "EndType";
                    public const string StartDate = "StartDate";
                    public const string Interval = "Interval";
                    public const string EndDate = "EndDate";
                    public const string Monday = "Monday";
                    public const string Tuesday = "Tuesday";
                    public const string Wednesday = "Wednesday";
                    public const string Thursday = "Thursday";
                    public const string Friday = "Friday";
                    public const string Saturday = "Saturday";
                    public const string Sunday = "Sunday";
                    public const string DayInMonth = "DayInMonth";
                    public const string CompanyId = "CompanyId";
                    public const string ComponentRelativePath = "ComponentRelativePath";
                    public const string SuccessEmail = "SuccessEmail";
                    public const string ErrorEmail = "ErrorEmail";
                    public const string LastUpdated = "LastUpdated";
                    public const string ConfigurationId = "ConfigurationId";
                }
            }
        }

        /// <summary>
        /// The shared connection used by all setup steps; it has no database name while setup runs
        /// and names VELREVIK after ConnectToDatabase succeeds.
        /// </summary>
        private static SqlConnection _connection;
        /// <summary>
        /// True once setup has succeeded; while true, ConnectToDatabase returns _connection without
        /// contacting the server.
        /// </summary>
        private static bool _connectionOk;

        /// <summary>
        /// Forces the next ConnectToDatabase to build a fresh connection and rerun every create and
        /// column check. The old connection object is only replaced, not closed or disposed here.
        /// </summary>
        public static void ClearCache()
        {
            _connectionOk = false;
        }

        /// <summary>
        /// The first connection string has no database name because VELREVIK may not exist yet.
        /// Only after the database, tables and added columns are in place is the connection rebuilt
        /// with database=VELREVIK and cached. _connectionOk is set only when every step succeeds.
        /// </summary>
        public static SqlConnection ConnectToDatabase(DatabaseInformation databaseInformation, bool handleException = true)
        {
            // On later calls the DatabaseInformation argument is ignored and the cached connection
            // is returned, even when the argument names another server or user.
            if (!_connectionOk)
            {
                try
                {
                    var connectionString = CreateConnectionString(databaseInformation,false);
                    _connection = new SqlConnection(connectionString);
                    // This order is needed: the tables must exist before the two column checks run
                    // ALTER TABLE against them.
                    VerifyDatabaseExistAndCreateIfNot(databaseInformation);
                    VerifyDatabaseColumnsForB1Time();
                    VerifyDatabaseColumns64BitProcess();
                    connectionString = CreateConnectionString(databaseInformation,true);
                    // Replaces the catalog-less setup connection with one that names VELREVIK;
                    // this is the object callers receive.
                    _connection = new SqlConnection(connectionString);
                    _connectionOk = true;
                }
                catch (Exception ex)
                {
                    // Keeps the next call retrying the full setup instead of returning the
                    // half-built connection.
                    _connectionOk = false;
                    // Message boxes are shown only when the caller allows it and the process runs
                    // interactively; in services or with handleException false, the exception is
                    // wrapped and rethrown instead.
                    if (handleException && Environment.UserInteractive)
                    {
                        // Both sides are upper-cased, so the server's permission error matches
                        // whatever casing it uses.
                        if (ex.Message.ToUpperInvariant().Contains("CREATE DATABASE permission denied".ToUpperInvariant()))
                        {
                            // Answering Yes shows the full exception text including the stack
                            // trace; No closes the dialog and nothing else happens.
                            var toViewMessage = MessageBox.Show("Could not create VELREVIK database - do not have the permissions needed for creating a database. Please change the permissions to allow database creation. View extendend error?", "Error", MessageBoxButtons.YesNo);
                            switch (toViewMessage)
                            {
                                case DialogResult.Yes:
                                    MessageBox.Show(ex.ToString());
                                    break;
                            }
                        }
                        else
                        {
                            MessageBox.Show("Could not connect to VELREVIK database: " + ex.Message);
                        }
                    }
                    else
                    {
                        throw new Exception("Could not connect to database",ex);
                    }
                    // Reached only after a message box has been shown, so a null result means the
                    // user was already told about the failure.
                    return null;
                }
            }
            return _connection;

        }

        /// <summary>
        /// Adds HumanName, RemoteAccess and OverwrittenGuid to an existing Company table. Only
        /// HumanName is probed, so the three columns are added in one ALTER or not at all.
        /// </summary>
        private static void VerifyDatabaseColumnsForB1Time()
        {
            var query = new StringBuilder();
            // USE is needed because _connection has no database name while setup runs.
            query.AppendFormat("USE [{0}]", Tables.DatabaseName);
            // COL_LENGTH yields NULL when the column is absent. A table made by CreateCompanyTable
            // already has HumanName, so this batch then does nothing.
            query.AppendFormat(" IF COL_LENGTH('{0}','{1}') IS NULL", Tables.Company.Uid, Tables.Company.Fields.HumanName);
            query.AppendFormat(" BEGIN");//HUMANNAME,REMOTEACCESS,OVERWRITTENGUID
            query.AppendFormat(" ALTER TABLE {0}", Tables.Company.Uid);
            query.AppendFormat(" ADD ");
            query.AppendFormat(" {0} nvarchar(128),", Tables.Company.Fields.HumanName);
            query.AppendFormat(" {0} char(1),", Tables.Company.Fields.RemoteAccess);
            query.AppendFormat(" {0} nvarchar(38)", Tables.Company.Fields.OverwrittenGuid);
            query.AppendFormat(" END");
            try
            {
                ExecuteSqlCommand(new SqlCommand(query.ToString(), _connection));
            }
            finally
            {
                // Leaves the shared connection closed even when the statement throws, so the next
                // step can open it again.
                if (_connection.State == ConnectionState.Open)
                    _connection.Close();
            }
        }
        /// <summary>
        /// Adds Is64BitPlugin to an existing Plugins table; tables made by CreatePluginTable
        /// already have it.
        /// </summary>
        private static void VerifyDatabaseColumns64BitProcess()
        {

            var query = new StringBuilder();
            query.AppendFormat("USE [{0}]", Tables.DatabaseName);
            query.AppendFormat(" IF COL_LENGTH('{0}','{1}') IS NULL", Tables.PluginTable.Uid, Tables.PluginTable.Fields.Is64BitPlugin);
            query.AppendFormat(" BEGIN"); 
            query.AppendFormat(" ALTER TABLE {0}", Tables.PluginTable.Uid);
            query.AppendFormat(" ADD ");
            // The DEFAULT 'N' lets SQL Server add a NOT NULL column to a table that already has
            // rows, filling each existing row with 'N'.
            query.AppendFormat(" {0} nvarchar(1) NOT NULL DEFAULT 'N' ", Tables.PluginTable.Fields.Is64BitPlugin);
            query.AppendFormat(" END");          
            try
            {
                ExecuteSqlCommand(new SqlCommand(query.ToString(), _connection));
            }
            finally
            {
                if (_connection.State == ConnectionState.Open)
                    _connection.Close();
            }
        }

        /// <summary>
        /// Returns false only in the interactive, handled case; when handleException is false or
        /// the process is not interactive, the connection error is thrown instead.
        /// </summary>
        public static bool CanConnectToDatabase(DatabaseInformation databaseInformation, bool handleException = true)
        {
            return ConnectToDatabase(databaseInformation, handleException) != null;
        }

        /// <summary>
        /// Creates the database when absent, then creates any missing tables; each Create call
        /// checks for its own table first, so running this again on a complete database changes
        /// nothing.
        /// </summary>
        private static void VerifyDatabaseExistAndCreateIfNot(DatabaseInformation databaseInformation)
        {
            if (!CheckDatabaseExists(databaseInformation))
            {
                try
                {
                    // _connection must be closed here; ExecuteSqlCommand and the other helpers
                    // open it themselves and would fail on an open connection.
                    _connection.Open();
                    new SqlCommand("CREATE DATABASE [VELREVIK]", _connection).ExecuteNonQuery();
                    // The connection is closed right after this, so every later statement selects
                    // the database itself with USE.
                    _connection.ChangeDatabase("VELREVIK");
                }
                finally
                {
                    if (_connection.State == ConnectionState.Open)
                        _connection.Close();
                }
            }
            CreatePluginTable();
            CreateConfigTable();
            CreateSchedulesTable();
            CreateCompanyTable();
            CreateExtendedStorageTable();
        }

        /// <summary>
        /// Answers through the shared _connection, so ConnectToDatabase must have assigned it
        /// first. The database name is bracket-escaped ("a]b" becomes "[a]]b]") and the table name
        /// is sent as a parameter, not as SQL text.
        /// </summary>
        public static bool DoesTableExist(string databaseName, string tableName)
        {
            var query = new StringBuilder();
            query.AppendFormat(" USE [{0}] ", (databaseName ?? string.Empty).Replace("]", "]]"));
            query.AppendFormat(" IF EXISTS (SELECT 1 ");
            query.AppendFormat("     FROM INFORMATION_SCHEMA.TABLES ");
            // INFORMATION_SCHEMA.TABLES lists views as well as tables, and the match ignores the
            // schema, so a view or a table in another schema with this name also counts as
            // present.
            query.AppendFormat("     WHERE TABLE_NAME=@tableName) ");
            query.AppendFormat("         SELECT 'true' ");
            query.AppendFormat(" ELSE ");
            query.AppendFormat("         SELECT 'false' ");
            var command = new SqlCommand(query.ToString(), _connection);
            command.Parameters.AddWithValue("@tableName", (object)tableName ?? DBNull.Value);
            // The batch returns the text 'true' or 'false', which Convert.ToBoolean turns into the
            // bool result.
            var result = Convert.ToBoolean(ExecuteSqlScalar(command));
            return result;
        }

        private static void CreateConfigTable()
        {
            // The table and its single row are created together, so an existing Config table is
            // left as it is, row included.
            if (!DoesTableExist(Tables.DatabaseName, Tables.Config.Uid))
            {
                var query = new StringBuilder();
                query.AppendFormat("USE [{0}]", Tables.DatabaseName);
                query.AppendFormat("CREATE TABLE [dbo].[{0}](", Tables.Config.Uid);
                query.AppendFormat("[{0}] [int],", Tables.Config.Fields.Id);
                query.AppendFormat("[{0}] [nvarchar](38),", Tables.Config.Fields.Guid);
                query.AppendFormat("[{0}] [nvarchar](max),", Tables.Config.Fields.RemoteAccessUri);
                
                query.AppendFormat("[{0}] [nvarchar](254)" , Tables.Config.Fields.RemoteAccessPassword);
                query.AppendFormat(") ON [PRIMARY]");
                ExecuteSqlCommand(new SqlCommand(query.ToString(), _connection));

                query = new StringBuilder();
                query.AppendFormat("USE [{0}]", Tables.DatabaseName);
                // Seeds one row with Id 1 and a freshly generated GUID; because this runs only
                // when the table is created, each database gets one GUID that later starts keep.
                query.AppendFormat("INSERT INTO [{0}] ({1}, {2}) VALUES ({3}, '{4}')", Tables.Config.Uid, Tables.Config.Fields.Id, Tables.Config.Fields.Guid, 1, Guid.NewGuid());
                ExecuteSqlCommand(new SqlCommand(query.ToString(), _connection));
            }
        }

        /// <summary>
        /// Every column is NOT NULL, so inserts must supply all thirteen values, Is64BitPlugin
        /// included.
        /// </summary>
        private static void CreatePluginTable()
        {
            if (!DoesTableExist(Tables.DatabaseName, Tables.PluginTable.Uid))
            {
                var query = new StringBuilder();
                query.AppendFormat("USE [{0}]", Tables.DatabaseName);
                query.AppendFormat("CREATE TABLE [dbo].[{0}](", Tables.PluginTable.Uid);
                // UNIQUE on Identifier means a second plugin row with the same identifier is
                // rejected by the server.
                query.AppendFormat("[{0}] [nvarchar](100) NOT NULL UNIQUE,", Tables.PluginTable.Fields.Identifier);
                query.AppendFormat("[{0}] [nvarchar](254) NOT NULL,", Tables.PluginTable.Fields.Name);
                query.AppendFormat("[{0}] [nvarchar](254) NOT NULL,", Tables.PluginTable.Fields.Description);
                query.AppendFormat("[{0}] [nvarchar](254) NOT NULL,", Tables.PluginTable.Fields.MoreInformation);
                query.AppendFormat("[{0}] [varbinary](max) NOT NULL,", Tables.PluginTable.Fields.Binary);
                query.AppendFormat("[{0}] [nvarchar](50) NOT NULL,", Tables.PluginTable.Fields.Version);
                query.AppendFormat("[{0}] [nvarchar](max) NOT NULL,", Tables.PluginTable.Fields.Dlls);
                query.AppendFormat("[{0}] [nvarchar](254) NOT NULL,", Tables.PluginTable.Fields.PartnerName);
                query.AppendFormat("[{0}] [nvarchar](254) NOT NULL,", Tables.PluginTable.Fields.PartnerEmail);
                query.AppendFormat("[{0}] [nvarchar](50) NOT NULL,", Tables.PluginTable.Fields.ParentMinVersion);
                query.AppendFormat("[{0}] [nvarchar](1) NOT NULL,", Tables.PluginTable.Fields.IsElderixPlugin);
                query.AppendFormat("[{0}] [nvarchar](1) NOT NULL,", Tables.PluginTable.Fields.Is64BitPlugin);
                query.AppendFormat("[{0}] [nvarchar](1) NOT NULL", Tables.PluginTable.Fields.RequireLicense);
                query.AppendFormat(") ON [PRIMARY]");
                ExecuteSqlCommand(new SqlCommand(query.ToString(), _connection));
            }
            
        }

        /// <summary>
        /// Id is an identity column, so inserts leave it out and the server numbers rows from 1
        /// upward.
        /// </summary>
        private static void CreateSchedulesTable()
        {
            if (!DoesTableExist(Tables.DatabaseName, Tables.Schedules.Uid))
            {
                var query = new StringBuilder();
                query.AppendFormat(" USE [VELREVIK]");
                query.AppendFormat(" CREATE TABLE [dbo].[{0}](", Tables.Schedules.Uid);
                query.AppendFormat(" [{0}] [int] IDENTITY(1,1) PRIMARY KEY,", Tables.Schedules.Fields.Id);
                query.AppendFormat(" [{0}] [nvarchar](254) NOT NULL,", Tables.Schedules.Fields.Name);
                query.AppendFormat(" [{0}] [nvarchar](254) NOT NULL,", Tables.Schedules.Fields.ComponentName);
                query.AppendFormat(" [{0}] [int] NOT NULL,", Tables.Schedules.Fields.RecuringType);
                query.AppendFormat(" [{0}] [int] NOT NULL,", Tables.Schedules.Fields.EndType);
                query.AppendFormat(" [{0}] [datetime] NOT NULL,", Tables.Schedules.Fields.StartDate);
                query.AppendFormat(" [{0}] [datetime] NOT NULL,", Tables.Schedules.Fields.EndDate);
                query.AppendFormat(" [{0}] [nvarchar](1) NOT NULL,", Tables.Schedules.Fields.Monday);
                query.AppendFormat(" [{0}] [nvarchar](1) NOT NULL,", Tables.Schedules.Fields.Tuesday);
                query.AppendFormat(" [{0}] [nvarchar](1) NOT NULL,", Tables.Schedules.Fields.Wednesday);
                query.AppendFormat(" [{0}] [nvarchar](1) NOT NULL,", Tables.Schedules.Fields.Thursday);
                query.AppendFormat(" [{0}] [nvarchar](1) NOT NULL,", Tables.Schedules.Fields.Friday);
                query.AppendFormat(" [{0}] [nvarchar](1) NOT NULL,", Tables.Schedules.Fields.Saturday);
                query.AppendFormat(" [{0}] [nvarchar](1) NOT NULL,", Tables.Schedules.Fields.Sunday);
                query.AppendFormat(" [{0}] [int] NOT NULL, ", Tables.Schedules.Fields.DayInMonth);
                query.AppendFormat(" [{0}] [int] NOT NULL,", Tables.Schedules.Fields.CompanyId);
                query.AppendFormat(" [{0}] [int] NOT NULL,", Tables.Schedules.Fields.Interval);
                query.AppendFormat(" [{0}] [datetime] NOT NULL, ", Tables.Schedules.Fields.LastUpdated);
                query.AppendFormat(" [{0}] [nvarchar](254) NOT NULL,", Tables.Schedules.Fields.ComponentRelativePath);
                query.AppendFormat(" [{0}] [nvarchar](254) NOT NULL,", Tables.Schedules.Fields.SuccessEmail);
                query.AppendFormat(" [{0}] [nvarchar](100) NOT NULL,", Tables.Schedules.Fields.ConfigurationId);
                // ErrorEmail is the last column and the only nullable one in this table; all other
                // columns must be supplied on insert.
                query.AppendFormat(" [{0}] [nvarchar](254)) ON [PRIMARY]", Tables.Schedules.Fields.ErrorEmail);
                ExecuteSqlCommand(new SqlCommand(query.ToString(), _connection));
            }
        }

        /// <summary>
        /// The three columns that VerifyDatabaseColumnsForB1Time adds are already in this
        /// definition and are nullable, so a new table and an upgraded one end with the same
        /// nullable columns.
        /// </summary>
        private static void CreateCompanyTable()
        {
            if (!DoesTableExist(Tables.DatabaseName, Tables.Company.Uid))
            {
                var query = new StringBuilder();
                query.AppendFormat(" USE [VELREVIK]");
                query.AppendFormat(" CREATE TABLE [dbo].[{0}](", Tables.Company.Uid);
                query.AppendFormat(" [{0}] [int] IDENTITY(1,1) PRIMARY KEY,", Tables.Company.Fields.Id);
                query.AppendFormat(" [{0}] [nvarchar](254) NOT NULL,", Tables.Company.Fields.Username);
                // Password allows up to 3000 characters, well beyond the 254 of the other text
                // columns.
                query.AppendFormat(" [{0}] [nvarchar](3000) NOT NULL,", Tables.Company.Fields.Password);
                query.AppendFormat(" [{0}] [nvarchar](128),", Tables.Company.Fields.HumanName); // Human Company Name
                query.AppendFormat(" [{0}] [char](1),", Tables.Company.Fields.RemoteAccess);
                query.AppendFormat(" [{0}] [nvarchar](38),", Tables.Company.Fields.OverwrittenGuid);
                query.AppendFormat(" [{0}] [nvarchar](254) NOT NULL", Tables.Company.Fields.DatabaseName);
                query.AppendFormat(" ) ON [PRIMARY]");
                ExecuteSqlCommand(new SqlCommand(query.ToString(), _connection));
            }
        }

        /// <summary>
        /// Key/Value store in which each key appears at most once.
        /// </summary>
        private static void CreateExtendedStorageTable()
        {
            if (!DoesTableExist(Tables.DatabaseName, Tables.ExtendedStorage.Uid))
            {
                var query = new StringBuilder();
                query.AppendFormat(" USE [VELREVIK]");
                query.AppendFormat(" CREATE TABLE [dbo].[{0}](", Tables.ExtendedStorage.Uid);
                query.AppendFormat(" [{0}] [nvarchar](254) NOT NULL,", Tables.ExtendedStorage.Fields.Key);
                query.AppendFormat(" [{0}] [nvarchar](max) NOT NULL", Tables.ExtendedStorage.Fields.Value);
                query.AppendFormat(" ) ON [PRIMARY]");
                // The table and its constraint are created in one batch, so the constraint is
                // added only when the table is new. The constraint name UniqueKey must not already
                // be used by another object in the schema.
                query.AppendFormat("ALTER TABLE [dbo].[{0}] ADD CONSTRAINT UniqueKey UNIQUE([{1}])", Tables.ExtendedStorage.Uid, Tables.ExtendedStorage.Fields.Key);
                ExecuteSqlCommand(new SqlCommand(query.ToString(), _connection));
            }
        }

        /// <summary>
        /// Runs on its own catalog-less connection rather than _connection, so it works before
        /// VELREVIK exists.
        /// </summary>
        public static bool CheckDatabaseExists(DatabaseInformation databaseInformation)
        {
            var connectionString = CreateConnectionString(databaseInformation,false);
            var connection = new SqlConnection(connectionString);
            var query = string.Format("SELECT database_id FROM sys.databases WHERE Name = '{0}'", Tables.DatabaseName);
            var dbId = ExecuteSqlScalar(new SqlCommand(query, connection));
            // ExecuteScalar returns null when the query yields no row, so a null id means no
            // database with that name exists.
            return dbId != null;
        }

        /// <summary>
        /// Expects a closed connection: Open throws on one that is already open. The finally closes
        /// it again whether the statement succeeds or fails, which is what lets the shared
        /// _connection serve one statement after another.
        /// </summary>
        public static void ExecuteSqlCommand(SqlCommand command)
        {
            try
            {
                command.Connection.Open();
                command.ExecuteNonQuery();
            }
            finally
            {
                if (command.Connection.State == ConnectionState.Open)
                    command.Connection.Close();
            }
        }
		
		/// <summary>
		/// Same open-execute-close pattern as ExecuteSqlCommand, returning the first column of the
		/// first row, null when there are no rows, or DBNull when that value is NULL.
		/// </summary>
		public static object ExecuteSqlScalar(SqlCommand command)
        {
            try
            {
                command.Connection.Open();
                var resultScalar = command.ExecuteScalar();
	            return resultScalar;
            }
            finally
            {
                // Runs after the return value is taken, so the connection is closed before the
                // caller sees the result.
                if (command.Connection.State == ConnectionState.Open)
                    command.Connection.Close();
            }
        }

        /// <summary>
        /// Each call returns a new connection, with the database name when initalCatalog is true. It
        /// is separate from the cached _connection.
        /// </summary>
        public static SqlConnection GetConnection(DatabaseInformation databaseInformation, bool initalCatalog)
        {
            return new SqlConnection(CreateConnectionString(databaseInformation,initalCatalog));
        }

        /// <summary>
        /// Example with TrustedConnection, Username "u", ServerUrl "srv", Timeout 15 and
        /// initalCatalog true: "user
        /// id=u;Trusted_Connection=True;server=srv;database=VELREVIK;connection timeout=15". User,
        /// password and server values are quoted where needed, so a ';' stays inside its value.
        /// </summary>
        private static string CreateConnectionString(DatabaseInformation databaseInformation, bool initalCatalog)
        {
            var connectionString = new StringBuilder();
            // AppendKeyValuePair quotes the value when it contains ';', '=' or quotes, so such
            // characters in the user name cannot start a new key.
            DbConnectionStringBuilder.AppendKeyValuePair(connectionString, "user id", databaseInformation.Username);
            connectionString.Append(";");
            // With a trusted connection no password is written; the user id above is still
            // included.
            if (databaseInformation.TrustedConnection)
            {
                connectionString.AppendFormat("Trusted_Connection=True;");
            }
            else
            {
                DbConnectionStringBuilder.AppendKeyValuePair(connectionString, "password", databaseInformation.Password);
                connectionString.Append(";");
            }
            DbConnectionStringBuilder.AppendKeyValuePair(connectionString, "server", databaseInformation.ServerUrl);
            connectionString.Append(";");
            if (initalCatalog)
            {
                // Left out during setup, when the database may not exist yet; including it then
                // would make the connection fail to open.
                connectionString.AppendFormat("database={0};", Tables.DatabaseName);
            }
            // The timeout is the last pair and has no trailing ';'; its value is written as it
            // stands, with no quoting.
            connectionString.AppendFormat("connection timeout={0}", databaseInformation.Timeout);
            return connectionString.ToString();
        }
    }
}
