/*
 * Runs a file import defined by a configuration. StartImporting fetches the importer's C# source
 * from extended storage by the configured key and compiles it into an IImporter through
 * CSharpImportController. It then gives an Executor the work, success and error folders, the file
 * filter and Move actions, and the Handler callback passes each FileHandlerParameters to that
 * importer. DoImport writes the per-file results to the log. Both methods turn exceptions into a
 * FileHandlerResult that holds one error entry, so callers always receive a result.
 */
using System;
using Elderix.Utilities.FileHandler;
using Elderix.Utilities.FileHandler.Model;
using Shared.Control;
using Shared.Model;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.DynamicCode.Model;
using UniversalFunctions.Model;
using UniversalFunctions.Public.FileImporter;
using UniversalFunctions.Public.Log;
using Translation = UniversalFunctions.LRF.Translation;

namespace UniversalFunctions.Functions.FileImporter.Control
{
    internal static class ImportController
    {
        #region Public methods

        public static FileHandlerResult DoImport(ConfigurationFileImporter config, LogController logging)
        {
            // Do the job
            FileHandlerResult result;
            try
            {
                result = StartImporting(config);

                // A non-empty result is logged as a header, one line per entry and a closing line;
                // an empty one gives a single "no files found" line.
                if (result.FileHandlerResultCollection.Count != 0)
                {
                    logging.WriteLogEntry(Translation.ImportDoneResultBelow);
                    foreach (FileHandlerResultEntry entry in result.FileHandlerResultCollection)
                    {
                        logging.WriteLogEntry(entry.ToString());
                    }//End foreach
                    logging.WriteLogEntry(Translation.ImportResultDone);
                }
                else
                {
                    logging.WriteLogEntry(Translation.ImportDoneNoFilesFound);
                }//End if-else
            }
            catch (Exception exception)
            {
                // Exceptions from the executor or from logging end up here. The error entry is
                // only returned, not logged.
                result = new FileHandlerResult
                             {
                                 FileHandlerResultCollection =
                                     {
                                         new FileHandlerResultEntry(
                                         Elderix.Utilities.FileHandler.Model.
                                             FileHandlerResultStatus.Error,
                                         "Critical error in DoImport", exception)
                                     }
                             };
            }//End try/catch

            return result;
        }//End public FileHandlerResult DoImport

        #endregion Public methods

        #region Private methods

        private static FileHandlerResult StartImporting(ConfigurationFileImporter config)
        {
            IImporter importer;
            try
            {
                string extendedStorageKeyGUID = config.GuidOfCSharpCode;

                //Compile the C#:
                ExtendedStorage importerExtendedStorage =
                    ExtendedStorageController.GetExtendedStorageByKey(extendedStorageKeyGUID);

                // A missing storage entry is thrown as an exception, so the catch below reports it
                // with the same "could not compile" entry as a compile failure.
                if (importerExtendedStorage != null)
                {
                    // Create the importer for use in the file handler
                    importer = CSharpImportController.GetImporter(importerExtendedStorage.Value,
                                                                      config.CodeReferences);
                }
                else
                {
                    throw new Exception("You do not have any code. Please navigate to the UF and add some code besides the default.");
                }
            }
            catch (Exception ex)
            {

                var result = new FileHandlerResult
                                 {
                                     FileHandlerResultCollection =
                                         {
                                             new FileHandlerResultEntry(
                                             Elderix.Utilities.FileHandler.Model.FileHandlerResultStatus.Error,
                                             Translation.CouldNotCompileCodePleaseCheckYourCode,ex)
                                         }
                                 };

                // Returning here means no folder is scanned when the importer could not be built.
                return result;
            }//End try/catch

            string workFolder = config.WorkFolder;
            string successFolder = config.SuccessFolder;
            string errorFolder = config.ErrorFolder;
            string fileFilter = config.FileFilter;

            FileHandlerConfiguration handlerConfiguration = new FileHandlerConfiguration(
            workFolder, successFolder, errorFolder
            , fileFilter, Elderix.Utilities.FileHandler.Model.ActionOnSuccess.Move,
            Elderix.Utilities.FileHandler.Model.ActionOnError.Move);

            // The compiled importer travels as Arguments in the handler configuration; the static
            // Handler reads it back from each FileHandlerParameters.
            handlerConfiguration.Arguments = importer;

            Executor fileHandler = new Executor(handlerConfiguration);

            return fileHandler.DoWork(Handler);
        }//End private FileHandlerResult StartImporting

        /// <summary>
        /// Called per file by the executor; it relies on StartImporting having stored an IImporter
        /// in Arguments.
        /// </summary>
        private static FileHandlerResultEntry Handler(FileHandlerParameters fileHandlerParameters)
        {
            var importer = fileHandlerParameters.Arguments as IImporter;

            // Send in importer to handle the import. 
            return importer.Import(fileHandlerParameters);
        }//End private FileHandlerResultEntry Handler

        #endregion Private methods
    }//End internal static class ImportController
}//End namespace UniversalFunctions.Functions.FileImporter.Control
