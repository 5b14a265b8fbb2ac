/*
 * Wraps one named field of a B1UserObjectLine and exposes it through typed properties. Every
 * getter and setter forwards to that line with the stored field uid, so nothing is cached here and
 * each read sees the line's current value.
 */
using System;

namespace SBO.DI
{
    public class B1UserObjectField
    {
        private readonly B1UserObjectLine _innerGeneralData;
        private readonly string _fieldUid;

        public B1UserObjectField(B1UserObjectLine generalData, string fieldUid)
        {
            _innerGeneralData = generalData;
            _fieldUid = fieldUid;
        }

        public string ValueAsString
        {
            get { return _innerGeneralData.GetPropertyAsString(_fieldUid); }
            set { _innerGeneralData.SetProperty(_fieldUid, value); }
        }

        public bool ValueAsBoolean
        {
            // Reads true only for "Y" or "y"; any other text, such as "N" or "", reads false. The
            // setter writes "Y" or "N" back.
            get { return (_innerGeneralData.GetPropertyAsString(_fieldUid).ToUpperInvariant() == "Y"); }
            set { _innerGeneralData.SetProperty(_fieldUid, value ? "Y" : "N"); }
        }

        public int ValueAsInteger
        {
            get { return _innerGeneralData.GetPropertyAsInteger(_fieldUid); }
            set { _innerGeneralData.SetProperty(_fieldUid, value); }
        }

        public double ValueAsDouble
        {
            get { return _innerGeneralData.GetPropertyAsDouble(_fieldUid); }
            set { _innerGeneralData.SetProperty(_fieldUid, value); }
        }

        public DateTime ValueAsDateTime
        {
            get { return _innerGeneralData.GetPropertyAsDateTime(_fieldUid); }
            set { _innerGeneralData.SetProperty(_fieldUid, value); }
        }
    }
}
