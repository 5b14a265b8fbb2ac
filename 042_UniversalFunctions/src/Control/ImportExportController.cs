/*
 * Moves universal function configurations between the '@BOY_41_FUNCTIONS' form data source, XML
 * files and the database. Every path goes through a Configuration object. GetFormData or
 * GetXmlData reads the form or a file into one, and SetFormData or SetXmlData writes it out. The
 * header fields are handled here, and the numeric function type picks which per-function
 * ImportExportController handles the type-specific part. Export, Import and Duplicate each pair
 * one reader with one writer. ExportAll, GetConfigurationsFromFolder and ImportAll work on whole
 * sets, and ImportAll also renumbers chosen configurations and adds each one to the database.
 */
namespace UniversalFunctions.Control
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;

    using UniversalFunctions.Functions.ContentCreator.Control;
    using UniversalFunctions.Functions.CrystalReport.Control;
    using UniversalFunctions.Functions.DynamicCode.Control;
    using UniversalFunctions.Functions.ExternalLauncher.Control;
    using UniversalFunctions.Functions.FileExporter.Control;
    using UniversalFunctions.Functions.FileImporter.Control;
    using UniversalFunctions.Functions.LineLoop.Control;
    using UniversalFunctions.Functions.Macro.Control;
    using UniversalFunctions.Functions.Message.Control;
    using UniversalFunctions.Functions.MustHaveValue.Control;
    using UniversalFunctions.Functions.SqlReport.Control;
    using UniversalFunctions.Model;

    using SBO.UI;


    public static class ImportExportController
    {
        #region Data
        /// <summary>
        /// Element names of the XML format. Root must appear for a file to be accepted, and the
        /// other five are its direct children holding the header fields.
        /// </summary>
        private struct XmlStructure
        {
            public const string Root = "BOY_UNIVERSALFUNCTION";
            public const string Code = "Code";
            public const string Name = "Name";
            public const string Remarks = "Remarks";
            public const string Category = "Category";
            public const string FunctionType = "FunctionType";
        }
        #endregion
        #region Get and Set Form Data
        /// <summary>
        /// Converts form data to configuration data.
        /// </summary>
        /// <param name="eventForm"></param>
        /// <returns></returns>
        private static Configuration GetFormData(B1Form eventForm)
        {
            // Only the part matching the function type is filled below; the other type-specific
            // parts keep whatever CreateEmptyInstance gives them.
            Configuration configuration = Configuration.CreateEmptyInstance();

            SBO.UI.FormItems.B1DBDatasource dbDataSource = eventForm.DBDatasources["@BOY_41_FUNCTIONS"];

            configuration.Code = dbDataSource.GetValueAsString("Code");
            configuration.Function = dbDataSource.GetValueAsString("U_BOY_FUNC");
            configuration.Name = dbDataSource.GetValueAsString("Name");
            configuration.Remarks = dbDataSource.GetValueAsString("U_BOY_RMKS");
            configuration.Category = dbDataSource.GetValueAsString("U_BOY_CATE");

            // An empty type leaves only the header fields filled. A non-numeric value makes
            // Convert.ToInt32 throw, and a number outside 1 to 11 matches no case, so it also
            // yields only the header fields.
            if (configuration.Function != string.Empty)
            {
                int functionType = Convert.ToInt32(configuration.Function);

                // Each function type maps to its own controller; the ones that are also given the
                // form need more than this single data source.
                switch (functionType)
                {
                    case 4:
                        configuration.ContentCreator = Functions.ContentCreator.Control.ImportExportController.GetFormData(eventForm, dbDataSource);
                        break;
                    case 5:
                        configuration.ExternalLauncher = Functions.ExternalLauncher.Control.ImportExportController.GetFormData(dbDataSource);
                        break;
                    case 6:
                        configuration.Macro = Functions.Macro.Control.ImportExportController.GetFormData(dbDataSource);
                        break;
                    case 2:
                        configuration.Message = Functions.Message.Control.ImportExportController.GetFormData(dbDataSource);
                        break;
                    case 1:
                        configuration.MustHaveSpecificValue = Functions.MustHaveValue.Control.ImportExportController.GetFormData(eventForm);
                        break;
                    case 3:
                        configuration.SqlReport = Functions.SqlReport.Control.ImportExportController.GetFormData(dbDataSource);
                        break;
                    case 7:
                        configuration.CrystalReport = Functions.CrystalReport.Control.ImportExportController.GetFormData(eventForm, dbDataSource);
                        break;
                    case 9:
                        configuration.LineLoop = Functions.LineLoop.Control.ImportExportController.GetFormData(eventForm, dbDataSource);
                        break;
                    case 8:
                        configuration.DynamicCode = Functions.DynamicCode.Control.ImportExportController.GetFormData(dbDataSource);
                        break;
                    case 10:
                        configuration.FileExporter = Functions.FileExporter.Control.ImportExportController.GetFormData(eventForm, dbDataSource);
                        break;
                    case 11:
                        configuration.FileImporter = Functions.FileImporter.Control.ImportExportController.GetFormData(dbDataSource);
                        break;
                }
            }

            return configuration;
        }

        /// <summary>
        /// Sets form data to match the configuration.
        /// </summary>
        /// <param name="eventForm"></param>
        /// <param name="comboTypeUID"></param>
        /// <param name="matrixLineLoopSQLUID"></param>
        /// <param name="matrixLineLoopFinalResultUID"></param>
        /// <param name="matrixCrystalReportUID"></param>
        /// <param name="matrixContentCreatorUID"></param>
        /// <param name="matrixMustHaveSpecificValueUID"></param>
        /// <param name="configuration"></param>
        private static void SetFormData(B1Form eventForm, string comboTypeUID, string matrixLineLoopSQLUID, string matrixLineLoopFinalResultUID, string matrixCrystalReportUID, string matrixContentCreatorUID, string matrixMustHaveSpecificValueUID, Model.Configuration configuration)
        {
            // Any failure in here, including Convert.ToInt32 on a non-numeric type, is rethrown as
            // a new exception whose message embeds the original message.
            try
            {
                SBO.UI.FormItems.B1DBDatasource dbDataSource = eventForm.DBDatasources["@BOY_41_FUNCTIONS"];

                // Header fields are written before the type check, so a configuration with no
                // function type still fills code, name, remarks and category.
                dbDataSource.SetValue("Code", configuration.Code);
                dbDataSource.SetValue("Name", configuration.Name);
                dbDataSource.SetValue("U_BOY_RMKS", configuration.Remarks);
                dbDataSource.SetValue("U_BOY_CATE", configuration.Category);

                dbDataSource.SetValue("U_BOY_FUNC", configuration.Function);

                // A category unknown to this database only produces a message box; the import
                // carries on and keeps the category code as given.
                if (!string.IsNullOrEmpty(configuration.Category) && !Shared.Control.ConfigurationCategoriesController.DoesCategoryWithCodeExist(configuration.Category))
                {
                    Notification.MessageBox($"Category with code: {configuration.Category}. Does not exist in this database. Please check your configuration after the import");
                }

                if (configuration.Function != string.Empty)
                {
                    #region Set pane
                    int functionType = Convert.ToInt32(configuration.Function);
                    // Combo values are the type zero-padded to eight digits, e.g. type 4 selects
                    // "00000004".
                    eventForm.ComboBoxes[comboTypeUID].SelectByValue(functionType.ToString().PadLeft(8, '0'));

                    // The pane level equals the function type, so the pane shown follows the
                    // selected type, e.g. type 9 shows pane 9.
                    eventForm.PaneLevel = functionType;

                    // Types that use matrices also receive the matrix UIDs the caller passed in;
                    // LineLoop needs two of them.
                    switch (functionType)
                    {
                        case 4:
                            Functions.ContentCreator.Control.ImportExportController.SetFormData(eventForm, dbDataSource, matrixContentCreatorUID, configuration.ContentCreator);
                            break;
                        case 5:
                            Functions.ExternalLauncher.Control.ImportExportController.SetFormData(dbDataSource, configuration.ExternalLauncher);
                            break;
                        case 6:
                            Functions.Macro.Control.ImportExportController.SetFormData(dbDataSource, configuration.Macro);
                            break;
                        case 2:
                            Functions.Message.Control.ImportExportController.SetFormData(dbDataSource, configuration.Message);
                            break;
                        case 1:
                            Functions.MustHaveValue.Control.ImportExportController.SetFormData(eventForm, matrixMustHaveSpecificValueUID, configuration.MustHaveSpecificValue);
                            break;
                        case 3:
                            Functions.SqlReport.Control.ImportExportController.SetFormData(dbDataSource, configuration.SqlReport);
                            break;
                        case 7:
                            Functions.CrystalReport.Control.ImportExportController.SetFormData(eventForm, dbDataSource, matrixCrystalReportUID, configuration.CrystalReport);
                            break;
                        case 9:
                            Functions.LineLoop.Control.ImportExportController.SetFormData(eventForm, dbDataSource, matrixLineLoopSQLUID, matrixLineLoopFinalResultUID, configuration.LineLoop);
                            break;
                        case 8:
                            Functions.DynamicCode.Control.ImportExportController.SetFormData(dbDataSource, configuration.DynamicCode);
                            break;
                        case 10:
                            Functions.FileExporter.Control.ImportExportController.SetFormData(eventForm, dbDataSource, configuration.FileExporter);
                            break;
                        case 11:
                            Functions.FileImporter.Control.ImportExportController.SetFormData(dbDataSource, configuration.FileImporter);
                            break;
                    }

                    #endregion

                    // The form is refreshed only when a function type was set; a header-only
                    // configuration skips this.
                    eventForm.Update();
                }
            }
            catch (Exception exc)
            {
                throw new Exception("Error setting data (" + exc.Message + ")");
            }
        }
        #endregion
        #region Get and Set Xml Data
        /// <summary>
        /// Check if XML file is an Universal Function.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool IsUniversalFunction(string path)
        {
            // A file that is missing, unreadable or not well-formed XML makes Load throw, which is
            // reported as false rather than as an error.
            XmlDataDocument xmlDoc = new XmlDataDocument();
            // With no resolver, external resources the file refers to, such as a DTD, are not
            // fetched while loading.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(path);
                // The root tag may occur anywhere in the document; one match is enough to accept
                // the file.
                return xmlDoc.GetElementsByTagName(XmlStructure.Root).Count != 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Converts xml data to configuration data.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static Configuration GetXmlData(string path)
        {
            Configuration configuration = Configuration.CreateEmptyInstance();

            try
            {
                XmlDataDocument xmlDoc = new XmlDataDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(path);

                // This exception is caught below and wrapped again, so callers see it inside the
                // "Error parsing XML File" message.
                if (xmlDoc.GetElementsByTagName(XmlStructure.Root).Count == 0)
                {
                    throw new Exception("XML File does not appear to be a valid Universal Function Configuration");
                }
                // Only the first root element is used, and only its direct children are read as
                // header fields.
                XmlNode universalFunctionNode = xmlDoc.GetElementsByTagName(XmlStructure.Root)[0];

                for (int i = 0; i < universalFunctionNode.ChildNodes.Count; i++)
                {
                    // Unknown child elements are ignored. If a name repeats, the last one wins,
                    // and a missing one leaves the field as CreateEmptyInstance set it.
                    switch (universalFunctionNode.ChildNodes[i].Name)
                    {
                        case XmlStructure.Code:
                            configuration.Code = universalFunctionNode.ChildNodes[i].InnerText;
                            break;
                        case XmlStructure.Name:
                            configuration.Name = universalFunctionNode.ChildNodes[i].InnerText;
                            break;
                        case XmlStructure.Remarks:
                            configuration.Remarks = universalFunctionNode.ChildNodes[i].InnerText;
                            break;
                        case XmlStructure.Category:
                            configuration.Category = universalFunctionNode.ChildNodes[i].InnerText;
                            break;
                        case XmlStructure.FunctionType:
                            configuration.Function = universalFunctionNode.ChildNodes[i].InnerText;
                            break;
                    }
                }

                // Same rules as in GetFormData: an empty type gives a header-only configuration,
                // and a type outside 1 to 11 fills nothing more.
                if (configuration.Function != string.Empty)
                {
                    int functionType = Convert.ToInt32(configuration.Function);

                    // Each sub-controller is handed the whole document rather than the root node.
                    switch (functionType)
                    {
                        case 4:
                            configuration.ContentCreator = Functions.ContentCreator.Control.ImportExportController.GetXmlData(xmlDoc);
                            break;
                        case 5:
                            configuration.ExternalLauncher = Functions.ExternalLauncher.Control.ImportExportController.GetXmlData(xmlDoc);
                            break;
                        case 6:
                            configuration.Macro = Functions.Macro.Control.ImportExportController.GetXmlData(xmlDoc);
                            break;
                        case 2:
                            configuration.Message = Functions.Message.Control.ImportExportController.GetXmlData(xmlDoc);
                            break;
                        case 1:
                            configuration.MustHaveSpecificValue = Functions.MustHaveValue.Control.ImportExportController.GetXmlData(xmlDoc);
                            break;
                        case 3:
                            configuration.SqlReport = Functions.SqlReport.Control.ImportExportController.GetXmlData(xmlDoc);
                            break;
                        case 7:
                            configuration.CrystalReport = Functions.CrystalReport.Control.ImportExportController.GetXmlData(xmlDoc);
                            break;
                        case 9:
                            configuration.LineLoop = Functions.LineLoop.Control.ImportExportController.GetXmlData(xmlDoc);
                            break;
                        case 8:
                            configuration.DynamicCode = Functions.DynamicCode.Control.ImportExportController.GetXmlData(xmlDoc);
                            break;
                        case 10:
                            configuration.FileExporter = Functions.FileExporter.Control.ImportExportController.GetXmlData(xmlDoc);
                            break;
                        case 11:
                            configuration.FileImporter = Functions.FileImporter.Control.ImportExportController.GetXmlData(xmlDoc);
                            break;
                    }
                }
            }
            catch (Exception exc)
            {
                // Every failure, including the root check above and a non-numeric type, reaches
                // the caller as this one exception type.
                throw new Exception("Error parsing XML File (" + exc.Message + ")");
            }

            return configuration;
        }

        /// <summary>
        /// Sets XML data to match the configuration.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="configuration"></param>
        private static void SetXmlData(string path, Configuration configuration)
        {
            // The writer creates or overwrites the file at path and encodes it with
            // Encoding.Default.
            XmlTextWriter xmlOut = new XmlTextWriter(path, System.Text.Encoding.Default) { Formatting = Formatting.Indented };
            xmlOut.WriteStartDocument();
            xmlOut.WriteStartElement(XmlStructure.Root);

            xmlOut.WriteElementString(XmlStructure.Code, configuration.Code);
            xmlOut.WriteElementString(XmlStructure.Name, configuration.Name);
            xmlOut.WriteElementString(XmlStructure.Remarks, configuration.Remarks);
            xmlOut.WriteElementString(XmlStructure.Category, configuration.Category);
            // FunctionType is written even when empty, so GetXmlData reads it back as an empty
            // string and skips the type-specific part.
            xmlOut.WriteElementString(XmlStructure.FunctionType, configuration.Function);

            if (configuration.Function != string.Empty)
            {
                int functionType = Convert.ToInt32(configuration.Function);

                // Sub-controllers append their elements after the header fields, still inside the
                // open root element.
                switch (functionType)
                {
                    case 4:
                        Functions.ContentCreator.Control.ImportExportController.SetXmlData(xmlOut, configuration.ContentCreator);
                        break;
                    case 5:
                        Functions.ExternalLauncher.Control.ImportExportController.SetXmlData(xmlOut, configuration.ExternalLauncher);
                        break;
                    case 6:
                        Functions.Macro.Control.ImportExportController.SetXmlData(xmlOut, configuration.Macro);
                        break;
                    case 2:
                        Functions.Message.Control.ImportExportController.SetXmlData(xmlOut, configuration.Message);
                        break;
                    case 1:
                        Functions.MustHaveValue.Control.ImportExportController.SetXmlData(xmlOut, configuration.MustHaveSpecificValue);
                        break;
                    case 3:
                        Functions.SqlReport.Control.ImportExportController.SetXmlData(xmlOut, configuration.SqlReport);
                        break;
                    case 7:
                        Functions.CrystalReport.Control.ImportExportController.SetXmlData(xmlOut, configuration.CrystalReport);
                        break;
                    case 9:
                        Functions.LineLoop.Control.ImportExportController.SetXmlData(xmlOut, configuration.LineLoop);
                        break;
                    case 8:
                        Functions.DynamicCode.Control.ImportExportController.SetXmlData(xmlOut, configuration.DynamicCode);
                        break;
                    case 10:
                        Functions.FileExporter.Control.ImportExportController.SetXmlData(xmlOut, configuration.FileExporter);
                        break;
                    case 11:
                        Functions.FileImporter.Control.ImportExportController.SetXmlData(xmlOut, configuration.FileImporter);
                        break;
                }
            }

            // WriteEndDocument closes the root element that is still open; Flush and Close then
            // release the file.
            xmlOut.WriteEndDocument();
            xmlOut.Flush();
            xmlOut.Close();
        }
        #endregion
        #region Export
        /// <summary>
        /// Exports the current configuration to the given file path.
        /// </summary>
        /// <param name="eventForm"></param>
        /// <param name="path"></param>
        public static void Export(B1Form eventForm, string path)
        {
            // Reads the form into a configuration and writes it straight to path; nothing is read
            // from the database.
            Configuration configuration = GetFormData(eventForm);

            SetXmlData(path, configuration);
        }

        public static void ExportAll(string folder, IEnumerable<Configuration> configurations)
        {
            // CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            foreach (var configuration in configurations)
            {
                // Example: code 5 and name "A:B" give "UniversalFunction - 5 - A:B.xml", which
                // MakeNameFileSafe turns into "UniversalFunction - 5 - A_B.xml". Two
                // configurations with the same code and name map to the same file, and the later
                // one overwrites it.
                var fileName = $"UniversalFunction - {configuration.Code} - {configuration.Name}.xml";
                fileName = MakeNameFileSafe(fileName);

                SetXmlData(Path.Combine(folder, fileName), configuration);
            }
        }

        private static string MakeNameFileSafe(string filename)
        {
            // Each character listed by Path.GetInvalidFileNameChars is replaced by '_' in turn, so
            // the length is unchanged. Path separators are in that list, so the result stays
            // inside the target folder.
            return System.IO.Path.GetInvalidFileNameChars().Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }
        #endregion
        #region Duplicate
        /// <summary>
        /// Duplicate the configuration shown in the given form.
        /// </summary>
        /// <param name="eventForm"></param>
        /// <param name="comboTypeUid"></param>
        /// <param name="matrixLineLoopSqlUid"></param>
        /// <param name="matrixLineLoopFinalResultUid"></param>
        /// <param name="matrixCrystalReportUid"></param>
        /// <param name="matrixContentCreatorUid"></param>
        /// <param name="matrixMustHaveSpecificValueUid"></param>
        public static void Duplicate(B1Form eventForm, string comboTypeUid, string matrixLineLoopSqlUid, string matrixLineLoopFinalResultUid, string matrixCrystalReportUid, string matrixContentCreatorUid, string matrixMustHaveSpecificValueUid)
        {
            // The data is captured before switching to add mode and then written back, so the new
            // record starts as a copy of the shown one, code value included.
            Configuration configuration = GetFormData(eventForm);

            eventForm.SwitchToAdd();
            SetFormData(eventForm, comboTypeUid, matrixLineLoopSqlUid, matrixLineLoopFinalResultUid, matrixCrystalReportUid, matrixContentCreatorUid, matrixMustHaveSpecificValueUid, configuration);
        }
        #endregion
        #region Import

        /// <summary>
        /// Imports the configuration of the file shown in the given path in the given form.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="eventForm"></param>
        /// <param name="comboTypeUid"></param>
        /// <param name="matrixLineLoopSqlUid"></param>
        /// <param name="matrixLineLoopFinalResultUid"></param>
        /// <param name="matrixCrystalReportUid"></param>
        /// <param name="matrixContentCreatorUid"></param>
        /// <param name="matrixMustHaveSpecificValueUid"></param>
        public static void Import(string path, B1Form eventForm, string comboTypeUid, string matrixLineLoopSqlUid, string matrixLineLoopFinalResultUid, string matrixCrystalReportUid, string matrixContentCreatorUid, string matrixMustHaveSpecificValueUid)
        {
            // If the file cannot be parsed, GetXmlData throws before anything in the form is
            // changed.
            Configuration configuration = GetXmlData(path);

            SetFormData(eventForm, comboTypeUid, matrixLineLoopSqlUid, matrixLineLoopFinalResultUid, matrixCrystalReportUid, matrixContentCreatorUid, matrixMustHaveSpecificValueUid, configuration);
        }

        /// <summary>
        /// A true value marks a configuration that gets a new code before being added, and false
        /// keeps its code. The result tells whether the user stopped the import and which codes
        /// were replaced.
        /// </summary>
        public static ImportResult ImportAll(Dictionary<Configuration, bool> configurations)
        {
            try
            {
                var newCodeMappings = new List<KeyValuePair<string, string>>();

                // Codes that are kept seed the list. It is passed to GetNextCode together with
                // every code handed out earlier in this loop, and the parameterless overload is
                // used only while the list is empty.
                var allCodes = configurations.Where(x => x.Value == false).Select(configuration => configuration.Key.Code).ToList();
                foreach (var configuration in configurations.Where(x => x.Value == true))
                {
                    if (configuration.Value == true)
                    {
                        string oldCode = configuration.Key.Code;
                        string newCode = allCodes.Count == 0 ? ConfigurationController.GetNextCode() : ConfigurationController.GetNextCode(allCodes);

                        allCodes.Add(newCode);
                        // The new code is written into the configuration object itself, so the add
                        // below uses it. The old-to-new pair is recorded for the caller.
                        configuration.Key.Code = newCode;
                        newCodeMappings.Add(new KeyValuePair<string, string>(oldCode, newCode));
                    }
                }


                bool cancelAllImports = false;
                // Every configuration, renumbered or not, is added one at a time; a failure does
                // not undo configurations already added.
                foreach (var configuration in configurations)
                {
                    if (cancelAllImports) break;
                    try
                    {
                        UdoController.AddUdoObject(configuration.Key, false);
                    }
                    catch (Exception exc)
                    {
                        // On failure the user decides: yes moves on to the next configuration, and
                        // no stops before the next one is tried.
                        bool proceedWithImport = Notification.Prompt(string.Format(LRF.Translation.ErrorDuringImportOfUfContinueImport, configuration.Key.Code, exc.Message, Environment.NewLine));
                        if (!proceedWithImport)
                        {
                            cancelAllImports = true;
                        }
                    }
                }

                // Canceled is true only when the user declined to continue after a failure.
                return new ImportResult(cancelAllImports, newCodeMappings);
            }
            finally
            {
                // Runs after success, cancellation or an exception, so ConfigurationController is
                // refreshed after whatever additions went through.
                ConfigurationController.Refresh();
            }
        }
        #endregion

        public static List<Configuration> GetConfigurationsFromFolder(string folderPath)
        {
            // Only files directly in the folder are scanned, and files that fail
            // IsUniversalFunction are skipped. A file that passes but fails GetXmlData throws and
            // ends the whole call. Each accepted file is loaded twice.
            return Directory.GetFiles(folderPath).Where(IsUniversalFunction).Select(GetXmlData).ToList();
        }
    }

    /// <summary>
    /// Outcome of ImportAll, handed back to its caller.
    /// </summary>
    public class ImportResult
    {
        public bool Canceled { get; private set; }

        /// <summary>
        /// Pairs of old and new code, one for each renumbered configuration, in the dictionary's
        /// enumeration order.
        /// </summary>
        public List<KeyValuePair<string, string>> NewCodeMappings { get; private set; }

        public ImportResult(bool canceled, List<KeyValuePair<string, string>> newCodeMappings)
        {
            Canceled = canceled;
            NewCodeMappings = newCodeMappings;
        }
    }
}
