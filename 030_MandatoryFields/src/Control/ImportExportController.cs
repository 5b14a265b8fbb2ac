/*
 * Moves a mandatory-field configuration between three places: the header and line data sources of
 * the configuration form, XML files on disk, and new records of the BOY_MANDATORY user object.
 * GetFormData and SetFormData read and fill the form. GetXmlData and SetXmlData read and write one
 * file. AddUdoObject stores one configuration as a new record. The public methods chain these
 * pairs: ExportToXml goes from form to file, ImportFromXml from file to form, and Duplicate from
 * form back to the same form in add mode. Flags travel as "Y"/"N" and the user setting as its
 * integer value, and XmlStructure holds the element names the writer and reader must share.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using MandatoryFields.LRF;
using MandatoryFields.Model;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.QuariFen;
using Shared.Model;
using SBO.DI;
using System;

namespace MandatoryFields.Control {
    public static class ImportExportController {
        /// <summary>
        /// Gets the form data
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <returns></returns>
        private static MandatoryFieldConfiguration GetFormData(B1Form eventForm) {
            // Starts from an empty configuration and copies the header record and every line of
            // the form's data sources into it. A header flag counts as true only when the stored
            // text is exactly "Y", so "N", empty or any other text reads as false.
            var mandatoryFieldConfiguration = MandatoryFieldConfiguration.CreateEmptyConfiguration();

            // Master
            B1DBDatasource headerDataSource = eventForm.DBDatasources["@BOY_MANDATORY"];
            mandatoryFieldConfiguration.FormType = headerDataSource.GetValueAsString("U_BOY_FTEX");
            mandatoryFieldConfiguration.Description = headerDataSource.GetValueAsString("U_BOY_DESC");
            mandatoryFieldConfiguration.CheckInAddMode = headerDataSource.GetValueAsString("U_BOY_ADD") == "Y";
            mandatoryFieldConfiguration.CheckInUpdateMode = headerDataSource.GetValueAsString("U_BOY_UPD") == "Y";
            mandatoryFieldConfiguration.AddUpdateItemUid = headerDataSource.GetValueAsString("U_BOY_AUID");
            mandatoryFieldConfiguration.Users = headerDataSource.GetValueAsString("U_BOY_USR");
            // The stored integer is cast straight to UserSetting without a range check, so a
            // number outside the enum's members is kept as it is.
            mandatoryFieldConfiguration.UserSetting = (UserSetting)headerDataSource.GetValueAsInteger("U_BOY_USRS");
            mandatoryFieldConfiguration.WarningOnly = headerDataSource.GetValueAsString("U_BOY_WAR") == "Y";
            mandatoryFieldConfiguration.MarkWithColor = headerDataSource.GetValueAsInteger("U_BOY_COL");
            mandatoryFieldConfiguration.Active = headerDataSource.GetValueAsString("U_BOY_ISAC") == "Y";
            mandatoryFieldConfiguration.Category = headerDataSource.GetValueAsString("U_BOY_CATE");

            // Rows
            B1DBDatasource rowDataSource = eventForm.DBDatasources["@BOY_MANDATORY_LINES"];

            // Adds one field per data source row, in row order, so a Size of 0 leaves the list
            // empty. The column UID is read before the empty-values text to match the
            // constructor's parameter order.
            for (int i = 0; i < rowDataSource.Size; i++) {
                mandatoryFieldConfiguration.MandatoryFields.Add(
                    new MandatoryFieldConfigurationField(
                        rowDataSource.GetValueAsString("U_BOY_UID", i),
                        rowDataSource.GetValueAsString("U_BOY_DESC", i),
                        rowDataSource.GetValueAsString("U_BOY_COL", i),
                        rowDataSource.GetValueAsString("U_BOY_EMPT", i),
                        rowDataSource.GetValueAsString("U_BOY_ILR", i) == "Y",
                        rowDataSource.GetValueAsString("U_BOY_CATE", i))
                    );
            }

            System.GC.Collect();

            return mandatoryFieldConfiguration;
        }

        /// <summary>
        /// Sets the form data.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="matrixUid">The matrix UID.</param>
        /// <param name="configuration">The configuration.</param>
        private static void SetFormData(B1Form eventForm, string matrixUid, MandatoryFieldConfiguration configuration) {
            try {
                // Freezes the form while both data sources are rewritten. The finally block
                // unfreezes and redraws it whether or not a step fails.
                eventForm.Freeze();
                B1DBDatasource headerDataSource = eventForm.DBDatasources["@BOY_MANDATORY"];

                headerDataSource.SetValue("U_BOY_FTEX", configuration.FormType);
                headerDataSource.SetValue("U_BOY_DESC", configuration.Description);
                headerDataSource.SetValue("U_BOY_ADD", configuration.CheckInAddMode);
                headerDataSource.SetValue("U_BOY_UPD", configuration.CheckInUpdateMode);
                headerDataSource.SetValue("U_BOY_AUID", configuration.AddUpdateItemUid);
                headerDataSource.SetValue("U_BOY_USR", configuration.Users);
                headerDataSource.SetValue("U_BOY_USRS", Convert.ToInt32(configuration.UserSetting));
                headerDataSource.SetValue("U_BOY_WAR", configuration.WarningOnly);
                headerDataSource.SetValue("U_BOY_CATE", configuration.Category);

                // A color of 0 is not written, so the header keeps whatever color value it already
                // held.
                if (configuration.MarkWithColor != 0) {
                    headerDataSource.SetValue("U_BOY_COL", configuration.MarkWithColor);
                }

                headerDataSource.SetValue("U_BOY_ISAC", configuration.Active);

                B1DBDatasource rowDataSource = eventForm.DBDatasources["@BOY_MANDATORY_LINES"];
                // Clearing first means the lines become exactly the configuration's fields rather
                // than being appended to old ones. Each field then gets a fresh record at index i,
                // so field 0 lands in row 0.
                rowDataSource.Clear();

                for (int i = 0; i < configuration.MandatoryFields.Count; i++) {
                    rowDataSource.InsertRecord(i);

                    var configurationField = configuration.MandatoryFields[i];
                    rowDataSource.SetValue("U_BOY_UID", i, configurationField.ItemUid);
                    rowDataSource.SetValue("U_BOY_DESC", i, configurationField.Description);
                    rowDataSource.SetValue("U_BOY_EMPT", i, configurationField.EmptyValuesRaw);
                    rowDataSource.SetValue("U_BOY_COL", i, configurationField.ColumnUid);
                    rowDataSource.SetValue("U_BOY_ILR", i, configurationField.IgnoreLastLine);
                    rowDataSource.SetValue("U_BOY_CATE", i, configurationField.Category);
                }

                // Changing the data source alone does not change what the matrix shows. Loading
                // the matrix from the data source displays the new rows, and the row headers are
                // then renumbered.
                B1Matrix matrix = eventForm.Matrixes[matrixUid];
                matrix.LoadFromDataSource();
                matrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);

                System.GC.Collect();
            } catch (Exception ex) {
                // Any failure is rethrown as a plain Exception carrying only the original message,
                // so callers see neither the original exception type nor its stack.
                throw new Exception("Error setting data (" + ex.Message + ")");
            } finally {
                eventForm.UnFreeze();
                eventForm.Update();
            }
        }

        /// <summary>
        /// Gets the XML information.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        public static MandatoryFieldConfiguration GetXmlData(string path) {
            // Reads one exported file back into a configuration. Form, Description, Category,
            // CheckDuringAdd and CheckDuringUpdate must be present. The other header elements are
            // optional and, when missing, keep the values CreateEmptyConfiguration gave.
            var mandatoryFieldConfiguration = MandatoryFieldConfiguration.CreateEmptyConfiguration();

            try {
                var xmlDocument = new XmlDataDocument();
                // With no resolver, DTDs or external entities referenced by the file are not
                // fetched while loading.
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(path);

                // Only the presence of an element with the root name is checked here. A missing
                // required element shows up later as null from the [0] indexer, and reading its
                // InnerText throws a NullReferenceException that the catch below rewraps.
                if (xmlDocument.GetElementsByTagName(XmlStructure.Root).Count == 0) {
                    throw new Exception("XML File does not appear to be a valid Mandatory Fields configuration");
                }

                mandatoryFieldConfiguration.FormType = xmlDocument.GetElementsByTagName(XmlStructure.Form)[0].InnerText;
                // Lines also contain elements named Description. Index 0 still finds the header
                // value because SetXmlData writes the header Description before the Lines block,
                // so it comes first in document order.
                mandatoryFieldConfiguration.Description = xmlDocument.GetElementsByTagName(XmlStructure.Description)[0].InnerText;
                mandatoryFieldConfiguration.Category = xmlDocument.GetElementsByTagName(XmlStructure.Category)[0].InnerText;
                mandatoryFieldConfiguration.CheckInAddMode = xmlDocument.GetElementsByTagName(XmlStructure.CheckAdd)[0].InnerText == "Y";
                mandatoryFieldConfiguration.CheckInUpdateMode = xmlDocument.GetElementsByTagName(XmlStructure.CheckUpdate)[0].InnerText == "Y";

                if (xmlDocument.GetElementsByTagName(XmlStructure.AddUpdateUid).Count > 0) {
                    mandatoryFieldConfiguration.AddUpdateItemUid = xmlDocument.GetElementsByTagName(XmlStructure.AddUpdateUid)[0].InnerText;
                }

                if (xmlDocument.GetElementsByTagName(XmlStructure.Users).Count > 0) {
                    mandatoryFieldConfiguration.Users = xmlDocument.GetElementsByTagName(XmlStructure.Users)[0].InnerText;
                }

                if (xmlDocument.GetElementsByTagName(XmlStructure.UserSettings).Count > 0) {
                    // Convert.ToInt32 throws a FormatException on non-numeric or empty text, which
                    // ends the whole parse through the catch below.
                    mandatoryFieldConfiguration.UserSetting = (UserSetting)Convert.ToInt32(xmlDocument.GetElementsByTagName(XmlStructure.UserSettings)[0].InnerText);
                }

                if (xmlDocument.GetElementsByTagName(XmlStructure.WarningOnly).Count > 0) {
                    mandatoryFieldConfiguration.WarningOnly = xmlDocument.GetElementsByTagName(XmlStructure.WarningOnly)[0].InnerText == "Y";
                }

                if (xmlDocument.GetElementsByTagName(XmlStructure.MarkWithColor).Count > 0) {
                    mandatoryFieldConfiguration.MarkWithColor = Convert.ToInt32(xmlDocument.GetElementsByTagName(XmlStructure.MarkWithColor)[0].InnerText);
                }

                if (xmlDocument.GetElementsByTagName(XmlStructure.Active).Count > 0) {
                    mandatoryFieldConfiguration.Active = xmlDocument.GetElementsByTagName(XmlStructure.Active)[0].InnerText == "Y";
                }

                // Line children are read by position, not by name, in the order SetXmlData writes
                // them: 0 ItemUID, 1 Description, 2 EmptyValue, 3 Column, 4 IgnoreLastRow, 5
                // LineCategory. Indexes 3 and 2 are passed in that order because the constructor
                // takes the column before the empty values. A line with fewer than six children
                // fails the parse.
                XmlNode node = xmlDocument.GetElementsByTagName(XmlStructure.Lines)[0];

                for (int i = 0; i < node.ChildNodes.Count; i++) {
                    XmlNode line = node.ChildNodes[i];
                    mandatoryFieldConfiguration.MandatoryFields.Add(
                        new MandatoryFieldConfigurationField(
                            line.ChildNodes[0].InnerText,
                            line.ChildNodes[1].InnerText,
                            line.ChildNodes[3].InnerText,
                            line.ChildNodes[2].InnerText,
                            line.ChildNodes[4].InnerText == "Y",
            			    line.ChildNodes[5].InnerText)
                        );
                }

                return mandatoryFieldConfiguration;
            } catch (Exception ex) {
                // Every failure, including a missing or malformed file, leaves as a new Exception
                // whose message wraps the original error text.
                throw new Exception("Error parsing XML File (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Sets the XML data.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="configuration">The configuration.</param>
        private static void SetXmlData(string path, MandatoryFieldConfiguration configuration) {
            // Writes an indented document with Encoding.Default and replaces any existing file at
            // path. Every header element is written, including the ones GetXmlData treats as
            // optional, so an exported file always carries them.
            var xmlTextWriter = new XmlTextWriter(path, Encoding.Default) { Formatting = Formatting.Indented };

            xmlTextWriter.WriteStartDocument();
            xmlTextWriter.WriteStartElement(XmlStructure.Root);
            xmlTextWriter.WriteElementString(XmlStructure.Form, configuration.FormType);
            xmlTextWriter.WriteElementString(XmlStructure.Description, configuration.Description);
            xmlTextWriter.WriteElementString(XmlStructure.Category, configuration.Category);
            xmlTextWriter.WriteElementString(XmlStructure.CheckAdd, configuration.CheckInAddMode ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.CheckUpdate, configuration.CheckInUpdateMode ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.AddUpdateUid, configuration.AddUpdateItemUid);
            xmlTextWriter.WriteElementString(XmlStructure.Users, configuration.Users);
            // UserSetting is stored as its integer value, which GetXmlData converts back with
            // Convert.ToInt32.
            xmlTextWriter.WriteElementString(XmlStructure.UserSettings, Convert.ToInt32(configuration.UserSetting).ToString());
            xmlTextWriter.WriteElementString(XmlStructure.WarningOnly, configuration.WarningOnly ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.MarkWithColor, configuration.MarkWithColor.ToString());
            xmlTextWriter.WriteElementString(XmlStructure.Active, configuration.Active ? "Y" : "N");

            // Each field becomes one Line element. Its children must keep this order, since
            // GetXmlData reads them by index.
            xmlTextWriter.WriteStartElement(XmlStructure.Lines);

            foreach (MandatoryFieldConfigurationField line in configuration.MandatoryFields) {
                xmlTextWriter.WriteStartElement(XmlStructure.LineEntry);

                MandatoryFieldConfigurationField localLine = line;
                xmlTextWriter.WriteElementString(XmlStructure.LineItemUid, localLine.ItemUid);
                xmlTextWriter.WriteElementString(XmlStructure.LineDescription, localLine.Description);
                xmlTextWriter.WriteElementString(XmlStructure.LineEmptyValue, localLine.EmptyValuesRaw);
                xmlTextWriter.WriteElementString(XmlStructure.LineColumn, localLine.ColumnUid);
                xmlTextWriter.WriteElementString(XmlStructure.LineIgnoreLastRow, localLine.IgnoreLastLine ? "Y" : "N");
                xmlTextWriter.WriteElementString(XmlStructure.LineCategory, localLine.Category);
                
                xmlTextWriter.WriteEndElement();
            }

            // WriteEndDocument closes every element still open, here Lines and the root, so no
            // separate end-element calls are needed for them.
            xmlTextWriter.WriteEndDocument();

            xmlTextWriter.Flush();
            xmlTextWriter.Close();
        }

        /// <summary>
        /// Exports to XML.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="path">The path.</param>
        public static void ExportToXml(B1Form eventForm, string path) {
            // Captures the form's current header and lines and writes them to path. Nothing on the
            // form changes.
            MandatoryFieldConfiguration configuration = GetFormData(eventForm);
            SetXmlData(path, configuration);
        }

        /// <summary>
        /// Exports the current configurations from company to folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="configurations">The configurations.</param>
        public static void ExportAll(string folder, IEnumerable<MandatoryFieldConfiguration> configurations) {
            // Creates the folder when it does not exist, then writes one file per configuration.
            if (!Directory.Exists(folder)) {
                Directory.CreateDirectory(folder);
            }

            foreach (var configuration in configurations) {
                // The name is built from code, description and form type, with each invalid
                // file-name character turned into an underscore. For example, code 12, description
                // "In/Out" and form type 139 give "MandatoryFields - 12 - In_Out (139).xml". Two
                // configurations that produce the same name write to the same file, and the later
                // one replaces the earlier.
                string fileName = MakeNameFileSafe(string.Format("MandatoryFields - {0} - {1} ({2}).xml", configuration.Code, configuration.Description, configuration.FormType));
                // The folder is joined with a backslash rather than Path.Combine, and only the
                // file name part has been cleaned.
                SetXmlData(string.Format("{0}\\{1}", folder, fileName), configuration);
            }
        }

        /// <summary>
        /// Imports all from list.
        /// </summary>
        /// <param name="configurations">The configurations.</param>
        public static bool ImportAll(IEnumerable<MandatoryFieldConfiguration> configurations) {
        	// Adds each configuration as a new record. When one fails, the user is prompted with
        	// its description and the error: declining stops the loop before the next
        	// configuration, while accepting moves on to it. Returns true only when the user
        	// stopped the import.
        	bool returnValue;
            try {
                bool abortImport = false;

                foreach (var configuration in configurations) {
                    if (abortImport) break;
                    try {
                        AddUdoObject(configuration);
                    } catch (Exception ex) {
                        if (!Notification.Prompt(string.Format(Translation.ErrorDuringImportOfMandatoryFieldContinueImport, configuration.Description, ex.Message, Environment.NewLine))) {
                            abortImport = true;
                        }
                    }
                }
                returnValue = abortImport;
            } finally {
                // Runs even if an exception escapes the loop, so the cached configurations and the
                // event filter are reloaded after whatever records were added.
                ConfigurationController.Refresh();
                Addon.SetupEventFilter();
            }
            return returnValue;
        }

        /// <summary>
        /// Adds the UDO object.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        private static void AddUdoObject(MandatoryFieldConfiguration configuration) {
            // Every import gets a new code from GetNextCode, so importing the same file twice
            // creates two records rather than updating one.
            B1UserObjectMasterData dataObject = new B1UserObjectMasterData("BOY_MANDATORY");
            dataObject["Code"].ValueAsString = ConfigurationController.GetNextCode();
            dataObject["U_BOY_ISAC"].ValueAsString = configuration.Active ? "Y" : "N";
            dataObject["U_BOY_AUID"].ValueAsString = configuration.AddUpdateItemUid;
            dataObject["U_BOY_ADD"].ValueAsString = configuration.CheckInAddMode ? "Y" : "N";
            dataObject["U_BOY_UPD"].ValueAsString = configuration.CheckInUpdateMode ? "Y" : "N";
            dataObject["U_BOY_DESC"].ValueAsString = configuration.Description;
            dataObject["U_BOY_CATE"].ValueAsString = configuration.Category;
            dataObject["U_BOY_FTEX"].ValueAsString = configuration.FormType;

            // A zero color is left unset on the record, matching how SetFormData skips it.
            if (configuration.MarkWithColor != 0) {
                dataObject["U_BOY_COL"].ValueAsInteger = Convert.ToInt32(configuration.MarkWithColor);
            }
            dataObject["U_BOY_USR"].ValueAsString = configuration.Users;
            dataObject["U_BOY_USRS"].ValueAsString = Convert.ToInt32(configuration.UserSetting).ToString();
            dataObject["U_BOY_WAR"].ValueAsString = configuration.WarningOnly ? "Y" : "N";

            B1UserObjectChild child = dataObject.Childs["BOY_MANDATORY_LINES"];

            foreach (MandatoryFieldConfigurationField line in configuration.MandatoryFields) {
                B1UserObjectLine dataRow = child.Lines.Add();
                dataRow["U_BOY_UID"].ValueAsString = line.ItemUid;
                dataRow["U_BOY_COL"].ValueAsString = line.ColumnUid;
                dataRow["U_BOY_DESC"].ValueAsString = line.Description;
                dataRow["U_BOY_EMPT"].ValueAsString = line.EmptyValuesRaw;
                dataRow["U_BOY_CATE"].ValueAsString = line.Category;
                dataRow["U_BOY_ILR"].ValueAsString = line.IgnoreLastLine ? "Y" : "N";
            }

            // With no fields, one blank line is still added, so the child collection always holds
            // at least one line when the record is added.
            if (configuration.MandatoryFields.Count == 0) {
                child.Lines.Add();
            }

            // If this throws, the exception reaches the per-configuration catch in ImportAll,
            // which offers to continue.
            dataObject.Add();
        }

        /// <summary>
        /// Makes the name file safe.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns></returns>
        private static string MakeNameFileSafe(string filename) {
            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
            // Replaces every character that Path.GetInvalidFileNameChars reports with '_', one
            // invalid character at a time. For example, "A/B:C" becomes "A_B_C" on Windows.
            return invalidFileNameChars.Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        /// <summary>
        /// Duplicates the specified event form.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="matrixUid">The matrix UID.</param>
        public static void Duplicate(B1Form eventForm, string matrixUid) {
            // The form's values are captured before switching to add mode and written back after
            // the switch, with the matrix reloaded from the rebuilt lines.
            MandatoryFieldConfiguration mandatoryFieldConfiguration = GetFormData(eventForm);
            eventForm.SwitchToAdd();
            SetFormData(eventForm, matrixUid, mandatoryFieldConfiguration);
        }

        /// <summary>
        /// Imports from XML.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="eventForm">The event form.</param>
        /// <param name="matrixUid">The matrix UID.</param>
        public static void ImportFromXml(string path, B1Form eventForm, string matrixUid) {
            // The file is parsed first, so a parse error throws before the form is touched.
            MandatoryFieldConfiguration mandatoryFieldConfiguration = GetXmlData(path);
            SetFormData(eventForm, matrixUid, mandatoryFieldConfiguration);
        }

        /// <summary>
        /// Checks if a path is a Mandatory Field Config file.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        public static bool IsMandatoryFieldConfigFile(string path) {
            // Returns false rather than throwing for unreadable or non-XML files. True only means
            // that an element with the root name exists somewhere in the file, not that the rest
            // will parse.
            var xmlDocument = new XmlDataDocument();
            xmlDocument.XmlResolver = null;

            try {
                xmlDocument.Load(path);
                return xmlDocument.GetElementsByTagName(XmlStructure.Root).Count != 0;
            } catch {
                return false;
            }
        }

        /// <summary>
        /// Gets the configurations from folder.
        /// </summary>
        /// <param name="folderPath">The folder path.</param>
        /// <returns></returns>
        public static List<MandatoryFieldConfiguration> GetConfigurationsFromFolder(string folderPath) {
            // Scans only the folder's top level. A file that passes the root check but then fails
            // in GetXmlData throws, and no list is returned.
            return Directory.GetFiles(folderPath).Where(IsMandatoryFieldConfigFile).Select(GetXmlData).ToList();
        }

        /// <summary>
        /// Holds the XML structure
        /// </summary>
        private struct XmlStructure {
            /// <summary>
            /// These names are shared by SetXmlData and GetXmlData, so changing one stops files
            /// written with the old name from being read. Description and LineDescription are the
            /// same name, which is why GetXmlData relies on document order for the header value.
            /// </summary>
            public const string Root = "BOY_MANDATORY_CONFIG";
            public const string Form = "Form";
            public const string Description = "Description";
            public const string Category = "Category";
            public const string CheckAdd = "CheckDuringAdd";
            public const string CheckUpdate = "CheckDuringUpdate";
            public const string AddUpdateUid = "AddUpdateUid";
            public const string WarningOnly = "WarningOnly";
            public const string MarkWithColor = "MarkWithColor";
            public const string Active = "Active";
            public const string Users = "Users";
            public const string UserSettings = "UserSettings";
            public const string Lines = "Lines";
            public const string LineEntry = "Line";
            public const string LineItemUid = "ItemUID";
            public const string LineDescription = "Description";
            public const string LineEmptyValue = "EmptyValue";
            public const string LineColumn = "Column";
            public const string LineIgnoreLastRow = "IgnoreLastRow";
            public const string LineCategory = "LineCategory";
        }
    }
}
