/*
 * Turns an export value into text according to its value type and an optional format. Strings have
 * each @ doubled, and integers use the invariant culture. Doubles use the format's separators and
 * digit count only when both separators are set, and dates use the format's pattern only when one
 * is given. In the other cases the current culture's default ToString applies, and an unknown
 * value type throws.
 */
using System;
using System.Globalization;
using UniversalFunctions.Functions.FileExporter.Model;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.FileExporter.Control
{
    internal static class ValueFormatController
    {
        /// <summary>
        /// Marker written in place of a separator configured as BLANK and stripped afterwards, so
        /// that separator vanishes from the output.
        /// </summary>
        private const string BlankSeperator = "_BLANK_";

        public static string GetStringFormValue(FileExporterValue fileExporterValue, FileExporterValueFormat fileExporterValueFormat)
        {
            switch (fileExporterValue.ValueType)
            {
                case FileExporterValue.FileExportValueType.String:
                    // Each @ becomes @@, so a@b is returned as a@@b.
                    return fileExporterValue.StringValue.Replace("@","@@");
                case FileExporterValue.FileExportValueType.Integer:
                    return fileExporterValue.IntValue.ToString(CultureInfo.InvariantCulture);
                case FileExporterValue.FileExportValueType.Double:
                    NumberFormatInfo numberInfo = new NumberFormatInfo();
                    if (!string.IsNullOrEmpty(fileExporterValueFormat.NumberGroupSeparator)
                        && !string.IsNullOrEmpty(fileExporterValueFormat.NumberDecimalSeparator))
                    {
                        // Example: group BLANK (any case), decimal ",", 2 digits and 1234.5 give
                        // "1_BLANK_234,50" from the N format, which becomes "1234,50" after the
                        // marker is removed.
                        numberInfo.NumberGroupSeparator = fileExporterValueFormat.NumberGroupSeparator.ToUpperInvariant() == "BLANK" ? BlankSeperator : fileExporterValueFormat.NumberGroupSeparator;
                        numberInfo.NumberDecimalSeparator = fileExporterValueFormat.NumberDecimalSeparator.ToUpperInvariant() == "BLANK" ? BlankSeperator : fileExporterValueFormat.NumberDecimalSeparator;
                        numberInfo.NumberDecimalDigits = fileExporterValueFormat.NumberDecimalDigits;
                        string formattedNumber = fileExporterValue.DoubleValue.ToString("N", numberInfo);
                        formattedNumber = formattedNumber.Replace(BlankSeperator, string.Empty);
                        return formattedNumber;
                    }
                    else
                    {
                        // Used when either separator is null or empty; the format's digit count is
                        // then ignored as well.
                        return fileExporterValue.DoubleValue.ToString();
                    }
                case FileExporterValue.FileExportValueType.Date:
                    if (!string.IsNullOrEmpty(fileExporterValueFormat.DateFormat))
                    {
                        return fileExporterValue.DateValue.ToString(fileExporterValueFormat.DateFormat);
                    }
                    else
                    {
                        return fileExporterValue.DateValue.ToString();
                    }
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
