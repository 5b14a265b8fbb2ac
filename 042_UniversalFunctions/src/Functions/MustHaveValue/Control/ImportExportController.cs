/*
 * Moves "must have specific value" lines between three stores: the form's @BOY_41_FUNC_L01 data
 * source with its matrix, an XML export, and the UDO child table BOY_41_FUNC_L01. Each line field
 * maps to the same U_BOY_ column in the data source and the UDO. The boolean is written as "Y"/"N"
 * in XML and the UDO, and the value type is stored as the enum's integer. GetXmlData reads the
 * element layout that SetXmlData writes, so the two must change together.
 */
using System;
using System.Xml;
using SBO;
using SBO.Businesslogic;
using SBO.DI;
using SBO.UI;
using SBO.UI.FormItems;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.MustHaveValue.Control
{
    public static class ImportExportController
    {
        /// <summary>
        /// These element names form the XML file format. Renaming one means previously exported
        /// files no longer load that field.
        /// </summary>
        private struct XmlStructure
        {
            public const string Uid = "MustHaveSpecificValueRoot";
            public const string MustHaveSpecificValueLines = "MustHaveSpecificValueLines";
            public const string MustHaveSpecificValueLinesEntry = "MustHaveSpecificValueLinesEntry";
            public const string MustHaveSpecificValueLinesItemUid = "MustHaveSpecificValueLinesItemUid";
            public const string MustHaveSpecificValueLinesColumnUid = "MustHaveSpecificValueLinesColumnUid";
            public const string MustHaveSpecificValueLinesDescription = "MustHaveSpecificValueLinesDescription";
            public const string MustHaveSpecificValueLinesIgnoreLastRow = "MustHaveSpecificValueLinesIgnoreLastRow";
            public const string MustHaveSpecificValueLinesValueType = "MustHaveSpecificValueLinesValueType";
            public const string MustHaveSpecificValueLinesValidValues = "MustHaveSpecificValueLinesValidValues";
            public const string MustHaveSpecificValueLinesEmptyValue = "MustHaveSpecificValueLinesEmptyValue";
        }

        /// <summary>
        /// Gets the current form's data
        /// </summary>
        /// <param name="eventForm">Current form of the issued event</param>
        public static ConfigurationMustHaveSpecificValue GetFormData(B1Form eventForm)
        {
            // Reads every data-source row by index into a new line. Any stored integer casts to
            // the enum, even one with no named member.
            var returnValue = ConfigurationMustHaveSpecificValue.CreateEmptyInstance();

            var b1DbDatasource = eventForm.DBDatasources["@BOY_41_FUNC_L01"];

            for (int i = 0; i < b1DbDatasource.Size; i++) {
                var line = ConfigurationMustHaveSpecificValueLine.CreateEmptyInstance();

                line.ColumnUid = b1DbDatasource.GetValueAsString("U_BOY_COL", i);
                line.Description = b1DbDatasource.GetValueAsString("U_BOY_DESC", i);
                line.EmptyValue = b1DbDatasource.GetValueAsString("U_BOY_ETV", i);
                // Only an exact "Y" counts as true.
                line.IgnoreLastRow = b1DbDatasource.GetValueAsString("U_BOY_ILL", i) == "Y";
                line.ItemUid = b1DbDatasource.GetValueAsString("U_BOY_ITM", i);
                line.ValidValues = b1DbDatasource.GetValueAsString("U_BOY_VV", i);
                line.ValueType = (DynamicItemDataFormatType)b1DbDatasource.GetValueAsInteger("U_BOY_VTYP", i);

                returnValue.Lines.Add(line);
            }

            return returnValue;
        }

        /// <summary>
        /// Sets the given form and matrix with the given data
        /// </summary>
        /// <param name="eventForm">Form to set data on</param>
        /// <param name="matrixMustHaveSpecificValueUid">UID of the Must Have Specific Value matrix to set data on</param>
        /// <param name="mustHaveSpecificValue">Object to get set data from</param>
        public static void SetFormData(B1Form eventForm, string matrixMustHaveSpecificValueUid, ConfigurationMustHaveSpecificValue mustHaveSpecificValue) {
            var b1DbDatasource = eventForm.DBDatasources["@BOY_41_FUNC_L01"];

            // Clearing first means the configuration's lines replace the existing rows instead of
            // being added to them. Each record is inserted at its own index i.
            b1DbDatasource.Clear();
            for (int i = 0; i < mustHaveSpecificValue.Lines.Count; i++) {
                b1DbDatasource.InsertRecord(i);
                var line = mustHaveSpecificValue.Lines[i];
                b1DbDatasource.SetValue("U_BOY_COL", i, line.ColumnUid);
                b1DbDatasource.SetValue("U_BOY_DESC", i, line.Description);
                b1DbDatasource.SetValue("U_BOY_ETV", i, line.EmptyValue);
                b1DbDatasource.SetValue("U_BOY_ILL", i, line.IgnoreLastRow);
                b1DbDatasource.SetValue("U_BOY_ITM", i, line.ItemUid);
                b1DbDatasource.SetValue("U_BOY_VV", i, line.ValidValues);
                b1DbDatasource.SetValue("U_BOY_VTYP", i, Convert.ToInt32(line.ValueType));
            }

            var matrix = eventForm.Matrixes[matrixMustHaveSpecificValueUid];
            // The matrix is reloaded only after the data source is filled, so it shows the new
            // rows and renumbers their headers.
            matrix.LoadFromDataSource();
            matrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);
        }

        /// <summary>
        /// Gets the data from a given XML structure and returns a Configuration object 
        /// </summary>
        /// <param name="dd">XML document to search in</param>
        public static ConfigurationMustHaveSpecificValue GetXmlData(XmlDataDocument dd)
        {
            var returnValue = ConfigurationMustHaveSpecificValue.CreateEmptyInstance();

            // Only the first root element is read. Without one, an instance with no lines is
            // returned.
            var rootElements = dd.GetElementsByTagName(XmlStructure.Uid);
            if (rootElements.Count > 0) {
                var root = rootElements[0];
                for (var i = 0; i < root.ChildNodes.Count; i++) {
                    var childName = root.ChildNodes[i].Name;

                    switch (childName) {
                        case XmlStructure.MustHaveSpecificValueLines:
                            // Entries are looked up by tag name across the whole document, not
                            // only under the current child node.
                            var mustHaveSpecificValueLinesEntries = dd.GetElementsByTagName(XmlStructure.MustHaveSpecificValueLinesEntry);

                            for (var j = 0; j < mustHaveSpecificValueLinesEntries.Count; j++) {
                                var line = ConfigurationMustHaveSpecificValueLine.CreateEmptyInstance();
                                var node = mustHaveSpecificValueLinesEntries[j];

                                // Unknown child elements are ignored, and missing ones keep the
                                // empty-instance defaults.
                                for (var k = 0; k < node.ChildNodes.Count; k++) {
                                    var mustHaveSpecificValueLinesEntryNode = node.ChildNodes[k];
                                    var nodeValue = mustHaveSpecificValueLinesEntryNode.InnerText;

                                    switch (mustHaveSpecificValueLinesEntryNode.Name) {
                                        case XmlStructure.MustHaveSpecificValueLinesColumnUid:
                                            line.ColumnUid = nodeValue;
                                            break;
                                        case XmlStructure.MustHaveSpecificValueLinesDescription:
                                            line.Description = nodeValue;
                                            break;
                                        case XmlStructure.MustHaveSpecificValueLinesEmptyValue:
                                            line.EmptyValue = nodeValue;
                                            break;
                                        case XmlStructure.MustHaveSpecificValueLinesIgnoreLastRow:
                                            // Only an exact "Y" is true; "y" or "N" give false.
                                            line.IgnoreLastRow = nodeValue == "Y";
                                            break;
                                        case XmlStructure.MustHaveSpecificValueLinesItemUid:
                                            line.ItemUid = nodeValue;
                                            break;
                                        case XmlStructure.MustHaveSpecificValueLinesValidValues:
                                            line.ValidValues = nodeValue;
                                            break;
                                        case XmlStructure.MustHaveSpecificValueLinesValueType:
                                            // The value type text must be an integer; non-numeric
                                            // text makes Convert.ToInt32 throw.
                                            line.ValueType = (DynamicItemDataFormatType)Convert.ToInt32(nodeValue);
                                            break;
                                    }
                                }

                                returnValue.Lines.Add(line);
                            }

                            break;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Writes a XML structure built from the given object to the given writer
        /// </summary>
        /// <param name="tw">Writer to write the XML structure to</param>
        /// <param name="mustHaveSpecificValue">Object to get data from</param>
        public static void SetXmlData(XmlTextWriter tw, ConfigurationMustHaveSpecificValue mustHaveSpecificValue) {
            // Writes the root, then a lines element with one entry per line. With no lines, an
            // empty lines element is still written. The three end calls close the entry, the lines
            // and the root, in that order.
            tw.WriteStartElement(XmlStructure.Uid);
            tw.WriteStartElement(XmlStructure.MustHaveSpecificValueLines);
            foreach (var line in mustHaveSpecificValue.Lines) {
                tw.WriteStartElement(XmlStructure.MustHaveSpecificValueLinesEntry);

                tw.WriteElementString(XmlStructure.MustHaveSpecificValueLinesColumnUid, line.ColumnUid);
                tw.WriteElementString(XmlStructure.MustHaveSpecificValueLinesDescription, line.Description);
                tw.WriteElementString(XmlStructure.MustHaveSpecificValueLinesEmptyValue, line.EmptyValue);
                tw.WriteElementString(XmlStructure.MustHaveSpecificValueLinesIgnoreLastRow, line.IgnoreLastRow ? "Y" : "N");
                tw.WriteElementString(XmlStructure.MustHaveSpecificValueLinesItemUid, line.ItemUid);
                tw.WriteElementString(XmlStructure.MustHaveSpecificValueLinesValidValues, line.ValidValues);
                tw.WriteElementString(XmlStructure.MustHaveSpecificValueLinesValueType, Convert.ToInt32(line.ValueType).ToString());

                tw.WriteEndElement();
            }
            tw.WriteEndElement();
            tw.WriteEndElement();
        }

        /// <summary>
        /// Adds object content to given UDO. Do NOT save UDO in this function!
        /// </summary>
        /// <param name="udo">UDO to manipulate</param>
        /// <param name="configuration">Object to get data from</param>
        public static void AddUdoObject(B1UserObjectMasterData udo, Configuration configuration) {
            // Appends a child line for each configured line without clearing existing ones, so
            // calling this twice on the same UDO duplicates the lines. The caller must save the
            // UDO.
            var mustHaveSpecificValueLines = udo.Childs["BOY_41_FUNC_L01"];

            foreach (var line in configuration.MustHaveSpecificValue.Lines) {
                var matrixLine = mustHaveSpecificValueLines.Lines.Add();
                matrixLine["U_BOY_COL"].ValueAsString = line.ColumnUid;
                matrixLine["U_BOY_DESC"].ValueAsString = line.Description;
                matrixLine["U_BOY_ETV"].ValueAsString = line.EmptyValue;
                matrixLine["U_BOY_ILL"].ValueAsString = line.IgnoreLastRow ? "Y" : "N";
                matrixLine["U_BOY_ITM"].ValueAsString = line.ItemUid;
                matrixLine["U_BOY_VV"].ValueAsString = line.ValidValues;
                matrixLine["U_BOY_VTYP"].ValueAsInteger = Convert.ToInt32(line.ValueType);
            }
        }
    }
}
