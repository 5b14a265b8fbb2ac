/*
 * Clears running services and processes before an install. With no command-line arguments it only
 * tells the user to start setup instead and exits. Otherwise it asks the two named Windows
 * services to stop, then finds each listed process name and asks the user whether to kill every
 * running instance.
 */
using System.Diagnostics;
using System.ServiceProcess;

namespace PreInstallCheck
{
    public class Program
    {
        internal static string ServiceComponentName = "B1UP Service Component";
        internal static string ServiceHosterName = "B1UP Web Service Host";

        static void Main(string[] args)
        {
            // Any argument at all lets the check go ahead, and its value is never read.
            if ( args.Length == 0 )  { System.Windows.Forms.MessageBox.Show("Please run setup.exe instead");return; }

            StopRunningProcesses();

        }

        public static void StopRunningProcesses()
        {
            // Errors such as a missing or already stopped service are swallowed, so the kill step
            // below still runs.
            try{ ServiceController svc = new ServiceController(ServiceComponentName); svc.Stop(); }
            catch { }

            try{ ServiceController svc = new ServiceController(ServiceHosterName); svc.Stop(); }
            catch { }

            KillRunningProcesses();
        }

        private static void KillRunningProcesses()
        {
            CheckAndKillRunningProcessesThatPreventInstallation("B1MailChimpComponent");
            CheckAndKillRunningProcessesThatPreventInstallation("B1PrintComponent");
            CheckAndKillRunningProcessesThatPreventInstallation("B1PrintComponent");
            CheckAndKillRunningProcessesThatPreventInstallation("ServiceConfiguration");
            CheckAndKillRunningProcessesThatPreventInstallation("B1UP Service Component");
            CheckAndKillRunningProcessesThatPreventInstallation("B1ServiceHoster");
        }

        private static void CheckAndKillRunningProcessesThatPreventInstallation(string processName)
        {
            Process[] processes = Process.GetProcessesByName(processName);

            foreach (Process p in processes)
            {
                try
                {
                    // There is one Yes/No prompt per running instance, so two instances of a name
                    // mean two prompts. Answering No leaves that instance running.
                    if (System.Windows.Forms.MessageBox.Show(string.Format("The process: {0} is currently in use and prevents the upgrade. Close the process?", processName), "Close process?", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                    {
                        p.Kill();
                    }
                }
                catch { }
            }
        }
    }
}
