/*
 * Runs SQL over ODBC for the IDataLayerProvider contract. Every call opens its own OdbcConnection
 * from the stored connection string, runs SET SCHEMA with the configured database name, and then
 * executes the statement. A statement is either raw text or an IDataLayerCommand whose named
 * parameters are written into the SQL text as literals. When the flag is set, bracket quoting is
 * rewritten to double quotes first. Scalar getters coerce the first returned value to int, double,
 * string, DateTime or bool. The object-generator methods build SELECTs from attribute maps, create
 * one T per header row, then run one query per sub-table to attach line objects to their headers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SBO.DataAccess.Hana
{
    /// <summary>
    /// Holds only configuration between calls, never an open connection, so each public call is
    /// independent. Reader-returning calls leave a connection open until the returned object closes
    /// its reader.
    /// </summary>
    public class HanaDataLayerProvider : IDataLayerProvider
    {
        #region Fields

        /// <summary>
        /// Passed unchanged to every new OdbcConnection; a connection is created per call and never
        /// reused.
        /// </summary>
        private readonly string _connectionString;
        /// <summary>
        /// Schema name applied by SetSchema on each connection; null is treated as empty.
        /// </summary>
        private readonly string _database;
        /// <summary>
        /// When true, bracket quoting is rewritten in raw command text, in
        /// IDataLayerCommand.CommandText and in the where condition of BuildHeaderHanaSql. The
        /// command text passed to ObjectGeneratorGetRecordsFromQuery is not rewritten.
        /// </summary>
        private readonly bool _convertCommandTextToHanaQuery;

        #endregion

        #region Methods [Private]

        /// <summary>
        /// Swaps every '[' and ']' for a double quote, anywhere in the text, so "[Tbl].[Col]"
        /// becomes "\"Tbl\".\"Col\"". Running it again on its own output changes nothing, because
        /// no brackets remain.
        /// </summary>
        private static string ConvertSqlToHaveQuery(string commandText)
        {
            return commandText.Replace("[", "\"").Replace("]", "\"");
        }

        private static string ReplaceParameterNames(string sql, List<KeyValuePair<string, string>> replacements)
        {
            var result = new StringBuilder();
            var index = 0;
            while (index < sql.Length)
            {
                var matchLength = 0;
                string matchValue = null;
                foreach (var replacement in replacements)
                {
                    // The bounds check comes before CompareOrdinal, so a name longer than the
                    // remaining text is skipped instead of being compared past the end.
                    if (replacement.Key.Length > matchLength && index + replacement.Key.Length <= sql.Length &&
                        string.CompareOrdinal(sql, index, replacement.Key, 0, replacement.Key.Length) == 0)
                    {
                        matchLength = replacement.Key.Length;
                        matchValue = replacement.Value;
                    }
                }
                // A match advances past the whole name. Otherwise one character is copied as-is,
                // so text with no parameter names comes back unchanged.
                if (matchLength > 0)
                {
                    result.Append(matchValue);
                    index += matchLength;
                }
                else
                {
                    result.Append(sql[index]);
                    index++;
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Must run after Open and before the main statement, on the same connection, so that
        /// unqualified table names resolve in the configured schema. Doubling embedded double
        /// quotes keeps the name a single quoted identifier; for example a"b becomes "a""b".
        /// </summary>
        private void SetSchema(OdbcConnection connection)
        {
            var odbcCommand = new OdbcCommand("SET SCHEMA \"" + (_database ?? string.Empty).Replace("\"", "\"\"") + "\"",connection);
            odbcCommand.ExecuteNonQuery();
        }

        #endregion

        #region Methods [Implementation of IDataLayerProvider]

        /// <summary>
        /// Copied onto each OdbcCommand when it is created, so a change affects only later calls.
        /// It stays 0 unless a caller sets it.
        /// </summary>
        public int CommandTimeout { get; set; }

        /// <summary>
        /// Returns whatever ExecuteScalar yields: the first column of the first row, null when
        /// there are no rows, or DBNull for a SQL NULL. DBNull.ToString() is empty, so the typed
        /// getters treat DBNull the same as null. The using block closes the connection before the
        /// value is returned.
        /// </summary>
        private object GetValueAsObject(string commandText)
        {
            object value;
            using (var connection = new OdbcConnection(_connectionString))
            {
                if (_convertCommandTextToHanaQuery)
                {
                    commandText = ConvertSqlToHaveQuery(commandText);
                }
                // The text is converted before the command is built, so the executed SQL is the
                // rewritten form.
                var odbcCommand = new OdbcCommand(commandText, connection) { CommandTimeout = CommandTimeout };
                connection.Open();
                SetSchema(connection);
                value = odbcCommand.ExecuteScalar();
            }

            return value;
        }

        /// <summary>
        /// When the flag is set, the caller's command.CommandText is overwritten in place. Passing
        /// the same command object again is harmless because conversion is idempotent.
        /// </summary>
        private object GetValueAsObject(IDataLayerCommand command)
        {
            object value;
            using (var connection = new OdbcConnection(_connectionString))
            {
                if (_convertCommandTextToHanaQuery)
                {
                    command.CommandText = ConvertSqlToHaveQuery(command.CommandText);
                }
                // Parameter literals are substituted after bracket conversion, so brackets inside
                // parameter values are not rewritten.
                var odbcCommand = ConvertDataLayerCommandToCommandText(command, connection);
                odbcCommand.CommandTimeout = CommandTimeout;
                connection.Open();
                SetSchema(connection);
                value = odbcCommand.ExecuteScalar();
            }

            return value;
        }

        /// <summary>
        /// Builds one name-to-literal pair per parameter and substitutes them into the text with
        /// ReplaceParameterNames. The returned OdbcCommand carries no OdbcParameters and no
        /// timeout, so callers set CommandTimeout themselves. Because this runs before
        /// connection.Open in every caller, a bad parameter throws before any connection is opened.
        /// </summary>
        private static OdbcCommand ConvertDataLayerCommandToCommandText(IDataLayerCommand command, OdbcConnection connection)
        {
            var sql = command.CommandText;
            var replacements = new List<KeyValuePair<string, string>>();
            foreach (var parameter in command.Parameters)
            {
                switch (parameter.ParameterType)
                {
                    case DataLayerCommandParameterType.String:
                        // Strings are wrapped in single quotes with inner quotes doubled, so
                        // O'Neil becomes 'O''Neil'. A null value converts to an empty string and
                        // yields ''.
                        replacements.Add(new KeyValuePair<string, string>(parameter.Name, "\'" + Convert.ToString(parameter.Value, CultureInfo.InvariantCulture).Replace("'", "''") + "\'"));
                        break;
                    case DataLayerCommandParameterType.Integer:
                        // The cast unboxes and so requires a boxed int exactly; a long or a string
                        // here throws InvalidCastException.
                        replacements.Add(new KeyValuePair<string, string>(parameter.Name, ((int)parameter.Value).ToString(CultureInfo.InvariantCulture)));
                        break;
                    case DataLayerCommandParameterType.Double:
                        // Invariant culture keeps the decimal point, so 2.5 is written as 2.5 and
                        // never as 2,5 on a comma-decimal machine.
                        replacements.Add(new KeyValuePair<string, string>(parameter.Name, ((double)parameter.Value).ToString(CultureInfo.InvariantCulture)));
                        break;
                    case DataLayerCommandParameterType.DateTime:
                        // Written as eight unquoted digits (year, month, day) with the time of day
                        // dropped.
                        replacements.Add(new KeyValuePair<string, string>(parameter.Name, ((DateTime)parameter.Value).ToString("yyyyMMdd", CultureInfo.InvariantCulture)));
                        break;
                    default:
                        // Any parameter type outside the four handled ones aborts the whole
                        // command.
                        throw new ArgumentOutOfRangeException();
                }
            }
            sql = ReplaceParameterNames(sql, replacements);
            var odbcCommand = new OdbcCommand(sql, connection);
            return odbcCommand;
        }

        /// <summary>
        /// Only stores the arguments; nothing is validated and no connection is opened until a
        /// method runs.
        /// </summary>
        public HanaDataLayerProvider(string connectionString, string database, bool convertCommandTextToHanaQuery)
        {
            _connectionString = connectionString;
            _database = database;
            _convertCommandTextToHanaQuery = convertCommandTextToHanaQuery;
        }

        /// <summary>
        /// Null, DBNull and values whose text is empty return 0, so 0 cannot be told apart from a
        /// missing value. Otherwise Convert.ToInt32 is used, which rounds a decimal 2.5 to 2 and
        /// throws FormatException on non-numeric text.
        /// </summary>
        public int GetValueAsInteger(string commandText)
        {
            var value = GetValueAsObject(commandText);

            if (value != null && !string.IsNullOrEmpty(value.ToString()))
            {
                return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }

            return 0;
        }
        public int GetValueAsInteger(IDataLayerCommand command)
        {
            var value = GetValueAsObject(command);
            if (value != null && !string.IsNullOrEmpty(value.ToString()))
            {
                return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }

            return 0;
        }

        public double GetValueAsDouble(string commandText)
        {
            var value = GetValueAsObject(commandText);

            if (value != null && !string.IsNullOrEmpty(value.ToString()))
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }

            return 0;
        }
        public double GetValueAsDouble(IDataLayerCommand command)
        {
            var value = GetValueAsObject(command);
            if (value != null && !string.IsNullOrEmpty(value.ToString()))
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }

            return 0;
        }

        /// <summary>
        /// Never returns null; a missing value gives string.Empty, and anything else gives its
        /// ToString() text.
        /// </summary>
        public string GetValueAsString(string commandText)
        {
            var value = GetValueAsObject(commandText);

            if (value != null && !string.IsNullOrEmpty(value.ToString()))
            {
                return value.ToString();
            }

            return string.Empty;
        }
        public string GetValueAsString(IDataLayerCommand command)
        {
            var value = GetValueAsObject(command);
            if (value != null && !string.IsNullOrEmpty(value.ToString()))
            {
                return value.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Missing or empty values give DateTime.MinValue. The converted date is also replaced by
        /// MinValue when it equals the fixed date in the comparison, so callers see one sentinel
        /// for both. That comparison only matches when the time part is exactly midnight.
        /// </summary>
        public DateTime GetValueAsDateTime(string commandText)
        {
            var value = GetValueAsObject(commandText);

            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                return DateTime.MinValue;
            }

            var date = Convert.ToDateTime(value, CultureInfo.InvariantCulture);

            if (date == new DateTime(1899, 12, 30))
            {
                date = DateTime.MinValue;
            }

            return date;
        }
        /// <summary>
        /// Same conversion and sentinel handling as the text overload, applied to the scalar of a
        /// parameterised command.
        /// </summary>
        public DateTime GetValueAsDateTime(IDataLayerCommand command)
        {
            var value = GetValueAsObject(command);
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                return DateTime.MinValue;
            }

            var date = Convert.ToDateTime(value, CultureInfo.InvariantCulture);

            if (date == new DateTime(1899, 12, 30))
            {
                date = DateTime.MinValue;
            }

            return date;
        }

        /// <summary>
        /// True only when the value's text, upper-cased, is exactly "Y", so "y" counts but "YES",
        /// "1" or a boolean true (text "True") give false.
        /// </summary>
        public bool GetValueAsBoolean(string commandText)
        {
            var value = GetValueAsObject(commandText);

            return value != null && !string.IsNullOrEmpty(value.ToString()) && value.ToString().ToUpperInvariant() == "Y";
        }
        /// <summary>
        /// Same "Y" test as the text overload, applied to the scalar of a parameterised command.
        /// </summary>
        public bool GetValueAsBoolean(IDataLayerCommand command)
        {
            var value = GetValueAsObject(command);
            return value != null && !string.IsNullOrEmpty(value.ToString()) && value.ToString().ToUpperInvariant() == "Y";
        }

        /// <summary>
        /// Runs the statement for its side effects; the affected-row count from ExecuteNonQuery is
        /// discarded.
        /// </summary>
        public void ExecuteCommand(string commandText)
        {
            using (var connection = new OdbcConnection(_connectionString))
            {
                if (_convertCommandTextToHanaQuery)
                {
                    commandText = ConvertSqlToHaveQuery(commandText);
                }
                var odbcCommand = new OdbcCommand(commandText, connection) { CommandTimeout = CommandTimeout };
                connection.Open();
                SetSchema(connection);
                odbcCommand.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// As with the scalar getters, the caller's CommandText is rewritten in place when the flag
        /// is set.
        /// </summary>
        public void ExecuteCommand(IDataLayerCommand command)
        {
            using (var connection = new OdbcConnection(_connectionString))
            {
                if (_convertCommandTextToHanaQuery)
                {
                    command.CommandText = ConvertSqlToHaveQuery(command.CommandText);
                }
                var odbcCommand = ConvertDataLayerCommandToCommandText(command, connection);
                odbcCommand.CommandTimeout = CommandTimeout;
                connection.Open();
                SetSchema(connection);
                odbcCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The connection is not in a using block: CommandBehavior.CloseConnection hands it to the
        /// reader, so it closes when the returned HanaDataLayerReader's reader is closed. On any
        /// failure after Open, the connection is closed, errors from that close are swallowed, and
        /// the original exception is rethrown.
        /// </summary>
        public IDataLayerReader GetRecords(string commandText)
        {
            var connection = new OdbcConnection(_connectionString);
            if (_convertCommandTextToHanaQuery)
            {
                commandText = ConvertSqlToHaveQuery(commandText);
            }
            var odbcCommand = new OdbcCommand(commandText, connection) { CommandTimeout = CommandTimeout };

            connection.Open();
            OdbcDataReader reader;
            try
            {
                SetSchema(connection);
                reader = odbcCommand.ExecuteReader(CommandBehavior.CloseConnection);

                return new HanaDataLayerReader(reader);
            }
            catch (Exception)
            {
                try
                {
                    connection.Close();
                }
                // ReSharper disable EmptyGeneralCatchClause
                catch
                {
                }
                // ReSharper restore EmptyGeneralCatchClause
                throw;
            }
        }
        /// <summary>
        /// Bracket conversion and parameter substitution run before Open, so an unsupported
        /// parameter type throws without touching the database.
        /// </summary>
        public IDataLayerReader GetRecords(IDataLayerCommand command)
        {
            var connection = new OdbcConnection(_connectionString);
            if (_convertCommandTextToHanaQuery)
            {
                command.CommandText = ConvertSqlToHaveQuery(command.CommandText);
            }
            var odbcCommand = ConvertDataLayerCommandToCommandText(command, connection);
            odbcCommand.CommandTimeout = CommandTimeout;
            connection.Open();
            try
            {
                SetSchema(connection);
                var reader = odbcCommand.ExecuteReader(CommandBehavior.CloseConnection);

                return new HanaDataLayerReader(reader);
            }
            catch (Exception)
            {
                try
                {
                    connection.Close();
                }
                // ReSharper disable EmptyGeneralCatchClause
                catch
                {
                }
                // ReSharper restore EmptyGeneralCatchClause
                throw;
            }
        }



        /// <summary>
        /// A null where condition makes BuildHeaderHanaSql emit no filter, so every row of the
        /// mapped table is loaded.
        /// </summary>
        public List<T> ObjectGeneratorGetRecords<T>() where T : IB1Object, new()
        {
            return ObjectGeneratorGetRecords<T>(null);
        }
        /// <summary>
        /// Reads the class attribute for the table name plus the field and sub-table maps of T. One
        /// header SELECT fills a dictionary of T keyed by the header match field, or by a GUID when
        /// there is none. Sub-table queries run only when at least one header was found. Results
        /// come back in dictionary value order; a duplicate header key makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        public List<T> ObjectGeneratorGetRecords<T>(string whereCondition) where T : IB1Object, new()
        {
            var results = new Dictionary<string, T>();

            // Make a instance to get the type information
            var instance = new T();
            if (instance == null)
            {
                throw new Exception("T does not have the correct interface implementation");
            }

            var classInformation = ObjectGeneratorHelper.GetInformationFromClassAttribute(instance.GetType(), B1ClassIdentifierType.Table);

            var fieldPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(instance.GetType(), B1PropertyIdentifierType.Field);
            var subTablePropertyMap = ObjectGeneratorHelper.GetB1PropertySubTableMap(instance.GetType());

            if (fieldPropertyMap.Count > 0)
            {
                // The where condition is appended directly after the FROM clause, so it must start
                // with its own WHERE keyword.
                var sql = BuildHeaderHanaSql(whereCondition, fieldPropertyMap, classInformation);
                MapHeaderIntoRecords(sql.ToString(), fieldPropertyMap, subTablePropertyMap, results);
            }

            if (subTablePropertyMap.Count > 0)
            {
                if (results.Count > 0)
                {
                    CollectSubTableData(subTablePropertyMap, results);
                }
            }

            return results.Values.ToList();
        }
        /// <summary>
        /// Runs the caller's query as written, with no bracket conversion even when the flag is
        /// set. Its result columns must be named after the mapped property Uids, because GetValues
        /// reads them by those names. Lines are still loaded through the sub-table maps of T.
        /// </summary>
        public List<T> ObjectGeneratorGetRecordsFromQuery<T>(string commandText) where T : IB1Object, new()
        {
            var results = new Dictionary<string, T>();

            // Make a instance to get the type information
            var instance = new T();
            if (instance == null)
            {
                throw new Exception("T does not have the correct interface implementation");
            }
            
            var fieldPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(instance.GetType(), B1PropertyIdentifierType.Field);
            var subTablePropertyMap = ObjectGeneratorHelper.GetB1PropertySubTableMap(instance.GetType());

            if (fieldPropertyMap.Count > 0)
            {
                MapHeaderIntoRecords(commandText, fieldPropertyMap, subTablePropertyMap, results);
            }

            if (subTablePropertyMap.Count > 0)
            {
                if (results.Count > 0)
                {
                    CollectSubTableData(subTablePropertyMap, results);
                }
            }

            return results.Values.ToList();
        }

        /// <summary>
        /// SingleRow with CloseConnection: the reader is advanced once only when rows exist, so the
        /// record is positioned on the first row, or left unread for an empty result. The
        /// connection closes with that reader. Failure handling is the same as GetRecords.
        /// </summary>
        public IDataLayerRecord GetRecord(string commandText)
        {
            var connection = new OdbcConnection(_connectionString);
            if (_convertCommandTextToHanaQuery)
            {
                commandText = ConvertSqlToHaveQuery(commandText);
            }
            var odbcCommand = new OdbcCommand(commandText, connection) { CommandTimeout = CommandTimeout };

            connection.Open();
            OdbcDataReader reader;
            try
            {
                SetSchema(connection);
                reader = odbcCommand.ExecuteReader(CommandBehavior.SingleRow | CommandBehavior.CloseConnection);

                if (reader.HasRows)
                {
                    reader.Read();
                }

                return new HanaDataLayerRecord(reader);
            }
            catch (Exception)
            {
                try
                {
                    connection.Close();
                }
                // ReSharper disable EmptyGeneralCatchClause
                catch
                {
                }
                // ReSharper restore EmptyGeneralCatchClause
                throw;
            }
        }
        /// <summary>
        /// Same as the text overload after bracket conversion and parameter substitution; the
        /// caller's CommandText may be rewritten in place.
        /// </summary>
        public IDataLayerRecord GetRecord(IDataLayerCommand command)
        {
            var connection = new OdbcConnection(_connectionString);
            if (_convertCommandTextToHanaQuery)
            {
                command.CommandText = ConvertSqlToHaveQuery(command.CommandText);
            }
            var odbcCommand = ConvertDataLayerCommandToCommandText(command, connection);
            odbcCommand.CommandTimeout = CommandTimeout;
            connection.Open();
            try
            {
                SetSchema(connection);
                var reader = odbcCommand.ExecuteReader(CommandBehavior.SingleRow|CommandBehavior.CloseConnection);

                if (reader.HasRows)
                {
                    reader.Read();
                }

                return new HanaDataLayerRecord(reader);
            }
            catch (Exception)
            {
                try
                {
                    connection.Close();
                }
                // ReSharper disable EmptyGeneralCatchClause
                catch
                {
                }
                // ReSharper restore EmptyGeneralCatchClause
                throw;
            }
        }

        /// <summary>
        /// Each row becomes a new T whose fields are filled by GetValues. Only the first sub-table
        /// map's HeaderPropertyUidToMatch picks the key column, and that key must be unique within
        /// the result set or Add throws. The reader is closed in finally, and the using block also
        /// disposes the connection.
        /// </summary>
        private void MapHeaderIntoRecords<T>(string sql, List<ObjectGeneratorHelper.PropertyMap> fieldPropertyMap, List<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap, Dictionary<string, T> results) where T : IB1Object, new()
        {
            using (var connection = new OdbcConnection(_connectionString))
            {
                var sqlSalesOrders = new OdbcCommand(sql, connection) { CommandTimeout = CommandTimeout };
                connection.Open();

                SetSchema(connection);
                var readerSalesOrders = sqlSalesOrders.ExecuteReader(CommandBehavior.CloseConnection);

                try
                {
                    while (readerSalesOrders.Read())
                    {
                        // Make a instance to get the type information
                        var objectToApplyDataTo = new T();

                        var dictionaryKey = GetValues(readerSalesOrders, objectToApplyDataTo, fieldPropertyMap, subTablePropertyMap.Count > 0 ? subTablePropertyMap[0].HeaderPropertyUidToMatch : null);
                        // Sub-table list properties are created empty here, so MapLinesIntoRecords
                        // can call Add on them later; a header with no lines keeps an empty list,
                        // not null.
                        InstantiateSubLinesProperties(objectToApplyDataTo, subTablePropertyMap);

                        results.Add(dictionaryKey, objectToApplyDataTo);
                    }
                }
                finally
                {
                    readerSalesOrders.Close();
                }
            }
        }

        /// <summary>
        /// Assigns a fresh instance of each sub-table property's declared type, so that type must
        /// be concrete with a public parameterless constructor, for example a List of the line
        /// type.
        /// </summary>
        private void InstantiateSubLinesProperties<T>(T objectToApplyDataTo, ICollection<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap)
        {
            if (subTablePropertyMap.Count == 0)
            {
                return;
            }

            foreach (var header in subTablePropertyMap)
            {
                header.PropertyInfo.SetValue(objectToApplyDataTo, Activator.CreateInstance(header.PropertyInfo.PropertyType), null);
            }
        }

        /// <summary>
        /// The key starts as a new GUID, so rows without a match field get unique keys and never
        /// collide or match lines. Each mapped column is read by its Uid through a new
        /// HanaDataLayerReaderRow wrapper and assigned by reflection. The match field is compared
        /// to each property Uid case-insensitively. Only String, Object, Integer and Enum
        /// properties can serve as the key; the other types throw when they are the match field.
        /// </summary>
        private string GetValues(OdbcDataReader reader, object @object, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap, string headerPropertyUid)
        {
            var dictionaryKey = Guid.NewGuid().ToString();

            foreach (var property in propertyMap)
            {
                switch (property.ValueType)
                {
                    case B1ValueType.String:
                    case B1ValueType.Object:
                        var valueString = new HanaDataLayerReaderRow(reader).GetValueAsString(property.PropertyIdentifier.Uid);
                        property.PropertyInfo.SetValue(@object, valueString, null);

                        if (headerPropertyUid != null)
                        {
                            if (headerPropertyUid.ToUpperInvariant() == property.PropertyIdentifier.Uid.ToUpperInvariant())
                            {
                                dictionaryKey = valueString;
                            }
                        }
                        break;
                    case B1ValueType.Integer:
                    case B1ValueType.Enum:
                        var valueInt = new HanaDataLayerReaderRow(reader).GetValueAsInteger(property.PropertyIdentifier.Uid);
                        property.PropertyInfo.SetValue(@object, valueInt, null);

                        if (headerPropertyUid != null)
                        {
                            if (headerPropertyUid.ToUpperInvariant() == property.PropertyIdentifier.Uid.ToUpperInvariant())
                            {
                                // Integer keys are formatted with the invariant culture, so a
                                // header value of 42 keys as "42" and can match a line key read as
                                // the string "42".
                                dictionaryKey = valueInt.ToString(CultureInfo.InvariantCulture);
                            }
                        }
                        break;
                    case B1ValueType.Double:
                        var value = new HanaDataLayerReaderRow(reader).GetValueAsDouble(property.PropertyIdentifier.Uid);
                        property.PropertyInfo.SetValue(@object, value, null);

                        if (headerPropertyUid != null)
                        {
                            if (headerPropertyUid.ToUpperInvariant() == property.PropertyIdentifier.Uid.ToUpperInvariant())
                            {
                                throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                            }
                        }
                        break;
                    case B1ValueType.DateTime:
                        var valueDateTime = new HanaDataLayerReaderRow(reader).GetValueAsDateTime(property.PropertyIdentifier.Uid);
                        property.PropertyInfo.SetValue(@object, valueDateTime, null);

                        if (headerPropertyUid != null)
                        {
                            if (headerPropertyUid.ToUpperInvariant() == property.PropertyIdentifier.Uid.ToUpperInvariant())
                            {
                                throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                            }
                        }
                        break;
                    case B1ValueType.Boolean:
                        var valueBool = new HanaDataLayerReaderRow(reader).GetValueAsBoolean(property.PropertyIdentifier.Uid);
                        property.PropertyInfo.SetValue(@object, valueBool, null);

                        if (headerPropertyUid != null)
                        {
                            if (headerPropertyUid.ToUpperInvariant() == property.PropertyIdentifier.Uid.ToUpperInvariant())
                            {
                                throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                            }
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return dictionaryKey;
        }

        /// <summary>
        /// For each sub-table property, takes the element type from the first generic argument,
        /// skips it when that type has no mapped fields, and then queries and attaches its lines.
        /// Each sub-table uses its own query and connection.
        /// </summary>
        private void CollectSubTableData<T>(IEnumerable<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap, Dictionary<string, T> results)
        {
            foreach (var header in subTablePropertyMap)
            {
                // The property type must be generic; a non-generic type has no generic arguments
                // and indexing [0] throws.
                var genericArgumentType = header.PropertyInfo.PropertyType.GetGenericArguments()[0];
                var linesFieldPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(genericArgumentType, B1PropertyIdentifierType.Field);

                if (linesFieldPropertyMap.Count == 0)
                {
                    continue;
                }

                // The IN list is built from the keys of every loaded header, so one query fetches
                // the lines for all headers at once.
                var sqlLines = BuildLineHanaSql(results, linesFieldPropertyMap, header);

                MapLinesIntoRecords(results, sqlLines, genericArgumentType, linesFieldPropertyMap, header);
            }
        }

        /// <summary>
        /// Creates one line object per row and fills it via GetValues, using
        /// LinesPropertyUidToMatch as its key. It then adds the line to every header whose key
        /// equals that value, ignoring case. Lines with no matching header are dropped. Each line
        /// scans all headers, so the cost grows with lines times headers.
        /// </summary>
        private void MapLinesIntoRecords<T>(Dictionary<string, T> results, StringBuilder sqlLines, Type genericArgumentType, List<ObjectGeneratorHelper.PropertyMap> linesFieldPropertyMap, ObjectGeneratorHelper.SubTablePropertyMap subTableMap)
        {
            using (var connection = new OdbcConnection(_connectionString))
            {
                var sqlLinesCommand = new OdbcCommand(sqlLines.ToString(), connection) { CommandTimeout = CommandTimeout };
                connection.Open();

                SetSchema(connection);
                var readerLines = sqlLinesCommand.ExecuteReader(CommandBehavior.CloseConnection);

                try
                {
                    while (readerLines.Read())
                    {
                        var line = Activator.CreateInstance(genericArgumentType);

                        string lineKey = GetValues(readerLines, line, linesFieldPropertyMap, subTableMap.LinesPropertyUidToMatch);

                        var r = from record in results
                            where record.Key.ToUpperInvariant() == lineKey.ToUpperInvariant()
                            select record;

                        foreach (var result in r)
                        {
                            var list = subTableMap.PropertyInfo.GetValue(result.Value, null);
                            // Looks up the public method named Add on the property type by
                            // reflection and invokes it on the list created by
                            // InstantiateSubLinesProperties.
                            subTableMap.PropertyInfo.PropertyType.GetMethod("Add").Invoke(list, new[] { line });
                        }
                    }
                }
                finally
                {
                    readerLines.Close();
                }
            }
        }

        #endregion

        #region Methods [Internals]

        /// <summary>
        /// Produces SELECT "Tbl"."Col1", "Tbl"."Col2" FROM "Tbl" followed by the optional where
        /// condition. Callers only pass a non-empty map; otherwise the comma trim would cut into
        /// "SELECT ".
        /// </summary>
        internal StringBuilder BuildHeaderHanaSql(string whereCondition, IEnumerable<ObjectGeneratorHelper.PropertyMap> fieldPropertyMap, ObjectGeneratorHelper.B1ClassIdentiferInformation b1ClassIdentiferInformation)
        {
            var sql = new StringBuilder();
            sql.AppendFormat("SELECT ");
            foreach (var property in fieldPropertyMap)
            {
                sql.AppendFormat("\"{0}\".", b1ClassIdentiferInformation.Uid);
                sql.AppendFormat("\"{0}\", ", property.PropertyIdentifier.Uid);
            }
            // Removes the comma from the final ", " and leaves the space, so "\"Col2\", " becomes
            // "\"Col2\" ".
            sql.Remove(sql.Length - 2, 1);
            sql.AppendFormat(" FROM \"{0}\" ", b1ClassIdentiferInformation.Uid);
            
            if (!string.IsNullOrEmpty(whereCondition))
            {
                if (_convertCommandTextToHanaQuery)
                {
                    whereCondition = ConvertSqlToHaveQuery(whereCondition);
                }
                // The where condition is used as a composite format string, so literal braces in
                // it must be doubled or AppendFormat throws FormatException.
                sql.AppendFormat(whereCondition);
            }
            return sql;
        }

        /// <summary>
        /// Selects the mapped line columns from the sub-table, filtered to rows whose match column
        /// is one of the loaded header keys. Callers only reach this with at least one header, so
        /// the IN list is never empty.
        /// </summary>
        internal StringBuilder BuildLineHanaSql<T>(Dictionary<string, T> results, IEnumerable<ObjectGeneratorHelper.PropertyMap> linesFieldPropertyMap, ObjectGeneratorHelper.SubTablePropertyMap subTableMap)
        {
            var sqlLines = new StringBuilder();
            sqlLines.AppendFormat("SELECT ");
            foreach (var property in linesFieldPropertyMap)
            {
                sqlLines.AppendFormat("\"{0}\".", subTableMap.Uid);
                sqlLines.AppendFormat("\"{0}\", ", property.PropertyIdentifier.Uid);
            }
            sqlLines.Remove(sqlLines.Length - 2, 1);
            sqlLines.AppendFormat(" FROM \"{0}\" ", subTableMap.Uid);
            

            // Every key becomes an N-prefixed quoted literal with inner quotes doubled, so keys
            // "C1" and "O'K" give N'C1',N'O''K'. Integer keys are quoted as text too.
            string inParameters = string.Join(",", results.Keys.Select(x => string.Format(""+
                "N'{0}'", x.Replace("'", "''"))).ToArray());

            sqlLines.AppendFormat(" WHERE \"{0}\".\"{1}\" IN ({2})", subTableMap.Uid, subTableMap.LinesPropertyUidToMatch, inParameters);

            return sqlLines;
        }

        #endregion
    }
}
