/*
 * Reads user-defined metadata from the company database through DataLayer and keeps it in static
 * in-memory caches: user tables from OUTB, user fields from CUFD with their valid values from
 * UFD1, user-defined objects from OUDO with search columns from UDO2, and keys from OUKD with
 * their columns from UKD1. Each public getter runs its queries on its first call and returns the
 * cached list after that. The table and object getters also reload when the includeElderix flag
 * differs from the one the cached list was loaded with. ResetCache drops every cache, so the next
 * call of each getter reads the database again. Two static lookups turn table codes and table
 * types into display text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MasterDataManager.Model;
using SAPbobsCOM;
using SBO.DataAccess;
using SBO.DI.Metadata;

namespace MasterDataManager.Control {
    /// <summary>
    /// All state is static, so every caller in the process shares the same caches and gets the same
    /// list instances back.
    /// </summary>
    public static class MetadataManagerController {
        /// <summary>
        /// Only the lists are cleared. The include flags keep their last values, which does no harm
        /// because a null list forces a reload before any flag is compared. Until this runs, the
        /// getters keep returning what they loaded earlier, even if the metadata in the database
        /// has changed since.
        /// </summary>
        public static void ResetCache() {
            _cachedUdfTables = null;
            _cachedUdfFieldsWithoutUdfTables = null;
            _cachedUdfFieldsWithUdfTables = null;
            _cachedUdfFieldsWithoutUdfTablesAndElderix = null;
            _cachedUdfFieldsWithUdfTablesAndElderix = null;
            _cachedUdos = null;
            _cachedUdfKeys = null;
        }

        /// <summary>
        /// Last list loaded by GetAllUdfTables; it is null until the first call and again after
        /// ResetCache.
        /// </summary>
        private static List<UdfTable> _cachedUdfTables;
        /// <summary>
        /// The flag the cached list was loaded with; it is only compared while _cachedUdfTables is
        /// non-null.
        /// </summary>
        private static bool _cachedUdfTablesIncludeElderix;
        /// <summary>
        /// Only one cache exists; a call with another includeElderix than the cached list was
        /// loaded with loads the list again for its own flag.
        /// </summary>
        public static IEnumerable<UdfTable> GetAllUdfTables(bool includeElderix) {
            // Example: GetAllUdfTables(false) queries and caches, and a second call with false
            // returns the same list. A call with true then queries again and replaces the cache,
            // so callers that alternate the flag cause a query on every call.
            if (_cachedUdfTables == null || _cachedUdfTablesIncludeElderix != includeElderix) {
                var udfTables = new List<UdfTable>();

                StringBuilder sql = new StringBuilder();
                sql.AppendFormat("SELECT ");
                sql.AppendFormat("T0.[TableName], ");
                sql.AppendFormat("T0.[Descr], ");
                sql.AppendFormat("T0.[ObjectType], ");
                sql.AppendFormat("T0.[UsedInObj], ");
                sql.AppendFormat("T0.[LogTable] ");
                // The table name goes in as a format argument, giving "FROM [OUTB] T0 ". The
                // trailing space lets the optional WHERE clause be appended directly.
                sql.AppendFormat("FROM [{0}] T0 ", "OUTB");
                if (!includeElderix) {
                    // Without includeElderix, tables whose name starts with the BOY_ prefix are
                    // left out of the query.
                    sql.AppendFormat("WHERE T0.TableName NOT LIKE 'BOY_%'");
                }

                var dataTable = DataLayer.GetRecords(sql.ToString());
                // The finally block closes the result even when reading or converting a row
                // throws. In that case the assignments below are never reached, so the previous
                // cache and flag stay as they were.
                try {
                    foreach (var row in dataTable.Rows) {
                        // ObjectType is cast to BoUTBTableType without a range check. A stored
                        // value outside the six types handled by GetHumanObjectType makes that
                        // method throw when it is later asked for a display text.
                        udfTables.Add(new UdfTable(
                            row.GetValueAsString("TableName"),
                            row.GetValueAsString("Descr"),
                            (BoUTBTableType)row.GetValueAsInteger("ObjectType"),
                            row.GetValueAsString("UsedInObj"),
                            row.GetValueAsString("LogTable")));
                    }
                } finally {
                    dataTable.Close();
                }
                // The cache and its flag are set together, and only after the whole read has
                // succeeded, so they always describe the same load.
                _cachedUdfTables = udfTables;
                _cachedUdfTablesIncludeElderix = includeElderix;
            }
            // The result is typed as IEnumerable, but it is the cached List itself, so every call
            // with the same flag hands out the same instance.
            return _cachedUdfTables;
        }

        /// <summary>
        /// Four separate slots, one for each combination of the two flags of GetAllUdfFields, so
        /// switching flags never evicts the lists of the other combinations.
        /// </summary>
        private static List<UdfField> _cachedUdfFieldsWithoutUdfTables;
        private static List<UdfField> _cachedUdfFieldsWithUdfTables;
        private static List<UdfField> _cachedUdfFieldsWithoutUdfTablesAndElderix;
        private static List<UdfField> _cachedUdfFieldsWithUdfTablesAndElderix;
        
        /// <summary>
        /// Unlike the table and object getters, each flag combination keeps its own list, so each
        /// combination queries at most once until ResetCache runs. The caller gets the cached list
        /// itself, so any change a caller makes to it is seen by every later caller with the same
        /// flags.
        /// </summary>
        public static List<UdfField> GetAllUdfFields(bool includeUdfTables, bool includeElderix) {
            // The four branches differ only in which slot they read and fill; each passes its own
            // two flags on to GetUdfFieldsFromDatabase.
            if (!includeElderix) {
                if (includeUdfTables) {
                    if (_cachedUdfFieldsWithUdfTables == null) {
                        _cachedUdfFieldsWithUdfTables = GetUdfFieldsFromDatabase(true, false);
                    }
                    return _cachedUdfFieldsWithUdfTables;
                } else {
                    if (_cachedUdfFieldsWithoutUdfTables == null) {
                        _cachedUdfFieldsWithoutUdfTables = GetUdfFieldsFromDatabase(false, false);
                    }
                    return _cachedUdfFieldsWithoutUdfTables;
                }
            } else {
                if (includeUdfTables) {
                    // This slot holds the result for includeUdfTables=true with Elderix included,
                    // whatever its name says; the slot used below is swapped the same way.
                    // ResetCache clears both, so the swap only matters when reading the code.
                    if (_cachedUdfFieldsWithoutUdfTablesAndElderix == null) {
                        _cachedUdfFieldsWithoutUdfTablesAndElderix = GetUdfFieldsFromDatabase(true, true);
                    }
                    return _cachedUdfFieldsWithoutUdfTablesAndElderix;
                } else {
                    if (_cachedUdfFieldsWithUdfTablesAndElderix == null) {
                        _cachedUdfFieldsWithUdfTablesAndElderix = GetUdfFieldsFromDatabase(false, true);
                    }
                    return _cachedUdfFieldsWithUdfTablesAndElderix;
                }
            }
           
        }

        /// <summary>
        /// Builds the field list in two passes. The first is one CUFD query for the fields
        /// themselves, filtered in SQL by the flags and then in code by ShouldInclude. The second
        /// is one UFD1 query for all valid values, which are joined to the fields in memory on
        /// TableId and FieldId.
        /// </summary>
        private static List<UdfField> GetUdfFieldsFromDatabase(bool includeUdfTables, bool includeElderix) {
            var returnValues = new List<UdfField>();

            StringBuilder sql = new StringBuilder();
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("T0.[TableID], ");
            sql.AppendFormat("T0.[FieldID], ");
            sql.AppendFormat("T0.[AliasID], ");
            sql.AppendFormat("T0.[Descr], ");
            sql.AppendFormat("T0.[TypeID], ");
            sql.AppendFormat("T0.[EditType], ");
            sql.AppendFormat("T0.[EditSize], ");
            sql.AppendFormat("T0.[Dflt], ");
            sql.AppendFormat("T0.[NotNull], ");
            sql.AppendFormat("T0.[RTable] ");
            // Every filter chosen below begins with WHERE, which is why the Elderix conditions
            // further down can always be appended with AND.
            sql.AppendFormat("FROM [{0}] T0 ", "CUFD");

            // Table IDs starting with A are excluded in both cases. Without includeUdfTables,
            // table IDs starting with @ are excluded as well; for example, a field on @MYTABLE is
            // returned only when includeUdfTables is true.
            sql.AppendFormat(includeUdfTables
                ? "WHERE T0.[TableID] NOT LIKE 'A%' "
                : "WHERE T0.[TableID] NOT LIKE '@%' AND T0.[TableID] NOT LIKE 'A%' ");


            if (!includeElderix) {
                // Elderix entries are dropped either by table ('@BOY_') or by alias ('BOY_'), so a
                // Elderix-prefixed field on a standard table is removed too.
                sql.AppendFormat("AND T0.TableID NOT LIKE '@BOY_%' ");
                sql.AppendFormat("AND T0.AliasID NOT LIKE 'BOY_%' ");
            }

            var dataTable = DataLayer.GetRecords(sql.ToString());
            try {
                foreach (var row in dataTable.Rows) {
                    // TableID is read first, so rows of excluded tables are skipped before their
                    // other columns are read.
                    string tableId = row.GetValueAsString("TableID");
                    // ShouldInclude removes, in code, the fields of the tables it lists after the
                    // SQL filter has run. For example, a row with TableID RDR1 is skipped, while a
                    // row on OITM is kept.
                    if (ShouldInclude(tableId)) {
                        string aliasId = row.GetValueAsString("AliasID");
                        string description = row.GetValueAsString("Descr");
                        string typeId = row.GetValueAsString("TypeID");
                        string editType = row.GetValueAsString("EditType");
                        int editSize = row.GetValueAsInteger("EditSize");
                        string defaultValue = row.GetValueAsString("Dflt");
                        string notNullValue = row.GetValueAsString("NotNull");
                        string rTable = row.GetValueAsString("RTable");
                        int fieldId = row.GetValueAsInteger("FieldId");
                        // Each field starts with its own empty dictionary. Valid values are added
                        // to it further down, once the UFD1 rows are loaded.
                        var validValuesFromUdf = new Dictionary<string, string>();

                        // RTable is stored on the field so that the join pass below can skip
                        // fields that have a linked table.
                        returnValues.Add(new UdfField(tableId, fieldId, aliasId, description, typeId, editType, editSize, defaultValue, notNullValue, rTable, validValuesFromUdf));
                    }
                }
            } finally {
                dataTable.Close();
            }

            // This second query has no WHERE clause, so it reads the valid values of every field
            // in the database. Rows whose field was filtered out above simply find no match.
            StringBuilder sql2 = new StringBuilder();
            sql2.AppendFormat("SELECT ");
            sql2.AppendFormat("TableId, ");
            sql2.AppendFormat("FieldId, ");
            sql2.AppendFormat("FldValue, ");
            sql2.AppendFormat("Descr ");
            sql2.AppendFormat("FROM UFD1 ");
            // Sorting by IndexId means the values of one field are added to its dictionary in
            // their stored index order.
            sql2.AppendFormat("ORDER BY TableId, FieldId, IndexId ");

            var validValues = new List<UdfFieldValidValue>();
            // The variable is reused here; the first result was already closed in its own finally
            // block.
            dataTable = DataLayer.GetRecords(sql2.ToString());
            try {
                foreach (var row in dataTable.Rows) {
                    string tableId = row.GetValueAsString("TableId");
                    int fieldId = row.GetValueAsInteger("FieldId");
                    string value = row.GetValueAsString("FldValue");
                    string description = row.GetValueAsString("Descr");
                    validValues.Add(new UdfFieldValidValue(tableId, fieldId, value, description));
                }
            } finally {
                dataTable.Close();
            }

            // Nested loops compare every kept field with every loaded valid value. For example,
            // 200 fields and 1,000 values mean 200,000 comparisons.
            foreach (var returnValue in returnValues) {
                // A field with a non-empty RTable gets no valid values and keeps the empty
                // dictionary it was built with.
                if (String.IsNullOrEmpty(returnValue.RTable)) {
                    foreach (var validValue in validValues) {
                        if (returnValue.TableId == validValue.TableId &&
                            returnValue.FieldId == validValue.FieldId) {
                            // Dictionary.Add throws ArgumentException if one field has the same
                            // FldValue twice. The exception then leaves this method, after both
                            // results have already been closed.
                            returnValue.ValidValues.Add(validValue.Value, validValue.Description);
                        }
                    }
                }
            }

            // The list is returned to GetAllUdfFields, which stores it in the slot for the given
            // flag combination.
            return returnValues;
        }

        /// <summary>
        /// Last list loaded by GetAllUdos; like the table cache, this one slot serves both flag
        /// values.
        /// </summary>
        private static List<Udo> _cachedUdos;
        private static bool _cachedUdosIncludeElderix;
        /// <summary>
        /// One cache serves both values of includeElderix; a call with another flag than the cached
        /// list was loaded with loads the list again for its own flag.
        /// </summary>
        public static List<Udo> GetAllUdos(bool includeElderix) {
            if (_cachedUdos == null || _cachedUdosIncludeElderix != includeElderix) {
                var udos = new List<Udo>();

                StringBuilder sql = new StringBuilder();
                sql.AppendFormat("SELECT ");
                sql.AppendFormat("T0.[Code], ");
                sql.AppendFormat("T0.[Name], ");
                sql.AppendFormat("T0.[TableName], ");
                sql.AppendFormat("T0.[LogTable], ");
                sql.AppendFormat("T0.[TYPE], ");
                sql.AppendFormat("T0.[MngSeries], ");
                sql.AppendFormat("T0.[CanDelete], ");
                sql.AppendFormat("T0.[CanClose], ");
                sql.AppendFormat("T0.[CanCancel], ");
                sql.AppendFormat("T0.[CanYrTrnsf] ");
                sql.AppendFormat("FROM [{0}] T0 ", "OUDO");
                if (!includeElderix) {
                    // Objects whose code starts with the BOY_ prefix are left out unless
                    // includeElderix is set.
                    sql.AppendFormat("WHERE T0.Code NOT LIKE 'BOY_%'");
                }

                var dataTable = DataLayer.GetRecords(sql.ToString());
                try {
                    foreach (var row in dataTable.Rows) {
                        string code = row.GetValueAsString("Code");
                        string name = row.GetValueAsString("Name");
                        string tablename = row.GetValueAsString("TableName");
                        string logtable = row.GetValueAsString("LogTable");
                        // TYPE is cast to BoUTBTableType without a range check, in the same way as
                        // ObjectType in the table query.
                        BoUTBTableType type = (BoUTBTableType)row.GetValueAsInteger("TYPE");
                        string mngseries = row.GetValueAsString("MngSeries");
                        string candelete = row.GetValueAsString("CanDelete");
                        string canclose = row.GetValueAsString("CanClose");
                        string cancancel = row.GetValueAsString("CanCancel");
                        string canyrtrnsf = row.GetValueAsString("CanYrTrnsf");

                        // This runs one extra UDO2 query per object while the OUDO result is still
                        // open. For example, a reload of 20 objects issues 21 queries in all.
                        UserDefinedObjectsSearchFields findfields = GetUdoSearchFields(code);

                        udos.Add(new Udo(code, name, tablename, logtable, type, mngseries, candelete, canclose, cancancel, canyrtrnsf, findfields));
                    }
                } finally {
                    dataTable.Close();
                }
                // The cache and its flag are set only after every row and its search fields were
                // read, so a failure keeps the previous cache in place.
                _cachedUdos = udos;
                _cachedUdosIncludeElderix = includeElderix;
            }
            return _cachedUdos;
        }

        /// <summary>
        /// Collects the search columns of one object from UDO2 as alias and description pairs. An
        /// object with no UDO2 rows gets an empty set back.
        /// </summary>
        private static UserDefinedObjectsSearchFields GetUdoSearchFields(string code) {
            var returnvalue = new UserDefinedObjectsSearchFields();
			StringBuilder sql = new StringBuilder();
			sql.AppendFormat("SELECT ");
			sql.AppendFormat("T0.[ColAlias], ");
			sql.AppendFormat("T0.[ColumnDesc] ");
			sql.AppendFormat("FROM [{0}] T0 ", "UDO2");
			// The code is written into the SQL text as a quoted literal. Null becomes an empty
			// string and each single quote is doubled, so O'X is sent as 'O''X'.
			sql.AppendFormat("WHERE T0.[Code] = '{0}'", (code ?? string.Empty).Replace("'", "''"));

			var dataTable = DataLayer.GetRecords(sql.ToString());
            try {
                foreach (var row in dataTable.Rows) {
                    // Each UDO2 row adds its alias together with that alias's description.
                    returnvalue.Add(row.GetValueAsString("ColAlias"), row.GetValueAsString("ColumnDesc"));
                }
			} finally {
                dataTable.Close();
			}
            return returnvalue;
		}

        /// <summary>
        /// The cached key list has no flag, so keys of BOY_ tables are never filtered out here.
        /// </summary>
        private static List<UdfKeys> _cachedUdfKeys;
        public static IEnumerable<UdfKeys> GetAllUdfKeys() {
            // A load reads every OUKD row once and calls GetAllColAlias for each row, so it runs
            // one query per key plus one.
            if (_cachedUdfKeys == null) {
                var udfKeys = new List<UdfKeys>();

                StringBuilder sql = new StringBuilder();
                sql.AppendFormat("SELECT ");
                sql.AppendFormat("T0.[TableName], ");
                sql.AppendFormat("T0.[KeyName], ");
                sql.AppendFormat("T0.[KeyId], ");
                sql.AppendFormat("T0.[UniqueKey] ");
                sql.AppendFormat("FROM [{0}] T0", "OUKD");

                var dataTable = DataLayer.GetRecords(sql.ToString());
                try {
                    foreach (var row in dataTable.Rows) {
                        // The columns are looked up by both table name and KeyId. KeyId is read as
                        // a string and passed on without conversion.
                        var colAliases = GetAllColAlias(row.GetValueAsString("TableName"), row.GetValueAsString("KeyId"));
                        udfKeys.Add(new UdfKeys(row.GetValueAsString("TableName"), row.GetValueAsString("KeyName"), row.GetValueAsString("UniqueKey"), colAliases));
                    }
                } finally {
                    dataTable.Close();
                }
                _cachedUdfKeys = udfKeys;
            }
            // The cached List itself is returned, so every caller shares one instance until
            // ResetCache runs.
            return _cachedUdfKeys;
        }

        /// <summary>
        /// Returns the column aliases of one key from UKD1. A table and key pair with no rows gives
        /// an empty list.
        /// </summary>
        private static List<string> GetAllColAlias(string tableName, string keyId){
            var returnValues = new List<string>();

            StringBuilder sql = new StringBuilder();
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("T0.[ColAlias] ");
            // keyId is embedded as a quoted literal with its single quotes doubled, and null
            // becomes an empty string. tableName is not embedded; it is bound below as the
            // @TableName parameter.
            sql.AppendFormat("FROM [{0}] T0 WHERE T0.[KeyId] = '{1}' AND T0.[TableName] = @TableName", "UKD1", (keyId ?? string.Empty).Replace("'", "''"));
            // The command object carries the @TableName parameter; the other queries in this class
            // pass plain SQL strings instead.
            var command = new DataLayerCommand(sql.ToString());
            command.AddParameter("@TableName", tableName);
            var dataTable = DataLayer.GetRecords(command);
            try {
                foreach (var row in dataTable.Rows) {
                    returnValues.Add(row.GetValueAsString("ColAlias"));
                }
            } finally {
                dataTable.Close();
            }
            return returnValues;
        }
        
        /// <summary>
        /// A new dictionary is built on each call, so a caller may change the result without
        /// affecting later calls. Keys are table codes and values are display names. The collection
        /// initializer calls Add, so a code listed twice would throw.
        /// </summary>
        public static Dictionary<string, string> GetTableNameValidValues() {
            return new Dictionary<string, string> {
                {"OADM", "Administration"},
                {"OCRD", "Business Partner"},
                {"CRD1", "Business Partner - Address"},
                {"CRD2", "Business Partner - Payment Methods"},
                {"CRD3", "Business Partner - Control Account"},
                {"OCLG", "Activity"},
                {"OCPR", "Contact Persons"},
                {"OINV", "Marketing Documents"},
                {"INV1", "Marketing Documents - Lines"},
                {"INV3", "Marketing Documents - Freight"},
                {"INV7", "Marketing Documents - Package Content"},
                {"INV6", "Marketing Documents - Installments"},
                {"INV14", "Marketing Documents - Assembly Rows"},
                {"INV5", "Marketing Documents - WTax Info"},
                {"OCRG", "Card Groups"},
                {"OCRN", "Currency Code"},
                {"OCRY", "Countries"},
                {"OHEM", "Employees"},
                {"HEM1", "Employees - Absence"},
                {"HEM2", "Employees - Education"},
                {"HEM3", "Employees - Reviews"},
                {"HEM4", "Employees - Previous Employment"},
                {"HEM6", "Employees - Roles"},
                {"HEM5", "Employees - Data Ownership"},
                {"OITB", "Item Groups"},
                {"OITM", "Items"},
                {"OITW", "Items - Warehouses"},
                {"OPLN", "Price Lists"},
                {"OSLP", "Sales Employees"},
                {"OSCL", "Service Call"},
                {"SCL5", "Service Call - Activities"},
                {"SCL4", "Service Call - Expense documents"},
                {"SCL2", "Service Call - Inventory Expenses"},
                {"SCL1", "Service Call Lines"},
                {"SCL3", "Service Call - Travel Expenses"},
                {"OPKL", "Pick List"},
                {"PKL1", "Pick List Lines"},
                {"OJDT", "Journal entries"},
                {"JDT1", "Journal entry lines"},
                {"ORCT", "Payments"},
                {"RCT4", "Payments - Accounts"},
                {"RCT1", "Payments - Checks"},
                {"RCT3", "Payments - Credit Vouchers"},
                {"RCT2", "Payments - Invoices"},
                {"RCT7", "Payments - Tax Amount Per Document"},
                {"RCT6", "Payments - WTax Rows"},
                {"ODPS", "Payments - Deposit"},
                {"DPS1", "Payments - Deposit lines"},
                {"ODSC", "Bank-codes"},
                {"OOPR", "Sales Opportunity"},
                {"OPR3", "Sales Opportunity - Competitors"},
                {"OPR4", "Sales Opportunity - Interests"},
                {"OPR2", "Sales Opportunity - Partners"},
                {"OPR5", "Sales Opportunity - Reasons"},
                {"OPR1", "Sales Opportunity - Stages"},
                {"OWOR", "Production Order"},
                {"WOR1", "Production Order lines"},
                {"OITT", "BoM"},
                {"ITT1", "BoM Lines"},
                {"OCTR", "Service Contract"},
                {"CTR1", "Service Contract - Item lines"},
                {"OSLT", "Service Call Solutions"},
                {"OPRJ", "Project"},
                {"OPRC", "Profit Center"},
                {"OUSR", "Users"},
                {"OSRL", "Serial Numbers"},
                {"OSRI", "Serial Numbers For Items"},
                {"OSRD", "Batches and Serial Numbers"},
                {"OIBT", "Batch Numbers For Items"},
                {"IBT1", "Batch Number Transactions"},
                {"OINS", "Customer Equipment Card"},
                {"OOCR", "Distribution Rules"},
                {"OCR1", "Distribution Rules lines"},
                {"OFCT", "Sales Forcast"},
                {"FCT1", "Sales Forcast Lines"}
            };
        }

        /// <summary>
        /// Covers only the six listed table types; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static string GetHumanObjectType(BoUTBTableType boUtbTableType) {
            switch (boUtbTableType) {
                case BoUTBTableType.bott_NoObject:
                    return "No Object";

                case BoUTBTableType.bott_MasterData:
                    return "Master Data";

                case BoUTBTableType.bott_MasterDataLines:
                    return "Master Data Rows";

                case BoUTBTableType.bott_Document:
                    return "Document";

                case BoUTBTableType.bott_DocumentLines:
                    return "Document Rows";

                case BoUTBTableType.bott_NoObjectAutoIncrement:
                    return "No Object with Auto. Increment";

                default:
                    // The parameter name is passed as a string literal, so renaming the parameter
                    // requires changing this text as well.
                    throw new ArgumentOutOfRangeException("boUtbTableType");
            }
        }

        //Needs to remove transaction from the udf list
        static bool ShouldInclude(string tableId) {
            // Matches the exact table ID, including case. A listed ID returns false and
            // GetUdfFieldsFromDatabase skips that field; any other ID returns true. Example:
            // "OPCH" gives false, "OITM" gives true, and "opch" also gives true because its case
            // differs.
            switch (tableId) {
                case "OQUT":
                case "QUT9":
                case "QUT7":
                case "QUT3":
                case "QUT2":
                case "QUT6":
                case "QUT8":
                case "QUT1":
                case "QUT10":
                case "QUT5":
                case "QUT4":
                case "QUT12":
                case "QUT14":

                // Each group lists a table whose ID begins with O together with IDs that share the
                // same three-letter stem followed by a number.
                case "ORDR":
                case "RDR9":
                case "RDR7":
                case "RDR3":
                case "RDR2":
                case "RDR6":
                case "RDR8":
                case "RDR1":
                case "RDR10":
                case "RDR5":
                case "RDR4":
                case "RDR12":
                case "RDR14":

                case "ODLN":
                case "DLN9":
                case "DLN7":
                case "DLN3":
                case "DLN2":
                case "DLN6":
                case "DLN8":
                case "DLN1":
                case "DLN10":
                case "DLN5":
                case "DLN4":
                case "DLN12":
                case "DLN14":

                case "ORDN":
                case "RDN9":
                case "RDN7":
                case "RDN3":
                case "RDN2":
                case "RDN6":
                case "RDN8":
                case "RDN1":
                case "RDN10":
                case "RDN5":
                case "RDN4":
                case "RDN12":
                case "RDN14":

                case "ODPI":
                case "DPI9":
                case "DPI7":
                case "DPI3":
                case "DPI2":
                case "DPI6":
                case "DPI8":
                case "DPI1":
                case "DPI10":
                case "DPI5":
                case "DPI4":
                case "DPI12":
                case "DPI14":

                case "ORIN":
                case "RIN9":
                case "RIN7":
                case "RIN3":
                case "RIN2":
                case "RIN6":
                case "RIN8":
                case "RIN1":
                case "RIN10":
                case "RIN5":
                case "RIN4":
                case "RIN12":
                case "RIN14":

                case "ODRF":
                case "DRF9":
                case "DRF7":
                case "DRF3":
                case "DRF2":
                case "DRF6":
                case "DRF8":
                case "DRF1":
                case "DRF10":
                case "DRF5":
                case "DRF4":
                case "DRF12":
                case "DRF14":

                case "OIGN":
                case "IGN9":
                case "IGN7":
                case "IGN3":
                case "IGN2":
                case "IGN6":
                case "IGN8":
                case "IGN1":
                case "IGN10":
                case "IGN5":
                case "IGN4":
                case "IGN12":
                case "IGN14":

                case "OIGE":
                case "IGE9":
                case "IGE7":
                case "IGE3":
                case "IGE2":
                case "IGE6":
                case "IGE8":
                case "IGE1":
                case "IGE10":
                case "IGE5":
                case "IGE4":
                case "IGE12":
                case "IGE14":

                case "OWTR":
                case "WTR9":
                case "WTR7":
                case "WTR3":
                case "WTR2":
                case "WTR6":
                case "WTR8":
                case "WTR1":
                case "WTR10":
                case "WTR5":
                case "WTR4":
                case "WTR12":
                case "WTR14":

                case "OOEI":
                case "OEI9":
                case "OEI7":
                case "OEI3":
                case "OEI2":
                case "OEI6":
                case "OEI8":
                case "OEI1":
                case "OEI10":
                case "OEI5":
                case "OEI4":
                case "OEI12":
                case "OEI14":

                case "OCSI":
                case "CSI9":
                case "CSI7":
                case "CSI3":
                case "CSI2":
                case "CSI6":
                case "CSI8":
                case "CSI1":
                case "CSI10":
                case "CSI5":
                case "CSI4":
                case "CSI12":
                case "CSI14":

                case "OCSV":
                case "CSV9":
                case "CSV7":
                case "CSV3":
                case "CSV2":
                case "CSV6":
                case "CSV8":
                case "CSV1":
                case "CSV10":
                case "CSV5":
                case "CSV4":
                case "CSV12":
                case "CSV14":

                case "OIEI":
                case "IEI9":
                case "IEI7":
                case "IEI3":
                case "IEI2":
                case "IEI6":
                case "IEI8":
                case "IEI1":
                case "IEI10":
                case "IEI5":
                case "IEI4":
                case "IEI12":
                case "IEI14":
// Purchase

                case "OPQT":
                case "PQT9":
                case "PQT7":
                case "PQT3":
                case "PQT2":
                case "PQT6":
                case "PQT8":
                case "PQT1":
                case "PQT10":
                case "PQT5":
                case "PQT4":
                case "PQT12":
                case "PQT14":

                case "OPOR":
                case "POR9":
                case "POR7":
                case "POR3":
                case "POR2":
                case "POR6":
                case "POR8":
                case "POR1":
                case "POR10":
                case "POR5":
                case "POR4":
                case "POR12":
                case "POR14":

                case "OIPF":
                case "IPF1":

                case "ORPD":
                case "RPD9":
                case "RPD7":
                case "RPD3":
                case "RPD2":
                case "RPD6":
                case "RPD8":
                case "RPD1":
                case "RPD10":
                case "RPD5":
                case "RPD4":
                case "RPD12":
                case "RPD14":

                case "OPDN":
                case "PDN9":
                case "PDN7":
                case "PDN3":
                case "PDN2":
                case "PDN6":
                case "PDN8":
                case "PDN1":
                case "PDN10":
                case "PDN5":
                case "PDN4":
                case "PDN12":
                case "PDN14":

                case "ODPO":
                case "DPO9":
                case "DPO7":
                case "DPO3":
                case "DPO2":
                case "DPO6":
                case "DPO8":
                case "DPO1":
                case "DPO10":
                case "DPO5":
                case "DPO4":
                case "DPO14":

                case "OPCH":
                case "PCH9":
                case "PCH7":
                case "PCH3":
                case "PCH2":
                case "PCH6":
                case "PCH8":
                case "PCH1":
                case "PCH10":
                case "PCH5":
                case "PCH4":
                case "PCH12":
                case "PCH14":

                case "ORPC":
                case "RPC9":
                case "RPC7":
                case "RPC3":
                case "RPC2":
                case "RPC6":
                case "RPC8":
                case "RPC1":
                case "RPC10":
                case "RPC5":
                case "RPC4":
                case "RPC12":
                case "RPC14":

                case "OCPI":
                case "CPI9":
                case "CPI7":
                case "CPI3":
                case "CPI2":
                case "CPI6":
                case "CPI8":
                case "CPI1":
                case "CPI10":
                case "CPI5":
                case "CPI4":
                case "CPI12":
                case "CPI14":

                case "OCPV":
                case "CPV9":
                case "CPV7":
                case "CPV3":
                case "CPV2":
                case "CPV6":
                case "CPV8":
                case "CPV1":
                case "CPV10":
                case "CPV5":
                case "CPV4":
                case "CPV12":
                case "CPV14":

                case "OCIN":
                case "CIN9":
                case "CIN7":
                case "CIN3":
                case "CIN2":
                case "CIN6":
                case "CIN8":
                case "CIN1":
                case "CIN10":
                case "CIN5":
                case "CIN4":
                case "CIN12":
                case "CIN14":

                // Besides the stem groups, these single IDs are excluded as well.
                case "UITM":
                case "SITM":
                case "TMP1":
                case "UITW":
                case "UWOR":
                case "OBTF":

                case "OVPM":
                case "VPM4":
                case "VPM1":
                case "VPM3":
                case "VPM2":
                case "VPM7":
                case "VPM6":
                case "OPDF":
                    // All listed cases fall through to this single return false.
                    return false;
                default:
                    return true;
            }
        }
    }

    /// <summary>
    /// Holds one UFD1 row only while GetUdfFieldsFromDatabase joins valid values to fields. With no
    /// access modifier it is internal to the assembly, and its private setters leave it unchanged
    /// after construction.
    /// </summary>
    class UdfFieldValidValue {
        public string TableId { get; private set; }
        public int FieldId { get; private set; }
        public string Value { get; private set; }
        public string Description { get; private set; }

        public UdfFieldValidValue(string tableId, int fieldId, string value, string description) {
            TableId = tableId;
            FieldId = fieldId;
            Value = value;
            Description = description;
        }
    }
}
