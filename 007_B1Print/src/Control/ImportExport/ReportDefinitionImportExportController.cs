/*
 * Moves report definitions between the report-definition form, XML files, and a copy of the same
 * form. Every public operation goes through the private Data object: ExportToXml reads the form
 * into it and writes XML, ImportFromXml parses XML into it and writes the form, and Duplicate
 * reads the form, switches it to add mode and writes the same values back. A definition is a
 * header with code, name, remarks, file and source option, plus a list of name/value parameters
 * held in the @BOY_85_REP_DEF_L lines. The XmlStructure constants fix the element names used on
 * both the reading and the writing side.
 */
using SBO.UI;
using SBO.UI.FormItems;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace B1Print.Control.ImportExport
{
    public class ReportDefinitionImportExportController
    {
        /// <summary>
        /// Holds the state between the read step and the write step of each public operation; every
        /// read step resets it first.
        /// </summary>
        private readonly Data _data;

        public ReportDefinitionImportExportController()
        {
            _data = new Data();
        }

        /// <summary>
        /// Copies the header fields and every parameter line of the form's data sources into _data.
        /// </summary>
        private void GetFormData(SBO.UI.B1Form eventForm)
        {
            // Without the reset, parameters from an earlier call would still be in the list and
            // would be written out again.
            _data.Reset();

            B1DBDatasource bd = eventForm.DBDatasources["@BOY_85_REP_DEF"];

            _data.Code = bd.GetValueAsString("Code");
            _data.Name = bd.GetValueAsString("Name");
            _data.Remarks = bd.GetValueAsString("U_BOY_REMARKS");
            _data.ReportFile = bd.GetValueAsString("U_BOY_FILE");
            _data.ReportOption = bd.GetValueAsString("U_BOY_SOURCE");

            B1DBDatasource bdp = eventForm.DBDatasources["@BOY_85_REP_DEF_L"];

            for (int i = 0; i < bdp.Size; i++)
            {
                string name = bdp.GetValueAsString("U_BOY_PNAME", i);
                string value = bdp.GetValueAsString("U_BOY_PVALUE", i);
                
                // Lines with an empty name are skipped, so a blank matrix row never becomes a
                // parameter.
                if (!String.IsNullOrEmpty(name))
                {
                    DataParameter param = new DataParameter
                    {
                        Name = name,
                        Value = value
                    };

                    _data.Parameters.Add(param);
                }
            }

            GC.Collect();
        }

        /// <summary>
        /// Writes _data into the form's header and line data sources, then refreshes the matrix
        /// named matrixUid so the new lines show.
        /// </summary>
        private void SetFormData(SBO.UI.B1Form eventForm, string matrixUid)
        {
            try
            {
                B1DBDatasource bd = eventForm.DBDatasources["@BOY_85_REP_DEF"];

                bd.SetValue("Code", _data.Code);
                bd.SetValue("Name", _data.Name);
                bd.SetValue("U_BOY_FILE", _data.ReportFile);
                bd.SetValue("U_BOY_REMARKS", _data.Remarks);
                bd.SetValue("U_BOY_SOURCE", _data.ReportOption);

                B1DBDatasource bdp = eventForm.DBDatasources["@BOY_85_REP_DEF_L"];

                bdp.Clear();

                for (int i = 0; i < _data.Parameters.Count; i++)
                {
                    bdp.InsertRecord(i);
                    bdp.SetValue("U_BOY_PNAME", i, _data.Parameters[i].Name);
                    bdp.SetValue("U_BOY_PVALUE", i, _data.Parameters[i].Value);
                }

                // Setting data-source values alone does not update the matrix; LoadFromDataSource
                // and the row-number refresh make the lines visible.
                B1Matrix mxS = eventForm.Matrixes[matrixUid];
                mxS.LoadFromDataSource();
                mxS.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);

                eventForm.Update();
                GC.Collect();
            }
            catch (Exception exc)
            {
                // Any failure is rethrown as a new exception whose message carries the original
                // message in parentheses.
                throw new Exception("Error setting data (" + exc.Message + ")");
            }
        }

        /// <summary>
        /// Fills _data from an XML file at path; header fields come from the root's direct children
        /// and parameters from every Entry element.
        /// </summary>
        private void GetXmlData(String path)
        {
            _data.Reset();

            try
            {
                XmlDataDocument doc = new XmlDataDocument();
                // With no resolver, external resources referenced by the file, such as a DTD, are
                // not fetched during Load.
                doc.XmlResolver = null;
                doc.Load(path);

                if (doc.GetElementsByTagName(XmlStructure.Root).Count != 0)
                {
                    XmlNode root = doc.GetElementsByTagName(XmlStructure.Root)[0];

                    // Only direct children of the first root element are inspected; a header
                    // element placed deeper in the file is ignored.
                    for (int i = 0; i < root.ChildNodes.Count; i++)
                    {
                        switch (root.ChildNodes[i].Name)
                        {
                            case XmlStructure.Code:
                                {
                                    _data.Code = root.ChildNodes[i].InnerText;
                                    break;
                                }
                            case XmlStructure.Name:
                                {
                                    _data.Name = root.ChildNodes[i].InnerText;
                                    break;
                                }
                            case XmlStructure.Remarks:
                                {
                                    _data.Remarks = root.ChildNodes[i].InnerText;
                                    break;
                                }
                            case XmlStructure.ReportFile:
                                {
                                    _data.ReportFile = root.ChildNodes[i].InnerText;
                                    break;
                                }
                            case XmlStructure.ReportOption:
                                {
                                    _data.ReportOption = root.ChildNodes[i].InnerText;
                                    break;
                                }
                            default:
                                // Unknown elements, including the Parameters container, are passed
                                // over, so their fields stay at the empty strings set by Reset.
                                continue;
                        }
                    }

                    // Entry elements are collected from the whole document, not only those inside
                    // Parameters.
                    XmlNodeList nodes = doc.GetElementsByTagName(XmlStructure.ParameterEntry);

                    for (int i = 0; i < nodes.Count; i++)
                    {
                        XmlNode node = nodes[i];

                        string name = string.Empty;
                        string value = string.Empty;

                        for (int j = 0; j < node.ChildNodes.Count; j++)
                        {
                            switch (node.ChildNodes[j].Name)
                            {
                                case XmlStructure.ParameterEntryName:
                                {
                                    name = node.ChildNodes[j].InnerText;
                                    break;
                                }
                                case XmlStructure.ParameterEntryValue:
                                {
                                    value = node.ChildNodes[j].InnerText;
                                    break;
                                }
                                default:
                                    continue;
                            }
                        }

                        // An entry without a Name child, or with an empty one, is dropped; a
                        // missing Value child leaves the value as an empty string.
                        if (!string.IsNullOrEmpty(name))
                        {
                            DataParameter param = new DataParameter
                                {
                                    Value = value,
                                    Name = name,
                                };

                            _data.Parameters.Add(param);
                        }
                    }                
                }
                else
                {
                    // This is caught by the handler below, so the caller sees "Error parsing XML
                    // File (XML File does not appear to be a valid B1 Print Report Definition)".
                    throw new Exception("XML File does not appear to be a valid B1 Print Report Definition");
                }
            }
            catch (Exception exc)
            {
                throw new Exception("Error parsing XML File (" + exc.Message + ")");
            }
        }

        /// <summary>
        /// Writes _data as an indented XML file at path, creating or overwriting it, using the
        /// element names from XmlStructure.
        /// </summary>
        private void SetXmlData(String path)
        {
            XmlTextWriter writer = new XmlTextWriter(path, Encoding.Default);
            writer.Formatting = Formatting.Indented;

            writer.WriteStartDocument();
            writer.WriteStartElement(XmlStructure.Root);

            writer.WriteElementString(XmlStructure.Code, _data.Code);
            writer.WriteElementString(XmlStructure.Name, _data.Name);
            writer.WriteElementString(XmlStructure.Remarks, _data.Remarks);
            writer.WriteElementString(XmlStructure.ReportFile, _data.ReportFile);
            writer.WriteElementString(XmlStructure.ReportOption, _data.ReportOption);

            writer.WriteStartElement(XmlStructure.Parameters);

            foreach (DataParameter parameter in _data.Parameters)
            {
                writer.WriteStartElement(XmlStructure.ParameterEntry);
                writer.WriteElementString(XmlStructure.ParameterEntryName, parameter.Name);
                writer.WriteElementString(XmlStructure.ParameterEntryValue, parameter.Value);
                writer.WriteEndElement();
            }

            // WriteEndDocument also closes the still-open Parameters and root elements, so no
            // explicit end calls are needed for them.
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
        }

        public void ExportToXml(SBO.UI.B1Form eventForm, string path)
        {
            GetFormData(eventForm);
            SetXmlData(path);
        }

        /// <summary>
        /// The form values are copied into _data before SwitchToAdd, so what is written back is the
        /// definition as it was shown before the mode change.
        /// </summary>
        public void Duplicate(SBO.UI.B1Form eventForm, string matrixUid)
        {
            GetFormData(eventForm);
            eventForm.SwitchToAdd();
            SetFormData(eventForm, matrixUid);
        }

        public void ImportFromXml(string path, SBO.UI.B1Form eventForm, string matrixUid)
        {
            GetXmlData(path);
            SetFormData(eventForm, matrixUid);
        }

        /// <summary>
        /// Fields start as null and become empty strings only after Reset; every path that fills
        /// this object calls Reset first.
        /// </summary>
        private class Data
        {
            public string Code;
            public string Name;
            public string ReportFile;
            public string Remarks;
            public string ReportOption;

            public List<DataParameter> Parameters;

            public Data()
            {
                Parameters = new List<DataParameter>();
            }

            /// <summary>
            /// Replaces the parameter list with a new one rather than clearing it.
            /// </summary>
            internal void Reset()
            {
                Code = String.Empty;
                Name = String.Empty;
                ReportFile = String.Empty;
                Remarks = String.Empty;
                ReportOption = String.Empty;

                Parameters = new List<DataParameter>();
            }
        }

        private class DataParameter
        {
            public string Name;
            public string Value;
        }

        /// <summary>
        /// The tag "Name" is used both for the definition name under the root and for a parameter
        /// name inside Entry; the parser tells them apart by where it looks.
        /// </summary>
        private struct XmlStructure
        {
            public const string Root = "BOY_B1PRINT_REPORT_DEFINITION";
            
            public const string Code = "Code";
            public const string Name = "Name";
            public const string ReportFile = "ReportFile";
            public const string Remarks = "Remarks";
            public const string ReportOption = "ReportOption";

            public const string Parameters = "Parameters";
            
            public const string ParameterEntry = "Entry";
            public const string ParameterEntryName = "Name";
            public const string ParameterEntryValue = "Value";
        }
    }
}
