/*
 * Loads validation configurations from two user tables, a header table and a line table, builds
 * ValidationConfig objects from them and keeps the result in a static cache. GetConfigurations
 * fills the cache on first use, and Refresh reloads it unconditionally. GetFromDatabase reads
 * headers first, because the line query needs the DocEntry values of the headers with an Advanced
 * condition. GetConfigurationsByFormType filters the cached collection by a form type that may
 * appear in a semicolon-separated list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ValidationSystem.Model;
using SAPbouiCOM;
using SBO.Businesslogic;
using SBO.DataAccess;
using Shared.Model;

namespace ValidationSystem.Control
{
    /// <summary>
    /// Controller class used to manage data access to configuration.
    /// </summary>
    public static class ConfigurationController
    {
        /// <summary>
        /// A quick to access the configurations after they has been read.
        /// </summary>
        private static ValidationConfigCollection _cachedConfig;

        /// <summary>
        /// Gets all configurations.
        /// </summary>
        /// <returns></returns>
        public static ValidationConfigCollection GetConfigurations()
        {
            // Lazy load, so the database is queried once and later calls return the same
            // collection instance until Refresh is called.
            if (_cachedConfig == null)
            {
                _cachedConfig = GetFromDatabase();
            }

            return _cachedConfig;
        }

        /// <summary>
        /// Gets all configurations for a specific form type.
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        /// <returns></returns>
        public static ValidationConfigCollection GetConfigurationsByFormType(string formType)
        {
            // A new collection is returned so callers can change it without touching the cached
            // one.
            ValidationConfigCollection collection = new ValidationConfigCollection();
            
            ValidationConfigCollection configs = GetConfigurations();
            // A trigger's FormType may list several types separated by ';', e.g. "139;140" splits
            // to ["139","140"], so a request for "140" matches. The direct equality check also
            // covers a stored value with a single type.
            collection.AddRange(configs.Where(validationConfig => validationConfig.Trigger.FormType == formType || GetSplitFormTypes(validationConfig.Trigger.FormType).Contains(formType)));

            return collection;
        }

        /// <summary>
        /// Splits on ';' and drops empty parts, so "139;;140;" yields ["139","140"] and an empty
        /// string yields an empty list.
        /// </summary>
        public static List<string> GetSplitFormTypes(string formType)
        {
            return formType.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        public static void Refresh()
        {
            // Always hits the database, even when the cache is already filled, so callers get the
            // latest stored configurations.
            _cachedConfig = GetFromDatabase();
        }

        /// <summary>
        /// Gets the configurations directly from the database.
        /// </summary>
        /// <returns></returns>
        private static ValidationConfigCollection GetFromDatabase()
        {
            ValidationConfigCollection configs = new ValidationConfigCollection();
            // Headers must be added before lines, because GetLinesFromDatabase finds the configs
            // that need lines by reading the ConditionType of the configs already in the
            // collection.
            GetHeadersFromDatabase(configs);

            GetLinesFromDatabase(configs);

            return configs;
        }

        /// <summary>
        /// Gets all the configuration lines from the database.
        /// </summary>
        /// <param name="configs">The configurations.</param>
        private static void GetLinesFromDatabase(IEnumerable<ValidationConfig> configs)
        {
            // Comma-separated DocEntry list of the Advanced configs, e.g. "3,7", inserted straight
            // into the IN clause below.
            string docEntriesThatNeedLines = GetDocEntriesThatNeedLines(configs);

            if (string.IsNullOrEmpty(docEntriesThatNeedLines)) //No need to query the lines if not needed.
            {
                return;
            }

            // Groups line results by header DocEntry so each config can receive all of its lines
            // in one assignment.
            Dictionary<int, List<ValidationConfigLine>> lines = new Dictionary<int, List<ValidationConfigLine>>();

            StringBuilder query = new StringBuilder();
            query.AppendFormat("SELECT ");
            query.AppendFormat("DocEntry, ");
            query.AppendFormat("U_{0}, ", "BOY_RES");
            query.AppendFormat("U_{0} ", "BOY_UF");
            query.AppendFormat("FROM [@{0}] ", "BOY_40_CONFIGLINES");
            query.AppendFormat("WHERE DocEntry IN ({0}) ", docEntriesThatNeedLines);
            // Line rows whose result column is NULL or empty are skipped and never become
            // ValidationConfigLine objects.
            query.AppendFormat("AND (U_{0} IS NOT NULL AND U_{0} <> '') ", "BOY_RES");
            IDataLayerReader lineReader = DataLayer.GetRecords(query.ToString());

            try
            {
                foreach (IDataLayerReaderRow row in lineReader.Rows)
                {
                    int docEntry = row.GetValueAsInteger("DocEntry");
                    string result = row.GetValueAsString("U_BOY_RES");
                    string universalFunction = row.GetValueAsString("U_BOY_UF");

                    ValidationConfigLine line = new ValidationConfigLine(result, universalFunction);
                    // The first row seen for a DocEntry creates its list, and later rows for the
                    // same DocEntry append to it.
                    if (!lines.ContainsKey(docEntry))
                    {
                        lines.Add(docEntry, new List<ValidationConfigLine>());
                    }
                    lines[docEntry].Add(line);
                }
            }
            finally
            {
                // The reader is closed in finally so it is released even if reading a row throws.
                lineReader.Close();
            }

            //Add lines to configs that use the sql condition.
            foreach (ValidationConfig config in configs.Where(config => lines.ContainsKey(config.DocEntry)))
            {
                // Only Advanced configs were queried, so SqlCondition here is the instance built
                // from U_BOY_ASQL. Advanced configs without any non-empty line rows keep the empty
                // list they were created with.
                config.SqlCondition.ConditionResults = lines[config.DocEntry];
            }
        }

        /// <summary>
        /// Gets all the configuration headers from the database.
        /// </summary>
        /// <param name="configs">The configs.</param>
        private static void GetHeadersFromDatabase(ValidationConfigCollection configs)
        {
            StringBuilder query = new StringBuilder();
            query.AppendFormat("SELECT ");
            query.AppendFormat("DocEntry, ");
            query.AppendFormat("U_{0}, ", "BOY_AKT");
            query.AppendFormat("U_{0}, ", "BOY_NAME");
            query.AppendFormat("U_{0}, ", "BOY_FORM");
            query.AppendFormat("U_{0}, ", "BOY_EVT");
            query.AppendFormat("U_{0}, ", "BOY_BEA");
            query.AppendFormat("U_{0}, ", "BOY_ACS");
            query.AppendFormat("U_{0}, ", "BOY_ITC");
            query.AppendFormat("U_{0}, ", "BOY_INE");
            query.AppendFormat("U_{0}, ", "BOY_BBE");
            query.AppendFormat("U_{0}, ", "BOY_ITM");
            query.AppendFormat("U_{0}, ", "BOY_COL");
            query.AppendFormat("U_{0}, ", "BOY_ROW");
            query.AppendFormat("U_{0}, ", "BOY_MODE");
            query.AppendFormat("U_{0}, ", "BOY_CHP");
            query.AppendFormat("U_{0}, ", "BOY_MODI");
            query.AppendFormat("U_{0}, ", "BOY_TYPE");
            query.AppendFormat("U_{0}, ", "BOY_SORT");
            query.AppendFormat("U_{0}, ", "BOY_COMM");
            query.AppendFormat("U_{0}, ", "BOY_NUP");
            query.AppendFormat("U_{0}, ", "BOY_SITM");
            query.AppendFormat("U_{0}, ", "BOY_SCOL");
            query.AppendFormat("U_{0}, ", "BOY_SCOM");
            query.AppendFormat("U_{0}, ", "BOY_SVAL");
            query.AppendFormat("U_{0}, ", "BOY_STYP");
            query.AppendFormat("U_{0}, ", "BOY_SUF");
            query.AppendFormat("U_{0}, ", "BOY_ASQL");
            query.AppendFormat("U_{0}, ", "BOY_USR");
            query.AppendFormat("U_{0}, ", "BOY_MENU");
            query.AppendFormat("U_{0}, ", "BOY_CATE");
            query.AppendFormat("U_{0} ", "BOY_USRS");
            query.AppendFormat("FROM [@{0}] ", "BOY_40_CONFIG");
            // Rows are read in U_BOY_SORT order, so the collection and everything built from it
            // keep that order.
            query.AppendFormat("ORDER BY U_{0} ", "BOY_SORT");
            IDataLayerReader headerReader = DataLayer.GetRecords(query.ToString());

            try
            {
                foreach (IDataLayerReaderRow row in headerReader.Rows)
                {
                    int docEntry = row.GetValueAsInteger("DocEntry");
                    string name = row.GetValueAsString("U_BOY_NAME");
                    int sort = row.GetValueAsInteger("U_BOY_SORT");
                    string user = row.GetValueAsString("U_BOY_USR");
                    // The integer columns are cast straight to enums, so each stored value is used
                    // as the enum's underlying number.
                    UserSetting userSetting = (UserSetting)row.GetValueAsInteger("U_BOY_USRS");
                    string comment = row.GetValueAsString("U_BOY_COMM");
                    string category = row.GetValueAsString("U_BOY_CATE");
                    // Only the exact value "Y" makes a config active; any other value, including
                    // empty, leaves it inactive.
                    bool Active = row.GetValueAsString("U_BOY_AKT") == "Y";
                    ValidationConditionType conditionType = (ValidationConditionType)row.GetValueAsInteger("U_BOY_TYPE");

                    ValidationConfigTrigger trigger = new ValidationConfigTrigger(row.GetValueAsString("U_BOY_FORM"),
                                                                                  row.GetValueAsString("U_BOY_ITM"),
                                                                                  row.GetValueAsString("U_BOY_COL"),
                                                                                  row.GetValueAsInteger("U_BOY_ROW"),
                                                                                  row.GetValueAsString("U_BOY_MENU"),
                                                                                  (ValidationFormMode)row.GetValueAsInteger("U_BOY_MODE"),
                                                                                  (BoEventTypes)row.GetValueAsInteger("U_BOY_EVT"),
                                                                                  (Validation3State)row.GetValueAsInteger("U_BOY_BEA"),
                                                                                  (Validation3State)row.GetValueAsInteger("U_BOY_ACS"),
                                                                                  (Validation3State)row.GetValueAsInteger("U_BOY_ITC"),
                                                                                  (Validation3State)row.GetValueAsInteger("U_BOY_INE"),
                                                                                  (Validation3State)row.GetValueAsInteger("U_BOY_BBE"),
                                                                                  row.GetValueAsInteger("U_BOY_CHP"),
                                                                                  (BoModifiersEnum)row.GetValueAsInteger("U_BOY_MODI"));

                    // Each config gets all three condition objects; the two that the condition
                    // type does not use stay as the empty instances from these factory methods.
                    ValidationConfigNoCondition noCondition = ValidationConfigNoCondition.CreateEmptyInstance();
                    ValidationConfigSimpleCondition simpleCondition = ValidationConfigSimpleCondition.GetEmptyInstance();
                    ValidationConfigSqlCondition sqlCondition = ValidationConfigSqlCondition.CreateEmptyInstance();

                    switch (conditionType)
                    {
                        case ValidationConditionType.Simple:
                            simpleCondition = new ValidationConfigSimpleCondition(row.GetValueAsString("U_BOY_SITM"),
                                                                                  row.GetValueAsString("U_BOY_SCOL"),
                                                                                  (ValidationComparer)row.GetValueAsInteger("U_BOY_SCOM"),
                                                                                  row.GetValueAsString("U_BOY_SVAL"),
                                                                                  (DynamicItemDataFormatType)row.GetValueAsInteger("U_BOY_STYP"), row.GetValueAsString("U_BOY_SUF"));
                            break;

                        case ValidationConditionType.Advanced:
                            // The SQL condition starts with an empty line list;
                            // GetLinesFromDatabase assigns the real lines after all headers are
                            // read.
                            sqlCondition = new ValidationConfigSqlCondition(row.GetValueAsString("U_BOY_ASQL"), new List<ValidationConfigLine>());
                            break;

                        case ValidationConditionType.NoCondition:
                            noCondition = new ValidationConfigNoCondition(row.GetValueAsString("U_BOY_NUP"));
                            break;

                        default:
                            // An integer in U_BOY_TYPE that is none of the three types stops
                            // loading. The finally block still closes the reader, and the
                            // exception reaches the caller, so the cache is not assigned.
                            throw new ArgumentOutOfRangeException();
                    }

                    configs.Add(new ValidationConfig(docEntry, name, sort, user, userSetting, trigger, conditionType, noCondition, simpleCondition, sqlCondition, comment, Active, category));
                }
            }
            finally
            {
                headerReader.Close();
            }
        }


        /// <summary>
        /// Gets the doc entries that need to fetch lines and concat them into a string whom is used to query the lines.
        /// </summary>
        /// <param name="configs">The configs.</param>
        /// <returns></returns>
        private static string GetDocEntriesThatNeedLines(IEnumerable<ValidationConfig> configs)
        {
            // Builds "3,7," for Advanced configs with DocEntry 3 and 7; with none, it returns
            // string.Empty.
            string docEntriesThatNeedLines = configs.Where(configuration => configuration.ConditionType == ValidationConditionType.Advanced).Aggregate(string.Empty, (current, configuration) => current + string.Format("{0},", configuration.DocEntry));
            // Trims the trailing comma, so "3,7," becomes "3,7". An empty result stays empty, and
            // the caller then skips the line query.
            if (docEntriesThatNeedLines.EndsWith(","))
            {
                docEntriesThatNeedLines = docEntriesThatNeedLines.Remove(docEntriesThatNeedLines.Length - 1);
            }
            return docEntriesThatNeedLines;
        }
    }
}
