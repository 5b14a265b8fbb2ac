/*
 * Holds one file-exporter configuration as settable properties. It covers SQL and C# sources for
 * header, body and footer data and for marking rows handled, the header/body/footer templates,
 * number and date formatting, output file settings, code references, a log folder and the body
 * line definitions. CreateEmptyInstance supplies defaults, and Clone makes a copy whose body lines
 * are copied one by one.
 */
#region Using Directives
using System.Collections.Generic;
using System.Linq;
#endregion
namespace UniversalFunctions.Model
{
    public class ConfigurationFileExporter
    {
        public string HeaderDataSql { get; set; }
        public string HeaderDataCSharp { get; set; }
        public string BodyDataSql { get; set; }
        public string BodyDataCSharp { get; set; }
        public string FooterDataSql { get; set; }
        public string FooterDataCSharp { get; set; }
        public string HeaderTemplate { get; set; }
        public string BodyTemplate { get; set; }
        public string FooterTemplate { get; set; }
        public string MarkAsHandledSql { get; set; }
        public string MarkAsHandledCSharp { get; set; }
        public string NumberGroupSeparator { get; set; }
        public string NumberDecimalSeparator { get; set; }
        /// <summary>
        /// Plain integer count of decimal places; CreateEmptyInstance sets it to 2.
        /// </summary>
        public int NumberDecimalDigits { get; set; }
        public string DateTimeFormat { get; set; }
        public ConfigurationFileExporterType ExporterType { get; set; }
        public string SaveFilePath { get; set; }
        public string FileEncoding { get; set; }
        public ConfigurationFileExporterFileType SaveFileType { get; set; }
        public bool OpenAfterGenerating { get; set; }
        public string CodeReferences { get; set; }
        public string LogFolder { get; set; }
       
        /// <summary>
        /// The constructor stores the list it receives as is, so the caller and this instance share
        /// that list.
        /// </summary>
        public List<ConfigurationFileExporterBodyLines> BodyLines { get; set; }
        public ConfigurationFileExporter(string headerDataSql, string headerDataCSharp, string bodyDataSql, string bodyDataCSharp, string footerDataSql, string footerDataCSharp, string headerTemplate, string bodyTemplate, string footerTemplate, string markAsHandledSql, string markAsHandledCSharp, string numberGroupSeparator, string numberDecimalSeparator, int numberDecimalDigits, string dateTimeFormat, ConfigurationFileExporterType exporterType, string saveFilePath, string fileEncoding, ConfigurationFileExporterFileType saveFileType, bool openAfterGenerating, string codeReferences, string logFolder, List<ConfigurationFileExporterBodyLines> bodyLines)
        {
            HeaderDataSql = headerDataSql;
            HeaderDataCSharp = headerDataCSharp;
            BodyDataSql = bodyDataSql;
            BodyDataCSharp = bodyDataCSharp;
            FooterDataSql = footerDataSql;
            FooterDataCSharp = footerDataCSharp;
            HeaderTemplate = headerTemplate;
            BodyTemplate = bodyTemplate;
            FooterTemplate = footerTemplate;
            MarkAsHandledSql = markAsHandledSql;
            MarkAsHandledCSharp = markAsHandledCSharp;
            NumberGroupSeparator = numberGroupSeparator;
            NumberDecimalSeparator = numberDecimalSeparator;
            NumberDecimalDigits = numberDecimalDigits;
            DateTimeFormat = dateTimeFormat;
            ExporterType = exporterType;
            SaveFilePath = saveFilePath;
            FileEncoding = fileEncoding;
            SaveFileType = saveFileType;
            OpenAfterGenerating = openAfterGenerating;
            CodeReferences = codeReferences;
            LogFolder = logFolder;
            BodyLines = bodyLines;
        }

        /// <summary>
        /// Defaults: every string is empty, decimal digits is 2, exporter type is Single, file type
        /// is Xml, opening after generating is off, and BodyLines is a new empty list.
        /// </summary>
        public static ConfigurationFileExporter CreateEmptyInstance()
        {
            return new ConfigurationFileExporter(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 2, string.Empty, ConfigurationFileExporterType.Single, string.Empty, string.Empty, ConfigurationFileExporterFileType.Xml, false, string.Empty, string.Empty, new List<ConfigurationFileExporterBodyLines>());
        }

        /// <summary>
        /// Strings are shared, since they cannot be changed. BodyLines becomes a new list of each
        /// line's Clone, so editing the copy's lines leaves the original alone. A null BodyLines
        /// makes Select throw.
        /// </summary>
        public ConfigurationFileExporter Clone()
        {
            return new ConfigurationFileExporter(HeaderDataSql, HeaderDataCSharp, BodyDataSql, BodyDataCSharp, FooterDataSql, FooterDataCSharp, HeaderTemplate, BodyTemplate, FooterTemplate, MarkAsHandledSql, MarkAsHandledCSharp, NumberGroupSeparator, NumberDecimalSeparator, NumberDecimalDigits, DateTimeFormat, ExporterType, SaveFilePath, FileEncoding, SaveFileType, OpenAfterGenerating, CodeReferences, LogFolder, BodyLines.Select(line => line.Clone()).ToList());
        }

        
    }
}
