/*
 * Holds the settings for one file transfer connection: where to connect, with which credentials,
 * which remote and local folders and filter to use, where uploads are archived or moved on error,
 * and whether to log. One constructor sets every value; the other builds a new download connection
 * with defaults. ToString returns the name, so lists bound to these objects show it.
 */
using Elderix.Utilities;

namespace AutoFtp.Model
{
    public class FtpConfiguration : IConfiguration
    {
        #region Properties

        public int Id { get; set; }
        public ConfigurationType Type { get; set; }

        public string Server { get; set; }
        public int Port { get; set; }

        public string Username { get; set; }
        public string Password { get; set; }

        public string RemoteFolder { get; set; }
        public string LocalFolder { get; set; }

        public string UploadArchiveFolder { get; set; }
        public string UploadErrorFolder { get; set; }

        public string Filter { get; set; }

        public bool LogEnabled { get; set; }

        public OperationType Operation { get; set; }

        public string Name { get; set; }

        #endregion

        #region Constructors

        public FtpConfiguration(int id, ConfigurationType type, string server, int port, string username, string password, string remoteFolder, string localFolder, string uploadArchiveFolder, string uploadErrorFolder, string filter, bool logEnabled, OperationType operation, string name)
        {
            this.Id = id;
            this.Type = type;

            this.Server = server;
            this.Port = port;

            this.Username = username;
            this.Password = password;

            this.RemoteFolder = remoteFolder;
            this.LocalFolder = localFolder;

            this.UploadArchiveFolder = uploadArchiveFolder;
            this.UploadErrorFolder = uploadErrorFolder;

            this.Filter = filter;

            this.LogEnabled = logEnabled;

            this.Operation = operation;

            this.Name = name;
        }

        /// <summary>
        /// Leaves server, credentials, local and upload folders null and Port at 0, so callers must
        /// fill them before connecting; RemoteFolder starts at the root and the filter matches all
        /// files.
        /// </summary>
        public FtpConfiguration(int id)
        {
            this.Id = id;
            this.Type = ConfigurationType.Ftp;
            this.Operation = OperationType.Download;

            this.Name = "New connection";
            this.RemoteFolder = "/";
            this.Filter = "*.*";
        }

        #endregion


        public override string ToString()
        {
            return this.Name;
        }
    }
}
