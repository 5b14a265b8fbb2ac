/*
 * Uploads the files of a configuration's local folder over FTP. HandleUpload first checks the
 * local folder and the folders required by the chosen upload operation. It then builds a
 * FileHandlerConfiguration whose success action follows the operation and passes DoFtpUpload to
 * Executor.DoWork. Finally it logs each entry of the returned result collection through
 * LogController. The FtpConfiguration travels to DoFtpUpload as the handler's Arguments.
 */
using System;
using System.IO;
using Elderix.Ftp;
using Elderix.Utilities.FileHandler;
using Elderix.Utilities.FileHandler.Model;
using AutoFtp.Model;

namespace AutoFtp.Control
{
    internal class UploadController
    {
        public const string InProgressFileName = ".elderix_in_progress";

        public static void HandleUpload(FtpConfiguration configuration)
        {
            // A missing local folder is only logged; no exception reaches the caller.
            if (Directory.Exists(configuration.LocalFolder))
            {
                // Operation specific check that everything is as it should
                switch (configuration.Operation)
                {
                    // Every upload operation needs an error folder, and UploadAndArchive also
                    // needs an archive folder. These checks throw before the start entry is
                    // logged.
                    case OperationType.Upload: case OperationType.UploadWithDelete:
                        if (string.IsNullOrEmpty(configuration.UploadErrorFolder))
                            throw new Exception("Upload error folder not specified. Please correct.");
                        break;
                    case OperationType.UploadAndArchive:
                        if (string.IsNullOrEmpty(configuration.UploadErrorFolder))
                            throw new Exception("Upload error folder not specified. Please correct.");
                        if (string.IsNullOrEmpty(configuration.UploadArchiveFolder))
                            throw new Exception("Upload archive folder not specified. Please correct.");
                        break;
                }

                // The "Starting FTP operation" entry is written inside this call, after the
                // operation has been mapped.
                var cfg = GetConfigrationForFileHandler(configuration);
                var executor = new Executor(cfg);
                var ret = executor.DoWork(DoFtpUpload);

                LogController.WriteDefaultLogEntry("Done with FTP operation (Upload). Result below");

                foreach (var resultEntry in ret.FileHandlerResultCollection)
                    LogController.WriteDefaultLogEntry(resultEntry.ToString());
            }
            else
            {
                LogController.WriteDefaultLogEntry(string.Format("Working directory did not exist: {0}", configuration.LocalFolder));
            }
        }

        private static FileHandlerConfiguration GetConfigrationForFileHandler(FtpConfiguration configuration)
        {
            ActionOnSuccess onSuccess;
            ActionOnError onError;

            // Upload leaves sent files in place, UploadAndArchive moves them and UploadWithDelete
            // deletes them. Download operations reach the default branch and throw.
            switch (configuration.Operation)
            {
                case OperationType.Upload:
                    onSuccess = ActionOnSuccess.Nothing;
                    onError = ActionOnError.Nothing;
                    break;
                case OperationType.UploadAndArchive:
                    onSuccess = ActionOnSuccess.Move;
                    onError = ActionOnError.Nothing;
                    break;
                case OperationType.UploadWithDelete:
                    onSuccess = ActionOnSuccess.Delete;
                    onError = ActionOnError.Nothing;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            LogController.WriteDefaultLogEntry("Starting FTP operation (Upload)");

            // Arguments carries the whole FtpConfiguration so that DoFtpUpload can read the
            // server, credentials and remote folder.
            var configForFileHandler = new FileHandlerConfiguration(configuration.LocalFolder, configuration.UploadArchiveFolder, configuration.UploadErrorFolder, configuration.Filter, onSuccess, onError) { Arguments = configuration };

            return configForFileHandler;
        }

        private static FileHandlerResultEntry DoFtpUpload(FileHandlerParameters fileHandlerParameters)
        {
            // The as-cast yields null if Arguments is not an FtpConfiguration; the resulting
            // failure inside the try is reported as a Fail result.
            FtpConfiguration conf = fileHandlerParameters.Arguments as FtpConfiguration;
            try
            {
                // A new client is created on every call, so no connection state carries over from
                // one call to the next.
                var ftpClient = new FtpClient(conf.Server, conf.Username, conf.Password, false) { Port = conf.Port };
                ftpClient.CreateDirectoryIfNotExist(conf.RemoteFolder);
                ftpClient.CurrentDirectory = conf.RemoteFolder;
                // The file is sent from fileHandlerParameters.File but named after the last path
                // segment of OriginalFileName.
                ftpClient.Upload(fileHandlerParameters.File, Path.GetFileName(fileHandlerParameters.OriginalFileName));

                return new FileHandlerResultEntry(FileHandlerResultStatus.Success);
            }
            catch (Exception e)
            {
                // Exceptions are turned into a Fail result here rather than propagated, so they
                // surface as entries in the results that HandleUpload logs.
                return new FileHandlerResultEntry(FileHandlerResultStatus.Fail, "Error during upload", e);
            }
        }
    }
}
