/*
 * Runs the pre-install check's Main in-process and checks which message it shows and whether it
 * ends a running process that carries a helper's name. RunMain calls Main through reflection while
 * a Windows Forms timer on the same thread answers every box. Each test picks its answer before
 * the call. StartBlocker supplies the process, and each test must either kill it or see it exit.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests.PreInstallCheck
{
    public class ProgramTests
    {
        // Runs Main on this thread; a timer on the same thread answers each message box that opens
        // and records its text.
        private static string RunMain(DialogResult answer, params string[] args)
        {
            // Each tick overwrites this, so when several boxes open only the last one's text is
            // returned. It stays null if no box opened or the field is not found.
            string shown = null;
            using (var timer = new Timer { Interval = 300 })
            {
                timer.Tick += (s, e) =>
                {
                    // The forms are copied to an array first, because setting DialogResult closes
                    // the modal box and changes Application.OpenForms while it is being walked.
                    foreach (var box in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        shown = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box);
                        box.DialogResult = answer;
                    }
                };
                timer.Start();
                // A modal box pumps this thread's messages, which is what lets the timer tick
                // while Invoke is still blocked inside Main.
                typeof(global::PreInstallCheck.Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
            }
            return shown;
        }

        // A process named like one of the product's helpers (a copy of sleep).
        private static Process StartBlocker()
        {
            var exe = Path.Combine(Path.GetTempPath(), "B1ServiceHoster");
            // The copy is made once and then reused. Its file name is what gives the process the
            // helper's name, and the argument 60 keeps sleep alive for a minute.
            if (!File.Exists(exe)) File.Copy("/bin/sleep", exe);
            return Process.Start(exe, "60");
        }

        [Fact]
        public void NoArgumentsOnlyShowsTheMessage()
        {
            using (var blocker = StartBlocker())
            {
                Assert.Equal("Please run setup.exe instead", RunMain(DialogResult.OK));
                Assert.False(blocker.HasExited);
                blocker.Kill();
            }
        }

        [Fact]
        public void WithArgumentAskedProcessIsClosedOnYesAndKeptOnNo()
        {
            using (var blocker = StartBlocker())
            {
                Assert.Equal("The process: B1ServiceHoster is currently in use and prevents the upgrade. Close the process?", RunMain(DialogResult.No, "upgrade"));
                Assert.False(blocker.HasExited);
                RunMain(DialogResult.Yes, "upgrade");
                // WaitForExit returns false if the process is still running after 5 seconds, which
                // fails the test.
                Assert.True(blocker.WaitForExit(5000));
            }
        }
    }
}
