/*
 * Reads multilingual text and language codes from the database through parameterized data-layer
 * commands. Translation lookups join the translation header OMLT to its lines MLT1 on TranEntry
 * and filter by a fixed table name, the field alias with a "U_" prefix, and the record key. One
 * method returns the text for a single language and the other returns every language's text. Two
 * further methods read a language code from a business partner row or from a document row in a
 * table the caller names.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Elderix.Utilities;
using SBO.DataAccess;

using B1Print.Model;

namespace B1Print.Control
{
    /// <summary>
    /// Handles language translations
    /// </summary>
    internal class LanguageController
    {
        /// <summary>
        /// Get translation in specific language
        /// </summary>
        public static string GetTranslation(string fieldAlias, string pk, int langCode)
        {
            var sql = new SqlBuilder();
            sql.AppendFormat("SELECT Trans");
            sql.AppendFormat("FROM");
            sql.AppendFormat("MLT1 T0 JOIN OMLT T1");
            sql.AppendFormat("ON T0.TranEntry = T1.TranEntry");
            sql.AppendFormat("WHERE");
            sql.AppendFormat("T0.LangCode = @Language");
            sql.AppendFormat("AND T1.TableName = @Table");
            sql.AppendFormat("AND T1.FieldAlias = @Field");
            sql.AppendFormat("AND T1.PK = @PrimaryKey");

            DataLayerCommand cmd = new DataLayerCommand(sql.ToString());
            cmd.AddParameter("@Language", langCode);
            // The table filter is bound to the same constant in both translation queries, so only
            // the field alias, the key and, here, the language vary between calls.
            cmd.AddParameter("@Table", "@BOY_85_ACTION", 254);
            // Callers pass the alias without its prefix, so "Subject" is matched as "U_Subject".
            cmd.AddParameter("@Field", "U_" + fieldAlias, 254);
            cmd.AddParameter("@PrimaryKey", pk, 254);

            // The query selects only Trans, so the scalar read here is the translation text for
            // the requested language.
            return DataLayer.GetValueAsString(cmd);
        }

        public static List<LanguageTranslation> GetAllTranslation(string fieldAlias, string pk)
        {
            var res = new List<LanguageTranslation>();

            // Without a language filter, this query returns one row for each MLT1 line of the
            // matching entry, which gives one translation per stored language.
            var sql = new SqlBuilder();
            sql.AppendFormat("SELECT LangCode, Trans");
            sql.AppendFormat("FROM");
            sql.AppendFormat("MLT1 T0 JOIN OMLT T1");
            sql.AppendFormat("ON T0.TranEntry = T1.TranEntry");
            sql.AppendFormat("WHERE");
            sql.AppendFormat("T1.TableName = @Table");
            sql.AppendFormat("AND T1.FieldAlias = @Field");
            sql.AppendFormat("AND T1.PK = @PrimaryKey");

            DataLayerCommand cmd = new DataLayerCommand(sql.ToString());
            cmd.AddParameter("@Table", "@BOY_85_ACTION", 254);
            cmd.AddParameter("@Field", "U_" + fieldAlias, 254);
            cmd.AddParameter("@PrimaryKey", pk, 254);

            IDataLayerReader rows = DataLayer.GetRecords(cmd);
            try
            {
                foreach (IDataLayerReaderRow row in rows.Rows)
                {
                    // The query does not carry a translation type, so every entry is tagged
                    // Undefined.
                    res.Add(new LanguageTranslation(row.GetValueAsInteger("LangCode"), row.GetValueAsString("Trans"), TranslationTypes.Undefined));
                }
            }
            finally
            {
                // The reader is closed in finally, so it is released even if reading or converting
                // a row throws.
                rows.Close();
            }
            return res;
        }

        public static int GetLanguageFromBpCode(string bpCardCode)
        {
            string sql = string.Format("SELECT LangCode FROM OCRD WHERE CardCode = @CardCode");
            DataLayerCommand cmd = new DataLayerCommand(sql);
            cmd.AddParameter("@CardCode", bpCardCode, 254);
            return DataLayer.GetValueAsInteger(cmd);
        }

        public static int GetLanguageFromDocument(string table, int docEntry)
        {
            // A table name cannot be bound as a parameter, so every character other than letters,
            // digits, underscore and @ is removed before the name is formatted into the SQL; for
            // example, "My Table;" becomes "MyTable".
            string safeTable = Regex.Replace(table ?? string.Empty, @"[^A-Za-z0-9_@]", string.Empty);
            string sql = string.Format("SELECT LangCode FROM {0} WHERE DocEntry = @DocEntry", safeTable);
            DataLayerCommand cmd = new DataLayerCommand(sql);
            cmd.AddParameter("@DocEntry", docEntry);
            return DataLayer.GetValueAsInteger(cmd);
        }
    }
}
