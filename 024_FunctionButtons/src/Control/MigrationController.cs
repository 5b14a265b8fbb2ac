/*
 * Moves button configurations from the old single-table layout in @BOY_BUTTONS into the newer
 * configuration objects. ConvertHeaderToLines reads every untagged old row through
 * GetOldStyleDataFromDatabase, which turns each row into a Configuration with ten button slots. It
 * adds only the codes not already among the current configurations and tags each migrated old row
 * in U_BOY_DCR. Because tagged rows are filtered out of later reads, the migration can run
 * repeatedly without adding a configuration twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Elderix.Utilities;
using FunctionButtons.Model;
using SBO.QuariFen;
using SBO.DataAccess;
using SBO.DI.Metadata;
using Shared.Model;

namespace FunctionButtons.Control
{
    public static class MigrationController
    {
        /// <summary>
        /// Written into U_BOY_DCR of a migrated row; the read query filters on this exact text, so
        /// changing it makes migrated rows look unmigrated again.
        /// </summary>
        private const string ConvertedTag = "B1UP6000_CONVERTED_TO_NEW_STYLE";

        public static void ConvertOldSettingsToUserSpecific()
        {
            // Copies each row's Code into U_BOY_FTEX only where that column is empty or null, so
            // existing text is kept.
            DataLayer.ExecuteCommand(string.Format("UPDATE [@{0}] SET U_{1}=Code WHERE (U_{2}='' OR U_{3} IS NULL)", "BOY_BUTTONS", "BOY_FTEX", "BOY_FTEX", "BOY_FTEX"));
            GC.Collect();
        }

        public static void ConvertHeaderToLines()
        {
            if (UserDefinedTables.ExistTable("BOY_BUTTONS"))
            {
                //Get the current button codes in new tables
                var newConfigurationCodes = ConfigurationController.GetConfigurations().Select(x => x.Code).ToList();

                //Get the data from the old schema and run through all entries
                var oldStyleConfigurations = GetOldStyleDataFromDatabase();
                // Matching uses exact, case-sensitive codes; an old row whose code already exists
                // is neither added nor tagged, so it is read again on every run.
                var configurationsThatDoesNotExist = oldStyleConfigurations.Where(x => newConfigurationCodes.Contains(x.Code) == false).ToList();

                if (configurationsThatDoesNotExist.Any())
                {
                    foreach (var configuration in configurationsThatDoesNotExist)
                    {
                        //Old configuration that need to be added - copy to new style and tag old configuration
                        ImportExportController.AddUdoObject(configuration, false);
                        // The tag overwrites U_BOY_DCR, the same column later read back as the
                        // configuration's creation value.
                        DataLayer.ExecuteCommand(string.Format(
                            "UPDATE [@{0}] SET U_{1} = '{2}' WHERE Code = '{3}'",
                            "BOY_BUTTONS",
                            "BOY_DCR",
                            ConvertedTag,
                            StringHelper.PrepareAsSqlValue(configuration.Code)));
                    }

                    //Update app structure  to reflect new database
                    ConfigurationController.Refresh();
                    // Reached only when at least one configuration was added; otherwise neither
                    // this call nor the refresh above runs.
                    Addon.SetupEventFilter();
                }
            }
        }

        /// <summary>
        /// Runs one SELECT over all untagged old rows and maps each to a Configuration; the list is
        /// complete before the record set is closed.
        /// </summary>
        private static IEnumerable<Configuration> GetOldStyleDataFromDatabase()
        {
            var configurations = new List<Configuration>();
            var sql = new StringBuilder();
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("Code, ");
            sql.AppendFormat("U_{0}, ", "BOY_FTEX");
            sql.AppendFormat("U_{0}, ", "BOY_WDT");
            sql.AppendFormat("U_{0}, ", "BOY_HGT");
            sql.AppendFormat("U_{0}, ", "BOY_BWDT");
            sql.AppendFormat("U_{0}, ", "BOY_ISAC");
            sql.AppendFormat("U_{0}, ", "BOY_USR");
            sql.AppendFormat("U_{0}, ", "BOY_USRS");

            // Ten slots of ten columns each, e.g. slot 3 gives U_BOY_K3, U_BOY_K3O, U_BOY_K3T
            // through U_BOY_K3U; together with the leading eight columns and U_BOY_DCR that makes
            // 109 columns.
            for (var i = 1; i <= 10; i++)
            {
                sql.AppendFormat("U_{0}{1}, ", "BOY_K", i);

                sql.AppendFormat("U_{0}{1}O, ", "BOY_K", i);
                sql.AppendFormat("U_{0}{1}T, ", "BOY_K", i);
                sql.AppendFormat("U_{0}{1}S, ", "BOY_K", i);

                sql.AppendFormat("U_{0}{1}F, ", "BOY_K", i);
                sql.AppendFormat("U_{0}{1}G, ", "BOY_K", i);
                sql.AppendFormat("U_{0}{1}C, ", "BOY_K", i);
                sql.AppendFormat("U_{0}{1}I, ", "BOY_K", i);

                sql.AppendFormat("U_{0}{1}M, ", "BOY_K", i);
                sql.AppendFormat("U_{0}{1}U, ", "BOY_K", i);
            }

            sql.AppendFormat("U_{0} ", "BOY_DCR");

            sql.AppendFormat("FROM [@{0}]", "BOY_BUTTONS");
            // Rows already tagged are excluded. SQL treats a comparison with NULL as unknown, so
            // rows with a null U_BOY_DCR are matched explicitly.
            sql.AppendFormat(" WHERE (U_{0} <> '{1}' OR U_{0} IS NULL)", "BOY_DCR", ConvertedTag);

            var records = DataLayer.GetRecords(sql.ToString());
            try
            {
                foreach (var record in records.Rows)
                {
                    var code = record.GetValueAsString("Code");
                    var description = record.GetValueAsString("U_BOY_FTEX");
                    var width = record.GetValueAsInteger("U_BOY_WDT");
                    var height = record.GetValueAsInteger("U_BOY_HGT");
                    var buttonWidth = record.GetValueAsInteger("U_BOY_BWDT");
                    // Flags are text and count as true only for an exact "Y"; empty or any other
                    // value gives false.
                    var isIndentedConfiguration = record.GetValueAsString("U_BOY_ISAC") == "Y";
                    var user = record.GetValueAsString("U_BOY_USR");
                    var dateCreate = record.GetValueAsString("U_BOY_DCR");
                    var userSign = (UserSetting)record.GetValueAsInteger("U_BOY_USRS");

                    var buttons = new List<ConfigurationButton>(10);
                    for (var i = 1; i <= 10; i++)
                    {
                        // Defaults for a slot with no function code: the slot is still added,
                        // active, right-aligned, in safe mode, general code 000, no actions.
                        var isActive = true;
                        var alignRight = true;
                        var safeMode = true;
                        var generalCode = "000";
                        var action1 = string.Empty;
                        var action2 = string.Empty;
                        var action3 = string.Empty;
                        var form = string.Empty;
                        var row = string.Empty;

                        var ref1 = string.Format("BOY_99_{0}", i);

                        var functionCode = record.GetValueAsString(string.Format("U_BOY_K{0}", i));
                        // Only a non-empty function code makes the slot's other columns count;
                        // once read, the flags replace the true defaults.
                        if (!string.IsNullOrEmpty(functionCode))
                        {
                            isActive = record.GetValueAsString(string.Format("U_BOY_K{0}O", i)) == "Y";
                            alignRight = record.GetValueAsString(string.Format("U_BOY_K{0}T", i)) == "Y";
                            safeMode = record.GetValueAsString(string.Format("U_BOY_K{0}S", i)) == "Y";

                            generalCode = record.GetValueAsString(string.Format("U_BOY_K{0}F", i));
                            // The general code decides the extra columns: 000 reads the three
                            // action columns, 025, 035 and 038 read the form column, 036 reads the
                            // row column; any other code, including empty, leaves all five empty.
                            if (generalCode == "000")
                            {
                                action1 = record.GetValueAsString(string.Format("U_BOY_K{0}G", i));
                                action2 = record.GetValueAsString(string.Format("U_BOY_K{0}C", i));
                                action3 = record.GetValueAsString(string.Format("U_BOY_K{0}I", i));
                            }

                            if (generalCode == "035" || generalCode == "025" || generalCode == "038")
                            {
                                form = record.GetValueAsString(string.Format("U_BOY_K{0}M", i));
                            }

                            if (generalCode == "036")
                            {
                                row = record.GetValueAsString(string.Format("U_BOY_K{0}U", i));
                            }
                        }

                        // The last two arguments are always empty strings; nothing from the old
                        // row feeds them.
                        buttons.Add(new ConfigurationButton(ref1, functionCode, isActive, alignRight, safeMode, generalCode, action1, action2, action3, form, row, string.Empty, string.Empty));
                    }

                    configurations.Add(new Configuration(code, description, width, height, buttonWidth, user, userSign, buttons, isIndentedConfiguration, dateCreate, string.Empty));
                }
            }
            finally
            {
                // In finally so the record set is released even if reading a value or building a
                // configuration throws.
                records.Close();
            }

            return configurations;
        }
    }
}
