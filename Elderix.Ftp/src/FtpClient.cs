using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using FluentFTP;

namespace Elderix.Ftp
{
    /// <summary>
    /// Client for one FTP server and login. Every call opens its own connection, does its work and
    /// closes it again; the transfers themselves are done by FluentFTP.
    /// </summary>
    public class FtpClient
    {
        private readonly string _server;
        private readonly string _username;
        private readonly string _password;
        private readonly bool _useSsl;

        /// <param name="server">Host name or address of the server.</param>
        /// <param name="username">Login name.</param>
        /// <param name="password">Login password.</param>
        /// <param name="useSsl">True asks the server for explicit FTPS; false is plain FTP.</param>
        public FtpClient(string server, string username, string password, bool useSsl)
        {
            _server = server;
            _username = username;
            _password = password;
            _useSsl = useSsl;
        }

        /// <summary>
        /// Remote folder that TestConnection checks and Upload writes into. Other calls take their
        /// remote paths as given (absolute, or relative to the login folder).
        /// </summary>
        public string CurrentDirectory { get; set; }

        /// <summary>Server port; 0 means the FTP default, 21.</summary>
        public int Port { get; set; }

        /// <summary>The message of the failure that made TestConnection return false.</summary>
        public string LastError { get; private set; }

        /// <summary>
        /// Logs in and checks that CurrentDirectory exists. Never throws: a failure returns false
        /// and leaves its message in LastError.
        /// </summary>
        public bool TestConnection()
        {
            try
            {
                using (var client = Connect())
                {
                    if (!string.IsNullOrEmpty(CurrentDirectory) && !client.DirectoryExists(CurrentDirectory))
                        throw new DirectoryNotFoundException("Remote folder not found: " + CurrentDirectory);
                }
                LastError = null;
                return true;
            }
            catch (Exception e)
            {
                LastError = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Names of the files (not folders) in the remote folder, sorted. The filter is a wildcard
        /// pattern such as "*.txt" ('*' any run of characters, '?' one character, case ignored);
        /// an empty filter returns every file.
        /// </summary>
        public string[] ListDirectory(string folder, string filter)
        {
            Regex pattern = string.IsNullOrEmpty(filter) ? null
                : new Regex("^" + Regex.Escape(filter).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);

            using (var client = Connect())
            {
                return client.GetListing(folder)
                             .Where(item => item.Type == FtpObjectType.File && (pattern == null || pattern.IsMatch(item.Name)))
                             .Select(item => item.Name)
                             .OrderBy(name => name, StringComparer.Ordinal)
                             .ToArray();
            }
        }

        /// <summary>
        /// Downloads a remote file to a local path. An existing local file is replaced only when
        /// overwrite is true; otherwise an IOException is thrown and nothing is transferred.
        /// </summary>
        public void DownloadFile(string remoteFile, string localFile, bool overwrite)
        {
            if (!overwrite && File.Exists(localFile))
                throw new IOException("The local file already exists: " + localFile);

            using (var client = Connect())
            {
                if (client.DownloadFile(localFile, remoteFile, FtpLocalExists.Overwrite) != FtpStatus.Success)
                    throw new IOException("Could not download " + remoteFile);
            }
        }

        public void DeleteFile(string remoteFile)
        {
            using (var client = Connect())
                client.DeleteFile(remoteFile);
        }

        /// <summary>Creates the remote folder, with any missing parents, unless it already exists.</summary>
        public void CreateDirectoryIfNotExist(string folder)
        {
            using (var client = Connect())
            {
                if (!client.DirectoryExists(folder))
                    client.CreateDirectory(folder);
            }
        }

        /// <summary>
        /// Uploads a local file into CurrentDirectory under the given name, replacing a remote file
        /// of that name.
        /// </summary>
        public void Upload(string localFile, string remoteName)
        {
            string remoteFile = string.IsNullOrEmpty(CurrentDirectory) ? remoteName : CurrentDirectory.TrimEnd('/') + "/" + remoteName;

            using (var client = Connect())
            {
                if (client.UploadFile(localFile, remoteFile, FtpRemoteExists.Overwrite) != FtpStatus.Success)
                    throw new IOException("Could not upload " + localFile + " to " + remoteFile);
            }
        }

        private FluentFTP.FtpClient Connect()
        {
            var client = new FluentFTP.FtpClient(_server, _username, _password, Port > 0 ? Port : 21);
            client.Config.EncryptionMode = _useSsl ? FtpEncryptionMode.Explicit : FtpEncryptionMode.None;
            try
            {
                client.Connect();
            }
            catch
            {
                client.Dispose();
                throw;
            }
            return client;
        }
    }
}
