/*
 * Keeps the Schedules table of the VELREVIK SQL Server database in step with schedule models, and
 * decides whether that database can be used from the current company. Every query starts with USE
 * [VELREVIK]. Each query opens its connection through DatabaseController, using settings that
 * GetConnection rebuilds from DatabaseInformationController on every call. Reads go through a
 * lazily filled static list, which insert, update and remove discard so that the next GetSchedule
 * or GetSchedules reloads it. The company id is cached separately and survives those resets.
 * IsReadyForSchedules chains the connection, database and company checks in a fixed order.
 */
namespace Shared.Control
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Text;
    using VELREVIK.Control;
    using SAPbouiCOM;
    using SBO;
    using SBO.QuariFen.Control;
    using SBO.QuariFen.Model;
    using SBO.DI;
    using SBO.UI;
    using Shared.LRF;
    using Shared.Model;
    #endregion

    #region Namespace Directives

    using SqlConnection = System.Data.SqlClient.SqlConnection;

    #endregion
    /// <summary>
    /// Reads and writes rows of the Schedules table in the VELREVIK database and checks whether
    /// that database is usable for the current company. The schedule list and the company id are
    /// held in static caches shared by all callers in the process.
    /// </summary>
    public static class ScheduleController
    {
        #region Constants and Fields

        /// <summary>
        /// Id to link different companies with velrevik
        /// </summary>
        private static int _cachedId = -1;

        /// <summary>
        /// List of schedules
        /// </summary>
        private static List<ScheduleModel> _cachedSchedules;

        #endregion

        #region Public Methods

        /// <summary>
        /// Reset the cached schedules
        /// </summary>
        private static void ResetCache()
        {
            // Only the schedule list is dropped; _cachedId keeps its value, so a company id found
            // earlier is reused after any schedule change.
            _cachedSchedules = null;
        }

        /// <summary>
        /// Get configuration by id
        /// </summary>
        /// <param name="configurationId">
        /// The configuration Id.
        /// </param>
        /// <returns>
        /// The Schedule model.
        /// </returns>
        public static ScheduleModel GetSchedule(string configurationId)
        {
            // A null or empty id returns null before the cache is touched, so such a call never
            // opens a database connection.
            if (string.IsNullOrEmpty(configurationId)) return null;
            // The first lookup fills the shared list from the database. Later lookups search
            // memory until ResetCache clears it, so rows written outside this class stay unseen
            // until then.
            if (_cachedSchedules == null) _cachedSchedules = GetSchedulesFromDatabase();
            // String equality here is ordinal and case-sensitive. If several rows share a
            // ConfigurationId the first one read wins, and no match gives null.
            return _cachedSchedules.FirstOrDefault(x => x.ConfigurationId == configurationId);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Get schedules from database
        /// </summary>
        /// <returns>
        /// </returns>
        private static List<ScheduleModel> GetSchedulesFromDatabase()
        {
            // Declared outside the try so the finally block can close it even when opening,
            // querying or converting a row throws.
            SqlConnection conn = null;
            try
            {
                var queryString = new StringBuilder();
                // Every statement in this class begins with USE [VELREVIK], so the command runs
                // against that database whatever database the connection opened on.
                queryString.AppendFormat("USE [{0}] ", "VELREVIK");
                // These column names must match the names read from the reader below; their order
                // here does not matter because values are fetched by name.
                queryString.AppendFormat("SELECT {0}, ", "Id");
                queryString.AppendFormat("{0}, ", "Name");
                queryString.AppendFormat("{0}, ", "ComponentName");
                queryString.AppendFormat("{0}, ", "RecuringType");
                queryString.AppendFormat("{0}, ", "EndType");
                queryString.AppendFormat("{0}, ", "StartDate");
                queryString.AppendFormat("{0}, ", "Interval");
                queryString.AppendFormat("{0}, ", "EndDate");
                queryString.AppendFormat("{0}, ", "Monday");
                queryString.AppendFormat("{0}, ", "Tuesday");
                queryString.AppendFormat("{0}, ", "Wednesday");
                queryString.AppendFormat("{0}, ", "Thursday");
                queryString.AppendFormat("{0}, ", "Friday");
                queryString.AppendFormat("{0}, ", "Saturday");
                queryString.AppendFormat("{0}, ", "Sunday");
                queryString.AppendFormat("{0}, ", "DayInMonth");
                queryString.AppendFormat("{0}, ", "CompanyId");
                queryString.AppendFormat("{0}, ", "ConfigurationId");
                queryString.AppendFormat("{0}, ", "ComponentRelativePath");
                queryString.AppendFormat("{0}, ", "SuccessEmail");
                queryString.AppendFormat("{0} ", "ErrorEmail");
                queryString.AppendFormat("FROM [dbo].[{0}]", "Schedules");
                // The connection settings come from GetConnection, which rereads the stored
                // database information each time.
                conn = DatabaseController.ConnectToDatabase(GetConnection(), true);
                var items = new List<ScheduleModel>();
                conn.Open();
                // Rows are read to the end inside the try, so the finally block closes the
                // connection only after all rows are copied into models.
                var reader = new SqlCommand(queryString.ToString(), conn).ExecuteReader();
                while (reader.Read())
                {
                    // Id is unboxed straight to int, so the column must hold an int. The other
                    // numeric and date columns go through Convert, which accepts other numeric
                    // types but throws on DBNull.
                    var id = (int)reader["Id"];
                    var name = reader["Name"].ToString();
                    var componentName = reader["ComponentName"].ToString();
                    // Enums are rebuilt from their stored integer, e.g. a stored 2 becomes
                    // (RecuringTypeEnum)2; the cast does not check that the value is a defined
                    // member.
                    var recuringType = (RecuringTypeEnum)Convert.ToInt32(reader["RecuringType"]);
                    var endType = (EndTypeEnum)Convert.ToInt32(reader["EndType"]);
                    var startDate = Convert.ToDateTime(reader["StartDate"]);
                    var endDate = Convert.ToDateTime(reader["EndDate"]);
                    var interval = Convert.ToInt32(reader["Interval"]);
                    // Day flags are stored as text and only an exact "Y" reads as true. So "y",
                    // "N", NULL (which ToString turns into an empty string) or any other value
                    // reads as false.
                    var monday = reader["Monday"].ToString() == "Y";
                    var tuesday = reader["Tuesday"].ToString() == "Y";
                    var wednesday = reader["Wednesday"].ToString() == "Y";
                    var thursday = reader["Thursday"].ToString() == "Y";
                    var friday = reader["Friday"].ToString() == "Y";
                    var saturday = reader["Saturday"].ToString() == "Y";
                    var sunday = reader["Sunday"].ToString() == "Y";
                    var dayInMonth = Convert.ToInt32(reader["DayInMonth"]);
                    var companyId = Convert.ToInt32(reader["CompanyId"]);
                    // The ComponentRelativePath column feeds the model's server path, which is
                    // passed as the last constructor argument.
                    var serverPath = reader["ComponentRelativePath"].ToString();
                    var successEmail = reader["SuccessEmail"].ToString();
                    var errorEmail = reader["ErrorEmail"].ToString();
                    var configurationId = reader["ConfigurationId"].ToString();
                    // The constructor's argument order differs from the query's column order:
                    // endDate comes before interval, and serverPath comes last. A change to either
                    // list has to be matched against the other.
                    items.Add(new ScheduleModel(id, name, componentName, recuringType, endType, startDate, endDate, interval, monday, tuesday, wednesday, thursday, friday, saturday, sunday, dayInMonth, companyId, successEmail, errorEmail, configurationId, serverPath));
                }
                return items;
            }
            finally
            {
                // The connection is closed only if it reached the Open state. If ConnectToDatabase
                // throws, conn stays null and there is nothing to close.
                if (conn != null && conn.State == ConnectionState.Open) conn.Close();
            }
        }

        /// <summary>
        /// Remove schedule
        /// </summary>
        /// <param name="configurationId">
        /// Id of configuration
        /// </param>
        public static void Remove(string configurationId)
        {
            var queryString = new StringBuilder();
            queryString.AppendFormat("USE [{0}] ", "VELREVIK");
            // The configuration id goes in as a parameter, while only the fixed table and column
            // names go through AppendFormat. Every row with that ConfigurationId is deleted.
            queryString = queryString.AppendFormat("DELETE FROM [dbo].[{0}] WHERE {1} = @ConfigurationId", "Schedules", "ConfigurationId");
            var cmd = new SqlCommand(queryString.ToString(), DatabaseController.ConnectToDatabase(GetConnection(), true));
            // A null id is sent as DBNull.Value, because a parameter whose Value is null counts as
            // not supplied and the command would fail.
            cmd.Parameters.Add("@ConfigurationId", SqlDbType.VarChar).Value = (object)configurationId ?? DBNull.Value;
            DatabaseController.ExecuteSqlCommand(cmd);
            // The cache is cleared after the delete, so if ExecuteSqlCommand throws, the previous
            // list stays cached.
            ResetCache();
        }

        /// <summary>
        /// Insert new schedule
        /// </summary>
        /// <param name="schedule">
        /// The schedule.
        /// </param>
        public static void InsertSchedule(ScheduleModel schedule)
        {
            // Cleared before the insert, so the next read reloads from the table even if the
            // insert fails.
            ResetCache();
            var queryString = new StringBuilder();
            queryString.AppendFormat("USE [{0}] ", "VELREVIK");
            // Id is not in the column list, so this statement does not set it.
            queryString.AppendFormat("INSERT INTO [dbo].[{0}](", "Schedules");
            queryString.AppendFormat("{0}, ", "Name");
            queryString.AppendFormat("{0}, ", "ComponentName");
            queryString.AppendFormat("{0}, ", "ConfigurationId");
            queryString.AppendFormat("{0}, ", "RecuringType");
            queryString.AppendFormat("{0}, ", "EndType");
            queryString.AppendFormat("{0}, ", "StartDate");
            queryString.AppendFormat("{0}, ", "EndDate");
            queryString.AppendFormat("{0}, ", "Interval");
            queryString.AppendFormat("{0}, ", "Monday");
            queryString.AppendFormat("{0}, ", "Tuesday");
            queryString.AppendFormat("{0}, ", "Wednesday");
            queryString.AppendFormat("{0}, ", "Thursday");
            queryString.AppendFormat("{0}, ", "Friday");
            queryString.AppendFormat("{0}, ", "Saturday");
            queryString.AppendFormat("{0}, ", "Sunday");
            queryString.AppendFormat("{0}, ", "DayInMonth");
            queryString.AppendFormat("{0}, ", "CompanyId");
            queryString.AppendFormat("{0}, ", "ComponentRelativePath");
            queryString.AppendFormat("{0}, ", "LastUpdated");
            queryString.AppendFormat("{0}, ", "SuccessEmail");
            queryString.AppendFormat("{0})", "ErrorEmail");
            // The placeholders must stay in the same order as the column list above, because
            // INSERT pairs columns and values by position. Their names only tie each placeholder
            // to a cmd.Parameters entry.
            queryString.AppendFormat( "VALUES(");
            queryString.AppendFormat( "@Name,");
            queryString.AppendFormat( "@ComponentName,");
            queryString.AppendFormat( "@ConfigurationId,");
            queryString.AppendFormat( "@RecuringType,");
            queryString.AppendFormat( "@EndType,");
            queryString.AppendFormat( "@StartDate,");
            queryString.AppendFormat( "@EndDate,");
            queryString.AppendFormat( "@Interval,");
            queryString.AppendFormat( "@Monday,");
            queryString.AppendFormat( "@Tuesday,");
            queryString.AppendFormat( "@Wednesday,");
            queryString.AppendFormat( "@Thursday,");
            queryString.AppendFormat( "@Friday,");
            queryString.AppendFormat( "@Saturday,");
            queryString.AppendFormat( "@Sunday,");
            queryString.AppendFormat( "@DayInMonth,");
            queryString.AppendFormat( "@CompanyId,");
            queryString.AppendFormat( "@ComponentRelativePath,");
            queryString.AppendFormat( "@LastUpdated,");
            // The placeholder is spelled @SucessEmail here and in Parameters.Add below, and the
            // two spellings must keep matching.
            queryString.AppendFormat( "@SucessEmail,");
            queryString.AppendFormat( "@ErrorEmail)");
            var cmd = new SqlCommand(queryString.ToString(), DatabaseController.ConnectToDatabase(GetConnection(), true));
            // Unlike Remove, none of these values is mapped to DBNull, so the schedule's string
            // properties are expected to be non-null when this runs.
            cmd.Parameters.Add("@Name", SqlDbType.VarChar).Value = schedule.Name;
            cmd.Parameters.Add("@ComponentName", SqlDbType.VarChar).Value = schedule.ComponentName;
            cmd.Parameters.Add("@ConfigurationId", SqlDbType.VarChar).Value = schedule.ConfigurationId;
            cmd.Parameters.Add("@RecuringType", SqlDbType.Int).Value = (int)schedule.RecuringType;
            cmd.Parameters.Add("@EndType", SqlDbType.Int).Value = (int)schedule.EndType;
            cmd.Parameters.Add("@StartDate", SqlDbType.DateTime).Value = schedule.StartDate;
            cmd.Parameters.Add("@EndDate", SqlDbType.DateTime).Value = schedule.EndDate;
            cmd.Parameters.Add("@Interval", SqlDbType.Int).Value = schedule.Interval;
            // Booleans become "Y" or "N", the reverse of the == "Y" test in
            // GetSchedulesFromDatabase.
            cmd.Parameters.Add("@Monday", SqlDbType.VarChar).Value = schedule.Monday ? "Y" : "N";
            cmd.Parameters.Add("@Tuesday", SqlDbType.VarChar).Value = schedule.Tuesday ? "Y" : "N";
            cmd.Parameters.Add("@Wednesday", SqlDbType.VarChar).Value = schedule.Wednesday ? "Y" : "N";
            cmd.Parameters.Add("@Thursday", SqlDbType.VarChar).Value = schedule.Thursday ? "Y" : "N";
            cmd.Parameters.Add("@Friday", SqlDbType.VarChar).Value = schedule.Friday ? "Y" : "N";
            cmd.Parameters.Add("@Saturday", SqlDbType.VarChar).Value = schedule.Saturday ? "Y" : "N";
            cmd.Parameters.Add("@Sunday", SqlDbType.VarChar).Value = schedule.Sunday ? "Y" : "N";
            cmd.Parameters.Add("@DayInMonth", SqlDbType.Int).Value = schedule.DayInMonth;
            cmd.Parameters.Add("@CompanyId", SqlDbType.Int).Value = schedule.CompanyId;
            cmd.Parameters.Add("@ComponentRelativePath", SqlDbType.VarChar).Value = schedule.ServerPath;
            // LastUpdated takes this client's local clock at the moment the command is built, not
            // a server time.
            cmd.Parameters.Add("@LastUpdated", SqlDbType.DateTime).Value = DateTime.Now;
            cmd.Parameters.Add("@SucessEmail", SqlDbType.VarChar).Value = schedule.SuccessEmail;
            cmd.Parameters.Add("@ErrorEmail", SqlDbType.VarChar).Value = schedule.ErrorEmail;
            DatabaseController.ExecuteSqlCommand(cmd);
        }

        /// <summary>
        /// Update existing schedule
        /// </summary>
        /// <param name="schedule">
        /// The schedule.
        /// </param>
        public static void UpdateSchedule(ScheduleModel schedule)
        {
            // As in InsertSchedule, the cache is dropped before the write, so a failed update
            // still forces a reload.
            ResetCache();
            var queryString = new StringBuilder();
            queryString.AppendFormat("USE [{0}] ", "VELREVIK");
            // Every column except Id and ConfigurationId is overwritten.
            queryString.AppendFormat("UPDATE [dbo].[{0}] SET", "Schedules");
            queryString.AppendFormat(" {0} = @Name,", "Name");
            queryString.AppendFormat(" {0} = @ComponentName,", "ComponentName");
            queryString.AppendFormat(" {0} = @RecuringType,", "RecuringType");
            queryString.AppendFormat(" {0} = @EndType,", "EndType");
            queryString.AppendFormat(" {0} = @StartDate,", "StartDate");
            queryString.AppendFormat(" {0} = @EndDate,", "EndDate");
            queryString.AppendFormat(" {0} = @Interval,", "Interval");
            queryString.AppendFormat(" {0} = @Monday,", "Monday");
            queryString.AppendFormat(" {0} = @Tuesday,", "Tuesday");
            queryString.AppendFormat(" {0} = @Wednesday,", "Wednesday");
            queryString.AppendFormat(" {0} = @Thursday,", "Thursday");
            queryString.AppendFormat(" {0} = @Friday,", "Friday");
            queryString.AppendFormat(" {0} = @Saturday,", "Saturday");
            queryString.AppendFormat(" {0} = @Sunday,", "Sunday");
            queryString.AppendFormat(" {0} = @DayInMonth,", "DayInMonth");
            queryString.AppendFormat(" {0} = @CompanyId,", "CompanyId");
            queryString.AppendFormat(" {0} = @ComponentRelativePath,", "ComponentRelativePath");
            queryString.AppendFormat(" {0} = @LastUpdated,", "LastUpdated");
            queryString.AppendFormat(" {0} = @SucessEmail,", "SuccessEmail");
            queryString.AppendFormat(" {0} = @ErrorEmail", "ErrorEmail");
            // ConfigurationId appears only in this WHERE clause, so this method cannot change it,
            // and every row sharing it receives the same values.
            queryString.AppendFormat(" WHERE {0} = @ConfigurationId", "ConfigurationId");
            var cmd = new SqlCommand(queryString.ToString(), DatabaseController.ConnectToDatabase(GetConnection(), true));
            cmd.Parameters.Add("@Name", SqlDbType.VarChar).Value = schedule.Name;
            cmd.Parameters.Add("@ComponentName", SqlDbType.VarChar).Value = schedule.ComponentName;
            cmd.Parameters.Add("@ConfigurationId", SqlDbType.VarChar).Value = schedule.ConfigurationId;
            cmd.Parameters.Add("@RecuringType", SqlDbType.Int).Value = (int)schedule.RecuringType;
            cmd.Parameters.Add("@EndType", SqlDbType.Int).Value = (int)schedule.EndType;
            cmd.Parameters.Add("@StartDate", SqlDbType.DateTime).Value = schedule.StartDate;
            cmd.Parameters.Add("@EndDate", SqlDbType.DateTime).Value = schedule.EndDate;
            cmd.Parameters.Add("@Interval", SqlDbType.Int).Value = schedule.Interval;
            cmd.Parameters.Add("@Monday", SqlDbType.VarChar).Value = schedule.Monday ? "Y" : "N";
            cmd.Parameters.Add("@Tuesday", SqlDbType.VarChar).Value = schedule.Tuesday ? "Y" : "N";
            cmd.Parameters.Add("@Wednesday", SqlDbType.VarChar).Value = schedule.Wednesday ? "Y" : "N";
            cmd.Parameters.Add("@Thursday", SqlDbType.VarChar).Value = schedule.Thursday ? "Y" : "N";
            cmd.Parameters.Add("@Friday", SqlDbType.VarChar).Value = schedule.Friday ? "Y" : "N";
            cmd.Parameters.Add("@Saturday", SqlDbType.VarChar).Value = schedule.Saturday ? "Y" : "N";
            cmd.Parameters.Add("@Sunday", SqlDbType.VarChar).Value = schedule.Sunday ? "Y" : "N";
            cmd.Parameters.Add("@DayInMonth", SqlDbType.Int).Value = schedule.DayInMonth;
            cmd.Parameters.Add("@CompanyId", SqlDbType.Int).Value = schedule.CompanyId;
            cmd.Parameters.Add("@ComponentRelativePath", SqlDbType.VarChar).Value = schedule.ServerPath;
            cmd.Parameters.Add("@LastUpdated", SqlDbType.DateTime).Value = DateTime.Now;
            cmd.Parameters.Add("@SucessEmail", SqlDbType.VarChar).Value = schedule.SuccessEmail;
            cmd.Parameters.Add("@ErrorEmail", SqlDbType.VarChar).Value = schedule.ErrorEmail;
            DatabaseController.ExecuteSqlCommand(cmd);
        }

        /// <summary>
        /// Get the id of the current company
        /// </summary>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        public static int GetCompanyId()
        {
            // -1 marks the id as not yet loaded. Once set, the id is kept for the life of the
            // process, since ResetCache does not clear it.
            if (_cachedId == -1)
            {
                var queryString = new StringBuilder();
                queryString.AppendFormat("USE [{0}]", "VELREVIK");
                // Looks up the Company row whose DatabaseName equals the current company's
                // database name.
                queryString.AppendFormat(
                    "SELECT {0} FROM [dbo].[{1}] WHERE {2} = @DatabaseName", 
                    "Id", 
                    "Company", 
                    "DatabaseName");
                var cmd = new SqlCommand(queryString.ToString(), DatabaseController.ConnectToDatabase(GetConnection(), true));
                // A null database name is sent as DBNull.Value, so the parameter still counts as
                // supplied.
                cmd.Parameters.Add("@DatabaseName", SqlDbType.NVarChar).Value = (object)SBO.DI.Connection.SboCompany.CompanyDB ?? DBNull.Value;
                // The scalar is unboxed straight to int, so it must be a boxed int.
                // HasProvidedCredentialsForDatabase runs the same query but uses a null check and
                // Convert.ToInt32.
                _cachedId = (int)DatabaseController.ExecuteSqlScalar(cmd);
            }
            return _cachedId;
        }

        /// <summary>
        /// The is ready for schedules.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool IsReadyForSchedules()
        {
            // Checks run from the most basic to the most specific and stop at the first failure,
            // so the user sees only one message. For example, with no SQL credentials only the
            // first message appears and the database is not probed.
            if (!CanConnect())
            {
                Notification.MessageBox(Translation.YouHaveNotProvidedCredentialsForConnectingToTheSqlServerPleaseProvideCredentialsUsingSetDatabaseInformation);
                return false;
            }

            if (!DoesVelreVikExist())
            {
                Notification.MessageBox(Translation.YouHaveNotSetupTheServerServiceYetPleaseSetupTheServerFirst);
                return false;
            }

            // Unlike the two checks above, this one has no try/catch, so a SQL error here reaches
            // the caller. On success it also fills _cachedId.
            if (!HasProvidedCredentialsForDatabase())
            {
                Notification.MessageBox(Translation.YouHaveNotProvidedCredentialsForThisDatabaseOnTheServerPleaseRunTheElderixItServiceConfigurationToolOnTheServerAndProvideCredentials);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The can connect.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool CanConnect()
        {
            // Any exception from reading or testing the stored information is swallowed and
            // reported as false, so a missing configuration and an unreachable server look the
            // same to the caller.
            try
            {
                var info = DatabaseInformationController.GetDatabaseInformation();
                if (DatabaseInformationController.CanConnect(info).CanConnect) return true;
            }
            catch
            {
                // Ignored
            }
            return false;
        }

        /// <summary>
        /// The does velrevik exist.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool DoesVelreVikExist()
        {
            try
            {
                var info = DatabaseInformationController.GetDatabaseInformation();
                // && short-circuits, so CheckDatabaseExists runs only after the connection test
                // has passed; exceptions from either call become false.
                if (DatabaseInformationController.CanConnect(info).CanConnect && DatabaseController.CheckDatabaseExists(GetConnection())) return true;
            }
            catch
            {
                // Ignored
            }
            return false;
        }

        /// <summary>
        /// The has provided credentials for database.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool HasProvidedCredentialsForDatabase()
        {
            var queryString = new StringBuilder();
            queryString.AppendFormat("USE [{0}]", "VELREVIK");
            queryString.AppendFormat(
                "SELECT {0} FROM [dbo].[{1}] WHERE {2} = @DatabaseName",
                "Id",
                "Company",
                "DatabaseName");
            var conn = DatabaseController.ConnectToDatabase(GetConnection(), true);
            // A null connection from ConnectToDatabase is reported as credentials not provided.
            if (conn == null) return false;
            var cmd = new SqlCommand(queryString.ToString(), conn);
            cmd.Parameters.Add("@DatabaseName", SqlDbType.NVarChar).Value = (object)SBO.DI.Connection.SboCompany.CompanyDB ?? DBNull.Value;
            var result = DatabaseController.ExecuteSqlScalar(cmd);
            // A non-null scalar means a Company row exists for this database. Its Id is stored in
            // _cachedId, so a later GetCompanyId returns it without querying.
            if (result != null)
            {
                _cachedId = Convert.ToInt32(result);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The get connection.
        /// </summary>
        /// <returns>
        /// The <see cref="DatabaseInformation"/>.
        /// </returns>
        private static VELREVIK.Model.DatabaseInformation GetConnection()
        {
            // Built fresh on every call from the stored information, so changed credentials take
            // effect on the next query without resetting any cache.
            var connection = DatabaseInformationController.GetDatabaseInformation();
            // Only the username, password, server and integrated-security flag are copied, with a
            // constant 30 as the last argument.
            return new VELREVIK.Model.DatabaseInformation(connection.DatabaseUsername, connection.DatabasePassword, connection.Server, connection.UseIntegratedSecurity, 30);
        }

        /// <summary>
        /// Get schedules from the database
        /// </summary>
        /// <returns>
        /// The schedules
        /// </returns>
        public static List<ScheduleModel> GetSchedules()
        {
            // Same lazy load as GetSchedule. The returned list is the cached instance itself, so
            // changes a caller makes to it show up in later lookups until ResetCache runs.
            return _cachedSchedules ?? (_cachedSchedules = GetSchedulesFromDatabase());
        }
        #endregion
    }
}
