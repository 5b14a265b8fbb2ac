/*
 * Reads user-defined field metadata from the CUFD table and turns it into typed results: a field
 * type, a related table name, lists of valid values and Udf objects. Most lookups accept the field
 * name with or without its U_ prefix, because RemovePrefix strips it before AliasID is matched.
 * GetValidValuesCount instead always drops the first two characters. Valid values come either from
 * the field's fixed value rows in UFD1 or, when CUFD names a related table, from that user table's
 * rows. Which columns of that table give the key and the name depends on its object type in OUTB.
 * Each reader or record is closed in a finally block once it has been read.
 */
using System.Collections.Generic;
using System.Text;
using SAPbobsCOM;
using SBO.DataAccess;
using SBO.DI.Metadata;

namespace SBO.Businesslogic
{
    public static class UdfHelper
    {
        /// <summary>
        /// Looks up TypeID and EditType in CUFD by table and unprefixed alias, then maps them
        /// through GetUdfType. When no row matches, the result is UdfType.Unknown rather than an
        /// error.
        /// </summary>
        public static UdfType GetTypeOfUdf(string table, string field)
        {
            field = RemovePrefix(field);

            StringBuilder sql = new StringBuilder();
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("TypeID, ");
            sql.AppendFormat("EditType ");
            sql.AppendFormat("FROM CUFD ");
            sql.AppendFormat("WHERE TableId = @table ");
            sql.AppendFormat("AND AliasID = @field ");

            DataLayerCommand cmd = new DataLayerCommand(sql.ToString());
            cmd.AddParameter("@table", table, 100);
            cmd.AddParameter("@field", field, 100);

            IDataLayerRecord record = DataLayer.GetRecord(cmd);
            try
            {
                if (record.HasRow)
                {
                    string type = record.GetValueAsString("TypeId");
                    string edittype = record.GetValueAsString("EditType");
                    return GetUdfType(type, edittype);
                }
                else
                {
                    return UdfType.Unknown;
                }
            }
            finally
            {
                record.Close();
            }
        }

        /// <summary>
        /// Strips a leading U_ in any letter case, so "u_Color" and "U_Color" both become "Color".
        /// A name without the prefix is returned unchanged.
        /// </summary>
        private static string RemovePrefix(string field)
        {
            if (field.ToUpperInvariant().StartsWith("U_"))
            {
                field = field.Substring(2);  
            }

            return field;
        }

        /// <summary>
        /// Maps a type letter and an edit-type letter, both compared case-insensitively, to a
        /// UdfType. For example, "B" with "%" gives Percentage, "A" with "" gives AlphaRegular, and
        /// "B" with "" gives Unknown. The type must not be null. The edit type must not be null
        /// whenever the type is A, M, N, D or B, since it is upper-cased in those branches.
        /// </summary>
        public static UdfType GetUdfType(string type, string editType)
        {
            switch (type.ToUpperInvariant())
            {
                case "A":
                    switch (editType.ToUpperInvariant())
                    {
                        case "":
                            return UdfType.AlphaRegular;
                        case "?":
                            return UdfType.AlphaAddress;
                        case "#":
                            return UdfType.AlphaPhone;
                        case "I":
                            return UdfType.Image;
                        default:
                            return UdfType.Unknown;
                    }
                case "M":
                    switch (editType.ToUpperInvariant())
                    {
                        case "":
                            return UdfType.AlphaText;
                        case "B":
                            return UdfType.Link;
                        default:
                            return UdfType.Unknown;
                    }
                case "N":
                    switch (editType.ToUpperInvariant())
                    {
                        case "":
                            return UdfType.Numeric;
                        // Numeric fields and date fields both map to Hour when their edit type is
                        // T.
                        case "T":
                            return UdfType.Hour;
                        default:
                            return UdfType.Unknown;
                    }
                case "D":
                    switch (editType.ToUpperInvariant())
                    {
                        case "":
                            return UdfType.Date;
                        case "T":
                            return UdfType.Hour;
                        default:
                            return UdfType.Unknown;
                    }
                // B-typed fields have no plain variant, so an empty edit type falls through to
                // Unknown here.
                case "B":
                    switch (editType.ToUpperInvariant())
                    {
                        case "R":
                            return UdfType.Rate;
                        case "S":
                            return UdfType.Sum;
                        case "P":
                            return UdfType.Price;
                        case "M":
                            return UdfType.Measure;
                        case "Q":
                            return UdfType.Quantity;
                        case "%":
                            return UdfType.Percentage;
                        default:
                            return UdfType.Unknown;
                    }
                default:
                    return UdfType.Unknown;
            }
        }

        /// <summary>
        /// Overload for callers that only need the values; it discards the source reported by the
        /// fuller overload.
        /// </summary>
        public static Dictionary<string, string> GetValidValuesFromUdf(string table, string field)
        {
            UdfValidValuesSource udfValidValuesSource;
            return GetValidValuesFromUdf(table, field, out udfValidValuesSource);
        }

        public static string GetRelatedTableOfUdf(string table, string field)
        {
            table = table.Replace("[", "").Replace("]", "");
            field = RemovePrefix(field);
            DataLayerCommand sql =
                new DataLayerCommand("(SELECT ISNULL(RTable,'') AS 'Table' FROM CUFD WHERE TableID = @table AND AliasID = @field)");
            sql.AddParameter("@table", table, 100);
            sql.AddParameter("@field", field, 100);
            return DataLayer.GetValueAsString(sql);   
        }

        /// <summary>
        /// Overload that discards the related table name and its object type reported by the full
        /// overload.
        /// </summary>
        public static Dictionary<string, string> GetValidValuesFromUdf(string table, string field, out UdfValidValuesSource udfValidValuesSource)
        {
            string relatedTable;
            BoUTBTableType relatedTableObjectType;
            return GetValidValuesFromUdf(table, field, out udfValidValuesSource, out relatedTable, out relatedTableObjectType);
        }

        /// <summary>
        /// Sends one batch that picks the value source on the server, then folds the returned rows
        /// into a code-to-name dictionary and reports where the values came from. The out values
        /// are reset first, so every path leaves them defined, including an empty result. If the
        /// batch returns no rows, a second query checks CUFD for a related table, so an empty
        /// linked table is still reported as LinkedTable.
        /// </summary>
        public static Dictionary<string, string> GetValidValuesFromUdf(string table, string field, out UdfValidValuesSource udfValidValuesSource, out string relatedTable, out BoUTBTableType relatedTableObjectType)
        {
            udfValidValuesSource = UdfValidValuesSource.None;
            relatedTableObjectType = BoUTBTableType.bott_NoObject;
            relatedTable = string.Empty;

            Dictionary<string, string> dict = new Dictionary<string, string>();
            field = RemovePrefix(field);

            StringBuilder sql = new StringBuilder();
            // Without a related table, the batch returns the field's UFD1 rows tagged 'F' with
            // ObjectType -1. With one, it reads the table's ObjectType from OUTB and runs a
            // dynamic SELECT on [@name], tagging its rows 'R' and carrying the table name and type
            // in every row.
            sql.AppendFormat(" DECLARE @RelatedTable NVARCHAR(100)");
            sql.AppendFormat(" SET @RelatedTable = (SELECT ISNULL(RTable,'') FROM CUFD WHERE TableID = @table AND AliasID = @field)");
            sql.AppendFormat(" IF(@RelatedTable = '')");
            sql.AppendFormat(" BEGIN");
            sql.AppendFormat(" SELECT");
            sql.AppendFormat(" T1.FldValue AS Code,");
            sql.AppendFormat(" T1.Descr AS Name,");
            sql.AppendFormat(" 'F' AS Type, ");
            sql.AppendFormat(" '' AS RelatedTable,");
            sql.AppendFormat(" -1 AS ObjectType");
            sql.AppendFormat(" FROM CUFD T0");
            sql.AppendFormat(" JOIN UFD1 T1 ON T0.TableId = T1.TableId AND T0.FieldID = T1.FieldID");
            sql.AppendFormat(" WHERE T0.TableID = @table");
            sql.AppendFormat(" AND T0.AliasID = @field");
            sql.AppendFormat(" END");
            sql.AppendFormat(" ELSE");
            sql.AppendFormat(" BEGIN");
            sql.AppendFormat(" DECLARE @ObjecType INT");
            sql.AppendFormat(" SET @ObjecType = (SELECT ObjectType FROM OUTB WHERE TableName = @RelatedTable)");
            sql.AppendFormat(" DECLARE @ObjecTypeText NVARCHAR(10)");
            sql.AppendFormat(" SET @ObjecTypeText = CAST(@ObjecType AS NVARCHAR(10))");
            // These branches use the same key and name columns as
            // GetValidValuesFromUdfFromRelatedTable. Types 0 and 1 use Code and Name, 2 uses Code
            // and LineId, 3 uses DocEntry and DocNum, and 4 uses DocEntry and LineId. Any other
            // type, or a missing OUTB row, falls to the final ELSE, which returns one row with an
            // empty Code and Name.
            sql.AppendFormat(" IF(@ObjecType = 0) EXEC ('SELECT Code, Name, ''R'' AS Type, '''+@RelatedTable+''' AS RelatedTable, '+@ObjecTypeText+' AS ObjectType FROM [@'+@RelatedTable+']') ");
            sql.AppendFormat(" ELSE IF(@ObjecType = 1) EXEC ('SELECT Code, Name, ''R'' AS Type, '''+@RelatedTable+''' AS RelatedTable, '+@ObjecTypeText+' AS ObjectType FROM [@'+@RelatedTable+']') ");
            sql.AppendFormat(" ELSE IF(@ObjecType = 2) EXEC ('SELECT Code, LineId AS Name, ''R'' AS Type, '''+@RelatedTable+''' AS RelatedTable, '+@ObjecTypeText+' AS ObjectType FROM [@'+@RelatedTable+']') ");
            sql.AppendFormat(" ELSE IF(@ObjecType = 3)EXEC ('SELECT DocEntry AS Code, DocNum AS Name, ''R'' AS Type, '''+@RelatedTable+''' AS RelatedTable, '+@ObjecTypeText+' AS ObjectType FROM [@'+@RelatedTable+']') ");
            sql.AppendFormat(" ELSE IF(@ObjecType = 4)EXEC ('SELECT DocEntry AS Code, LineId AS Name, ''R'' AS Type, '''+@RelatedTable+''' AS RelatedTable, '+@ObjecTypeText+' AS ObjectType FROM [@'+@RelatedTable+']') ");
            sql.AppendFormat(" ELSE SELECT '' AS Code, '' AS Name, 'R' AS TYPE, @RelatedTable AS RelatedTable, @ObjecType AS ObjectType");
            sql.AppendFormat(" END");

            DataLayerCommand cmd = new DataLayerCommand(sql.ToString());
            cmd.AddParameter("@table", table, 100);
            cmd.AddParameter("@field", field, 100);

            IDataLayerReader validValues = DataLayer.GetRecords(cmd);
            try
            {
                // Related-table details are taken from the first row only. Every row of one result
                // carries the same RelatedTable and ObjectType, so later rows would add nothing.
                bool setRelatedTableInfo = false;

                foreach (var recordRow in validValues.Rows)
                {
                    if (udfValidValuesSource == UdfValidValuesSource.None)
                    {
                        string type = recordRow.GetValueAsString("Type");
                        // 'F' marks fixed values and 'R' marks a related table. Any other value
                        // leaves the source at None, so the check is repeated on the next row.
                        switch (type)
                        {
                            case "F":
                                udfValidValuesSource = UdfValidValuesSource.FixedValidValues;
                                break;
                            case "R":
                                udfValidValuesSource = UdfValidValuesSource.LinkedTable;
                                break;
                        }
                    }

                    if (!setRelatedTableInfo)
                    {
                        relatedTableObjectType = (BoUTBTableType)recordRow.GetValueAsInteger("ObjectType");
                        relatedTable = recordRow.GetValueAsString("RelatedTable");
                        setRelatedTableInfo = true;
                    }

                    // Codes are dictionary keys, so the first row for a code wins and later
                    // duplicates are dropped. When a related table has an unhandled type, its
                    // single empty row becomes one entry with an empty code and name.
                    string code = recordRow.GetValueAsString("Code");
                    if (!dict.ContainsKey(code))
                    {
                        dict.Add(code, recordRow.GetValueAsString("Name"));
                    }
                }
            }
            finally
            {
                validValues.Close();
            }

            // No rows means either a field with no UFD1 entries or a related table that is itself
            // empty. This query re-reads RTable together with its OUTB object type. If a table is
            // named, the source becomes LinkedTable and one blank entry is added, so the caller
            // gets a single empty choice. Otherwise the source stays None and the dictionary stays
            // empty.
            if (dict.Count == 0)
            {
                StringBuilder sqlRelated = new StringBuilder();
                sqlRelated.Append(" SELECT T0.RTable, (SELECT TS0.ObjectType FROM OUTB TS0 WHERE TS0.TableName = T0.RTable) AS RTableType FROM CUFD T0 WHERE T0.TableID = @table AND T0.AliasID = @field ");

                DataLayerCommand cmdRelatedTable = new DataLayerCommand(sqlRelated.ToString());
                cmdRelatedTable.AddParameter("@table", table, 100);
                cmdRelatedTable.AddParameter("@field", field, 100);

                IDataLayerRecord recordRelatedTable = DataLayer.GetRecord(cmdRelatedTable);
                try
                {
                    relatedTable = recordRelatedTable.GetValueAsString("RTable");
                    relatedTableObjectType = (BoUTBTableType)recordRelatedTable.GetValueAsInteger("RTableType");
                    if (!string.IsNullOrEmpty(relatedTable))
                    {
                        udfValidValuesSource = UdfValidValuesSource.LinkedTable;
                        dict.Add(string.Empty, string.Empty);
                    }
                }
                finally
                {
                    recordRelatedTable.Close();
                }   
            }

            return dict;
        }

        public static Dictionary<string, string> GetValidValuesFromUdfFromRelatedTable(string relatedTable)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            BoUTBTableType boUtbTableType = UserDefinedTables.GetTableType(relatedTable);
            StringBuilder sqlRelated = new StringBuilder();
            // Doubling ] keeps the name inside the bracketed identifier, because ]] is how a
            // literal ] is written within [ ].
            string safeRelatedTable = relatedTable == null ? null : relatedTable.Replace("]", "]]");
            switch (boUtbTableType)
            {
                case BoUTBTableType.bott_MasterData:
                    sqlRelated.AppendFormat("SELECT Code AS Code, Name AS Name FROM [@{0}] ORDER BY Code", safeRelatedTable);
                    break;
                case BoUTBTableType.bott_MasterDataLines:
                    sqlRelated.AppendFormat("SELECT Code AS Code, LineId AS Name FROM [@{0}] ORDER BY Code", safeRelatedTable);
                    break;
                case BoUTBTableType.bott_Document:
                    sqlRelated.AppendFormat("SELECT DocEntry AS Code, DocNum AS Name FROM [@{0}] ORDER BY DocEntry", safeRelatedTable);
                    break;
                case BoUTBTableType.bott_DocumentLines:
                    sqlRelated.AppendFormat("SELECT DocEntry AS Code, LineId AS Name FROM [@{0}] ORDER BY DocEntry", safeRelatedTable);
                    break;
                // A table with no object type is read through the same Code and Name columns as
                // master data.
                case BoUTBTableType.bott_NoObject:
                    sqlRelated.AppendFormat("SELECT Code AS Code, Name AS Name FROM [@{0}] ORDER BY Code", safeRelatedTable);
                    break;
                default:
                    return dict;
            }
            
            IDataLayerReader validValues = DataLayer.GetRecords(sqlRelated.ToString());
            try
            {
                foreach (var recordRow in validValues.Rows)
                {
                    // As in GetValidValuesFromUdf, the first row for a code wins and later
                    // duplicates are skipped.
                    string code = recordRow.GetValueAsString("Code");
                    if (!dict.ContainsKey(code))
                    {
                        dict.Add(code, recordRow.GetValueAsString("Name"));
                    }
                }
            }
            finally
            {
                validValues.Close();
            }

            return dict;
        }
        
        /// <summary>
        /// Builds one Udf per CUFD row of the table, with Changed set to false and Value left null,
        /// so each entry describes the field definition rather than a record's data. The table name
        /// is embedded as a quoted SQL literal, with single quotes doubled.
        /// </summary>
        public static List<Udf> GetUdfsFromTable(string table)
        {
            List<Udf> udfs = new List<Udf>();

            string sql =
                string.Format(
                    "SELECT FieldID, AliasID, Descr, TypeID, EditType, SizeID, RTable, Dflt FROM CUFD WHERE TableId = '{0}'",
                    table == null ? null : table.Replace("'", "''"));
            IDataLayerReader records = DataLayer.GetRecords(sql);
            try
            {
                foreach (var row in records.Rows)
                {
                    udfs.Add(new Udf(
                        table,
                        row.GetValueAsInteger("FieldID"),
                        row.GetValueAsString("AliasID"),
                        row.GetValueAsString("Descr"),
                        row.GetValueAsString("TypeID"),
                        row.GetValueAsString("EditType"),
                        row.GetValueAsInteger("SizeId"),
                        row.GetValueAsString("RTable"),
                        false,
                        null,
                        row.GetValueAsString("Dflt")
                        ));
                }
            }
            finally
            {
                records.Close();
            }

            return udfs;
        }

        /// <summary>
        /// Counts the field's fixed values in UFD1. This method drops the first two characters of
        /// field without checking for the prefix, so it expects the prefixed name. For example,
        /// "U_Color" is matched as "Color". Field must be at least two characters long. Quotes in
        /// both names are doubled for the SQL literals.
        /// </summary>
        public static int GetValidValuesCount(string table, string field)
        {
            StringBuilder sql = new StringBuilder();
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("Count(*) ");
            sql.AppendFormat("FROM {0} T0 ", "CUFD");
            sql.AppendFormat("JOIN {0} T1 ON T0.TableId = T1.TableId AND T0.FieldId = T1.FieldId ", "UFD1");
            sql.AppendFormat("WHERE T0.TableId = '{0}' ", table == null ? null : table.Replace("'", "''"));
            sql.AppendFormat("AND T0.AliasId='{0}' ", field.Substring(2).Replace("'", "''"));

            return DataLayer.GetValueAsInteger(sql.ToString());

        }

        /// <summary>
        /// Holds one field definition. Every property is set only through the constructor, so an
        /// instance does not change after it is built.
        /// </summary>
        public class Udf
        {
            public Udf(string table, int fieldId, string alias, string description, string type, string editType, int sizeId, string linkedTable, bool changed, string value, string defaultValue)
            {
                Table = table;
                Value = value;
                DefaultValue = defaultValue;
                Changed = changed;
                FieldId = fieldId;
                Alias = alias;
                Description = description;
                Type = type;
                EditType = editType;
                SizeId = sizeId;
                LinkedTable = linkedTable;
            }

            public string EditType { get; private set; }

            /// <summary>
            /// Null for instances built by GetUdfsFromTable, which pass no value.
            /// </summary>
            public string Value { get; private set; }

            /// <summary>
            /// Always false for instances built by GetUdfsFromTable.
            /// </summary>
            public bool Changed { get; private set; }

            public string Table { get; private set; }

            public int FieldId { get; private set; }

            public string Alias { get; private set; }

            public string Description { get; private set; }

            /// <summary>
            /// Recomputed on every read from Type and EditType through GetUdfType. It therefore
            /// needs Type to be non-null, and EditType to be non-null whenever Type is a handled
            /// letter.
            /// </summary>
            public UdfType UdfType { get { return GetUdfType(Type, EditType); } }

            public string Type { get; private set; }

            public int SizeId { get; private set; }

            /// <summary>
            /// Taken from CUFD's RTable column; it names the user table the field's values come
            /// from, if any.
            /// </summary>
            public string LinkedTable { get; private set; }

            /// <summary>
            /// Taken from CUFD's Dflt column when the instance is built by GetUdfsFromTable.
            /// </summary>
            public string DefaultValue { get; private set; }
        }
    }

}
