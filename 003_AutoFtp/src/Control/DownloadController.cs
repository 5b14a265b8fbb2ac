using System;
using System.IO;
using AutoFtp.Model;
using Elderix.Ftp;

namespace AutoFtp.Control
{
    class DownloadController
    {
        /// <summary>
        /// Handles a download operation, will throw an exception if needed
        /// </summary>
        public static void HandleDownload(FtpConfiguration config)
        {
            // Checks
            if (string.IsNullOrEmpty(config.Server)) throw new Exception("Please provide a server address");
            if (string.IsNullOrEmpty(config.Username)) throw new Exception("Please provide a username");
            if (string.IsNullOrEmpty(config.Password)) throw new Exception("Please provide a password");
            if (string.IsNullOrEmpty(config.LocalFolder)) throw new Exception("Please provide a local folder");

            // Log
            LogController.WriteDefaultLogEntry("Starting FTP operation (Download)");

            // Get the files to download, using the filter if there is any
            FtpClient client = new FtpClient(config.Server, config.Username, config.Password, false)
            {
                Port = config.Port,
                CurrentDirectory = config.RemoteFolder
            };

            // Check the connection
            if (!client.TestConnection()) throw new Exception("Could not connect to the server: " + client.LastError);

            // Filter
            string filter = config.Filter;

            LogController.WriteDefaultLogEntry(string.Format("Checking for files with extension: {0}", filter));

            // Both wildcard forms mean "everything" and become an empty filter, so the listing is
            // not narrowed.
            if (filter == ".*" || filter == "*.*") filter = string.Empty;

            // Get relevant files
            string[] files = client.ListDirectory(config.RemoteFolder, filter);

            // Local folder check
            string localFolder = config.LocalFolder;
            // The folder gets a trailing separator (a backslash on Windows) so that appending a file
            // name yields a path inside it, e.g. "C:\in" plus "a.txt" gives "C:\in\a.txt".
            if (!localFolder.EndsWith(Path.DirectorySeparatorChar.ToString())) localFolder += Path.DirectorySeparatorChar;

            LogController.WriteDefaultLogEntry(string.Format("Found {0} files to download", files.Length));

            // Download the files
            foreach (string file in files)
            {
                // Build the file path
                string remoteFilePath = config.RemoteFolder.TrimEnd('/') + "/" + file;
                string localFilePath = localFolder + file;

                // A file name holding ".." or a rooted path could resolve outside the local
                // folder; such entries are logged and skipped, not written.
                if (!IsInsideFolder(localFolder, localFilePath))
                {
                    LogController.WriteDefaultLogEntry(string.Format("Skipped {0}: the local path lies outside {1}", remoteFilePath, localFolder));
                    continue;
                }

                // Only the download operations are handled here; any other operation throws, which
                // stops the files still left in the loop.
                switch (config.Operation)
                {
                    case OperationType.Download:
                        client.DownloadFile(remoteFilePath, localFilePath, true);

                        LogController.WriteDefaultLogEntry(string.Format("Downloaded {0} to {1}", remoteFilePath, localFilePath));
                        break;
                    case OperationType.DownloadWithDelete:
                        client.DownloadFile(remoteFilePath, localFilePath, true);
                        // The delete comes after a download that did not throw, so a failed
                        // download leaves the remote file in place.
                        client.DeleteFile(remoteFilePath);

                        LogController.WriteDefaultLogEntry(string.Format("Downloaded {0} to {1} and removed the remote file", remoteFilePath, localFilePath));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Checks whether the given path resolves to a location inside the given folder
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string fullFolder = Path.GetFullPath(folder);
            if (!fullFolder.EndsWith(Path.DirectorySeparatorChar.ToString())) fullFolder += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            // The length test rejects a path equal to the folder itself; the trailing separator
            // stops a sibling such as "C:\in2\x" from matching "C:\in".
            return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase) && fullPath.Length > fullFolder.Length;
        }
    }
}
