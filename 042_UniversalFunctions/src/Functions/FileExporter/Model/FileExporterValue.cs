/*
 * Wraps one export value with a tag for its kind. Each constructor sets ValueType and only the
 * matching property, so readers must switch on ValueType before reading a value.
 */
using System;

namespace UniversalFunctions.Model
{
    /// <summary>
    /// One typed value handed to an export template; the type decides how it is formatted.
    /// </summary>
    public class FileExporterValue
    {
        public enum FileExportValueType
        {
            String,
            Integer,
            Double,
            Date
        }

        /// <summary>
        /// Properties of the other kinds keep their defaults. For example, a value built from 5 has
        /// StringValue null, DoubleValue 0 and DateValue DateTime.MinValue.
        /// </summary>
        public FileExportValueType ValueType { get; private set; }
        public string StringValue { get; private set; }
        public int IntValue { get; private set; }
        public double DoubleValue { get; private set; }
        public DateTime DateValue { get; private set; }

        public FileExporterValue(string value)
        {
            ValueType = FileExportValueType.String;
            // A null string is stored as empty, so a String value never yields null.
            StringValue = value ?? string.Empty;
        }

        public FileExporterValue(int value)
        {
            ValueType = FileExportValueType.Integer;
            IntValue = value;
        }

        public FileExporterValue(double value)
        {
            ValueType = FileExportValueType.Double;
            DoubleValue = value;
        }

        public FileExporterValue(DateTime value)
        {
            ValueType = FileExportValueType.Date;
            DateValue = value;
        }
    }
}
