/*
 * Reads typed column values by name from the current row of a SqlDataReader, turning null or empty
 * values into the type's default.
 */
using System;
using System.Data.SqlClient;
using System.Globalization;

namespace SBO.DataAccess.AdoNet
{
    public class AdoNetDataLayerRecord : IDataLayerRecord
    {
        private readonly SqlDataReader _reader;

        public AdoNetDataLayerRecord(SqlDataReader reader)
        {
            _reader = reader;
        }

        public string GetValueAsString(string uid)
        {
            var value = GetValueAsObject(_reader, uid);
            // A database NULL arrives as DBNull, whose text is empty, so it becomes an empty
            // string.
            return value != null && !string.IsNullOrEmpty(value.ToString()) ? value.ToString() : string.Empty;
        }

        public int GetValueAsInteger(string uid)
        {
            var value = GetValueAsObject(_reader, uid);
            // Parsing uses the invariant culture; NULL or empty gives 0.
            return value != null && !string.IsNullOrEmpty(value.ToString()) ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : default(int);
        }

        public double GetValueAsDouble(string uid)
        {
            var value = GetValueAsObject(_reader, uid);
            return value != null && !string.IsNullOrEmpty(value.ToString()) ? Convert.ToDouble(value, CultureInfo.InvariantCulture) : default(double);
        }

        public DateTime GetValueAsDateTime(string uid)
        {
            var value = GetValueAsObject(_reader, uid);
            if (value == null || string.IsNullOrEmpty(value.ToString())) return DateTime.MinValue;

            var soleValue = Convert.ToDateTime(value, CultureInfo.InvariantCulture);

            // That fixed date is treated like an empty value and returned as DateTime.MinValue.
            if (soleValue == new DateTime(1899, 12, 30))
                soleValue = DateTime.MinValue;

            return soleValue;
        }

        public bool GetValueAsBoolean(string uid)
        {
            // Only "Y" or "y" gives true; NULL, "N" and any other text give false.
            return GetValueAsString(uid).ToUpperInvariant() == "Y" ? true : false;
        }

        private object GetValueAsObject(SqlDataReader reader, string fieldName)
        {
            return reader[fieldName];
        }

        public void Close()
        {
            _reader.Close();
        }

        public bool HasRow
        {
            // Reports whether the reader has any rows, not whether it is positioned on one.
            get { return _reader.HasRows; }
        }
    }
}
