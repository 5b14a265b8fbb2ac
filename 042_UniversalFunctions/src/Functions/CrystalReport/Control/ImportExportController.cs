/*
 * Copies a Crystal Report configuration between three stores: the form's header and line data
 * sources, an XML document, and a user object master data record. GetFormData and SetFormData are
 * inverses over the same header fields and the "@BOY_41_FUNC_L03" line rows. GetXmlData reads what
 * SetXmlData writes, matching elements by the tag names in XmlStructure. AddUdoObject writes the
 * same fields into a record and its "BOY_41_FUNC_L03" child lines. Flags are read from the data
 * sources by comparing with "Y" and written to XML and the record as "Y" or "N".
 * OpenAfterGeneration is the exception: the data source and record accessors handle it as a
 * boolean, and enums travel as their integer values.
 */
using SBO.DI;
using SBO.UI;
using SBO.UI.FormItems;
using System;
using System.Xml;
using UniversalFunctions.Functions.CrystalReport.Model;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.CrystalReport.Control
{
    public static class ImportExportController
    {
        /// <summary>
        /// Element names shared by GetXmlData and SetXmlData. The reader matches children by these
        /// exact names, so changing one changes the XML format. A value stored under the old name
        /// is then skipped on import and keeps its empty-instance default.
        /// </summary>
        private struct XmlStructure
        {
            public const string Uid = "CrystalReportRoot";
            public const string ReportFile = "CrystalReportReportFile";
            public const string OpenReport = "CrystalReportOpenReport";
            public const string SaveReport = "CrystalReportSaveReport";
            public const string BlockEvent = "CrystalReportBlockEvent";
            public const string PrintReport = "CrystalReportPrintReport";
            public const string SaveReportFile = "CrystalReportSaveReportFile";
            public const string SaveReportFileType = "CrystalReportSaveReportFileType";
            public const string NumberOfCopies = "CrystalReportNumberOfCopies";
            public const string OpenAfterGeneration = "CrystalReportOpenAfterGeneration";
            public const string ReportSource = "CrystalReportReportSource";
            public const string PrintReportPrinter = "CrystalReportPrintReportPrinter";
            public const string CrystalReportLines = "CrystalReportLines";
            public const string CrystalReportLinesEntry = "CrystalReportLinesEntry";
            public const string CrystalReportLinesName = "CrystalReportLinesName";
            public const string CrystalReportLinesValue = "CrystalReportLinesValue";
            public const string ReportViewType = "CrystalReportViewerType";
        }

        /// <summary>
        /// Used when the number-of-copies element is present but empty, so an empty value reads as
        /// 1 copy instead of making Convert.ToInt32 fail.
        /// </summary>
        private const string DefaultNumberOfCopies = "1";

        public static ConfigurationCrystalReport GetFormData(B1Form eventForm, B1DBDatasource dbds)
        {
            ConfigurationCrystalReport ret = ConfigurationCrystalReport.CreateEmptyInstance();

            ret.ActionOpenReport = dbds.GetValueAsString("U_BOY_CRACTOR") == "Y";
            ret.ActionPrintReport = dbds.GetValueAsString("U_BOY_CRACTPR") == "Y";
            ret.Printer = dbds.GetValueAsString("U_BOY_CRPRINTER");
            ret.File = dbds.GetValueAsString("U_BOY_CRFILE");
            ret.ActionSaveReport = dbds.GetValueAsString("U_BOY_CRACTSR") == "Y";
            ret.BlockEvent = dbds.GetValueAsString("U_BOY_CRBLOCK") == "Y";
            ret.SaveFilePath = dbds.GetValueAsString("U_BOY_CRSAVEFILE");
            // Enum fields are stored as integers and cast back without a range check, so an
            // integer with no matching member still produces that numeric enum value.
            ret.SaveFormat = (CrystalReportSaveFormat)dbds.GetValueAsInteger("U_BOY_CRSAVEFILEFOR");
            ret.DataSource = (CrystalReportDatabaseSource)dbds.GetValueAsInteger("U_BOY_CRDS");
            ret.NumberOfCopies = dbds.GetValueAsInteger("U_BOY_CRNUMCP");
            ret.OpenAfterGeneration = dbds.GetValueAsBoolean("U_BOY_OCRAG");
            ret.ReportViewerType = (ReportViewerType)dbds.GetValueAsInteger("U_BOY_VIEWER");

            B1DBDatasource matrixDbds = eventForm.DBDatasources["@BOY_41_FUNC_L03"];
            // Appends one parameter per data-source row, in row order; with zero rows no parameter
            // is added.
            for (int i = 0; i < matrixDbds.Size; i++)
            {
                string par = matrixDbds.GetValueAsString("U_BOY_PAR", i);
                string val = matrixDbds.GetValueAsString("U_BOY_VAL", i);
                ret.Parameters.Add(new ConfigurationCrystalReportParameter(par, val));
            }

            return ret;
        }

        /// <summary>
        /// Inverse of GetFormData: writes the header fields into the data source passed in,
        /// replaces the line rows, then refreshes the matrix named by matrixCrystalReportUid so the
        /// screen shows the new rows.
        /// </summary>
        public static void SetFormData(B1Form eventForm, B1DBDatasource dbds, string matrixCrystalReportUid, ConfigurationCrystalReport crystalReport)
        {
            dbds.SetValue("U_BOY_CRACTOR", crystalReport.ActionOpenReport);
            dbds.SetValue("U_BOY_CRACTPR", crystalReport.ActionPrintReport);
            dbds.SetValue("U_BOY_CRPRINTER", crystalReport.Printer);
            dbds.SetValue("U_BOY_CRFILE", crystalReport.File);
            dbds.SetValue("U_BOY_CRACTSR", crystalReport.ActionSaveReport);
            dbds.SetValue("U_BOY_CRSAVEFILE", crystalReport.SaveFilePath);
            dbds.SetValue("U_BOY_CRBLOCK", crystalReport.BlockEvent);
            dbds.SetValue("U_BOY_CRSAVEFILEFOR", System.Convert.ToInt32(crystalReport.SaveFormat));
            dbds.SetValue("U_BOY_CRNUMCP", crystalReport.NumberOfCopies);
            dbds.SetValue("U_BOY_OCRAG", crystalReport.OpenAfterGeneration);
            dbds.SetValue("U_BOY_VIEWER", System.Convert.ToInt32(crystalReport.ReportViewerType));
            dbds.SetValue("U_BOY_CRDS", System.Convert.ToInt32(crystalReport.DataSource));

            B1DBDatasource matrixDbds = eventForm.DBDatasources["@BOY_41_FUNC_L03"];
            // Clearing first keeps rows of a previously loaded configuration from surviving. Each
            // record is then inserted at position i before its two fields are set at the same
            // index.
            matrixDbds.Clear();
            for (int i = 0; i < crystalReport.Parameters.Count; i++)
            {
                matrixDbds.InsertRecord(i);
                matrixDbds.SetValue("U_BOY_PAR", i, crystalReport.Parameters[i].Parameter);
                matrixDbds.SetValue("U_BOY_VAL", i, crystalReport.Parameters[i].Value);
            }

            B1Matrix matrix = eventForm.Matrixes[matrixCrystalReportUid];
            // The matrix shows data-source contents only after LoadFromDataSource; the row header
            // numbers are then rebuilt for a load.
            matrix.LoadFromDataSource();
            matrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);
        }

        /// <summary>
        /// Reads only the first "CrystalReportRoot" element; if there is none, the empty instance
        /// is returned unchanged. Children with unknown names are ignored and missing ones keep
        /// their empty-instance defaults, so element order does not matter.
        /// </summary>
        public static ConfigurationCrystalReport GetXmlData(XmlDataDocument dd)
        {
            ConfigurationCrystalReport ret = ConfigurationCrystalReport.CreateEmptyInstance();

            XmlNodeList nodes = dd.GetElementsByTagName(XmlStructure.Uid);
            if (nodes.Count > 0)
            {
                for (int i = 0; i < nodes[0].ChildNodes.Count; i++)
                {
                    string value = nodes[0].ChildNodes[i].InnerText;
                    switch (nodes[0].ChildNodes[i].Name)
                    {
                        case XmlStructure.OpenReport:
                            ret.ActionOpenReport = value == "Y";
                            break;
                        case XmlStructure.BlockEvent:
                            ret.BlockEvent = value == "Y";
                            break;
                        case XmlStructure.PrintReport:
                            ret.ActionPrintReport = value == "Y";
                            break;
                        case XmlStructure.PrintReportPrinter:
                            ret.Printer = value;
                            break;
                        case XmlStructure.ReportFile:
                            ret.File = value;
                            break;
                        case XmlStructure.SaveReport:
                            ret.ActionSaveReport = value == "Y";
                            break;
                        case XmlStructure.SaveReportFile:
                            ret.SaveFilePath = value;
                            break;
                        case XmlStructure.SaveReportFileType:
                            // Convert.ToInt32 throws a FormatException on empty or non-numeric
                            // text here, and likewise for the data source and viewer type. Only
                            // the number of copies has a default for empty text.
                            ret.SaveFormat = (CrystalReportSaveFormat)System.Convert.ToInt32(value);
                            break;
                        case XmlStructure.NumberOfCopies:
                            // Example: an empty CrystalReportNumberOfCopies element converts "1",
                            // so NumberOfCopies becomes 1; text "3" gives 3.
                            ret.NumberOfCopies = System.Convert.ToInt32(value == string.Empty ? DefaultNumberOfCopies : value);
                            break;
                        case XmlStructure.ReportSource:
                            ret.DataSource = (CrystalReportDatabaseSource)System.Convert.ToInt32(value);
                            break;
                        case XmlStructure.OpenAfterGeneration:
                            ret.OpenAfterGeneration = value == "Y" ? true : false;
                            break;
                        case XmlStructure.ReportViewType:
                            ret.ReportViewerType = (ReportViewerType)System.Convert.ToInt32(value);
                            break;
                        case XmlStructure.CrystalReportLines:
                            // The entries are searched in the whole document, not only inside this
                            // element. Every "CrystalReportLinesEntry" anywhere in dd becomes a
                            // parameter, in document order.
                            XmlNodeList lines = dd.GetElementsByTagName(XmlStructure.CrystalReportLinesEntry);
                            for (int j = 0; j < lines.Count; j++)
                            {
                                // Each entry starts from an empty parameter. A missing name or
                                // value child leaves that property at its empty default, and a
                                // repeated child overwrites the earlier one.
                                ConfigurationCrystalReportParameter param = ConfigurationCrystalReportParameter.CreateEmptyInstance();

                                XmlNode node = lines[j];
                                for (int x = 0; x < node.ChildNodes.Count; x++)
                                {
                                    switch (node.ChildNodes[x].Name)
                                    {
                                        case XmlStructure.CrystalReportLinesName:
                                            param.Parameter = node.ChildNodes[x].InnerText;
                                            break;
                                        case XmlStructure.CrystalReportLinesValue:
                                            param.Value = node.ChildNodes[x].InnerText;
                                            break;
                                    }
                                }
                                ret.Parameters.Add(param);
                            }
                            break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Writes one "CrystalReportRoot" element at the writer's current position, with a child
        /// per setting, then a "CrystalReportLines" element holding one entry per parameter. Every
        /// element opened here is closed here, so the caller's surrounding elements stay balanced.
        /// </summary>
        public static void SetXmlData(System.Xml.XmlTextWriter tw, ConfigurationCrystalReport crystalReport)
        {
            tw.WriteStartElement(XmlStructure.Uid);

            tw.WriteElementString(XmlStructure.OpenReport, crystalReport.ActionOpenReport ? "Y" : "N");
            tw.WriteElementString(XmlStructure.PrintReport, crystalReport.ActionPrintReport ? "Y" : "N");
            tw.WriteElementString(XmlStructure.PrintReportPrinter, crystalReport.Printer);
            tw.WriteElementString(XmlStructure.ReportFile, crystalReport.File);
            tw.WriteElementString(XmlStructure.SaveReport, crystalReport.ActionSaveReport ? "Y" : "N");
            tw.WriteElementString(XmlStructure.SaveReportFile, crystalReport.SaveFilePath);
            tw.WriteElementString(XmlStructure.SaveReportFileType, System.Convert.ToInt32(crystalReport.SaveFormat).ToString());
            tw.WriteElementString(XmlStructure.BlockEvent, crystalReport.BlockEvent ? "Y" : "N");
            tw.WriteElementString(XmlStructure.NumberOfCopies, crystalReport.NumberOfCopies.ToString());
            tw.WriteElementString(XmlStructure.OpenAfterGeneration, crystalReport.OpenAfterGeneration ? "Y" : "N");
            tw.WriteElementString(XmlStructure.ReportSource, System.Convert.ToInt32(crystalReport.DataSource).ToString());
            tw.WriteElementString(XmlStructure.ReportViewType, System.Convert.ToInt32(crystalReport.ReportViewerType).ToString(System.Globalization.CultureInfo.InvariantCulture));

            // Example: two parameters produce a lines element with two entries, each holding a
            // name and a value element, which GetXmlData reads back in the same order.
            tw.WriteStartElement(XmlStructure.CrystalReportLines);
            foreach (ConfigurationCrystalReportParameter param in crystalReport.Parameters)
            {
                tw.WriteStartElement(XmlStructure.CrystalReportLinesEntry);
                tw.WriteElementString(XmlStructure.CrystalReportLinesName, param.Parameter);
                tw.WriteElementString(XmlStructure.CrystalReportLinesValue, param.Value);
                tw.WriteEndElement();
            }
            tw.WriteEndElement();

            tw.WriteEndElement();
        }

        /// <summary>
        /// Copies the configuration's settings into the record's fields and appends one child line
        /// per parameter to "BOY_41_FUNC_L03". No existing child lines are removed here, so calling
        /// it twice on the same record adds the parameters twice.
        /// </summary>
        public static void AddUdoObject(B1UserObjectMasterData udo, Configuration configuration)
        {
            udo["U_BOY_CRACTOR"].ValueAsString = configuration.CrystalReport.ActionOpenReport ? "Y" : "N";
            udo["U_BOY_CRACTPR"].ValueAsString = configuration.CrystalReport.ActionPrintReport ? "Y" : "N";
            udo["U_BOY_CRACTSR"].ValueAsString = configuration.CrystalReport.ActionSaveReport ? "Y" : "N";
            udo["U_BOY_CRBLOCK"].ValueAsString = configuration.CrystalReport.BlockEvent ? "Y" : "N";
            udo["U_BOY_CRDS"].ValueAsInteger = System.Convert.ToInt32(configuration.CrystalReport.DataSource);
            udo["U_BOY_CRFILE"].ValueAsString = configuration.CrystalReport.File;
            udo["U_BOY_CRNUMCP"].ValueAsInteger = configuration.CrystalReport.NumberOfCopies;
            udo["U_BOY_OCRAG"].ValueAsBoolean = configuration.CrystalReport.OpenAfterGeneration;
            udo["U_BOY_VIEWER"].ValueAsInteger = System.Convert.ToInt32(configuration.CrystalReport.ReportViewerType);
            udo["U_BOY_CRPRINTER"].ValueAsString = configuration.CrystalReport.Printer;
            udo["U_BOY_CRSAVEFILE"].ValueAsString = configuration.CrystalReport.SaveFilePath;
            udo["U_BOY_CRSAVEFILEFOR"].ValueAsInteger = System.Convert.ToInt32(configuration.CrystalReport.SaveFormat);

            B1UserObjectChild childUdo = udo.Childs["BOY_41_FUNC_L03"];
            foreach (ConfigurationCrystalReportParameter parameter in configuration.CrystalReport.Parameters)
            {
                B1UserObjectLine line = childUdo.Lines.Add();
                line["U_BOY_PAR"].ValueAsString = parameter.Parameter;
                line["U_BOY_VAL"].ValueAsString = parameter.Value;
            }
        }
    }
}
