/*
 * Checks that the add-on's Main gates its configuration menu behind the licence check, and that
 * the built program creates its metadata only on its first start. The first test takes
 * StatusAfterCheck from the shared MainFixture and feeds it to AddonFixture.SetLicenseStatus. It
 * always restores Ok afterwards, so later tests in the collection still see a licensed add-on. The
 * second test runs Addon.exe under mono twice on one folder through RunProgram, which waits for
 * the licence check line on standard output before typing its commands.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using SBOLicense;
using Xunit;

namespace Tests.Start
{
    [Collection("AddonMain")]
    public class AddonTests
    {
        private readonly MainFixture _addon;

        public AddonTests(MainFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void MainStartsTheAddonBehindItsLicenseCheck()
        {
            // The real check at start did not return Ok, yet the config row exists and the menu
            // opens while the status held by AddonFixture is Ok.
            Assert.NotEqual(SboLicenseStatus.Ok, _addon.StatusAfterCheck);
            Assert.Equal("Setup", AddonFixture.Value("SELECT Code FROM [@BOY_B1UP_CONFIG]"));
            Assert.Contains("BOY_B1UP_CONFIG opened", _addon.Run("menu BOY_B1UP_CONFIG"));
            _addon.Run("close BOY_B1UP_CONFIG");

            // Replaying the failed status makes the same menu answer with the licence message; the
            // finally block puts Ok back even if the assertion fails, because the status is shared
            // by every test in the collection.
            AddonFixture.SetLicenseStatus(_addon.StatusAfterCheck);
            try
            {
                Assert.Contains("You do not have a valid license", _addon.Run("menu BOY_B1UP_CONFIG"));
            }
            finally
            {
                AddonFixture.SetLicenseStatus(SboLicenseStatus.Ok);
            }
        }

        [Fact]
        public void TheProgramCreatesItsMetadataOnTheFirstStartOnly()
        {
            // Both runs use this folder, so the second start sees the database and config the
            // first one wrote.
            var folder = Path.Combine(AddonFixture.Folder, "program");
            Directory.CreateDirectory(folder);
            var first = RunProgram(folder);
            Assert.Contains("Creating table", first);
            Assert.Contains("Failed to pass license check", first);
            Assert.Contains("169 \"Main Menu\"", first);

            var second = RunProgram(folder);
            Assert.DoesNotContain("Creating", second);
            Assert.Contains("Ready to use", second);
        }

        /// <summary>
        /// README's start command on the company database in the folder: once the licence check has
        /// answered, the client lists its forms and quits.
        /// </summary>
        private static string RunProgram(string folder)
        {
            // Walks up from the test binaries to the folder holding Addon.sln, then runs the Debug
            // net48 build of the add-on from there.
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Addon.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }

            var start = new ProcessStartInfo("mono", Path.Combine(root, "012_SBO/bin/Debug/net48/Addon.exe"))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                WorkingDirectory = folder
            };
            // COMPANY_DB and XDG_CONFIG_HOME point into the folder, so each folder gets its own
            // database and config.
            start.EnvironmentVariables["COMPANY_DB"] = Path.Combine(folder, "company.db");
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(folder, "config");

            var output = new StringBuilder();
            var checkAnswered = new ManualResetEventSlim();
            using (var process = Process.Start(start))
            {
                // Output arrives on another thread, so the builder is locked here and at the final
                // read; a null Data marks the end of the stream and is appended as an empty line.
                process.OutputDataReceived += (s, e) =>
                {
                    lock (output) output.AppendLine(e.Data);
                    if (e.Data != null && e.Data.Contains("license check")) checkAnswered.Set();
                };
                process.BeginOutputReadLine();
                // Waits up to three minutes for any line mentioning the licence check; on timeout
                // Wait returns false and the run goes on regardless, pausing a second before the
                // commands are typed.
                checkAnswered.Wait(TimeSpan.FromMinutes(3));
                Thread.Sleep(1000);
                process.StandardInput.WriteLine("forms");
                process.StandardInput.WriteLine("quit");
                // The quit command must end the process within a minute; the using block disposes
                // it either way.
                Assert.True(process.WaitForExit(60000), "The program did not end");
            }

            // Read under the lock because the handler may still be appending.
            lock (output) return output.ToString();
        }
    }
}
