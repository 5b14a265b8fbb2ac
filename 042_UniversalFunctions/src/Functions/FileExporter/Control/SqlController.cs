/*
 * Runs SQL that is templated with a document key and turns the results into dictionaries. Each
 * dictionary is keyed by upper-cased column name and wraps each value in a FileExporterValue.
 * GetDictionaryFromSql merges every row of one or more statements, separated by a marker, into a
 * single dictionary. GetLineDictionaryFromSql yields one dictionary per row, and
 * ExecuteMarkAsHandled runs a non-query. All three first pass the SQL through
 * DocKeyReplaceController.ReplaceDocKeyWithData with the key. They wrap data-layer failures in
 * SqlErrorException carrying the SQL that was run, and write start and end entries to the given
 * log.
 */
using System;
using System.Collections.Generic;
using SBO.QuariFen.Model;
using SBO.DataAccess;
using UniversalFunctions.Model;
using UniversalFunctions.Public.Log;

namespace UniversalFunctions.Functions.FileExporter.Control
{
    public class SqlController
    {
        /// <summary>
        /// Separator between statements in GetDictionaryFromSql. The split uses an ordinal
        /// comparison, so only this exact upper-case spelling separates statements.
        /// </summary>
        private const string SqlNewSqlKeyword = "<NEW SQL>";

        public static Dictionary<string, object> GetDictionaryFromSql(string key, string sourceSql, LogController logController)
        {
            // For example, "SELECT A FROM T1<NEW SQL>SELECT B FROM T2" gives two statements.
            // RemoveEmptyEntries drops the empty pieces that a leading, trailing or doubled marker
            // would produce. sourceSql must not be null, because Split is called on it directly.
            var sqls = sourceSql.Split(new[] { SqlNewSqlKeyword.ToUpperInvariant() }, StringSplitOptions.RemoveEmptyEntries);

            var result = new Dictionary<string, object>();

            logController.WriteLogEntry("Executing SQL to get data");

            foreach (var sql in sqls)
            {
                if (!string.IsNullOrEmpty(sql))
                {
                    var replacedSql = DocKeyReplaceController.ReplaceDocKeyWithData(key, sql);

                    // If key replacement yields an empty string, that statement is skipped rather
                    // than executed.
                    if (!string.IsNullOrEmpty(replacedSql))
                    {
                        IDataLayerReader reader = null;

                        try
                        {
                            // The inner try wraps only the fetch, so a failure reports the exact
                            // SQL that was run. If the fetch failed, reader stays null and the
                            // finally has nothing to close.
                            try
                            {
                                reader = DataLayer.GetRecords(replacedSql);
                            }
                            catch (Exception exception)
                            {
                                throw new SqlErrorException("Error getting data from SQL", replacedSql, exception);
                            }

                            if (reader.HasRows)
                            {
                                // Every row of every statement goes into the same dictionary. For
                                // example, two statements that each return a DOCNUM column, or one
                                // statement returning two rows, make CheckIfKeyExist throw on the
                                // second DOCNUM. Only single-row results whose names are unique
                                // across all statements succeed.
                                foreach (var row in reader.Rows)
                                {
                                    for (var i = 0; i < reader.ColumnCount; i++)
                                    {
                                        var columntype = row.GetColumnType(i);
                                        // Upper-casing makes names collide regardless of case, so
                                        // "DocNum" and "DOCNUM" count as the same key.
                                        var columnName = row.GetColumnName(i).ToUpperInvariant();

                                        CheckIfKeyExist(result, columnName);

                                        // Only these four column types are mapped. Any other type
                                        // aborts the whole call with ArgumentOutOfRangeException,
                                        // and the values collected so far are discarded.
                                        switch (columntype)
                                        {
                                            case DataLayerColumnType.String:
                                                result.Add(columnName, new FileExporterValue(row.GetValueAsString(i)));
                                                break;
                                            case DataLayerColumnType.Integer:
                                                result.Add(columnName, new FileExporterValue(row.GetValueAsInteger(i)));
                                                break;
                                            case DataLayerColumnType.DateTime:
                                                result.Add(columnName, new FileExporterValue(row.GetValueAsDateTime(i)));
                                                break;
                                            case DataLayerColumnType.Double:
                                                result.Add(columnName, new FileExporterValue(row.GetValueAsDouble(i)));
                                                break;
                                            default:
                                                throw new ArgumentOutOfRangeException();
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // The reader is closed even when mapping a row throws.
                            if (reader != null)
                            {
                                reader.Close();
                            }
                        }
                    }
                }
            }

            logController.WriteLogEntry("Done executing SQL to get data");

            return result;
        }

        /// <summary>
        /// Upper-cases the name again, so the check also holds for names passed without
        /// normalizing. A duplicate throws a plain Exception that names the column.
        /// </summary>
        private static void CheckIfKeyExist(Dictionary<string, object> result, string name)
        {
            if (result.ContainsKey(name.ToUpperInvariant()))
            {
                throw new Exception($"Key already exist. Please use a different name for: {name}");
            }
        }


        /// <summary>
        /// Runs a single statement, with no splitting on the marker. It returns one dictionary per
        /// row, for example a list of three dictionaries with identical keys for three rows. A null
        /// or empty sql returns an empty list without writing to the log.
        /// </summary>
        public static List<Dictionary<string, object>> GetLineDictionaryFromSql(string key, string sql, LogController logController)
        {
            if (string.IsNullOrEmpty(sql))
            {
                return new List<Dictionary<string, object>>();
            }

            logController.WriteLogEntry("Executing Line SQL to get data");

            sql = DocKeyReplaceController.ReplaceDocKeyWithData(key, sql);

            var result = new List<Dictionary<string, object>>();

            // If the key replacement yields an empty string, the result is an empty list, but the
            // done entry is still logged.
            if (!string.IsNullOrEmpty(sql))
            {
                IDataLayerReader reader;

                try
                {
                    reader = DataLayer.GetRecords(sql);
                }
                catch (Exception exception)
                {
                    throw new SqlErrorException("Error getting data from SQL", sql, exception);
                }

                // reader is assigned only when the fetch succeeded, so it is non-null here and the
                // finally always closes it.
                try
                {
                    if (reader.HasRows)
                    {
                        foreach (var row in reader.Rows)
                        {
                            // A fresh dictionary per row means duplicate names are checked only
                            // within a row, never across rows.
                            var lineDictioanry = new Dictionary<string, object>();

                            for (var i = 0; i < reader.ColumnCount; i++)
                            {
                                var columntype = row.GetColumnType(i);
                                var columnName = row.GetColumnName(i).ToUpperInvariant();

                                CheckIfKeyExist(lineDictioanry, columnName);

                                switch (columntype)
                                {
                                    case DataLayerColumnType.String:
                                        lineDictioanry.Add(columnName, new FileExporterValue(row.GetValueAsString(i)));
                                        break;
                                    case DataLayerColumnType.Integer:
                                        lineDictioanry.Add(columnName, new FileExporterValue(row.GetValueAsInteger(i)));
                                        break;
                                    case DataLayerColumnType.Double:
                                        lineDictioanry.Add(columnName, new FileExporterValue(row.GetValueAsDouble(i)));
                                        break;
                                    case DataLayerColumnType.DateTime:
                                        lineDictioanry.Add(columnName, new FileExporterValue(row.GetValueAsDateTime(i)));
                                        break;
                                    default:
                                        throw new ArgumentOutOfRangeException();
                                }
                            }

                            result.Add(lineDictioanry);
                        }
                    }
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Close();
                    }
                }
            }

            logController.WriteLogEntry("Done executing line SQL to get data");

            return result;
        }

        /// <summary>
        /// Does nothing for null or empty sql. Unlike the fetch methods, it executes the replaced
        /// SQL without checking it for emptiness. Failures are rethrown as SqlErrorException
        /// carrying that SQL.
        /// </summary>
        public static void ExecuteMarkAsHandled(string key, string sql, LogController logController)
        {
            if (string.IsNullOrEmpty(sql))
            {
                return;
            }

            logController.WriteLogEntry("Executing mark as handled SQL");
            
            var doKeyReplacedSql = DocKeyReplaceController.ReplaceDocKeyWithData(key, sql);

            try
            {
                DataLayer.ExecuteCommand(doKeyReplacedSql);
            }
            catch (Exception exception)
            {
                throw new SqlErrorException("Error executing mark as handled", doKeyReplacedSql, exception);
            }

            logController.WriteLogEntry("Done executing mark as handled SQL");
        }
    }
}
