/*
 * Moves the file-importer settings of a function between a ConfigurationFileImporter, the form's
 * DB datasource, a UDO record and an XML export. The importer's C# code is not kept in the UDO
 * columns; only a key to it is. On import, GetXmlData puts the code text into
 * TemporaryImportExportCodeStorage. AddUdoObject or SetFormData then saves that text to extended
 * storage and writes the returned key into U_BOY_FI_GUIDOFCO. On export, GetFormData reads the key
 * into GuidOfCSharpCode, and SetXmlData looks the code up by that key and writes the code text
 * itself. Both save paths need the extended storage connection to be ready.
 */
using System;
using System.Xml;
using Shared.Control;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using DataSource = SBO.UI.FormItems.B1DBDatasource;

namespace UniversalFunctions.Functions.FileImporter.Control
{
    internal class ImportExportController
    {
        /// <summary>
        /// Copies the importer settings from the FileImporter part of the header configuration into
        /// the UDO; when storage is not ready it throws before any UDO field is set.
        /// </summary>
        public static void AddUdoObject(SBO.DI.B1UserObjectMasterData udo, Configuration headerConfiguration)
        {
            var configuration = headerConfiguration.FileImporter;

            if (!ExtendedStorageController.IsReadyForConnection())
            {
                throw new Exception(Translation.PleaseFillOutToImportUFFI);
            }

            // The code text is saved to extended storage and only the returned key goes into the
            // UDO.
            var codeId = ExtendedStorageController.SaveExtendedStorageValue(configuration.TemporaryImportExportCodeStorage);
            udo["U_BOY_FI_GUIDOFCO"].ValueAsString = codeId;
            udo["U_BOY_FI_WORK"].ValueAsString = configuration.WorkFolder;
            udo["U_BOY_FI_SUCCESS"].ValueAsString = configuration.SuccessFolder;
            udo["U_BOY_FI_ERROR"].ValueAsString = configuration.ErrorFolder;
            udo["U_BOY_FI_LOG"].ValueAsString = configuration.LogFolder;
            udo["U_BOY_FI_FFILTER"].ValueAsString = configuration.FileFilter;
            udo["U_BOY_FI_CODEREF"].ValueAsString = configuration.CodeReferences;
        }

        /// <summary>
        /// TemporaryImportExportCodeStorage is not filled here; the code stays in extended storage
        /// and only its key is read into GuidOfCSharpCode, which is what SetXmlData needs.
        /// </summary>
        public static ConfigurationFileImporter GetFormData(DataSource dbds)
        {
            var configurationFileImport = ConfigurationFileImporter.CreateEmptyInstance();

            configurationFileImport.GuidOfCSharpCode= dbds.GetValueAsString("U_BOY_FI_GUIDOFCO");
            configurationFileImport.WorkFolder = dbds.GetValueAsString("U_BOY_FI_WORK");
            configurationFileImport.SuccessFolder = dbds.GetValueAsString("U_BOY_FI_SUCCESS");
            configurationFileImport.ErrorFolder = dbds.GetValueAsString("U_BOY_FI_ERROR");
            configurationFileImport.LogFolder = dbds.GetValueAsString("U_BOY_FI_LOG");
            configurationFileImport.FileFilter = dbds.GetValueAsString("U_BOY_FI_FFILTER");
            configurationFileImport.CodeReferences = dbds.GetValueAsString("U_BOY_FI_CODEREF");

            return configurationFileImport;
        }

        /// <summary>
        /// Counterpart of AddUdoObject for an open form: same storage check and key write, with the
        /// values going into the datasource instead of a UDO.
        /// </summary>
        public static void SetFormData(DataSource dbds, ConfigurationFileImporter configuration)
        {
            if(!ExtendedStorageController.IsReadyForConnection())
            {
                throw new Exception(Translation.PleaseFillOutToImportUFFI);
            }
            
            var codeId = ExtendedStorageController.SaveExtendedStorageValue(configuration.TemporaryImportExportCodeStorage);
         
            dbds.SetValue("U_BOY_FI_GUIDOFCO", codeId);
            dbds.SetValue("U_BOY_FI_WORK", configuration.WorkFolder);
            dbds.SetValue("U_BOY_FI_SUCCESS", configuration.SuccessFolder);
            dbds.SetValue("U_BOY_FI_ERROR", configuration.ErrorFolder);
            dbds.SetValue("U_BOY_FI_LOG", configuration.LogFolder);
            dbds.SetValue("U_BOY_FI_FFILTER", configuration.FileFilter);
            dbds.SetValue("U_BOY_FI_CODEREF", configuration.CodeReferences);
        }


        /// <summary>
        /// Reads only the first FileImportRoot element. Child elements with other names are
        /// ignored, and any setting without an element keeps the empty string from
        /// CreateEmptyInstance. With no root element the empty configuration is returned.
        /// </summary>
        public static ConfigurationFileImporter GetXmlData(XmlDataDocument xmlDataDocument)
        {
            var configurationFileImport = ConfigurationFileImporter.CreateEmptyInstance();
            var tableElements = xmlDataDocument.GetElementsByTagName(XmlStructure.Uid);
            if(tableElements.Count > 0)
            {
                foreach(XmlNode node in tableElements[0].ChildNodes)
                {
                    switch (node.Name)
                    {
                        case XmlStructure.Code:
                        // The exported code text goes into temporary storage rather than
                        // GuidOfCSharpCode, because a key only exists once SetFormData or
                        // AddUdoObject has saved the text.
                        configurationFileImport.TemporaryImportExportCodeStorage = node.InnerText;
                        break;

                        case XmlStructure.WorkFolder:
                        configurationFileImport.WorkFolder = node.InnerText;
                        break;

                        case XmlStructure.SuccessFolder:
                        configurationFileImport.SuccessFolder = node.InnerText;
                        break;

                        case XmlStructure.ErrorFolder:
                        configurationFileImport.ErrorFolder = node.InnerText;
                        break;

                        case XmlStructure.LogFolder:
                        configurationFileImport.LogFolder = node.InnerText;
                        break;

                        case XmlStructure.FileFilter:
                        configurationFileImport.FileFilter = node.InnerText;
                        break;

                        case XmlStructure.CodeReferences:
                        configurationFileImport.CodeReferences = node.InnerText;
                        break;
                    }
                }
            }

            return configurationFileImport;

        }

        /// <summary>
        /// Writes one FileImportRoot element with the code text and the folder settings, using the
        /// element names that GetXmlData reads back.
        /// </summary>
        public static void SetXmlData(XmlTextWriter xmlTextWriter, ConfigurationFileImporter fileImporter)
        {
            xmlTextWriter.WriteStartElement(XmlStructure.Uid);

            var code = ExtendedStorageController.GetExtendedStorageByKey(fileImporter.GuidOfCSharpCode);
            // A key with no stored value stops the export with an exception instead of writing an
            // empty code element.
            if (code == null)
            {
                throw new Exception("Could not export UFFI code. CodeToWrite = null.");
            }

            xmlTextWriter.WriteElementString(XmlStructure.Code, code.Value);
            xmlTextWriter.WriteElementString(XmlStructure.WorkFolder, fileImporter.WorkFolder);
            xmlTextWriter.WriteElementString(XmlStructure.SuccessFolder, fileImporter.SuccessFolder);
            xmlTextWriter.WriteElementString(XmlStructure.ErrorFolder, fileImporter.ErrorFolder);
            xmlTextWriter.WriteElementString(XmlStructure.LogFolder, fileImporter.LogFolder);
            xmlTextWriter.WriteElementString(XmlStructure.FileFilter, fileImporter.FileFilter);
            xmlTextWriter.WriteElementString(XmlStructure.CodeReferences, fileImporter.CodeReferences);
            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Element names of the exported XML; GetXmlData matches child nodes against these exact
        /// names.
        /// </summary>
        private struct XmlStructure
        {
            public const string Uid = "FileImportRoot";
            public const string Code = "FileImportCode";
            public const string WorkFolder = "FileImportWorkFolder";
            public const string SuccessFolder = "FileImportSuccessFolder";
            public const string ErrorFolder = "FileImportErrorFolder";
            public const string LogFolder = "FileImportLogFolder";
            public const string FileFilter = "FileImportFileFilter";
            public const string CodeReferences = "FileImportCodeReferences";
        }
    }
}
