/*
 * Opens a configuration package and imports it. GetConfigurationPackageFromFile unzips the file
 * into a new temp folder, reads Information.xml, and asks each module's import/export controller
 * for its configurations in that folder. If Metadata.xml is present, its lists are laid over the
 * package's defaults, and the folder is deleted even if reading fails. Import reads the package,
 * then creates user tables, fields, keys and objects. It can blank the Users of five modules'
 * configurations and then hands each non-empty module list to that module's ImportAll in a fixed
 * order. Any metadata change marks the add-on as needing a restart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Config.Model;
using Elderix.Zip.Control;
using SAPbobsCOM;
using SBO.DI.Metadata;
using SBO.QuariFen;

namespace Config.Controller
{
    /// <summary>
    /// Reads and imports a configuration package (*.bcp): a zip holding Information.xml, an
    /// optional Metadata.xml and the modules' exported configuration files, which each module's
    /// import/export controller recognizes by their root element.
    /// </summary>
    public class ConfigurationPackageController
    {
        private readonly string _file;
        private readonly ConfigurationPackageImportOptions _importOptions;

        public ConfigurationPackageController(string file, ConfigurationPackageImportOptions importOptions)
        {
            _file = file;
            _importOptions = importOptions;
        }

        public ConfigurationPackage GetConfigurationPackageFromFile()
        {
            // The GUID in "N" format (32 hex digits, no dashes) gives every call its own folder,
            // so two reads never share files.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            try
            {
                // The whole package is read into memory before unzipping.
                ZipController.UnzipToFolder(File.ReadAllBytes(_file), folder);

                var package = new ConfigurationPackage
                {
                    ConfigurationPackageInformation = Read<ConfigurationPackageInformation>(Path.Combine(folder, "Information.xml")),
                    UniversalFunctions = UniversalFunctions.Control.ImportExportController.GetConfigurationsFromFolder(folder),
                    B1Validations = ValidationSystem.Control.ImportExportController.GetConfigurationsFromFolder(folder),
                    FunctionButtons = FunctionButtons.Control.ImportExportController.GetConfigurationsFromFolder(folder),
                    ItemPlacementTools = ItemPlacementTool.Control.ImportExportController.GetConfigurationsFromFolder(folder),
                    MandatoryFields = MandatoryFields.Control.ImportExportController.GetConfigurationsFromFolder(folder),
                    B1SearchCustomizations = B1Search.Control.ImportExportController.GetConfigurationsFromFolder(folder)
                };

                var metadataFile = Path.Combine(folder, "Metadata.xml");
                if (File.Exists(metadataFile))
                {
                    // Each list from Metadata.xml replaces the package's own value only when
                    // present; a missing element leaves what ConfigurationPackage already holds,
                    // which Import then iterates.
                    var metadata = Read<ConfigurationPackageMetadata>(metadataFile);
                    package.MetadataTables = metadata.Tables ?? package.MetadataTables;
                    package.MetadataFields = metadata.Fields ?? package.MetadataFields;
                    package.MetadataUdos = metadata.Udos ?? package.MetadataUdos;
                    package.MetadataKeys = metadata.Keys ?? package.MetadataKeys;
                }

                return package;
            }
            finally
            {
                // The folder may not exist if unzipping failed early; when it does, it is deleted
                // with all its contents.
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        /// <summary>
        /// Creates the package's metadata, then imports each module's configurations.
        /// </summary>
        public void Import()
        {
            // The package file is unzipped and parsed again on every Import call.
            var package = GetConfigurationPackageFromFile();

            // Metadata comes first, so the tables, fields and objects exist before configurations
            // that may use them are imported.
            ImportMetadata(package);

            // Universal functions are not part of this option; their import only takes the
            // AssignNewUfUids flag.
            if (_importOptions.ClearUserSettings)
            {
                package.B1Validations.ForEach(x => x.Users = string.Empty);
                package.FunctionButtons.ForEach(x => x.Users = string.Empty);
                package.ItemPlacementTools.ForEach(x => x.Users = string.Empty);
                package.MandatoryFields.ForEach(x => x.Users = string.Empty);
                package.B1SearchCustomizations.ForEach(x => x.Users = string.Empty);
            }

            if (package.UniversalFunctions.Count > 0)
            {
                // Every universal function is paired with the same flag, AssignNewUfUids.
                UniversalFunctions.Control.ImportExportController.ImportAll(package.UniversalFunctions.ToDictionary(x => x, x => _importOptions.AssignNewUfUids));
            }
            if (package.B1Validations.Count > 0)
            {
                ValidationSystem.Control.ImportExportController.ImportAll(package.B1Validations);
            }
            if (package.FunctionButtons.Count > 0)
            {
                FunctionButtons.Control.ImportExportController.ImportAll(package.FunctionButtons);
            }
            if (package.ItemPlacementTools.Count > 0)
            {
                ItemPlacementTool.Control.ImportExportController.ImportAll(package.ItemPlacementTools);
            }
            if (package.MandatoryFields.Count > 0)
            {
                MandatoryFields.Control.ImportExportController.ImportAll(package.MandatoryFields);
            }
            if (package.B1SearchCustomizations.Count > 0)
            {
                B1Search.Control.ImportExportController.ImportAll(package.B1SearchCustomizations);
            }
        }

        private static void ImportMetadata(ConfigurationPackage package)
        {
            var metadataChanges = false;

            foreach (var table in package.MetadataTables)
            {
                // Enum.Parse is case-sensitive and throws on an unknown type name. That stops the
                // import, and the metadata added before it stays in place.
                UserDefinedTables.Add(table.TableName, table.Description, (BoUTBTableType)Enum.Parse(typeof(BoUTBTableType), table.Type), ref metadataChanges);
            }

            foreach (var field in package.MetadataFields)
            {
                // Only "Text", "Numeric" and "Date" are matched exactly; any other type, for
                // example "Alpha" or a misspelt "text", becomes an alpha field of the given size.
                switch (field.Type)
                {
                    case "Text":
                        UserDefinedFields.AddText(field.TableId, field.AliasId, field.Description, ref metadataChanges);
                        break;
                    case "Numeric":
                        UserDefinedFields.AddNumeric(field.TableId, field.AliasId, field.Description, field.Size, ref metadataChanges);
                        break;
                    case "Date":
                        UserDefinedFields.AddDate(field.TableId, field.AliasId, field.Description, ref metadataChanges);
                        break;
                    default:
                        UserDefinedFields.AddAlphaRegular(field.TableId, field.AliasId, field.Description, field.Size, ref metadataChanges);
                        break;
                }
            }

            foreach (var key in package.MetadataKeys)
            {
                // Example: columns "Code;Name;" split into ["Code", "Name"], and the empty entry
                // after the last ';' is dropped.
                UserDefinedKeys.Add(key.KeyName, key.TableName, key.Columns.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList(), key.Unique, ref metadataChanges);
            }

            foreach (var udo in package.MetadataUdos)
            {
                // Only the exact text "Document" creates a document object; any other type creates
                // a master data object.
                if (udo.Type == "Document")
                {
                    UserDefinedObjects.AddDocumentUdo(udo.Code, udo.Name, udo.TableName, false, false, true, false, false, null, ref metadataChanges);
                }
                else
                {
                    UserDefinedObjects.AddMasterDataUdo(udo.Code, udo.Name, udo.TableName, false, true, false, null, ref metadataChanges);
                }
            }

            // Each add call above sets metadataChanges through ref when it changes something; one
            // change is enough to require a restart.
            if (metadataChanges)
            {
                Addon.RequiresRestart = true;
            }
        }

        /// <summary>
        /// The stream is closed even if deserializing throws. A missing file throws here, so a
        /// package without Information.xml cannot be read.
        /// </summary>
        internal static T Read<T>(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
