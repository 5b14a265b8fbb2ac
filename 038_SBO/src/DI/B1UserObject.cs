/*
 * Wraps the DI API general service for one user-defined object and maps attributed .NET objects
 * onto it. An instance holds three things: the service, the current record data and the key params
 * set by GetByKey. Field access, child lines, Add and Update act on the current data, while
 * Cancel, Close and Remove act on the stored params. The static AddUdoEntry, UpdateUdoEntry and
 * RemoveUdoEntry work in four steps. They read the object's class attribute to get the UDO code
 * and type, build the master-data or document subclass, copy header and line property values by
 * reflection, and then save or delete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;
using SBO.DI.Metadata;

namespace SBO.DI
{
    /// <summary>
    /// The subclasses shown add typed GetByKey and Add overloads keyed by Code (master data) or
    /// DocEntry (documents).
    /// </summary>
    public abstract class B1UserObject
    {
        private readonly GeneralService _innerGeneralService;
        /// <summary>
        /// Null until GetByKey runs; Cancel, Close and Remove pass it to the service, so they need
        /// a prior GetByKey to name the record.
        /// </summary>
        private GeneralDataParams _innerGeneralDataParams;
        /// <summary>
        /// Starts as an empty record from the service and is replaced by the loaded record on each
        /// GetByKey; Update and Add send whatever it holds at that moment.
        /// </summary>
        private B1UserObjectLine _innerGeneralData;
        private readonly string _uid;

        protected B1UserObject(string uid)
        {
            _uid = uid;
            // Reads the shared company connection at construction time, so every instance is bound
            // to that company.
            _innerGeneralService = Connection.SboCompany.GetCompanyService().GetGeneralService(uid);
            // The blank data interface lets a new record be filled field by field before Add.
            _innerGeneralData = new B1UserObjectLine((GeneralData)_innerGeneralService.GetDataInterface(GeneralServiceDataInterfaces.gsGeneralData));
        }

        public string Uid
        {
            get { return _uid; }
        }

        public void GetByKey(string property, string value)
        {
            // A fresh params object is built per lookup and kept, so later Cancel, Close and
            // Remove calls target this same record.
            _innerGeneralDataParams = (GeneralDataParams)_innerGeneralService.GetDataInterface(GeneralServiceDataInterfaces.gsGeneralDataParams);
            _innerGeneralDataParams.SetProperty(property, value);
            // Replaces the current data wrapper, so earlier field edits on the old data are not
            // carried over.
            _innerGeneralData = new B1UserObjectLine(_innerGeneralService.GetByParams(_innerGeneralDataParams));
        }

        public void Update()
        {
            _innerGeneralService.Update(_innerGeneralData.InnerGeneralData);
        }

        public GeneralDataParams Add()
        {
            // Returns the service's key params for the new record; the document and master-data
            // subclasses read DocEntry or Code from them.
            return _innerGeneralService.Add(_innerGeneralData.InnerGeneralData);
        }

        public void Cancel()
        {
            // Acts on the record last loaded by GetByKey, not on the current data.
            _innerGeneralService.Cancel(_innerGeneralDataParams);
        }

        public void Close()
        {
            _innerGeneralService.Close(_innerGeneralDataParams);
        }

        public void Remove()
        {
            _innerGeneralService.Delete(_innerGeneralDataParams);
        }

        public B1UserObjectCollection GetList()
        {
            var c = _innerGeneralService.GetList();
            return new B1UserObjectCollection(c);
        }

        public InvokeParams InvokeMethod(string invokeInputString)
        {
            var invokeParams = (InvokeParams)_innerGeneralService.GetDataInterface(GeneralServiceDataInterfaces.gsInvokeParams);
            var generalData = (GeneralData)_innerGeneralService.GetDataInterface(GeneralServiceDataInterfaces.gsGeneralData);

            invokeParams.Value = invokeInputString;
            return _innerGeneralService.InvokeMethod(invokeParams, generalData);
        }

        public B1UserObjectField this[string fieldUid]
        {
            // Delegates to the current record, so after GetByKey fields show the loaded values.
            get { return _innerGeneralData[fieldUid]; }
        }

        public B1UserObjectChildCollection Childs
        {
            get
            {
                // Built anew on each access from whatever record is current at that moment.
                return new B1UserObjectChildCollection(_innerGeneralData);
            }
        }

        public BoUDOObjType GetUserObjectType()
        {
            // Looks up the stored UDO type by code through a parameterised query and casts the
            // integer result to the enum.
            var q = string.Format(@"SELECT Type FROM OUDO WHERE Code = @Uid");
            var cmd = new B1RecordsetCommand(q);
            cmd.AddParameter("@Uid", Uid, 254);
            return (BoUDOObjType)cmd.ExecuteAndGetIntegerValue();
        }

        /// <summary>
        /// Returns the new key boxed as object: an int DocEntry for document UDOs or a string Code
        /// for master-data ones. Any other UDO type throws ArgumentOutOfRangeException before a
        /// service is built.
        /// </summary>
        public static object AddUdoEntry(IB1Object @object)
        {
            string uid;
            BoUDOObjType udoType;
            GetUdoData(@object.GetType(), out uid, out udoType);

            B1UserObject b1UserObject;
            switch (udoType)
            {
                case BoUDOObjType.boud_MasterData:
                    b1UserObject = new B1UserObjectMasterData(uid);
                    break;
                case BoUDOObjType.boud_Document:
                    b1UserObject = new B1UserObjectDocument(uid);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Header and every sub-table line are copied into the pending data before the single
            // Add call.
            SetHeaderValues(@object, b1UserObject, udoType);

            // Each sub-table map is a list property on the object, and every item in that list
            // becomes a new child line.
            var subTables = ObjectGeneratorHelper.GetB1PropertySubTableMap(@object.GetType());
            if (subTables.Count > 0)
            {
                foreach (var subTable in subTables)
                {
                    AddLineValues(@object, b1UserObject, subTable, udoType);
                }
            }

            try
            {
                // The cast picks the subclass Add, which reads the key back from the returned
                // params.
                switch (udoType)
                {
                    case BoUDOObjType.boud_MasterData:
                        return ((B1UserObjectMasterData)b1UserObject).Add();
                    case BoUDOObjType.boud_Document:
                        return ((B1UserObjectDocument)b1UserObject).Add();
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            finally
            {
                // A full garbage collection runs whether Add succeeds or throws.
                GC.Collect();
            }
        }

        /// <summary>
        /// Loads the existing record by its key property, overwrites the header fields, merges the
        /// lines by LineId, then updates. A missing key property throws before anything is loaded.
        /// </summary>
        public static void UpdateUdoEntry(IB1Object @object)
        {
            string uid;
            BoUDOObjType udoType;
            GetUdoData(@object.GetType(), out uid, out udoType);

            B1UserObject b1UserObject;
            switch (udoType)
            {
                case BoUDOObjType.boud_MasterData:
                    b1UserObject = new B1UserObjectMasterData(uid);
                    // Master data is found by the object's Code property, and documents by their
                    // DocEntry value converted to int.
                    var primaryCode = GetPrimaryMasterDataCode(@object);
                    ((B1UserObjectMasterData)b1UserObject).GetByKey(primaryCode);
                    break;
                case BoUDOObjType.boud_Document:
                    b1UserObject = new B1UserObjectDocument(uid);
                    var primaryDocEntry = GetPrimaryDocumentDataDocEntry(@object);
                    ((B1UserObjectDocument)b1UserObject).GetByKey(primaryDocEntry);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            SetHeaderValues(@object, b1UserObject, udoType);

            var subTables = ObjectGeneratorHelper.GetB1PropertySubTableMap(@object.GetType());
            if (subTables.Count > 0)
            {
                foreach (var subTable in subTables)
                {
                    // Lines are merged rather than appended, so existing lines absent from the
                    // object's list are removed.
                    UpdateLineValues(@object, b1UserObject, subTable, udoType);
                }
            }

            try
            {
                b1UserObject.Update();
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// Loads the record first because Remove deletes through the params stored by GetByKey; no
        /// field values are copied.
        /// </summary>
        public static void RemoveUdoEntry(IB1Object @object)
        {
            string uid;
            BoUDOObjType udoType;
            GetUdoData(@object.GetType(), out uid, out udoType);

            B1UserObject b1UserObject;
            switch (udoType)
            {
                case BoUDOObjType.boud_MasterData:
                    b1UserObject = new B1UserObjectMasterData(uid);
                    var primaryCode = GetPrimaryMasterDataCode(@object);
                    ((B1UserObjectMasterData)b1UserObject).GetByKey(primaryCode);
                    break;
                case BoUDOObjType.boud_Document:
                    b1UserObject = new B1UserObjectDocument(uid);
                    var primaryDocEntry = GetPrimaryDocumentDataDocEntry(@object);
                    ((B1UserObjectDocument)b1UserObject).GetByKey(primaryDocEntry);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            try
            {
                b1UserObject.Remove();
            }
            finally
            {
                GC.Collect();
            }
        }

        private static int GetPrimaryDocumentDataDocEntry(IB1Object @object)
        {
            // Converts the property's string form, so a DocEntry value that is not numeric text
            // throws FormatException.
            return Convert.ToInt32(GetPrimaryKey(@object, "DocEntry"));
        }

        private static string GetPrimaryMasterDataCode(IB1Object @object)
        {
            return GetPrimaryKey(@object, "Code");
        }

        /// <summary>
        /// Matches field UIDs without regard to case and returns the first match's value as a
        /// string; for example "DocEntry" matches a field declared "DOCENTRY". With no match, a
        /// general Exception is thrown.
        /// </summary>
        private static string GetPrimaryKey(IB1Object @object, string propertyUidToFind)
        {
            var headerFieldPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(@object.GetType(), B1PropertyIdentifierType.Field);
            foreach (var map in headerFieldPropertyMap.Where(map => map.PropertyIdentifier.Uid.ToUpperInvariant() == propertyUidToFind.ToUpperInvariant()))
            {
                return map.PropertyInfo.GetValue(@object, null).ToString();
            }
            throw new Exception(string.Format("Could not find a property with UID = {0} to find the UDO record", propertyUidToFind));
        }

        private static void AddLineValues(IB1Object @object, B1UserObject udo, ObjectGeneratorHelper.SubTablePropertyMap subTableMap, BoUDOObjType udoType)
        {
            // The sub-table property must be a generic list; its first type argument gives the
            // line item type whose field attributes are mapped.
            var subItemType = subTableMap.PropertyInfo.PropertyType.GetGenericArguments()[0];
            var linesFieldPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subItemType, B1PropertyIdentifierType.Field);

            var subTableUid = subTableMap.Uid;
            // Child tables are looked up without a leading '@', so a sub-table UID "@LINES" is
            // looked up as "LINES".
            if (subTableUid.StartsWith("@"))
            {
                subTableUid = subTableUid.Substring(1);
            }
            B1UserObjectLineCollection lines = udo.Childs[subTableUid].Lines;

            // Each item in list order adds one line; an empty list adds none.
            var listObject = (IList)subTableMap.PropertyInfo.GetValue(@object, null);
            foreach (var item in listObject)
            {
                var line = lines.Add();
                SetUdoLine(line, linesFieldPropertyMap, item, udoType);
            }
        }

        /// <summary>
        /// Merges the object's list items into the existing child lines by LineId. Matching lines
        /// are overwritten, items with LineId -1 or an unknown id add lines, and existing lines
        /// with no matching item are removed.
        /// </summary>
        private static void UpdateLineValues(IB1Object @object, B1UserObject udo, ObjectGeneratorHelper.SubTablePropertyMap subTableMap, BoUDOObjType udoType)
        {
            var subItemType = subTableMap.PropertyInfo.PropertyType.GetGenericArguments()[0];
            var linesFieldPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subItemType, B1PropertyIdentifierType.Field);

            var subTableUid = subTableMap.Uid;
            if (subTableUid.StartsWith("@"))
            {
                subTableUid = subTableUid.Substring(1);
            }
            B1UserObjectLineCollection lines = udo.Childs[subTableUid].Lines;
            // Maps each existing LineId to its index; two existing lines with the same LineId
            // would make Dictionary.Add throw.
            var lineDictionary = new Dictionary<int, int>();
            for (int i = 0; i < lines.Count; i++)
            {
                lineDictionary.Add(lines[i]["LineId"].ValueAsInteger, i);
            }

            var listObject = (IList)subTableMap.PropertyInfo.GetValue(@object, null);

            // The line item type must map a LineId field; without one the method throws before
            // changing any line.
            var lineIdInformation =
                linesFieldPropertyMap.Where(map => map.PropertyIdentifier.Uid.ToUpperInvariant() == "LINEID")
                    .Select(map => map.PropertyInfo).FirstOrDefault();

            if (lineIdInformation == null)
            {
                throw new Exception(string.Format("Could not find a property with UID = LineId to find the UDO line record"));
            }

            foreach (var item in listObject)
            {
                // Unboxed straight to int, so the LineId property must be declared as int.
                var lineId = (int)lineIdInformation.GetValue(item, null);

                // -1 marks an item that has no stored line yet.
                if (lineId == -1)
                {
                    var newLine = lines.Add();
                    SetUdoLine(newLine, linesFieldPropertyMap, item, udoType);
                    continue;
                }

                if (lineDictionary.ContainsKey(lineId))
                {
                    var index = lineDictionary[lineId];
                    var b1UserObjectLine = lines[index];
                    SetUdoLine(b1UserObjectLine, linesFieldPropertyMap, item, udoType);
                    // Removing the id marks the line as kept; a second item with the same LineId
                    // then falls to the else branch and adds a new line.
                    lineDictionary.Remove(lineId);
                }
                else
                {
                    var newLine = lines.Add();
                    SetUdoLine(newLine, linesFieldPropertyMap, item, udoType);
                }
            }

            // Indices are removed highest first so each removal leaves the lower indices valid.
            // Example: existing LineIds 1, 2 and 3 sit at indices 0, 1 and 2, and the items have
            // LineId 1 and -1. The merge updates index 0, appends one line, then removes index 2
            // and then index 1.
            foreach (var val in lineDictionary.Values.OrderByDescending(x => x))
            {
                lines.Remove(val);
            }
        }

        /// <summary>
        /// Copies one list item's mapped field values into a child line and skips key fields. For
        /// documents these are DocEntry, LineId and VisOrder; for master data, Code, LineId and
        /// VisOrder. A value equal to the field's DoNotSetIfThisValue is left unset.
        /// </summary>
        private static void SetUdoLine(B1UserObjectLine objectLine, IEnumerable<ObjectGeneratorHelper.PropertyMap> linesFieldPropertyMap, object listObject, BoUDOObjType udoType)
        {
            // && binds tighter than ||, so the three exclusions apply only when the type is
            // Document.
            var lineData = linesFieldPropertyMap
                .Where(map => udoType != BoUDOObjType.boud_Document || map.PropertyIdentifier.Uid.ToUpperInvariant() != "DOCENTRY" && map.PropertyIdentifier.Uid.ToUpperInvariant() != "LINEID" && map.PropertyIdentifier.Uid.ToUpperInvariant() != "VISORDER")
                .Where(map =>
                {
                    var propertyUid = map.PropertyIdentifier.Uid.ToUpperInvariant();
                    return udoType != BoUDOObjType.boud_MasterData || (propertyUid != "CODE" && propertyUid != "LINEID" && propertyUid != "VISORDER");
                });

            foreach (var map in lineData)
            {
                var propertyIdentifier = map.PropertyIdentifier;
                var fieldUid = propertyIdentifier.Uid;

                switch (map.ValueType)
                {
                    case B1ValueType.String:
                        // A null string is written as an empty string.
                        var s = (string)(map.PropertyInfo.GetValue(listObject, null) ?? string.Empty);
                        if (propertyIdentifier.DoNotSetIfThisValue == null || s != (string)propertyIdentifier.DoNotSetIfThisValue)
                        {
                            objectLine[fieldUid].ValueAsString = s;
                        }
                        break;
                    case B1ValueType.Integer:
                        // Unboxed directly, so the property's declared type must match the mapped
                        // value type or the cast throws.
                        var i = (int)map.PropertyInfo.GetValue(listObject, null);
                        if (propertyIdentifier.DoNotSetIfThisValue == null || i != (int)propertyIdentifier.DoNotSetIfThisValue)
                        {
                            objectLine[fieldUid].ValueAsInteger = i;
                        }
                        break;
                    case B1ValueType.Enum:
                        var enumInt = (int)map.PropertyInfo.GetValue(listObject, null);
                        var en = enumInt.ToString();
                        // Enums are compared and written as their integer text; an enum value 3 is
                        // stored as "3".
                        if (propertyIdentifier.DoNotSetIfThisValue != null && en == ((int)propertyIdentifier.DoNotSetIfThisValue).ToString()) break;
                        objectLine[fieldUid].ValueAsString = en;
                        break;
                    case B1ValueType.Double:
                        var d = (double)map.PropertyInfo.GetValue(listObject, null);
                        if (propertyIdentifier.DoNotSetIfThisValue == null || d != (double)propertyIdentifier.DoNotSetIfThisValue)
                        {
                            objectLine[fieldUid].ValueAsDouble = d;
                        }
                        break;
                    case B1ValueType.DateTime:
                        var dt = (DateTime)map.PropertyInfo.GetValue(listObject, null);
                        if (propertyIdentifier.DoNotSetIfThisValue == null || dt != (DateTime)propertyIdentifier.DoNotSetIfThisValue)
                        {
                            objectLine[fieldUid].ValueAsDateTime = dt;
                        }
                        break;
                    case B1ValueType.B1Time:
                        throw new Exception("Could not add B1Time to UDO as the underlying structure does not support the value type");
                    case B1ValueType.Boolean:
                        var b = (bool)map.PropertyInfo.GetValue(listObject, null);
                        if (propertyIdentifier.DoNotSetIfThisValue == null || b != (bool)propertyIdentifier.DoNotSetIfThisValue)
                        {
                            // Booleans are stored as the text Y or N.
                            objectLine[fieldUid].ValueAsString = b ? "Y" : "N";
                        }
                        break;
                    case B1ValueType.Object:
                        var o = map.PropertyInfo.GetValue(listObject, null);
                        if (propertyIdentifier.DoNotSetIfThisValue == null || o != propertyIdentifier.DoNotSetIfThisValue)
                        {
                            // A null object is written as empty text; other objects are written
                            // through ToString.
                            objectLine[fieldUid].ValueAsString = (o ?? string.Empty).ToString();
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Reads the UDO code from the type's class attribute and finds its type in the registered
        /// UDO list by the upper-case code; an unknown code throws.
        /// </summary>
        private static void GetUdoData(Type type, out string uid, out BoUDOObjType udoType)
        {
            var udoInformation = ObjectGeneratorHelper.GetInformationFromClassAttribute(type, B1ClassIdentifierType.Udo);
            uid = udoInformation.Uid;
            var udos = UserDefinedObjects.GetAllUdos();
            if (!udos.ContainsKey(uid.ToUpperInvariant()))
            {
                throw new Exception(string.Format("Could not find UDO with UID: {0} so can't determine the type", uid));
            }
            udoType = udos[uid.ToUpperInvariant()];
        }

        private static void SetHeaderValues(IB1Object @object, B1UserObject udo, BoUDOObjType udoType)
        {
            var headerFieldPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(@object.GetType(), B1PropertyIdentifierType.Field);
            // For documents DocEntry and DocNum are skipped, while master data keeps every field
            // including Code.
            foreach (var map in headerFieldPropertyMap.Where(map => udoType != BoUDOObjType.boud_Document || map.PropertyIdentifier.Uid.ToUpperInvariant() != "DOCENTRY" && map.PropertyIdentifier.Uid.ToUpperInvariant() != "DOCNUM"))
            {
                var propertyIdentifier = map.PropertyIdentifier;
                var fieldUid = propertyIdentifier.Uid;

                // The same per-type conversions, Y/N booleans, integer-text enums and B1Time
                // rejection as SetUdoLine, applied to the header fields.
                switch (map.ValueType)
                {
                    case B1ValueType.String:
                        var s = (string)(map.PropertyInfo.GetValue(@object, null) ?? string.Empty);
                        if (propertyIdentifier.DoNotSetIfThisValue == null || s != (string)propertyIdentifier.DoNotSetIfThisValue)
                        {
                            udo[fieldUid].ValueAsString = s;
                        }
                        break;
                    case B1ValueType.Integer:
                        var i = (int)map.PropertyInfo.GetValue(@object, null);
                        if (propertyIdentifier.DoNotSetIfThisValue == null || i != (int)propertyIdentifier.DoNotSetIfThisValue)
                        {
                            udo[fieldUid].ValueAsInteger = i;
                        }
                        break;
                    case B1ValueType.Enum:
                        var enumInt = (int)map.PropertyInfo.GetValue(@object, null);
                        var en = enumInt.ToString();
                        if (propertyIdentifier.DoNotSetIfThisValue != null && en == ((int)propertyIdentifier.DoNotSetIfThisValue).ToString()) break;
                        udo[fieldUid].ValueAsString = en;
                        break;
                    case B1ValueType.Double:
                        var d = (double)map.PropertyInfo.GetValue(@object, null);
                        if (propertyIdentifier.DoNotSetIfThisValue == null || d != (double)propertyIdentifier.DoNotSetIfThisValue)
                        {
                            udo[fieldUid].ValueAsDouble = d;
                        }
                        break;
                    case B1ValueType.DateTime:
                        var dt = (DateTime)map.PropertyInfo.GetValue(@object, null);
                        if (propertyIdentifier.DoNotSetIfThisValue == null || dt != (DateTime)propertyIdentifier.DoNotSetIfThisValue)
                        {
                            udo[fieldUid].ValueAsDateTime = dt;
                        }
                        break;
                    case B1ValueType.B1Time:
                        throw new Exception("Could not add B1Time to UDO as the underlying structure does not support the value type");
                    case B1ValueType.Boolean:
                        var b = (bool)map.PropertyInfo.GetValue(@object, null);
                        if (propertyIdentifier.DoNotSetIfThisValue == null || b != (bool)propertyIdentifier.DoNotSetIfThisValue)
                        {
                            udo[fieldUid].ValueAsString = b ? "Y" : "N";
                        }
                        break;
                    case B1ValueType.Object:
                        var o = map.PropertyInfo.GetValue(@object, null);
                        if (propertyIdentifier.DoNotSetIfThisValue == null || o != propertyIdentifier.DoNotSetIfThisValue)
                        {
                            udo[fieldUid].ValueAsString = (o ?? string.Empty).ToString();
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
