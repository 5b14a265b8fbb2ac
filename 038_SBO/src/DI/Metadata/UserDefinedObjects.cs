/*
 * Registers and removes user-defined objects (UDOs) through the DI API, keeping a static,
 * process-wide cache of known UDO codes and types. The public AddMasterDataUdo and AddDocumentUdo
 * overloads all funnel into Add, which skips codes already present, validates lengths and table
 * type, fills a UserObjectsMD with flags, find columns, a log table and child tables, and on
 * success updates the cache, sets the caller's metadataChanges flag and raises UdoAdded. The cache
 * is loaded lazily from the OUDO table on first lookup, kept in step by Add and Remove, and
 * dropped by ClearCache so the next lookup re-reads it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using SAPbobsCOM;
using SBO.Businesslogic;

namespace SBO.DI.Metadata
{
    public abstract class UserDefinedObjects
    {
        internal delegate void UdoAddedDelegate(UdoAddedEventArgs e);

        /// <summary>
        /// Keys are codes upper-cased with the invariant culture, so lookups ignore case; null
        /// means not yet loaded or cleared.
        /// </summary>
        private static Dictionary<string,BoUDOObjType> _cachedUdos;

        /// <summary>
        /// Raised after each successful Add; being static, handlers stay attached for the life of
        /// the process until removed.
        /// </summary>
        internal static event UdoAddedDelegate UdoAdded;

        public static bool ExistUserObject(string uid)
        {
            // The first call loads the whole cache from the database; a stored code "MyObj" is
            // then found by "myobj" or "MYOBJ".
            return GetAllUdos().ContainsKey(uid.ToUpperInvariant());
        }

        private static void CheckInput(BoUDOObjType type, string uid, string title, string table)
        {
            // Limits are a code of up to 20 characters, a title up to 100 and a table name up to
            // 19, so a 20-character table name is rejected.
            if (uid.Length > 20)
                throw new Exception("Error during creation of user object: uid too long");

            if (title.Length > 100)
                throw new Exception("Error during creation of user object: Name too long");

            if (table.Length > 19)
                throw new Exception("Error during creation of user object: tablename too long");

            // Only document and master-data types pass, and each also requires the table to be of
            // the matching kind according to UserDefinedTables.
            switch (type)
            {
                case BoUDOObjType.boud_Document:
                    if (!UserDefinedTables.IsTableDocumentType(table))
                        throw new Exception("Error during creation of user object: table is not of type Document");
                    break;

                case BoUDOObjType.boud_MasterData:
                    if (!UserDefinedTables.IsTableMasterDataType(table))
                        throw new Exception("Error during creation of user object: table is not of type MasterData");
                    break;

                default:
                    throw new Exception("Error during creation of user object: Unknow objectType");
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        private static UserObjectsMD CreateTemplateUserObject()
        {
            return (UserObjectsMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserObjectsMD);
        }

        public static void AddMasterDataUdo(string uid, string title, string table, bool canCancel, bool canDelete, bool canYearTransfer, UserDefinedObjectsSearchFields searchFields, ref bool metadataChanges)
        {
            // Master-data objects are created with canClose and manage series off; these overloads
            // differ only in whether a log table and child tables are passed.
            Add(BoUDOObjType.boud_MasterData, uid, title, table, canCancel, false, canDelete, canYearTransfer, false, searchFields, null, null, ref metadataChanges);
        }

        public static void AddMasterDataUdo(string uid, string title, string table, bool canCancel, bool canDelete, bool canYearTransfer, UserDefinedObjectsSearchFields searchFields, string logTable, ref bool metadataChanges)
        {
            Add(BoUDOObjType.boud_MasterData, uid, title, table, canCancel, false, canDelete, canYearTransfer, false, searchFields, logTable, null, ref metadataChanges);
        }

        public static void AddMasterDataUdo(string uid, string title, string table, bool canCancel, bool canDelete, bool canYearTransfer, UserDefinedObjectsSearchFields searchFields, UserDefinedObjectsLines udoLines, ref bool metadataChanges)
        {
            Add(BoUDOObjType.boud_MasterData, uid, title, table, canCancel, false, canDelete, canYearTransfer, false, searchFields, null, udoLines, ref metadataChanges);
        }

        public static void AddMasterDataUdo(string uid, string title, string table, bool canCancel, bool canDelete, bool canYearTransfer, UserDefinedObjectsSearchFields searchFields, string logTable, UserDefinedObjectsLines udoLines, ref bool metadataChanges)
        {
            Add(BoUDOObjType.boud_MasterData, uid, title, table, canCancel, false, canDelete, canYearTransfer, false, searchFields, logTable, udoLines, ref metadataChanges);
        }

        public static void AddDocumentUdo(string uid, string title, string table, bool canCancel, bool canClose, bool canDelete, bool canYearTransfer, bool canMangeSeries, UserDefinedObjectsSearchFields searchFields, ref bool metadataChanges)
        {
            // Document overloads pass every flag through; a null logTable or udoLines means no
            // logging or no child tables.
            Add(BoUDOObjType.boud_Document, uid, title, table, canCancel, canClose, canDelete, canYearTransfer, canMangeSeries, searchFields, null, null, ref metadataChanges);
        }

        public static void AddDocumentUdo(string uid, string title, string table, bool canCancel, bool canClose, bool canDelete, bool canYearTransfer, bool canMangeSeries, UserDefinedObjectsSearchFields searchFields, string logTable, ref bool metadataChanges)
        {
            Add(BoUDOObjType.boud_Document, uid, title, table, canCancel, canClose, canDelete, canYearTransfer, canMangeSeries, searchFields, logTable, null, ref metadataChanges);
        }

        public static void AddDocumentUdo(string uid, string title, string table, bool canCancel, bool canClose, bool canDelete, bool canYearTransfer, bool canMangeSeries, UserDefinedObjectsSearchFields searchFields, UserDefinedObjectsLines udoLines, ref bool metadataChanges)
        {
            Add(BoUDOObjType.boud_Document, uid, title, table, canCancel, canClose, canDelete, canYearTransfer, canMangeSeries, searchFields, null, udoLines, ref metadataChanges);
        }

        public static void AddDocumentUdo(string uid, string title, string table, bool canCancel, bool canClose, bool canDelete, bool canYearTransfer, bool canMangeSeries, UserDefinedObjectsSearchFields searchFields, string logTable, UserDefinedObjectsLines udoLines, ref bool metadataChanges)
        {
            Add(BoUDOObjType.boud_Document, uid, title, table, canCancel, canClose, canDelete, canYearTransfer, canMangeSeries, searchFields, logTable, udoLines, ref metadataChanges);
        }
        
        private static void Add(BoUDOObjType type, string uid, string title, string table, bool canCancel, bool canClose, bool canDelete, bool canYearTransfer, bool canManageSeries, UserDefinedObjectsSearchFields searchFields, string logTable, UserDefinedObjectsLines udoLines, ref bool metadataChanges)
        {
            // An existing code returns at once, before validation, so a repeated call with
            // different settings leaves the stored object as it is and metadataChanges untouched.
            // This call also loads the cache, which the success branch below relies on.
            if(ExistUserObject(uid))
                return;

            CheckInput(type, uid, title, table);

            UserObjectsMD userObject = CreateTemplateUserObject();

            try
            {
                userObject.Code = uid;
                // Only the Name is sanitized; Code keeps uid as given and the event still carries
                // the original title.
                userObject.Name = RemoveInvalidCharsFromTitleDueToSdkLimitation(title);
                userObject.ObjectType = type;
                userObject.TableName = table;

                userObject.CanCancel = canCancel ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
                userObject.CanClose = canClose ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
                userObject.CanDelete = canDelete ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
                userObject.CanYearTransfer = canYearTransfer ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
                userObject.ManageSeries = canManageSeries ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

                if (searchFields != null)
                {
                    userObject.CanFind = BoYesNoEnum.tYES;
                    
                    // Each pass fills the current find-column entry and calls Add to commit it
                    // before the next alias; searchFields maps column alias to description. A
                    // non-null but empty searchFields still turns CanFind on.
                    UserObjectMD_FindColumns searchFieldsMetadata = userObject.FindColumns;

                    foreach (string alias in searchFields.Keys)
                    {
                        searchFieldsMetadata.ColumnAlias = alias;
                        searchFieldsMetadata.ColumnDescription = searchFields[alias];
                        searchFieldsMetadata.Add();
                    }
                }

                // A null or empty logTable leaves logging off.
                if (!string.IsNullOrEmpty(logTable))
                {
                    userObject.CanLog = BoYesNoEnum.tYES;
                    userObject.LogTableName = logTable;
                }

                if (udoLines != null)
                {
                    // udoLines maps each child table name to its log table name, added with the
                    // same fill-then-Add pattern.
                    foreach (string childTable in udoLines.Keys)
                    {
                        userObject.ChildTables.TableName = childTable;
                        userObject.ChildTables.LogTableName = udoLines[childTable];
                        userObject.ChildTables.Add();
                    }
                }

                // Zero means success; on any other code the last DI error description goes into
                // the thrown message, and neither cache, flag nor event is touched.
                if (userObject.Add() == 0)
                {
                    // Guarded because Dictionary.Add throws on a duplicate key.
                    if(!_cachedUdos.ContainsKey(uid.ToUpperInvariant()))
                        _cachedUdos.Add(uid.ToUpperInvariant(), type);

                    // Only ever set to true, never reset, so one flag can collect changes across
                    // many Add and Remove calls.
                    metadataChanges = true;

                    if (UdoAdded != null)
                        UdoAdded(new UdoAddedEventArgs(uid, title));
                }
                else
                {
                    throw new Exception(string.Format("Error creating UDO: {0} - {1} ({2})", uid, title, new GetLastError().Description));
                }
            }
            finally
            {
                userObject = null;
                GC.Collect();
            }
        }

        private static string RemoveInvalidCharsFromTitleDueToSdkLimitation(string title)
        {
            // Example: "My Obj: v1.0" becomes "My_Obj__v1_0", each listed character turned into an
            // underscore with the length unchanged.
            title = title.Replace(' ', '_');
            title = title.Replace(':', '_');
            title = title.Replace('-', '_');
            title = title.Replace('<', '_');
            title = title.Replace('>', '_');
            title = title.Replace('&', '_');
            title = title.Replace('/', '_');
            title = title.Replace('\\', '_');
            title = title.Replace(':', '_');
            title = title.Replace(';', '_');
            title = title.Replace('.', '_');
            title = title.Replace(',', '_');
            title = title.Replace('*', '_');
            title = title.Replace('\'', '_');
            title = title.Replace('"', '_');
            title = title.Replace('@', '_');
            title = title.Replace('#', '_');
            title = title.Replace('!', '_');
            title = title.Replace('+', '_');
            title = title.Replace('?', '_');
            title = title.Replace('|', '_');

            return title;
        }

        internal static Dictionary<string, BoUDOObjType> GetAllUdos()
        {
            // Loads once; later calls return the same dictionary until ClearCache sets it to null.
            return _cachedUdos ?? (_cachedUdos = GetAllUdosFromDatabase());
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static Dictionary<string, BoUDOObjType> GetAllUdosFromDatabase()
        {
            var userObjects = new Dictionary<string, BoUDOObjType>();

            var sqlSb = new StringBuilder();
            sqlSb.AppendFormat("SELECT ");
            sqlSb.AppendFormat("T0.[Code], ");
            sqlSb.AppendFormat("T0.[TYPE] ");
            // Reads every row of OUDO with its code and numeric type.
            sqlSb.AppendFormat("FROM [{0}] T0", "OUDO");
            
            var rs = new B1Recordset(sqlSb.ToString());
            while (!rs.EoF)
            {
                // Codes are upper-cased before Add, so two codes differing only in case would make
                // Add throw; TYPE is cast straight to BoUDOObjType.
                userObjects.Add(rs.GetValueAsString("Code").ToUpperInvariant(), (BoUDOObjType)rs.GetValueAsInteger("TYPE"));
                rs.MoveNext();
            }

            rs = null;
            GC.Collect();

            return userObjects;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public static void Remove(string uid, ref bool metadataChanges)
        {
            try
            {
                var userObject = (UserObjectsMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserObjectsMD);
                // An unknown uid does nothing: no error, no cache change, and metadataChanges
                // stays as it was. The lookup uses uid exactly as given.
                if (userObject.GetByKey(uid))
                {
                    // A nonzero result throws UdoException with the uid and the last error,
                    // leaving cache and flag untouched.
                    if (userObject.Remove() != 0)
                        throw new UdoException("Error removing udo", uid, GetLastError.ErrorNumberAndDescription);

                    // When the cache is not loaded there is nothing to update, since the next load
                    // reads the database anyway.
                    if (_cachedUdos != null)
                        _cachedUdos.Remove(uid.ToUpperInvariant());

                    metadataChanges = true;
                }
            }
            finally
            {
                GC.Collect();
            }
        }

        public static void ClearCache()
        {
            // Forces the next ExistUserObject or GetAllUdos call to query the database again, for
            // instance after UDOs were changed elsewhere.
            _cachedUdos = null;
        }
    }
}
