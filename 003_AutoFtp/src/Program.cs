/*
 * Runs one stored configuration unattended when an ID is passed as the first argument, or opens
 * the configuration window otherwise. The default XML event log, under the startup folder's Logs
 * directory, is created first so both paths can record their start, result and finish there.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AutoFtp.Control;
using AutoFtp.Control.Logging;
using AutoFtp.Model;

namespace AutoFtp
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // Create the default logging
            Log.DefaultLog = new Log("EventLog : Auto program", Application.StartupPath + System.IO.Path.DirectorySeparatorChar + @"Logs" + System.IO.Path.DirectorySeparatorChar + @"Eventlog.xml", "Eventlog");
            Log.WriteDefaultLogEntry("Starting");

            if (args.Length > 0)
            {
                // Parsed outside the try, so a non-numeric argument throws here, bypassing the
                // catch below and the closing entry.
                var id = Convert.ToInt32(args[0]);

                Log.WriteDefaultLogEntry(string.Format("Got a configuration ID: {0}", id));

                try
                {
                    var configurations = ConfigurationController.GetConfigurations();
                    // Matches on Id only; with duplicate IDs the first listed wins, and no match
                    // gives null.
                    var configuration = configurations.FirstOrDefault(x => x.Id == id);

                    if (configuration != null)
                    {
                        // Runs before LogController's first write, taking its switch from the
                        // chosen configuration's LogEnabled flag.
                        LogController.Initialize(configuration.LogEnabled);

                        switch (configuration.Type)
                        {
                            case ConfigurationType.Ftp:
                                LogController.WriteDefaultLogEntry(string.Format("Found an FTP configuration to run: {0}", configuration.Name));
                                // A configuration typed Ftp that is not an FtpConfiguration throws
                                // here, and the catch below logs it.
                                FtpController.Execute((FtpConfiguration)configuration);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    else
                    {
                        Log.WriteDefaultLogEntry(string.Format("No configuration for ID: {0} found. Please check the Config.xml.", id));
                    }
                }
                catch (Exception exception)
                {
                    // The full exception text goes into the default log, then execution falls
                    // through to the closing entry.
                    Log.WriteDefaultLogEntry(string.Format("Error executing config with id: {0}. Exception: {1}", id, exception));
                }
            }
            else
            {
                LogController.Initialize(true);

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new ConfigurationForm());
            }

            Log.WriteDefaultLogEntry("Done");
        }
    }
}
