/*
 * Wraps a SAPbobsCOM Recordset so callers can run SQL and read typed values row by row. It keeps
 * its own row counter beside the inner cursor and caches the field objects, record count and field
 * count on first use. Static helpers run a query and return one of three things: a single value,
 * the first column as an array, or a whole B1Recordset. The nested Browsers and Lists structs
 * expose fixed lookup queries. ObjectGenerator<T> uses attribute maps from ObjectGeneratorHelper:
 * it reads header rows into a dictionary keyed by a chosen header value, then runs one query per
 * sub-table and appends each line to the header whose key matches. Reads by field name go through
 * GetValueAsObject, so past the last row the typed getters give 0, false, an empty string or
 * DateTime.MinValue instead of failing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using SAPbobsCOM;
using SBO.Businesslogic;

namespace SBO.DI
{
    /// <summary>
    /// Instances lock on themselves around cursor moves, field lookups and cache fills, so the
    /// counter and the inner cursor change together.
    /// </summary>
    public class B1Recordset
    {
        #region Browsers

        /// <summary>
        /// Each property runs its query again on every access and returns the raw SAPbobsCOM
        /// Recordset rather than the wrapper. Callers therefore get neither the counter-based EoF
        /// nor the field caching. The direct queries select only key columns.
        /// </summary>
        public struct Browsers
        {
            public static Recordset Warehouses
            {
                // Built through B1BOB rather than a query written here, so the columns are
                // whatever GetWareHouseList selects.
                get { return new B1BOB().GetWareHouseList().InnerRecordset; }
            }

            public static Recordset Employees
            {
                get { return DoQuery("SELECT empId FROM OHEM").InnerRecordset; }
            }

            public static Recordset Itemgroups
            {
                get { return DoQuery("SELECT ItmsGrpCod FROM OITB").InnerRecordset; }
            }

            public static Recordset PaymentTerms
            {
                get { return DoQuery("SELECT GroupNum FROM OCTG").InnerRecordset; }
            }

            public static Recordset Items
            {
                get { return new B1BOB().GetItemList().InnerRecordset; }
            }

            public static Recordset BusinessPartners
            {
                get { return DoQuery("SELECT CardCode, CardName, CardType FROM OCRD").InnerRecordset; }
            }

            /// <summary>
            /// Gets the business partners of the given type.
            /// </summary>
            public static Recordset GetBusinessPartners(BoCardTypes fpType)
            {
                // fpType is handed to B1BOB.GetBpList. The BusinessPartners property above instead
                // returns every partner with CardCode, CardName and CardType.
                return new B1BOB().GetBpList(fpType).InnerRecordset;
            }

            public static Recordset GlAccounts
            {
                get { return DoQuery("SELECT AcctCode FROM OACT").InnerRecordset; }
            }

            public static Recordset Users
            {
                get { return new B1BOB().GetUserList().InnerRecordset; }
            }

            public static Recordset Pricelists
            {
                get
                {
                    return DoQuery("SELECT ListNum FROM OPLN").InnerRecordset;
                }
            }

            public static Recordset QueryGroups
            {
                get { return DoQuery("SELECT CategoryId FROM OQCN").InnerRecordset; }
            }
        }
        #endregion

        #region Lists

        /// <summary>
        /// Every access runs a new query and returns a fresh B1Recordset positioned on its first
        /// row. Most queries alias or select their columns as Code and Name, so one consumer can
        /// read any list through those two names. PaymentMethods, PaymentMethodsIn,
        /// PaymentMethodsOut and ActivityAssignedTo keep their table column names, so their readers
        /// must use those names instead. Only the queries with ORDER BY have a fixed row order.
        /// </summary>
        public struct Lists
        {
            public static B1Recordset LengthAndWidthUoM
            {
                get { return DoQuery("SELECT UnitCode AS Code, UnitName AS Name FROM OLGT ORDER BY UnitCode"); }
            }

            public static B1Recordset WeightUoM
            {
                get { return DoQuery("SELECT UnitCode AS Code, UnitName AS Name FROM OWGT ORDER BY UnitCode"); }
            }

            public static B1Recordset InventoryCycles
            {
                get { return DoQuery("SELECT Code, Name FROM OCYC"); }
            }

            public static B1Recordset Pricelists
            {
                get { return DoQuery("SELECT ListNum AS Code, ListName AS Name FROM OPLN"); }
            }

            public static B1Recordset Territories
            {
                get { return DoQuery("SELECT territryID AS Code, descript AS Name FROM OTER ORDER BY territryID"); }

            }

            public static B1Recordset CustomsGroups
            {
                get { return DoQuery("SELECT CstGrpCode AS Code, CstGrpName AS Name FROM OARG ORDER BY CstGrpCode"); }

            }

            public static B1Recordset BpProperties
            {
                get { return DoQuery("SELECT GroupCode AS Code, GroupName AS Name FROM OCQG ORDER BY GroupCode"); }

            }

            public static B1Recordset ItemProperties
            {
                get { return DoQuery("SELECT ItmsTypCod AS Code, ItmsGrpNam AS Name FROM OITG ORDER BY ItmsTypCod"); }

            }

            public static B1Recordset UserQueryGroups
            {
                get { return DoQuery("SELECT CategoryId AS Code, CatName AS Name FROM OQCN"); }

            }

            public static B1Recordset Holidays
            {
                // HldCode fills both columns, so Code and Name hold the same text on every row.
                get { return DoQuery("SELECT HldCode AS Code, HldCode AS Name FROM OHLD"); }

            }

            public static B1Recordset DunningTerms
            {
                get { return DoQuery("SELECT TermCode AS Code, TermName AS Name FROM ODUT"); }

            }

            public static B1Recordset GlAccounts
            {
                get { return DoQuery("SELECT AcctCode AS Code, AcctName AS Name FROM OACT"); }

            }

            public static B1Recordset Countries
            {
                get { return DoQuery("SELECT Code, Name FROM OCRY"); }

            }

            public static B1Recordset BusinessPartners
            {
                get { return DoQuery("SELECT CardCode AS Code, CardName AS Name FROM OCRD"); }

            }

            public static B1Recordset Customers
            {
                get { return DoQuery("SELECT CardCode AS Code, CardName AS Name FROM OCRD WHERE CardType='C'"); }

            }

            public static B1Recordset Suppliers
            {
                get { return DoQuery("SELECT CardCode AS Code, CardName AS Name FROM OCRD WHERE CardType='S'"); }

            }

            public static B1Recordset Leads
            {
                get { return DoQuery("SELECT CardCode AS Code, CardName AS Name FROM OCRD WHERE CardType='L'"); }

            }

            public static B1Recordset Items
            {
                get { return DoQuery("SELECT ItemCode AS Code, ItemName AS Name FROM OITM"); }

            }

            public static B1Recordset ItemGroups
            {
                get { return DoQuery("SELECT ItmsGrpCod AS Code, ItmsGrpNam AS Name FROM OITB"); }

            }

            public static B1Recordset PaymentTerms
            {
                get { return DoQuery("SELECT GroupNum AS Code, PymntGroup AS Name FROM OCTG"); }

            }

            public static B1Recordset Currencies
            {
                get { return DoQuery("SELECT CurrCode AS Code, Currname AS Name FROM OCRN"); }
            }

            public static B1Recordset SalesEmployees
            {
                get { return DoQuery("SELECT SlpCode AS Code, SlpName AS Name FROM OSLP ORDER BY SlpCode"); }
            }

            public static B1Recordset BusinessPartnerGroups
            {
                get { return DoQuery("SELECT GroupCode AS Code, GroupName AS Name FROM OCRG"); }
            }

            public static B1Recordset CustomerGroups
            {
                get { return DoQuery("SELECT GroupCode AS Code, GroupName AS Name FROM OCRG WHERE GroupType='C'"); }
            }

            public static B1Recordset SupplierGroups
            {
                get { return DoQuery("SELECT GroupCode AS Code, GroupName AS Name FROM OCRG WHERE GroupType='S'"); }

            }

            public static B1Recordset BpPriorities
            {
                get { return DoQuery("SELECT PrioCode AS Code, PrioDesc AS Name FROM OBPP"); }

            }

            public static B1Recordset TaxGroupsEu
            {
                get { return DoQuery("SELECT Code, Name FROM OVTG"); }

            }

            public static B1Recordset Languages
            {
                get { return DoQuery("SELECT Code, Name FROM OLNG"); }

            }

            public static B1Recordset Manufacturers
            {
                get { return DoQuery("SELECT FirmCode AS Code, FirmName AS Name FROM OMRC"); }

            }

            public static B1Recordset TaxGroupsSales
            {
                get { return DoQuery("SELECT Code, Name FROM OVTG WHERE Category='O'"); }

            }

            public static B1Recordset TaxGroupsSalesUs
            {
                get { return DoQuery("SELECT Code, Name FROM OSTC WHERE ValidForAR='Y'"); }

            }

            public static B1Recordset TaxGroupsPurchase
            {
                get { return DoQuery("SELECT Code, Name FROM OVTG WHERE Category='I'"); }

            }

            public static B1Recordset JournalEntrySeries
            {
                get { return DoQuery("SELECT Series AS Code, SeriesName AS Name FROM NNM1 WHERE ObjectCode='30' ORDER BY Series"); }

            }

            public static B1Recordset Projects
            {
                get { return DoQuery("SELECT PrjCode AS Code, PrjName AS Name FROM OPRJ"); }

            }

            public static B1Recordset DistributionRules
            {
                get { return DoQuery("SELECT OcrCode AS Code, OcrName AS Name FROM OOCR"); }

            }

            public static B1Recordset ShippingTypes
            {
                get { return DoQuery("SELECT TrnspCode AS Code, TrnspName AS Name FROM OSHP"); }

            }

            public static B1Recordset FactoringIndicators
            {
                get { return DoQuery("SELECT Code, Name FROM OIDC"); }

            }

            public static B1Recordset PaymentMethods
            {
                get { return DoQuery("SELECT PayMethCod, Descript FROM OPYM"); }

            }

            public static B1Recordset PaymentMethodsIn
            {
                get { return DoQuery("SELECT PayMethCod, Descript FROM OPYM WHERE Type='I'"); }

            }

            public static B1Recordset PaymentMethodsOut
            {
                get { return DoQuery("SELECT PayMethCod, Descript FROM OPYM WHERE Type='O'"); }

            }

            public static B1Recordset ActivityTypes
            {
                get { return DoQuery("SELECT Code, Name FROM OCLT"); }
            }

            public static B1Recordset ActivityAssignedTo
            {
                // Rows whose GROUPS value is 99 are left out. The columns are read as INTERNAL_K
                // and U_NAME.
                get { return DoQuery("SELECT T0.INTERNAL_K, T0.U_NAME FROM OUSR T0 WHERE T0.GROUPS!='99'"); }
            }

            public static B1Recordset EmployeeDepartments
            {
                get { return DoQuery("SELECT Code, Name FROM OUDP"); }
            }

            public static B1Recordset EmployeePosition
            {
                get { return DoQuery("SELECT posID AS Code, name AS Name FROM OHPS"); }
            }

            public static B1Recordset EmployeeStatus
            {
                get { return DoQuery("SELECT statusID AS Code, name AS Name FROM OHST"); }
            }

            public static B1Recordset BudgetDistributionMethods
            {
                get { return DoQuery("SELECT BgdCode AS Code, BgdName AS Name FROM OBGD Order BY BgdCode "); }
            }

            public static B1Recordset Users
            {
                get { return DoQuery("SELECT USER_CODE AS Code, U_NAME AS Name FROM OUSR Order BY U_NAME"); }
            }

            public static B1Recordset Warehouses
            {
                get { return DoQuery("SELECT WhsCode AS Code, WhsName AS Name FROM OWHS"); }
            }

            public static B1Recordset Freight
            {
                get { return DoQuery("SELECT ExpnsCode AS Code, ExpnsName AS Name FROM OEXD"); }
            }
        }

        #endregion

        #region ObjectGenerator

        /// <summary>
        /// T must carry the attributes that ObjectGeneratorHelper reads. Field-mapped properties
        /// name a result column each. Sub-table properties must be generic collection types with a
        /// parameterless constructor and a single public Add method, because lines are created and
        /// added by reflection.
        /// </summary>
        public static class ObjectGenerator<T> where T : IB1Object, new()
        {
            public static T GetUserTableRecord(string code)
            {
                // Apostrophes in code are doubled before it goes into the N'...' literal, so
                // O'Brien becomes N'O''Brien'. Returns default(T), which is null for class types,
                // when no row matches, and only the first record when several do.
                return GetUserTableRecords(" WHERE [Code] = N'" + code.Replace("'", "''") + "' ").FirstOrDefault();
            }

            public static List<T> GetRecords()
            {
                return GetUserTableRecords(null);
            }

            /// <summary>
            /// whereCondition is passed unchanged to ObjectGeneratorHelper.BuildHeaderSql.
            /// GetUserTableRecord shows the form used there: a string beginning with WHERE.
            /// </summary>
            public static List<T> GetRecords(string whereCondition)
            {
                return GetUserTableRecords(whereCondition);
            }

            /// <summary>
            /// The first instance of T exists only so its runtime type can be reflected for the
            /// table and property maps. Header rows are read first. Lines are read only when at
            /// least one header came back, because BuildLineSql is given the collected headers.
            /// </summary>
            private static List<T> GetUserTableRecords(string whereCondition)
            {

                Dictionary<string, T> results = new Dictionary<string, T>();

                // Assign the record to T
                var item = new T();

                if (item == null)
                {
                    throw new Exception("T does not have the correct interface implementation");
                }

                // headerConfiguration holds the table information from T's class attribute, which
                // BuildHeaderSql combines with the field maps and whereCondition.
                ObjectGeneratorHelper.B1ClassIdentiferInformation headerConfiguration = ObjectGeneratorHelper.GetInformationFromClassAttribute(item.GetType(), B1ClassIdentifierType.Table);
                List<ObjectGeneratorHelper.PropertyMap> fieldPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(item.GetType(), B1PropertyIdentifierType.Field);
                // Only the first sub-table map's HeaderPropertyUidToMatch decides how header rows
                // are keyed. Every sub-table's lines are matched against those same keys.
                List<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap = ObjectGeneratorHelper.GetB1PropertySubTableMap(item.GetType());

                // With no field-mapped properties no query runs at all and the result is an empty
                // list, even when sub-tables are declared, because the line step also needs
                // headers.
                if (fieldPropertyMap.Count > 0)
                {
                    StringBuilder sql = ObjectGeneratorHelper.BuildHeaderSql(whereCondition, fieldPropertyMap, headerConfiguration);
                    MapHeaderIntoRecords(sql, fieldPropertyMap, subTablePropertyMap, results);
                }

                // Collect the sublines..
                if (subTablePropertyMap.Count > 0 && results.Count > 0)
                {
                    CollectSubTableData(subTablePropertyMap, results);
                }

                return results.Values.ToList();
            }

            /// <summary>
            /// Each row becomes a new T, keyed by the value GetValues returns for the chosen header
            /// column. When T has no sub-tables, or that column is not among the field maps, the
            /// key is a fresh GUID, so every row gets its own entry. When two rows share a key,
            /// results.Add throws ArgumentException and the read stops part way through.
            /// </summary>
            private static void MapHeaderIntoRecords(StringBuilder sql, List<ObjectGeneratorHelper.PropertyMap> fieldPropertyMap, List<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap, Dictionary<string, T> results)
            {
                var rs = new B1Recordset(sql);
                while (!rs.EoF)
                {
                    // Assign the record to T
                    var item = new T();

                    // Map values..
                    string uid = GetValues(rs, item, fieldPropertyMap, subTablePropertyMap.Count > 0 ? subTablePropertyMap[0].HeaderPropertyUidToMatch : null);

                    // Instantiate the properties which are used for containing subline data
                    InstantiateSubLinesProperties(item, subTablePropertyMap);

                    rs.MoveNext();
                    results.Add(uid, item);
                }
                GC.Collect();
            }

            /// <summary>
            /// Runs one line query per sub-table map. GetGenericArguments()[0] takes the
            /// collection's element type, so List&lt;OrderLine&gt; gives OrderLine, whose field
            /// maps drive that query. A line type with no mapped fields is skipped, and its
            /// collections stay empty.
            /// </summary>
            private static void CollectSubTableData(IEnumerable<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap, Dictionary<string, T> results)
            {
                foreach (var subTableMap in subTablePropertyMap)
                {
                    // shorten to the object type T in t
                    var genericArgumentType = subTableMap.PropertyInfo.PropertyType.GetGenericArguments()[0];

                    var linesFieldPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(genericArgumentType, B1PropertyIdentifierType.Field);

                    if (linesFieldPropertyMap.Count == 0)
                    {
                        continue;
                    }

                    // Build the sql query..
                    StringBuilder sqlLines = ObjectGeneratorHelper.BuildLineSql(results, linesFieldPropertyMap, subTableMap);

                    //// Map the lines into the records...
                    MapLinesIntoRecords(results, sqlLines, genericArgumentType, linesFieldPropertyMap, subTableMap);
                }
            }

            /// <summary>
            /// Each line row is read into a new instance of the line type, keyed by the column
            /// named in LinesPropertyUidToMatch. The key is compared with every header key by
            /// upper-casing both sides, so a line keyed a1 lands in the header keyed A1. The same
            /// line object is added to every header that matches, and a line that matches none is
            /// dropped. Each row scans all headers, so the work grows with lines times headers.
            /// </summary>
            private static void MapLinesIntoRecords(Dictionary<string, T> results, StringBuilder sqlLines, Type genericArgumentType, List<ObjectGeneratorHelper.PropertyMap> linesFieldPropertyMap, ObjectGeneratorHelper.SubTablePropertyMap subTableMap)
            {
                var rs = new B1Recordset(sqlLines);

                while (!rs.EoF)
                {
                    // Activator needs a public parameterless constructor on the line type; the
                    // new() constraint covers only T.
                    var item = Activator.CreateInstance(genericArgumentType);

                    string lineKey = GetValues(rs, item, linesFieldPropertyMap, subTableMap.LinesPropertyUidToMatch);

                    foreach (var result in results.Where(result => result.Key.ToUpperInvariant() == lineKey.ToUpperInvariant()))
                    {

                        var list = subTableMap.PropertyInfo.GetValue(result.Value, null);

                        // The collection was created empty by InstantiateSubLinesProperties. Add
                        // is looked up by name on the property's declared type, so a type with
                        // more than one Add overload makes GetMethod throw
                        // AmbiguousMatchException.
                        subTableMap.PropertyInfo.PropertyType.GetMethod("Add").Invoke(list, new[] { item as object });
                    }
                    rs.MoveNext();
                }
                GC.Collect();
            }

            /// <summary>
            /// Gives every sub-table property of a fresh header a new empty collection. Later lines
            /// can then be appended, and a header without lines shows an empty collection rather
            /// than null.
            /// </summary>
            private static void InstantiateSubLinesProperties(T objectToApplyDataTo, ICollection<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap)
            {
                if (subTablePropertyMap.Count == 0)
                {
                    return;
                }

                foreach (ObjectGeneratorHelper.SubTablePropertyMap subMap in subTablePropertyMap)
                {
                    subMap.PropertyInfo.SetValue(objectToApplyDataTo, Activator.CreateInstance(subMap.PropertyInfo.PropertyType), null);
                }
            }

            /// <summary>
            /// Reads each mapped column into its property with the typed getter for the map's
            /// ValueType. It returns the value of the column named by headerPropertyUid, matched
            /// ignoring case. Only String, Object, Integer and Enum columns can serve as that key;
            /// an Integer 42 yields "42" through the invariant culture.
            /// </summary>
            private static string GetValues(B1Recordset rs, object @object, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap, string headerPropertyUid)
            {
                // Stays a new GUID when headerPropertyUid is null or names no mapped column, so
                // that row's key is unique.
                string headerPropertyMatch = Guid.NewGuid().ToString();
                foreach (ObjectGeneratorHelper.PropertyMap map in propertyMap)
                {
                    switch (map.ValueType)
                    {
                        case B1ValueType.String:
                        case B1ValueType.Object:
                            {
                                // String and Object columns both arrive as text through ToString
                                // of the database value.
                                string value = rs.GetValueAsString(map.PropertyIdentifier.Uid);
                                map.PropertyInfo.SetValue(@object, value, null);
                                if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == map.PropertyIdentifier.Uid.ToUpperInvariant())
                                {
                                    headerPropertyMatch = value;
                                }

                                break;
                            }
                        case B1ValueType.Integer:
                        case B1ValueType.Enum:
                            {
                                int value = rs.GetValueAsInteger(map.PropertyIdentifier.Uid);
                                map.PropertyInfo.SetValue(@object, value, null);
                                if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == map.PropertyIdentifier.Uid.ToUpperInvariant())
                                {
                                    headerPropertyMatch = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                }
                                break;
                            }
                        case B1ValueType.Double:
                            {
                                double value = rs.GetValueAsDouble(map.PropertyIdentifier.Uid);
                                map.PropertyInfo.SetValue(@object, value, null);

                                // Choosing a Double, DateTime, B1Time or Boolean column as the key
                                // throws, but only after its property has already been set.
                                if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == map.PropertyIdentifier.Uid.ToUpperInvariant())
                                {
                                    throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                                }
                                break;
                            }
                        case B1ValueType.DateTime:
                            {
                                var value = rs.GetValueAsDateTimeEx(map.PropertyIdentifier.Uid);
                                map.PropertyInfo.SetValue(@object, value, null);

                                if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == map.PropertyIdentifier.Uid.ToUpperInvariant())
                                {
                                    throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                                }
                                break;
                            }
                        case B1ValueType.B1Time:
                            {
                                var value = rs.GetValueAsB1Time(map.PropertyIdentifier.Uid);
                                map.PropertyInfo.SetValue(@object, value, null);

                                if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == map.PropertyIdentifier.Uid.ToUpperInvariant())
                                {
                                    throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                                }
                                break;
                            }
                        case B1ValueType.Boolean:
                            {
                                bool value = rs.GetValueAsBoolean(map.PropertyIdentifier.Uid);
                                map.PropertyInfo.SetValue(@object, value, null);

                                if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == map.PropertyIdentifier.Uid.ToUpperInvariant())
                                {
                                    throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                                }
                                break;
                            }
                        default:
                            // A ValueType outside the handled cases stops mapping with
                            // ArgumentOutOfRangeException.
                            throw new ArgumentOutOfRangeException();
                    }
                }
                return headerPropertyMatch;
            }

            public static List<T> GetRecordsFromQuery(B1RecordsetCommand command)
            {
                return GetRecordsFromQuery(command.GetSqlToExecute().ToString());
            }

            /// <summary>
            /// Runs caller-supplied SQL instead of SQL built from the class's table attribute.
            /// Columns are read by the names in T's field maps, and rows are keyed and sub-table
            /// lines loaded exactly as in GetRecords.
            /// </summary>
            public static List<T> GetRecordsFromQuery(string sql)
            {
                Dictionary<string, T> results = new Dictionary<string, T>();

                // Assign the record to T
                var item = new T();

                if (item == null)
                {
                    throw new Exception("T does not have the correct interface implementation");
                }

                List<ObjectGeneratorHelper.PropertyMap> fieldPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(item.GetType(), B1PropertyIdentifierType.Field);
                List<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap = ObjectGeneratorHelper.GetB1PropertySubTableMap(item.GetType());

                if (fieldPropertyMap.Count > 0)
                {
                    MapHeaderIntoRecords(new StringBuilder(sql), fieldPropertyMap, subTablePropertyMap, results);
                }

                // Collect the sublines..
                if (subTablePropertyMap.Count > 0 && results.Count > 0)
                {
                    CollectSubTableData(subTablePropertyMap, results);
                }

                return results.Values.ToList();
            }
        }

        #endregion

        /// <summary>
        /// The SAPbobsCOM recordset that holds the result and the real cursor; each move through
        /// this wrapper is mirrored in _counter.
        /// </summary>
        private readonly Recordset _innerRecordset;

        /// <summary>
        /// Fetched from the inner recordset on first use and reused for every field lookup and the
        /// field count; ResetCache clears it.
        /// </summary>
        private Fields _cachedfieldCollection = null;
        /// <summary>
        /// Read once from the inner recordset and reused; EoF compares _counter against this value.
        /// </summary>
        private int? _cachedRecordCount = null;
        private int? _cachedFieldsCount = null;
        /// <summary>
        /// Zero-based index of the current row: 0 is the first row, and a value equal to
        /// RecordCount means past the end.
        /// </summary>
        private int _counter = 0;
        /// <summary>
        /// Field objects cached by upper-cased name, so lookups that differ only in case share one
        /// entry. The spelling from the first lookup is the one passed to Fields.Item.
        /// </summary>
        private Dictionary<string, Field> _cachedFieldsByFieldName;
        private Dictionary<int, Field> _cachedFieldsByIndex;
        /// <summary>
        /// The lock guards only the first fill; once set, the value is read without locking.
        /// </summary>
        private int CachedFieldsCount
        {
            get
            {
                if (!_cachedFieldsCount.HasValue)
                {
                    lock (this)
                    {
                        // Uses the cached Fields collection, so the inner Fields property is read
                        // once for both the count and the lookups.
                        _cachedFieldsCount = CachedFieldCollection.Count;
                    }
                }
                return _cachedFieldsCount.Value;
            }
        }

        private int CachedRecordCount
        {
            get
            {
                if (!_cachedRecordCount.HasValue)
                {
                    lock (this)
                    {
                        _cachedRecordCount = _innerRecordset.RecordCount;
                    }
                }
                return _cachedRecordCount.Value;
            }
        }

        /// <summary>
        /// Not locked itself; every caller in this class calls it while holding the instance lock.
        /// </summary>
        private Fields CachedFieldCollection
        {
            get
            {
                return _cachedfieldCollection ?? (_cachedfieldCollection = _innerRecordset.Fields);
            }
        }

        /// <summary>
        /// Gets the field object
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        private Field GetCachedFieldByFieldName(string fieldName)
        {
            lock (this)
            {
                if (_cachedFieldsByFieldName == null)
                {
                    _cachedFieldsByFieldName = new Dictionary<string, Field>();
                }

                string key = fieldName.ToUpperInvariant();
                if (!_cachedFieldsByFieldName.ContainsKey(key))
                {
                    var field = CachedFieldCollection.Item(fieldName);
                    _cachedFieldsByFieldName.Add(key, field);
                }
                return _cachedFieldsByFieldName[key];
            }
        }

        /// <summary>
        /// Gets the field object
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private Field GetCachedFieldByIndex(int index)
        {
            lock (this)
            {
                if (_cachedFieldsByIndex == null)
                {
                    _cachedFieldsByIndex = new Dictionary<int, Field>();
                }

                // An index is fetched from Fields.Item once and then served from the dictionary.
                if (!_cachedFieldsByIndex.ContainsKey(index))
                {
                    Field field = CachedFieldCollection.Item(index);
                    _cachedFieldsByIndex.Add(index, field);
                }
                return _cachedFieldsByIndex[index];
            }
        }

        /// <summary>
        /// Clears every cache and puts the counter back at the first row. The constructors call it
        /// before the inner recordset is set, so each instance starts with nothing cached.
        /// </summary>
        private void ResetCache()
        {
            _cachedFieldsByFieldName = null;
            _cachedFieldsByIndex = null;
            _cachedfieldCollection = null;
            _cachedRecordCount = null;
            _cachedFieldsCount = null;
            _counter = 0;
        }

        /// <summary>
        /// DEGRECATED
        /// </summary>
        [Obsolete("Please contact EVVABEX if you see this message. Candidate to be internal")]
        public B1Recordset(Recordset recordset)
        {
            // _counter starts at 0 whatever the position of the passed recordset's cursor, so EoF
            // and BoF reflect only moves made through this wrapper.
            ResetCache();
            _innerRecordset = recordset;
        }

        /// <summary>
        /// Gets a recordset object from Connection.SboCompany, trying up to three times with a 10
        /// ms pause between tries, then runs sql on it. A COMException from the third try or from
        /// DoQuery is rethrown as a plain Exception whose message includes the SQL text. Any other
        /// exception type from the third try passes through unchanged.
        /// </summary>
        public B1Recordset(string sql)
        {
            lock (this)
            {
                try
                {
                    try
                    {
                        ResetCache();
                        _innerRecordset = (Recordset)Connection.SboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                    }
                    catch (Exception)
                    {
                        try
                        {
                            // Any exception from the first try leads to this retry, not just a
                            // COMException.
                            Thread.Sleep(10);
                            ResetCache();
                            _innerRecordset = (Recordset)Connection.SboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                        }
                        catch
                        {

                            Thread.Sleep(10);
                            ResetCache();
                            _innerRecordset = (Recordset)Connection.SboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                        }
                    }
                }
                catch (COMException e)
                {
                    throw new Exception(string.Format("Could not prepare recordset for SQL: {0} ({1})", sql, e.Message));
                }


                try
                {
                    _innerRecordset.DoQuery(sql);
                }
                catch (COMException e)
                {
                    throw new Exception(string.Format("Could not execute SQL: {0} ({1})", sql, e.Message));
                }
            }
        }

        public B1Recordset(StringBuilder sql) : this(sql.ToString())
        {
        }

        /// <summary>
        /// Moving this recordset directly leaves _counter behind, so EoF and BoF no longer match
        /// its position.
        /// </summary>
        public Recordset InnerRecordset
        {
            get { return _innerRecordset; }
        }

        /// <summary>
        /// Worked out from _counter and the cached RecordCount, not from the inner recordset. With
        /// 3 rows, EoF turns true after the third MoveNext, when the counter reaches 3. An empty
        /// result is EoF from the start, since 0 equals 0.
        /// </summary>
        public bool EoF
        {
            get { return RecordCount == _counter; }
        }

        /// <summary>
        /// True while on the first row rather than before it: right after construction or MoveFirst
        /// it is true, and one MoveNext makes it false.
        /// </summary>
        public bool BoF
        {
            get { return _counter == 0; }
        }

        public Command Command
        {
            get
            {
                lock (this)
                {
                    return _innerRecordset.Command;
                }
            }
        }

        public void MoveNext()
        {
            lock (this)
            {
                _counter++;
                _innerRecordset.MoveNext();
            }
        }

        public void MovePrevious()
        {
            lock (this)
            {
                _counter--;
                _innerRecordset.MovePrevious();
            }
        }

        /// <summary>
        /// Setting the counter to 0 makes EoF false again for any non-empty result, so a fully read
        /// recordset can be walked a second time.
        /// </summary>
        public void MoveFirst()
        {
            lock (this)
            {
                _counter = 0;
                _innerRecordset.MoveFirst();
            }
        }

        public void MoveLast()
        {
            lock (this)
            {
                // _counter is set to the last row's index, so EoF stays false right after MoveLast
                // and reads return the last row's values. An empty result keeps EoF true.
                _counter = Math.Max(0, RecordCount - 1);
                _innerRecordset.MoveLast();
            }
        }

        public string GetAsXml()
        {
            lock (this)
            {
                return _innerRecordset.GetAsXML();
            }
        }

        public void SaveToFile(string fileName)
        {
            lock (this)
            {
                _innerRecordset.SaveToFile(fileName);
            }
        }

        public void SaveXml(ref string fileName)
        {
            lock (this)
            {
                _innerRecordset.SaveXML(ref fileName);
            }
        }

        public static B1Recordset DoQuery(StringBuilder sql)
        {
            return DoQuery(sql.ToString());
        }

        /// <summary>
        /// Returns a new B1Recordset positioned on its first row; a failed query surfaces as the
        /// constructor's Exception carrying the SQL text.
        /// </summary>
        public static B1Recordset DoQuery(string sql)
        {
            object lockObject = new object();

            lock (lockObject)
            {
                try
                {
                    return new B1Recordset(sql);
                }
                catch (COMException e)
                {
                    throw new Exception(string.Format("Could not execute SQL: {0} ({1})", sql, e.Message));
                }
            }
        }

        public int RecordCount
        {
            get
            {
                return CachedRecordCount;
            }
        }

        public int FieldsCount
        {
            get
            {
                return CachedFieldsCount;
            }
        }

        public B1RecordsetEnumearble Rows
        {
            get
            {
                return new B1RecordsetEnumearble(this);
            }
        }

        /// <summary>
        /// Caching ignores case, so this["code"] and this["CODE"] return the same Field object.
        /// </summary>
        public Field this[string fieldName]
        {
            get
            {
                return GetCachedFieldByFieldName(fieldName);
            }
        }

        public Field this[int index]
        {
            get
            {
                return GetCachedFieldByIndex(index);
            }
        }

        /// <summary>
        /// For BusinesspartnerType, the value's text cCustomer, cSupplier or cLid gets a Danish
        /// label when language is ln_Danish and an English one otherwise; any other text gives an
        /// empty string. The other handled types look up a display name by code, doubling
        /// apostrophes in text codes. Numeric codes go through Convert.ToInt32, which throws
        /// FormatException on non-numeric input. Unhandled types return null.
        /// </summary>
        [Obsolete("20110905: Candidate for deletion - Contact EVVABEX if you see this message")]
        public static Object GetNameFromValue(Object value, ObjectValueTypes objectType, SAPbouiCOM.BoLanguages language)
        {
            object lockObject = new object();

            lock (lockObject)
            {
                switch (objectType)
                {
                    case ObjectValueTypes.BusinesspartnerType:
                        switch (value.ToString())
                        {
                            case "cCustomer":
                                return language == SAPbouiCOM.BoLanguages.ln_Danish ? "Kunde" : "Customer";
                            case "cSupplier":
                                return language == SAPbouiCOM.BoLanguages.ln_Danish ? "Leverandør" : "Supplier";
                            case "cLid":
                                return language == SAPbouiCOM.BoLanguages.ln_Danish ? "Kundeemne" : "Lead";
                        }
                        return string.Empty;
                    case ObjectValueTypes.BusinesspartnerGroup:
                        return GetStringValueFromSQL("SELECT GroupName FROM OCRG WHERE GroupCode='" + Convert.ToString(value).Replace("'", "''") + "'");
                    case ObjectValueTypes.SalesEmployee:
                        return GetStringValueFromSQL("SELECT SlpName FROM OSLP WHERE SlpCode=" + Convert.ToInt32(value, CultureInfo.InvariantCulture));
                    case ObjectValueTypes.ShippingType:
                        return GetStringValueFromSQL("SELECT TrnspName FROM OSHP WHERE TrnspCode=" + Convert.ToInt32(value, CultureInfo.InvariantCulture));
                    case ObjectValueTypes.Indicator:
                        return GetStringValueFromSQL("SELECT Name FROM OIDC WHERE Code='" + Convert.ToString(value).Replace("'", "''") + "'");
                    case ObjectValueTypes.Project:
                        return GetStringValueFromSQL("SELECT PrjName FROM OPRJ WHERE PrjCode='" + Convert.ToString(value).Replace("'", "''") + "'");
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Collects the first column of every row into an array sized by RecordCount. The Field for
        /// column 0 is fetched once and then read after each MoveNext, so the loop relies on
        /// Field.Value giving the current row's value. With no rows it returns an empty string
        /// array, which the callers' Select turns into an empty result.
        /// </summary>
        private static IEnumerable<object> GetArrayAsObjects(string sql)
        {
            object lockObject = new object();

            lock (lockObject)
            {
                try
                {
                    var rs = DoQuery(sql);
                    if (rs.RecordCount != 0)
                    {
                        object[] resultArray = new object[rs.RecordCount];

                        int arrayCounter = 0;

                        Field field = rs[0];
                        while (!rs.EoF)
                        {
                            resultArray[arrayCounter] = field.Value;
                            rs.MoveNext();
                            arrayCounter += 1;
                        }
                        return resultArray;
                    }
                    return new string[0];
                }
                finally
                {
                    GC.Collect();
                }
            }
        }

        public static string[] GetArrayAsStrings(string sql)
        {
            return GetArrayAsObjects(sql).Select(x => x.ToString()).ToArray();
        }

        /// <summary>
        /// Values whose text is empty become 0, so rows "12" and "" give [12, 0]; any other
        /// non-numeric text throws FormatException.
        /// </summary>
        public static int[] GetArrayAsIntegers(string sql)
        {
            return GetArrayAsObjects(sql).Select(x => x.ToString() != string.Empty ? Convert.ToInt32(x, CultureInfo.InvariantCulture) : 0).ToArray();
        }

        public static double[] GetArrayAsDoubles(string sql)
        {
            // Empty text becomes 0. Strings are parsed with the invariant culture, so a period is
            // the decimal separator.
            return GetArrayAsObjects(sql).Select(x => x.ToString() != string.Empty ? Convert.ToDouble(x, CultureInfo.InvariantCulture) : 0).ToArray();
        }

        /// <summary>
        /// A COMException from the field lookup, for example for an unknown column name, is
        /// rethrown with the field name in its message. The lock keeps the EoF check and the read
        /// on the same row.
        /// </summary>
        internal object GetValueAsObject(string fieldName)
        {
            lock (this)
            {
                try
                {
                    return EoF ? string.Empty : GetCachedFieldByFieldName(fieldName).Value;
                }
                catch (COMException e)
                {
                    throw new Exception(string.Format("Error getting fieldname {0} ({1})", fieldName, e.Message));
                }
            }
        }

        public string GetValueAsString(string fieldName)
        {
            return GetValueAsObject(fieldName).ToString();
        }

        public bool GetValueAsBoolean(string fieldName)
        {
            // Only Y, in either case, counts as true; N, empty text and every other value give
            // false.
            return GetValueAsObject(fieldName).ToString().ToUpperInvariant() == "Y";
        }

        public DateTime GetValueAsDateTime(string fieldName)
        {
            object value = GetValueAsObject(fieldName);
            // Empty text gives DateTime.MinValue; other values are converted with the invariant
            // culture.
            return string.IsNullOrEmpty(value.ToString()) ? DateTime.MinValue : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same as GetValueAsDateTime, except that a value equal to the OLE Automation zero date is
        /// also returned as DateTime.MinValue. Zero dates and empty dates therefore look alike to
        /// callers.
        /// </summary>
        public DateTime GetValueAsDateTimeEx(string fieldName)
        {
            object value = GetValueAsObject(fieldName);

            if (string.IsNullOrEmpty(value.ToString()))
            {
                return DateTime.MinValue;
            }

            var parserDate = Convert.ToDateTime(value, CultureInfo.InvariantCulture);

            if (parserDate == new DateTime(1899, 12, 30))
            {
                parserDate = DateTime.MinValue;
            }
            return parserDate;
        }

        public int GetValueAsInteger(string fieldName)
        {
            object value = GetValueAsObject(fieldName);
            // Empty text gives 0; a string that does not hold an integer makes Convert.ToInt32
            // throw FormatException.
            return string.IsNullOrEmpty(value.ToString()) ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public double GetValueAsDouble(string fieldName)
        {
            object value = GetValueAsObject(fieldName);
            return string.IsNullOrEmpty(value.ToString()) ? 0 : Convert.ToDouble(value, CultureInfo.InvariantCulture);

        }

        public B1Time GetValueAsB1Time(string fieldName)
        {
            // The text is padded with zeros to at least four characters before B1Time receives it,
            // so 930 becomes 0930 and an empty value becomes 0000.
            return new B1Time(GetValueAsString(fieldName).PadLeft(4, '0'));
        }

        /// <summary>
        /// Returns the first column of the first row, or string.Empty when the query returns no
        /// rows; the scalar getters below all build on this.
        /// </summary>
        private static object GetObjectValueFromSql(string sql)
        {
            object lockObject = new object();

            lock (lockObject)
            {
                try
                {
                    var rs = DoQuery(sql);
                    return rs.EoF ? string.Empty : rs[0].Value;
                }
                finally
                {
                    GC.Collect();
                }
            }
        }

        public static string GetStringValueFromSQL(string sql)
        {
            return GetObjectValueFromSql(sql).ToString();
        }

        public static B1Time GetB1TimeValueFromSql(string sql)
        {
            string temp = GetStringValueFromSQL(sql);

            // Empty text yields B1Time(0, 0) here, whereas GetValueAsB1Time passes 0000 to the
            // string constructor. Other text is padded the same way, so 815 becomes 0815.
            return !string.IsNullOrEmpty(temp) ? new B1Time(temp.PadLeft(4, '0')) : new B1Time(0, 0);
        }

        public static int GetIntegerValueFromSQL(string sql)
        {
            object value = GetObjectValueFromSql(sql);
            return string.IsNullOrEmpty(value.ToString()) ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static double GetDoubleValueFromSQL(string sql)
        {
            object value = GetObjectValueFromSql(sql);
            return string.IsNullOrEmpty(value.ToString()) ? 0D : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public static DateTime GetDateTimeValueFromSQL(string sql)
        {
            object value = GetObjectValueFromSql(sql);
            // Parses with the current culture, unlike GetValueAsDateTime, which uses the invariant
            // culture.
            return string.IsNullOrEmpty(value.ToString()) ? DateTime.MinValue : Convert.ToDateTime(value);
        }

        public static DateTime GetDateTimeValueFromSQLEx(string sql)
        {
            object value = GetObjectValueFromSql(sql);

            if (string.IsNullOrEmpty(value.ToString()))
            {
                return DateTime.MinValue;
            }

            // Also uses the current culture; the OLE Automation zero date maps to
            // DateTime.MinValue, as in GetValueAsDateTimeEx.
            var parserDate = Convert.ToDateTime(value);

            if (parserDate == new DateTime(1899, 12, 30))
            {
                parserDate = DateTime.MinValue;
            }
            return parserDate;
        }

        public static int GetNextAutoCode(string userTable)
        {
            if (!userTable.StartsWith("[@"))
            {
                throw new Exception("When calling getNextAutoCode the table must be written [@TABLENAME]: " + userTable);
            }

            return GetIntegerValueFromSQL(string.Format("SELECT MAX(CAST(code AS INT))+1 as nextcode FROM {0} WHERE ISNUMERIC(Code)=1", userTable));
        }

        public static string GetNextAutoCodeWithLeadingZeroes(string userTable)
        {
            int nextCode = GetNextAutoCode(userTable);
            return AddZeroesToNextCode(nextCode);
        }

        /// <summary>
        /// Pads to eight digits, so 6 becomes 00000006; a number with more than eight digits is
        /// returned unchanged.
        /// </summary>
        public static string AddZeroesToNextCode(int nextCode)
        {
            return nextCode.ToString().PadLeft(8, '0');
        }
    }



}
