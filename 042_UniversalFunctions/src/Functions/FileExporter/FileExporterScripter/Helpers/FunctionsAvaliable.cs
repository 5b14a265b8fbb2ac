/*
 * Implements the value functions GetRaw, GetXmlEncoded and Get, which the file exporter script
 * calls on FileExporterValue arguments. Each takes the value first and an optional maximum length
 * second, and only string values are changed. Get and DoSubStringOnString read the shared
 * Function.FileExportType to decide on XML escaping. When escaped text is cut,
 * FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring drops any entity the cut split.
 */
using System;
using System.Security;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers
{
    internal static class FunctionsAvaliable
    {
        public static FileExporterValue GetRaw(params FileExporterValue[] args)
        {
            if (args.Length == 0)
            {
                throw new ArgumentException("You need to provide the GetRaw(); command with a parameter");
            }

            // GetRaw never escapes, even for XML output, and ignores any arguments past the
            // second.
            FileExporterValue fileExporterValue = args[0];

            if (args.Length > 1)
            {
                int subLength = args[1].IntValue;
                if (fileExporterValue.ValueType == FileExporterValue.FileExportValueType.String)
                {
                    return new FileExporterValue(Truncate(fileExporterValue.StringValue, subLength));
                }
            }

            return args[0];
        }

        public static FileExporterValue GetXmlEncoded(params FileExporterValue[] args)
        {
            if (args.Length == 0)
            {
                throw new ArgumentException("You need to provide the GetXmlEncoded(); command with a parameter");
            }

            FileExporterValue fileExporterValue = args[0];

            if (args.Length > 1)
            {
                if (fileExporterValue.ValueType == FileExporterValue.FileExportValueType.String)
                {
                    string escaped = SecurityElement.Escape(fileExporterValue.StringValue);
                    // Escaping happens before truncation, so the length limit counts entity
                    // characters. For example "a&b" escapes to "a&amp;b", a limit of 4 gives
                    // "a&am", and the trimming step turns that into "a".
                    return new FileExporterValue(FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(Truncate(escaped, args[1].IntValue)));
                }
                // Non-string values reach DoSubStringOnString, which returns them unchanged.
                return DoSubStringOnString(args, fileExporterValue);
            }

            if (fileExporterValue.ValueType == FileExporterValue.FileExportValueType.String)
            {
                return new FileExporterValue(SecurityElement.Escape(fileExporterValue.StringValue));
            }

            return fileExporterValue;
        }

        public static FileExporterValue Get(params FileExporterValue[] args)
        {
            if (args.Length == 0)
            {
                throw new ArgumentException("You need to provide the Get(); command with a parameter");
            }

            FileExporterValue fileExporterValue = args[0];

            if (args.Length > 1)
            {
                return DoSubStringOnString(args, fileExporterValue);
            }


            // Without a length, strings are escaped only for XML exports; other value types and
            // file types pass through as they are.
            if (fileExporterValue.ValueType == FileExporterValue.FileExportValueType.String &&
                Function.FileExportType == ConfigurationFileExporterFileType.Xml)
            {
                return new FileExporterValue(SecurityElement.Escape(fileExporterValue.StringValue));
            }
            return fileExporterValue;
        }

        private static FileExporterValue DoSubStringOnString(FileExporterValue[] args, FileExporterValue fileExporterValue)
        {
            int subLength = args[1].IntValue;

            if (fileExporterValue.ValueType == FileExporterValue.FileExportValueType.String)
            {
                if (Function.FileExportType == ConfigurationFileExporterFileType.Xml)
                {
                    string escaped = SecurityElement.Escape(fileExporterValue.StringValue);
                    string substring = Truncate(escaped, subLength);
                    
                    return new FileExporterValue(FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(substring));
                }
                return new FileExporterValue(Truncate(fileExporterValue.StringValue, subLength));
            }

            return fileExporterValue;
        }

        /// <summary>
        /// A negative maxLength makes Substring throw ArgumentOutOfRangeException; a value no
        /// longer than maxLength is returned as is.
        /// </summary>
        public static string Truncate(string value, int maxLength)
        {
            if (value.Length > maxLength)
            {
                return value.Substring(0, maxLength);
            }
            return value;
        }

        /// <summary>
        /// Cuts the text at the last "&amp;" when no ";" follows it, which removes an entity that
        /// truncation split. For example "x&amp;lt;y&amp;am" becomes "x&amp;lt;y" because the last
        /// ";" comes before the last "&amp;". The result can therefore be shorter than the
        /// requested length.
        /// </summary>
        private static string FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(string description)
        {
            int ampCharIndex = description.LastIndexOf("&");
            if (ampCharIndex != -1)
            {
                int semicolonCharIndex = description.LastIndexOf(";");
                if (semicolonCharIndex < ampCharIndex)
                {
                    description = description.Substring(0, ampCharIndex);
                }
            }
            return description;
        }
    }
}
