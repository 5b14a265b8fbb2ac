using System;
using SBO.DI;

namespace SBO.DataAccess.DI
{
    /// <summary>
    /// The first row of a B1Recordset as an IDataLayerRecord. With no row the values read as
    /// empty, 0 or DateTime.MinValue, as B1Recordset gives them at its end.
    /// </summary>
    internal class B1RecordsetDataLayerRecord : IDataLayerRecord
    {
        private readonly B1Recordset _recordset;

        public B1RecordsetDataLayerRecord(B1Recordset recordset)
        {
            _recordset = recordset;
        }

        public string GetValueAsString(string uid)
        {
            return _recordset.GetValueAsString(uid);
        }

        public int GetValueAsInteger(string uid)
        {
            return _recordset.GetValueAsInteger(uid);
        }

        public double GetValueAsDouble(string uid)
        {
            return _recordset.GetValueAsDouble(uid);
        }

        /// <summary>
        /// 1899-12-30, the DI API's empty date, reads as DateTime.MinValue.
        /// </summary>
        public DateTime GetValueAsDateTime(string uid)
        {
            return _recordset.GetValueAsDateTimeEx(uid);
        }

        public bool GetValueAsBoolean(string uid)
        {
            return _recordset.GetValueAsBoolean(uid);
        }

        public void Close()
        {
            GC.Collect();
        }

        public bool HasRow
        {
            get { return _recordset.RecordCount > 0; }
        }
    }
}
