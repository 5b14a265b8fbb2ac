/*
 * Moves user group configurations between the user group form, XML files and the database. Export
 * reads the form's header and line datasources into a UserGroup and writes it as XML. Import
 * parses a file back and loads it into the form and its matrix. ExportAll writes one file per
 * group into a folder, and ImportAll adds each selected file as a new user-defined object,
 * optionally under a fresh code from GetNextCode. The XmlStructure names are shared by the writer,
 * the reader and the file check, so a file only round-trips while all three agree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using SBO.DataAccess;
using SBO.DI;
using SBO.UI;
using SBO.UI.FormItems;
using Shared.Model;

namespace Shared.Control
{
    public static class ImportExportController
    {
        #region Private Methods

        /// <summary>
        /// Builds a UserGroup from the form's current header and line rows. User codes are
        /// lower-cased and blank rows are dropped, so a matrix with 5 rows of which 2 are empty
        /// yields 3 lines, each tagged with the header code.
        /// </summary>
        private static UserGroup GetFormData(B1Form eventForm)
        {
            B1DBDatasource header = eventForm.DBDatasources["@BOY_B1UP_USERGROUP"];
            string code = header.GetValueAsString("Code");
            string name = header.GetValueAsString("Name");

            var lines = new List<UserGroupLine>();
            
            B1DBDatasource lineDatasource = eventForm.DBDatasources["@BOY_B1UP_USERGROUPL"];

            for (int i = 0; i < lineDatasource.Size; i++)
            {
                string user = lineDatasource.GetValueAsString("U_BOY_USER", i).ToLowerInvariant();
                if (!string.IsNullOrEmpty(user))
                {
                    lines.Add(new UserGroupLine(code, user));
                }
            }

            return new UserGroup(code, name, lines);
        }

        /// <summary>
        /// Replaces the form's header and all of its line rows with the given configuration, then
        /// refreshes the matrix. The form stays frozen throughout and is unfrozen in finally.
        /// Errors are rethrown with the original message wrapped inside.
        /// </summary>
        private static void SetFormData(B1Form eventForm, UserGroup configuration, string matrixUid)
        {
            try
            {
                eventForm.Freeze();

                B1DBDatasource header = eventForm.DBDatasources["@BOY_B1UP_USERGROUP"];
                header.SetValue("Code", configuration.Code);
                header.SetValue("Name", configuration.Name);

                B1DBDatasource linesDatasource = eventForm.DBDatasources["@BOY_B1UP_USERGROUPL"];
                // Existing lines are cleared first, so imported lines replace what the form showed
                // rather than being appended to it.
                linesDatasource.Clear();

                List<string> allUsersLowerCases = UserController.GetAllUsersLowerCase();
                for (int i = 0; i < configuration.Lines.Count; i++)
                {
                    linesDatasource.InsertRecord(i);
                    string user = configuration.Lines[i].UserCode;
                    // The lookup list is lower-case and Contains is case-sensitive, so a code like
                    // "Manager" is reported missing even when user "manager" exists. The row is
                    // written either way; the message only warns.
                    if (!allUsersLowerCases.Contains(user))
                    {
                        Notification.MessageBox(string.Format(LRF.Translation.UserAreMissing, user));
                    }
                    linesDatasource.SetValue("U_BOY_USER", i, user);
                }

                B1Matrix matrix = eventForm.Matrixes[matrixUid];
                // The matrix shows the datasource's records only after LoadFromDataSource, so this
                // call must follow the record inserts.
                matrix.LoadFromDataSource();
                matrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Load);

                GC.Collect();
            }
            catch (Exception ex)
            {
                eventForm.UnFreeze();
                throw new Exception("Error setting data (" + ex.Message + ")");
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        #endregion

        #region Xml

        /// <summary>
        /// Parses a user group XML file into a UserGroup. Any failure is rethrown as a single
        /// "Error parsing XML File" exception that carries the inner message, and this includes a
        /// file that lacks the root element.
        /// </summary>
        public static UserGroup GetXmlData(string path)
        {
            UserGroup configuration;

            try
            {
                var xmlData = new XmlDataDocument();
                // With no resolver set, the loader does not fetch external DTDs or entities that
                // the file refers to.
                xmlData.XmlResolver = null;
                xmlData.Load(path);

                // This check loads the file a second time by path. It only confirms that an
                // element with the root name exists somewhere in the document.
                if (!IsUsergroupConfiguration(path))
                {
                    throw new Exception("XML File does not appear to be a valid Usergroup Configuration");
                }

                string code = string.Empty;
                string name = string.Empty;
                var lines = new List<UserGroupLine>();

                // Only the direct children of the first root element are read, and elements with
                // other names are ignored.
                XmlNode data = xmlData.GetElementsByTagName(XmlStructure.Root)[0];
                for (int i = 0; i < data.ChildNodes.Count; i++)
                {
                    string innerText = data.ChildNodes[i].InnerText;
                    switch (data.ChildNodes[i].Name)
                    {
                        case XmlStructure.Code:
                            code = innerText;
                            break;
                        case XmlStructure.Name:
                            name = innerText;
                            break;
                        case XmlStructure.Lines:
                            XmlNode linesNode = data.ChildNodes[i];

                            foreach (XmlNode lineNode in linesNode.ChildNodes)
                            {
                                switch (lineNode.Name)
                                {
                                    case XmlStructure.UserCode:
                                        // Each line takes the code read so far. Lines therefore
                                        // get the group code only when the Code element comes
                                        // before Lines, as SetXmlData writes it; otherwise they
                                        // carry an empty code.
                                        lines.Add(new UserGroupLine(code, lineNode.InnerText));
                                        break;
                                }
                            }
                            break;
                    }
                }
                configuration = new UserGroup(code, name, lines);
            }
            catch (Exception ex)
            {
                throw new Exception("Error parsing XML File (" + ex.Message + ")");
            }
            return configuration;
        }

        /// <summary>
        /// Writes the configuration as indented XML and overwrites any file already at the path.
        /// The root holds Code, then Name, then a Lines element with one UserCode element per line.
        /// The line's own group code is not written.
        /// </summary>
        private static void SetXmlData(string path, UserGroup configuration)
        {
            var xmlTextWriter = new XmlTextWriter(path, Encoding.Default) {Formatting = Formatting.Indented};

            xmlTextWriter.WriteStartDocument();
            
            xmlTextWriter.WriteStartElement(XmlStructure.Root);
            xmlTextWriter.WriteElementString(XmlStructure.Code, configuration.Code);
            xmlTextWriter.WriteElementString(XmlStructure.Name, configuration.Name);
            xmlTextWriter.WriteStartElement(XmlStructure.Lines);
            foreach (UserGroupLine line in configuration.Lines)
            {
                xmlTextWriter.WriteElementString(XmlStructure.UserCode, line.UserCode);
            }
            xmlTextWriter.WriteEndElement();

            // WriteEndDocument closes the root element that is still open, so only Lines needs an
            // explicit WriteEndElement.
            xmlTextWriter.WriteEndDocument();

            xmlTextWriter.Flush();
            xmlTextWriter.Close();
        }
        public static void Export(B1Form eventForm, string path)
        {
            UserGroup usergroup = GetFormData(eventForm);
            SetXmlData(path, usergroup);
        }

        /// <summary>
        /// Creates the folder if it is missing and writes each group to "Usergroup - {Code} -
        /// {Name}.xml". Groups whose code and name give the same file name end up in one file,
        /// holding the last one written.
        /// </summary>
        public static void ExportAll(string folder, IEnumerable<UserGroup> configurationsToExport)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            foreach (UserGroup configuration in configurationsToExport)
            {
                // For example, code "UG-001" and name "Sales/EU" become "Usergroup - UG-001 -
                // Sales_EU.xml" once the slash is replaced.
                string fileName = MakeNameFileSafe(string.Format("Usergroup - {0} - {1}.xml", configuration.Code, configuration.Name));
                SetXmlData(Path.Combine(folder, fileName), configuration);
            }
        }

        /// <summary>
        /// Imports each file, keyed by path, with a flag that says whether it gets a new code. If
        /// an add fails, the user is asked whether to go on, and declining stops before the next
        /// file's add. A parse failure from GetXmlData is not caught here and leaves the method
        /// before the refresh.
        /// </summary>
        public static void ImportAll(Dictionary<string, bool> files)
        {
            bool stopImport = false;

            foreach (var file in files)
            {
                UserGroup configuration = GetXmlData(file.Key);

                // The stop flag is checked only after the next file has been parsed, so that file
                // is read but not added.
                if (stopImport)
                {
                    break;
                }

                try
                {
                    AddUdoObject(configuration, file.Value);
                }
                catch (Exception ex)
                {
                    if (!Notification.Prompt(string.Format(LRF.Translation.ErrorDuringImportOfUsergrupsContinueImport, configuration.Code, ex.Message, Environment.NewLine)))
                    {
                        stopImport = true;
                    }
                }
            }

            // Reloads the user groups after the loop so the newly added objects are visible.
            UserGroupController.Refresh();
        }

        /// <summary>
        /// Adds the configuration to the database as a new BOY_B1UP_USERGROUP object with one child
        /// row per user. With assignNewCode set, the file's code is replaced by the next free UG-
        /// code; otherwise the code from the file is used as it stands.
        /// </summary>
        private static void AddUdoObject(UserGroup configuration, bool assignNewCode)
        {
            var master = new B1UserObjectMasterData("BOY_B1UP_USERGROUP");
            string code = assignNewCode ? GetNextCode() : configuration.Code;
            master["Code"].ValueAsString = code;
            master["Name"].ValueAsString = configuration.Name;

            List<string> allUsersLowerCases = UserController.GetAllUsersLowerCase();

            B1UserObjectLineCollection lines = master.Childs["BOY_B1UP_USERGROUPL"].Lines;
            foreach (UserGroupLine line in configuration.Lines)
            {
                B1UserObjectLine row = lines.Add();
                // A missing user only triggers a warning, and the row is still added with that
                // code.
                if (!allUsersLowerCases.Contains(line.UserCode))
                {
                    Notification.MessageBox(string.Format(LRF.Translation.UserAreMissing, line.UserCode));
                }
                row["U_BOY_USER"].ValueAsString = line.UserCode;
            }
            master.Add();
        }

        /// <summary>
        /// Asks the database for the first unused code of the form UG-NNN, counting up from UG-001.
        /// If UG-001 and UG-002 exist and UG-003 does not, the loop runs twice and returns
        /// "UG-003".
        /// </summary>
        private static string GetNextCode()
        {
            var sql = new StringBuilder();
            sql.AppendFormat("DECLARE @counter AS INTEGER; ");
            sql.AppendFormat("DECLARE @counterPadded AS NVARCHAR(3); ");
            sql.AppendFormat("DECLARE @prefix AS NVARCHAR(3); ");
            sql.AppendFormat("SET @counter = 1; ");
            sql.AppendFormat("SET @counterPadded = '001'; ");
            sql.AppendFormat("SET @prefix = 'UG-'; ");
            sql.AppendFormat("WHILE (SELECT COUNT(*) FROM [@{0}] WHERE Code = @prefix + @counterPadded) >0 ", "BOY_B1UP_USERGROUP");
            sql.AppendFormat("BEGIN "); 
            sql.AppendFormat("SET @counter = @counter+1; ");
            // Pads the counter to three digits: counter 7 gives '0007', and RIGHT keeps '007'.
            sql.AppendFormat("SET @counterPadded = (SELECT RIGHT('000'+CAST(@counter AS NVARCHAR(3)),3)) ");
            sql.AppendFormat("END ");
            sql.AppendFormat("SELECT @prefix + @counterPadded AS NewCode ");

            return DataLayer.GetValueAsString(sql.ToString());
        }
        /// <summary>
        /// Replaces every character that is invalid in a file name with an underscore; valid
        /// characters pass through unchanged.
        /// </summary>
        private static string MakeNameFileSafe(string filename)
        {
            return Path.GetInvalidFileNameChars().Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        /// <summary>
        /// Only the form's datasources and matrix change here; nothing is added to the database.
        /// </summary>
        public static void Import(string path, B1Form eventForm, string matrixUid)
        {
            UserGroup usergroup = GetXmlData(path);
            SetFormData(eventForm, usergroup, matrixUid);
        }

        /// <summary>
        /// Returns false for any file that fails to load. Otherwise it returns true when at least
        /// one element with the root name appears anywhere in the document.
        /// </summary>
        public static bool IsUsergroupConfiguration(string path)
        {
            var xmlData = new XmlDataDocument();
            xmlData.XmlResolver = null;

            try
            {
                xmlData.Load(path);
                return xmlData.GetElementsByTagName(XmlStructure.Root).Count != 0;
            }
            catch
            {
                return false;
            }
        }

        #endregion
        #region Structure
        #region Xml

        // ReSharper disable InconsistentNaming
        private struct XmlStructure
        {
            /// <summary>
            /// Name of the root element; IsUsergroupConfiguration uses it to tell user group files
            /// apart from other XML.
            /// </summary>
            public const string Root = "BOY_USERGROUP_CONFIG";

            public const string Code = "Code";
            public const string Name = "Name";

            public const string Lines = "Lines";
            public const string UserCode = "UserCode";
        }
        // ReSharper restore InconsistentNaming
        #endregion
        #endregion
    }
}
