using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SAPbobsCOM;
using SBO.Businesslogic;
using SBO.DI;

namespace SBO.DI.Metadata
{
    /// <summary>
    /// Class contains methods to work with metadata parts concerning User Defined Tables. 
    /// </summary>
    public class UserDefinedTables
    {
        /// <summary>
        /// Fixed at construction to a table that existed in the cache then; every AddField overload
        /// forwards it unchanged to UserDefinedFields.
        /// </summary>
        private readonly string _tableName;
        /// <summary>
        /// Keys are table names upper-cased with ToUpperInvariant, so lookups ignore case. Null
        /// means not loaded yet; GetAllUdfTables fills it on first use and ClearCache sets it back
        /// to null.
        /// </summary>
        private static Dictionary<string, BoUTBTableType> _cachedUdfTables;

        internal delegate void TableAddedDelegate(TableAddedEventArgs e);

        /// <summary>
        /// The Event TableAdded is raised when a new User Defined Table is added through following method: 
        /// UserDefinedTables.Add(string tableName, string tableDescription, BoUTBTableType tableType, ref bool metadataChanges)
        /// 
        /// The event is not raised if metadata changes persisted changes in standard way or if 
        /// arguments specifies tableName and tableDescription for exsiting table.
        /// </summary>
        internal static event TableAddedDelegate TableAdded;

        /// <summary>
        /// Creates a UserDefinedTables instance associated with a UserDefinedTable to work with metadata statments.
        /// If user defined table does not exists an exception is thrown.
        /// </summary>
        /// <param name="tableName">Name of User Defined Table to work with.</param>
        public UserDefinedTables(string tableName)
        {
            // The check goes through the cached table list, so a table created by another process
            // after the cache was filled still throws here until ClearCache is called.
            if (ExistTable(tableName))
            {
                _tableName = tableName;
            }
            else
            {
                throw new Exception("Error getting userdefined table with tablename: " + tableName);
            }
        }

        /// <summary>
        /// Adds the User Defined Table to the actual company.
        /// </summary>
        /// <param name="tableName">Name of User Defined Table.</param>
        /// <param name="tableDescription">Description of User Defined Table.</param>
        /// <param name="tableType">BoUTBTableType to be used when adding the User Defined Table.</param>
        /// <param name="metadataChanges">ref bool value that indicates if existing metadata has been altered by execution of the current method.
        /// May be true even if for example encountering concurrent process persisting modifications to User Defined Table meta data.</param>
        public static void Add(string tableName, string tableDescription, BoUTBTableType tableType, ref bool metadataChanges)
        {
            // Returns before CheckInput, so an existing name is accepted even if it is longer than
            // the length limits, and metadataChanges is left as it was.
            if (ExistTable(tableName))
            {
                return;
            }

            // Must run after the existence check; a null tableName fails earlier in ExistTable
            // with a NullReferenceException from ToUpperInvariant.
            CheckInput(tableName, tableDescription);
            var oUserTableMd = (UserTablesMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserTables);

            try
            {
                oUserTableMd.TableName = tableName;
                oUserTableMd.TableDescription = tableDescription;
                oUserTableMd.TableType = tableType;

                int result = oUserTableMd.Add();

                if (result == 0)
                {
                    // ExistTable above has already loaded the cache, so the field is not null
                    // here. The guard avoids an ArgumentException from Dictionary.Add when the
                    // name already sits in the cache.
                    if (!_cachedUdfTables.ContainsKey(tableName.ToUpperInvariant()))
                    {
                        _cachedUdfTables.Add(tableName.ToUpperInvariant(), tableType);
                    }

                    // Set only on success; a failed Add throws and leaves the caller's flag
                    // untouched.
                    metadataChanges = true;
                    // Raised after the cache update, so handlers that call ExistTable see the new
                    // table.
                    if (TableAdded != null)
                    {
                        TableAdded(new TableAddedEventArgs(tableName, tableDescription));
                    }
                }
                else
                {
                    // The error text is read straight after Add fails, before any other DI call
                    // can replace it.
                    throw new UdtException("Error creating table", tableName, GetLastError.ErrorNumberAndDescription);
                }
            }
            finally
            {
                oUserTableMd = null;
                // Forces collection so the released COM metadata object is freed now rather than
                // held by the runtime.
                GC.Collect();
            }
        }

        /// <summary>
        /// Limits are 19 characters for the name and 30 for the description; for example a
        /// 20-character name throws before any DI call is made.
        /// </summary>
        private static void CheckInput(string tableName, string tableDescription)
        {
            if (tableName.Length > 19)
            {
                throw new Exception("Error in adding of: " + tableName + " - " + tableDescription + " (The tableName is too long)");
            }

            if (tableDescription.Length > 30)
            {
                throw new Exception("Error in adding of: " + tableName + " - " + tableDescription + " (The tableDecription is too long)");
            }
        }

        /// <summary>
        /// Loads the list once per process until ClearCache; every existence and type check reads
        /// this cached copy.
        /// </summary>
        private static Dictionary<string, BoUTBTableType> GetAllUdfTables()
        {
            if (_cachedUdfTables != null)
            {
                return _cachedUdfTables;
            }

            _cachedUdfTables = GetAllUdfTablesFromDatabase();
            return _cachedUdfTables;
        }

        private static Dictionary<string, BoUTBTableType> GetAllUdfTablesFromDatabase()
        {
            var tables = new Dictionary<string, BoUTBTableType>();
            var SQLQuery = new System.Text.StringBuilder();
            SQLQuery.AppendFormat(@"SELECT ");
            SQLQuery.AppendFormat(@"T0.[TableName], ");
            SQLQuery.AppendFormat(@"T0.[ObjectType] ");
            // Reads every row of OUTB, the catalogue of user defined tables, with its name and
            // object type.
            SQLQuery.AppendFormat(@"FROM [{0}] T0 ", "OUTB");

            var rs = new B1Recordset(SQLQuery.ToString());

            while (!rs.EoF)
            {
                // Dictionary.Add throws if two rows differ only in letter case, since both map to
                // the same upper-cased key.
                tables.Add(rs.GetValueAsString("TableName").ToUpperInvariant(), (BoUTBTableType)rs.GetValueAsInteger("ObjectType"));
                rs.MoveNext();
            }
            // Destroy variables 
            rs = null;
            GC.Collect();

            return tables;
        }

        /// <summary>
        /// Returns a boolean indicating if the User Defined Table specified exists.
        /// </summary>
        /// <param name="tableName">Name of User Defined Table.</param>
        /// <returns>bool</returns>
        public static bool ExistTable(string tableName)
        {
            // Case-insensitive because both the cache keys and the argument are upper-cased.
            return GetAllUdfTables().ContainsKey(tableName.ToUpperInvariant());
        }

        /// <summary>
        /// Returns a boolean indicating if 
        /// the User Defined Table specified is of type MasterData or not.
        /// </summary>
        /// <param name="tableName">Name of User Defined Table.</param>
        /// <returns>bool</returns>
        public static bool IsTableMasterDataType(string tableName)
        {
            // Each IsTable check returns false for an unknown table instead of throwing.
            Dictionary<string, BoUTBTableType> tables = GetAllUdfTables();

            if (!tables.ContainsKey(tableName.ToUpperInvariant()))
            {
                return false;
            }

            return tables[tableName.ToUpperInvariant()] == BoUTBTableType.bott_MasterData;
        }

        /// <summary>
        /// Returns a boolean indicating if 
        /// the User Defined Table specified is of type MasterDataLines or not.
        /// </summary>
        /// <param name="tableName">Name of User Defined Table.</param>
        /// <returns>bool</returns>
        public static bool IsTableMasterDataLinesType(string tableName)
        {
            Dictionary<string, BoUTBTableType> tables = GetAllUdfTables();

            if (!tables.ContainsKey(tableName.ToUpperInvariant()))
            {
                return false;
            }

            return tables[tableName.ToUpperInvariant()] == BoUTBTableType.bott_MasterDataLines;
        }

        /// <summary>
        /// Returns a boolean indicating if 
        /// the User Defined Table specified is of type NoObjectType or not.
        /// </summary>
        /// <param name="tableName">Name of User Defined Table.</param>
        /// <returns>bool</returns>
        public static bool IsTableNoObjectType(string tableName)
        {
            Dictionary<string, BoUTBTableType> tables = GetAllUdfTables();

            if (!tables.ContainsKey(tableName.ToUpperInvariant()))
            {
                return false;
            }

            return tables[tableName.ToUpperInvariant()] == BoUTBTableType.bott_NoObject;
        }

        /// <summary>
        /// Returns a boolean indicating if 
        /// the User Defined Table specified is of type Document or not.
        /// </summary>
        /// <param name="tableName">Name of User Defined Table.</param>
        /// <returns>bool</returns>
        public static bool IsTableDocumentType(string tableName)
        {

            Dictionary<string, BoUTBTableType> tables = GetAllUdfTables();

            if (!tables.ContainsKey(tableName.ToUpperInvariant()))
            {
                return false;
            }

            return tables[tableName.ToUpperInvariant()] == BoUTBTableType.bott_Document;
        }

        /// <summary>
        /// Returns a boolean indicating if 
        /// the User Defined Table specified is of type DocumentLines or not.
        /// </summary>
        /// <param name="tableName">Name of User Defined Table.</param>
        /// <returns>bool</returns>
        public static bool IsTableDocumentLinesType(string tableName)
        {
            Dictionary<string, BoUTBTableType> tables = GetAllUdfTables();

            if (!tables.ContainsKey(tableName.ToUpperInvariant()))
            {
                return false;
            }

            return tables[tableName.ToUpperInvariant()] == BoUTBTableType.bott_DocumentLines;
        }

        /// <summary>
        /// Returns the BoUTBTableType of the User Defined Table specified.
        /// </summary>
        /// <param name="tableName">Name of User Defined Table.</param>
        /// <returns>BoUTBTableType</returns>
        public static BoUTBTableType GetTableType(string tableName)
        {
            Dictionary<string, BoUTBTableType> tables = GetAllUdfTables();

            if (!tables.ContainsKey(tableName.ToUpperInvariant()))
            {
                // An unknown table yields bott_NoObject, the same value a real no-object table
                // gives, so use ExistTable to tell them apart.
                return BoUTBTableType.bott_NoObject;
            }

            return tables[tableName.ToUpperInvariant()];
        }

        /// <summary>
        /// Removes the User Defined Table from the actual company.
        /// </summary>
        /// <param name="tableName">Name of table.</param>
        /// <param name="metadataChanges">ref bool value that indicates if existing metadata has been altered by execution of the current method.
        /// May be true even if for example encountering concurrent process persisting modifications to User Defined Table.</param>
        public static void Remove(string tableName, ref bool metadataChanges)
        {
            // Nothing to remove is not an error: if GetByKey finds no table, metadataChanges is
            // left as it was.
            UserTablesMD oUserTableMd = null;
            try
            {
                oUserTableMd = (UserTablesMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserTables);

                if (oUserTableMd.GetByKey(tableName))
                {
                    // The cache is cleared after a successful remove, so the next lookup reloads
                    // the table list.
                    int result = oUserTableMd.Remove();
                    if (result != 0)
                    {
                        throw new UdtException("Error removing udf", tableName, GetLastError.ErrorNumberAndDescription);
                    }

                    ClearCache();
                    metadataChanges = true;
                }
            }
            finally
            {
                if (oUserTableMd != null && Marshal.IsComObject(oUserTableMd))
                {
                    Marshal.ReleaseComObject(oUserTableMd);
                }
                oUserTableMd = null;
                GC.Collect();
            }
        }

        [Obsolete("Please contact JDO if you use this method (Candicate for deletion)")]
        public void AddFieldAlphaRegular(string fieldName, string description, int size, UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, string linkedTable, ref bool metadataChanges)
        {
            UserDefinedFields.AddAlphaRegular(_tableName, fieldName, description, size, validValues, defaultValue, mandatory, linkedTable, ref metadataChanges);
        }

        public void AddFieldAlphaRegular(string fieldName, string description, int size, string linkedTable, ref bool metadataChanges)
        {
            UserDefinedFields.AddAlphaRegular(_tableName, fieldName, description, size, linkedTable, ref metadataChanges);
        }

        public void AddFieldAlphaRegular(string fieldName, string description, int size, ref bool metadataChanges)
        {
            UserDefinedFields.AddAlphaRegular(_tableName, fieldName, description, size, ref metadataChanges);
        }

        public void AddFieldAlphaRegular(string fieldName, string description, int size, UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
        {
            UserDefinedFields.AddAlphaRegular(_tableName, fieldName, description, size, validValues, ref metadataChanges);
        }

        public void AddFieldAlphaRegular(string fieldName, string description, int size, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            UserDefinedFields.AddAlphaRegular(_tableName, fieldName, description, size, defaultValue, mandatory, ref metadataChanges);
        }

        public void AddFieldAlphaRegular(string fieldName, string description, int size, UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            UserDefinedFields.AddAlphaRegular(this._tableName, fieldName, description, size, validValues, defaultValue, mandatory, ref metadataChanges);
        }

        public void AddFieldAddresse(string fieldName, string description, ref bool metadataChanges)
        {
            UserDefinedFields.AddAddress(this._tableName, fieldName, description, ref metadataChanges);
        }

        public void AddFieldAddresse(string fieldName, string description, UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
        {
            UserDefinedFields.AddAddress(this._tableName, fieldName, description, validValues, ref metadataChanges);
        }

        public void AddFieldAddresse(string fieldName, string description, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            UserDefinedFields.AddAddress(_tableName, fieldName, description, defaultValue, mandatory, ref metadataChanges);
        }

        public void AddFieldPhone(string fieldName, string description, UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            UserDefinedFields.AddPhone(this._tableName, fieldName, description, validValues, defaultValue, mandatory, ref metadataChanges);
        }

        public void AddFieldPhone(string fieldName, string description, ref bool metadataChanges)
        {
            UserDefinedFields.AddPhone(this._tableName, fieldName, description, ref metadataChanges);
        }

        public void AddFieldPhone(string fieldName, string description, UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
        {
            UserDefinedFields.AddPhone(this._tableName, fieldName, description, validValues, ref metadataChanges);
        }

        public void AddFieldPhone(string fieldName, string description, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            UserDefinedFields.AddPhone(this._tableName, fieldName, description, defaultValue, mandatory, ref metadataChanges);
        }

        public void AddFieldText(string fieldName, string description, ref bool metadataChanges)
        {
            UserDefinedFields.AddText(this._tableName, fieldName, description, ref metadataChanges);
        }

        public void AddFieldNumeric(string fieldName, string description, int size, UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            UserDefinedFields.AddNumeric(this._tableName, fieldName, description, size, validValues, defaultValue, mandatory, ref metadataChanges);
        }

        public void AddFieldNumeric(string fieldName, string description, ref bool metadataChanges)
        {
            UserDefinedFields.AddNumeric(this._tableName, fieldName, description, ref metadataChanges);
        }

        public void AddFieldNumeric(string fieldName, string description, int size, ref bool metadataChanges)
        {
            UserDefinedFields.AddNumeric(this._tableName, fieldName, description, size, ref metadataChanges);
        }

        public void AddFieldNumeric(string fieldName, string description, int size, UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
        {
            UserDefinedFields.AddNumeric(this._tableName, fieldName, description, size, validValues, ref metadataChanges);
        }

        public void AddFieldNumeric(string fieldName, string description, int size, string defaultValue, bool mandatory, ref bool metadataChanges)
        {
            UserDefinedFields.AddNumeric(this._tableName, fieldName, description, size, defaultValue, mandatory, ref metadataChanges);
        }

        public void AddFieldDate(string fieldName, string description, ref bool metadataChanges)
        {
            UserDefinedFields.AddDate(this._tableName, fieldName, description, ref metadataChanges);
        }

        public void AddFieldTime(string fieldName, string description, ref bool metadataChanges)
        {
            UserDefinedFields.AddTime(this._tableName, fieldName, description, ref metadataChanges);
        }

        public void AddFieldRate(string fieldName, string description, ref bool metadataChanges)
        {
            UserDefinedFields.AddRate(this._tableName, fieldName, description, ref metadataChanges);
        }

        public void AddFieldSum(string fieldName, string description, ref bool metadataChanges)
        {
            UserDefinedFields.AddSum(this._tableName, fieldName, description, ref metadataChanges);
        }

        public void AddFieldPrice(string fieldName, string description, ref bool metadataChanges)
        {
            UserDefinedFields.AddPrice(this._tableName, fieldName, description, ref metadataChanges);
        }

        public void AddFieldQuantity(string fieldName, string description, ref bool metadataChanges)
        {
            UserDefinedFields.AddQuantity(this._tableName, fieldName, description, ref metadataChanges);
        }

        public void AddFieldPercentage(string fieldName, string description, ref bool metadataChanges)
        {
            UserDefinedFields.AddPercentage(this._tableName, fieldName, description, ref metadataChanges);
        }

        public void AddFieldMeasure(string fieldName, string description, ref bool metadataChanges)
        {
            UserDefinedFields.AddMeasure(this._tableName, fieldName, description, ref metadataChanges);
        }

        public void AddFieldLink(string fieldName, string description, ref bool metadataChanges)
        {
            UserDefinedFields.AddLink(this._tableName, fieldName, description, ref metadataChanges);
        }

        public void AddFieldImage(string fieldName, string description, ref bool metadataChanges)
        {
            UserDefinedFields.AddImage(this._tableName, fieldName, description, ref metadataChanges);
        }

        public static void ClearCache()
        {
            // Next table lookup reloads the list from the database.
            _cachedUdfTables = null;
        }
    }
}
