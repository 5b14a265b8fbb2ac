/*
 * Runs the file import for the configuration found by a code. From the client, any failed or
 * errored import entry becomes an exception; from the server, problems are returned inside a
 * FileHandlerResult. Both paths create a LogController for the configured log folder, named by the
 * current time, and log start and end around ImportController.DoImport.
 */
using System;
using System.Linq;

using UniversalFunctions.Control;
using UniversalFunctions.Functions.FileImporter.Control;
using UniversalFunctions.Model;

using Elderix.Utilities.FileHandler.Model;

namespace UniversalFunctions.Functions.FileImporter
{
    /// <summary>The function class for the file importer</summary>
    public class Function : IFunction
    {
        #region Const

        /// <summary>
        /// Format of the current time passed to LogController as the log name; it uses no slashes
        /// or colons.
        /// </summary>
        private const string LogFileName = "yy-MM-dd HH.mm.ss";
        /// <summary>
        /// Format of the timestamps written into the start and end log entries.
        /// </summary>
        private const string LogFileTime = "MM/dd/yyyy HH:mm:ss";

        #endregion Const

        #region Methods

        #region Client

        /// <summary>Call the activation of the Universal Function</summary>
        /// <param name="activationsArguments">The arguments used when activating the function</param>
        public void ActivateFunction(IFunctionActivationArguments activationsArguments)
        {
            Configuration configuration = ConfigurationController.GetConfiguration(activationsArguments.Code);
            // A configuration without a FileImporter section is treated like a missing one.
            if (configuration != null && configuration.FileImporter != null)
            {
                // Logging is always on here, while on the server path the caller's doLogging
                // decides.
                Public.Log.LogController logController = new Public.Log.LogController(configuration.FileImporter.LogFolder, true, DateTime.Now.ToString(LogFileName));
                logController.WriteLogEntry(String.Format(LRF.Translation.FoundConfigurationToRunClient, configuration.Code));

                // Start
                logController.WriteLogEntry(string.Format(LRF.Translation.StartingFileImportFor, configuration.Code, DateTime.Now.ToString(LogFileTime)));
                FileHandlerResult result = ImportController.DoImport(configuration.FileImporter, logController);

                // End
                logController.WriteLogEntry(string.Format(LRF.Translation.ImportForDoneAt, configuration.Code, DateTime.Now.ToString(LogFileTime)));

                // Only Fail and Error entries make the client call throw; entries with any other
                // status pass. The exception carries only a general message, and the details stay
                // in the log.
                if (result.FileHandlerResultCollection.Any(x => x.FileHandlerResultStatus == FileHandlerResultStatus.Fail || x.FileHandlerResultStatus == FileHandlerResultStatus.Error))
                {
                    throw new Exception(LRF.Translation.ErrorDuringImportPleaseLookAtTheEventlogForMoreInformation);
                }
            }
            else
            {
                throw new Exception(LRF.Translation.WantedFunctionNotFoundInConfiguration);
            }
        }

        #endregion Client

        #region Server

        /// <summary>Activates the function server.</summary>
        /// <param name="universalFunction">The universal functions function name</param>
        /// <param name="doLogging">if set to <c>true</c> [do logging].</param>
        /// <returns>The fileHandlerResult</returns>
        public FileHandlerResult ActivateFunctionServer(string universalFunction, bool doLogging)
        {
            FileHandlerResult result = new FileHandlerResult();
            if (ConfigurationController.GetConfiguration(universalFunction) != null && ConfigurationController.GetConfiguration(universalFunction).FileImporter != null)
            {
                Public.Log.LogController logController = new Public.Log.LogController(ConfigurationController.GetConfiguration(universalFunction).FileImporter.LogFolder, doLogging, DateTime.Now.ToString(LogFileName));
                logController.WriteLogEntry(String.Format(LRF.Translation.FoundConfigurationToRunServer, ConfigurationController.GetConfiguration(universalFunction).Code));

                // Start
                logController.WriteLogEntry(string.Format(LRF.Translation.StartingFileImportFor, ConfigurationController.GetConfiguration(universalFunction).Code, DateTime.Now.ToString(LogFileTime)));
                // result is replaced by the import's result, so the empty result created above is
                // kept only on the not-found path.
                result = ImportController.DoImport(ConfigurationController.GetConfiguration(universalFunction).FileImporter, logController);

                // End
                logController.WriteLogEntry(string.Format(LRF.Translation.ImportForDoneAt, ConfigurationController.GetConfiguration(universalFunction).Code, DateTime.Now.ToString(LogFileTime)));
            }
            else
            {
                // Server callers get no exception for a missing configuration. The result instead
                // holds one Fail entry with the message and a matching exception, and nothing is
                // logged because no LogController exists on this path.
                result.FileHandlerResultCollection.Add(new FileHandlerResultEntry(FileHandlerResultStatus.Fail, LRF.Translation.WantedFunctionNotFoundInConfiguration, new Exception(LRF.Translation.WantedFunctionNotFoundInConfiguration)));
            }

            return result;
        }

        #endregion Server

        #endregion Methods
    }
}
