using SBO.Businesslogic;
using System;
using System.Globalization;

namespace SBO.DI
{

    /// <summary>
    /// The value of fields in a DI Api object, such as B1Item. I.e. possible values in the speccific
    /// table field. Values are always internally stored as objects, but can be retrieved from the
    /// interface as any of the primitive types.
    /// </summary>
    public class FieldValue
    {
        /// <summary>
        /// The value, when its type is set to B1Time
        /// </summary>
        /// <param name="value">The value as a B1Time</param>
        public FieldValue(B1Time value)
        {
            // Each constructor fixes Type together with Value, and neither can change afterwards.
            // Type reflects how the value was built, not which getters will succeed.
            this.Type = FieldValueType.B1Time;
            this.Value = value;
        }
        /// <summary>
        /// The value, when its type is set to Boolean
        /// </summary>
        /// <param name="value">The value as a bool</param>
        public FieldValue(bool value)
        {
            this.Type = FieldValueType.Boolean;
            this.Value = value;
        }
        /// <summary>
        /// The value, when its type is set to DateTime
        /// </summary>
        /// <param name="value">The value as a DateTime</param>
        public FieldValue(DateTime value)
        {
            this.Type = FieldValueType.DateTime;
            this.Value = value;
        }
        /// <summary>
        /// The value, when its type is set to Double
        /// </summary>
        /// <param name="value">The value as a Double</param>
        public FieldValue(double value)
        {
            this.Type = FieldValueType.Double;
            this.Value = value;
        }
        /// <summary>
        /// The value, when its type is set to Integer
        /// </summary>
        /// <param name="value">The value as a Integer</param>
        public FieldValue(int value)
        {
            this.Type = FieldValueType.Integer;
            this.Value = value;
        }
        /// <summary>
        /// The value, when its type is set to Text
        /// </summary>
        /// <param name="value">The value as a Text</param>
        public FieldValue(string value)
        {
            this.Type = FieldValueType.String;
            this.Value = value;
        }

        /// <summary>
        /// The fieldvaluetype of this fieldvalue
        /// </summary>
        public FieldValueType Type { get; private set; }
        /// <summary>
        /// The value for this, stored as an object
        /// </summary>
        private object Value { get; set; }

        /// <summary>
        /// Get the value as an object.
        /// </summary>
        /// <returns>The value as an object</returns>
        public object GetValueAsObject()
        {
            return Value;
        }
        /// <summary>
        /// Get the value as an boolean.
        /// </summary>
        /// <returns>The value as a bool</returns>
        public bool GetValueAsBoolean()
        {
            // Unboxing cast: it throws InvalidCastException unless the stored value is a bool, so
            // a FieldValue built from a string "true" or an int 1 cannot be read here.
            return (bool)Value;
        }
        /// <summary>
        /// Get the value as a B1Time.
        /// </summary>
        /// <returns>The value as a B1Time</returns>
        public B1Time GetValueAsB1Time()
        {
            // Same rule as the bool getter: only a value stored as a B1Time casts back; any other
            // stored type throws.
            return (B1Time)Value;
        }
        /// <summary>
        /// Get the value as a Double.
        /// </summary>
        /// <returns>The value as a Double</returns>
        public double GetValueAsDouble()
        {
            // Convert goes through IConvertible, so an int, bool or numeric string also converts,
            // and a string is parsed with invariant rules, so "1.5" gives 1.5 whatever the user's
            // culture. A non-numeric string throws FormatException.
            return Convert.ToDouble(Value, CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Get the value as an Integer.
        /// </summary>
        /// <returns>The value as an Integer</returns>
        public int GetValueAsInteger()
        {
            // Doubles are rounded to the nearest integer with ties to even, so 2.5 gives 2 and 3.5
            // gives 4. Values outside the Int32 range throw OverflowException, and a DateTime
            // throws InvalidCastException.
            return Convert.ToInt32(Value, CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Get the value as a DateTime.
        /// </summary>
        /// <returns>The value as a DateTime</returns>
        public DateTime GetValueAsDateTime()
        {
            // Strings are parsed with invariant culture, so "12/31/2020" reads month first.
            // Numbers and bools throw InvalidCastException rather than being treated as ticks or
            // dates.
            return Convert.ToDateTime(Value, CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Get the value as a Text.
        /// </summary>
        /// <returns>The value as a Text</returns>
        public string GetValueAsString()
        {
            // A null stored through the string constructor makes this throw
            // NullReferenceException. GetValueAsObject and ToString, however, accept null.
            return Value.ToString();
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // For debugging output only. Value formatting follows the current culture, unlike the
            // invariant numeric getters.
            return string.Format("Type: {0} - Value: {1}", Type, GetValueAsObject());
        }


    }
}
