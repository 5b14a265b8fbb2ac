/*
 * Wraps a SAPbouiCOM DataTable so its cells can be read and written as typed values. Booleans are
 * stored as "Y"/"N", and errors are rethrown with the column, value or SQL in the message. On top
 * of this it maps IB1Object instances to and from table rows: ObjectGeneratorHelper supplies each
 * mapped property with its column Uid and value type, and the form's table is found through the
 * Uid in the class attribute. Loading either merges generated XML behind the rows already held or
 * appends rows and fills them cell by cell, and ObjectGenerator<T> reads rows back into new T
 * instances.
 */
namespace SBO.UI.FormItems
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using SAPbouiCOM;
    using B1ColumnValueType = B1DataTableColumn.B1ColumnValueType;

    /// <summary>
    /// Holds only the reference to the wrapped table, so every member reads or writes straight
    /// through to it, and wrappers over the same table see the same data.
    /// </summary>
    public class B1DataTable
    {
        private readonly DataTable _innerDataTable;

        public B1DataTable(DataTable dataTable)
        {
            _innerDataTable = dataTable;
        }

        public DataTable InnerDataTable
        {
            get { return _innerDataTable; }
        }

        public void Clear()
        {
            _innerDataTable.Clear();
        }

        /// <summary>
        /// Builds a new B1DataRows on every access, so a loop that tests Rows.Count on each pass
        /// creates one per test.
        /// </summary>
        public B1DataRows Rows
        {
            get { return new B1DataRows(this); }
        }

        public bool IsEmpty
        {
            get { return InnerDataTable.IsEmpty; }
        }

        /// <summary>
        /// Any failure is rethrown as a plain Exception whose message is the original text followed
        /// by the query, for example "bad column: SQL: SELECT 1".
        /// </summary>
        public void ExecuteQuery(string sql)
        {
            try
            {
                _innerDataTable.ExecuteQuery(sql);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("{0}: SQL: {1}", e.Message, sql));
            }
        }

        public string UniqueId
        {
            get { return _innerDataTable.UniqueID; }
        }

        // String
        public string GetValueAsString(string columnUid, int rowIndex)
        {
            // Calls ToString on whatever object the cell holds, so numbers and dates come back as
            // text in the current culture.
            return _innerDataTable.GetValue(columnUid, rowIndex).ToString();
        }

        /// <summary>
        /// Reads the first row, e.g. the first object a choose-from-list returned.
        /// </summary>
        public string GetValueAsString(string columnUid)
        {
            return GetValueAsString(columnUid, 0);
        }

        // Bool
        public bool GetValueAsBoolean(string columnUid, int rowIndex)
        {
            // Returns true only when the upper-cased cell text is "Y": "Y" and "y" give true,
            // while "N", an empty cell or any other text give false. This matches what the bool
            // SetValue overloads write.
            return _innerDataTable.GetValue(columnUid, rowIndex).ToString().ToUpperInvariant() == "Y";
        }

        // Date
        public DateTime GetValueAsDateTime(string columnUid, int rowIndex)
        {
            // Convert.ToDateTime returns a DateTime cell unchanged and parses a string cell with
            // the current culture.
            return Convert.ToDateTime(_innerDataTable.GetValue(columnUid, rowIndex));
        }

        // Integer
        public int GetValueAsInteger(string columnUid, int rowIndex)
        {
            // Uses the invariant culture for string cells. A fractional number is rounded to the
            // nearest integer with ties going to even, so 2.5 gives 2 and 3.5 gives 4, and a value
            // outside the int range throws OverflowException.
            return Convert.ToInt32(_innerDataTable.GetValue(columnUid, rowIndex), CultureInfo.InvariantCulture);
        }

        // Double
        public double GetValueAsDouble(string columnUid, int rowIndex)
        {
            // String cells are parsed with the invariant culture, so "1.5" reads as 1.5 whatever
            // the machine's decimal separator is.
            return Convert.ToDouble(_innerDataTable.GetValue(columnUid, rowIndex), CultureInfo.InvariantCulture);
        }

        // String
        public string GetValueAsString(int columnIndex, int rowIndex)
        {
            // The index overloads below convert exactly like the Uid overloads above but address
            // the column by its position.
            return _innerDataTable.GetValue(columnIndex, rowIndex).ToString();
        }

        // Bool
        public bool GetValueAsBoolean(int columnIndex, int rowIndex)
        {
            return _innerDataTable.GetValue(columnIndex, rowIndex).ToString().ToUpperInvariant() == "Y";
        }

        // Date
        public DateTime GetValueAsDateTime(int columnIndex, int rowIndex)
        {
            return Convert.ToDateTime(_innerDataTable.GetValue(columnIndex, rowIndex));
        }

        // Integer
        public int GetValueAsInteger(int columnIndex, int rowIndex)
        {
            return Convert.ToInt32(_innerDataTable.GetValue(columnIndex, rowIndex), CultureInfo.InvariantCulture);
        }

        // Double
        public double GetValueAsDouble(int columnIndex, int rowIndex)
        {
            return Convert.ToDouble(_innerDataTable.GetValue(columnIndex, rowIndex), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The value is passed on unconverted. Any failure is rethrown as an Exception naming the
        /// column Uid, the value and the original message.
        /// </summary>
        public void SetValue(string columnUid, int rowIndex, object value)
        {
            try
            {
                _innerDataTable.SetValue(columnUid, rowIndex, value);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error setting datatable value for column: '{0}' with value: '{1}' ({2})", columnUid, value, e.Message));
            }
        }

        /// <summary>
        /// Writes "Y" for true and "N" for false, the text GetValueAsBoolean reads back; the error
        /// message shows the same text.
        /// </summary>
        public void SetValue(string columnUid, int rowIndex, bool value)
        {
            try
            {
                _innerDataTable.SetValue(columnUid, rowIndex, (value) ? "Y" : "N");
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error setting datatable value for column: '{0}' with value: '{1}' ({2})", columnUid, (value) ? "Y" : "N", e.Message));
            }
        }

        public void SetValue(int columnIndex, int rowIndex, object value)
        {
            try
            {
                _innerDataTable.SetValue(columnIndex, rowIndex, value);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error setting datatable value for index: '{0}' with value: '{1}' ({2})", columnIndex, value, e.Message));
            }
        }

        public void SetValue(int columnIndex, int rowIndex, bool value)
        {
            try
            {
                _innerDataTable.SetValue(columnIndex, rowIndex, (value) ? "Y" : "N");
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error setting datatable value for index: '{0}' with value: '{1}' ({2})", columnIndex, (value) ? "Y" : "N", e.Message));
            }
        }

        public void CopyFrom(DataTable source)
        {
            _innerDataTable.CopyFrom(source);
        }

        /// <summary>
        /// LoadDataViaXml calls this with dxs_DataOnly to capture the rows already held before it
        /// merges new ones behind them.
        /// </summary>
        public string SerializeAsXml(BoDataTableXmlSelect dataTableXmlSelect)
        {
            return InnerDataTable.SerializeAsXML(dataTableXmlSelect);
        }

        public void LoadSerializedXml(BoDataTableXmlSelect dataTableXmlSelect, string xml)
        {
            InnerDataTable.LoadSerializedXML(dataTableXmlSelect, xml);
        }

        public string GetSchema()
        {
            return InnerDataTable.GetSchema();
        }

        public string GetAsXml()
        {
            return _innerDataTable.GetAsXML();
        }

        public DataColumns Columns
        {
            get { return _innerDataTable.Columns; }
        }

        public void LoadFromXml(string xml)
        {
            _innerDataTable.LoadFromXML(xml);
        }

        public object GetValue(string columnUid, int rowIndex)
        {
            return _innerDataTable.GetValue(columnUid, rowIndex);
        }

        public object GetValue(int columnIndex, int rowIndex)
        {
            return _innerDataTable.GetValue(columnIndex, rowIndex);
        }

        /// <summary>
        /// Loads the b1 data table with the given rows (Uses XML instead of code)
        /// </summary>
        /// <param name="data">The data.</param>
        public void LoadData(List<B1DataTableRow> data)
        {
            // The generated XML carries this table's own Uid. The given rows are loaded as they
            // are, with no merge of the rows the table already holds as LoadDataViaXml does.
            LoadSerializedXml(BoDataTableXmlSelect.dxs_DataOnly, ConvertResultToXml(data, UniqueId));
        }

        /// <summary>
        ///     Converts the specified result to XML.
        /// </summary>
        /// <param name="result"> The query result. </param>
        /// <param name="dataTableUid"> UID of the data table. </param>
        /// <returns> System.String. </returns>
        private static string ConvertResultToXml(IEnumerable<B1DataTableRow> result, string dataTableUid)
        {
            // Builds the XML as text, with one Row per item and one Cell per column that item
            // holds, so a column missing from a row gets no Cell at all.
            var sb = new System.Text.StringBuilder();
            sb.AppendFormat("<?xml version=\"1.0\" encoding=\"utf-16\" ?>");
            sb.AppendFormat("<DataTable Uid=\"{0}\">", dataTableUid);
            sb.AppendFormat("<Rows>");
            string value;
            foreach (var row in result)
            {
                sb.AppendFormat("<Row>");
                sb.AppendFormat("<Cells>");
                foreach (var column in row.Columns)
                {
                    sb.AppendFormat("<Cell>");
                    sb.AppendFormat("<ColumnUid>{0}</ColumnUid>", column.Uid);
                    // Values are written in a culture-independent form: numbers with the invariant
                    // culture (1234.5 as "1234.5"), booleans as "Y"/"N", and dates as eight digits
                    // of year, month and day with no time. Any other type throws
                    // ArgumentOutOfRangeException.
                    switch (column.Type)
                    {
                        case (B1ColumnValueType.String):
                            value = column.ValueAsString;
                            break;
                        case (B1ColumnValueType.Integer):
                            value = column.ValueAsInteger.ToString(CultureInfo.InvariantCulture);
                            break;
                        case (B1ColumnValueType.Double):
                            value = column.ValueAsDouble.ToString(CultureInfo.InvariantCulture);
                            break;
                        case (B1ColumnValueType.Bool):
                            value = (column.ValueAsBoolean) ? "Y" : "N";
                            break;
                        case (B1ColumnValueType.Date):
                            value = column.ValueAsDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    sb.AppendFormat("<Value>{0}</Value>", TransformIllegalXmlChars(value));
                    sb.AppendFormat("</Cell>");
                }
                sb.AppendFormat("</Cells>");
                sb.AppendFormat("</Row>");
            }
            sb.AppendFormat("</Rows>");
            sb.AppendFormat("</DataTable>");
            return sb.ToString();
        }

        /// <summary>
        /// Each special character first becomes a "$AND$" placeholder entity, "&amp;" is handled
        /// after the other four, and only then do placeholders turn into "&amp;"; writing "&amp;"
        /// directly would let the "&amp;" step escape the entities just made. Example:
        /// "a&lt;b&amp;c" becomes "a$AND$lt;b&amp;c", then "a$AND$lt;b$AND$amp;c", then
        /// "a&amp;lt;b&amp;amp;c".
        /// </summary>
        private static string TransformIllegalXmlChars(string data)
        {
            return data.Replace("<", "$AND$lt;").Replace(">", "$AND$gt;").Replace("'", "$AND$apos;")
                .Replace("\"", "$AND$quot;").Replace("&", "$AND$amp;").Replace("$AND$", "&");
        }

        /// <summary>
        /// Only types implementing IB1Object are accepted. The Uid from the type's Data class
        /// attribute picks the table from the form's DataTables, so a class whose attribute gives
        /// "DT_0" reads eventForm.DataTables["DT_0"].
        /// </summary>
        private static B1DataTable GetDataTableFromObject(B1Form eventForm, Type type)
        {
            if (!typeof(IB1Object).IsAssignableFrom(type))
            {
                throw new Exception("T does not have the correct interface implementation");
            }
            var information = ObjectGeneratorHelper.GetInformationFromClassAttribute(type, B1ClassIdentifierType.Data);
            return eventForm.DataTables[information.Uid];
        }

        /// <summary>
        /// Turns rows into new instances of T, which therefore needs a parameterless constructor.
        /// Each row becomes one T whose mapped properties are filled from the columns named in the
        /// property map.
        /// </summary>
        public static class ObjectGenerator<T> where T : new()
        {
            public static List<T> GetRecords(B1Form eventForm)
            {
                B1DataTable dt = GetDataTableFromObject(eventForm, typeof(T));
                return GetRecords(dt);
            }

            /// <summary>
            /// Throws when no table is given. The property map is fetched once and reused for every
            /// row; row i becomes list item i, and an empty table gives an empty list.
            /// </summary>
            public static List<T> GetRecords(B1DataTable dt)
            {
                if (dt == null)
                {
                    throw new Exception("B1DataTable was not found");
                }
                var list = new List<T>();
                List<ObjectGeneratorHelper.PropertyMap> propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(typeof(T), B1PropertyIdentifierType.DataColumn);
                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    T @object = new T();
                    GetValues(dt, i, @object, propertyMap);
                    list.Add(@object);
                }
                return list;
            }

            public static T GetRecord(B1Form eventForm, int index)
            {
                B1DataTable dt = GetDataTableFromObject(eventForm, typeof(T));
                return GetRecord(dt, index);
            }

            /// <summary>
            /// The index is not checked here; the wrapped table decides what an out-of-range row
            /// does.
            /// </summary>
            public static T GetRecord(B1DataTable dt, int index)
            {
                if (dt == null)
                {
                    throw new Exception("B1DataTable was not found");
                }
                T @object = new T();
                List<ObjectGeneratorHelper.PropertyMap> propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(typeof(T), B1PropertyIdentifierType.DataColumn);
                GetValues(dt, index, @object, propertyMap);
                return @object;
            }

            /// <summary>
            /// Each mapped property is set by reflection from the column with the map's Uid in the
            /// given row. Enum properties receive the cell's integer and Object properties its
            /// text, while a B1Time mapping always throws.
            /// </summary>
            private static void GetValues(B1DataTable dt, int index, T @object, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap)
            {
                foreach (ObjectGeneratorHelper.PropertyMap map in propertyMap)
                {
                    switch (map.ValueType)
                    {
                        case (B1ValueType.String):
                            map.PropertyInfo.SetValue(@object, dt.GetValueAsString(map.PropertyIdentifier.Uid, index), null);
                            break;
                        case (B1ValueType.Integer):
                            map.PropertyInfo.SetValue(@object, dt.GetValueAsInteger(map.PropertyIdentifier.Uid, index), null);
                            break;
                        case (B1ValueType.Enum):
                            map.PropertyInfo.SetValue(@object, dt.GetValueAsInteger(map.PropertyIdentifier.Uid, index), null);
                            break;
                        case (B1ValueType.Double):
                            map.PropertyInfo.SetValue(@object, dt.GetValueAsDouble(map.PropertyIdentifier.Uid, index), null);
                            break;
                        case (B1ValueType.DateTime):
                            map.PropertyInfo.SetValue(@object, dt.GetValueAsDateTime(map.PropertyIdentifier.Uid, index), null);
                            break;
                        case (B1ValueType.B1Time):
                            throw new Exception("Could not convert B1DataTableColumn to B1Time as the underlying structure does not support the value type");
                        case (B1ValueType.Boolean):
                            map.PropertyInfo.SetValue(@object, dt.GetValueAsBoolean(map.PropertyIdentifier.Uid, index), null);
                            break;
                        case (B1ValueType.Object):
                            map.PropertyInfo.SetValue(@object, dt.GetValueAsString(map.PropertyIdentifier.Uid, index), null);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        /// <summary>
        /// Loads all data into the data table that belongs to the type of the first IB1Object in objects
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="objects">The objects.</param>
        public static void LoadData(B1Form eventForm, IEnumerable<IB1Object> objects, bool clearBeforeAddingRecords, B1DataTableLoadMethod loadMethod)
        {
            // Only the first object's type selects the table, so the sequence should hold one
            // type. An empty sequence does nothing, not even the requested clear, and the instance
            // LoadData enumerates the sequence again.
            IB1Object exampleObject = objects.FirstOrDefault();
            if (exampleObject != null)
            {
                B1DataTable dt = GetDataTableFromObject(eventForm, exampleObject.GetType());
                dt.LoadData(objects, clearBeforeAddingRecords, loadMethod);
            }
        }

        public void LoadData(IEnumerable<IB1Object> objects, bool clearBeforeAddingRecords, B1DataTableLoadMethod loadMethod)
        {
            // Clearing happens before the empty check, so passing no objects with
            // clearBeforeAddingRecords true still empties the rows.
            if (clearBeforeAddingRecords)
            {
                Rows.Clear();
            }
            IB1Object exampleObject = objects.FirstOrDefault();
            if (exampleObject != null)
            {
                // The property map comes from the first object's runtime type and is applied to
                // every object, so the others are expected to be of that type.
                List<ObjectGeneratorHelper.PropertyMap> propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(exampleObject.GetType(), B1PropertyIdentifierType.DataColumn);
                // Both paths keep the existing rows: Code appends rows and fills them one cell at
                // a time, while Xml merges the new rows behind the serialized old ones in a single
                // load. Any other value throws.
                switch (loadMethod)
                {
                    case B1DataTableLoadMethod.Code:
                        LoadDataViaCode(objects, propertyMap);
                        break;
                    case B1DataTableLoadMethod.Xml:
                        LoadDataViaXml(objects, propertyMap);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("loadMethod");
                }
            }
        }

        private void LoadDataViaXml(IEnumerable<IB1Object> objects, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap)
        {
            // Builds one B1DataTableRow per object, with a column only for properties whose value
            // is not null, so those cells are absent from the generated XML.
            var list = new List<B1DataTableRow>();
            foreach (IB1Object obj in objects)
            {

                var cols = new List<B1DataTableColumn>();
                foreach (ObjectGeneratorHelper.PropertyMap map in propertyMap)
                {
                    object value = map.PropertyInfo.GetValue(obj, null);
                    if (value != null)
                    {
                        B1DataTableColumn col;
                        switch (map.ValueType)
                        {
                            case (B1ValueType.String):
                                col = new B1DataTableColumn(map.PropertyIdentifier.Uid, (string)value);
                                break;
                            case (B1ValueType.Integer):
                                col = new B1DataTableColumn(map.PropertyIdentifier.Uid, (int)value);
                                break;
                            // The cast to int unboxes an enum only when its underlying type is
                            // int.
                            case (B1ValueType.Enum):
                                col = new B1DataTableColumn(map.PropertyIdentifier.Uid, (int)value);
                                break;
                            case (B1ValueType.Double):
                                col = new B1DataTableColumn(map.PropertyIdentifier.Uid, (double)value);
                                break;
                            case (B1ValueType.DateTime):
                                col = new B1DataTableColumn(map.PropertyIdentifier.Uid, (DateTime)value);
                                break;
                            case (B1ValueType.B1Time):
                                throw new Exception("Could not convert B1DataTableColumn to B1Time as the underlying structure does not support the value type");
                            case (B1ValueType.Boolean):
                                col = new B1DataTableColumn(map.PropertyIdentifier.Uid, (bool)value);
                                break;
                            // Object-mapped values are cast to string, so they must hold a string
                            // or the cast throws InvalidCastException.
                            case (B1ValueType.Object):
                                col = new B1DataTableColumn(map.PropertyIdentifier.Uid, (string)value);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        cols.Add(col);
                    }
                }
                list.Add(new B1DataTableRow(cols));
            }
            // DataOnly XML replaces the rows, so the rows the table still holds (it was not
            // cleared) are loaded again ahead of the new ones.
            var xml = System.Xml.Linq.XElement.Parse(SerializeAsXml(BoDataTableXmlSelect.dxs_DataOnly));
            // The new rows are generated as a separate XML document, and only the children of its
            // Rows element are moved behind the existing ones; the serialized table must contain a
            // Rows element. For example, a table holding 3 rows plus 2 objects ends with 5 rows,
            // the new ones last.
            xml.Element("Rows").Add(System.Xml.Linq.XElement.Parse(ConvertResultToXml(list, UniqueId)).Element("Rows").Elements());
            LoadSerializedXml(BoDataTableXmlSelect.dxs_DataOnly, xml.ToString());
        }

        /// <summary>
        /// Appends rows, then writes cells by index starting at the first appended row, so
        /// existing rows are kept when the table is not cleared.
        /// </summary>
        private void LoadDataViaCode(IEnumerable<IB1Object> objects, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap)
        {
            // i starts at the old row count, so with 3 existing rows and 2 objects, Rows.Add(2)
            // creates rows 3 and 4 and the loop writes exactly those. The objects sequence is
            // enumerated twice, by Count and by the loop, and must yield the same items both
            // times.
            var i = Rows.Count;
            Rows.Add(objects.Count());
            foreach (IB1Object obj in objects)
            {
                foreach (ObjectGeneratorHelper.PropertyMap map in propertyMap)
                {
                    object value = map.PropertyInfo.GetValue(obj, null);
                    if (value != null)
                    {
                        // Overload resolution matters here: only the bool case reaches the
                        // SetValue overload that writes "Y"/"N". String, int, enum, double,
                        // DateTime and Object values all go to the object overload unchanged, and
                        // a null value leaves the new row's cell untouched.
                        switch (map.ValueType)
                        {
                            case (B1ValueType.String):
                                this.SetValue(map.PropertyIdentifier.Uid, i, (string)value);
                                break;
                            case (B1ValueType.Integer):
                                this.SetValue(map.PropertyIdentifier.Uid, i, (int)value);
                                break;
                            case (B1ValueType.Enum):
                                this.SetValue(map.PropertyIdentifier.Uid, i, (int)value);
                                break;
                            case (B1ValueType.Double):
                                this.SetValue(map.PropertyIdentifier.Uid, i, (double)value);
                                break;
                            case (B1ValueType.DateTime):
                                this.SetValue(map.PropertyIdentifier.Uid, i, (DateTime)value);
                                break;
                            case (B1ValueType.B1Time):
                                throw new Exception("Could not convert B1DataTableColumn to B1Time as the underlying structure does not support the value type");
                            case (B1ValueType.Boolean):
                                this.SetValue(map.PropertyIdentifier.Uid, i, (bool)value);
                                break;
                            case (B1ValueType.Object):
                                this.SetValue(map.PropertyIdentifier.Uid, i, value);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                }
                // i advances once per object, even when all its values were null, so the object at
                // position n always lands in row (old count + n).
                i++;
            }
        }
    }
}
