/*
 * Moves search customizations between an open form's database datasource, XML files on disk and
 * the search customization user object table. Export reads the form's current values and writes
 * them as one XML file, and ExportAll writes one file per customization into a folder. Import
 * parses a file and loads it into the form. ImportAll adds records straight to the table one by
 * one, asking the user after each failure whether to go on. The reader and the writer share the
 * element names in XmlStructure, so a file only round-trips while those names match.
 */
namespace B1Search.Control
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using B1Search.LRF;
    using B1Search.Model;
    using SBO.QuariFen;
    using SBO.DI;
    using SBO.UI;
    using SBO.UI.FormItems;
    using Shared.Model;

    #endregion

    public static class ImportExportController
    {
        #region Methods

        #region Form

        /// <summary>
        /// Copies the form's current field values into a SearchCustomization and writes it to path
        /// as XML. An existing file at that path is replaced, and nothing is saved to the database.
        /// </summary>
        public static void Export(B1Form eventForm, string path)
        {
            SearchCustomization configuration = GetFormData(eventForm);
            SetXmlData(path, configuration);
        }

        /// <summary>
        /// Writes each customization to its own file, named from its Code and Name after invalid
        /// file name characters become underscores. For example, code 7 and name "A/B" give "Search
        /// Customization - 7 - A_B.xml". Two entries with the same code and name map to one file,
        /// and the later one overwrites the earlier.
        /// </summary>
        public static void ExportAll(string folder, IEnumerable<SearchCustomization> searchCustomizationurationsToExport)
        {
            if (Directory.Exists(folder) == false)
            {
                Directory.CreateDirectory(folder);
            }

            foreach (
                SearchCustomization configuration in
                    searchCustomizationurationsToExport)
            {
                var filename = MakeNameFileSafe(string.Format("Search Customization - {0} - {1}.xml", configuration.Code, configuration.Name));
                SetXmlData(string.Format("{0}\\{1}",  folder, filename), configuration);
            }
        }

        /// <summary>
        /// Adds each customization as a new record with a fresh code, whatever code it carries.
        /// When one record fails, the user sees the error and is asked whether to go on, and a no
        /// stops the rest. Returns true only when the user stopped the import, even if the refused
        /// record was the last one, and returns false when every record was tried.
        /// </summary>
        public static bool ImportAll(IEnumerable<SearchCustomization> configurations)
        {
            try
            {
                bool breakLoop = false;
                foreach (SearchCustomization configuration in configurations)
                {
                    if (breakLoop)
                    {
                        break;
                    }

                    try
                    {
                        AddUdoObject(configuration);
                    }
                    catch (Exception exception)
                    {
                        // The translated message gets the record's code, the error text and a line
                        // break as its three format arguments. A false answer from the prompt sets
                        // the flag that ends the loop before the next record.
                        if (
                            Notification.Prompt(
                                string.Format(
                                    Translation.ErrorDuringImportOf,
                                    configuration.Code,
                                    exception.Message,
                                    Environment.NewLine)) == false)
                        {
                            breakLoop = true;
                        }
                    }
                }

                return breakLoop;
            }
            finally
            {
                // Runs whether the loop finishes, is stopped by the user or throws, so the refresh
                // and event filter setup follow every import attempt, including partial ones.
                SearchCustomizationController.Refresh();
                Addon.SetupEventFilter();
            }
        }

        /// <summary>
        /// Same flow as the overload above, but each file is parsed just before it is added,
        /// because Select is evaluated lazily. A file that fails to parse throws from the
        /// enumerator, outside the inner try. It gets no prompt and ends the whole import after the
        /// earlier records were added, and the finally block still runs.
        /// </summary>
        public static void ImportAll(IEnumerable<string> files)
        {
            try
            {
                var breakLoop = false;
                foreach (SearchCustomization configuration in files.Select(GetXmlData))
                {
                    if (breakLoop)
                    {
                        break;
                    }

                    try
                    {
                        AddUdoObject(configuration);
                    }
                    catch (Exception exception)
                    {
                        if(Notification.Prompt(string.Format(Translation.ErrorDuringImportOf, configuration.Code, exception.Message, Environment.NewLine)) == false)
                        {
                            breakLoop = true;
                        }
                    }
                }
            }
            finally
            {
                SearchCustomizationController.Refresh();
                Addon.SetupEventFilter();
            }
        }

        /// <summary>
        /// Builds a new row in the search customization user object and commits it with Add. The
        /// code comes from SearchCustomizationController.GetNextCode and the source's Code is
        /// ignored. Search type is always forced to Custom (999) and CanDelete to Y, while Active
        /// is written as Y or N and the user setting as its integer value.
        /// </summary>
        private static void AddUdoObject(SearchCustomization configuration)
        {
            var specificUserObject = new B1UserObjectMasterData(B1Search.Tables.SearchCustomization.Uid);
            specificUserObject["Code"].ValueAsString = SearchCustomizationController.GetNextCode();
            specificUserObject["Name"].ValueAsString = configuration.Name;
            specificUserObject["U_" + B1Search.Tables.SearchCustomization.Fields.Category].ValueAsString = configuration.Category;
            specificUserObject["U_" + B1Search.Tables.SearchCustomization.Fields.Remarks].ValueAsString = configuration.Remarks;
            specificUserObject["U_" + B1Search.Tables.SearchCustomization.Fields.GroupName].ValueAsString = configuration.GroupName;
            specificUserObject["U_" + B1Search.Tables.SearchCustomization.Fields.SearchType].ValueAsString = ((int)B1Search.Model.SearchType.Custom).ToString();
            specificUserObject["U_" + B1Search.Tables.SearchCustomization.Fields.CanDelete].ValueAsString = "Y";
            specificUserObject["U_" + B1Search.Tables.SearchCustomization.Fields.ResultString].ValueAsString = configuration.ResultString;
            specificUserObject["U_" + B1Search.Tables.SearchCustomization.Fields.UniversalFunction].ValueAsString = configuration.UniversalFunction;
            specificUserObject["U_" + B1Search.Tables.SearchCustomization.Fields.ActivatorString].ValueAsString = configuration.ActivatorString;
            specificUserObject["U_" + B1Search.Tables.SearchCustomization.Fields.Active].ValueAsString = configuration.Active ? "Y" : "N";
            specificUserObject["U_" + B1Search.Tables.SearchCustomization.Fields.Sql].ValueAsString = configuration.Sql;
            specificUserObject["U_" + B1Search.Tables.SearchCustomization.Fields.Users].ValueAsString = configuration.Users;
            specificUserObject["U_" + B1Search.Tables.SearchCustomization.Fields.UserSettings].ValueAsString = ((int)configuration.UserSetting).ToString();
            specificUserObject.Add();
        }

        /// <summary>
        /// Folds over every invalid file name character, replacing each with an underscore in turn,
        /// so the length stays the same; "a:b?.xml" becomes "a_b_.xml".
        /// </summary>
        private static string MakeNameFileSafe(string filename)
        {
            return Path.GetInvalidFileNameChars().Aggregate( filename, 
                (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        /// <summary>
        /// Parses the file and loads its values into the form's datasource with a new code. The
        /// record exists only in the form and is not yet added to the table.
        /// </summary>
        public static void Import(string path, B1Form eventForm)
        {
            SearchCustomization configuration = GetXmlData(path);
            SetFormData(eventForm, configuration);
        }

        /// <summary>
        /// Scans only the files directly inside the folder, keeps those holding a
        /// SearchCustomization element and parses each of them. ToList forces parsing here, so a
        /// bad file throws from this call. Each kept file is loaded twice, once to test it and once
        /// to parse it.
        /// </summary>
        public static List<SearchCustomization> GetConfigurationsFromFolder(string folderPath)
        {
            return Directory.GetFiles(folderPath).Where(IsSearchCustomization).Select(GetXmlData).ToList();
        }


        /// <summary>
        /// Returns true when the file loads as XML and has at least one SearchCustomization element
        /// anywhere in it, not only as the root. Any load error, such as a missing file or
        /// malformed XML, gives false. A null XmlResolver keeps the load from fetching external
        /// resources such as DTDs.
        /// </summary>
        public static bool IsSearchCustomization(string path)
        {
            var xmlDocument = new XmlDataDocument();
            xmlDocument.XmlResolver = null;
            try
            {
                xmlDocument.Load(path);
                return xmlDocument.GetElementsByTagName(XmlStructure.Root).Count != 0;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region Xml

        /// <summary>
        /// Reads the record from the datasource named "@" plus the table id, with user fields under
        /// the "U_" prefix. Y/N fields are compared to "Y", so any other value counts as false.
        /// Search type is always set to Custom rather than read.
        /// </summary>
        private static SearchCustomization GetFormData(B1Form eventForm)
        {
            B1DBDatasource table = eventForm.DBDatasources["@" + B1Search.Tables.SearchCustomization.Uid];

            var code = table.GetValueAsString("Code");
            var name = table.GetValueAsString("Name");
            var remarks = table.GetValueAsString("U_" + B1Search.Tables.SearchCustomization.Fields.Remarks);
            var groupName = table.GetValueAsString("U_" + B1Search.Tables.SearchCustomization.Fields.GroupName);
            var canDelete = table.GetValueAsString("U_" + B1Search.Tables.SearchCustomization.Fields.CanDelete) == "Y";
            var active = table.GetValueAsString("U_" + B1Search.Tables.SearchCustomization.Fields.Active) == "Y";
            var resultString = table.GetValueAsString("U_" + B1Search.Tables.SearchCustomization.Fields.ResultString);
            var sql = table.GetValueAsString("U_" + B1Search.Tables.SearchCustomization.Fields.Sql);
            var universalFunction = table.GetValueAsString("U_" + B1Search.Tables.SearchCustomization.Fields.UniversalFunction);
            var activatorString = table.GetValueAsString("U_" + B1Search.Tables.SearchCustomization.Fields.ActivatorString);
            var users = table.GetValueAsString("U_" + B1Search.Tables.SearchCustomization.Fields.Users);
            var category = table.GetValueAsString("U_" + B1Search.Tables.SearchCustomization.Fields.Category);
            var usersConfiguration = (UserSetting) table.GetValueAsInteger("U_" + B1Search.Tables.SearchCustomization.Fields.UserSettings);
            return new SearchCustomization(code, 
                name, 
                remarks, 
                groupName, 
                B1Search.Model.SearchType.Custom, 
                canDelete, 
                active, 
                resultString, 
                sql, 
                universalFunction, 
                activatorString, 
                users, usersConfiguration, category);
        }

        /// <summary>
        /// Freezes the form while the datasource is filled, then unfreezes and redraws it. The code
        /// is a fresh one from GetNextCode, because parsed files carry an empty code, and CanDelete
        /// is set to Y whatever the source said. On any error the form is unfrozen before a new
        /// exception carrying only the original message is thrown.
        /// </summary>
        private static void SetFormData(B1Form eventForm, SearchCustomization searchCustomization)
        {
            try
            {
                eventForm.Freeze();
                B1DBDatasource table = eventForm.DBDatasources["@" + B1Search.Tables.SearchCustomization.Uid];

                table.SetValue("Code", SearchCustomizationController.GetNextCode());
                table.SetValue("Name", searchCustomization.Name);
                table.SetValue("U_" + B1Search.Tables.SearchCustomization.Fields.Remarks, searchCustomization.Remarks);
                table.SetValue("U_" + B1Search.Tables.SearchCustomization.Fields.GroupName, searchCustomization.GroupName);
                table.SetValue("U_" + B1Search.Tables.SearchCustomization.Fields.CanDelete, "Y");
                table.SetValue("U_" + B1Search.Tables.SearchCustomization.Fields.SearchType, Convert.ToInt32(B1Search.Model.SearchType.Custom));
                table.SetValue("U_" + B1Search.Tables.SearchCustomization.Fields.Active, searchCustomization.Active);
                table.SetValue("U_" + B1Search.Tables.SearchCustomization.Fields.ResultString, searchCustomization.ResultString);
                table.SetValue("U_" + B1Search.Tables.SearchCustomization.Fields.Sql, searchCustomization.Sql);
                table.SetValue("U_" + B1Search.Tables.SearchCustomization.Fields.UniversalFunction, searchCustomization.UniversalFunction);
                table.SetValue("U_" + B1Search.Tables.SearchCustomization.Fields.ActivatorString, searchCustomization.ActivatorString);
                table.SetValue("U_" + B1Search.Tables.SearchCustomization.Fields.Users, searchCustomization.Users);
                table.SetValue("U_" + B1Search.Tables.SearchCustomization.Fields.Category, searchCustomization.Category);
                table.SetValue("U_" + B1Search.Tables.SearchCustomization.Fields.UserSettings, Convert.ToInt32(searchCustomization.UserSetting));

                eventForm.UnFreeze();
                eventForm.Update();
            }
            catch (Exception exception)
            {
                eventForm.UnFreeze();
                throw new Exception(string.Format("Error setting data ({0})", exception.Message));
            }
        }

        /// <summary>
        /// Parses a customization file into a SearchCustomization with an empty code. Fields absent
        /// from the file keep their defaults: empty strings, user setting 0, and true for CanDelete
        /// and Active. Any failure, including a missing root element, is rethrown as "Error parsing
        /// XML File" with the original message.
        /// </summary>
        public static SearchCustomization GetXmlData(string path)
        {
            string name = string.Empty;
            string remarks = string.Empty;
            string groupName = string.Empty;
            bool canDelete = true;
            bool active = true;
            string resultString = string.Empty;
            string sql = string.Empty;
            string universalFunction = string.Empty;
            string activatorString = string.Empty;
            string users = string.Empty;
            string category = string.Empty;
            UserSetting userSetting = 0;

            try
            {
                var doc = new XmlDataDocument();
                doc.XmlResolver = null;
                doc.Load(path);

                if (doc.GetElementsByTagName(XmlStructure.Root).Count == 0)
                {
                    throw new Exception("XML File does not appear to be a valid Function Buttons SearchCustomizationuration");
                }

                // Only the first root element and its direct children are read. Unknown child
                // names are skipped, and a repeated name keeps its last value.
                XmlNode root = doc.GetElementsByTagName(XmlStructure.Root)[0];
                for (int i = 0; i < root.ChildNodes.Count; i++)
                {
                    string innerText = root.ChildNodes[i].InnerText;
                    switch (root.ChildNodes[i].Name)
                    {
                        case XmlStructure.Sql:
                            // SetXmlData writes the CDATA markers as escaped text, so InnerText
                            // returns them literally and they are cut out here. A stored "SELECT
                            // 1" reads back as "<![CDATA[SELECT 1]]>" and ends as "SELECT 1". The
                            // same markers anywhere inside the SQL are removed as well.
                            sql = innerText.Replace("<![CDATA[", string.Empty).Replace("]]>", string.Empty);
                            break;
                        case XmlStructure.Name:
                            name = innerText;
                            break;
                        case XmlStructure.Category:
                            category = innerText;
                            break;
                        case XmlStructure.Remarks:
                            remarks = innerText;
                            break;
                        case XmlStructure.GroupName:
                            groupName = innerText;
                            break;
                        case XmlStructure.CanDelete:
                            canDelete = innerText == "Y";
                            break;
                        case XmlStructure.UniversalFunction:
                            universalFunction = innerText;
                            break;
                        case XmlStructure.ActivatorString:
                            activatorString = innerText;
                            break;
                        case XmlStructure.ResultString:
                            resultString = innerText;
                            break;
                        case XmlStructure.Users:
                            users = innerText;
                            break;
                        case XmlStructure.UserSettings:
                            // A non-numeric or empty value throws here and is reported as a parse
                            // error. A number with no matching member is kept as it is.
                            userSetting = (UserSetting)Convert.ToInt32(innerText);
                            break;
                        case XmlStructure.Active:
                            active = innerText == "Y";
                            break;
                    }
                }
                return new SearchCustomization(string.Empty, 
                    name, 
                    remarks, 
                    groupName, 
                    B1Search.Model.SearchType.Custom, 
                    canDelete, 
                    active, 
                    resultString, 
                    sql, 
                    universalFunction, 
                    activatorString, 
                    users, 
                    userSetting, 
                    category);
            }
            catch (Exception exception)
            {
                throw new Exception(string.Format("Error parsing XML File ({0})", exception.Message));
            }
        }

        /// <summary>
        /// Writes one indented XML document to path with the system default encoding, with the
        /// elements in the order below. Code and search type are not written, and import supplies a
        /// new code and Custom for them.
        /// </summary>
        private static void SetXmlData(string path, SearchCustomization searchCustomization)
        {
            var xmlWriter = new XmlTextWriter(path, Encoding.Default);
            xmlWriter.Formatting = Formatting.Indented;

            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement(XmlStructure.Root);

            xmlWriter.WriteElementString(XmlStructure.Name, searchCustomization.Name);
            xmlWriter.WriteElementString(XmlStructure.Category, searchCustomization.Category);
            xmlWriter.WriteElementString(XmlStructure.GroupName, searchCustomization.GroupName);
            xmlWriter.WriteElementString(XmlStructure.Remarks, searchCustomization.Remarks);
            // WriteElementString escapes its text, so the markers end up as escaped characters
            // rather than a real CDATA section, and GetXmlData strips them again.
            xmlWriter.WriteElementString(XmlStructure.Sql, "<![CDATA[" + searchCustomization.Sql + "]]>");
            xmlWriter.WriteElementString(XmlStructure.CanDelete, searchCustomization.CanDelete ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.ResultString, searchCustomization.ResultString);
            xmlWriter.WriteElementString(XmlStructure.UniversalFunction, searchCustomization.UniversalFunction);
            xmlWriter.WriteElementString(XmlStructure.ActivatorString, searchCustomization.ActivatorString);
            xmlWriter.WriteElementString(XmlStructure.Users, searchCustomization.Users);
            xmlWriter.WriteElementString(XmlStructure.UserSettings, ((int)searchCustomization.UserSetting).ToString());
            xmlWriter.WriteElementString(XmlStructure.Active, searchCustomization.Active ? "Y" : "N");

            // Closes the still-open root element before ending the document. Flush and Close then
            // write out and release the file.
            xmlWriter.WriteEndDocument();
            xmlWriter.Flush();
            xmlWriter.Close();
        }

        #endregion

        #region Xml

        /// <summary>
        /// Element names shared by SetXmlData, GetXmlData and IsSearchCustomization. If a field
        /// name changes, files written with the old name read that field back as its default. If
        /// Root changes, those files are rejected.
        /// </summary>
        private struct XmlStructure
        {
            public const string Root = "SearchCustomization";
            public const string Sql = "Sql";
            public const string Category = "Category";
            public const string ActivatorString = "ActivatorString";
            public const string ResultString = "ResultString";
            public const string Remarks = "Remarks";

            public const string Users = "Users";
            public const string UserSettings = "UserSettings";
            public const string Active = "Active";
            public const string CanDelete = "CanDelete";

            public const string GroupName = "GroupName";

            public const string Name = "Name";
            public const string UniversalFunction = "UniversalFunction";
        }

        #endregion

        #endregion
    }
}
