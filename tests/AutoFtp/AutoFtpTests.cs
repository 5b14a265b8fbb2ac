/*
 * Drives the AutoFtp program against a local FTP server from the FtpServer fixture, both as the
 * scheduler runs it headless and through its ConfigurationForm window. Each test gets its own temp
 * folder, and the jobs built by Job point their work, archive and error folders into it. Dispose
 * removes that folder along with Config.xml and the Logs folder in the startup path, which all
 * tests share. RunHeadless writes the jobs to Config.xml, calls the program's private Main with a
 * job id and returns the event log. Click invokes private button handlers by reflection while a
 * timer collects and answers the message boxes they raise, and Field reaches the window's private
 * controls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AutoFtp;
using AutoFtp.Control;
using AutoFtp.Model;
using Xunit;

namespace Tests.AutoFtp
{
    // The tests share the server, and Config.xml and the event log in the program's startup
    // folder (the test host's); they answer message boxes, so nothing else runs beside them.
    [CollectionDefinition("AutoFtp", DisableParallelization = true)]
    public class AutoFtpCollection { }

    [Collection("AutoFtp")]
    public class AutoFtpTests : IClassFixture<FtpServer>, IDisposable
    {
        private readonly FtpServer _ftp;
        /// <summary>
        /// A new GUID for every instance, and xUnit builds the class again for each test, so files
        /// left by one test never reach another.
        /// </summary>
        private readonly string _local = Path.Combine(Path.GetTempPath(), "autoftp-local-" + Guid.NewGuid().ToString("N"));

        public AutoFtpTests(FtpServer ftp)
        {
            _ftp = ftp;
            Directory.CreateDirectory(_local);
        }

        public void Dispose()
        {
            Directory.Delete(_local, true);
            // Config.xml and the log live beside the test host, not under _local, so they are
            // cleared here for the next test.
            File.Delete(Path.Combine(Application.StartupPath, "Config.xml"));
            if (Directory.Exists(Path.Combine(Application.StartupPath, "Logs")))
                Directory.Delete(Path.Combine(Application.StartupPath, "Logs"), true);
        }

        private FtpConfiguration Job(int id, OperationType operation, string remoteFolder, int port = 0) =>
            new FtpConfiguration(id, ConfigurationType.Ftp, "127.0.0.1", port == 0 ? _ftp.Port : port, "anonymous", "guest", remoteFolder,
                                 Path.Combine(_local, "work"), Path.Combine(_local, "archive"), Path.Combine(_local, "error"), "*.txt", true, operation, "Job " + id);

        /// <summary>
        /// Creates the subfolder first and returns the full path, so tests can check later whether
        /// the file stayed, moved or went.
        /// </summary>
        private string LocalFile(string folder, string name, string text = "data")
        {
            Directory.CreateDirectory(Path.Combine(_local, folder));
            File.WriteAllText(Path.Combine(_local, folder, name), text);
            return Path.Combine(_local, folder, name);
        }

        // As the scheduler starts it: AutoFtp.exe <id>, with Config.xml holding the jobs.
        private static string RunHeadless(string id, params FtpConfiguration[] jobs)
        {
            // Main takes its jobs from this file, so saving must come before the call.
            ConfigurationController.SaveConfigurations(jobs.ToList());
            string log = Path.Combine(Application.StartupPath, "Logs", "Eventlog.xml");
            // The old log is deleted so the text returned holds only this run's entries; if the
            // run writes no log, ReadAllText throws.
            File.Delete(log);
            // Program and Main are not public, so they are looked up by name in the assembly of
            // ConfigurationForm, with the id as the only command-line argument.
            typeof(ConfigurationForm).Assembly.GetType("AutoFtp.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new[] { id } });
            return File.ReadAllText(log);
        }

        // Calls a handler of the window; a timer on this thread records and answers every message box.
        private static List<string> Click(Form form, string handler, DialogResult answer = DialogResult.OK)
        {
            var shown = new List<string>();
            // A WinForms timer ticks through this thread's message loop, so it still fires while a
            // modal box is open; every 200 ms it reads msgbox_text from each open MessageBoxForm
            // and closes it by setting DialogResult to the answer.
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                    {
                        shown.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        box.DialogResult = answer;
                    }
                };
                timer.Start();
                // The handler gets the form as sender and empty EventArgs; the list returned holds
                // the box texts in the order they were answered and is empty if none appeared.
                form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
            }
            return shown;
        }

        /// <summary>
        /// Reads a private field by name and casts it to T, so a wrong name or type throws.
        /// </summary>
        private static T Field<T>(Form form, string name) => (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        [Fact]
        public void HeadlessDownloadWithDeleteFetchesTheFilteredFilesAndRemovesThem()
        {
            // Only a.txt passes the *.txt filter, so it alone is downloaded to work and removed
            // from the server, while b.csv stays there.
            string remote = _ftp.Folder("/pub/dl");
            File.WriteAllText(Path.Combine(remote, "a.txt"), "A");
            File.WriteAllText(Path.Combine(remote, "b.csv"), "B");

            // The remote folder has no trailing "/": file paths still get their separator.
            RunHeadless("3", Job(3, OperationType.DownloadWithDelete, "/pub/dl"));

            Assert.Equal("A", File.ReadAllText(Path.Combine(_local, "work", "a.txt")));
            Assert.False(File.Exists(Path.Combine(_local, "work", "b.csv")));
            Assert.Equal(new[] { "b.csv" }, Directory.GetFiles(remote).Select(Path.GetFileName));
        }

        [Theory]
        [InlineData(OperationType.Upload, "work")]
        [InlineData(OperationType.UploadWithDelete, null)]
        [InlineData(OperationType.UploadAndArchive, "archive")]
        public void HeadlessUploadSendsTheFileIntoANewRemoteFolderThenLeavesDeletesOrArchivesIt(OperationType operation, string localFolderAfter)
        {
            LocalFile("work", "u.txt", "U");
            // The numeric operation value gives each case its own remote folder, which does not
            // exist yet.
            string remote = "/pub/up" + (int)operation + "/in";

            RunHeadless("4", Job(4, operation, remote));

            Assert.Equal("U", File.ReadAllText(Path.Combine(_ftp.OnDisk(remote), "u.txt")));
            // The file must exist only in the folder localFolderAfter names: Upload leaves it in
            // work, UploadAndArchive moves it to archive, and UploadWithDelete, with null, leaves
            // it in neither.
            foreach (var folder in new[] { "work", "archive" })
                Assert.Equal(folder == localFolderAfter, File.Exists(Path.Combine(_local, folder, "u.txt")));
        }

        [Fact]
        public void HeadlessRunLogsWhatItCannotDoAndLeavesTheFiles()
        {
            var noErrorFolder = Job(5, OperationType.Upload, "/pub/x");
            // With the error folder empty, job 5 stops before uploading; asking for id 9 finds no
            // job at all.
            noErrorFolder.UploadErrorFolder = string.Empty;
            string file = LocalFile("work", "keep.txt");

            Assert.Contains("No configuration for ID: 9 found", RunHeadless("9", noErrorFolder));
            Assert.Contains("Upload error folder not specified", RunHeadless("5", noErrorFolder));
            // A refused connection makes the file's result a failure; the file stays where it was.
            Assert.Contains("keep.txt: Fail - Error during upload", RunHeadless("6", Job(6, OperationType.UploadWithDelete, "/pub/x", port: 1)));
            Assert.True(File.Exists(file));

            // Config.xml is written by hand with a password not in the saved form, so loading
            // throws an Exception whose message names the password.
            File.WriteAllText(Path.Combine(Application.StartupPath, "Config.xml"),
                "<Configurations><Configuration Id=\"7\" Type=\"1\"><Password>not encrypted</Password></Configuration></Configurations>");
            Assert.Contains("Could not load password", Assert.Throws<Exception>(() => ConfigurationController.GetConfigurations()).Message);
        }

        [Fact]
        public void EditorAddsAJobAndSavesItWithTheEncryptedPassword()
        {
            // One job is saved first, so the new one takes the next id, 2.
            ConfigurationController.SaveConfigurations(new List<FtpConfiguration> { Job(1, OperationType.Download, "/pub") });
            using (var form = new ConfigurationForm())
            {
                form.Show();
                Click(form, "buttonNewConfiguration_Click");
                Field<TextBox>(form, "textBoxName").Text = "Nightly";
                Field<TextBox>(form, "textBoxPassword").Text = "s3cret";
                // Index 4 of the operation list comes back below as UploadAndArchive, together
                // with the archive folder typed here.
                Field<ComboBox>(form, "comboBoxOperation").SelectedIndex = 4;
                Field<TextBox>(form, "textBoxArchiveFolder").Text = "/tmp/archive";
                // OK must raise no message box at all.
                Assert.Empty(Click(form, "buttonOk_Click"));
            }

            // The password is not in the file as plain text, yet reading it back gives s3cret
            // again.
            Assert.DoesNotContain("s3cret", File.ReadAllText(Path.Combine(Application.StartupPath, "Config.xml")));
            var saved = ConfigurationController.GetConfigurations().Cast<FtpConfiguration>().ToList();
            Assert.Equal(new[] { "Job 1", "Nightly" }, saved.Select(x => x.Name));
            Assert.Equal(2, saved[1].Id);
            Assert.Equal("s3cret", saved[1].Password);
            Assert.Equal(OperationType.UploadAndArchive, saved[1].Operation);
            Assert.Equal("/tmp/archive", saved[1].UploadArchiveFolder);
        }

        [Fact]
        public void TestConnectionReportsOkOrWhyNot()
        {
            _ftp.Folder("/pub/tc");
            using (var form = new ConfigurationForm())
            {
                Field<TextBox>(form, "textBoxHost").Text = "127.0.0.1";
                Field<NumericUpDown>(form, "numericUpDownPort").Value = _ftp.Port;
                Field<TextBox>(form, "textBoxUsername").Text = "anonymous";
                Field<TextBox>(form, "textBoxRemoteFolder").Text = "/pub/tc";
                // Each click raises one box: OK for a folder on the server, the reason for one
                // that is not there.
                Assert.Equal(new[] { "Connection OK" }, Click(form, "buttonTestConnection_Click"));

                Field<TextBox>(form, "textBoxRemoteFolder").Text = "/pub/missing";
                Assert.Equal(new[] { "Could not connect: Remote folder not found: /pub/missing" }, Click(form, "buttonTestConnection_Click"));
            }
        }

        [Fact]
        public void RunConfigurationNowRunsTheSelectedJobAfterTheWarning()
        {
            File.WriteAllText(Path.Combine(_ftp.Folder("/pub/now"), "n.txt"), "N");
            // The remote folder ends in a slash here, unlike the headless download.
            ConfigurationController.SaveConfigurations(new List<FtpConfiguration> { Job(1, OperationType.Download, "/pub/now/") });
            using (var form = new ConfigurationForm())
            {
                form.Show();
                Field<ListBox>(form, "listBoxSelectConfiguration").SelectedIndex = 0;

                // Cancel on the warning runs nothing, so no file is downloaded; OK runs the job
                // and reports Done as a second box.
                Assert.Equal(new[] { "This will upload/download files. Continue?" }, Click(form, "buttonRunConfiguration_Click", DialogResult.Cancel));
                Assert.False(File.Exists(Path.Combine(_local, "work", "n.txt")));

                Assert.Equal(new[] { "This will upload/download files. Continue?", "Done" }, Click(form, "buttonRunConfiguration_Click"));
                Assert.Equal("N", File.ReadAllText(Path.Combine(_local, "work", "n.txt")));
            }
        }
    }
}
