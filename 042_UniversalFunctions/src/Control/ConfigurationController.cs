/*
 * Loads the universal-function configurations from SAP Business One user tables and caches them in
 * memory, keyed by each upper-cased configuration code. GetFromDatabase reads the header table
 * first, which creates one Configuration per row and an empty sub-configuration for the row's
 * function type. Then one child loader per function type fills that sub-configuration's lists from
 * its own table. GetConfigurations fills the static cache on first use, Refresh replaces it, and
 * GetConfiguration reads through it. GetNextCode asks the database for the next free code, and
 * GetFunctionTypeDescription maps a stored function type to a translated label.
 */
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;
using SBO.DataAccess;
using UniversalFunctions.Model;

namespace UniversalFunctions.Control
{
    /// <summary>
    /// Static facade with one shared cache; there is no instance state and no locking around the
    /// cache field.
    /// </summary>
    public static class ConfigurationController
    {
        #region Private properties

        /// <summary>
        /// Null until the first successful GetConfigurations or Refresh call. Keys are upper-cased
        /// codes and the dictionary uses the default case-sensitive comparer, so every lookup must
        /// upper-case its key too.
        /// </summary>
        private static Dictionary<string, Configuration> _cachedConfigurations;

        #endregion

        #region Public properties

        /// <summary>
        /// True once a load has completed and been stored. A load that throws leaves this false,
        /// because the assignment never happens.
        /// </summary>
        public static bool IsCached
        {
            get { return _cachedConfigurations != null; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns null for an unknown code instead of throwing, and loads the cache first if
        /// needed. A null code throws on ToUpperInvariant. Lookup is case-insensitive only because
        /// both the stored keys and the requested code are upper-cased with the invariant culture,
        /// so "uf-001" finds the key "UF-001".
        /// </summary>
        public static Configuration GetConfiguration(string code)
        {
            Dictionary<string, Configuration> configurations = GetConfigurations();

            // Upper-casing here must match the upper-casing in GetHeadersFromDatabase; dropping
            // either one makes mixed-case codes unreachable.
            if (!configurations.ContainsKey(code.ToUpperInvariant()))
            {
                return null;
            }
            return configurations[code.ToUpperInvariant()];
        }

        /// <summary>
        /// Returns the cached dictionary object itself, not a copy. Any change a caller makes to it
        /// alters what later callers see until Refresh swaps in a new dictionary.
        /// </summary>
        public static Dictionary<string, Configuration> GetConfigurations()
        {
            // The ?? stores the result only after GetFromDatabase returns, so a database failure
            // leaves the cache null and the next call tries the load again.
            return _cachedConfigurations ?? (_cachedConfigurations = GetFromDatabase());
        }

        /// <summary>
        /// Builds a complete new dictionary and only then replaces the field. Callers that already
        /// hold the old dictionary keep the old data. If the load throws, the previous cache is
        /// left as it was.
        /// </summary>
        public static void Refresh()
        {
            // Replaces the cache unconditionally, even if a cache already exists.
            _cachedConfigurations = GetFromDatabase();
        }

        /// <summary>
        /// The order of the loaders matters. Each child loader selects codes by the Function of
        /// entries that are already in the dictionary, and it adds only to sub-configurations the
        /// header pass created. Running a child loader before GetHeadersFromDatabase would find no
        /// codes and load nothing.
        /// </summary>
        private static Dictionary<string, Configuration> GetFromDatabase()
        {
            var configurations = new Dictionary<string, Configuration>();

            //First fetch configurations headers
            GetHeadersFromDatabase(configurations);
            //Then fetch child data
            GetCrystalReportParametersFromDatabase(configurations);
            // The remaining loaders are independent of each other. Two of them target line-loop
            // configurations: one fills the SQL-condition actions and the other fills the final
            // results.
            GetMustHaveSpecificLinesFromDatabase(configurations);
            GetLineLoopSqlConditionsFromDatabase(configurations);
            GetLineLoopFinalResultsFromDatabase(configurations);
            GetContentCreatorLinesFromDatabase(configurations);
            GetFileExporterLinesFromDatabase(configurations);
            // Each configuration carries whatever rows its child tables held at load time. A
            // function type with no child rows keeps the empty lists created by the header pass.
            return configurations;
        }

        /// <summary>
        /// Builds the body of an SQL IN list from the keys of all configurations whose Function
        /// equals functionType. Each key is wrapped as an N'' literal with single quotes doubled.
        /// Example: keys "UF-001" and "O'K" give "N'UF-001',N'O''K'," and the trailing comma is
        /// removed, which leaves "N'UF-001',N'O''K'". With no match the result is an empty string.
        /// </summary>
        private static string GetCodesFromFunctionType(Dictionary<string, Configuration> result, string functionType)
        {
            // The list is built from dictionary keys, which are the upper-cased codes rather than
            // the codes as stored in the table.
            var codes = result
                .Where(configuration => configuration.Value.Function == functionType)
                .Aggregate(string.Empty, (current, configuration) => current + string.Format("N'{0}',", configuration.Key.Replace("'", "''")));

            // Only the last comma is removed. An empty string has no comma, so it passes through
            // unchanged.
            if (codes.EndsWith(",")) codes = codes.Remove(codes.Length - 1);
            return codes;
        }

        /// <summary>
        /// Adds the body lines of file-exporter configurations from their child table. A row is
        /// attached only when its code belongs to a loaded configuration whose FileExporter the
        /// header pass created; other rows are ignored.
        /// </summary>
        private static void GetFileExporterLinesFromDatabase(Dictionary<string, Configuration> result)
        {
            // Selects only configurations whose Function is the file-exporter level, so each child
            // table is queried for its own function type alone.
            string codes = GetCodesFromFunctionType(result, Module.GetPaneLevelAsString(Module.PaneLevelFileExporter));
            // An empty list would produce "IN ()", which is not valid SQL, so the query is skipped
            // when no configuration of this type exists.
            if (string.IsNullOrEmpty(codes)) return;

            #region SQL

            var sql = new SqlBuilder();
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("Code, ");
            sql.AppendFormat("U_{0}, ", "BOY_FE_KEY");
            sql.AppendFormat("U_{0}, ", "BOY_FE_DATA");
            sql.AppendFormat("U_{0} ", "BOY_FE_TYPE");
            sql.AppendFormat("FROM [@{0}] ", "BOY_41_FUNC_L06");
            // The query has no ORDER BY, so the order of the body lines follows whatever order the
            // database returns.
            sql.AppendFormat("WHERE Code IN ({0})", codes);

            #endregion

            // The reader is closed in the finally block, so it is released even when building a
            // line throws.
            IDataLayerReader read = DataLayer.GetRecords(sql.ToString());
            try
            {
                foreach (IDataLayerReaderRow row in read.Rows)
                {
                    // The row's code is upper-cased so that it matches the dictionary keys
                    // whatever case the table stores.
                    var configCode = row.GetValueAsString("Code").ToUpperInvariant();
                    // The null check skips codes whose header row had a different function type,
                    // because those configurations have no FileExporter.
                    if (result.ContainsKey(configCode) && result[configCode].FileExporter != null)
                    {
                        // The type column is cast straight to the enum. C# accepts any integer in
                        // such a cast, so a stored value with no matching enum member is kept as
                        // an undefined enum value.
                        result[configCode].FileExporter.BodyLines.Add(new ConfigurationFileExporterBodyLines(
                                                                          row.GetValueAsString("U_BOY_FE_KEY"),
                                                                          row.GetValueAsString("U_BOY_FE_DATA"),
                                                                          (ConfigurationFileExporterDataTypes)
                                                                          row.GetValueAsInteger("U_BOY_FE_TYPE")));
                    }
                }
            }
            finally
            {
                // Closing here also covers the case where the foreach ends early because of an
                // exception.
                read.Close();
            }
        }

        /// <summary>
        /// Adds the content-creator lines, one per child row, to configurations that got a
        /// ContentCreator in the header pass. Rows for other or unknown codes are skipped.
        /// </summary>
        private static void GetContentCreatorLinesFromDatabase(Dictionary<string, Configuration> result)
        {
            string codes = GetCodesFromFunctionType(result, Module.GetPaneLevelAsString(Module.PaneLevelContentCreator));
            if (string.IsNullOrEmpty(codes)) return;

            #region SQL

            // The SELECT list contains every column that the line constructor below reads by name.
            // A column added to one and not the other makes GetValueAsString or GetValueAsInteger
            // ask for a field the reader does not have.
            var sql = new SqlBuilder();
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("Code, ");
            sql.AppendFormat("U_{0}, ", "BOY_ACT");
            sql.AppendFormat("U_{0}, ", "BOY_BFLD");
            sql.AppendFormat("U_{0}, ", "BOY_BTBL");
            sql.AppendFormat("U_{0}, ", "BOY_DESC");
            sql.AppendFormat("U_{0}, ", "BOY_EAD");
            sql.AppendFormat("U_{0}, ", "BOY_EFI");
            sql.AppendFormat("U_{0}, ", "BOY_EOK");
            sql.AppendFormat("U_{0}, ", "BOY_FPN");
            sql.AppendFormat("U_{0}, ", "BOY_HGT");
            sql.AppendFormat("U_{0}, ", "BOY_LFT");
            sql.AppendFormat("U_{0}, ", "BOY_TOP");
            sql.AppendFormat("U_{0}, ", "BOY_TPN");
            sql.AppendFormat("U_{0}, ", "BOY_TYP");
            sql.AppendFormat("U_{0}, ", "BOY_UID");
            sql.AppendFormat("U_{0}, ", "BOY_WDT");
            sql.AppendFormat("U_{0}, ", "BOY_VV");
            sql.AppendFormat("U_{0}, ", "BOY_AFM");
            sql.AppendFormat("U_{0}, ", "BOY_RJ");
            sql.AppendFormat("U_{0}, ", "BOY_SZ");
            sql.AppendFormat("U_{0}, ", "BOY_TS");
            sql.AppendFormat("U_{0}, ", "BOY_FC");
            sql.AppendFormat("U_{0}, ", "BOY_BC");
            sql.AppendFormat("U_{0}, ", "BOY_FS");
            sql.AppendFormat("U_{0}, ", "BOY_LO");
            sql.AppendFormat("U_{0}, ", "BOY_LT");
            sql.AppendFormat("U_{0}, ", "BOY_GW");
            sql.AppendFormat("U_{0}, ", "BOY_VOFF");
            sql.AppendFormat("U_{0}, ", "BOY_VON");
            sql.AppendFormat("U_{0} ", "BOY_ISPASS");
            sql.AppendFormat("FROM [@{0}] ", "BOY_41_FUNC_L02");
            sql.AppendFormat("WHERE Code IN ({0})", codes);

            #endregion

            IDataLayerReader read = DataLayer.GetRecords(sql.ToString());
            try
            {
                // Lines are appended in reader order, and the query sets no order.
                foreach (IDataLayerReaderRow row in read.Rows)
                {
                    var configCode = row.GetValueAsString("Code").ToUpperInvariant();
                    // A code present in the table but whose header row has another function type,
                    // or no header row at all, is silently ignored.
                    if (result.ContainsKey(configCode) && result[configCode].ContentCreator != null)
                    {
                        // Flag columns count as true only for exactly "Y"; "y", "N", an empty
                        // string or any other text give false. The numeric columns cast to
                        // ItemType, SAPbouiCOM.BoTextStyle and SAPbouiCOM.BoLinkedObject without
                        // range checks.
                        result[configCode].ContentCreator.Lines.Add(new ConfigurationContentCreatorLine(
                                                                        row.GetValueAsString("U_BOY_ACT") == "Y",
                                                                        row.GetValueAsString("U_BOY_BFLD"),
                                                                        row.GetValueAsString("U_BOY_BTBL"),
                                                                        row.GetValueAsString("U_BOY_DESC"),
                                                                        row.GetValueAsString("U_BOY_EAD") == "Y",
                                                                        row.GetValueAsString("U_BOY_EFI") == "Y",
                                                                        row.GetValueAsString("U_BOY_EOK") == "Y",
                                                                        row.GetValueAsInteger("U_BOY_FPN"),
                                                                        row.GetValueAsInteger("U_BOY_HGT"),
                                                                        row.GetValueAsInteger("U_BOY_LFT"),
                                                                        row.GetValueAsInteger("U_BOY_TOP"),
                                                                        row.GetValueAsInteger("U_BOY_TPN"),
                                                                        (UniversalFunctions.Functions.ContentCreator.
                                                                            Model.ItemType)
                                                                        row.GetValueAsInteger("U_BOY_TYP"),
                                                                        row.GetValueAsString("U_BOY_UID"),
                                                                        row.GetValueAsInteger("U_BOY_WDT"),
                                                                        row.GetValueAsString("U_BOY_VV"),
                                                                        row.GetValueAsString("U_BOY_AFM") == "Y",
                                                                        row.GetValueAsString("U_BOY_RJ") == "Y",
                                                                        row.GetValueAsString("U_BOY_SZ") == "Y",
                                                                        (SAPbouiCOM.BoTextStyle)
                                                                        row.GetValueAsInteger("U_BOY_TS"),
                                                                        row.GetValueAsInteger("U_BOY_FC"),
                                                                        row.GetValueAsInteger("U_BOY_BC"),
                                                                        row.GetValueAsInteger("U_BOY_FS"),
                                                                        (SAPbouiCOM.BoLinkedObject)
                                                                        row.GetValueAsInteger("U_BOY_LO"),
                                                                        row.GetValueAsString("U_BOY_LT"),
                                                                        row.GetValueAsString("U_BOY_GW"),
                                                                        row.GetValueAsString("U_BOY_VOFF"),
                                                                        row.GetValueAsString("U_BOY_VON"),
                                                                        row.GetValueAsString("U_BOY_ISPASS") == "Y"));
                    }
                }
            }
            finally
            {
                read.Close();
            }
        }

        /// <summary>
        /// Fills the FinalResults list of line-loop configurations from their own child table,
        /// which is separate from the action rows that GetLineLoopSqlConditionsFromDatabase loads.
        /// </summary>
        private static void GetLineLoopFinalResultsFromDatabase(Dictionary<string, Configuration> result)
        {
            string codes = GetCodesFromFunctionType(result, Module.GetPaneLevelAsString(Module.PaneLevelLineLoop));
            if (string.IsNullOrEmpty(codes)) return;

            #region SQL

            var sql = new SqlBuilder();
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("Code, ");
            sql.AppendFormat("U_{0}, ", "BOY_LL_FRC");
            sql.AppendFormat("U_{0}, ", "BOY_LL_FRCCV");
            sql.AppendFormat("U_{0}, ", "BOY_LL_FRCT");
            sql.AppendFormat("U_{0}, ", "BOY_LL_FRCVT");
            sql.AppendFormat("U_{0} ", "BOY_LL_FRUF");
            sql.AppendFormat("FROM [@{0}] ", "BOY_41_FUNC_L05");
            // The code list is recomputed here instead of shared with the other line-loop loader;
            // both select by the same line-loop level, so both produce the same list.
            sql.AppendFormat("WHERE Code IN ({0})", codes);

            #endregion

            IDataLayerReader read = DataLayer.GetRecords(sql.ToString());
            try
            {
                foreach (IDataLayerReaderRow row in read.Rows)
                {
                    // Upper-casing again keeps the lookup consistent with the keys set in
                    // GetHeadersFromDatabase.
                    var configCode = row.GetValueAsString("Code").ToUpperInvariant();
                    if (result.ContainsKey(configCode) && result[configCode].LineLoop != null)
                    {
                        // Three of the five values are integer columns cast to the condition,
                        // compare-type and compare-value-type enums. The other two are passed
                        // through as the strings read from the row.
                        result[configCode].LineLoop.FinalResults.Add(new ConfigurationLineLoopFinalResult(
                                                                         (ConfigurationLineLoopFinalResultCondition)
                                                                         row.GetValueAsInteger("U_BOY_LL_FRC"),
                                                                         row.GetValueAsString("U_BOY_LL_FRCCV"),
                                                                         (ConfigurationLineLoopFinalResultCompareType)
                                                                         row.GetValueAsInteger("U_BOY_LL_FRCT"),
                                                                         (ConfigurationLineLoopFinalResultCompareValueType)
                                                                         row.GetValueAsInteger("U_BOY_LL_FRCVT"),
                                                                         row.GetValueAsString("U_BOY_LL_FRUF")));
                    }
                }
            }
            finally
            {
                read.Close();
            }
        }

        /// <summary>
        /// Adds one action to LineLoop.SqlCondition.LineActions for each child row. This relies on
        /// the header pass having given every line-loop configuration a non-null SqlCondition with
        /// an empty list.
        /// </summary>
        private static void GetLineLoopSqlConditionsFromDatabase(Dictionary<string, Configuration> result)
        {
            // Same selection as the final-results loader: only configurations whose Function is
            // the line-loop level.
            string codes = GetCodesFromFunctionType(result, Module.GetPaneLevelAsString(Module.PaneLevelLineLoop));
            if (string.IsNullOrEmpty(codes)) return;

            #region SQL

            var sql = new SqlBuilder();
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("Code, ");
            sql.AppendFormat("U_{0}, ", "BOY_LL_FRV");
            sql.AppendFormat("U_{0}, ", "BOY_LL_FRT");
            sql.AppendFormat("U_{0}, ", "BOY_LL_FPUF");
            sql.AppendFormat("U_{0}, ", "BOY_LL_LUF");
            sql.AppendFormat("U_{0}, ", "BOY_LL_RES");
            sql.AppendFormat("U_{0} ", "BOY_LL_BL");
            sql.AppendFormat("FROM [@{0}] ", "BOY_41_FUNC_L04");
            sql.AppendFormat("WHERE Code IN ({0})", codes);

            #endregion

            IDataLayerReader read = DataLayer.GetRecords(sql.ToString());

            try
            {
                foreach (IDataLayerReaderRow row in read.Rows)
                {
                    var configCode = row.GetValueAsString("Code").ToUpperInvariant();
                    if (result.ContainsKey(configCode) && result[configCode].LineLoop != null)
                    {
                        // Each row supplies its own final result and universal-function pair, so
                        // every action is self-contained. The header row supplies the equivalent
                        // pair only for the no-condition action.
                        var finalResult = new ConfigurationLineLoopActionFinalResult(
                            row.GetValueAsString("U_BOY_LL_FRV"),
                            (ConfigurationLineLoopActionFinalResultType)
                            row.GetValueAsInteger("U_BOY_LL_FRT"));
                        var universalFunction = new ConfigurationLineLoopActionUniversalFunction(
                            row.GetValueAsString("U_BOY_LL_FPUF"),
                            row.GetValueAsString("U_BOY_LL_LUF"));

                        // The boolean comes from U_BOY_LL_BL compared with "Y". The no-condition
                        // action built in GetHeadersFromDatabase always passes false in this
                        // position and an empty string in the first.
                        result[configCode].LineLoop.SqlCondition.LineActions.Add(new ConfigurationLineLoopAction(
                                                                                     row.GetValueAsString("U_BOY_LL_RES"),
                                                                                     row.GetValueAsString("U_BOY_LL_BL") == "Y",
                                                                                     universalFunction, finalResult));
                    }
                }
            }
            finally
            {
                read.Close();
            }
        }

        /// <summary>
        /// Attaches value-rule lines to configurations of the must-have-specific-value type. The
        /// header pass gives those configurations an empty line list and nothing else.
        /// </summary>
        private static void GetMustHaveSpecificLinesFromDatabase(Dictionary<string, Configuration> result)
        {
            string codes = GetCodesFromFunctionType(result,
                                                    Module.GetPaneLevelAsString(Module.PaneLevelMustHaveSpecificValue));
            if (string.IsNullOrEmpty(codes)) return;

            #region SQL

            var sql = new SqlBuilder();
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("Code, ");
            sql.AppendFormat("U_{0}, ", "BOY_ITM");
            sql.AppendFormat("U_{0}, ", "BOY_COL");
            sql.AppendFormat("U_{0}, ", "BOY_DESC");
            sql.AppendFormat("U_{0}, ", "BOY_ILL");
            sql.AppendFormat("U_{0}, ", "BOY_VV");
            sql.AppendFormat("U_{0}, ", "BOY_ETV");
            sql.AppendFormat("U_{0} ", "BOY_VTYP");
            sql.AppendFormat("FROM [@{0}] ", "BOY_41_FUNC_L01");
            sql.AppendFormat("WHERE Code IN ({0})", codes);

            #endregion

            IDataLayerReader read = DataLayer.GetRecords(sql.ToString());
            try
            {
                foreach (IDataLayerReaderRow row in read.Rows)
                {
                    var configCode = row.GetValueAsString("Code").ToUpperInvariant();
                    if (result.ContainsKey(configCode) && result[configCode].MustHaveSpecificValue != null)
                    {
                        // The last column is cast to DynamicItemDataFormatType, and flag U_BOY_ILL
                        // counts as true only for exactly "Y".
                        result[configCode].MustHaveSpecificValue.Lines.Add(new ConfigurationMustHaveSpecificValueLine(
                                                                               row.GetValueAsString("U_BOY_ITM"),
                                                                               row.GetValueAsString("U_BOY_COL"),
                                                                               row.GetValueAsString("U_BOY_DESC"),
                                                                               row.GetValueAsString("U_BOY_ILL") == "Y",
                                                                               row.GetValueAsString("U_BOY_VV"),
                                                                               row.GetValueAsString("U_BOY_ETV"),
                                                                               (
                                                                                   SBO.Businesslogic.
                                                                                   DynamicItemDataFormatType)
                                                                               row.GetValueAsInteger("U_BOY_VTYP")));
                    }
                }
            }
            finally
            {
                read.Close();
            }
        }

        /// <summary>
        /// Adds parameter name/value pairs to Crystal Report configurations. The pairs are kept as
        /// two strings, in the order the reader returns them.
        /// </summary>
        private static void GetCrystalReportParametersFromDatabase(Dictionary<string, Configuration> result)
        {
            string codes = GetCodesFromFunctionType(result, Module.GetPaneLevelAsString(Module.PaneLevelCrystalReport));
            if (string.IsNullOrEmpty(codes)) return;

            #region SQL

            var sql = new SqlBuilder();
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("Code, ");
            sql.AppendFormat("U_{0}, ", "BOY_PAR");
            sql.AppendFormat("U_{0} ", "BOY_VAL");
            sql.AppendFormat("FROM [@{0}] ", "BOY_41_FUNC_L03");
            sql.AppendFormat("WHERE Code IN ({0})", codes);

            #endregion

            IDataLayerReader read = DataLayer.GetRecords(sql.ToString());
            try
            {
                foreach (IDataLayerReaderRow row in read.Rows)
                {
                    var configCode = row.GetValueAsString("Code").ToUpperInvariant();
                    if (result.ContainsKey(configCode) && result[configCode].CrystalReport != null)
                    {
                        // Duplicate parameter names in the table produce duplicate entries in the
                        // list; nothing here merges them.
                        result[configCode].CrystalReport.Parameters.Add(new ConfigurationCrystalReportParameter(
                                                                            row.GetValueAsString("U_BOY_PAR"),
                                                                            row.GetValueAsString("U_BOY_VAL")));
                    }
                }
            }
            finally
            {
                read.Close();
            }
        }

        //Get the configuration header from the functions table
        private static void GetHeadersFromDatabase(IDictionary<string, Configuration> result)
        {
            #region SQL

            // Reads every row of the functions table with no WHERE clause, so every stored
            // configuration of every type is loaded. The column list is the union of the columns
            // that all function types read, and each row uses only its own type's subset.
            var sql = new SqlBuilder();
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("Code, ");
            sql.AppendFormat("Name, ");
            sql.AppendFormat("U_{0}, ", "BOY_RMKS");
            sql.AppendFormat("U_{0}, ", "BOY_CATE");
            sql.AppendFormat("U_{0}, ", "BOY_FUNC");
            sql.AppendFormat("U_{0}, ", "BOY_MSG");
            sql.AppendFormat("U_{0}, ", "BOY_MSGT");
            sql.AppendFormat("U_{0}, ", "BOY_MSGB");
            sql.AppendFormat("U_{0}, ", "BOY_FILE");
            sql.AppendFormat("U_{0}, ", "BOY_ARGSEX");
            sql.AppendFormat("U_{0}, ", "BOY_WDIR");
            sql.AppendFormat("U_{0}, ", "BOY_STY");
            sql.AppendFormat("U_{0}, ", "BOY_SQL");
            sql.AppendFormat("U_{0}, ", "BOY_HGT");
            sql.AppendFormat("U_{0}, ", "BOY_WDT");
            sql.AppendFormat("U_{0}, ", "BOY_CL");
            sql.AppendFormat("U_{0}, ", "BOY_SCL");
            sql.AppendFormat("U_{0}, ", "BOY_TIT");
            sql.AppendFormat("U_{0}, ", "BOY_STA");
            sql.AppendFormat("U_{0}, ", "BOY_FOREX");
            sql.AppendFormat("U_{0}, ", "BOY_SQLVAREX");
            sql.AppendFormat("U_{0}, ", "BOY_REFR");
            sql.AppendFormat("U_{0}, ", "BOY_SSDTEX");
            sql.AppendFormat("U_{0}, ", "BOY_ARSEC");
            sql.AppendFormat("U_{0}, ", "BOY_MCRO");
            sql.AppendFormat("U_{0}, ", "BOY_MCRODEBUG");
            sql.AppendFormat("U_{0}, ", "BOY_CCRENMODE");
            sql.AppendFormat("U_{0}, ", "BOY_CRFILE");
            sql.AppendFormat("U_{0}, ", "BOY_CRACTOR");
            sql.AppendFormat("U_{0}, ", "BOY_CRACTPR");
            sql.AppendFormat("U_{0}, ", "BOY_CRACTSR");
            sql.AppendFormat("U_{0}, ", "BOY_CRSAVEFILEFOR");
            sql.AppendFormat("U_{0}, ", "BOY_CRPRINTER");
            sql.AppendFormat("U_{0}, ", "BOY_CRSAVEFILE");
            sql.AppendFormat("U_{0}, ", "BOY_CRBLOCK");
            sql.AppendFormat("U_{0}, ", "BOY_CRDS");
            sql.AppendFormat("U_{0}, ", "BOY_CRNUMCP");
            sql.AppendFormat("U_{0}, ", "BOY_OCRAG");
            sql.AppendFormat("U_{0}, ", "BOY_VIEWER");
            sql.AppendFormat("U_{0}, ", "BOY_DYCO");
            sql.AppendFormat("U_{0}, ", "BOY_DYCOL");
            sql.AppendFormat("U_{0}, ", "BOY_DYCOR");
            sql.AppendFormat("U_{0}, ", "BOY_DYCOU");
            sql.AppendFormat("U_{0}, ", "BOY_LL_NCFRV");
            sql.AppendFormat("U_{0}, ", "BOY_LL_NCFRT");
            sql.AppendFormat("U_{0}, ", "BOY_LL_NCFPUF");
            sql.AppendFormat("U_{0}, ", "BOY_LL_NCLUF");
            sql.AppendFormat("U_{0}, ", "BOY_LL_SCSQL");
            sql.AppendFormat("U_{0}, ", "BOY_LL_IUID");
            sql.AppendFormat("U_{0}, ", "BOY_LL_ILL");
            sql.AppendFormat("U_{0}, ", "BOY_LL_ITLST");
            sql.AppendFormat("U_{0}, ", "BOY_LL_DIR");
            sql.AppendFormat("U_{0}, ", "BOY_LL_CT");
            sql.AppendFormat("U_{0}, ", "BOY_LL_FDLL");
            sql.AppendFormat("U_{0}, ", "BOY_FE_HEADERDATAS");
            sql.AppendFormat("U_{0}, ", "BOY_FE_HEADERDATAC");
            sql.AppendFormat("U_{0}, ", "BOY_FE_BODYDATAS");
            sql.AppendFormat("U_{0}, ", "BOY_FE_BODYDATAC");
            sql.AppendFormat("U_{0}, ", "BOY_FE_FOOTERDATAS");
            sql.AppendFormat("U_{0}, ", "BOY_FE_FOOTERDATAC");
            sql.AppendFormat("U_{0}, ", "BOY_FE_HTEMPLATE");
            sql.AppendFormat("U_{0}, ", "BOY_FE_BTEMPLATE");
            sql.AppendFormat("U_{0}, ", "BOY_FE_FTEMPLATE");
            sql.AppendFormat("U_{0}, ", "BOY_FE_FILENAME");
            sql.AppendFormat("U_{0}, ", "BOY_FE_FILETYPE");
            sql.AppendFormat("U_{0}, ", "BOY_FE_ENCODING");
            sql.AppendFormat("U_{0}, ", "BOY_FE_OPENDOC");
            sql.AppendFormat("U_{0}, ", "BOY_FE_EXPORTTYPE");
            sql.AppendFormat("U_{0}, ", "BOY_FE_MAHC");
            sql.AppendFormat("U_{0}, ", "BOY_FE_MAHS");
            sql.AppendFormat("U_{0}, ", "BOY_FE_FORNGS");
            sql.AppendFormat("U_{0}, ", "BOY_FE_FORNDS");
            sql.AppendFormat("U_{0}, ", "BOY_FE_FORNDD");
            sql.AppendFormat("U_{0}, ", "BOY_FE_CODER");
            sql.AppendFormat("U_{0}, ", "BOY_FE_FORDTF");
            sql.AppendFormat("U_{0}, ", "BOY_FE_LOG");

            sql.AppendFormat("U_{0}, ", "BOY_FI_GUIDOFCO");
            sql.AppendFormat("U_{0}, ", "BOY_FI_WORK");
            sql.AppendFormat("U_{0}, ", "BOY_FI_SUCCESS");
            sql.AppendFormat("U_{0}, ", "BOY_FI_ERROR");
            sql.AppendFormat("U_{0}, ", "BOY_FI_LOG");
            sql.AppendFormat("U_{0}, ", "BOY_FI_FFILTER");
            sql.AppendFormat("U_{0} ", "BOY_FI_CODEREF");

            // No filter and no ORDER BY: the dictionary receives every row, so a code repeated in
            // any case combination matters below.
            sql.AppendFormat("FROM [@{0}] ", "BOY_41_FUNCTIONS");

            #endregion

            IDataLayerReader read = DataLayer.GetRecords(sql.ToString());
            try
            {
                // The reader is closed in the finally block even if a row's conversion or the
                // dictionary insert throws. In that case the whole load fails and the cache is not
                // set.
                foreach (IDataLayerReaderRow row in read.Rows)
                {
                    // The code is kept as stored here and upper-cased only when it is used as a
                    // key and passed to Configuration.
                    var code = row.GetValueAsString("Code");
                    var name = row.GetValueAsString("Name");
                    var remarks = row.GetValueAsString("U_BOY_RMKS");
                    var category = row.GetValueAsString("U_BOY_CATE");
                    var function = row.GetValueAsString("U_BOY_FUNC");

                    // Every sub-configuration starts as null, and at most the blocks whose level
                    // string equals function fill one in. The null ones are what the child
                    // loaders' null checks rely on to skip rows of other types.
                    ConfigurationMessage message = null;
                    ConfigurationSqlReport sqlReport = null;
                    ConfigurationExternalLauncher externaLauncher = null;
                    ConfigurationMacro macro = null;
                    ConfigurationCrystalReport crystalReport = null;
                    ConfigurationDynamicCode dynamicCodeVersion = null;
                    ConfigurationLineLoop lineLoop = null;
                    ConfigurationMustHaveSpecificValue mustHaveSpecificValue = null;
                    ConfigurationContentCreator contentCreator = null;
                    ConfigurationFileExporter fileExporterConfiguration = null;
                    ConfigurationFileImporter fileImporterConfiguration = null;

                    // Must-have-specific-value gets only an empty line list here; all of its
                    // content comes from GetMustHaveSpecificLinesFromDatabase.
                    if (function == Module.GetPaneLevelAsString(Module.PaneLevelMustHaveSpecificValue))
                    {
                        mustHaveSpecificValue = new ConfigurationMustHaveSpecificValue(new List<ConfigurationMustHaveSpecificValueLine>());
                    }

                    // The message flag is true only when U_BOY_MSGB is exactly "Y".
                    if (function == Module.GetPaneLevelAsString(Module.PaneLevelMessage))
                    {
                        message = new ConfigurationMessage(
                            row.GetValueAsString("U_BOY_MSG"),
                            row.GetValueAsString("U_BOY_MSGT"),
                            row.GetValueAsString("U_BOY_MSGB") == "Y"
                            );
                    }

                    if (function == Module.GetPaneLevelAsString(Module.PaneLevelExternalLauncher))
                    {
                        externaLauncher = new ConfigurationExternalLauncher(
                            row.GetValueAsString("U_BOY_FILE"),
                            row.GetValueAsString("U_BOY_ARGSEX"),
                            row.GetValueAsString("U_BOY_WDIR"),
                            row.GetValueAsString("U_BOY_STY")
                            );
                    }

                    // The SQL-report settings are read entirely from the header row; no child
                    // table feeds them. The refresh column is cast to RefreshOption without
                    // validation.
                    if (function == Module.GetPaneLevelAsString(Module.PaneLevelSqlReport))
                    {
                        sqlReport = new ConfigurationSqlReport(
                            row.GetValueAsString("U_BOY_SQL"),
                            row.GetValueAsInteger("U_BOY_HGT"),
                            row.GetValueAsInteger("U_BOY_WDT"),
                            row.GetValueAsInteger("U_BOY_CL"),
                            row.GetValueAsString("U_BOY_SCL") == "Y",
                            row.GetValueAsString("U_BOY_TIT"),
                            row.GetValueAsString("U_BOY_STA"),
                            row.GetValueAsString("U_BOY_FOREX"),
                            row.GetValueAsString("U_BOY_SQLVAREX"),
                            (UniversalFunctions.Functions.SqlReport.Model.RefreshOption)row.GetValueAsInteger("U_BOY_REFR"),
                            row.GetValueAsString("U_BOY_SSDTEX"),
                            row.GetValueAsInteger("U_BOY_ARSEC")
                            );
                    }

                    // Only the render mode comes from the header; the lines list starts empty for
                    // GetContentCreatorLinesFromDatabase to fill.
                    if (function == Module.GetPaneLevelAsString(Module.PaneLevelContentCreator))
                    {
                        contentCreator = new ConfigurationContentCreator(new List<ConfigurationContentCreatorLine>(),
                                                                         (UniversalFunctions.Functions.ContentCreator.
                                                                             Model.RenderMode)
                                                                         row.GetValueAsInteger("U_BOY_CCRENMODE"));
                    }

                    // The file-importer settings are all strings from the header row, and
                    // GetFromDatabase runs no child loader for this type.
                    if (function == Module.GetPaneLevelAsString(Module.PaneLevelFileImporter))
                    {
                        fileImporterConfiguration = new ConfigurationFileImporter(
                            row.GetValueAsString("U_BOY_FI_GUIDOFCO"),
                            row.GetValueAsString("U_BOY_FI_WORK"),
                            row.GetValueAsString("U_BOY_FI_SUCCESS"),
                            row.GetValueAsString("U_BOY_FI_ERROR"),
                            row.GetValueAsString("U_BOY_FI_LOG"),
                            row.GetValueAsString("U_BOY_FI_FFILTER"),
                            row.GetValueAsString("U_BOY_FI_CODEREF")
                            );
                    }

                    // The exporter header settings go in with an empty body-line list, which
                    // GetFileExporterLinesFromDatabase fills afterwards.
                    if (function == Module.GetPaneLevelAsString(Module.PaneLevelFileExporter))
                    {
                        // The arguments follow the constructor's parameter order, not the SELECT
                        // order. MAHS is passed before MAHC, for example, so reordering the
                        // selected columns has no effect, but reordering these arguments would.
                        fileExporterConfiguration = new ConfigurationFileExporter(
                            row.GetValueAsString("U_BOY_FE_HEADERDATAS"),
                            row.GetValueAsString("U_BOY_FE_HEADERDATAC"),
                            row.GetValueAsString("U_BOY_FE_BODYDATAS"),
                            row.GetValueAsString("U_BOY_FE_BODYDATAC"),
                            row.GetValueAsString("U_BOY_FE_FOOTERDATAS"),
                            row.GetValueAsString("U_BOY_FE_FOOTERDATAC"),
                            row.GetValueAsString("U_BOY_FE_HTEMPLATE"),
                            row.GetValueAsString("U_BOY_FE_BTEMPLATE"),
                            row.GetValueAsString("U_BOY_FE_FTEMPLATE"),
                            row.GetValueAsString("U_BOY_FE_MAHS"),
                            row.GetValueAsString("U_BOY_FE_MAHC"),
                            row.GetValueAsString("U_BOY_FE_FORNGS"),
                            row.GetValueAsString("U_BOY_FE_FORNDS"),
                            row.GetValueAsInteger("U_BOY_FE_FORNDD"),
                            row.GetValueAsString("U_BOY_FE_FORDTF"),
                            (ConfigurationFileExporterType)
                            row.GetValueAsInteger("U_BOY_FE_EXPORTTYPE"),
                            row.GetValueAsString("U_BOY_FE_FILENAME"),
                            row.GetValueAsString("U_BOY_FE_ENCODING"),
                            (ConfigurationFileExporterFileType)
                            row.GetValueAsInteger("U_BOY_FE_FILETYPE"),
                            row.GetValueAsString("U_BOY_FE_OPENDOC") == "Y",
                            row.GetValueAsString("U_BOY_FE_CODER"),
                            row.GetValueAsString("U_BOY_FE_LOG"),
                            new List<ConfigurationFileExporterBodyLines>()
                            );
                    }

                    // Unlike the "Y" comparisons elsewhere, the debug flag is read through
                    // GetValueAsBoolean.
                    if (function == Module.GetPaneLevelAsString(Module.PaneLevelMacro))
                    {
                        macro = new ConfigurationMacro(
                            row.GetValueAsString("U_BOY_MCRO"),
                            row.GetValueAsBoolean("U_BOY_MCRODEBUG")
                            );
                    }

                    // Four flags use the exact "Y" comparison, while U_BOY_OCRAG uses
                    // GetValueAsBoolean. The parameter list starts empty for
                    // GetCrystalReportParametersFromDatabase.
                    if (function == Module.GetPaneLevelAsString(Module.PaneLevelCrystalReport))
                    {
                        crystalReport = new ConfigurationCrystalReport(
                            row.GetValueAsString("U_BOY_CRFILE"),
                            row.GetValueAsString("U_BOY_CRACTOR") == "Y",
                            row.GetValueAsString("U_BOY_CRACTPR") == "Y",
                            row.GetValueAsString("U_BOY_CRACTSR") == "Y",
                            (UniversalFunctions.Functions.CrystalReport.Model.CrystalReportSaveFormat)
                            row.GetValueAsInteger("U_BOY_CRSAVEFILEFOR"),
                            row.GetValueAsString("U_BOY_CRPRINTER"),
                            row.GetValueAsString("U_BOY_CRSAVEFILE"),
                            row.GetValueAsString("U_BOY_CRBLOCK") == "Y",
                            (
                                UniversalFunctions.Functions.CrystalReport.Model.CrystalReportDatabaseSource
                                )
                            row.GetValueAsInteger("U_BOY_CRDS"),
                            row.GetValueAsInteger("U_BOY_CRNUMCP"),
                            row.GetValueAsBoolean("U_BOY_OCRAG"),
                            new List<ConfigurationCrystalReportParameter>(),
                            (UniversalFunctions.Functions.CrystalReport.Model.ReportViewerType)row.GetValueAsInteger("U_BOY_VIEWER")
                            );
                    }

                    // The language column is cast to ProgrammingLanguage; the other three values
                    // are passed as the raw strings.
                    if (function == Module.GetPaneLevelAsString(Module.PaneLevelDyamicCode))
                    {
                        dynamicCodeVersion = new ConfigurationDynamicCode(
                            row.GetValueAsString("U_BOY_DYCO"),
                            (UniversalFunctions.Functions.DynamicCode.Model.ProgrammingLanguage)
                            row.GetValueAsInteger("U_BOY_DYCOL"),
                            row.GetValueAsString("U_BOY_DYCOR"),
                            row.GetValueAsString("U_BOY_DYCOU")
                            );
                    }

                    // A line loop is assembled from three parts: a no-condition action built from
                    // header columns, an SQL condition whose action list is filled later, and a
                    // final-results list that is also filled later.
                    if (function == Module.GetPaneLevelAsString(Module.PaneLevelLineLoop))
                    {
                        var finalResultWhenNoSqlIsFound = new ConfigurationLineLoopActionFinalResult(
                            row.GetValueAsString("U_BOY_LL_NCFRV"),
                            (ConfigurationLineLoopActionFinalResultType)
                            row.GetValueAsInteger("U_BOY_LL_NCFRT"));
                        var universalFunctionForNoCondition = new ConfigurationLineLoopActionUniversalFunction(
                            row.GetValueAsString("U_BOY_LL_NCFPUF"),
                            row.GetValueAsString("U_BOY_LL_NCLUF"));

                        // The no-condition action has an empty first argument and false for its
                        // flag, because only the final result and universal-function pair from the
                        // header apply to it.
                        var configurationLineLoopNoCondition =
                            new ConfigurationLineLoopNoCondition(new ConfigurationLineLoopAction(string.Empty, false,
                                                                                                 universalFunctionForNoCondition,
                                                                                                 finalResultWhenNoSqlIsFound));

                        // Holds the condition SQL text from the header. Its LineActions list is
                        // the one GetLineLoopSqlConditionsFromDatabase adds to, so it must be a
                        // mutable list.
                        var conditionConfiguration = new ConfigurationLineLoopSqlCondition(
                            row.GetValueAsString("U_BOY_LL_SCSQL"),
                            new List<ConfigurationLineLoopAction>());

                        // The direction and condition-type integers are cast to their enums
                        // without checks, and the two flags plus U_BOY_LL_FDLL count as true only
                        // for "Y".
                        lineLoop = new ConfigurationLineLoop(
                            row.GetValueAsString("U_BOY_LL_IUID"),
                            row.GetValueAsString("U_BOY_LL_ILL") == "Y",
                            row.GetValueAsString("U_BOY_LL_ITLST") == "Y",
                            (ConfigurationLineLoopDirection)row.GetValueAsInteger("U_BOY_LL_DIR"),
                            (
                                ConfigurationLineLoopConditionType)
                            row.GetValueAsInteger("U_BOY_LL_CT"),
                            configurationLineLoopNoCondition,
                            conditionConfiguration,
                            new List<ConfigurationLineLoopFinalResult>(),
                            row.GetValueAsString("U_BOY_LL_FDLL") == "Y"
                            );
                    }

                    // Add throws ArgumentException when two rows have codes that are equal after
                    // upper-casing, such as "uf-001" and "UF-001". The exception aborts the whole
                    // load, so such a table cannot be cached.
                    result.Add(code.ToUpperInvariant(),
                               new Configuration(
                                   code.ToUpperInvariant(), name, remarks, function,
                                   message, sqlReport, externaLauncher, macro, crystalReport, dynamicCodeVersion,
                                   lineLoop, mustHaveSpecificValue, contentCreator, fileExporterConfiguration,
                                   fileImporterConfiguration, category));
                }
            }
            finally
            {
                read.Close();
            }
        }

        /// <summary>
        /// Asks the database for the first code of the form prefix plus three-digit counter that is
        /// neither in the functions table nor in alreadyReservedCodes. This lets a caller reserve
        /// codes that are not saved yet. Null or an empty list means only the table is checked.
        /// </summary>
        public static string GetNextCode(List<string> alreadyReservedCodes = null)
        {
            var reservedCodes = string.Empty;
            // The extra OR clause is added only when there is something to exclude. An empty list
            // would produce "IN ()", which is not valid SQL.
            if (alreadyReservedCodes != null && alreadyReservedCodes.Count > 0)
            {
                // Each reserved code becomes a quoted literal with single quotes doubled, and null
                // entries become an empty literal. Example: ["UF-003", null] gives " OR @prefix +
                // @counterPadded IN ('UF-003','') ".
                reservedCodes = string.Format(" OR @prefix + @counterPadded IN ({0}) ", string.Join(",", alreadyReservedCodes.Select(x => string.Format("'{0}'", (x ?? string.Empty).Replace("'", "''"))).ToArray()));
            }

            #region SQL

            var sql = new SqlBuilder();
            sql.AppendFormat("DECLARE @counter AS INTEGER; ");
            sql.AppendFormat("DECLARE @counterPadded AS NVARCHAR(3); ");
            sql.AppendFormat("DECLARE @prefix AS NVARCHAR(3); ");
            // Counting starts at 1, and the padded form is seeded to match, so the first candidate
            // is UF-001.
            sql.AppendFormat("SET @counter = 1; ");
            sql.AppendFormat("SET @counterPadded = '001'; ");
            sql.AppendFormat("SET @prefix = 'UF-'; ");
            // The loop continues while the candidate exists in the table or, if the clause was
            // added, is reserved. Example: the table holds UF-001 and UF-002 and "UF-003" is
            // reserved, so candidates 001, 002 and 003 are rejected and UF-004 is selected.
            sql.AppendFormat("WHILE (SELECT COUNT(*) FROM [@{0}] WHERE Code = @prefix + @counterPadded) >0 {1} ", "BOY_41_FUNCTIONS", reservedCodes);
            sql.AppendFormat("BEGIN ");
            sql.AppendFormat("SET @counter = @counter+1; ");
            // Left-pads the counter to three characters by prefixing "000" and keeping the
            // rightmost three: 4 gives "0004", which becomes "004", and 27 gives "00027", which
            // becomes "027".
            sql.AppendFormat("SET @counterPadded = (SELECT RIGHT('000'+CAST(@counter AS NVARCHAR(3)),3)) ");
            sql.AppendFormat("END ");
            // Returns the first candidate that fails the loop test, as a single-column result.
            sql.AppendFormat("SELECT @prefix + @counterPadded AS NewCode ");

            #endregion

            // Nothing is written or locked. Two callers that both ask before either saves can
            // receive the same code unless the first one's code is passed in alreadyReservedCodes.
            return DataLayer.GetValueAsString(sql.ToString());
        }

        /// <summary>
        /// Converts the stored Function string to an integer and matches it against the module's
        /// level constants to choose a translation. This assumes Function holds the level as a
        /// number string.
        /// </summary>
        public static string GetFunctionTypeDescription(Configuration configuration)
        {
            // Convert.ToInt32 throws FormatException on non-numeric text and returns 0 for a null
            // string, so a configuration without a function type reaches the switch as 0.
            int functionType = System.Convert.ToInt32(configuration.Function);
            switch (functionType)
            {
                case Module.PaneLevelContentCreator:
                    return LRF.Translation.ContentCreator;
                case Module.PaneLevelExternalLauncher:
                    return LRF.Translation.ExternalLauncher;
                case Module.PaneLevelMacro:
                    return LRF.Translation.Macro;
                case Module.PaneLevelMessage:
                    return SBO.QuariFen.LRF.SboTranslation.Message;
                case Module.PaneLevelMustHaveSpecificValue:
                    return LRF.Translation.MustHaveSpecificValue;
                case Module.PaneLevelSqlReport:
                    return LRF.Translation.SqlReport;
                case Module.PaneLevelCrystalReport:
                    return SBO.QuariFen.LRF.SboTranslation.CrystalReport;
                case Module.PaneLevelLineLoop:
                    return LRF.Translation.LineLoop;
                case Module.PaneLevelDyamicCode:
                    return LRF.Translation.DynamicCode;
                // Any number that matches none of the listed levels returns this fixed
                // untranslated text instead of throwing.
                default:
                    return "UNKNOWN UNIVERSAL FUNCTION TYPE";
            }
        }

        #endregion
    }
}
