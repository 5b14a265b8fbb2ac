using System;
using System.Globalization;
using SAPbobsCOM;

namespace SBO.Businesslogic.DocumentsHandler.Model
{
    /// <summary>
    /// Value for udf 
    /// </summary>
    public class UdfValue
    {
        #region Properties
        /// <summary>
        /// Holds whatever the chosen constructor stored; the getters convert on demand and may
        /// throw if the stored type does not fit.
        /// </summary>
        private object Value { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Leaves Value null, so every getter except GetValueAsObject throws until a value is
        /// given.
        /// </summary>
        public UdfValue() { }

        public UdfValue(object value)
        {
            Value = value;
        }

        /// <summary>
        /// Method to pass date value for udf
        /// </summary>
        /// <param name="value"> DateTime</param>
        public UdfValue(DateTime value)
        {
            Value = value;
        }

        /// <summary>
        /// Method to pass string value for udf
        /// </summary>
        /// <param name="value"> string</param>
        public UdfValue(string value)
        {
            Value = value;
        }
        /// <summary>
        /// Method to pass bool value for udf
        /// </summary>
        /// <param name="value"> bool</param>
        public UdfValue(bool value)
        {
            // Booleans are stored as "Y" or "N", the form GetValueAsBoolean reads back.
            Value = value ? "Y" : "N";
        }
        /// <summary>
        /// Method to pass double value for udf
        /// </summary>
        /// <param name="value"> double</param>
        public UdfValue(double value)
        {
            Value = value;
        }
        /// <summary>
        /// Method to pass int value for udf
        /// </summary>
        /// <param name="value"> integer</param>
        public UdfValue(int value)
        {
            Value = value;
        }
        #endregion

        #region Get

        /// <summary>
        /// Method to get the value of udf as object;
        /// </summary>
        /// <returns>value of the field as Object</returns>
        public object GetValueAsObject()
        {
            return Value;
        }

        /// <summary>
        /// Method to get the value of udf as string;
        /// </summary>
        /// <returns>value of the field as string</returns>
        public string GetValueAsString()
        {
            // Throws on a null value, which the parameterless constructor or a null string leaves
            // in place.
            return Value.ToString();
        }
        /// <summary>
        /// Method to get the value of udf as bool;
        /// </summary>
        /// <returns>value of the field as boool</returns>
        public bool GetValueAsBoolean()
        {
            // Any value other than "y" or "Y" reads as false, so a stored true bool and the string
            // "Y" both give true.
            return Value.ToString().ToUpperInvariant() == "Y";
        }
        /// <summary>
        /// Method to get the value of udf as DateTime;
        /// </summary>
        /// <returns>value of the field as DateTime</returns>
        public DateTime GetValueAsDateTime()
        {
            // Strings are parsed with invariant culture, so "2024-01-31" works but a
            // culture-specific day-first form may fail or misread.
            return Convert.ToDateTime(Value, CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Method to get the value of udf as int;
        /// </summary>
        /// <returns>value of the field as int</returns>
        public int GetValueAsInteger()
        {
            // Converting a stored double rounds to nearest even, so 2.5 gives 2 and 3.5 gives 4;
            // out-of-range values throw OverflowException.
            return Convert.ToInt32(Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Method to get the value of udf as double;
        /// </summary>
        /// <returns>value of the field as double</returns>
        public double GetValueAsDouble()
        {
            return Convert.ToDouble(Value, CultureInfo.InvariantCulture);
        }
        #endregion
        public override string ToString()
        {
            return Value.ToString();
        }

    }
}
