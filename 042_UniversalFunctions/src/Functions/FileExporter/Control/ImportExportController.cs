/*
 * Converts a file exporter configuration between the in-memory ConfigurationFileExporter and three
 * stored shapes: a user-defined object record with a child line table, an XML element tree, and
 * the database datasources bound to a form. AddUdoObject, SetXmlData and SetFormData copy every
 * scalar setting first and then the body lines; GetXmlData and GetFormData start from an empty
 * instance and fill it back in. Enum settings are stored as their integer values, and in XML the
 * open-after-generating flag is stored as "Y" or "N". A round trip keeps its data only while each
 * writer and its reader use the same XmlStructure names or U_BOY_FE_ field names.
 */
using System;
using System.Xml;
using UniversalFunctions.Model;
using SBO.UI;
using SBO.UI.FormItems;
using UniversalFunctions.LRF;
using SBO.DI;

namespace UniversalFunctions.Functions.FileExporter.Control
{
    /// <summary>
    /// A collection of methods used to import and export file exporter configurations
    /// </summary>
    class ImportExportController
    {
        /// <summary>
        /// Struct containing XML notation
        /// </summary>
        private struct XmlStructure
        {
            /// <summary>
            /// The root element name. GetXmlData finds it anywhere in the document with
            /// GetElementsByTagName and reads only the first match.
            /// </summary>
            public const string Uid = "FileExportRoot";
            public const string HeaderDataSql = "FileExportHeaderDataSql";
            public const string HeaderDataCSharp = "FileExportHeaderDataCSharp";
            public const string BodyDataSql = "FileExportBodyDataSql";
            public const string BodyDataCSharp = "FileExportBodyDataCSharp";
            public const string FooterDataSql = "FileExportFooterDataSql";
            public const string FooterDataCSharp = "FileExportFooterDataCSharp";
            public const string HeaderTemplate = "FileExportHeaderTemplate";
            public const string BodyTemplate = "FileExportBodyTemplate";
            public const string FooterTemplate = "FileExportFooterTemplate";
            public const string MarkAsHandledSql = "FileExportMarkAsHandledSql";
            public const string MarkAsHandledCSharp = "FileExportMarkAsHandledCSharp";
            public const string NumberGroupSeparator = "FileExportNumberGroupSeparator";
            public const string NumberDecimalSeparator = "FileExportNumberDecimalSeparator";
            public const string NumberDecimalDigits = "FileExportNumberDecimalDigits";
            public const string DateTimeFormat = "FileExportDateTimeFormat";
            public const string ExporterType = "FileExportExporterType";
            public const string SaveFilePath = "FileExportSaveFilePath";
            public const string FileEncoding = "FileExportFileEncoding";
            public const string SaveFileType = "FileExportSaveFileType";
            public const string OpenAfterGenerating = "FileExportOpenAfterGenerating";
            public const string CodeReferences = "FileExportCodeReferences";
            public const string LogFolder = "FileExportLogFolder";
            public const string BodyLines = "FileExportBodyLines";
            public const string BodyLine = "FileExportBodyLine";
            public const string BodyLineKey = "FileExportBodyLineKey";
            /// <summary>
            /// This string is the element name that appears in saved files for a body line's data.
            /// SetXmlData and GetXmlData both read it from this constant, so changing the value
            /// makes files written earlier lose their line data on import.
            /// </summary>
            public const string BodyLineData = "FileExportBodyLineDate";
            public const string BodyLineType = "FileExportBodyLineType";
        }

        /// <summary>
        /// Exports the Controller to a UDO
        /// </summary>
        /// <param name="udo">The UDO to write the configuration to</param>
        /// <param name="headerConfiguration">The configuration to write to the UDO</param>
        public static void AddUdoObject(B1UserObjectMasterData udo, Configuration headerConfiguration) 
        {
            // Only the FileExporter section of the passed configuration is used; the rest of
            // headerConfiguration is ignored here.
            ConfigurationFileExporter controller = headerConfiguration.FileExporter;

            // These field names are the same ones SetFormData writes and GetFormData reads, so a
            // UDO record and the form's header datasource use one field layout.
            udo["U_BOY_FE_HEADERDATAS"].ValueAsString = controller.HeaderDataSql;
            udo["U_BOY_FE_HEADERDATAC"].ValueAsString = controller.HeaderDataCSharp;
            udo["U_BOY_FE_BODYDATAS"].ValueAsString = controller.BodyDataSql;
            udo["U_BOY_FE_BODYDATAC"].ValueAsString = controller.BodyDataCSharp;
            udo["U_BOY_FE_FOOTERDATAS"].ValueAsString = controller.FooterDataSql;
            udo["U_BOY_FE_FOOTERDATAC"].ValueAsString = controller.FooterDataCSharp;
            udo["U_BOY_FE_HTEMPLATE"].ValueAsString = controller.HeaderTemplate;
            udo["U_BOY_FE_BTEMPLATE"].ValueAsString = controller.BodyTemplate;
            udo["U_BOY_FE_FTEMPLATE"].ValueAsString = controller.FooterTemplate;
            udo["U_BOY_FE_MAHS"].ValueAsString = controller.MarkAsHandledSql;
            udo["U_BOY_FE_MAHC"].ValueAsString = controller.MarkAsHandledCSharp;
            udo["U_BOY_FE_FORNGS"].ValueAsString = controller.NumberGroupSeparator;
            udo["U_BOY_FE_FORNDS"].ValueAsString = controller.NumberDecimalSeparator;
            // Numeric and enum settings are written through ValueAsInteger, and text settings
            // through ValueAsString.
            udo["U_BOY_FE_FORNDD"].ValueAsInteger = controller.NumberDecimalDigits;
            udo["U_BOY_FE_FORDTF"].ValueAsString = controller.DateTimeFormat;
            // The enum is stored as its underlying integer, so a member whose value is 2 is stored
            // as 2. Renumbering the enum would change what earlier records mean when they are read
            // back.
            udo["U_BOY_FE_EXPORTTYPE"].ValueAsInteger = Convert.ToInt32(controller.ExporterType);
            udo["U_BOY_FE_FILENAME"].ValueAsString = controller.SaveFilePath;
            udo["U_BOY_FE_ENCODING"].ValueAsString = controller.FileEncoding;
            udo["U_BOY_FE_FILETYPE"].ValueAsInteger = Convert.ToInt32(controller.SaveFileType);
            // The flag is stored as a boolean field here, while SetXmlData writes the same flag as
            // "Y"/"N" text.
            udo["U_BOY_FE_OPENDOC"].ValueAsBoolean = controller.OpenAfterGenerating;
            udo["U_BOY_FE_CODER"].ValueAsString = controller.CodeReferences;
            udo["U_BOY_FE_LOG"].ValueAsString = controller.LogFolder;

            // The child table is looked up here by its name without the "@" prefix that
            // SetFormData and GetFormData use for the same lines on the form.
            B1UserObjectChild childLinesDBDS = udo.Childs["BOY_41_FUNC_L06"];
            foreach (ConfigurationFileExporterBodyLines item in controller.BodyLines)
            {
                // One child line is appended per body line, in list order. The method does not
                // remove lines the UDO already holds, so calling it on a populated record adds to
                // the existing lines.
                B1UserObjectLine udoLine = childLinesDBDS.Lines.Add();
                udoLine["U_BOY_FE_KEY"].ValueAsString = item.Key;
                udoLine["U_BOY_FE_DATA"].ValueAsString = item.Data;
                udoLine["U_BOY_FE_TYPE"].ValueAsInteger = Convert.ToInt32(item.LineDataType);
            }
        }

        /// <summary>
        /// Exports the Controller to XML
        /// </summary>
        /// <param name="xmlTextWriter">The writer to write the configuration to</param>
        /// <param name="fileExporter">The controller to write the the XML writer</param>
        public static void SetXmlData(XmlTextWriter xmlTextWriter, ConfigurationFileExporter fileExporter) {
            xmlTextWriter.WriteStartElement(XmlStructure.Uid);

            xmlTextWriter.WriteElementString(XmlStructure.HeaderDataSql, fileExporter.HeaderDataSql);
            xmlTextWriter.WriteElementString(XmlStructure.HeaderDataCSharp, fileExporter.HeaderDataCSharp);
            xmlTextWriter.WriteElementString(XmlStructure.BodyDataSql, fileExporter.BodyDataSql);
            xmlTextWriter.WriteElementString(XmlStructure.BodyDataCSharp, fileExporter.BodyDataCSharp);
            xmlTextWriter.WriteElementString(XmlStructure.FooterDataSql, fileExporter.FooterDataSql);
            xmlTextWriter.WriteElementString(XmlStructure.FooterDataCSharp, fileExporter.FooterDataCSharp);
            xmlTextWriter.WriteElementString(XmlStructure.HeaderTemplate, fileExporter.HeaderTemplate);
            xmlTextWriter.WriteElementString(XmlStructure.BodyTemplate, fileExporter.BodyTemplate);
            xmlTextWriter.WriteElementString(XmlStructure.FooterTemplate, fileExporter.FooterTemplate);
            xmlTextWriter.WriteElementString(XmlStructure.MarkAsHandledSql, fileExporter.MarkAsHandledSql);
            xmlTextWriter.WriteElementString(XmlStructure.MarkAsHandledCSharp, fileExporter.MarkAsHandledCSharp);
            xmlTextWriter.WriteElementString(XmlStructure.NumberGroupSeparator, fileExporter.NumberGroupSeparator);
            xmlTextWriter.WriteElementString(XmlStructure.NumberDecimalSeparator, fileExporter.NumberDecimalSeparator);
            // The integer is written as decimal text, which GetXmlData parses back with
            // Convert.ToInt32.
            xmlTextWriter.WriteElementString(XmlStructure.NumberDecimalDigits, fileExporter.NumberDecimalDigits.ToString());
            xmlTextWriter.WriteElementString(XmlStructure.DateTimeFormat, fileExporter.DateTimeFormat);
            // Enum values are written as their integer text, so an exporter type with value 1
            // becomes "1". GetXmlData casts that integer back to the enum.
            xmlTextWriter.WriteElementString(XmlStructure.ExporterType, Convert.ToInt32(fileExporter.ExporterType).ToString());
            xmlTextWriter.WriteElementString(XmlStructure.SaveFilePath, fileExporter.SaveFilePath);
            xmlTextWriter.WriteElementString(XmlStructure.FileEncoding, fileExporter.FileEncoding);
            xmlTextWriter.WriteElementString(XmlStructure.SaveFileType, Convert.ToInt32(fileExporter.SaveFileType).ToString());
            // The flag becomes "Y" or "N"; GetXmlData reads it as true only for exactly "Y".
            xmlTextWriter.WriteElementString(XmlStructure.OpenAfterGenerating, fileExporter.OpenAfterGenerating == true ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.CodeReferences, fileExporter.CodeReferences);
            xmlTextWriter.WriteElementString(XmlStructure.LogFolder, fileExporter.LogFolder);

            // The BodyLines wrapper holds one BodyLine element per line, each with Key, Data and
            // Type children. An empty list still writes the empty wrapper.
            xmlTextWriter.WriteStartElement(XmlStructure.BodyLines);
            foreach (ConfigurationFileExporterBodyLines bodyLine in fileExporter.BodyLines)
            {
                xmlTextWriter.WriteStartElement(XmlStructure.BodyLine);
                xmlTextWriter.WriteElementString(XmlStructure.BodyLineKey, bodyLine.Key);
                xmlTextWriter.WriteElementString(XmlStructure.BodyLineData, bodyLine.Data);
                xmlTextWriter.WriteElementString(XmlStructure.BodyLineType, Convert.ToInt32(bodyLine.LineDataType).ToString());
                // Closes the current BodyLine. The end calls must match the start calls in reverse
                // order, or later elements nest in the wrong parent.
                xmlTextWriter.WriteEndElement();
            }
            // Closes BodyLines, so the remaining end element belongs to the root.
            xmlTextWriter.WriteEndElement();

            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Created a FileExporter controller from the XML document
        /// </summary>
        /// <param name="xmlDataDocument">The XML document to read from</param>
        /// <returns>The FileExporter</returns>
        public static ConfigurationFileExporter GetXmlData(XmlDataDocument xmlDataDocument)
        {
            // Starting from an empty instance means any setting missing from the XML keeps the
            // default that CreateEmptyInstance gives it.
            ConfigurationFileExporter controller = ConfigurationFileExporter.CreateEmptyInstance();

            // If the document has no root element with this name, nodeList is empty, the loop is
            // skipped, and the empty instance is returned unchanged.
            XmlNodeList nodeList = xmlDataDocument.GetElementsByTagName(XmlStructure.Uid);
            if (nodeList.Count > 0)
            {
                // Only direct children of the first root are examined. Elements with names not
                // listed in the switch are ignored, and if a name appears twice the later
                // element's value overwrites the earlier one.
                foreach (XmlNode parentNode in nodeList[0].ChildNodes)
                {
                    switch (parentNode.Name)
                    {
                        case XmlStructure.HeaderDataSql:
                            controller.HeaderDataSql = parentNode.InnerText;
                            break;
                        case XmlStructure.HeaderDataCSharp:
                            controller.HeaderDataCSharp = parentNode.InnerText;
                            break;
                        case XmlStructure.BodyDataSql:
                            controller.BodyDataSql = parentNode.InnerText;
                            break;
                        case XmlStructure.BodyDataCSharp:
                            controller.BodyDataCSharp = parentNode.InnerText;
                            break;
                        case XmlStructure.FooterDataSql:
                            controller.FooterDataSql = parentNode.InnerText;
                            break;
                        case XmlStructure.FooterDataCSharp:
                            controller.FooterDataCSharp = parentNode.InnerText;
                            break;
                        case XmlStructure.HeaderTemplate:
                            controller.HeaderTemplate = parentNode.InnerText;
                            break;
                        case XmlStructure.BodyTemplate:
                            controller.BodyTemplate = parentNode.InnerText;
                            break;
                        case XmlStructure.FooterTemplate:
                            controller.FooterTemplate = parentNode.InnerText;
                            break;
                        case XmlStructure.MarkAsHandledSql:
                            controller.MarkAsHandledSql = parentNode.InnerText;
                            break;
                        case XmlStructure.MarkAsHandledCSharp:
                            controller.MarkAsHandledCSharp = parentNode.InnerText;
                            break;
                        case XmlStructure.NumberGroupSeparator:
                            controller.NumberGroupSeparator = parentNode.InnerText;
                            break;
                        case XmlStructure.NumberDecimalSeparator:
                            controller.NumberDecimalSeparator = parentNode.InnerText;
                            break;
                        case XmlStructure.NumberDecimalDigits:
                            // Convert.ToInt32 throws on non-numeric or empty text. Nothing catches
                            // the exception here, so one bad value aborts the whole import.
                            controller.NumberDecimalDigits = Convert.ToInt32(parentNode.InnerText);
                            break;
                        case XmlStructure.DateTimeFormat:
                            controller.DateTimeFormat = parentNode.InnerText;
                            break;
                        case XmlStructure.ExporterType:
                            // The integer is cast to the enum without checking that it matches a
                            // defined member. Text "7" yields an enum holding 7 even if no member
                            // has that value.
                            controller.ExporterType = (ConfigurationFileExporterType)Convert.ToInt32(parentNode.InnerText);
                            break;
                        case XmlStructure.SaveFilePath:
                            controller.SaveFilePath = parentNode.InnerText;
                            break;
                        case XmlStructure.SaveFileType:
                            // Same unchecked integer-to-enum cast as the exporter type, applied to
                            // the file type.
                            controller.SaveFileType = (ConfigurationFileExporterFileType)Convert.ToInt32(parentNode.InnerText);
                            break;
                        case XmlStructure.OpenAfterGenerating:
                            // Any text other than exactly "Y", including "y", "true" or an empty
                            // element, reads as false.
                            controller.OpenAfterGenerating = parentNode.InnerText == "Y" ? true : false;
                            break;
                        case XmlStructure.CodeReferences:
                            controller.CodeReferences = parentNode.InnerText;
                            break;
                        case XmlStructure.LogFolder:
                            controller.LogFolder = parentNode.InnerText;
                            break;
                        case XmlStructure.FileEncoding:
                            controller.FileEncoding = parentNode.InnerText;
                            break;
                        case XmlStructure.BodyLines:
                            // Every child of BodyLines becomes one body line whatever its element
                            // name; only that child's own children are matched by name.
                            foreach (XmlNode childNode in parentNode.ChildNodes)
                            {
                                ConfigurationFileExporterBodyLines newLine = ConfigurationFileExporterBodyLines.CreateEmptyInstance();
                                // Key, Data and Type can appear in any order within a line.
                                // Unknown child names are skipped, and fields that are missing
                                // keep the empty instance's defaults.
                                foreach (XmlNode lineNode in childNode.ChildNodes)
                                {
                                    switch (lineNode.Name)
                                    {
                                        case XmlStructure.BodyLineKey:
                                            newLine.Key = lineNode.InnerText;
                                            break;
                                        case XmlStructure.BodyLineData:
                                            newLine.Data = lineNode.InnerText;
                                            break;
                                        case XmlStructure.BodyLineType:
                                            // Same unchecked integer-to-enum cast as the header
                                            // settings. Non-numeric text throws here and aborts
                                            // the import.
                                            newLine.LineDataType = (ConfigurationFileExporterDataTypes)Convert.ToInt32(lineNode.InnerText);
                                            break;
                                    }
                                }
                                // The line is added even when none of its children matched, so a
                                // BodyLine element with no known children still produces a body
                                // line holding defaults.
                                controller.BodyLines.Add(newLine);
                            }
                            break;
                    }
                }
            }
            // Returns the filled instance, or the untouched empty instance when no root element
            // was found.
            return controller;
        }

        /// <summary>
        /// Writes the FileExporter controller to the form
        /// </summary>
        /// <param name="eventForm">The form to write the configuration to</param>
        /// <param name="dbds">The datasource to use</param>
        /// <param name="fileExporter">The controller to write to the form</param>
        public static void SetFormData(B1Form eventForm, B1DBDatasource dbds, ConfigurationFileExporter fileExporter) {
            // The scalar settings go into the header datasource passed in as dbds. The body lines
            // go into a separate datasource taken from the form further down.
            dbds.SetValue("U_BOY_FE_HEADERDATAS", fileExporter.HeaderDataSql);
            dbds.SetValue("U_BOY_FE_HEADERDATAC", fileExporter.HeaderDataCSharp);
            dbds.SetValue("U_BOY_FE_BODYDATAS", fileExporter.BodyDataSql);
            dbds.SetValue("U_BOY_FE_BODYDATAC", fileExporter.BodyDataCSharp);
            dbds.SetValue("U_BOY_FE_FOOTERDATAS", fileExporter.FooterDataSql);
            dbds.SetValue("U_BOY_FE_FOOTERDATAC", fileExporter.FooterDataCSharp);
            dbds.SetValue("U_BOY_FE_HTEMPLATE", fileExporter.HeaderTemplate);
            dbds.SetValue("U_BOY_FE_BTEMPLATE", fileExporter.BodyTemplate);
            dbds.SetValue("U_BOY_FE_FTEMPLATE", fileExporter.FooterTemplate);
            dbds.SetValue("U_BOY_FE_MAHS", fileExporter.MarkAsHandledSql);
            dbds.SetValue("U_BOY_FE_MAHC", fileExporter.MarkAsHandledCSharp);
            dbds.SetValue("U_BOY_FE_FORNGS", fileExporter.NumberGroupSeparator);
            dbds.SetValue("U_BOY_FE_FORNDS", fileExporter.NumberDecimalSeparator);
            // Integers, enum values converted to int, and the boolean are passed as typed values
            // rather than text. The SetValue overload used is chosen by the argument type.
            dbds.SetValue("U_BOY_FE_FORNDD", fileExporter.NumberDecimalDigits);
            dbds.SetValue("U_BOY_FE_FORDTF", fileExporter.DateTimeFormat);
            dbds.SetValue("U_BOY_FE_EXPORTTYPE", Convert.ToInt32(fileExporter.ExporterType));
            dbds.SetValue("U_BOY_FE_FILENAME", fileExporter.SaveFilePath);
            dbds.SetValue("U_BOY_FE_ENCODING", fileExporter.FileEncoding);
            dbds.SetValue("U_BOY_FE_FILETYPE", Convert.ToInt32(fileExporter.SaveFileType));
            dbds.SetValue("U_BOY_FE_OPENDOC", fileExporter.OpenAfterGenerating);
            dbds.SetValue("U_BOY_FE_CODER", fileExporter.CodeReferences);
            dbds.SetValue("U_BOY_FE_LOG", fileExporter.LogFolder);

            // The line datasource is addressed with the "@" prefixed table name. GetFormData uses
            // the same key, so both directions work on the same rows.
            B1DBDatasource childLinesDBDS = eventForm.DBDatasources["@BOY_41_FUNC_L06"];
            // Clearing first makes the form hold exactly the configuration's lines. Without it,
            // rows already on the form would remain beside or among the new ones.
            childLinesDBDS.Clear();

            for (int i = 0; i < fileExporter.BodyLines.Count; i++)
            {
                // A record is inserted at index i before its fields are set at that same index.
                // Rows are inserted in order, so for three lines the rows become 0, 1 and 2 and
                // match the list positions.
                childLinesDBDS.InsertRecord(i);
                ConfigurationFileExporterBodyLines item = fileExporter.BodyLines[i];
                childLinesDBDS.SetValue("U_BOY_FE_KEY", i, item.Key);
                childLinesDBDS.SetValue("U_BOY_FE_DATA", i, item.Data);
                // The line type is stored as its enum integer, matching what GetFormData casts
                // back and what the UDO and XML writers store.
                childLinesDBDS.SetValue("U_BOY_FE_TYPE", i, Convert.ToInt32(item.LineDataType));
            }
        }

        /// <summary>
        /// Creates a FileExporter controller from the user form
        /// </summary>
        /// <param name="eventForm">The form to create the controller from</param>
        /// <param name="dbds">The datasource to look in for data</param>
        /// <returns>A FileExporter controller instance</returns>
        public static ConfigurationFileExporter GetFormData(B1Form eventForm, B1DBDatasource dbds)
        {
            // Mirrors SetFormData: each field name read here matches one written there, so form
            // data survives a write-then-read cycle.
            ConfigurationFileExporter controller = ConfigurationFileExporter.CreateEmptyInstance();

            controller.HeaderDataSql = dbds.GetValueAsString("U_BOY_FE_HEADERDATAS");
            controller.HeaderDataCSharp = dbds.GetValueAsString("U_BOY_FE_HEADERDATAC");
            controller.BodyDataSql = dbds.GetValueAsString("U_BOY_FE_BODYDATAS");
            controller.BodyDataCSharp = dbds.GetValueAsString("U_BOY_FE_BODYDATAC");
            controller.FooterDataSql = dbds.GetValueAsString("U_BOY_FE_FOOTERDATAS");
            controller.FooterDataCSharp = dbds.GetValueAsString("U_BOY_FE_FOOTERDATAC");
            controller.HeaderTemplate = dbds.GetValueAsString("U_BOY_FE_HTEMPLATE");
            controller.BodyTemplate = dbds.GetValueAsString("U_BOY_FE_BTEMPLATE");
            controller.FooterTemplate = dbds.GetValueAsString("U_BOY_FE_FTEMPLATE");
            controller.MarkAsHandledSql = dbds.GetValueAsString("U_BOY_FE_MAHS");
            controller.MarkAsHandledCSharp = dbds.GetValueAsString("U_BOY_FE_MAHC");
            controller.NumberGroupSeparator = dbds.GetValueAsString("U_BOY_FE_FORNGS");
            controller.NumberDecimalSeparator = dbds.GetValueAsString("U_BOY_FE_FORNDS");
            controller.NumberDecimalDigits = dbds.GetValueAsInteger("U_BOY_FE_FORNDD");
            controller.DateTimeFormat = dbds.GetValueAsString("U_BOY_FE_FORDTF");
            // The stored integer is cast to the enum without checking that it is a defined member,
            // as in GetXmlData.
            int expType = dbds.GetValueAsInteger("U_BOY_FE_EXPORTTYPE");
            controller.ExporterType = (ConfigurationFileExporterType)expType;
            controller.SaveFilePath = dbds.GetValueAsString("U_BOY_FE_FILENAME");
            controller.FileEncoding = dbds.GetValueAsString("U_BOY_FE_ENCODING");
            controller.SaveFileType = (ConfigurationFileExporterFileType)dbds.GetValueAsInteger("U_BOY_FE_FILETYPE");
            // The form keeps the flag as a boolean field, so no "Y"/"N" text conversion is needed
            // here, unlike the XML path.
            controller.OpenAfterGenerating = dbds.GetValueAsBoolean("U_BOY_FE_OPENDOC");
            controller.CodeReferences = dbds.GetValueAsString("U_BOY_FE_CODER");
            controller.LogFolder = dbds.GetValueAsString("U_BOY_FE_LOG");

            // The lines come from the form's own datasource, not from dbds, so that parameter only
            // supplies the header fields.
            B1DBDatasource childLinesDBDS = eventForm.DBDatasources["@BOY_41_FUNC_L06"];
            // Every row up to Size becomes a body line, including any blank rows the form holds.
            // An empty datasource yields an empty BodyLines list.
            for (int i = 0; i < childLinesDBDS.Size; i++)
            {
                ConfigurationFileExporterBodyLines Line = ConfigurationFileExporterBodyLines.CreateEmptyInstance();
                Line.Key = childLinesDBDS.GetValueAsString("U_BOY_FE_KEY", i);
                Line.Data = childLinesDBDS.GetValueAsString("U_BOY_FE_DATA", i);
                Line.LineDataType = (ConfigurationFileExporterDataTypes)childLinesDBDS.GetValueAsInteger("U_BOY_FE_TYPE", i);
                controller.BodyLines.Add(Line);
            }
            // Returns a new instance built from the current datasource values; neither the form
            // nor its datasources are changed.
            return controller;
        }
    }
}
