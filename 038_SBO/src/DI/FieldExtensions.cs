using System;
using System.Globalization;
using SAPbobsCOM;
using SBO.Businesslogic;

namespace SBO.DI
{
    /// <summary>
    /// Typed reads of a DI API field's value, with the same rules as B1Recordset's getters: an
    /// empty value gives 0 or DateTime.MinValue, and only "Y" (any case) is true; and the setting
    /// of a field by name.
    /// </summary>
    public static class FieldExtensions
    {
        public static string GetValueAsString(this Field field)
        {
            return Convert.ToString(field.Value, CultureInfo.InvariantCulture);
        }

        public static int GetValueAsInteger(this Field field)
        {
            return string.IsNullOrEmpty(field.GetValueAsString()) ? 0 : Convert.ToInt32(field.Value, CultureInfo.InvariantCulture);
        }

        public static double GetValueAsDouble(this Field field)
        {
            return string.IsNullOrEmpty(field.GetValueAsString()) ? 0 : Convert.ToDouble(field.Value, CultureInfo.InvariantCulture);
        }

        public static DateTime GetValueAsDateTime(this Field field)
        {
            return string.IsNullOrEmpty(field.GetValueAsString()) ? DateTime.MinValue : Convert.ToDateTime(field.Value, CultureInfo.InvariantCulture);
        }

        public static bool GetValueAsBoolean(this Field field)
        {
            return field.GetValueAsString().ToUpperInvariant() == "Y";
        }

        /// <summary>
        /// An unknown field name throws.
        /// </summary>
        public static void SetValue(this Fields fields, string fieldName, object value)
        {
            fields.Item(fieldName).Value = value;
        }

        /// <summary>
        /// A time goes into the field as a DateTime, as B1UserTableField.ValueAsB1Time writes it.
        /// </summary>
        public static void SetValue(this Fields fields, string fieldName, B1Time value)
        {
            fields.Item(fieldName).Value = value.GetAsDateTime();
        }

        public static void SetValue(this UserFields userFields, string fieldName, object value)
        {
            userFields.Fields.SetValue(fieldName, value);
        }
    }
}
