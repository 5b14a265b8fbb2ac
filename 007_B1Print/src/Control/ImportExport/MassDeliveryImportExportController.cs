/*
 * Moves mass delivery configurations, held as records of the @BOY_85_CUSTOMPRINT user table,
 * between that table, the configuration form and flat XML files under a SearchCustomization root.
 * Export reads the form's data source, or takes given MassDelivery objects, and writes one file
 * per configuration. Import parses a file into a MassDelivery and then either fills the form or
 * adds a new record through the user-object API. XmlStructure holds the element names that both
 * the reader and the writer use. A code is never carried through a file, so every import takes a
 * fresh code from MassDeliveryController.GetNextCode, and a batch import ends by refreshing the
 * configuration list, module cache and event filter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using B1Print.LRF;
using B1Print.Model;
using Shared.Model;
using SBO.QuariFen;
using SBO.DI;
using SBO.UI;
using SBO.UI.FormItems;

namespace B1Print.Control.ImportExport {
    public static class MassDeliveryImportExportController {
        private static MassDelivery GetFormData(B1Form eventForm) {
            var dbsMassDelivery = eventForm.DBDatasources["@BOY_85_CUSTOMPRINT"];
            var code = dbsMassDelivery.GetValueAsString("Code");
            var name = dbsMassDelivery.GetValueAsString("Name");
            var active = dbsMassDelivery.GetValueAsBoolean("U_BOY_ACTIVE");
            var showInForm = dbsMassDelivery.GetValueAsBoolean("U_BOY_SHOWF");
            var showReportSelection = dbsMassDelivery.GetValueAsBoolean("U_BOY_SHOWRS");
            var configurationType = dbsMassDelivery.GetValueAsString("U_BOY_DTYPE");
            var remarks = dbsMassDelivery.GetValueAsString("U_BOY_RMKS");
            var sqlWhere = dbsMassDelivery.GetValueAsString("U_BOY_SQLCON");
            var sqlOrderBy = dbsMassDelivery.GetValueAsString("U_BOY_ORDERBY");
            var users = dbsMassDelivery.GetValueAsString("U_BOY_USR");
            // The stored integer is cast straight to UserSetting, so a number with no matching
            // member still yields an enum value rather than an error.
            var userSetting = (UserSetting)dbsMassDelivery.GetValueAsInteger("U_BOY_USRS");
            var customSql = dbsMassDelivery.GetValueAsString("U_BOY_SQLCUSTOM");
            var customFormType = dbsMassDelivery.GetValueAsString("U_BOY_CUSTOMFORMT");
            var customTable = dbsMassDelivery.GetValueAsString("U_BOY_CUSTOMTABLE");
            var customLangIdUi = dbsMassDelivery.GetValueAsString("U_BOY_CUSTOMLANG");
            var customContactCodeUi = dbsMassDelivery.GetValueAsString("U_BOY_CUSTOMCONT");
            var customDocKeyUi = dbsMassDelivery.GetValueAsString("U_BOY_CUSTOMKEY");
            var customBpCodeUi = dbsMassDelivery.GetValueAsString("U_BOY_CUSTOMCARD");
            var customLangIdDi = dbsMassDelivery.GetValueAsString("U_BOY_CUSTOMLANGDI");
            var customContactCodeDi = dbsMassDelivery.GetValueAsString("U_BOY_CUSTOMCONTDI");
            var customDocKeyDi = dbsMassDelivery.GetValueAsString("U_BOY_CUSTOMKEYDI");
            var customBpCodeDi = dbsMassDelivery.GetValueAsString("U_BOY_CUSTOMCARDDI");

            return new MassDelivery(code, name, configurationType, remarks, active, showInForm, showReportSelection, sqlWhere, sqlOrderBy, users, userSetting, customSql, customFormType, customTable, customLangIdUi, customContactCodeUi, customDocKeyUi, customBpCodeUi, customLangIdDi, customContactCodeDi, customDocKeyDi, customBpCodeDi);
        }

        /// <summary>
        /// Copies a configuration into the form's data source and replaces its Code with the one
        /// returned by MassDeliveryController.GetNextCode, whatever code the configuration carried.
        /// </summary>
        private static void SetFormData(B1Form eventForm, MassDelivery massDelivery) {
            try {
                // Freezing suppresses redraws while twenty-two fields are set; it must be undone
                // on both the success and the error path, hence the UnFreeze in the catch.
                eventForm.Freeze();
                var dbsMassDelivery = eventForm.DBDatasources["@BOY_85_CUSTOMPRINT"];
                dbsMassDelivery.SetValue("Code", MassDeliveryController.GetNextCode());
                dbsMassDelivery.SetValue("Name", massDelivery.Name);
                dbsMassDelivery.SetValue("U_BOY_ACTIVE", massDelivery.Active);
                dbsMassDelivery.SetValue("U_BOY_SHOWF", massDelivery.ShowInForm);
                dbsMassDelivery.SetValue("U_BOY_SHOWRS", massDelivery.ShowReportSelection);
                dbsMassDelivery.SetValue("U_BOY_DTYPE", massDelivery.ConfigurationType);
                dbsMassDelivery.SetValue("U_BOY_RMKS", massDelivery.Remarks);
                dbsMassDelivery.SetValue("U_BOY_SQLCON", massDelivery.SqlWhere);
                dbsMassDelivery.SetValue("U_BOY_ORDERBY", massDelivery.SqlOrderBy);
                dbsMassDelivery.SetValue("U_BOY_USR", massDelivery.Users);
                // The enum is stored as its integer value, the same form GetFormData reads back
                // with GetValueAsInteger.
                dbsMassDelivery.SetValue("U_BOY_USRS", Convert.ToInt32(massDelivery.UserSetting));
                dbsMassDelivery.SetValue("U_BOY_SQLCUSTOM", massDelivery.CustomSql);
                dbsMassDelivery.SetValue("U_BOY_CUSTOMTABLE", massDelivery.CustomTable);
                dbsMassDelivery.SetValue("U_BOY_CUSTOMFORMT", massDelivery.CustomFormType);
                dbsMassDelivery.SetValue("U_BOY_CUSTOMCARD", massDelivery.CustomBpCodeUi);
                dbsMassDelivery.SetValue("U_BOY_CUSTOMCONT", massDelivery.CustomContactCodeUi);
                dbsMassDelivery.SetValue("U_BOY_CUSTOMKEY", massDelivery.CustomDocKeyUi);
                dbsMassDelivery.SetValue("U_BOY_CUSTOMLANG", massDelivery.CustomLangIdUi);
                dbsMassDelivery.SetValue("U_BOY_CUSTOMCARDDI", massDelivery.CustomBpCodeDi);
                dbsMassDelivery.SetValue("U_BOY_CUSTOMCONTDI", massDelivery.CustomContactCodeDi);
                dbsMassDelivery.SetValue("U_BOY_CUSTOMKEYDI", massDelivery.CustomDocKeyDi);
                dbsMassDelivery.SetValue("U_BOY_CUSTOMLANGDI", massDelivery.CustomLangIdDi);
                eventForm.UnFreeze();
                eventForm.Update();
            }
            catch (Exception e) {
                eventForm.UnFreeze();
                // The original exception is replaced and only its message is kept inside the new
                // text.
                throw new Exception("Error setting data (" + e.Message + ")");
            }
        }

        /// <summary>
        /// Element names of the export format, shared by SetXmlData and GetXmlData; renaming one
        /// makes files written before the change lose that field on import, since unknown elements
        /// are skipped.
        /// </summary>
        private struct XmlStructure {
            public const string Root = "SearchCustomization";
            public const string SqlWhere = "SqlWhere";
            public const string SqlOrderBy = "SqlOrderBy";
            public const string ConfigurationType = "ConfigurationType";
            public const string Remarks = "Remarks";
            public const string Users = "Users";
            public const string UserSettings = "UserSettings";
            public const string Active = "Active";
            public const string ShowInForm = "ShowInForm";
            public const string ShowReportSelection = "ShowReportSelection";
            public const string Name = "Name";
            public const string CustomFormType = "CustomFormType";
            public const string CustomSql = "CustomSql";
            public const string CustomTable = "CustomTable";
            public const string CustomLangIdUi = "CustomLangIdUi";
            public const string CustomContactCodeUi = "CustomContactCodeUi";
            public const string CustomDocKeyUi = "CustomDocKeyUi";
            public const string CustomBpCodeUi = "CustomBpCodeUi";
            public const string CustomLangIdDi = "CustomLangIdDi";
            public const string CustomContactCodeDi = "CustomContactCodeDi";
            public const string CustomDocKeyDi = "CustomDocKeyDi";
            public const string CustomBpCodeDi = "CustomBpCodeDi";
        }

        /// <summary>
        /// Parses an exported file into a MassDelivery with an empty Code. Each variable starts at
        /// the value used when its element is absent: Active and ShowInForm default to true,
        /// ShowReportSelection to false, UserSetting to UsersThatCreatedDocument and every text
        /// field to empty.
        /// </summary>
        public static MassDelivery GetXmlData(string path) {
            var name = string.Empty;
            var active = true;
            var showInForm = true;
            var showReportSelection = false;
            var configurationType = string.Empty;
            var remarks = string.Empty;
            var sqlWhere = string.Empty;
            var sqlOrderBy = string.Empty;
            var users = string.Empty;
            var customSql = string.Empty;
            var customFormType = string.Empty;
            var customTable = string.Empty;
            var customLangIdUi = string.Empty;
            var customContactCodeUi = string.Empty;
            var customDocKeyUi = string.Empty;
            var customBpCodeUi = string.Empty;
            var customLangIdDi = string.Empty;
            var customContactCodeDi = string.Empty;
            var customDocKeyDi = string.Empty;
            var customBpCodeDi = string.Empty;
            var userSettings = UserSetting.UsersThatCreatedDocument;

            try {
                // Récupération du fichier XML
                var xmlDataDocument = new XmlDataDocument();
                // With no resolver, external DTDs or entities referenced by the file are not
                // fetched while loading.
                xmlDataDocument.XmlResolver = null;
                try {
                    // A load failure is rethrown with the path, and the outer catch wraps it
                    // again, e.g. "Error parsing XML File (The file x.xml is not a valid xml
                    // file)".
                    xmlDataDocument.Load(path);
                }
                catch {
                    throw new Exception(string.Format("The file {0} is not a valid xml file", path));
                }

                // GetElementsByTagName searches the whole document, so the root element may sit at
                // any depth; only the first match is read below.
                if(xmlDataDocument.GetElementsByTagName(XmlStructure.Root).Count == 0) {
                    throw new Exception("XML File does not appear to be a valid Function Buttons SearchCustomizationuration");
                }

                var roleConfiguration = xmlDataDocument.GetElementsByTagName(XmlStructure.Root)[0];
                // Only direct children of that element are read; unknown element names are
                // skipped, and when a name repeats the last occurrence wins.
                for(var iNode = 0; iNode < roleConfiguration.ChildNodes.Count; iNode++) {
                    var nodeValue = roleConfiguration.ChildNodes[iNode].InnerText;

                    switch(roleConfiguration.ChildNodes[iNode].Name) {
                        case XmlStructure.Name:
                            name = nodeValue;
                            break;

                        case XmlStructure.Remarks:
                            remarks = nodeValue;
                            break;

                        case XmlStructure.ConfigurationType:
                            configurationType = nodeValue;
                            break;

                        case XmlStructure.SqlWhere:
                            // SetXmlData stores these values through AddCData and
                            // WriteElementString, which escapes the angle brackets, so InnerText
                            // returns the markers literally, e.g. "<![CDATA[Active='Y']]>", and
                            // RemoveCdata strips them back to "Active='Y'". Name, Remarks,
                            // ConfigurationType and Users are written without markers and read as
                            // they are.
                            sqlWhere = RemoveCdata(nodeValue);
                            break;

                        case XmlStructure.SqlOrderBy:
                            sqlOrderBy = RemoveCdata(nodeValue);
                            break;

                        case XmlStructure.Users:
                            users = nodeValue;
                            break;

                        case XmlStructure.UserSettings:
                            // An empty or non-numeric value makes Convert.ToInt32 throw, which
                            // surfaces as a parse error for the whole file; a missing element
                            // keeps the default.
                            userSettings = (UserSetting)Convert.ToInt32(nodeValue);
                            break;

                        case XmlStructure.Active:
                            // Only an exact "Y" counts as true; "y", "N" or an empty element all
                            // give false, while a missing element keeps the default of true.
                            active = nodeValue == "Y";
                            break;

                        case XmlStructure.ShowInForm:
                            showInForm = nodeValue == "Y";
                            break;

                        case XmlStructure.ShowReportSelection:
                            showReportSelection = nodeValue == "Y";
                            break;

                        case XmlStructure.CustomSql:
                            customSql = RemoveCdata(nodeValue);
                            break;

                        case XmlStructure.CustomFormType:
                            customFormType = RemoveCdata(nodeValue);
                            break;

                        case XmlStructure.CustomTable:
                            customTable = RemoveCdata(nodeValue);
                            break;

                        case XmlStructure.CustomLangIdUi:
                            customLangIdUi = RemoveCdata(nodeValue);
                            break;

                        case XmlStructure.CustomContactCodeUi:
                            customContactCodeUi = RemoveCdata(nodeValue);
                            break;

                        case XmlStructure.CustomDocKeyUi:
                            customDocKeyUi = RemoveCdata(nodeValue);
                            break;

                        case XmlStructure.CustomBpCodeUi:
                            customBpCodeUi = RemoveCdata(nodeValue);
                            break;

                        case XmlStructure.CustomLangIdDi:
                            customLangIdDi = RemoveCdata(nodeValue);
                            break;

                        case XmlStructure.CustomContactCodeDi:
                            customContactCodeDi = RemoveCdata(nodeValue);
                            break;

                        case XmlStructure.CustomDocKeyDi:
                            customDocKeyDi = RemoveCdata(nodeValue);
                            break;

                        case XmlStructure.CustomBpCodeDi:
                            customBpCodeDi = RemoveCdata(nodeValue);
                            break;
                    }
                }

                // The code is left empty; SetFormData and AddUdoObject assign one when the
                // configuration is placed in the form or added to the table.
                return new MassDelivery(string.Empty, name, configurationType, remarks, active, showInForm, showReportSelection, sqlWhere, sqlOrderBy, users, userSettings, customSql, customFormType, customTable, customLangIdUi, customContactCodeUi, customDocKeyUi, customBpCodeUi, customLangIdDi, customContactCodeDi, customDocKeyDi, customBpCodeDi);
            }
            catch(Exception e) {
                throw new Exception("Error parsing XML File (" + e.Message + ")");
            }
        }

        /// <summary>
        /// Removes every occurrence of both markers, including any inside the value itself, not
        /// only the outer pair.
        /// </summary>
        private static string RemoveCdata(string rawValue) {
            return rawValue.Replace("<![CDATA[", string.Empty).Replace("]]>", string.Empty);
        }

        /// <summary>
        /// Writes one configuration to path with the platform's default encoding, creating or
        /// overwriting the file. The Code is not written, which is why GetXmlData returns an empty
        /// code.
        /// </summary>
        private static void SetXmlData(string path, MassDelivery massDelivert) {
            // Ouverture du fichier
            var xmlTextWriter = new XmlTextWriter(path, System.Text.Encoding.Default) {
                Formatting = Formatting.Indented
            };

            // Démarage du document XML
            xmlTextWriter.WriteStartDocument();

            // Noeud principal SearchCustomization
            xmlTextWriter.WriteStartElement(XmlStructure.Root);

            // Noeud Name
            xmlTextWriter.WriteElementString(XmlStructure.Name, massDelivert.Name);
            // Booleans are written as Y or N to match the exact "Y" test in GetXmlData.
            xmlTextWriter.WriteElementString(XmlStructure.Active, massDelivert.Active ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.ShowInForm, massDelivert.ShowInForm ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.ShowReportSelection, massDelivert.ShowReportSelection ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.ConfigurationType, massDelivert.ConfigurationType);
            xmlTextWriter.WriteElementString(XmlStructure.Remarks, massDelivert.Remarks);
            // AddCData adds the markers as plain text and WriteElementString escapes them, so the
            // file holds an escaped "&lt;![CDATA[" prefix rather than a real CDATA section;
            // GetXmlData relies on RemoveCdata to undo this.
            xmlTextWriter.WriteElementString(XmlStructure.SqlWhere, AddCData(massDelivert.SqlWhere));
            xmlTextWriter.WriteElementString(XmlStructure.SqlOrderBy, AddCData(massDelivert.SqlOrderBy));
            xmlTextWriter.WriteElementString(XmlStructure.Users, massDelivert.Users);
            // UserSetting is written as its integer, which GetXmlData converts back with
            // Convert.ToInt32.
            xmlTextWriter.WriteElementString(XmlStructure.UserSettings, Convert.ToInt32(massDelivert.UserSetting).ToString());
            xmlTextWriter.WriteElementString(XmlStructure.CustomFormType, AddCData(massDelivert.CustomFormType));
            xmlTextWriter.WriteElementString(XmlStructure.CustomSql, AddCData(massDelivert.CustomSql));
            xmlTextWriter.WriteElementString(XmlStructure.CustomTable, AddCData(massDelivert.CustomTable));
            xmlTextWriter.WriteElementString(XmlStructure.CustomLangIdUi, AddCData(massDelivert.CustomLangIdUi));
            xmlTextWriter.WriteElementString(XmlStructure.CustomContactCodeUi, AddCData(massDelivert.CustomContactCodeUi));
            xmlTextWriter.WriteElementString(XmlStructure.CustomDocKeyUi, AddCData(massDelivert.CustomDocKeyUi));
            xmlTextWriter.WriteElementString(XmlStructure.CustomBpCodeUi, AddCData(massDelivert.CustomBpCodeUi));
            xmlTextWriter.WriteElementString(XmlStructure.CustomLangIdDi, AddCData(massDelivert.CustomLangIdDi));
            xmlTextWriter.WriteElementString(XmlStructure.CustomContactCodeDi, AddCData(massDelivert.CustomContactCodeDi));
            xmlTextWriter.WriteElementString(XmlStructure.CustomDocKeyDi, AddCData(massDelivert.CustomDocKeyDi));
            xmlTextWriter.WriteElementString(XmlStructure.CustomBpCodeDi, AddCData(massDelivert.CustomBpCodeDi));

            // Cloture du fichier XML
            xmlTextWriter.WriteEndDocument();
            xmlTextWriter.Flush();
            xmlTextWriter.Close();
        }

        /// <summary>
        /// The field is concatenated as it is; a null field yields just the two markers.
        /// </summary>
        private static string AddCData(string field) {
            return "<![CDATA[" + field + "]]>";
        }

        /// <summary>
        /// Exports what the form's data source currently holds to the file the caller chose.
        /// </summary>
        public static void Export(B1Form eventForm, string path) {
            var massDelivery = GetFormData(eventForm);
            SetXmlData(path, massDelivery);
        }

        /// <summary>
        /// Writes one file per configuration into folder and creates the folder when it is absent.
        /// Files are named from Code and Name, so an existing file with the same name is
        /// overwritten, and when two configurations produce the same name only the later one
        /// remains.
        /// </summary>
        public static void ExportAll(string folder, IEnumerable<MassDelivery> massDeliveries) {
            if(!Directory.Exists(folder)) {
                Directory.CreateDirectory(folder);
            }

            foreach(var massDelivery in massDeliveries) {
                // Invalid file-name characters become underscores, e.g. Code 0001 and Name "A/B"
                // give "Mass Delivery - 0001 - A_B.xml".
                var fileName = MakeNameFileSafe(string.Format("Mass Delivery - {0} - {1}.xml", massDelivery.Code, massDelivery.Name));
                var path = string.Format(string.Format("{0}\\{1}", folder, fileName));
                SetXmlData(path, massDelivery);
            }
        }

        /// <summary>
        /// Adds each file as a new table record. The query parses files lazily, one per loop step,
        /// so a file that cannot be parsed throws out of the loop and ends the import, with earlier
        /// records already added. A failure while adding only prompts the user, who may go on with
        /// the next file or stop.
        /// </summary>
        public static void ImportAll(IEnumerable<string> files) {
            // The finally block refreshes configurations, cache and event filter whether the
            // import finished, was stopped or threw.
            try {
                var interruptImportAll = false;

                foreach (var config in from file in files
                                       let config = GetXmlData(file)
                                       select config) {
                    // The stop flag is tested only after the query has parsed the next file, so
                    // one more file is read, though not added, after the user declines.
                    if (interruptImportAll) {
                        break;
                    }

                    try {
                        AddUdoObject(config);
                    }
                    catch (Exception ex) {
                        // A false result from Prompt means the user chose not to continue.
                        if (!Notification.Prompt(string.Format(Translation.ErrorDuringImportOf,
                                                               config.Code,
                                                               ex.Message,
                                                               Environment.NewLine))) {
                            interruptImportAll = true;
                        }
                    }
                }
            }
            finally {
                // Rafraichissement des configurations
                MassDeliveryController.Refresh();

                // Rafraichissement du cache
                Module.RefreshCache();

                // Rafraichissement des events
                Addon.SetupEventFilter();
            }
        }

        /// <summary>
        /// Creates a new record of the BOY_85_CUSTOMPRINT user object with a code from GetNextCode,
        /// so importing the same file twice yields two records. Every value is set as a string:
        /// booleans as Y or N and UserSetting as its integer text.
        /// </summary>
        private static void AddUdoObject(MassDelivery configuration) {
            var massDelivery = new B1UserObjectMasterData("BOY_85_CUSTOMPRINT");
            massDelivery["Code"].ValueAsString = MassDeliveryController.GetNextCode();
            massDelivery["Name"].ValueAsString = configuration.Name;
            massDelivery["U_BOY_ACTIVE"].ValueAsString = configuration.Active ? "Y" : "N";
            massDelivery["U_BOY_SHOWF"].ValueAsString = configuration.ShowInForm ? "Y" : "N";
            massDelivery["U_BOY_SHOWRS"].ValueAsString = configuration.ShowReportSelection ? "Y" : "N";
            massDelivery["U_BOY_DTYPE"].ValueAsString = configuration.ConfigurationType;
            massDelivery["U_BOY_RMKS"].ValueAsString = configuration.Remarks;
            massDelivery["U_BOY_SQLCON"].ValueAsString = configuration.SqlWhere;
            massDelivery["U_BOY_ORDERBY"].ValueAsString = configuration.SqlOrderBy;
            massDelivery["U_BOY_USR"].ValueAsString = configuration.Users;
            massDelivery["U_BOY_USRS"].ValueAsString = Convert.ToInt32(configuration.UserSetting).ToString();
            massDelivery["U_BOY_SQLCUSTOM"].ValueAsString = configuration.CustomSql;
            massDelivery["U_BOY_CUSTOMTABLE"].ValueAsString = configuration.CustomTable;
            massDelivery["U_BOY_CUSTOMFORMT"].ValueAsString = configuration.CustomFormType;
            massDelivery["U_BOY_CUSTOMCARD"].ValueAsString = configuration.CustomBpCodeUi;
            massDelivery["U_BOY_CUSTOMCONT"].ValueAsString = configuration.CustomContactCodeUi;
            massDelivery["U_BOY_CUSTOMKEY"].ValueAsString = configuration.CustomDocKeyUi;
            massDelivery["U_BOY_CUSTOMLANG"].ValueAsString = configuration.CustomLangIdUi;
            massDelivery["U_BOY_CUSTOMCARDDI"].ValueAsString = configuration.CustomBpCodeDi;
            massDelivery["U_BOY_CUSTOMCONTDI"].ValueAsString = configuration.CustomContactCodeDi;
            massDelivery["U_BOY_CUSTOMKEYDI"].ValueAsString = configuration.CustomDocKeyDi;
            massDelivery["U_BOY_CUSTOMLANGDI"].ValueAsString = configuration.CustomLangIdDi;
            massDelivery.Add();
        }

        /// <summary>
        /// Folds over every invalid file-name character, replacing each one in turn with an
        /// underscore.
        /// </summary>
        private static string MakeNameFileSafe(string filename) {
            return Path.GetInvalidFileNameChars().Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        /// <summary>
        /// Only fills the form's data source; nothing is added to the table here.
        /// </summary>
        public static void Import(string path, B1Form eventForm) {
            var configuration = GetXmlData(path);
            SetFormData(eventForm, configuration);
        }

        /// <summary>
        /// Returns true when the file loads as XML and contains a SearchCustomization element at
        /// any depth; any load error gives false instead of an exception.
        /// </summary>
        public static bool IsMassDeliveryXml(string path) {
            var xmlDataDocument = new XmlDataDocument();
            xmlDataDocument.XmlResolver = null;

            try {
                xmlDataDocument.Load(path);
                return xmlDataDocument.GetElementsByTagName(XmlStructure.Root).Count != 0;
            }
            catch {
                return false;
            }
        }
    }
}
