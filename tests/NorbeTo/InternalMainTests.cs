/*
 * Tests the plug-in packaging window InternalMain by reaching its private controls through
 * reflection with Get. Drive answers the message boxes and file dialogs that its buttons open.
 * Project writes a settings file with fixed values. Solution compiles a small library with CodeDom
 * and writes a project file whose Rebuild target only copies that library to OutDir, so Generate
 * can run a build without a real solution. The generate test unzips the resulting package and
 * reads Reg.xml. The failing cases compare the texts of the message boxes that Drive closed. Each
 * test uses its own random temp directory.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using Elderix.Zip.Control;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.CSharp;
using NorbeTo.Controller;
using NorbeTo.View;
using Xunit;

namespace Tests.NorbeTo
{
    public class InternalMainTests
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        /// <summary>
        /// Reads a private instance field, for example Get&lt;TextBox&gt;(main, "TbPluginName"); a
        /// wrong name makes GetField return null, and the call then throws.
        /// </summary>
        private static T Get<T>(object o, string field) => (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        // Runs action on this thread. Every other window that opens meanwhile is answered: a message
        // box is closed and its text kept, a file dialog gets file and is confirmed.
        private static List<string> Drive(Form main, string file, Action action)
        {
            var shown = new List<string>();
            // A Windows Forms timer ticks through the message loop, so it keeps firing while a
            // modal dialog opened by action runs its own loop.
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    // Snapshot with ToArray, because closing forms changes OpenForms while it is
                    // being enumerated.
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f != main && f.Visible).ToArray())
                    {
                        // Windows with a private msgbox_text field are treated as message boxes
                        // and everything else as a file dialog.
                        var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (text != null)
                        {
                            shown.Add((string)text.GetValue(form));
                            // Setting DialogResult on a modal form closes it and returns control
                            // to the code that showed it.
                            form.DialogResult = DialogResult.OK;
                            continue;
                        }
                        // The exact-type check skips combo box subclasses, so only the plain
                        // editable box of the dialog receives the file name.
                        form.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                        form.Controls.OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
                    }
                };
                timer.Start();
                action();
            }
            return shown;
        }

        private string Project(string solution = "/src/My.sln", string output = "/out")
        {
            var file = Path.Combine(_dir, "my.bppf");
            File.WriteAllText(file, "<Plugin><PluginFolder>" + solution + "</PluginFolder><OutputFolder>" + output + "</OutputFolder>" +
                "<PluginMajor>1</PluginMajor><PluginMinor>2</PluginMinor><PluginBuild>3</PluginBuild><PluginRevision>4</PluginRevision>" +
                "<B1UPMajor>5</B1UPMajor><B1UPMinor>6</B1UPMinor><B1UPBuild>7</B1UPBuild><B1UPRevision>8</B1UPRevision>" +
                "<PluginIdentifier>MY_PLUGIN</PluginIdentifier><PluginName>My plugin</PluginName><PluginDescription>Does things</PluginDescription>" +
                "<PluginMoreInformation>http://my</PluginMoreInformation><PartnerName>Partner</PartnerName><PartnerEmail>p@my</PartnerEmail>" +
                "<PluginRequireLicense>true</PluginRequireLicense><Is64BitPlugin>false</Is64BitPlugin></Plugin>");
            return file;
        }

        // A built library holding the given source, and a project whose Rebuild copies it to OutDir.
        // Each test's library has its own name: a loaded assembly stays loaded.
        private string Solution(string name, string source)
        {
            var dll = Path.Combine(_dir, name);
            // Only OutputAssembly is set, so CodeDom builds a library with default references and
            // writes it to dll.
            var result = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters { OutputAssembly = dll }, source);
            Assert.False(result.Errors.HasErrors);
            var proj = Path.Combine(_dir, "My.proj");
            // The empty Restore target lets a restore step succeed; Rebuild only copies the
            // prepared library into OutDir.
            File.WriteAllText(proj, "<Project><Target Name=\"Restore\" /><Target Name=\"Rebuild\"><Copy SourceFiles=\"" + dll + "\" DestinationFolder=\"$(OutDir)\" /></Target></Project>");
            return proj;
        }

        /// <summary>
        /// Declares its own base class with the expected full name, so the built library has a
        /// plug-in class without referencing any real plug-in assembly.
        /// </summary>
        private const string PartnerPlugin = "namespace Elderix.Plugin { public abstract class PluginAdapter {} } namespace My { public class MyPlugin : Elderix.Plugin.PluginAdapter {} }";

        [Fact]
        public void StartOpensTheProjectGivenOnTheCommandLine()
        {
            var file = Project();
            string name = null;
            using (var timer = new Timer { Interval = 300 })
            {
                timer.Tick += (s, e) =>
                {
                    // Polls until the window exists, reads the name field and closes the window,
                    // which ends the entry point's message loop.
                    var main = Application.OpenForms.OfType<InternalMain>().FirstOrDefault();
                    if (main == null) return;
                    name = Get<TextBox>(main, "TbPluginName").Text;
                    main.Close();
                };
                timer.Start();
                // The string array is wrapped in an object array so that it reaches Main as its
                // single args parameter.
                typeof(InternalMain).Assembly.EntryPoint.Invoke(null, new object[] { new[] { file } });
            }
            Assert.Equal("My plugin", name);
        }

        [Fact]
        public void OpenFillsTheFieldsFromTheProjectFile()
        {
            // A null path opens the window with no project loaded.
            using (var main = new InternalMain(null))
            {
                main.Show();
                Drive(main, Project(), () => Get<ToolStripButton>(main, "StbLoad").PerformClick());
                Assert.Equal("/src/My.sln", Get<TextBox>(main, "TbChoosePluginFolder").Text);
                Assert.Equal("/out", Get<TextBox>(main, "TbOutput").Text);
                Assert.Equal("p@my", Get<TextBox>(main, "TbPartnerEmail").Text);
                // PluginBuild 3 and B1UPRevision 8 from the file appear as the text of these
                // numeric controls.
                Assert.Equal("3", Get<NumericUpDown>(main, "PVersionBuild").Text);
                Assert.Equal("8", Get<NumericUpDown>(main, "B1upVersionRevision").Text);
                Assert.True(Get<CheckBox>(main, "CbLicense").Checked);
                Assert.False(Get<CheckBox>(main, "Cb64BitPlugin").Checked);
            }
        }

        [Fact]
        public void SaveWritesTheFieldsBackWithoutLibraries()
        {
            var file = Project();
            var saved = Path.Combine(_dir, "saved.bppf");
            using (var main = new InternalMain(file))
            {
                main.Show();
                Drive(main, saved, () => Get<ToolStripButton>(main, "StbSave").PerformClick());
            }
            // Compares element names and values as dictionaries, so the saved file must have
            // exactly the same elements and no extra ones.
            var expected = XElement.Load(file).Elements().ToDictionary(e => e.Name, e => e.Value);
            var actual = XElement.Load(saved).Elements().ToDictionary(e => e.Name, e => e.Value);
            Assert.Equal(expected, actual);
        }

        [Fact]
        public void GenerateBuildsAndPacksThePlugin()
        {
            var output = Path.Combine(_dir, "out");
            // The project path returned by Solution is used as the solution folder of the settings
            // file.
            using (var main = new InternalMain(Project(Solution("MyPlugin.dll", PartnerPlugin), output)))
            {
                main.Show();
                Drive(main, null, () => Get<Button>(main, "BtnGenerate").PerformClick());
            }
            var unpacked = Path.Combine(_dir, "unpacked");
            // The package name joins the identifier and plugin version: "MY_PLUGIN - 1.2.3.4.bpf".
            ZipController.UnzipToFolder(File.ReadAllBytes(Path.Combine(output, "MY_PLUGIN - 1.2.3.4.bpf")), unpacked);
            Assert.True(File.Exists(Path.Combine(unpacked, "MyPlugin.dll")));
            var reg = XElement.Load(Path.Combine(unpacked, "Reg.xml"));
            // Each library name is followed by a semicolon, even the last one.
            Assert.Equal("MyPlugin.dll;", reg.Element("PluginDlls").Value);
            Assert.Equal("1.2.3.4", reg.Element("PluginVersion").Value);
            Assert.Equal("5.6.7.8", reg.Element("ParentMinVersion").Value);
            Assert.Equal("false", reg.Element("IsElderixPlugin").Value);
            Assert.Equal("true", reg.Element("PluginRequireLicense").Value);
        }

        [Fact]
        public void GenerateAsksForEveryMissingFieldAndBuildsNothing()
        {
            using (var main = new InternalMain(null))
            {
                main.Show();
                var shown = Drive(main, null, () => Get<Button>(main, "BtnGenerate").PerformClick());
                // Seven messages in this order, one for each empty field, and nothing is built.
                Assert.Equal(new[] { "Please specify a output folder", "Please specify a plugin identifier", "Please specify a plugin Name", "Please specify a plugin description",
                    "Please specify a more information", "Please specify a partner email", "Please specify a partner name" }, shown);
            }
        }

        [Fact]
        public void GenerateStopsWhenTheBuildGivesNoPluginLibrary()
        {
            var output = Path.Combine(_dir, "out");
            // This library has no plug-in class, so the build succeeds but finds nothing to pack.
            using (var main = new InternalMain(Project(Solution("Helper.dll", "namespace My { public class Helper {} }"), output)))
            {
                main.Show();
                var shown = Drive(main, null, () => Get<Button>(main, "BtnGenerate").PerformClick());
                Assert.StartsWith("No valid dll's found.", shown.Single());
            }
            Assert.False(Directory.Exists(output));
            // The build log is written beside the test binaries and is named after the identifier
            // and version; exit code 0 shows that the build itself succeeded.
            Assert.Contains("Exit code: 0", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MY_PLUGIN - 1.2.3.4.log")));
        }

        [Fact]
        public void LibraryScanTellsModulesFromPartnerPlugins()
        {
            var folder = Directory.CreateDirectory(Path.Combine(_dir, "scan")).FullName;
            var sources = new Dictionary<string, string>
            {
                { "Module.dll", "namespace SBO.QuariFen { public interface IModule {} } namespace My { public class M : SBO.QuariFen.IModule {} }" },
                { "Partner.dll", "namespace Elderix.Plugin { public interface IPlugin {} } namespace My { public abstract class A : Elderix.Plugin.IPlugin {} public class P : A {} }" },
                { "Abstract.dll", "namespace Elderix.Plugin { public interface IPlugin {} } namespace My { public abstract class A : Elderix.Plugin.IPlugin {} }" },
            };
            foreach (var source in sources)
                Assert.False(new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters { OutputAssembly = Path.Combine(folder, source.Key) }, source.Value).Errors.HasErrors);

            var files = DllController.FindDllFilesThatImplementsInterface(folder, out bool isElderixPlugin);
            // Abstract.dll is left out because its only implementing class is abstract, while
            // Partner.dll qualifies through its concrete subclass P.
            Assert.Equal(new[] { "Module.dll", "Partner.dll" }, files.OrderBy(f => f));
            Assert.True(isElderixPlugin);
        }
    }
}
