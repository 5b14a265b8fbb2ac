/*
 * Lets a B1DBDatasource be walked with foreach, one row at a time, by moving the datasource's own
 * Offset. Each GetEnumerator call creates a fresh enumerator, and that enumerator advances Offset.
 * Each Current is a row view that reads and writes through the datasource at whatever Offset holds
 * at that moment. A row object therefore stands for the current position rather than a fixed row,
 * and enumerating leaves Offset on the last row visited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    // ReSharper disable once InconsistentNaming
    public class B1DBDatasourceEnumearble : IEnumerable<B1DBDatasourceRow>
    {
        private readonly B1DBDatasource _b1DbDatasource;

        internal B1DBDatasourceEnumearble(B1DBDatasource b1DbDatasource)
        {
            _b1DbDatasource = b1DbDatasource;
        }

        public IEnumerator<B1DBDatasourceRow> GetEnumerator()
        {
            return new B1DBDatasourceEnumerator(_b1DbDatasource);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    // ReSharper disable once InconsistentNaming
    public class B1DBDatasourceEnumerator : IEnumerator<B1DBDatasourceRow>
    {
        private readonly B1DBDatasource _b1DbDatasource;

        /// <summary>
        /// Counts the rows visited so far; the row in use is _counter - 1.
        /// </summary>
        private int _counter;

        internal B1DBDatasourceEnumerator(B1DBDatasource b1DbDatasource)
        {
            _b1DbDatasource = b1DbDatasource;
            _counter = 0;
        }

        #region Implementation of IDisposable

        public void Dispose()
        {
            
        }

        #endregion

        #region Implementation of IEnumerator

        /// <summary>
        /// Size is read on every call. With Size 3, three calls set Offset to 0, 1 and 2 and return
        /// true, and the fourth returns false with Offset left at 2. With Size 0 the first call
        /// returns false and Offset is not touched.
        /// </summary>
        public bool MoveNext()
        {
            if (_counter < _b1DbDatasource.Size)
            {
                _counter = _counter + 1;
                _b1DbDatasource.Offset = _counter - 1;
                return true;
            }
            return false;
        }

        public void Reset()
        {
            _b1DbDatasource.Offset = 0;
        }

        /// <summary>
        /// Each read makes a new row object. None of them stores a row number, so all of them
        /// follow Offset.
        /// </summary>
        public B1DBDatasourceRow Current
        {
            get
            {
                return new B1DBDatasourceRow(_b1DbDatasource);
            }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        #endregion
    }

    // ReSharper disable once InconsistentNaming
    public class B1DBDatasourceRow
    {
        /// <summary>
        /// Every getter and setter forwards with the same field name and acts on the row at the
        /// datasource's current Offset.
        /// </summary>
        private readonly B1DBDatasource _b1DbDatasource;

        internal B1DBDatasourceRow(B1DBDatasource b1DbDatasource)
        {
            _b1DbDatasource = b1DbDatasource;
        }

        public string GetValueAsString(string field)
        {
            return _b1DbDatasource.GetValueAsString(field);
        }

        public int GetValueAsInteger(string field)
        {
            return _b1DbDatasource.GetValueAsInteger(field);
        }

        public double GetValueAsDouble(string field)
        {
            return _b1DbDatasource.GetValueAsDouble(field);
        }

        public DateTime GetValueAsDateTime(string field)
        {
            return _b1DbDatasource.GetValueAsDateTime(field);
        }

        public bool GetValueAsBoolean(string field)
        {
            return _b1DbDatasource.GetValueAsBoolean(field);
        }

        public Businesslogic.B1Time GetValueAsB1Time(string field)
        {
            return _b1DbDatasource.GetValueAsB1Time(field);
        }

        public void SetValue(string field, string value)
        {
            _b1DbDatasource.SetValue(field, value);
        }

        public void SetValue(string field, int value)
        {
            _b1DbDatasource.SetValue(field, value);
        }

        public void SetValue(string field, double value)
        {
            _b1DbDatasource.SetValue(field, value);
        }

        public void SetValue(string field, bool value)
        {
            _b1DbDatasource.SetValue(field, value);
        }

        public void SetValue(string field, DateTime value)
        {
            _b1DbDatasource.SetValue(field, value);
        }

        public void SetValue(string field, Businesslogic.B1Time value)
        {
            _b1DbDatasource.SetValue(field, value);
        }
    }
}
