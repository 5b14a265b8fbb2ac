/*
 * Builds XML reports about this add-on installation and about single exceptions, encrypts each one
 * into a hex string, writes it to a new temp file and starts SendFeedback.exe from the add-on
 * resource folder with that file path and the proxy settings as arguments. CacheData must run
 * before SendData, because SendData reads the installation number and the customer, user and
 * database controllers that CacheData stores. SendErrorData only sends when an empty marker file
 * exists in the user cached data folder. CreateOrRemoveErrorFeedbackOption creates or deletes that
 * file to match the feedback configuration. Module feedback is gathered in the shared static
 * _moduleController.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using SBO.Logging;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.Enviroment;

namespace SBO.Feedback.Control
{
    public static class Controller
    {
        /// <summary>
        /// Name of the marker file; only its presence matters, since it is always created empty.
        /// </summary>
        private const string SendErrorFeedbackTxtFile = "SendErrorFeedback.txt";
        private const string FeedbackRoot = "feedback";
        private const string InstallationNumber = "installationNumber";
        private const string ProductId = "productId";
        private const string ProductName = "productName";
        private const string AddonVersion = "addonVersion";
        private const string LastStartupDurationSecs = "lastStartupDurationSecs";
        private const string StatsCollectionDurationSecs = "statsCollectionDurationSecs";
        private const string ErrorRoot = "error";
        private const string ErrorDatetime = "dateTime";
        private const string ErrorMessage = "message";
        private const string ErrorStacktrace = "stackTrace";
        private const string ErrorAddon = "addon";
        private const string ErrorConnectedtodi = "connectedToDi";
        private const string ErrorConnectedtoui = "connectedToUi";
        private const string ErrorAddonversion = "addonVersion";
        private const string ErrorDatabasename = "databaseName";
        private const string ErrorLocalization = "localization";  
        private const string ErrorInstallationnumber = "installationNumber";
        private const string ErrorSapversionmajor = "sapVersionMajor";
        private const string ErrorSapversionraw = "sapVersionRaw";
        private const string ErrorUser = "user";
        private const string ErrorCategory = "category";
        /// <summary>
        /// Shared by AddFeedbackModule, which creates it lazily, and SendData, which replaces it
        /// with a fresh instance on every call.
        /// </summary>
        private static ModuleController _moduleController;
        private static string _installationNumber;
        private static CustomerController _customerController;
        private static UserController _userController;
        private static DatabaseController _databaseController;

        /// <summary>
        /// Returns early when the feedback system is switched off in configuration. Any failure is
        /// logged and never reaches the caller, including a NullReferenceException when CacheData
        /// has not yet filled the cached controllers.
        /// </summary>
        internal static void SendData(AddonData addonData, string lastStartupDurationSecs, AddonModules addonModules)
        {
            try
            {
                if (!FeedbackController.GetConfiguration().UseFeedbackSystem)
                    return;

                var sw = Stopwatch.StartNew();

                var feedbackDocument = new XDocument();

                var rootElement = new XElement(FeedbackRoot);
                rootElement.Add(new XElement(InstallationNumber, (_installationNumber)));
                rootElement.Add(new XElement(ProductId, Addon.AddonData.ProductIdentifier));
                rootElement.Add(new XElement(ProductName, Addon.AddonData.AddonHumanName));
                rootElement.Add(new XElement(AddonVersion, Addon.CachedStartupInformation.AddonVersion));
                rootElement.Add(new XElement(LastStartupDurationSecs, lastStartupDurationSecs));
                rootElement.Add(_customerController.GetAsXElement());
                rootElement.Add(_userController.GetAsXElement());
                rootElement.Add(_databaseController.GetAsXElement());

                // A fresh controller on each call means only the feedback collected in the loop
                // below is reported; modules added earlier through AddFeedbackModule are not kept.
                _moduleController = new ModuleController();

                for (var moduleIndex = 0; moduleIndex < addonModules.Count; moduleIndex++)
                {
                    var loadedModule = addonModules[moduleIndex];

                    // Each module is handled on its own: one that throws is logged with its
                    // product identifier and skipped, and a null result is left out, so the
                    // remaining modules are still reported.
                    try
                    {
                        var feedback = loadedModule.ReportFeedback();

                        if (feedback != null)
                            _moduleController.AddModule(feedback);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteDefaultLogEntry(string.Format("Error collecting feedback from module: {0} : {1}", loadedModule.ModuleProductIdentifier, ex));
                    }
                }

                rootElement.Add(_moduleController.GetAsXElement());

                // The stopwatch covers everything since the configuration check. Format "N" with
                // the invariant culture gives two decimals and comma group separators, so
                // 1234.5678 seconds becomes "1,234.57".
                var statsCollectionDuration = sw.Elapsed.TotalSeconds.ToString("N", CultureInfo.InvariantCulture);
                rootElement.Add(new XElement(StatsCollectionDurationSecs, statsCollectionDuration));

                feedbackDocument.Add(rootElement);
                var encrypted = Encryption.Encrypt(feedbackDocument.ToString());
                // GetTempFileName creates an empty, uniquely named file, which SendFeedback then
                // overwrites.
                var tempFullFileName = Path.GetTempFileName();

                SendFeedback(encrypted, tempFullFileName);

            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry(string.Format("Error sending feedback {0}", ex));
            }
        }

        /// <summary>
        /// Sends nothing unless the marker file exists and ProcessController counts no running
        /// SENDFEEDBACK.EXE, so no new report starts while a sender is still counted. Every failure
        /// is swallowed, so reporting an error never raises a new one.
        /// </summary>
        public static void SendErrorData(Exception ex, SendErrorCategory sendErrorCategory = SendErrorCategory.Unknown)
        {
            try
            {
                var filename = Addon.AddonData.GetUserCachedDataFolder() + @"\" + SendErrorFeedbackTxtFile;
                if (!File.Exists(filename))
                    return;
                var numberofProcesses = ProcessController.GetNumberofProcessesRunning("SENDFEEDBACK.EXE");
                if (numberofProcesses > 0)
                    return;

                var rootElement = new XElement(ErrorRoot);
                // Local time; XElement writes a DateTime in xs:dateTime text form.
                rootElement.Add(new XElement(ErrorDatetime, DateTime.Now));
                rootElement.Add(new XElement(ErrorMessage, ex.Message));
                rootElement.Add(new XElement(ErrorStacktrace, ex.StackTrace));
                rootElement.Add(new XElement(ErrorAddon, Addon.AddonData.ProductIdentifier));
                rootElement.Add(new XElement(ErrorConnectedtodi, Addon.AddonData.ConnectedToDi ? "Y" : "N"));
                rootElement.Add(new XElement(ErrorConnectedtoui, Addon.AddonData.ConnectedToUi ? "Y" : "N"));
                rootElement.Add(new XElement(ErrorAddonversion, Addon.CachedStartupInformation.AddonVersion));
                rootElement.Add(new XElement(ErrorDatabasename, Addon.CachedStartupInformation.Database));
                rootElement.Add(new XElement(ErrorInstallationnumber, Addon.CachedStartupInformation.InstallationId));
                rootElement.Add(new XElement(ErrorLocalization, Addon.CachedStartupInformation.Localization));
                rootElement.Add(new XElement(ErrorSapversionmajor, Addon.CachedStartupInformation.SapVersionMajor.ToString()));
                rootElement.Add(new XElement(ErrorSapversionraw, Addon.CachedStartupInformation.SapVersionRaw.ToString()));
                rootElement.Add(new XElement(ErrorUser, Addon.CachedStartupInformation.UserName));
                rootElement.Add(new XElement(ErrorCategory, GetSendErrorCategoryAsString(sendErrorCategory)));
                var feedbackDocument = new XDocument();
                feedbackDocument.Add(rootElement);
                var encrypted = Encryption.Encrypt(feedbackDocument.ToString());
                var tempFullFileName = Path.GetTempFileName();
                SendFeedback(encrypted, tempFullFileName);

            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// The four known categories map to fixed names. Any other value falls back to
        /// Enum.ToString, which gives the member name or, for an undefined value, its number.
        /// </summary>
        private static string GetSendErrorCategoryAsString(SendErrorCategory sendErrorCategory)
        {
            switch (sendErrorCategory)
            {
                case SendErrorCategory.Unknown:
                    return "Unknown";
                case SendErrorCategory.Suppressed:
                    return "Suppressed";
                case SendErrorCategory.KnownError:
                    return "KnownError";
                case SendErrorCategory.Logging:
                    return "Logging";
                default:
                    return sendErrorCategory.ToString();
            }
        }

        /// <summary>
        /// Each argument is wrapped in double quotes, so a path or proxy address with spaces stays
        /// one argument. An empty proxy address becomes NO_PROXY_SET, so the third argument is
        /// never empty.
        /// </summary>
        private static void SendFeedback(string encrypted, string tempFileNameAndPath)
        {
            var arguments = string.Format("\"{0}\" \"{1}\" \"{2}\" \"{3}\"",
                tempFileNameAndPath,
                ClientConfiguration.CurrentConfiguration.UseProxy,
                string.IsNullOrEmpty(ClientConfiguration.CurrentConfiguration.ProxyAddress) ? @"NO_PROXY_SET" : ClientConfiguration.CurrentConfiguration.ProxyAddress,
                ClientConfiguration.CurrentConfiguration.ProxyPort);

            // The file is written and closed before the process starts, so the child finds the
            // complete hex line. Process.Start does not wait for the child to finish.
            var sw = new StreamWriter(tempFileNameAndPath);
            sw.WriteLine(encrypted);
            sw.Close();
            Process.Start(Addon.AddonData.GetAddonResourceFolder() + "\\SendFeedback.exe", arguments);
        }

        /// <summary>
        /// If a constructor throws, the failure is only logged. The controllers after it in this
        /// order keep their earlier values, which are null on a first call, and SendData then fails
        /// and logs instead of sending.
        /// </summary>
        internal static void CacheData()
        {
            try
            {
                _installationNumber = Addon.CachedStartupInformation.InstallationId;
                _databaseController = new DatabaseController();
                _customerController = new CustomerController();
                _userController = new UserController();
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry(string.Format("Error collecting cached data {0}", ex));
            }
        }

        /// <summary>
        /// Creates the shared controller on first use; SendData replaces it, so modules added here
        /// last only until the next SendData call.
        /// </summary>
        public static void AddFeedbackModule(FeedbackModule feedbackModule)
        {
            if (_moduleController == null)
                _moduleController = new ModuleController();
            _moduleController.AddModule(feedbackModule);
        }

        /// <summary>
        /// Keeps the marker file in step with configuration. It creates the file empty when
        /// feedback is on and the file is missing, and deletes it when feedback is off. Errors such
        /// as a missing folder are ignored.
        /// </summary>
        internal static void CreateOrRemoveErrorFeedbackOption(AddonData addonData)
        {
            try
            {
                var filename = addonData.GetUserCachedDataFolder() + @"\" + SendErrorFeedbackTxtFile;
                if (FeedbackController.GetConfiguration().UseFeedbackSystem)
                {
                    if (!File.Exists(filename))
                    {
                        // File.Create returns an open stream; closing it at once releases the
                        // handle, so the marker can later be checked or deleted.
                        var fs = File.Create(filename);
                        fs.Close();
                        fs.Dispose();
                    }
                }
                else if (File.Exists(filename))
                {
                    File.Delete(filename);
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
