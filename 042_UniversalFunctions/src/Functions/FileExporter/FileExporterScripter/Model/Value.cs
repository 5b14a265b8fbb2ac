/*
 * Wraps a raw string and offers checks and conversions to int, double and a yyyy-MM-dd date, all
 * using the invariant culture. Each Is check runs the same conversion as its getter and reports
 * whether it threw. The numeric getters return zero on failure, while the date getter throws.
 */
using System.Globalization;
using System;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
   public class Value
    {
       private readonly string _value;

        public Value(string val)
        {
            _value = val;
        }

       public bool IsInt()
        {
            if (string.IsNullOrEmpty(_value)) return false;
            try
            {
                Convert.ToInt32(_value, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public bool IsDouble()
        {
            if (string.IsNullOrEmpty(_value)) return false;
            try
            {
                // The comma is turned into a dot first, so "3,5" reads as 3.5, but "1,234.5"
                // becomes "1.234.5" and fails.
                Convert.ToDouble(_value.Replace(",", "."), CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public int GetIntValue()
        {
            try
            {
                return Convert.ToInt32(_value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
            }
            // Text that won't parse or overflows ends here, so a real "0" looks the same as a
            // failure; call IsInt to tell them apart.
            return 0;
        }

        public double GetDoubleValue()
        {
            try
            {
                // A null value fails at Replace and falls through to 0.0.
                return Convert.ToDouble(_value.Replace(",", "."), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
            }
            return 0.0;
        }

        public override string ToString()
        {
            return _value;
        }

        public string GetStringValue()
        {
            return _value;
        }

       public bool IsDateTime()
       {
           try
           {
               DateTime.ParseExact(this._value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
               return true;
           }
           catch (Exception)
           {
           }
           return false;
       }

       public DateTime GetDateTimeValue()
       {
           // Bad input throws here, so check IsDateTime first.
           return DateTime.ParseExact(this._value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
       }
    }
}
