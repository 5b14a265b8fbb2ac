#region USING_DIRECTIVES

using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using SBO.Enviroment;

#endregion

namespace SBO.QuariFen.Control {
    /// <summary>
    /// Resolves the add-on's install folder and the per-user folder, and clears the user's
    /// CachedData folder when the install timestamp is newer than the user's.
    /// </summary>
    public class FolderController {
        
        #region CONSTS

        private const string TimestampFileName = "Timestamp.ini";
        private const string TimestampFormat = "yyyyMMdd_HHmmss";
        
        #endregion

        public delegate void CachedPurgedDelegate(object sender, EventArgs e);

        /// <summary>
        /// Static, so every handler attached stays subscribed across all instances until removed;
        /// instances raise it with themselves as sender.
        /// </summary>
        public static event CachedPurgedDelegate CachedPurged;

        private void InvokeCachedPurged() {
            // Copies the delegate first so a handler removed on another thread between the null
            // check and the call cannot cause a null reference.
            CachedPurgedDelegate handler = CachedPurged;
            if (handler != null) handler(this, new EventArgs());
        }

        #region PROPERTIES

        public AddonData AddonData { get; set; }

        #endregion

        #region CONSTRUCTORS

        public FolderController(AddonData addonData) {
            AddonData = addonData;
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Gets the full path for the Addon > ResourceFolder-folder
        /// </summary>
        /// <returns></returns>
        public string GetAddonResourceFolder() {
            return GetAddonFolder() + Path.DirectorySeparatorChar + "ResourceFolder";
        }

        /// <summary>
        /// Gets the full path for the Addon > DocumentationFolder-folder
        /// </summary>
        /// <returns></returns>
        public string GetAddonDocumentationFolder() {
            return GetAddonFolder() + Path.DirectorySeparatorChar + "DocumentationFolder";
        }
        /// <summary>
        /// Creates the add-on folder on first access, so every path built from it has an existing
        /// parent.
        /// </summary>
        public string GetAddonFolder() {
            return CreatePathIfNotExist(AddonData.AddonPath);
        }
        /// <summary>
        /// Gets the full path for the User > Eventlogs-folder
        /// </summary>
        /// <returns></returns>
        public string GetUserEventlogFolder() {
            return CreatePathIfNotExist(GetUserFolder() + Path.DirectorySeparatorChar + "Eventlogs");
        }

        /// <summary>
        /// Gets the full path for the User > CachedData-folder
        /// </summary>
        /// <returns></returns>
        public string GetUserCachedDataFolder() {
            return CreatePathIfNotExist(GetUserFolder() + Path.DirectorySeparatorChar + "CachedData");
        }

        /// <summary>
        /// Gets the full path of the folder where the Addon's
        /// users files are gathered
        /// </summary>
        /// <returns></returns>
        public string GetUserFolder() {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            // When the override file exists its trimmed content replaces the roaming application
            // data path.
            path = GetOverriddenUserFolderPath(path);

            var userKey = String.Empty;
            // A 64-bit process gets a separate user folder suffixed "_X64", keeping its cached
            // data apart from the 32-bit one.
            if (AddonProcess.Is64BitProcess) userKey = "_X64";

            return CreatePathIfNotExist(path + Path.DirectorySeparatorChar + "Elderix IT" + Path.DirectorySeparatorChar + AddonData.ProductIdentifier + userKey);
        }

        private string GetOverriddenUserFolderPath(string path) {
            var overrideFilePath = GetAddonFolder() + Path.DirectorySeparatorChar + "OVERRIDE_USERFOLDER_LOCATION.txt";

            // Without the override file the incoming path is returned unchanged.
            if (File.Exists(overrideFilePath)) {
                using (var sr = new StreamReader(overrideFilePath)) {
                    var filecontent = sr.ReadToEnd().Trim();

                    // Each step upper-cases the whole text before replacing, so placeholders match
                    // in any casing, but the resulting path, including the substituted folders,
                    // ends up in upper case. Leading or trailing whitespace or a trailing newline
                    // in the file is trimmed and does not reach the path.
                    filecontent = filecontent.ToUpperInvariant().Replace("<COMMONAPPLICATIONDATA>", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
                    filecontent = filecontent.ToUpperInvariant().Replace("<COMMONPROGRAMFILES>", Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles));
                    filecontent = filecontent.ToUpperInvariant().Replace("<LOCALAPPLICATIONDATA>", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
                    filecontent = filecontent.ToUpperInvariant().Replace("<MYDOCUMENTS>", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                    filecontent = filecontent.ToUpperInvariant().Replace("<PERSONAL>", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                    filecontent = filecontent.ToUpperInvariant().Replace("<PROGRAMFILES>", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
                    filecontent = filecontent.ToUpperInvariant().Replace("<PROGRAMS>", Environment.GetFolderPath(Environment.SpecialFolder.Programs));
                    filecontent = filecontent.ToUpperInvariant().Replace("<APPLICATIONDATA>", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                    filecontent = filecontent.ToUpperInvariant().Replace("<TEMPLATES>", Environment.GetFolderPath(Environment.SpecialFolder.Templates));
                    filecontent = filecontent.ToUpperInvariant().Replace("<STARTUP>", Environment.GetFolderPath(Environment.SpecialFolder.Startup));
                    
                    // Path.GetTempPath ends with a separator, so "<TEMP>" followed by a separator
                    // in the file yields a doubled one.
                    filecontent = filecontent.ToUpperInvariant().Replace("<TEMP>", Path.GetTempPath());

                    path = filecontent;
                }
            }

            return path;
        }

        /// <summary>
        /// This method validates any cached data in the user folder.
        /// First it checks the timestamp in the addon folder and the
        /// timestamp in the user folder. If timestamp number is larger for
        /// the addon then the CachedData-folder is purged if it exits.
        /// </summary>
        public bool ValidateCachedData() {
            // A missing or unreadable install timestamp defaults to now and is written back, so it
            // counts as newer than any user timestamp. A missing user timestamp defaults to
            // DateTime.MinValue; together a fresh user folder always triggers a purge.
            DateTime addonTimestamp = GetTimestamp(GetAddonFolder(), DateTime.UtcNow);
            DateTime userTimestamp = GetTimestamp(GetUserFolder(), DateTime.MinValue);

            var hasBeenCaching = false;

            // Example: install 20240301_120000 against user 20240201_080000 purges the cache and
            // copies the install value into the user folder, so the next call finds them equal and
            // does nothing.
            if (addonTimestamp > userTimestamp) {
                // GetUserCachedDataFolder creates the folder first, so Delete always finds it; the
                // folder is then gone until the next call to that getter recreates it.
                Directory.Delete(GetUserCachedDataFolder(), true);
                // Writing the install timestamp only after the delete means a failed delete leaves
                // the old timestamp and the purge is retried next time.
                CreateTimestamp(GetUserFolder(), addonTimestamp);
                hasBeenCaching = true;

                InvokeCachedPurged();
            }

            return hasBeenCaching;
        }

        /// <summary>
        /// Returns the timestamp stored in path, or the given default when the file is missing or
        /// unparsable; in both cases the default is also written to the file. Any exception shows a
        /// message box and yields DateTime.MinValue.
        /// </summary>
        private static DateTime GetTimestamp(string path, DateTime @default) {
            try {
                DateTime timestamp;
                string timestampPath = path + Path.DirectorySeparatorChar + TimestampFileName;

                if (!File.Exists(timestampPath)) {
                    timestamp = @default;
                    CreateTimestamp(path, @default);
                } else {
                    using (var sr = new StreamReader(timestampPath)) {
                        string timestampFileContent = sr.ReadToEnd().Trim();

                        // The file must hold exactly the TimestampFormat text after trimming; any
                        // other content counts as corrupt and is overwritten with the default.
                        if (!DateTime.TryParseExact(timestampFileContent, TimestampFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out timestamp)) {
                            timestamp = @default;

                            sr.Close();
                            // The reader must be released before CreateTimestamp reopens the same
                            // file for writing; the later dispose by the using block is harmless.
                            sr.Dispose(); // So we can write to the file again

                            CreateTimestamp(path, @default);
                        }
                    }
                }

                return timestamp;
            } catch (Exception ex) {
                // Returning DateTime.MinValue here means a failed install read never triggers a
                // purge, while a failed user read makes any install timestamp look newer.
                MessageBox.Show(String.Format("The system was unable to read the add-on timestamp in folder: {0}. Please ensure that the timestamp file is not in use and try again ({1}).", path, ex.Message));
                return DateTime.MinValue;
            }
        }
        private static void CreateTimestamp(string path, DateTime dateTime) {
            try {
                // Overwrites rather than appends, so the file always holds a single line.
                using (var sw = new StreamWriter(path + Path.DirectorySeparatorChar + TimestampFileName, false)) {
                    sw.WriteLine(dateTime.ToString(TimestampFormat));
                }
            } catch (Exception ex) {
                // A write failure is only reported, so a purge can repeat on every run when the
                // user folder is not writable.
                MessageBox.Show(String.Format("The system was unable to add a timestamp to folder: {0}. Please log into SAP Business One as a windows administrator at least once in order to create this timestamp file ({1}).", path, ex.Message));
            }
        }

        private static string CreatePathIfNotExist(string path) {
            if (!Directory.Exists(path)) {
                Directory.CreateDirectory(path);
            }
            return path;
        }
        
        #endregion
    }
}
