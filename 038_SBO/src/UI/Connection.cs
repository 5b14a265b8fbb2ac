/*
 * Attaches to a running SAP Business One client through SboGuiApi and keeps the resulting
 * Application in SboApplication for the rest of the add-on. The connection string comes from the
 * first command-line argument or the developer constant, and an optional second argument of the
 * form APPID:n picks a specific client. Every failure is rethrown as a UiConnectionException that
 * names the connection string.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using SAPbouiCOM;
using Application = SAPbouiCOM.Application;


namespace SBO.UI {
    /// <summary>
    /// Provides services for connecting to the matching SBO installation
    /// </summary>
    public abstract class Connection {
        private static readonly SboGuiApi SboGui = new SboGuiApi();

        /// <summary/>
        public const string DeveloperConnectionString =
            "0030002C0030002C00530041005000420044005F00440061007400650076002C0050004";

        internal static string ConnectionString;
        
        /// <summary>
        /// Indicates if the dot net framework should implement an automatic connection
        /// </summary>
        /// <returns/>
        public static void Connect() {
            // Uses the command-line connection string when one is given.
            Connect(false);
        }

        /// <summary>
        /// Indicates if the dot net framework should implement an automatic connection
        /// </summary>
        /// <param name="useDeveloperConnectionString">Use developer connection string</param>
        public static void Connect(bool useDeveloperConnectionString) {
            try {
                if (!useDeveloperConnectionString) {
                    // GetCommandLineArgs puts the executable path at index 0, so index 1 is the
                    // first real argument. The value is kept for the error message, and it is not
                    // updated when the developer string is requested.
                    ConnectionString = Environment.GetCommandLineArgs().Length > 1
                        ? Environment.GetCommandLineArgs()[1]
                        : DeveloperConnectionString;

                    // Connect using connection string
                    SboGui.Connect(ConnectionString);
                }
                else {
                    // Connect using developer connection string
                    SboGui.Connect(DeveloperConnectionString);
                }

                int? appId = null;
                try {
                    if (Environment.GetCommandLineArgs().Length > 2) {
                        var appIdArg = Environment.GetCommandLineArgs()[2];
                        // The prefix match ignores case, so appid:12 gives 12. A malformed number
                        // is swallowed and the default GetApplication is used.
                        if (appIdArg.ToUpperInvariant().StartsWith("APPID:")) {
                            appIdArg = appIdArg.Remove(0, "APPID:".Length);
                            appId = Convert.ToInt32(appIdArg);
                        }
                    }
                }
                catch {
                }
                // Get SBO Application in order to be able to communicate with SBO
                SboApplication = appId.HasValue ? SboGui.GetApplication(appId.Value) : SboGui.GetApplication();

                // A null application becomes an exception here, which the catch below wraps like
                // any other failure.
                if (SboApplication == null)
                    throw new NoApplicationException();
            }
            catch (Exception ex) {
                var message = string.Format("Error connecting to UI ({0}) [Connection string: {1}]", ex.Message,
                    ConnectionString);
                throw new UiConnectionException(message, ex);
            }
        }

        /// <summary/>
        public static Application SboApplication { get; set; }


        /// <summary>
        /// Returns the Appid of your running program (os process)
        /// </summary>
        /// <param name="processId"/>
        /// <returns>AppId</returns>
        [SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", MessageId = "2"),
         SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable", MessageId = "3")]
        public static int GetAppIdFromProcessId(int processId) {
            return SboGui.GetAppIdFromProcessId(processId);
        }
    }
}
