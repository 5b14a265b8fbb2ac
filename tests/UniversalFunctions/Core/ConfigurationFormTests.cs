using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using SBO.UI;
using Tests.UniversalFunctions.Script;
using Xunit;
using WinForms = System.Windows.Forms;

namespace Tests.UniversalFunctions
{
    /// <summary>
    /// The configuration, batch and schedule forms. A schedule's timing and a File Importer's code are
    /// kept in the add-on's VELREVIK database on the SQL Server beside the company (tests/Common SqlServer).
    /// </summary>
    [Collection("UF script")]
    public class ConfigurationFormTests
    {
        private readonly ScriptFixture _addon;

        public ConfigurationFormTests(ScriptFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void FunctionAddedInTheFormRuns()
        {
            _addon.Run("menu BOY_41_FUNCTIONS");
            _addon.Run("menu 1282");
            _addon.Run("set BOY_41_Config BOY_6 \"Form message\"");
            _addon.Run("select BOY_41_Config BOY_8 00000002");
            _addon.Run("select BOY_41_Config BOY_13 SS");
            _addon.Run("set BOY_41_Config BOY_12 \"Hello from the form\"");
            _addon.Run("click BOY_41_Config 1");
            var code = _addon.Value("SELECT Code FROM [@BOY_41_FUNCTIONS] WHERE Name = 'Form message'");

            Assert.StartsWith("UF-", code);
            _addon.Run("menu 2561");
            Assert.Contains("[status Success] Hello from the form", _addon.Activate(B1Form.ActiveForm, code));
        }

        [Fact]
        public void BatchAddedInTheFormGetsTheNextCode()
        {
            var exporter = _addon.Add(10, c => c.FileExporter.FileEncoding = "utf-8");
            _addon.Run("menu BOY_41_UFBATCH");
            _addon.Run("menu 1282");
            _addon.Run("set BOY_41_BATCHCFFORM BOY_E2 Nightly");
            _addon.Run("set BOY_41_BATCHCFFORM BOY_E6 " + exporter);
            _addon.Run("set BOY_41_BATCHCFFORM BOY_E4 \"SELECT CardCode FROM OCRD\"");
            _addon.Run("click BOY_41_BATCHCFFORM 1");

            Assert.Equal(exporter, _addon.Value("SELECT U_BOY_UNI FROM [@BOY_41_UFBATCHES] WHERE Name = 'Nightly'"));
            Assert.StartsWith("UFB-", _addon.Value("SELECT Code FROM [@BOY_41_UFBATCHES] WHERE Name = 'Nightly'"));
        }

        [Fact]
        public void ScheduleIsSavedOnTheServerAndShownAgain()
        {
            SqlServer.EnterCredentials();
            SqlServer.RegisterCompany();
            var exporter = _addon.Add(10, c => c.FileExporter.FileEncoding = "utf-8");
            _addon.Sql("INSERT INTO [@BOY_41_UFBATCHES] (Code, Name, U_BOY_UNI, U_BOY_ACTIVE, U_BOY_SHOWIF, U_BOY_LOGGING, U_BOY_USETTINGS) VALUES ('UFB-S1', 'Export', '" + exporter + "', 'Y', 'Y', 'N', '0')");
            // no schedule uses the batch yet: its removal is only confirmed (and declined here)
            _addon.Run("answer 2");
            Assert.Contains("Are you sure you want to remove", RemoveBatch("UFB-S1"));
            _addon.Run("menu BOY_41_UFSCHEDULES");
            foreach (var command in new[] { "set BOY_30 Weekly", "set BOY_100 UFB-S1", "set BOY_82 error@example.com", "click BOY_35_4", "set BOY_58 5", "set BOY_59 30", "select BOY_57 4", "click BOY_63", "click 1" })
            {
                _addon.Run(command.Insert(command.IndexOf(' '), " BOY_41_UFSCHEDULE"));
            }
            _addon.Run("close BOY_41_UFSCHEDULE");

            // the run time and recurrence are kept on the server only, and read back when the schedule is found
            _addon.Run("menu BOY_41_UFSCHEDULES");
            _addon.Run("menu 1281");
            _addon.Run("set BOY_41_UFSCHEDULE BOY_30 Weekly");
            _addon.Run("click BOY_41_UFSCHEDULE 1");
            _addon.Run("click BOY_41_UFSCHEDULE BOY_35_4");
            var form = _addon.Run("show BOY_41_UFSCHEDULE");
            _addon.Run("close BOY_41_UFSCHEDULE");
            Assert.Contains("BOY_58 edit = \"5\"", form);
            Assert.Contains("BOY_57 combobox = \"4\"", form);
            Assert.Contains("BOY_63 checkbox \"Tuesday\" [x]", form);

            // the batch it runs is not removed while the schedule uses it
            Assert.Contains("This configuration is used by a schedule", RemoveBatch("UFB-S1"));
        }

        private string RemoveBatch(string code)
        {
            return string.Concat(new[] { "menu BOY_41_UFBATCH", "menu 1281", "set BOY_41_BATCHCFFORM BOY_E1 " + code, "click BOY_41_BATCHCFFORM 1", "menu 1283", "close BOY_41_BATCHCFFORM" }.Select(_addon.Run));
        }

        [Fact]
        public void FileImporterCodeIsWrittenInTheEditorStoredOnTheServerAndShownAgain()
        {
            // 017's main settings with advanced development on, which offers the File Importer type
            var changes = false;
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_B1UP_CONFIG", "B1UP configuration", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref changes);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_ADVDEV", "Advanced development", 1, ref changes);
            _addon.Sql("INSERT INTO [@BOY_B1UP_CONFIG] (Code, Name, U_BOY_ADVDEV) VALUES ('1', '1', 'Y')");
            SqlServer.EnterCredentials();
            // a form opened before advanced development was on does not offer the type
            while (!_addon.Run("close BOY_41_Config").StartsWith("[error]"))
            {
            }
            _addon.Run("menu BOY_41_FUNCTIONS");
            _addon.Run("menu 1282");
            _addon.Run("set BOY_41_Config BOY_6 \"Order import\"");
            _addon.Run("select BOY_41_Config BOY_8 00000011");
            foreach (var folder in new[] { "BOY_212 in", "BOY_213 done", "BOY_214 failed", "BOY_215 log" })
            {
                _addon.Run("set BOY_41_Config " + folder);
            }
            _addon.Run("click BOY_41_Config 1");
            _addon.Run("menu 1281");
            _addon.Run("set BOY_41_Config BOY_6 \"Order import\"");
            _addon.Run("click BOY_41_Config 1");

            // the editor opens on a thread of its own, once for each change of the code, saved each time; the last code
            // is typed with a line wider than the window and more lines than it shows, so the editor scrolls to its caret
            var code = "// reads the orders, lines and notes: " + string.Join(", ", Enumerable.Range(1, 30).Select(i => "column " + i)) +
                string.Concat(Enumerable.Range(1, 60).Select(i => "\nvar line" + i + " = " + i + ";"));
            foreach (var typed in new[] { "// reads the orders", "// reads the orders and lines", code })
            {
                _addon.Run("click BOY_41_Config BOY_225");
                Edit(offered => typed);
                _addon.Run("click BOY_41_Config 1");
            }
            _addon.Run("close BOY_41_Config");

            _addon.Run("menu BOY_41_FUNCTIONS");
            _addon.Run("menu 1281");
            _addon.Run("set BOY_41_Config BOY_6 \"Order import\"");
            _addon.Run("click BOY_41_Config 1");
            var form = _addon.Run("show BOY_41_Config");
            _addon.Run("close BOY_41_Config");
            _addon.Sql("DELETE FROM [@BOY_B1UP_CONFIG]");
            Assert.Contains("BOY_210 extedit = \"" + code + "\"", form.Replace("\r\n", "\n"));
            Assert.Contains("BOY_212 edit = \"in\"", form);
        }

        /// <summary>The code editor's window once it shows: its text cleared, what <paramref name="fill"/> makes of the code it offered typed key by key, Save pressed, the window closed.</summary>
        internal static void Edit(Func<string, string> fill)
        {
            WinForms.Form editor = null;
            for (int i = 0; i < 300 && editor == null; i++, Thread.Sleep(100))
            {
                editor = WinForms.Application.OpenForms.Cast<WinForms.Form>().FirstOrDefault(f => f.Visible && f.Controls.OfType<ScintillaNet.Scintilla>().Any());
            }

            Assert.NotNull(editor);
            var box = editor.Controls.OfType<ScintillaNet.Scintilla>().Single();
            var wndProc = typeof(WinForms.Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            string code = null;
            OnEditorThread(editor, () => { code = fill(box.Text); box.Text = string.Empty; });
            foreach (var key in code.Replace('\n', '\r'))
            {
                // a typed key reaches the editor's window as its character message (WM_CHAR)
                OnEditorThread(editor, () => wndProc.Invoke(box, new object[] { WinForms.Message.Create(box.Handle, 0x102, (IntPtr)key, IntPtr.Zero) }));
            }

            OnEditorThread(editor, () =>
            {
                editor.Controls.OfType<WinForms.Panel>().Single().Controls.OfType<WinForms.Button>().Single(b => b.Text == "Save").PerformClick();
                editor.Close();
            });
        }

        /// <summary>Runs the action on the editor's thread; fails when the editor does not answer within 10 s.</summary>
        private static void OnEditorThread(WinForms.Form editor, Action action)
        {
            var done = editor.BeginInvoke(action);
            Assert.True(done.AsyncWaitHandle.WaitOne(10000), "The editor does not answer");
            editor.EndInvoke(done);
        }
    }
}
