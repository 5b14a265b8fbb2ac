/*
 * Wraps an SAP Business One user data source and offers its ValueEx string as typed values. Each
 * typed getter parses the current string, and each setter writes a string back.
 */
#region USING_DIRECTIVES

using System;
using System.Globalization;

#endregion

namespace SBO.UI.FormItems {
    public class B1UserDatasource {
        private readonly SAPbouiCOM.UserDataSource _innerUds;
        public B1UserDatasource(SAPbouiCOM.UserDataSource innerUds) {
            _innerUds = innerUds;
        }

        public SAPbouiCOM.UserDataSource InnerUds { get { return _innerUds; } }

        public string Uid {
            get { return _innerUds.UID; }
        }

        public int Length {
            get { return _innerUds.Length; }
        }

        public SAPbouiCOM.BoDataType DataType {
            get { return _innerUds.DataType; }
        }

        public string ValueAsString {
            get { return _innerUds.ValueEx; }
            set { _innerUds.ValueEx = value; }
        }

        public int ValueAsInteger {
            get {
                // An empty value reads as 0. Any other non-numeric text makes Convert.ToInt32
                // throw.
                if (_innerUds.ValueEx == String.Empty) return 0;
                return Convert.ToInt32(_innerUds.ValueEx, CultureInfo.InvariantCulture);
            }
            set { _innerUds.ValueEx = value.ToString(CultureInfo.InvariantCulture); }
        }

        public double ValueAsDouble {
            get {
                // An empty value reads as 0.0. Numbers are read and written with the invariant
                // culture, so '.' is always the decimal separator.
                if (_innerUds.ValueEx == String.Empty) return 0.0;
                return Convert.ToDouble(_innerUds.ValueEx, CultureInfo.InvariantCulture);
            }
            set { _innerUds.ValueEx = value.ToString(CultureInfo.InvariantCulture); }
        }

        public bool ValueAsBoolean {
            // Only an exact "Y" reads as true, so "y", "N" or an empty value all read as false.
            get { return _innerUds.ValueEx == "Y"; }
            set { _innerUds.ValueEx = value ? "Y" : "N"; }
        }

        public DateTime ValueAsDateTime {
            get {
                // An empty value reads as DateTime.MinValue. Otherwise the text must be exactly
                // eight digits in year, month, day order, or ParseExact throws.
                if (_innerUds.ValueEx == String.Empty) return DateTime.MinValue;
                return DateTime.ParseExact(_innerUds.ValueEx, "yyyyMMdd", System.Globalization.NumberFormatInfo.InvariantInfo);
            }
            // Writes with the invariant culture's Gregorian calendar, as the getter reads it.
            set { _innerUds.ValueEx = value.ToString("yyyyMMdd", CultureInfo.InvariantCulture); }
        }
    }
}
