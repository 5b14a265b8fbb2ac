/*
 * Moves configuration categories between XML files, the category form and the database.
 * Single-file import and export go through the form's @BOY_B1UP_CATE data source: GetXmlData feeds
 * SetFormData, and GetFormData feeds SetXmlData. ExportAll writes one file per category into a
 * folder, and ImportAll adds each file's category as a BOY_B1UP_CONFIGCATE user object. Every file
 * has a CONFIGURATION_CATEGORY root with Code, Description and Name children, named once in
 * XmlStructure. ImportAll ends by clearing the cached category list in
 * ConfigurationCategoriesController.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using SBO.UI.Dialogs;

namespace Shared.Control
{
    class ConfigurationCategoriesExportController
    {
        /// <summary>
        /// Keys are file paths, and each value says whether that category gets a fresh code from
        /// GetNextCode instead of the code in the file. A failed add asks the user whether to go
        /// on; declining stops the loop and makes the method return true. Errors from reading a
        /// file are not caught here and leave the method, but the finally block still clears the
        /// cache.
        /// </summary>
        public static bool ImportAll(System.Collections.Generic.Dictionary<string, bool> configs)
        {
            bool pleaseAbort = false;
            try
            {
                foreach (var config in configs)
                {
                    if (pleaseAbort) break;
                    var configXml = GetXmlData(config.Key);
                    try
                    {
                        AddUdoObject(configXml, config.Value);
                    }
                    catch (Exception ex)
                    {
                        if (!SBO.UI.Notification.Prompt(
                            string.Format(LRF.Translation.ErrorDuringImportOf, configXml.Code, ex.Message, Environment.NewLine)))
                        {
                            pleaseAbort = true;
                        }
                    }
                }
                return pleaseAbort;
            }
            finally
            {
                ConfigurationCategoriesController.Refresh();
            }
        }

        /// <summary>
        /// Only fills the form from the file; nothing is written to the database here.
        /// </summary>
        public static void ImportFromXml(string path, SBO.UI.B1Form eventForm)
        {
            var configuration = GetXmlData(path);
            SetFormData(eventForm, configuration);
        }

        public static void Export(SBO.UI.B1Form eventForm, string path)
        {
            var configurationCategory = GetFormData(eventForm);
            SetXmlData(path, configurationCategory);
        }

        /// <summary>
        /// Creates the folder when it is missing, then writes each category to a file named from
        /// its code. XmlTextWriter overwrites an existing file with the same name.
        /// </summary>
        public static void ExportAll(String folder, System.Collections.Generic.List<Model.ConfigurationCategory> configurationsToExport, bool multiLanguageSupport)
        {
            if (!System.IO.Directory.Exists(folder))
            {
                System.IO.Directory.CreateDirectory(folder);
            }

            foreach (Model.ConfigurationCategory configurationCategory in configurationsToExport)
            {
                // Characters that are not allowed in file names are replaced first, so a code such
                // as "A/B" gives "Configuration Category - A_B.xml".
                var filename = MakeNameFileSafe(string.Format("Configuration Category - {0}.xml", configurationCategory.Code));
                SetXmlData(System.IO.Path.Combine(folder, filename), configurationCategory);
            }
        }

        private static void SetXmlData(string path, Model.ConfigurationCategory configurationCategory)
        {
            // The writer uses Encoding.Default and indented output.
            var xmlWriter = new XmlTextWriter(path, System.Text.Encoding.Default) { Formatting = Formatting.Indented };
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement(XmlStructure.Root);

            {
                xmlWriter.WriteElementString(XmlStructure.Code, configurationCategory.Code);
                xmlWriter.WriteElementString(XmlStructure.Description, configurationCategory.Description);
                xmlWriter.WriteElementString(XmlStructure.Name, configurationCategory.Name);
            }

            // WriteEndDocument also closes the root element, which is still open, so the three
            // children end up inside it.
            xmlWriter.WriteEndDocument();

            xmlWriter.Flush();
            xmlWriter.Close();
        }

        /// <summary>
        /// Any failure while loading, such as a missing file or malformed XML, gives false instead
        /// of an exception. A matching root element anywhere in the document counts.
        /// </summary>
        public static bool IsConfigurationCategory(string path)
        {
            var xdoc = new XmlDataDocument();
            try
            {
                xdoc.Load(path);
                return xdoc.GetElementsByTagName(XmlStructure.Root).Count != 0;
            }
            catch
            {
                return false;

            }
        }

        /// <summary>
        /// Unknown child elements are ignored. Missing ones leave the property as the parameterless
        /// constructor set it. Every exception, including the missing-root one below, is rethrown
        /// as a plain Exception whose message embeds the original message.
        /// </summary>
        public static Model.ConfigurationCategory GetXmlData(string path)
        {
            var configurationCategory = new Model.ConfigurationCategory();
            try
            {
                var xdoc = new XmlDataDocument();
                xdoc.Load(path);

                if (xdoc.GetElementsByTagName(XmlStructure.Root).Count == 0)
                {
                    throw new Exception("XML File does not appear to be a valid .NET code configuration");
                }

                // When several root elements exist, only the first one is read.
                var rootNode = xdoc.GetElementsByTagName(XmlStructure.Root)[0];

                foreach (XmlNode xmlNode in rootNode.ChildNodes)
                {
                    switch (xmlNode.Name)
                    {
                        case XmlStructure.Code:
                            configurationCategory.Code = xmlNode.InnerText;
                            break;
                        case XmlStructure.Description:
                            configurationCategory.Description = xmlNode.InnerText;
                            break;
                        case XmlStructure.Name:
                            configurationCategory.Name = xmlNode.InnerText;
                            break;
                    }
                }
                return configurationCategory;
            }
            catch (Exception ex)
            {
                throw new Exception("Error parsing XML File (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Reads the current row of the form's data source. Note that the constructor takes name
        /// before description.
        /// </summary>
        private static Model.ConfigurationCategory GetFormData(SBO.UI.B1Form eventForm)
        {
            SBO.UI.FormItems.B1DBDatasource dataSource = eventForm.DBDatasources["@BOY_B1UP_CATE"];

            string code, name;
            string description;
            code = dataSource.GetValueAsString("Code");
            name = dataSource.GetValueAsString("Name");
            description = dataSource.GetValueAsString("U_BOY_DESCRIPTION");
            return new Model.ConfigurationCategory(code, name, description);
        }

        private static void SetFormData(SBO.UI.B1Form eventForm, Model.ConfigurationCategory config)
        {
            try
            {
                // The form is frozen while the three values are written and is unfrozen on both
                // the success and the failure path. Update runs only after success.
                eventForm.Freeze();
                SBO.UI.FormItems.B1DBDatasource dataSource = eventForm.DBDatasources["@BOY_B1UP_CATE"];

                dataSource.SetValue("Code", config.Code);
                dataSource.SetValue("Name", config.Name);
                dataSource.SetValue("U_BOY_DESCRIPTION", config.Description);

                eventForm.UnFreeze();
                eventForm.Update();

            }
            catch (Exception ex)
            {
                eventForm.UnFreeze();
                throw new Exception("Error setting data (" + ex.Message + ")");
            }
        }

        private static string MakeNameFileSafe(string filename)
        {
            // Each invalid file name character is replaced in turn by an underscore, starting from
            // the original name.
            return System.IO.Path.GetInvalidFileNameChars()
                       .Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        private struct XmlStructure
        {
            public const string Root = "CONFIGURATION_CATEGORY";
            public const string Code = "Code";
            public const string Description = "Description";
            public const string Name = "Name";
        }

        /// <summary>
        /// Finds the first free code of the form C-nnn in the category table. For example, if C-001
        /// and C-002 exist, the loop stops at counter 3 and the query returns C-003.
        /// </summary>
        public static string GetNextCode()
        {
            System.Text.StringBuilder sql = new System.Text.StringBuilder();
            sql.AppendFormat("DECLARE @counter AS INTEGER; ");
            sql.AppendFormat("DECLARE @counterPadded AS NVARCHAR(3); ");
            sql.AppendFormat("DECLARE @prefix AS NVARCHAR(8); ");
            sql.AppendFormat("SET @counter = 1; ");
            sql.AppendFormat("SET @counterPadded = '001'; ");
            sql.AppendFormat("SET @prefix = 'C-'; ");
            sql.AppendFormat("WHILE (SELECT COUNT(*) FROM [@{0}] WHERE Code = @prefix + @counterPadded) >0 ", "BOY_B1UP_CATE");
            sql.AppendFormat("BEGIN ");
            sql.AppendFormat("SET @counter = @counter+1; ");
            // The counter is padded to three digits: 12 becomes '00012', and RIGHT keeps '012'.
            sql.AppendFormat("SET @counterPadded = (SELECT RIGHT('000'+CAST(@counter AS NVARCHAR(3)),3)) ");
            sql.AppendFormat("END ");

            sql.AppendFormat("SELECT @prefix + @counterPadded AS NewCode ");

            return SBO.DataAccess.DataLayer.GetValueAsString(sql.ToString());
        }

        /// <summary>
        /// Builds the category as user object master data and adds it. The code is either newly
        /// generated or taken from the file, depending on addNewCode.
        /// </summary>
        private static void AddUdoObject(Model.ConfigurationCategory configuration, bool addNewCode)
        {
            SBO.DI.B1UserObjectMasterData udo = new SBO.DI.B1UserObjectMasterData("BOY_B1UP_CONFIGCATE");

            if(addNewCode)
            {
                udo["Code"].ValueAsString = GetNextCode();
            }
            else
            {
                udo["Code"].ValueAsString = configuration.Code;
            }

            udo["Name"].ValueAsString = configuration.Name;
            udo["U_BOY_DESCRIPTION"].ValueAsString = configuration.Description;


            udo.Add();
        }
    }
}
