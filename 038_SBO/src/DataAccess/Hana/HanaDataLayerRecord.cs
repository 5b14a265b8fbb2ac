using System;
using System.Data.Odbc;
using System.Globalization;

namespace SBO.DataAccess.Hana
{
    public class HanaDataLayerRecord : IDataLayerRecord
    {
        private readonly OdbcDataReader _reader;

        /// <summary>
        /// The reader stays owned by the caller until Close is called here.
        /// </summary>
        public HanaDataLayerRecord(OdbcDataReader reader)
        {
            _reader = reader;
        }

        /// <summary>
        /// If the data indicated by is null it will return an empty string
        /// otherwise it will return the string indicated by
        /// </summary>
        /// <param name="uid">Uid indicates the field which will be returned as string</param>
        /// <returns></returns>
        public string GetValueAsString(string uid)
        {
            object returnValue = GetValueAsObject(_reader, uid);

            // Null and empty strings count as missing. A DBNull value turns into "" through
            // ToString, so it counts as missing as well.
            if ((returnValue != null) && !string.IsNullOrEmpty(returnValue.ToString()))
            {
                return returnValue.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// If the data indicated by is null it will return an 0
        /// otherwise it will int.Parse indicated by
        /// </summary>
        /// <param name="uid">Uid indicates the field which will be returned as int</param>
        /// <returns></returns>
        public int GetValueAsInteger(string uid)
        {
            object returnValue = GetValueAsObject(_reader, uid);

            if ((returnValue != null) && !string.IsNullOrEmpty(returnValue.ToString()))
            {
                // Convert throws if the value is non-numeric or outside the int range.
                return Convert.ToInt32(returnValue, CultureInfo.InvariantCulture);
            }

            return 0;
        }

        /// <summary>
        /// If the data indicated by is null it will return an 0
        /// otherwise it will double.Parse indicated by
        /// </summary>
        /// <param name="uid">Uid indicates the field which will be returned as double</param>
        /// <returns></returns>
        public double GetValueAsDouble(string uid)
        {
            object returnValue = GetValueAsObject(_reader, uid);

            if ((returnValue != null) && !string.IsNullOrEmpty(returnValue.ToString()))
            {
                return Convert.ToDouble(returnValue, CultureInfo.InvariantCulture);
            }

            return 0;
        }

        /// <summary>
        /// If the data indicated by is null it will return an DateTime.MinValue
        /// otherwise it will DateTime.Parse indicated by
        /// </summary>
        /// <param name="uid">Uid indicates the field which will be returned as DateTime</param>
        /// <returns></returns>
        public DateTime GetValueAsDateTime(string uid)
        {
            object returnValue = GetValueAsObject(_reader, uid);

            if ((returnValue != null) && !string.IsNullOrEmpty(returnValue.ToString()))
            {
                var date = Convert.ToDateTime(returnValue, CultureInfo.InvariantCulture);

                // 1899-12-30 counts as "no date" and maps to MinValue, the same as a null value.
                if (date == new DateTime(1899, 12, 30))
                {
                    date = DateTime.MinValue;
                }

                return date;
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// If the data indicated by is null or empty it will return false 
        /// otherwise it will String.Parse indicated by and compare it with "Y"
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public bool GetValueAsBoolean(string uid)
        {
            // The comparison is case-insensitive: "y" and "Y" are true, and anything else,
            // including empty, is false.
            return GetValueAsString(uid).ToUpperInvariant() == "Y";
        }

        private object GetValueAsObject(OdbcDataReader reader, string fieldName)
        {
            // An unknown column name throws IndexOutOfRangeException.
            return reader[fieldName];
        }

        /// <summary>
        /// Closes the inner and underlying data reader object/
        /// </summary>
        public void Close()
        {
            _reader.Close();
        }

        public bool HasRow
        {
            get
            {
                // HasRows tells whether the result has any rows at all, not whether the current
                // position holds a row.
                return _reader.HasRows;
            }
        }        
    }
}
