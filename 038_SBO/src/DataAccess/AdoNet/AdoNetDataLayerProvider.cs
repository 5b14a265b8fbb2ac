/*
 * Runs SQL against a SQL Server database through ADO.NET and returns scalar values, readers,
 * single records, or lists of attribute-mapped objects. Every public call opens its own connection
 * from the stored connection string and applies the shared CommandTimeout, and IDataLayerCommand
 * parameters are converted to SqlParameters by one helper first. The object generator path runs
 * one header query and builds one T per row, keying each by a matching property value or by a
 * random GUID. It then runs one query per sub-table and attaches each line to every header whose
 * key matches the line's key. Reader-returning methods hand connection ownership to the reader
 * through CommandBehavior.CloseConnection, while every other method closes its connection before
 * returning.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;

namespace SBO.DataAccess.AdoNet
{
    /// <summary>
    /// Holds no connection between calls, so each method call is independent and only the
    /// connection string and CommandTimeout are shared between them.
    /// </summary>
    public class AdoNetDataLayerProvider : IDataLayerProvider
    {
        /// <summary>
        /// Set once in the constructor and used to open a fresh SqlConnection in every method.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// Shared by the string-command getters; it returns the raw ExecuteScalar result, which is
        /// null when the query yields no rows and DBNull when the first column is NULL.
        /// </summary>
        private object GetValueAsObject(string commandText)
        {
            object returnResult;

            using (SqlConnection sqlConnection = new SqlConnection(_connectionString))
            {
                // The timeout is copied from the property on each call, so changing CommandTimeout
                // affects only commands created afterwards.
                SqlCommand sqlCommand = new SqlCommand(commandText, sqlConnection) { CommandTimeout = CommandTimeout };
                sqlConnection.Open();
                returnResult = sqlCommand.ExecuteScalar();
            }

            return returnResult;
        }

        /// <summary>
        /// Same as the string overload, except the SqlCommand and its parameters are built by
        /// ConvertDataLayerCommandToSqlCommand before the connection opens.
        /// </summary>
        private object GetValueAsObject(IDataLayerCommand command)
        {
            object returnResult;

            using (SqlConnection dbConnection = new SqlConnection(_connectionString))
            {
                SqlCommand sqlCommand = ConvertDataLayerCommandToSqlCommand(command, dbConnection);
                sqlCommand.CommandTimeout = CommandTimeout;

                dbConnection.Open();
                returnResult = sqlCommand.ExecuteScalar();
            }

            return returnResult;
        }

        /// <summary>
        /// Turns each parameter into a SqlParameter carrying its value; numbers and dates are first
        /// formatted as invariant-culture strings, so the server receives text rather than typed
        /// values.
        /// </summary>
        private static SqlCommand ConvertDataLayerCommandToSqlCommand(IDataLayerCommand command, SqlConnection connection)
        {
            SqlCommand dbCommand = new SqlCommand(command.CommandText, connection);

            foreach (IDataLayerCommandParameter parameter in command.Parameters)
            {
                switch (parameter.ParameterType)
                {
                    case DataLayerCommandParameterType.String:
                        dbCommand.Parameters.Add(new SqlParameter(parameter.Name, parameter.Value));
                        break;
                    case DataLayerCommandParameterType.Integer:
                        // The value must be a boxed int or the cast throws InvalidCastException;
                        // for example, 42 becomes the string "42".
                        dbCommand.Parameters.Add(new SqlParameter(parameter.Name, ((int)parameter.Value).ToString(CultureInfo.InvariantCulture)));
                        break;
                    case DataLayerCommandParameterType.Double:
                        // Invariant formatting keeps the decimal point regardless of the thread's
                        // culture, so 1.5 is sent as "1.5" and never as "1,5".
                        dbCommand.Parameters.Add(new SqlParameter(parameter.Name, ((double)parameter.Value).ToString(CultureInfo.InvariantCulture)));
                        break;
                    case DataLayerCommandParameterType.DateTime:
                        // Only the year, month and day digits are sent, with no separators, so any
                        // time-of-day part of the value is dropped.
                        dbCommand.Parameters.Add(new SqlParameter(parameter.Name, ((DateTime)parameter.Value).ToString("yyyyMMdd", CultureInfo.InvariantCulture)));
                        break;
                    default:
                        // Any parameter type outside the four cases stops conversion with an
                        // exception before the connection is opened.
                        throw new ArgumentOutOfRangeException();
                }
            }

            return dbCommand;
        }

        public AdoNetDataLayerProvider(string connectionString)
        {
            _connectionString = connectionString;
        }

        public int GetValueAsInteger(string commandText)
        {
            object returnResult = GetValueAsObject(commandText);

            // Both a null result (no rows) and DBNull (NULL column, whose ToString is empty) map
            // to 0; a text result such as "12" converts to 12, while non-numeric text throws
            // FormatException.
            return returnResult != null && !String.IsNullOrEmpty(returnResult.ToString()) ? Convert.ToInt32(returnResult, CultureInfo.InvariantCulture) : 0;
        }

        public int GetValueAsInteger(IDataLayerCommand command)
        {
            object returnResult = GetValueAsObject(command);

            return returnResult != null && !String.IsNullOrEmpty(returnResult.ToString()) ? Convert.ToInt32(returnResult, CultureInfo.InvariantCulture) : 0;
        }

        public double GetValueAsDouble(string commandText)
        {
            object returnResult = GetValueAsObject(commandText);

            // Uses the same empty-result rule as the integer getter, so a missing or NULL value is
            // returned as 0.0.
            return returnResult != null && !String.IsNullOrEmpty(returnResult.ToString()) ? Convert.ToDouble(returnResult, CultureInfo.InvariantCulture) : 0;
        }

        public double GetValueAsDouble(IDataLayerCommand command)
        {
            object returnResult = GetValueAsObject(command);

            return returnResult != null && !String.IsNullOrEmpty(returnResult.ToString()) ? Convert.ToDouble(returnResult, CultureInfo.InvariantCulture) : 0;
        }

        public string GetValueAsString(string commandText)
        {
            object returnResult = GetValueAsObject(commandText);

            // Any non-empty scalar is returned through ToString, so a numeric 5 comes back as "5";
            // a missing or NULL value becomes String.Empty rather than null.
            return returnResult != null && !String.IsNullOrEmpty(returnResult.ToString()) ? returnResult.ToString() : String.Empty;
        }

        public string GetValueAsString(IDataLayerCommand command)
        {
            object returnResult = GetValueAsObject(command);

            return returnResult != null && !String.IsNullOrEmpty(returnResult.ToString()) ? returnResult.ToString() : String.Empty;
        }

        public DateTime GetValueAsDateTime(string commandText)
        {
            object returnResult = GetValueAsObject(commandText);

            // A missing or NULL scalar is reported as DateTime.MinValue, so callers test against
            // MinValue instead of null.
            if (returnResult == null || String.IsNullOrEmpty(returnResult.ToString())) return DateTime.MinValue;
            
            DateTime result = Convert.ToDateTime(returnResult, CultureInfo.InvariantCulture);

            // The fixed sentinel date is also normalised to DateTime.MinValue, so callers see the
            // same empty value for it as for NULL.
            if (result == new DateTime(1899, 12, 30)) result = DateTime.MinValue;

            return result;
        }

        public DateTime GetValueAsDateTime(IDataLayerCommand command)
        {
            object returnResult = GetValueAsObject(command);

            if (returnResult == null || String.IsNullOrEmpty(returnResult.ToString())) return DateTime.MinValue;

            DateTime result = Convert.ToDateTime(returnResult, CultureInfo.InvariantCulture);

            if (result == new DateTime(1899, 12, 30)) result = DateTime.MinValue;

            return result;
        }

        public bool GetValueAsBoolean(string commandText)
        {
            object returnResult = GetValueAsObject(commandText);

            // Only the text "Y", in either case, gives true; "N", NULL, a missing row or any other
            // value such as "1" gives false.
            return returnResult != null && !String.IsNullOrEmpty(returnResult.ToString()) && returnResult.ToString().ToUpperInvariant() == "Y";
        }

        public bool GetValueAsBoolean(IDataLayerCommand command)
        {
            object returnResult = GetValueAsObject(command);

            return returnResult != null && !String.IsNullOrEmpty(returnResult.ToString()) && returnResult.ToString().ToUpperInvariant() == "Y";
        }

        /// <summary>
        /// Runs the command with ExecuteNonQuery and discards the affected-row count; the
        /// connection is disposed when the using block ends, even if execution throws.
        /// </summary>
        public void ExecuteCommand(string commandText)
        {
            using (SqlConnection sqlConnection = new SqlConnection(_connectionString))
            {
                SqlCommand sqlCommand = new SqlCommand(commandText, sqlConnection) { CommandTimeout = CommandTimeout };
                sqlConnection.Open();
                sqlCommand.ExecuteNonQuery();
            }
        }

        public void ExecuteCommand(IDataLayerCommand command)
        {
            using (SqlConnection dbConnection = new SqlConnection(_connectionString))
            {
                SqlCommand sqlCommand = ConvertDataLayerCommandToSqlCommand(command, dbConnection);
                sqlCommand.CommandTimeout = CommandTimeout;

                dbConnection.Open();
                sqlCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The returned reader owns the open connection, which closes only when the caller closes
        /// or disposes the reader.
        /// </summary>
        public IDataLayerReader GetRecords(string commandText)
        {
            SqlConnection dbConnection = new SqlConnection(_connectionString);
            SqlCommand sqlCommand = new SqlCommand(commandText, dbConnection) { CommandTimeout = CommandTimeout };
            dbConnection.Open();

            // Open is called before this try block, so a failure to open propagates without
            // reaching the cleanup below.
            try
            {
                // CloseConnection ties the connection's lifetime to the reader, which is why no
                // using block surrounds the connection here.
                SqlDataReader sqlReader = sqlCommand.ExecuteReader(CommandBehavior.CloseConnection);
                return new AdoNetDataLayerReader(sqlReader);
            }
            catch (Exception)
            {
                // Errors from Close are swallowed so that the original exception from
                // ExecuteReader is the one rethrown.
                try
                {
                    dbConnection.Close();
                }
                catch
                { }

                throw;
            }
        }

        public IDataLayerReader GetRecords(IDataLayerCommand command)
        {
            SqlConnection dbConnection = new SqlConnection(_connectionString);
            SqlCommand sqlCommand = ConvertDataLayerCommandToSqlCommand(command, dbConnection);
            sqlCommand.CommandTimeout = CommandTimeout;
            dbConnection.Open();

            try
            {
                SqlDataReader sqlReader = sqlCommand.ExecuteReader(CommandBehavior.CloseConnection);
                return new AdoNetDataLayerReader(sqlReader);
            }
            catch (Exception)
            {
                try
                {
                    dbConnection.Close();
                }
                catch
                { }

                throw;
            }
        }

        /// <summary>
        /// Passes a null where condition, leaving BuildHeaderSql to decide how an unfiltered header
        /// query is formed.
        /// </summary>
        public List<T> ObjectGeneratorGetRecords<T>() where T : IB1Object, new()
        {
            return ObjectGeneratorGetRecords<T>(null);
        }

        /// <summary>
        /// Builds the header query from T's table attribute and field mappings, loads one T per
        /// row, then fills each sub-table collection with a further query per sub-table.
        /// </summary>
        public List<T> ObjectGeneratorGetRecords<T>(string whereCondition) where T : IB1Object, new()
        {
            var resultsAsDictionary = new Dictionary<string, T>();

            var objectToGenerate = new T();

            if (objectToGenerate == null) throw new Exception("T does not have the correct interface implementation");

            // The table information comes from T's class attribute and is used only to build the
            // header SQL.
            var classInformation = ObjectGeneratorHelper.GetInformationFromClassAttribute(objectToGenerate.GetType(), B1ClassIdentifierType.Table);

            var headerFieldPropertyMapping = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(objectToGenerate.GetType(), B1PropertyIdentifierType.Field);

            var subTablePropertyMapping = ObjectGeneratorHelper.GetB1PropertySubTableMap(objectToGenerate.GetType());

            // When T has no field mappings, no query runs and the method returns an empty list.
            if (headerFieldPropertyMapping.Count > 0)
            {
                var headerQueryString = ObjectGeneratorHelper.BuildHeaderSql(whereCondition, headerFieldPropertyMapping, classInformation);
                // Keys come from the first sub-table's header match property; a repeated key value
                // makes Dictionary.Add throw ArgumentException.
                MapHeaderIntoRecords(headerQueryString.ToString(), headerFieldPropertyMapping, subTablePropertyMapping, resultsAsDictionary);
            }

            // Line queries are skipped when no headers were loaded.
            if (subTablePropertyMapping.Count > 0 && resultsAsDictionary.Count > 0)
            {
                CollectSubTableData(subTablePropertyMapping, resultsAsDictionary);
            }
            
            // Only the header objects are returned; their keys are used only to match lines during
            // loading.
            return resultsAsDictionary.Values.ToList();
        }

        /// <summary>
        /// Same flow as ObjectGeneratorGetRecords, except the caller supplies the full header SQL,
        /// so its column names must match the Uids in T's field mappings.
        /// </summary>
        public List<T> ObjectGeneratorGetRecordsFromQuery<T>(string commandText) where T : IB1Object, new()
        {
            var resultsAsDictionary = new Dictionary<string, T>();

            var objectToGenerate = new T();

            if (objectToGenerate == null) throw new Exception("T does not have the correct interface implementation");

            var headerFieldPropertyMapping = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(objectToGenerate.GetType(), B1PropertyIdentifierType.Field);

            var subTablePropertyMapping = ObjectGeneratorHelper.GetB1PropertySubTableMap(objectToGenerate.GetType());

            if (headerFieldPropertyMapping.Count > 0)
            {
                // The caller's text is executed as given, with no where condition added.
                MapHeaderIntoRecords(commandText, headerFieldPropertyMapping, subTablePropertyMapping, resultsAsDictionary);
            }

            if (subTablePropertyMapping.Count > 0 && resultsAsDictionary.Count > 0)
            {
                CollectSubTableData(subTablePropertyMapping, resultsAsDictionary);
            }

            return resultsAsDictionary.Values.ToList();
        }

        /// <summary>
        /// Returns a record over the first row only; the reader keeps the connection open until the
        /// record's reader is closed.
        /// </summary>
        public IDataLayerRecord GetRecord(string commandText)
        {
            SqlConnection dbConnection = new SqlConnection(_connectionString);
            SqlCommand sqlCommand = new SqlCommand(commandText, dbConnection) { CommandTimeout = CommandTimeout };
            dbConnection.Open();

            try
            {
                // SingleRow lets the provider stop after one row, and CloseConnection hands the
                // connection to the reader.
                SqlDataReader sqlReader = sqlCommand.ExecuteReader(CommandBehavior.SingleRow | CommandBehavior.CloseConnection);

                // When the result is empty, Read is not called and the record wraps a reader that
                // is not positioned on any row.
                if (sqlReader.HasRows)
                    sqlReader.Read();

                return new AdoNetDataLayerRecord(sqlReader);
            }
            catch (Exception)
            {
                try
                {
                    dbConnection.Close();
                }
                catch
                { }

                throw;
            }
        }

        public IDataLayerRecord GetRecord(IDataLayerCommand command)
        {
            SqlConnection dbConnection = new SqlConnection(_connectionString);
            SqlCommand sqlCommand = ConvertDataLayerCommandToSqlCommand(command, dbConnection);
            sqlCommand.CommandTimeout = CommandTimeout;
            dbConnection.Open();

            try
            {
                SqlDataReader sqlReader = sqlCommand.ExecuteReader(CommandBehavior.SingleRow | CommandBehavior.CloseConnection);

                if (sqlReader.HasRows)
                    sqlReader.Read();

                return new AdoNetDataLayerRecord(sqlReader);
            }
            catch (Exception)
            {
                try
                {
                    dbConnection.Close();
                }
                catch
                { }

                throw;
            }
        }

        /// <summary>
        /// Used as the SqlCommand timeout in seconds for every command here; the default of 0 means
        /// ADO.NET waits without limit.
        /// </summary>
        public int CommandTimeout { get; set; }

        /// <summary>
        /// Runs the header query and adds one new T per row to results, keyed by the value returned
        /// from GetValues.
        /// </summary>
        private void MapHeaderIntoRecords<T>(string sql, List<ObjectGeneratorHelper.PropertyMap> fieldPropertyMap, List<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap, Dictionary<string, T> results) where T : IB1Object, new()
        {

            using (SqlConnection dbConnection = new SqlConnection(_connectionString))
            {
                SqlCommand sqlCommand = new SqlCommand(sql, dbConnection) { CommandTimeout = CommandTimeout };
                dbConnection.Open();
                SqlDataReader sqlReader = sqlCommand.ExecuteReader(CommandBehavior.CloseConnection);

                try
                {
                    while (sqlReader.Read())
                    {
                        // Each row gets its own instance, so no header objects share property
                        // values.
                        var headerObject = new T();

                        // Only the first sub-table's HeaderPropertyUidToMatch chooses the key, so
                        // every sub-table is matched against that same header property.
                        string propertyKey = GetValues(sqlReader, headerObject, fieldPropertyMap, subTablePropertyMap.Count > 0 ? subTablePropertyMap[0].HeaderPropertyUidToMatch : null);

                        // Empty collections are created for every sub-table property now, so
                        // MapLinesIntoRecords can call Add on them; without this, Invoke on a null
                        // collection would throw.
                        InstantiateSubLinesProperties(headerObject, subTablePropertyMap);

                        // Add throws on a duplicate key, so two header rows with the same match
                        // value, compared case-sensitively here, stop the load.
                        results.Add(propertyKey, headerObject);
                    }
                }
                finally
                {
                    // Closing the reader also closes the connection because of CloseConnection,
                    // before the using block disposes it.
                    sqlReader.Close();
                }
            }
        }

        /// <summary>
        /// Requires each sub-table property type to have a public parameterless constructor, which
        /// Activator.CreateInstance uses.
        /// </summary>
        private void InstantiateSubLinesProperties<T>(T objectToApplyDataTo, ICollection<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap)
        {
            if (subTablePropertyMap.Count == 0) return;

            foreach (var subTable in subTablePropertyMap)
            {
                subTable.PropertyInfo.SetValue(objectToApplyDataTo, Activator.CreateInstance(subTable.PropertyInfo.PropertyType), null);
            }
        }

        /// <summary>
        /// Copies each mapped column into its property by reading the column named by the
        /// property's Uid, and returns the key used to pair headers with lines.
        /// </summary>
        private string GetValues(SqlDataReader reader, object @object, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap, string headerPropertyUid)
        {
            // Starts as a random GUID so that, when no property matches headerPropertyUid, every
            // row still gets its own dictionary key.
            var returnValue = Guid.NewGuid().ToString();

            foreach (var fieldMap in propertyMap)
            {
                switch (fieldMap.ValueType)
                {
                    case B1ValueType.String:
                    case B1ValueType.Object:
                        var stringFieldValue = new AdoNetDataLayerReaderRow(reader).GetValueAsString(fieldMap.PropertyIdentifier.Uid);
                        fieldMap.PropertyInfo.SetValue(@object, stringFieldValue, null);
                        // Uid names are compared case-insensitively, so a match Uid of "DOCENTRY"
                        // selects a property mapped as "DocEntry".
                        if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == fieldMap.PropertyIdentifier.Uid.ToUpperInvariant()) returnValue = stringFieldValue;
                        break;
                    case B1ValueType.Integer:
                    case B1ValueType.Enum:
                        var integerFieldValue = new AdoNetDataLayerReaderRow(reader).GetValueAsInteger(fieldMap.PropertyIdentifier.Uid);
                        fieldMap.PropertyInfo.SetValue(@object, integerFieldValue, null);
                        // Integer and enum keys become invariant-culture text, so a value of 17
                        // gives the key "17", which a line whose string key is "17" will match.
                        if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == fieldMap.PropertyIdentifier.Uid.ToUpperInvariant()) returnValue = integerFieldValue.ToString(CultureInfo.InvariantCulture);
                        break;
                    case B1ValueType.Double:
                        var doubleFieldValue = new AdoNetDataLayerReaderRow(reader).GetValueAsDouble(fieldMap.PropertyIdentifier.Uid);
                        fieldMap.PropertyInfo.SetValue(@object, doubleFieldValue, null);
                        // Double, DateTime and Boolean properties cannot act as the match key;
                        // choosing one stops the load with an exception.
                        if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == fieldMap.PropertyIdentifier.Uid.ToUpperInvariant()) throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                        break;
                    case B1ValueType.DateTime:
                        var datetimeFieldValue = new AdoNetDataLayerReaderRow(reader).GetValueAsDateTime(fieldMap.PropertyIdentifier.Uid);
                        fieldMap.PropertyInfo.SetValue(@object, datetimeFieldValue, null);
                        if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == fieldMap.PropertyIdentifier.Uid.ToUpperInvariant()) throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                        break;
                    case B1ValueType.Boolean:
                        var booleanFieldValue = new AdoNetDataLayerReaderRow(reader).GetValueAsBoolean(fieldMap.PropertyIdentifier.Uid);
                        fieldMap.PropertyInfo.SetValue(@object, booleanFieldValue, null);
                        if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == fieldMap.PropertyIdentifier.Uid.ToUpperInvariant()) throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Runs one line query per sub-table property and merges its rows into the already-loaded
        /// headers.
        /// </summary>
        private void CollectSubTableData<T>(IEnumerable<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap, Dictionary<string, T> results)
        {
            foreach (var subTableMap in subTablePropertyMap)
            {
                // The property type must be a generic collection; its first type argument is the
                // line class that each row is turned into.
                var genericArgument = subTableMap.PropertyInfo.PropertyType.GetGenericArguments()[0];
                var linePropertyMapping = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(genericArgument, B1PropertyIdentifierType.Field);

                // Sub-tables whose line class has no field mappings are skipped and keep their
                // empty collections.
                if (linePropertyMapping.Count == 0) continue;

                // The line SQL is built by the helper from the current results and the sub-table
                // map, so the headers must be loaded before this call.
                var sqlLines = ObjectGeneratorHelper.BuildLineSql(results, linePropertyMapping, subTableMap);

                MapLinesIntoRecords(results, sqlLines, genericArgument, linePropertyMapping, subTableMap);
            }
        }

        /// <summary>
        /// Reads every line row, builds a line object through reflection, and adds it to each
        /// header whose key equals the line's key.
        /// </summary>
        private void MapLinesIntoRecords<T>(Dictionary<string, T> results, System.Text.StringBuilder sqlLines, Type genericArgumentType, List<ObjectGeneratorHelper.PropertyMap> linesFieldPropertyMap, ObjectGeneratorHelper.SubTablePropertyMap subTableMap)
        {
            using (SqlConnection dbConnection = new SqlConnection(_connectionString))
            {
                SqlCommand sqlCommand = new SqlCommand(sqlLines.ToString(), dbConnection) { CommandTimeout = CommandTimeout };
                dbConnection.Open();
                var sqlReader = sqlCommand.ExecuteReader(CommandBehavior.CloseConnection);

                try
                {
                    while (sqlReader.Read())
                    {
                        // Line types are only known at run time, so they need a public
                        // parameterless constructor for Activator.CreateInstance.
                        var lineObject = Activator.CreateInstance(genericArgumentType);

                        // LinesPropertyUidToMatch picks the line property whose value is compared
                        // with the header keys; without it the line gets a random key.
                        string lineKey = GetValues(sqlReader, lineObject, linesFieldPropertyMap, subTableMap.LinesPropertyUidToMatch);

                        // Keys are compared case-insensitively, so a line keyed "ab" attaches to a
                        // header keyed "AB"; lines that match no header are dropped.
                        foreach (var result in results.Where(result => result.Key.ToUpperInvariant() == lineKey.ToUpperInvariant()))
                        {
                            var propertyObject = subTableMap.PropertyInfo.GetValue(result.Value, null);
                            // Add is found by reflection on the declared property type, so that
                            // type must expose a single public method named Add.
                            subTableMap.PropertyInfo.PropertyType.GetMethod("Add").Invoke(propertyObject, new[] { lineObject });
                        }
                    }
                }
                finally
                {
                    sqlReader.Close();
                }
            }
        }
    }
}
