/*
 * Wraps a DI UserTable taken from the company connection, giving typed field access, numeric
 * auto-code generation through SQL, and reflection-based copying between IB1Object instances and
 * table rows. Field lookups are cached per instance, keyed by upper-cased name and by index, both
 * served from a Fields collection that is read once. The static helpers resolve the table name
 * from the object's class attribute and open a fresh wrapper. They then copy the object's
 * properties into it through SetUserTableValues and call Add, Update or Remove. GenerateObject and
 * ObjectGenerator<T>.GetValues run the same property map in reverse, from the row into a new
 * object. Properties mapped as "CODE" or "NAME" go to the table's Code and Name rather than to
 * user fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using SAPbobsCOM;
using System.Runtime.InteropServices;

namespace SBO.DI
{
    /// <summary>
    /// Access to the UserTable-object.
    /// Should only be used if you need access to the UserTable object explicite (eg if you don't want to use a domain-object)
    /// </summary>
    public class B1UserTable
    {
        private UserTable innerUserTable;
        /// <summary>
        /// Stays null until InnerUserFields is first read, then holds the Fields collection for the
        /// lifetime of the wrapper.
        /// </summary>
        private Fields _innerFields = null;
        /// <summary>
        /// Keys are upper-cased, so "U_Qty" and "u_qty" share one entry. The Field itself is
        /// fetched with whatever casing the first caller used.
        /// </summary>
        private Dictionary<string, Field> _cachedFieldsByFieldName;
        /// <summary>
        /// This cache is independent of the name cache, so a field reached both by name and by
        /// index gets an entry in each.
        /// </summary>
        private Dictionary<int, Field> _cachedFieldsByIndex;

        /// <summary>
        /// A COMException from Item propagates unchanged here. GetUserTable is the entry point that
        /// rewraps it with a hint about the '@' prefix.
        /// </summary>
        public B1UserTable(string tableName)
        {

            innerUserTable = Connection.SboCompany.UserTables.Item(tableName);
            // Code and Name are cleared straight after the table is fetched, so a new wrapper
            // starts with an empty key.
            innerUserTable.Code = string.Empty;
            innerUserTable.Name = string.Empty;
        }

        ~B1UserTable()
        {
            _innerFields = null;
            innerUserTable = null;
            GC.Collect();
        }


        /// <summary>
        /// Runs under a lock on this instance. It creates the dictionary on first use and asks the
        /// DI Fields collection only once per upper-cased name. For example, a call with "U_Qty"
        /// followed by one with "U_QTY" returns the same cached Field.
        /// </summary>
        Field GetCachedFieldByFieldName(string fieldName)
        {
            lock (this)
            {
                if (_cachedFieldsByFieldName == null)
                    _cachedFieldsByFieldName = new Dictionary<string, Field>();

                var fieldNameUpper = fieldName.ToUpperInvariant();
                if (!_cachedFieldsByFieldName.ContainsKey(fieldNameUpper))
                {
                    var field = InnerUserFields.Item(fieldName);
                    _cachedFieldsByFieldName.Add(fieldNameUpper, field);
                }

                return _cachedFieldsByFieldName[fieldNameUpper];
            }
        }

        /// <summary>
        /// Same scheme as the name cache, keyed by the raw index. An out-of-range index fails in
        /// Fields.Item and nothing is cached for it.
        /// </summary>
        Field GetCachedFieldByIndex(int index)
        {
            lock (this)
            {
                if (_cachedFieldsByIndex == null)
                    _cachedFieldsByIndex = new Dictionary<int, Field>();

                if (!_cachedFieldsByIndex.ContainsKey(index))
                {
                    var field = InnerUserFields.Item(index);
                    _cachedFieldsByIndex.Add(index, field);
                }

                return _cachedFieldsByIndex[index];
            }
        }

        private Fields InnerUserFields
        {
            // The null-coalescing assignment reads UserFields.Fields only on the first access and
            // reuses it afterwards.
            get { return _innerFields ?? (_innerFields = innerUserTable.UserFields.Fields); }
        }


        public static int UserTableCount
        {
            get { return Connection.SboCompany.UserTables.Count; }
        }


        public static B1UserTable GetUserTable(string tableName)
        {           
            try
            {
                return new B1UserTable(tableName);
            }
            catch (COMException ex)
            {
                // The original COMException is reduced to its message and is not kept as an inner
                // exception.
                throw new Exception(string.Format("Error getting usertable: {0} (Usertables must be referenced without the @): {1}",tableName,ex.Message));
            }
        }


        public UserTable InnerUserTable
        {
            get { return innerUserTable; }
        }

        public void SaveXml(ref string fileName)
        {
            innerUserTable.SaveXML(ref fileName);
        }

        /// <summary>
        /// The DI Add, Update and Remove calls return 0 on success, and these wrappers map that to
        /// true. The static helpers read the failure details from GetLastError.
        /// </summary>
        public bool Remove()
        {
            return innerUserTable.Remove() == 0;
        }

        public string Code
        {
            get { return innerUserTable.Code; }
            set
            {
                try
                {
                    innerUserTable.Code = value;
                }
                catch (COMException ex)
                {
                    // Rewraps the COM failure with the table name and the rejected value, keeping
                    // the original as the inner exception.
                    throw new COMException(string.Format("Error setting code in usertable: '{0}' with value: '{1}' Remember that a name can max. be 8 chars", innerUserTable.TableName, value), ex);
                }
            }
        }

        public string TableName
        {
            get { return innerUserTable.TableName; }
        }

        /// <summary>
        /// On success the wrapped object holds that row, so later Code, Name and field reads and
        /// Update or Remove work on it.
        /// </summary>
        public bool GetByKey(string code)
        {
            return innerUserTable.GetByKey(code);
        }

        public string Name
        {
            get { return innerUserTable.Name; }
            set
            {
                try
                {
                    innerUserTable.Name = value;
                }
                catch (COMException ex)
                {
                    throw new COMException("Error setting name in usertable: '" + innerUserTable.TableName + "' with value: '" + value + "' Remember that a name can max. be 30 chars", ex);
                }
            }
        }

        public string TableDescription
        {
            get { return innerUserTable.TableDescription; }
        }

        public string GetAsXml()
        {
            return innerUserTable.GetAsXML();
        }

        public bool Update()
        {
            return innerUserTable.Update() == 0;
        }

        public bool Add()
        {
            return (innerUserTable.Add() == 0);
        }

        /// <summary>
        /// The code is computed before being assigned, and with alsoIncludeAutoName it is copied
        /// into Name as well. The same flag also makes the code query consider numeric Names. For
        /// example, if the largest numeric Code is 41 and no larger numeric Name exists, newCode is
        /// "00000042".
        /// </summary>
        public bool AddWithAutoCode(bool alsoIncludeAutoName, out string newCode)
        {
            newCode = GetNextAutoCodeWithLeadingZeroes(alsoIncludeAutoName);

            innerUserTable.Code = newCode;
            if (alsoIncludeAutoName)
            {
                innerUserTable.Name = innerUserTable.Code;
            }

            var result = innerUserTable.Add();
            return (result == 0);
        }

        /// <summary>
        /// Identical to the overload above, except that the generated code is only readable
        /// afterwards through Code.
        /// </summary>
        public bool AddWithAutoCode(bool alsoIncludeAutoName)
        {
            var newCode = GetNextAutoCodeWithLeadingZeroes(alsoIncludeAutoName);

            innerUserTable.Code = newCode;
            if (alsoIncludeAutoName)
            {
                innerUserTable.Name = innerUserTable.Code;
            }

            var result = innerUserTable.Add();
            return (result == 0);
        }

        public void SaveToFile(string fileName)
        {
            innerUserTable.SaveToFile(fileName);
        }

        public B1UserTableField this[string fieldName]
        {
            get
            {
                try
                {
                    return new B1UserTableField(GetCachedFieldByFieldName(fieldName));
                }
                catch (Exception ex)
                {
                    throw new COMException(string.Format("Error getting field '{0}' for B1UserTable: {1}", fieldName, ex.Message), ex);
                }
            }
        }

        public B1UserTableField this[int index]
        {
            get
            {
                try
                {
                    return new B1UserTableField(GetCachedFieldByIndex(index));
                }
                catch (Exception ex)
                {
                    throw new COMException(string.Format("Error getting index {0} for B1UserTable: {1}", index, ex.Message), ex);
                }
            }
        }

        public int UserFieldCount
        {
            get
            {
                return InnerUserFields.Count;
            }
        }





        /// <summary>
        /// Takes the largest Code that SQL Server's ISNUMERIC accepts, casts it to INT and adds
        /// one. The table name gets the '@' prefix and any ']' is doubled so that it stays inside
        /// the brackets. The lock serializes calls on this instance only, and the number is only
        /// read, not reserved, until Add is called.
        /// </summary>
        public int GetNextAutoCode()
        {
            //LOCK
            lock (this)
            {
                // Example: with Codes "00000007", "00000012" and "ABC", the ISNUMERIC filter drops
                // "ABC", the maximum is 12, and the result is 13.
                var result = B1Recordset.GetIntegerValueFromSQL(string.Format("SELECT MAX(CAST(code AS INT))+1 as nextcode FROM [@{0}] WHERE ISNUMERIC(Code)=1", innerUserTable.TableName.Replace("]", "]]")));
                return result;
            }
        }

        public int GetNextAutoCode(bool takeNameValueIntoAccount)
        {
            if (takeNameValueIntoAccount)
            {
                //LOCK
                lock (this)
                {
                    var sb = new StringBuilder();
                    // Each fragment starts with a space, so the concatenated batch keeps its
                    // keywords apart and runs as one statement string.
                    sb.AppendFormat(" DECLARE @NewCode INT");
                    sb.AppendFormat(
                        " SET @NewCode = (SELECT MAX(CAST(Code AS INT))+1 as nextcode FROM [@{0}] WHERE ISNUMERIC(Code)=1)",
                        innerUserTable.TableName.Replace("]", "]]"));
                    sb.AppendFormat(" DECLARE @NewName INT");
                    sb.AppendFormat(
                        " SET @NewName = (SELECT MAX(CAST(Name AS INT))+1 as nextcode FROM [@{0}] WHERE ISNUMERIC(Name)=1)",
                        innerUserTable.TableName.Replace("]", "]]"));
                    // If @NewName is NULL because there are no numeric names, @NewCode is
                    // returned; if only @NewCode is NULL, @NewName is returned.
                    sb.AppendFormat(" IF(@NewName IS NULL OR @NewCode > @NewName)");
                    sb.AppendFormat(" BEGIN");
                    sb.AppendFormat(" \tSELECT @NewCode");
                    sb.AppendFormat(" END");
                    sb.AppendFormat(" ELSE");
                    sb.AppendFormat(" BEGIN");
                    sb.AppendFormat("  SELECT @NewName");
                    sb.AppendFormat(" END");

                    var result = B1Recordset.GetIntegerValueFromSQL(sb.ToString());
                    return result;
                }
            }

            // The false path leaves this method's lock, but GetNextAutoCode takes the same lock
            // itself.
            return GetNextAutoCode();
        }

        public string GetNextAutoCodeWithLeadingZeroes()
        {
            var nextAutoCode = GetNextAutoCode();
            var finalAutoCode = AddZeroesToNextCode(nextAutoCode);
            return finalAutoCode;
        }

        public string GetNextAutoCodeWithLeadingZeroes(bool takeNameIntoAccount)
        {
            var nextAutoCode = GetNextAutoCode(takeNameIntoAccount);
            var finalAutoCode = AddZeroesToNextCode(nextAutoCode);
            return finalAutoCode;
        }

        public string AddZeroesToNextCode(int nextAutoCode)
        {
            // Pads to at least 8 digits, so 42 becomes "00000042". Values with more than 8 digits,
            // such as 123456789, come back unpadded and longer.
            return nextAutoCode.ToString().PadLeft(8, '0');
        }

        /// <summary>
        /// Clears only the in-memory wrapper: Code, Name and every user field are set to the empty
        /// string, and nothing is written to the database.
        /// </summary>
        public void Reset()
        {
            innerUserTable.Code = string.Empty;
            innerUserTable.Name = string.Empty;

            for (int i = 0; i < InnerUserFields.Count; i++)
            {
                InnerUserFields.Item(i).Value = string.Empty;
            }
        }


        //STATIC METHODS BELOW

        public static void AddRecord(IB1Object @object)
        {
            // With both auto options off, the object must supply a non-empty Code and Name or
            // AddRecord throws.
            AddRecord(@object, false, false);
        }

        /// <summary>
        /// Values are copied first, and the checks then require Code to be non-empty or autoCode
        /// set, and Name to be non-empty or autoName set. The return value is ut.Code, which after
        /// an auto-code add is the generated padded code. For example, with autoCode true, autoName
        /// false and Name "X", AddWithAutoCode(false) uses the Code-only query and Name stays "X".
        /// </summary>
        public static string AddRecord(IB1Object @object, bool autoCode, bool autoName)
        {
            var tableName = GetTableName(@object.GetType());
            var ut = new B1UserTable(tableName);

            // This copy must happen before the Code and Name checks below, because those checks
            // read the values it writes into the wrapper.
            SetUserTableValues(@object, ut);

            if (!string.IsNullOrEmpty(ut.Code) || autoCode)
            {
                if (!string.IsNullOrEmpty(ut.Name) || autoName)
                {

                    if (autoCode)
                    {
                        if (!ut.AddWithAutoCode(autoName))
                            throw new Exception("Could not add record: " + GetLastError.ErrorNumberAndDescription);
                    }
                    else
                    {
                        if (!ut.Add())
                            throw new Exception("Could not add record: " + GetLastError.ErrorNumberAndDescription);
                    }
                }
                else
                {
                    throw new Exception("Could not add record: Code or name was not defined");
                }
            }
            else
            {
                throw new Exception("Could not add record: Code or name was not defined");
            }

            GC.Collect();

            return ut.Code;
        }



        /// <summary>
        /// An empty or null code skips the lookup and update entirely without throwing. A code that
        /// is not found throws.
        /// </summary>
        public static void UpdateRecord(IB1Object @object)
        {
            var type = @object.GetType();
            var tableName = GetTableName(type);
            var ut = new B1UserTable(tableName);

            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(type, B1PropertyIdentifierType.Field);

            var code = GetCode(@object, propertyMap);

            if (!string.IsNullOrEmpty(code))
            {
                // The row is loaded before the object's values are copied in, so those values
                // overwrite the loaded ones. The reverse order would let GetByKey reload the row
                // over them.
                if (ut.GetByKey(code))
                {
                    SetUserTableValues(@object, ut);
                    if (!string.IsNullOrEmpty(ut.Name))
                    {
                        if (!ut.Update())
                            throw new Exception("Could not add record: " + GetLastError.ErrorNumberAndDescription);
                    }
                    else
                    {
                        throw new Exception("Could not add record: Name was not defined");
                    }
                }
                else
                {
                    throw new Exception("Could not update record as it was not found");
                }
            }

            GC.Collect();
        }

        /// <summary>
        /// An empty code throws, but a code that is not found in the table returns quietly without
        /// removing anything.
        /// </summary>
        public static void RemoveRecord(IB1Object @object)
        {
            var type = @object.GetType();
            var tableName = GetTableName(type);
            var ut = new B1UserTable(tableName);

            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(type, B1PropertyIdentifierType.Field);

            var code = GetCode(@object, propertyMap);

            if (!string.IsNullOrEmpty(code))
            {
                if (ut.GetByKey(code))
                {
                    if (!ut.Remove())
                        throw new Exception("Could not remove record: " + GetLastError.ErrorNumberAndDescription);
                }
            }
            else
            {
                throw new Exception("Could not remove record: Code was not defined");
            }

            GC.Collect();
        }

        /// <summary>
        /// The wrapper here only probes for the key. AddRecord opens its own wrapper and still
        /// requires the object to carry both Code and Name.
        /// </summary>
        public static void AddRecordIfItDoesNotExist(IB1Object @object)
        {
            var type = @object.GetType();
            var tableName = GetTableName(type);

            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(type, B1PropertyIdentifierType.Field);
            var code = GetCode(@object, propertyMap);

            var ut = new B1UserTable(tableName);
            if (!ut.GetByKey(code))
            {
                AddRecord(@object);
            }

            GC.Collect();
        }

        /// <summary>
        /// There are three paths. An empty code adds with an auto code, and also with an auto name
        /// only when the object's Name is empty. A code that is not in the table is added as given.
        /// A code that exists is updated. For example, Code "" and Name "" call AddRecord(obj,
        /// true, true), so the code and the name both become the next padded number.
        /// </summary>
        public static void AddOrUpdateRecord(IB1Object @object)
        {
            var type = @object.GetType();
            var tableName = GetTableName(type);

            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(type, B1PropertyIdentifierType.Field);
            var code = GetCode(@object, propertyMap);

            var ut = new B1UserTable(tableName);
            if (string.IsNullOrEmpty(code))
            {
                var name = GetName(@object, propertyMap);
                AddRecord(@object, true, string.IsNullOrEmpty(name));
            }
            else if (!ut.GetByKey(code))
            {
                AddRecord(@object);
            }
            else
            {
                UpdateRecord(@object);
            }

            GC.Collect();
        }

        static string GetTableName(Type type)
        {
            // The table name comes from the Uid of the class's table attribute.
            var tableName = ObjectGeneratorHelper.GetInformationFromClassAttribute(type, B1ClassIdentifierType.Table).Uid;

            // UserTables.Item expects the name without '@', so a leading '@' is stripped: "@XYZ"
            // becomes "XYZ".
            if (tableName.StartsWith("@")) tableName = tableName.Substring(1);
            return tableName;
        }

        static string GetCode(IB1Object @object, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap)
        {
            string code = null;

            // The first property whose Uid equals "CODE" in any casing is used. If there is none,
            // the result stays null, which the callers treat like an empty code.
            var codePropertyMap = propertyMap.FirstOrDefault(x => x.PropertyIdentifier.Uid.ToUpperInvariant() == "CODE");
            if (codePropertyMap != null)
                code = GetPropertyValueAsString(codePropertyMap.PropertyInfo, @object);
            return code;
        }

        static string GetName(IB1Object @object, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap)
        {
            string name = null;

            var namePropertyMap = propertyMap.FirstOrDefault(x => x.PropertyIdentifier.Uid.ToUpperInvariant() == "NAME");
            if (namePropertyMap != null)
                name = GetPropertyValueAsString(namePropertyMap.PropertyInfo, @object);

            return name;
        }



        /// <summary>
        /// Each mapped property is written once. Uids equal to "CODE" or "NAME" go to the table's
        /// Code and Name. Every other property is looked up through the cached indexer by its Uid
        /// and written with the setter that matches its ValueType. A value type not handled here
        /// raises ArgumentOutOfRangeException.
        /// </summary>
        static void SetUserTableValues(IB1Object @object, B1UserTable ut)
        {
            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(@object.GetType(), B1PropertyIdentifierType.Field);

            foreach (var item in propertyMap)
            {
                switch (item.PropertyIdentifier.Uid.ToUpperInvariant())
                {
                    case "CODE":
                        ut.Code = GetPropertyValueAsString(item.PropertyInfo, @object);
                        continue;
                    case "NAME":
                        ut.Name = GetPropertyValueAsString(item.PropertyInfo, @object);
                        continue;
                }

                var userTableField = ut[item.PropertyIdentifier.Uid];

                switch (item.ValueType)
                {
                    case B1ValueType.String:
                        // A null string is written as empty. On failure, the message reports the
                        // field's Size next to the length actually used.
                        var valueAsString = (string)item.PropertyInfo.GetValue(@object, null) ?? string.Empty;
                        try
                        {
                            userTableField.ValueAsString = valueAsString;
                        }
                        catch (COMException ex)
                        {
                            throw new COMException(string.Format("Error setting field '{0}' with string-value '{1}' [Max Lenght: {2} - Used Lenght: {3}] ({4})", new object[] { item.PropertyIdentifier.Uid, valueAsString, userTableField.Size, valueAsString.Length, ex.Message }));
                        }
                        break;
                    case B1ValueType.Integer:
                        // This and the later value-type casts are unboxing conversions, so the
                        // property's declared type must match exactly. For example, a long
                        // property mapped as Integer throws InvalidCastException.
                        var valueAsInteger = (int)item.PropertyInfo.GetValue(@object, null);
                        try
                        {
                            userTableField.ValueAsInteger = valueAsInteger;
                        }
                        catch (COMException ex)
                        {
                            throw new COMException(string.Format("Error setting field '{0}' with integer-value '{1}' ({2})", item.PropertyIdentifier.Uid, valueAsInteger, ex.Message));
                        }
                        break;
                    case B1ValueType.Enum:
                        // The enum is unboxed to int and stored as decimal text, so a member with
                        // value 3 is written as "3". GetValues reads it back with ValueAsInteger.
                        var valueAsEnum = ((int)item.PropertyInfo.GetValue(@object, null)).ToString();
                        try
                        {
                            userTableField.Value = valueAsEnum;
                        }
                        catch (COMException ex)
                        {
                            throw new COMException(string.Format("Error setting field '{0}' with enum-value '{1}' ({2})", item.PropertyIdentifier.Uid, valueAsEnum, ex.Message));
                        }
                        break;
                    case B1ValueType.Double:
                        var valueAsDouble = (double)item.PropertyInfo.GetValue(@object, null);
                        try
                        {
                            userTableField.ValueAsDouble = valueAsDouble;
                        }
                        catch (COMException ex)
                        {
                            throw new COMException(string.Format("Error setting field '{0}' with double-value '{1}' ({2})", item.PropertyIdentifier.Uid, valueAsDouble, ex.Message));
                        }
                        break;
                    case B1ValueType.DateTime:
                        var valueAsDateTime = (DateTime)item.PropertyInfo.GetValue(@object, null);
                        try
                        {
                            userTableField.ValueAsDateTimeEx = valueAsDateTime;
                        }
                        catch (COMException ex)
                        {
                            throw new COMException(string.Format("Error setting field '{0}' with DateTime-value '{1}' ({2})", item.PropertyIdentifier.Uid, valueAsDateTime, ex.Message));
                        }
                        break;
                    case B1ValueType.B1Time:
                        var valueAsB1Time = (Businesslogic.B1Time)item.PropertyInfo.GetValue(@object, null);
                        try
                        {
                            userTableField.ValueAsB1Time = valueAsB1Time;
                        }
                        catch (COMException ex)
                        {
                            throw new COMException(string.Format("Error setting field '{0}' with B1Time-value '{1}' ({2})", item.PropertyIdentifier.Uid, valueAsB1Time, ex.Message));
                        }
                        break;
                    case B1ValueType.Boolean:
                        var valueAsBool = (bool)item.PropertyInfo.GetValue(@object, null);
                        try
                        {
                            userTableField.ValueAsBool = valueAsBool;
                        }
                        catch (COMException ex)
                        {
                            throw new COMException(string.Format("Error setting field '{0}' with bool-value '{1}' ({2})", item.PropertyIdentifier.Uid, valueAsBool, ex.Message));
                        }
                        break;
                    case B1ValueType.Object:
                        var valueAsObject = item.PropertyInfo.GetValue(@object, null);
                        try
                        {
                            userTableField.Value = valueAsObject;
                        }
                        catch (COMException ex)
                        {
                            throw new COMException(string.Format("Error setting field '{0}' with object-value '{1}' ({2})", item.PropertyIdentifier.Uid, valueAsObject, ex.Message));
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        static string GetPropertyValueAsString(PropertyInfo property, IB1Object @object)
        {
            // The property must be of type string. Any other declared type throws
            // InvalidCastException from this cast.
            return (string)property.GetValue(@object, null);
        }

        /// <summary>
        /// Uses reflection in order to get values
        /// </summary>
        /// <example>
        /// <![CDATA[return ut.GenerateObject<SekvensObject>();]]>
        /// </example>
        public T GenerateObject<T>() where T : new()
        {
            // Reads whatever row this wrapper currently holds, so a caller normally positions it
            // first, for example with GetByKey. A fresh wrapper has an empty Code and Name.
            var @object = new T();

            // T is constructed before the interface check, so its constructor runs even when T is
            // rejected.
            if (!(@object is IB1Object))
                throw new Exception("T does not have the correct interface implementation");

            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(@object.GetType(), B1PropertyIdentifierType.Field);
            ObjectGenerator<T>.GetValues(this, @object, propertyMap);

            GC.Collect();
            return @object;
        }

        public void FillFromObject(IB1Object @object)
        {
            // Only fills this wrapper. Saving still needs a following Add or Update call.
            SetUserTableValues(@object, this);
        }

        public static class ObjectGenerator<T> where T : new()
        {
            /// <summary>
            /// If the code is not found and actionIfNotFound is given, the action receives the
            /// wrapper, for example to add the row, and GetByKey is tried exactly once more. A
            /// second miss throws, and so does a first miss when no action is given.
            /// </summary>
            public static T GetRecord(string code, Action<B1UserTable> actionIfNotFound = null)
            {
                var @object = new T();

                if (!(@object is IB1Object))
                    throw new Exception("T does not have the correct interface implementation");

                var tableName = GetTableName(@object.GetType());

                var ut = new B1UserTable(tableName);
                var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(@object.GetType(), B1PropertyIdentifierType.Field);

                if (!ut.GetByKey(code))
                {
                    if (actionIfNotFound != null)
                    {
                        actionIfNotFound(ut);
                        if (!ut.GetByKey(code))
                            throw new Exception(string.Format("Record with code {0} was not found", code));
                    }
                    else
                    {
                        throw new Exception(string.Format("Record with code {0} was not found", code));
                    }
                }

                GetValues(ut, @object, propertyMap);

                GC.Collect();
                return @object;
            }

            internal static void GetValues(B1UserTable ut, T @object, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap)
            {
                // Mirrors SetUserTableValues: "CODE" and "NAME" come from the table's Code and
                // Name, and every other property is read from its field through the typed getter
                // that matches its ValueType.
                foreach (var item in propertyMap)
                {
                    switch (item.PropertyIdentifier.Uid.ToUpperInvariant())
                    {
                        case "CODE":
                            item.PropertyInfo.SetValue(@object, ut.Code, null);
                            continue;
                        case "NAME":
                            item.PropertyInfo.SetValue(@object, ut.Name, null);
                            continue;
                    }

                    var userTableField = ut[item.PropertyIdentifier.Uid];

                    switch (item.ValueType)
                    {
                        case B1ValueType.String:
                            item.PropertyInfo.SetValue(@object, userTableField.ValueAsString, null);
                            break;
                        case B1ValueType.Integer:
                            item.PropertyInfo.SetValue(@object, userTableField.ValueAsInteger, null);
                            break;
                        case B1ValueType.Enum:
                            item.PropertyInfo.SetValue(@object, userTableField.ValueAsInteger, null);
                            break;
                        case B1ValueType.Double:
                            item.PropertyInfo.SetValue(@object, userTableField.ValueAsDouble, null);
                            break;
                        case B1ValueType.DateTime:
                            item.PropertyInfo.SetValue(@object, userTableField.ValueAsDateTimeEx, null);
                            break;
                        case B1ValueType.B1Time:
                            item.PropertyInfo.SetValue(@object, userTableField.ValueAsB1Time, null);
                            break;
                        case B1ValueType.Boolean:
                            item.PropertyInfo.SetValue(@object, userTableField.ValueAsBool, null);
                            break;
                        case B1ValueType.Object:
                            item.PropertyInfo.SetValue(@object, userTableField.Value, null);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }
    }
}
