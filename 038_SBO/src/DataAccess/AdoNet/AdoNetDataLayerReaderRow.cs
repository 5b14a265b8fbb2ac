using System;
using System.Data.Common;
using System.Globalization;

namespace SBO.DataAccess.AdoNet
{
    /// <summary>
    /// The current row of an ADO.NET data reader. It wraps the shared reader, so it shows the
    /// reader's current position, not a copy of one row. NULL or empty values map to a default, as
    /// in AdoNetDataLayerRecord.
    /// </summary>
    public class AdoNetDataLayerReaderRow : IDataLayerReaderRow
    {
        private readonly DbDataReader _reader;

        public AdoNetDataLayerReaderRow(DbDataReader reader)
        {
            _reader = reader;
        }

        public object GetValueAsObject(string uid)
        {
            // An unknown column name throws IndexOutOfRangeException.
            return _reader[uid];
        }

        public string GetValueAsString(string uid)
        {
            return GetValueAsString(_reader.GetOrdinal(uid));
        }

        public int GetValueAsInteger(string uid)
        {
            return GetValueAsInteger(_reader.GetOrdinal(uid));
        }

        public double GetValueAsDouble(string uid)
        {
            return GetValueAsDouble(_reader.GetOrdinal(uid));
        }

        public DateTime GetValueAsDateTime(string uid)
        {
            return GetValueAsDateTime(_reader.GetOrdinal(uid));
        }

        public bool GetValueAsBoolean(string uid)
        {
            return GetValueAsBoolean(_reader.GetOrdinal(uid));
        }

        public DataLayerColumnType GetColumnType(string uid)
        {
            return GetColumnType(_reader.GetOrdinal(uid));
        }

        public string GetValueAsString(int index)
        {
            // DBNull.ToString() is empty, so a database NULL comes back as an empty string.
            var value = _reader[index];
            return value != null ? value.ToString() : string.Empty;
        }

        public int GetValueAsInteger(int index)
        {
            var value = GetValueAsString(index);
            return value != string.Empty ? Convert.ToInt32(_reader[index], CultureInfo.InvariantCulture) : 0;
        }

        public double GetValueAsDouble(int index)
        {
            var value = GetValueAsString(index);
            return value != string.Empty ? Convert.ToDouble(_reader[index], CultureInfo.InvariantCulture) : 0;
        }

        public DateTime GetValueAsDateTime(int index)
        {
            if (GetValueAsString(index) == string.Empty) return DateTime.MinValue;

            var date = Convert.ToDateTime(_reader[index], CultureInfo.InvariantCulture);

            // A stored 1899-12-30 counts as no date, the same as NULL.
            return date == new DateTime(1899, 12, 30) ? DateTime.MinValue : date;
        }

        public bool GetValueAsBoolean(int index)
        {
            // Only "Y" in any case is true.
            return GetValueAsString(index).ToUpperInvariant() == "Y";
        }

        /// <summary>
        /// Dates become DateTime, floating and decimal numbers Double, whole numbers Integer, and
        /// every other type String.
        /// </summary>
        public DataLayerColumnType GetColumnType(int index)
        {
            switch (Type.GetTypeCode(_reader.GetFieldType(index)))
            {
                case TypeCode.DateTime:
                    return DataLayerColumnType.DateTime;
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return DataLayerColumnType.Double;
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                    return DataLayerColumnType.Integer;
                default:
                    return DataLayerColumnType.String;
            }
        }

        public string GetColumnName(int index)
        {
            return _reader.GetName(index);
        }

        public string GetColumnName(string uid)
        {
            return _reader.GetName(_reader.GetOrdinal(uid));
        }
    }
}
