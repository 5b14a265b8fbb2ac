/*
 * Holds the number and date settings of one export as values set once in the constructor without
 * checks; NodeRoot hands them to ValueFormatController for every value it writes.
 */
namespace UniversalFunctions.Functions.FileExporter.Model
{
    /// <summary>
    /// Number and date formatting of one export, taken from its configuration.
    /// </summary>
    public class FileExporterValueFormat
    {
        public string NumberGroupSeparator { get; private set; }
        public string NumberDecimalSeparator { get; private set; }
        /// <summary>
        /// Stored as given, so nothing here rejects a negative count.
        /// </summary>
        public int NumberDecimalDigits { get; private set; }
        public string DateFormat { get; private set; }

        public FileExporterValueFormat(string numberGroupSeparator, string numberDecimalSeparator, int numberDecimalDigits, string dateFormat)
        {
            NumberGroupSeparator = numberGroupSeparator;
            NumberDecimalSeparator = numberDecimalSeparator;
            NumberDecimalDigits = numberDecimalDigits;
            DateFormat = dateFormat;
        }
    }
}
