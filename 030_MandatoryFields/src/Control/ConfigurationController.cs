/*
 * Loads the mandatory-field rules from the header and lines tables into one collection and keeps
 * it in a static cache for the rest of the process. GetConfigurations fills the cache on first
 * use, and Refresh reloads it. Loading reads every header row first, each with an empty field
 * list. It then reads the line rows, groups them by Code, and puts each group on the matching
 * header. Two further queries count the configurations for a form type that are not limited to
 * users and produce the next free code.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MandatoryFields.Model;
using SBO.DataAccess;

namespace MandatoryFields.Control {
    public static class ConfigurationController {
        /// <summary>
        /// Null until the first GetConfigurations or Refresh; shared by every caller, and all
        /// callers get the same collection instance.
        /// </summary>
        private static MandatoryFieldConfigurationCollection _cachedConfigurations;

        public static MandatoryFieldConfigurationCollection GetConfigurations() {
            // The database is read only while the cache is null; later calls return the stored
            // collection, even if the tables change, until Refresh runs.
            return _cachedConfigurations ?? (_cachedConfigurations = GetFromDatabase());
        }

        private static MandatoryFieldConfigurationCollection GetFromDatabase() {
            var configurations = new MandatoryFieldConfigurationCollection();

            // Headers must be loaded first, because the lines step only attaches fields to
            // configurations already in the collection; a line row whose Code has no header is
            // dropped.
            GetHeadersFromDatabase(configurations);
            GetLinesFromDatabase(configurations);

            return configurations;
        }

        private static void GetLinesFromDatabase(IEnumerable<MandatoryFieldConfiguration> configurations) {
            // Groups the line rows by the Code of the header they belong to.
            var lines = new Dictionary<string, List<MandatoryFieldConfigurationField>>();

            var sb = new StringBuilder();

            sb.AppendFormat("SELECT ");
            sb.AppendFormat("Code, ");
            sb.AppendFormat("U_{0}, ", Tables.ManLines.Fields.ItemUid);
            sb.AppendFormat("U_{0}, ", Tables.ManLines.Fields.Description);
            sb.AppendFormat("U_{0}, ", Tables.ManLines.Fields.ColumnUid);
            sb.AppendFormat("U_{0}, ", Tables.ManLines.Fields.EmptyValue);
            sb.AppendFormat("U_{0}, ", Tables.ManLines.Fields.Category);
            sb.AppendFormat("U_{0} ", Tables.ManLines.Fields.IgnoreLastRow);

            sb.AppendFormat("FROM [@{0}] ", Tables.ManLines.Uid);

            sb.AppendFormat("WHERE (U_{0} IS NOT NULL OR U_{0} <> '') ", Tables.ManLines.Fields.ItemUid);

            var reader = DataLayer.GetRecords(sb.ToString());
            try {
                foreach (var row in reader.Rows) {
                    string code = row.GetValueAsString("Code");

                    var itemUid = row.GetValueAsString("U_" + Tables.ManLines.Fields.ItemUid);
                    var description = row.GetValueAsString("U_" + Tables.ManLines.Fields.Description);
                    var category = row.GetValueAsString("U_" + Tables.ManLines.Fields.Category);
                    var columnUid = row.GetValueAsString("U_" + Tables.ManLines.Fields.ColumnUid);
                    var emptyValue = row.GetValueAsString("U_" + Tables.ManLines.Fields.EmptyValue);
                    var ignoreLastRow = row.GetValueAsBoolean("U_" + Tables.ManLines.Fields.IgnoreLastRow);

                    var field = new MandatoryFieldConfigurationField(itemUid,
                                                                          description,
                                                                          columnUid,
                                                                          emptyValue,
                                                                          ignoreLastRow,
                                                                          category);

                    // The first row for a Code creates its list and later rows append, so fields
                    // keep the order in which the reader returns them.
                    if (!lines.ContainsKey(code))
                        lines.Add(code, new List<MandatoryFieldConfigurationField>());
                    lines[code].Add(field);
                }
            } finally {
                // Closed in finally, so the reader is released even if reading a value or building
                // a field throws.
                reader.Close();
            }

            // Replaces the list rather than appending to it, so a header with no line rows keeps
            // the empty list it was built with. For example, with lines for Codes A, A, B and
            // headers A, C, A gets two fields, C keeps none and B is ignored.
            foreach (var configuration in configurations.Where(c => lines.ContainsKey(c.Code))) {
                configuration.MandatoryFields = lines[configuration.Code];
            }
        }

        private static void GetHeadersFromDatabase(MandatoryFieldConfigurationCollection mandatoryFieldConfigurationCollection) {
            var sb = new StringBuilder();

            sb.AppendFormat("SELECT ");
            sb.AppendFormat("Code, ");
            sb.AppendFormat("U_{0}, ", Tables.ManHeader.Fields.FormType);
            sb.AppendFormat("U_{0}, ", Tables.ManHeader.Fields.Description);
            sb.AppendFormat("U_{0}, ", Tables.ManHeader.Fields.AddUpdateItemUid);
            sb.AppendFormat("U_{0}, ", Tables.ManHeader.Fields.Users);
            sb.AppendFormat("U_{0}, ", Tables.ManHeader.Fields.UserSettings);
            sb.AppendFormat("U_{0}, ", Tables.ManHeader.Fields.CheckAdd);
            sb.AppendFormat("U_{0}, ", Tables.ManHeader.Fields.CheckUpdate);
            sb.AppendFormat("U_{0}, ", Tables.ManHeader.Fields.WarningOnly);
            sb.AppendFormat("U_{0}, ", Tables.ManHeader.Fields.Active);
            sb.AppendFormat("U_{0}, ", Tables.ManHeader.Fields.Category);
            sb.AppendFormat("U_{0} ", Tables.ManHeader.Fields.MarkWithColor);

            sb.AppendFormat("FROM [@{0}] ", Tables.ManHeader.Uid);

            var reader = DataLayer.GetRecords(sb.ToString());
            try {
                foreach (var row in reader.Rows) {
                    var code = row.GetValueAsString("Code");

                    var formType = row.GetValueAsString("U_" + Tables.ManHeader.Fields.FormType);
                    var description = row.GetValueAsString("U_" + Tables.ManHeader.Fields.Description);
                    var category = row.GetValueAsString("U_" + Tables.ManHeader.Fields.Category);
                    var addUpdateItemUid = row.GetValueAsString("U_" + Tables.ManHeader.Fields.AddUpdateItemUid);
                    var users = row.GetValueAsString("U_" + Tables.ManHeader.Fields.Users);
                    // The stored integer is cast directly to UserSetting, with no check that it
                    // matches a defined value.
                    var userSettings = (Shared.Model.UserSetting) row.GetValueAsInteger("U_" + Tables.ManHeader.Fields.UserSettings);
                    var checkAdd = row.GetValueAsBoolean("U_" + Tables.ManHeader.Fields.CheckAdd);
                    var checkUpdate = row.GetValueAsBoolean("U_" + Tables.ManHeader.Fields.CheckUpdate);
                    var warningOnly = row.GetValueAsBoolean("U_" + Tables.ManHeader.Fields.WarningOnly);
                    var active = row.GetValueAsBoolean("U_" + Tables.ManHeader.Fields.Active);
                    var markWithColor = row.GetValueAsInteger("U_" + Tables.ManHeader.Fields.MarkWithColor);

                    // Each header starts with an empty field list, which GetLinesFromDatabase
                    // fills afterwards.
                    mandatoryFieldConfigurationCollection.Add(new MandatoryFieldConfiguration(code,
                                                               formType,
                                                               description,
                                                               addUpdateItemUid,
                                                               checkAdd,
                                                               checkUpdate,
                                                               warningOnly,
                                                               users,
                                                               userSettings,
                                                               markWithColor,
                                                               active,
                                                               category,
                                                               new List<MandatoryFieldConfigurationField>()));
                }
            } finally {
                reader.Close();
            }
        }

        public static void Refresh() {
            // Rebuilds from the database and swaps the reference; a caller that already holds the
            // old collection keeps it unchanged.
            _cachedConfigurations = GetFromDatabase();
        }

        /// <summary>
        /// Counts header rows for formType whose Users column is empty or null, that is,
        /// configurations not limited to certain users. A null formType is compared as an empty
        /// string.
        /// </summary>
        public static int GetNumberOfSameConfigurations(string formType) {
            var sb = new StringBuilder();

            sb.AppendFormat("DECLARE @formType AS VARCHAR(254) ");
            // Single quotes are doubled so the value stays inside the N'...' literal; for example,
            // a'b becomes a''b.
            sb.AppendFormat("SET @formType = N'{0}' ", (formType ?? string.Empty).Replace("'", "''"));

            sb.AppendFormat("SELECT COUNT(*) ");

            sb.AppendFormat("FROM [@{0}] ", Tables.ManHeader.Uid);

            sb.AppendFormat("WHERE U_{0} = @formType ", Tables.ManHeader.Fields.FormType);
            sb.AppendFormat("AND (U_{0} LIKE '' ", Tables.ManHeader.Fields.Users);
            sb.AppendFormat("OR U_{0} IS NULL)", Tables.ManHeader.Fields.Users);

            return DataLayer.GetValueAsInteger(sb.ToString());
        }

        /// <summary>
        /// Returns the lowest free code of the form MF-nnn, starting at MF-001. The loop advances
        /// the counter while a header with that code exists. With MF-001 and MF-003 present it
        /// returns MF-002; with MF-001 and MF-002 it returns MF-003.
        /// </summary>
        public static string GetNextCode() {
            var sb = new StringBuilder();

            sb.AppendFormat("DECLARE @counter AS INTEGER; ");
            sb.AppendFormat("DECLARE @counterPadded AS NVARCHAR(3); ");
            sb.AppendFormat("DECLARE @prefix AS NVARCHAR(3); ");

            sb.AppendFormat("SET @counter = 1; ");
            sb.AppendFormat("SET @counterPadded = '001'; ");
            sb.AppendFormat("SET @prefix = 'MF-'; ");

            sb.AppendFormat("WHILE (SELECT COUNT(*) FROM [@{0}] WHERE Code = @prefix + @counterPadded) >0 ",
                            Tables.ManHeader.Uid);
            sb.AppendFormat("BEGIN ");
            sb.AppendFormat("SET @counter = @counter+1; ");
            // Pads to three digits by putting zeros in front and keeping the last three
            // characters: 7 gives '0007' and then '007', and 12 gives '012'.
            sb.AppendFormat("SET @counterPadded = (SELECT RIGHT('000'+CAST(@counter AS NVARCHAR(3)),3)) ");

            sb.AppendFormat("END ");

            sb.AppendFormat("SELECT @prefix + @counterPadded AS NewCode ");

            // The whole batch runs as one statement, and the final SELECT supplies the single
            // value that is read back.
            return DataLayer.GetValueAsString(sb.ToString());
        }
    }
}
