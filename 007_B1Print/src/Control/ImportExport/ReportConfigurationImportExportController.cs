/*
 * Copies one report configuration, a header plus a list of report lines, between the form's two
 * database datasources and an XML file, or back into the same form in add mode. All work goes
 * through the private _data buffer. GetFormData or GetXmlData resets and fills it, then SetXmlData
 * or SetFormData writes it out, and each public method pairs one reader with one writer. Lines
 * without a report definition are dropped by both readers, so they never reach a file or the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.FormItems;

namespace B1Print.Control.ImportExport
{
    public class ReportConfigurationImportExportController
    {
        /// <summary>
        /// Buffer shared by every call on this instance. It holds only the result of the latest
        /// read, so a writer must run right after its reader and two calls on one instance must not
        /// overlap.
        /// </summary>
        readonly Data _data;

        public ReportConfigurationImportExportController()
        {
            _data = new Data();
        }

        /// <summary>
        /// Reads the header fields and every row of the lines datasource by index up to its Size.
        /// Header values are stored as returned; only rows are filtered.
        /// </summary>
        private void GetFormData(B1Form eventForm)
        {
            // Reset swaps in a new line list, so lines from an earlier call do not pile up with
            // these.
            _data.Reset();

            B1DBDatasource header = eventForm.DBDatasources["@BOY_85_REP_CONFIG"];

            _data.Description = header.GetValueAsString("U_BOY_DESC");
            _data.Active = header.GetValueAsString("U_BOY_ACTIVE");
            _data.ShowOnRightClick = header.GetValueAsString("U_BOY_SHOW");
            _data.Category = header.GetValueAsString("U_BOY_CATEGORY");
            _data.Type = header.GetValueAsString("U_BOY_TYPE");

            B1DBDatasource lines = eventForm.DBDatasources["@BOY_85_REP_CONFIGL"];

            for (int i = 0; i < lines.Size; i++)
            {
                string crystalReportDefinition = lines.GetValueAsString("U_BOY_CRYSTAL", i);
                string addButtonAction = lines.GetValueAsString("U_BOY_ADD", i);
                string documentPrintingAction = lines.GetValueAsString("U_BOY_DOCPRINT", i);
                string emailButtonAction = lines.GetValueAsString("U_BOY_EMAIL", i);
                string pdfButtonAction = lines.GetValueAsString("U_BOY_PDF", i);
                string printButtonAction = lines.GetValueAsString("U_BOY_PRINT", i);
                string printPreviewButtonAction = lines.GetValueAsString("U_BOY_PREVIEW", i);
                string wordAction = lines.GetValueAsString("U_BOY_WORD", i);
                string excelAction = lines.GetValueAsString("U_BOY_EXCEL", i);


                // Rows with an empty report definition are left out. With rows A, empty, B, the
                // buffer ends with two lines, A then B, in their original order.
                if (string.IsNullOrEmpty(crystalReportDefinition) == false)
                {
                    var line = new DataLine
                    {
                        AddButtonAction = addButtonAction,
                        CrystalReportDefinition = crystalReportDefinition,
                        DocumentPrintingAction = documentPrintingAction,
                        EmailButtonAction = emailButtonAction,
                        PdfButtonAction = pdfButtonAction,
                        PrintButtonAction = printButtonAction,
                        PrintPreviewButtonAction = printPreviewButtonAction,
                        WordAction = wordAction,
                        ExcelAction = excelAction
                    };

                    _data.Lines.Add(line);
                }
            }
            GC.Collect();
        }

        /// <summary>
        /// Writes the buffer into the form: header first, then the lines, then the matrix is
        /// refreshed. Any failure on the way is rethrown as a new exception whose text wraps the
        /// original message, and header fields already set stay set.
        /// </summary>
        private void SetFormData(B1Form eventForm, string matrixUid, string comboboxTypeUid)
        {
            try
            {
                B1DBDatasource header = eventForm.DBDatasources["@BOY_85_REP_CONFIG"];

                header.SetValue("U_BOY_ACTIVE", _data.Active);
                header.SetValue("U_BOY_SHOW", _data.ShowOnRightClick);
                header.SetValue("U_BOY_CATEGORY", _data.Category);

                // The type combo box is refilled with the types valid for the buffered category
                // before U_BOY_TYPE is written below, so the type value is set against the list
                // that matches its category.
                Dictionary<string, string> typeByCategory =
                    CategoryAndTypeController.GetTypesAsValidValuesFromCategory(_data.Category);
                var comboBoxType = eventForm.ComboBoxes[comboboxTypeUid];

                comboBoxType.ValidValues.Clear();
                comboBoxType.SetValidValues(typeByCategory);
                header.SetValue("U_BOY_DESC", _data.Description);

                // For the exact string CUSTOM, the type is written only if a custom mass delivery
                // configuration has that code. Otherwise a message is shown, the type field keeps
                // its previous value, and loading carries on.
                if (_data.Category == "CUSTOM")
                {
                    List<Model.MassDelivery> customDocumentPrintingConfigurations =
                        MassDeliveryController.GetCustomConfigurations();
                    if (customDocumentPrintingConfigurations.Any(x => x.Code == _data.Type))
                    {
                        header.SetValue("U_BOY_TYPE", _data.Type);
                    }
                    else
                    {
                        Notification.MessageBox(string.Format(LRF.Translation.TheCustomMassDeliveryDoesNotExist, _data.Type));
                    }
                }
                else
                {
                    header.SetValue("U_BOY_TYPE", _data.Type);
                }

                B1DBDatasource lines = eventForm.DBDatasources["@BOY_85_REP_CONFIGL"];
                // The lines datasource is emptied and rebuilt with one record per buffered line,
                // record i holding line i, so rows already in the form are replaced rather than
                // merged.
                lines.Clear();

                for (int i = 0; i < _data.Lines.Count; i++)
                {
                    lines.InsertRecord(i);

                    lines.SetValue("U_BOY_ADD", i, _data.Lines[i].AddButtonAction);
                    lines.SetValue("U_BOY_CRYSTAL", i, _data.Lines[i].CrystalReportDefinition);
                    lines.SetValue("U_BOY_DOCPRINT", i, _data.Lines[i].DocumentPrintingAction);
                    lines.SetValue("U_BOY_EMAIL", i, _data.Lines[i].EmailButtonAction);
                    lines.SetValue("U_BOY_PDF", i, _data.Lines[i].PdfButtonAction);
                    lines.SetValue("U_BOY_PRINT", i, _data.Lines[i].PrintButtonAction);
                    lines.SetValue("U_BOY_PREVIEW", i, _data.Lines[i].PrintPreviewButtonAction);
                    lines.SetValue("U_BOY_WORD", i, _data.Lines[i].WordAction);
                    lines.SetValue("U_BOY_EXCEL", i, _data.Lines[i].ExcelAction);
                }

                // The matrix shows the new records only after it reloads from the datasource. Row
                // numbers are then renumbered as for a load.
                B1Matrix matrix = eventForm.Matrixes[matrixUid];
                matrix.LoadFromDataSource();
                matrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);

                eventForm.Update();
                GC.Collect();
            }
            catch (Exception ex)
            {
                throw (new Exception("Error setting data (" + ex.Message + ")"));
            }
        }

        /// <summary>
        /// Parses an XML file into the buffer. The first element named XmlStructure.Root, found
        /// anywhere in the document, supplies the header from its direct children. Unknown child
        /// names are ignored and missing ones stay empty from Reset. Every exception, including the
        /// one for a missing root, is rethrown wrapped, so a file without the root gives Error
        /// parsing XML File (XML File does not appear to be a valid B1 Print Report Configuration).
        /// </summary>
        private void GetXmlData(string path)
        {
            _data.Reset();

            try
            {
                var doc = new XmlDataDocument();
                // With no resolver, loading does not fetch external DTDs or entities that the file
                // refers to.
                doc.XmlResolver = null;
                doc.Load(path);

                if (doc.GetElementsByTagName(XmlStructure.Root).Count > 0)
                {
                    XmlNode root = doc.GetElementsByTagName(XmlStructure.Root)[0];

                    for (int i = 0; i < root.ChildNodes.Count; i++)
                    {
                        switch (root.ChildNodes[i].Name)
                        {
                            case XmlStructure.Description:
                                _data.Description = root.ChildNodes[i].InnerText;
                                break;
                            case XmlStructure.Category:
                                _data.Category = root.ChildNodes[i].InnerText;
                                break;
                            case XmlStructure.Type:
                                _data.Type = root.ChildNodes[i].InnerText;
                                break;
                            case XmlStructure.Active:
                                _data.Active = root.ChildNodes[i].InnerText;
                                break;
                            case XmlStructure.ShowOnRightClick:
                                _data.ShowOnRightClick = root.ChildNodes[i].InnerText;
                                break;
                        }
                    }

                    // Entry elements are collected from the whole document, not only from inside
                    // Lines. Within each one, children are matched by exact name in any order, and
                    // absent ones default to an empty string.
                    XmlNodeList lines = doc.GetElementsByTagName(XmlStructure.LinesEntry);

                    for (int l = 0; l < lines.Count; l++)
                    {
                        XmlNode nodes = lines[l];

                        string crystalReportDefinition = string.Empty;
                        string printAtion = string.Empty;
                        string printPreviewAction = string.Empty;
                        string addAction = string.Empty;
                        string emailAction = string.Empty;
                        string pdfAction = string.Empty;
                        string wordAction = string.Empty;
                        string excelAction = string.Empty;
                        string documentPrintingAction = string.Empty;

                        for (int n = 0; n < nodes.ChildNodes.Count; n++)
                        {
                            switch (nodes.ChildNodes[n].Name)
                            {
                                case XmlStructure.LinesEntryAddButtonAction:
                                    addAction = nodes.ChildNodes[n].InnerText;
                                    break;
                                case XmlStructure.LinesEntryCrystalReportDefinition:
                                    crystalReportDefinition = nodes.ChildNodes[n].InnerText;
                                    break;
                                case XmlStructure.LinesEntryDocumentPrintingAction:
                                    documentPrintingAction = nodes.ChildNodes[n].InnerText;
                                    break;
                                case XmlStructure.LinesEntryEmailButtonAction:
                                    emailAction = nodes.ChildNodes[n].InnerText;
                                    break;
                                case XmlStructure.LinesEntryPdfButtonAction:
                                    pdfAction = nodes.ChildNodes[n].InnerText;
                                    break;
                                case XmlStructure.LinesEntryPrintButtonAction:
                                    printAtion = nodes.ChildNodes[n].InnerText;
                                    break;
                                case XmlStructure.LinesEntryPrintPreviewButtonAction:
                                    printPreviewAction = nodes.ChildNodes[n].InnerText;
                                    break;
                                case XmlStructure.LinesEntryWordButtonAction:
                                    wordAction = nodes.ChildNodes[n].InnerText;
                                    break;
                                case XmlStructure.LinesEntryExcelButtonAction:
                                    excelAction = nodes.ChildNodes[n].InnerText;
                                    break;
                            }
                        }

                        // As in GetFormData, entries without a report definition are dropped.
                        if (string.IsNullOrEmpty(crystalReportDefinition) == false)
                        {
                            var line = new DataLine
                            {
                                AddButtonAction = addAction,
                                CrystalReportDefinition = crystalReportDefinition,
                                DocumentPrintingAction = documentPrintingAction,
                                EmailButtonAction = emailAction,
                                PdfButtonAction = pdfAction,
                                PrintButtonAction = printAtion,
                                PrintPreviewButtonAction = printPreviewAction,
                                WordAction = wordAction,
                                ExcelAction = excelAction
                            };

                            _data.Lines.Add(line);
                        }
                    }
                }
                else
                {
                    throw (new Exception("XML File does not appear to be a valid B1 Print Report Configuration"));
                }
            }
            catch (Exception ex)
            {
                throw (new Exception("Error parsing XML File (" + ex.Message + ")"));
            }
        }

        /// <summary>
        /// Writes the buffer as an indented XML file at path, creating or overwriting it. Header
        /// elements are written in a different order from the switch in GetXmlData, which does no
        /// harm because reading matches by name.
        /// </summary>
        private void SetXmlData(string path)
        {
            var writer = new XmlTextWriter(path, Encoding.Default)
            {
                Formatting = Formatting.Indented
            };

            writer.WriteStartDocument();
            writer.WriteStartElement(XmlStructure.Root);

            writer.WriteElementString(XmlStructure.Active, _data.Active);
            writer.WriteElementString(XmlStructure.ShowOnRightClick, _data.ShowOnRightClick);
            writer.WriteElementString(XmlStructure.Category, _data.Category);
            writer.WriteElementString(XmlStructure.Description, _data.Description);
            writer.WriteElementString(XmlStructure.Type, _data.Type);

            writer.WriteStartElement(XmlStructure.Lines);

            foreach (DataLine line in _data.Lines)
            {
                writer.WriteStartElement(XmlStructure.LinesEntry);

                writer.WriteElementString(XmlStructure.LinesEntryAddButtonAction, line.AddButtonAction);
                writer.WriteElementString(XmlStructure.LinesEntryCrystalReportDefinition, line.CrystalReportDefinition);
                writer.WriteElementString(XmlStructure.LinesEntryDocumentPrintingAction, line.DocumentPrintingAction);
                writer.WriteElementString(XmlStructure.LinesEntryEmailButtonAction, line.EmailButtonAction);
                writer.WriteElementString(XmlStructure.LinesEntryPdfButtonAction, line.PdfButtonAction);
                writer.WriteElementString(XmlStructure.LinesEntryPrintButtonAction, line.PrintButtonAction);
                writer.WriteElementString(XmlStructure.LinesEntryPrintPreviewButtonAction, line.PrintPreviewButtonAction);
                writer.WriteElementString(XmlStructure.LinesEntryWordButtonAction, line.WordAction);
                writer.WriteElementString(XmlStructure.LinesEntryExcelButtonAction, line.ExcelAction);

                writer.WriteEndElement();
            }

            // WriteEndDocument closes every element still open, here Lines and the root, which is
            // why only each Entry is closed explicitly.
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
        }

        /// <summary>
        /// Form to file: the current form content is captured, then written to path.
        /// </summary>
        public void ExportToXml(B1Form eventForm, string path)
        {
            GetFormData(eventForm);
            SetXmlData(path);
        }

        /// <summary>
        /// The form content is captured before SwitchToAdd. SetFormData then writes that copy into
        /// the form in add mode, so the duplicate starts from the values shown before the switch.
        /// </summary>
        public void Duplicate(B1Form eventForm, string matrixUid, string comboboxTypeUid)
        {
            GetFormData(eventForm);
            eventForm.SwitchToAdd();
            SetFormData(eventForm, matrixUid, comboboxTypeUid);
        }

        /// <summary>
        /// The file is parsed fully before the form is touched, so a parse error leaves the form as
        /// it was.
        /// </summary>
        public void ImportFromXml(string path, B1Form eventForm, string matrixUid, string comboboxTypeUid)
        {
            GetXmlData(path);
            SetFormData(eventForm, matrixUid, comboboxTypeUid);
        }

        /// <summary>
        /// Element names of the XML layout, used by both the reader and the writer. For files
        /// written with the old names, renaming Root makes them fail to load, and renaming any
        /// other name makes its values come back empty or its lines go missing.
        /// </summary>
        private struct XmlStructure
        {
            public const string Root = "BOY_B1PRINT_REPORT_CONFIGURATION";
            public const string Description = "Description";
            public const string Category = "Category";
            public const string Type = "Type";
            public const string Active = "Active";
            public const string ShowOnRightClick = "ShowOnRightClick";
            public const string Lines = "Lines";
            public const string LinesEntry = "Entry";
            public const string LinesEntryCrystalReportDefinition = "CrystalReportDefinition";
            public const string LinesEntryPrintButtonAction = "PrintButtonAction";
            public const string LinesEntryPrintPreviewButtonAction = "PrintPreviewButtonAction";
            public const string LinesEntryAddButtonAction = "AddButtonAction";
            public const string LinesEntryEmailButtonAction = "EmailButtonAction";
            public const string LinesEntryPdfButtonAction = "PdfButtonAction";
            public const string LinesEntryWordButtonAction = "WordButtonAction";
            public const string LinesEntryExcelButtonAction = "ExcelButtonAction";
            public const string LinesEntryDocumentPrintingAction = "DocumentPrintingAction";
        }

        /// <summary>
        /// Header values plus lines held between a read and a write. The string fields are null
        /// until the first Reset, which every reader calls first.
        /// </summary>
        private class Data
        {
            public string Description;
            public string Category;
            public string Type;
            public string Active;
            public string ShowOnRightClick;
            public List<DataLine> Lines;

            public Data()
            {
                Lines = new List<DataLine>();
            }

            internal void Reset()
            {
                Description = string.Empty;
                Category = string.Empty;
                Type = string.Empty;
                Active = string.Empty;
                ShowOnRightClick = string.Empty;
                Lines = new List<DataLine>();
            }
        }

        /// <summary>
        /// One report line. Every action is kept as the raw string from the datasource or the XML,
        /// without checks.
        /// </summary>
        private class DataLine
        {
            public string CrystalReportDefinition;
            public string PrintButtonAction;
            public string PrintPreviewButtonAction;
            public string AddButtonAction;
            public string EmailButtonAction;
            public string PdfButtonAction;
            public string DocumentPrintingAction;
            public string WordAction;
            public string ExcelAction;
        }
    }
}
