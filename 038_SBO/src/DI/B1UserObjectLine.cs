/*
 * Wraps one DI API GeneralData record so that callers can read and write its fields by UID. They
 * can use the typed setters and getters, or the indexer, which hands out a B1UserObjectField bound
 * to this line. Numeric and date getters convert with the invariant culture, and Child opens a
 * named child collection of the same record as a new wrapper.
 */
using System;
using System.Globalization;
using SAPbobsCOM;

namespace SBO.DI
{
    public class B1UserObjectLine
    {
        /// <summary>
        /// Every setter, getter and Child call goes straight to this one instance, so all writes
        /// made through any field object of this line reach the same record.
        /// </summary>
        private readonly GeneralData _innerGeneralData;

        internal GeneralData InnerGeneralData
        {
            get
            {
                return _innerGeneralData;
            }
        }

        public B1UserObjectLine(GeneralData innerGeneralData)
        {
            _innerGeneralData = innerGeneralData;
        }

        internal void SetProperty(string fieldUid, string value)
        {
            _innerGeneralData.SetProperty(fieldUid, value);
        }

        internal void SetProperty(string fieldUid, int value)
        {
            _innerGeneralData.SetProperty(fieldUid, value);
        }

        internal void SetProperty(string fieldUid, double value)
        {
            _innerGeneralData.SetProperty(fieldUid, value);
        }

        internal void SetProperty(string fieldUid, DateTime value)
        {
            _innerGeneralData.SetProperty(fieldUid, value);
        }

        internal string GetPropertyAsString(string fieldUid)
        {
            return _innerGeneralData.GetProperty(fieldUid).ToString();
        }

        internal int GetPropertyAsInteger(string fieldUid)
        {
            return Convert.ToInt32(_innerGeneralData.GetProperty(fieldUid), CultureInfo.InvariantCulture);
        }

        internal double GetPropertyAsDouble(string fieldUid)
        {
            // The invariant culture means a string value such as "1.5" is read with '.' as the
            // decimal separator, whatever the regional settings of the machine.
            return Convert.ToDouble(_innerGeneralData.GetProperty(fieldUid), CultureInfo.InvariantCulture);
        }

        internal DateTime GetPropertyAsDateTime(string fieldUid)
        {
            return Convert.ToDateTime(_innerGeneralData.GetProperty(fieldUid), CultureInfo.InvariantCulture);
        }

        public B1UserObjectField this[string fieldUid]
        {
            get
            {
                // A new field object is built on each access and holds only this line and the UID,
                // so nothing is cached between reads.
                return new B1UserObjectField(this, fieldUid);
            }
        }

        internal B1UserObjectChild Child(string lineUid)
        {
            return new B1UserObjectChild(_innerGeneralData.Child(lineUid));
        }
    }
}
