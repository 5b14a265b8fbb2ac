/*
 * Builds merge entries for a table's user-defined fields, plus the SQL select fragments that read
 * their values. GetEntries reads field metadata from CUFD and counts each field's valid values in
 * UFD1. The four builders turn those entries into comma-terminated column expressions for a
 * business partner query, whose aliases T0 to T3 the caller must provide. Fields that have valid
 * values are read through a UFD1 lookup that returns the description rather than the stored value.
 */
using System;
using System.Collections.Generic;
using LetterMerge.Model;
using SBO.DataAccess;

namespace LetterMerge.Control
{
    public static class UdfController
    {
        public static IEnumerable<BpUdf> GetEntries(string table, string bpValuePrefix, string docValuePrefix)
        {
            var result = new List<BpUdf>();
            // The table name is quoted by doubling single quotes, and null becomes an empty name.
            string getFieldNameAndTypeSql =
                "SELECT FieldId, AliasID, TypeID, EditType," +
                "(SELECT COUNT(*) FROM UFD1 TS0 WHERE TS0.TableId=T0.TableId AND TS0.FieldID=T0.FieldId) AS ValidvalueCount " +
                "FROM CUFD T0 WHERE T0.TableId='" + (table ?? string.Empty).Replace("'", "''") + "'";
            IDataLayerReader rows = DataLayer.GetRecords(getFieldNameAndTypeSql);
            try
            {
                foreach (IDataLayerReaderRow row in rows.Rows)
                {
                    int fieldId = row.GetValueAsInteger("FieldId");
                    string name = "U_" + row.GetValueAsString("AliasID");
                    string type = row.GetValueAsString("TypeId");
                    string editType = row.GetValueAsString("EditType");
                    bool hasValidValues = row.GetValueAsInteger("ValidvalueCount") != 0;
                    // Example: AliasID Region with prefixes BP_ and "ADBT " gives U_Region,
                    // BP_U_Region and <<ADBT U_Region>>. Type is stored as TypeID|EditType, e.g.
                    // M| when EditType is empty.
                    result.Add(new BpUdf(fieldId, name, bpValuePrefix + name, "<<" + docValuePrefix + string.Empty + name + ">>",
                                         type + "|" + editType, hasValidValues));
                }
            }
            finally
            {
                // Closes the reader even when reading a row throws.
                rows.Close();
            }
            return result;
        }

        public static string GetOcrdSqlSelections(IEnumerable<BpUdf> entries, string table)
        {
            var result = string.Empty;
            foreach (var entry in entries)
            {
                // Types M| and M|B, and fields without valid values, are selected raw. Others use
                // a correlated subquery that matches the same CardCode and returns the UFD1 Descr,
                // or the stored value when no match exists. Each fragment ends with ", ", and no
                // entries yield an empty string.
                if (entry.Type == "M|" || entry.Type == "M|B" || !entry.ValidValue)
                    result += " T0." + entry.Uid + " AS " + entry.BpValue + ", ";
                else
                    result += " (SELECT ISNULL(TS1.Descr,TS0." + entry.Uid + ") FROM " + table + " TS0 LEFT JOIN UFD1 TS1 ON TS1.FieldId = " + entry.FieldId + " AND TS0." + entry.Uid + " = TS1.FldValue AND TS1.TableId='" + table + "'  WHERE TS0.CardCode=T0.CardCode) AS " + entry.BpValue + ", ";
            }
            return result;
        }

        public static string GetOcprSqlSelections(IEnumerable<BpUdf> entries, string table, string contactPersonCondition)
        {
            var result = string.Empty;
            foreach (var entry in entries)
            {
                // contactPersonCondition is spliced in verbatim after AND inside the subquery.
                if (entry.Type == "M|" || entry.Type == "M|B" || !entry.ValidValue)
                    result += " T1." + entry.Uid + " AS " + entry.BpValue + ", ";
                else
                    result += " (SELECT ISNULL(TS1.Descr,TS0." + entry.Uid + ") FROM " + table + " TS0 LEFT JOIN UFD1 TS1 ON TS1.FieldId = " + entry.FieldId + " " +
                              "AND TS0." + entry.Uid + " = TS1.FldValue AND TS1.TableId='" + table + "'  " +
                              "WHERE TS0.CardCode=T0.CardCode AND " + contactPersonCondition + ") AS " + entry.BpValue + ", ";
            }
            return result;
        }

        internal static string GetBillToSqlSelections(IEnumerable<BpUdf> entries, string table)
        {
            string result = string.Empty;
            foreach (var entry in entries)
            {
                // Picks the bill-to row: TS0.Address equals T0.BillTodef and AdresType is 'B'. The
                // ship-to variant below uses ShipToDef and 'S'.
                if (entry.Type == "M|" || entry.Type == "M|B" || !entry.ValidValue)
                    result += " T2." + entry.Uid + " AS " + entry.BpValue + ", ";
                else
                    result += " (SELECT ISNULL(TS1.Descr,TS0." + entry.Uid + ") FROM " + table + " TS0 LEFT JOIN UFD1 TS1 ON TS1.FieldId = " + entry.FieldId + " " +
                              "AND TS0." + entry.Uid + " = TS1.FldValue AND TS1.TableId='" + table + "'  " +
                              "WHERE TS0.CardCode=T0.CardCode AND T0.BillTodef = TS0.Address AND TS0.AdresType = 'B') AS " + entry.BpValue + ", ";
            }
            return result;
        }

        internal static string GetShipToSqlSelections(IEnumerable<BpUdf> entries, string table)
        {
            string result = string.Empty;
            foreach (var entry in entries)
            {
                if (entry.Type == "M|" || entry.Type == "M|B" || !entry.ValidValue)
                    result += " T3." + entry.Uid + " AS " + entry.BpValue + ", ";
                else
                    result += " (SELECT ISNULL(TS1.Descr,TS0." + entry.Uid + ") FROM " + table + " TS0 LEFT JOIN UFD1 TS1 ON TS1.FieldId = " + entry.FieldId + " " +
                              "AND TS0." + entry.Uid + " = TS1.FldValue AND TS1.TableId='" + table + "'  " +
                              "WHERE TS0.CardCode=T0.CardCode AND T0.ShipToDef = TS0.Address AND TS0.AdresType = 'S') AS " + entry.BpValue + ", ";
            }
            return result;
        }
    }
}
