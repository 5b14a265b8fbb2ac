/*
 * Wraps a script value as its raw string and converts it on demand to bool, int, double or date.
 * Each Is/Get pair parses the string the same way. Every getter except GetDateTimeValue swallows
 * parse failures and returns false or zero, so callers use the Is methods when a real zero must be
 * told apart from bad input.
 */
using System;
using System.Globalization;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    public class Value
    {
        /// <summary>
        /// Shared instances whose strings parse back through GetBoolValue to false and true.
        /// </summary>
        public static readonly Value FalseValue = new Value("false");
        public static readonly Value TrueValue = new Value("true");
        private readonly string _value;

        public Value(string val)
        {
            _value = val;
        }

        public Value(int val)
        {
            _value = val.ToString();
        }

        /// <summary>
        /// Convert.ToBoolean accepts only "true" or "false" in any letter case; other text such as
        /// "1" or "yes" throws and yields false here.
        /// </summary>
        public bool GetBoolValue()
        {
            try
            {
                return Convert.ToBoolean(_value);
            }
            catch
            {
            }
            return false;
        }

        public bool IsInt()
        {
            // Needed because Convert.ToInt32 turns a null string into 0 without throwing, which
            // would report null as an integer.
            if (string.IsNullOrEmpty(_value))
            {
                return false;
            }
            try
            {
                Convert.ToInt32(_value, CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
            }
            return false;
        }

        public bool IsDouble()
        {
            if (string.IsNullOrEmpty(_value))
            {
                return false;
            }
            try
            {
                // A comma becomes a dot, so "3,5" parses as 3.5, but "1,000.5" becomes "1.000.5"
                // and fails.
                Convert.ToDouble(_value.Replace(",", "."), CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
            }
            return false;
        }

        public int GetIntValue()
        {
            try
            {
                // Text out of Int32 range, such as "3000000000", throws OverflowException and
                // falls through to 0, the same as unparsable text.
                return Convert.ToInt32(_value, CultureInfo.InvariantCulture);
            }
            catch
            {
            }
            return 0;
        }

        public double GetDoubleValue()
        {
            try
            {
                // A null value throws on Replace, and that is caught here too, giving 0.
                return Convert.ToDouble(_value.Replace(",", "."), CultureInfo.InvariantCulture);
            }
            catch
            {
            }
            return 0;
        }

        public override string ToString()
        {
            return GetStringValue();
        }

        public string GetStringValue()
        {
            return _value;
        }

        public bool IsDateTime()
        {
            try
            {
                DateTime.ParseExact(_value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Unlike the other getters this throws FormatException for text not in yyyy-MM-dd form, so
        /// check IsDateTime first.
        /// </summary>
        public DateTime GetDateTimeValue()
        {
            return DateTime.ParseExact(_value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
