/*
 * Builds two plug-in packages with the NorbeTo packer, imports and activates them in the add-on's
 * plug-in window, and then starts the add-on again so the tests can use the plug-ins' menus in
 * that next start. PluginData is the class fixture and does all of this once, in order: pack,
 * enter credentials, open the configuration window, import each package, activate both, save,
 * close. It keeps the registration listing in Registered and the running start in Next. All tests
 * share that one Next, so each test sets the LanroVo component status it needs, because xUnit does
 * not fix the order of tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using SAPbouiCOM;
using SBOLicense;
using Xunit;
using WinForms = System.Windows.Forms;

namespace Tests.Config
{
    /// <summary>
    /// Once: two plug-in packages made by NorbeTo (014) from their projects, 022 and 028 (with 027, its
    /// library), imported through Manage plugins on the SQL Server stand-in and activated, then the next start.
    /// Afterwards the stored login is replaced by one the server refuses, as the part's other tests expect none.
    /// </summary>
    public sealed class PluginData : IDisposable
    {
        /// <summary>
        /// Output of showing the plug-in window after both imports. The first test looks in it for
        /// one table row.
        /// </summary>
        public readonly string Registered;
        /// <summary>
        /// The add-on started again from the Config and Shared module types. It is created only
        /// after the windows are closed, so it runs with the activation already saved. Dispose
        /// stops it.
        /// </summary>
        public readonly NextStart Next;

        public PluginData(AddonFixture addon)
        {
            // Both packages are built before the client is touched, so a packing failure ends
            // setup before any window opens.
            var packages = new[] { Pack("022_MyFirstPlugin/MyFirstPlugin.csproj", "BOY_TESTPLUGIN"), Pack("028_LanroVo/LanroVo.csproj", "LanroVo") };
            SqlServer.EnterCredentials();
            addon.Run("menu BOY_B1UP_CONFIG");
            addon.Run("click BOY_B1UP_CONFIG BOY_14_3");
            addon.Run("click BOY_B1UP_CONFIG BOY_109");
            // Each click on BOY_04 opens a dialog, and AnswerDialog answers it with one package
            // path, so each package is imported once.
            foreach (var package in packages)
            {
                AddonFixture.AnswerDialog("click BOY_B1UP_PLUGIN BOY_04", package);
            }

            Registered = addon.Run("show BOY_B1UP_PLUGIN");
            // Grid rows 0 and 1 of BOY_02 each get the BOY_01b click, one per imported plug-in.
            // The click on item 1 then saves them.
            addon.Run("click BOY_B1UP_PLUGIN BOY_02 0 BOY_01b");
            addon.Run("click BOY_B1UP_PLUGIN BOY_02 1 BOY_01b");
            addon.Run("click BOY_B1UP_PLUGIN 1");
            addon.Run("close BOY_B1UP_PLUGIN");
            addon.Run("close BOY_B1UP_CONFIG");
            Next = NextStart.Create(typeof(global::Config.Module), typeof(global::Shared.Module));
        }

        public void Dispose()
        {
            // The next start is stopped before the stored login is overwritten. The refused value
            // goes into BOY_4 of the database-information window and is saved with item 1.
            Next.Stop();
            SBO.QuariFen.View.DatabaseInformationInternalForm.OpenForm();
            Client.Execute("set BOY_SBO_DBIFI BOY_4 refused");
            Client.Execute("click BOY_SBO_DBIFI 1");
        }

        /// <summary>
        /// NorbeTo's window on a packer project for the plug-in project (a 64-bit plug-in, as this process is),
        /// Generate pressed and its closing message answered; the package it wrote.
        /// </summary>
        private static string Pack(string project, string identifier)
        {
            // Walks up from the test binaries to the folder holding Addon.sln, and both project
            // paths and the NorbeTo binary are resolved from there. If no ancestor folder has the
            // file, root becomes null and the loop throws.
            var root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(root.FullName, "Addon.sln"))) root = root.Parent;
            var folder = Directory.CreateDirectory(Path.Combine(AddonFixture.Folder, identifier)).FullName;
            var file = Path.Combine(folder, identifier + ".bppf");
            File.WriteAllText(file, "<Plugin><PluginFolder>" + Path.Combine(root.FullName, project) + "</PluginFolder><OutputFolder>" + folder + "</OutputFolder>" +
                "<PluginMajor>1</PluginMajor><PluginMinor>0</PluginMinor><PluginBuild>0</PluginBuild><PluginRevision>0</PluginRevision>" +
                "<B1UPMajor>1</B1UPMajor><B1UPMinor>0</B1UPMinor><B1UPBuild>0</B1UPBuild><B1UPRevision>0</B1UPRevision>" +
                "<PluginIdentifier>" + identifier + "</PluginIdentifier><PluginName>" + identifier + "</PluginName><PluginDescription>Test</PluginDescription>" +
                "<PluginMoreInformation>http://127.0.0.1/</PluginMoreInformation><PartnerName>Partner</PartnerName><PartnerEmail>partner@example.com</PartnerEmail>" +
                "<PluginRequireLicense>false</PluginRequireLicense><Is64BitPlugin>true</Is64BitPlugin></Plugin>");
            // Loads the built NorbeTo executable into this process so that its main window can be
            // created directly. The Debug net48 build must already exist.
            var norbeTo = Assembly.LoadFrom(Path.Combine(root.FullName, "014_NorbeTo/bin/Debug/net48/NorbeTo.exe"));
            using (var main = (WinForms.Form)Activator.CreateInstance(norbeTo.GetType("NorbeTo.View.InternalMain"), file))
            using (var timer = new WinForms.Timer { Interval = 200 })
            {
                // the message box at the end (here no file browser shows the output folder, which NorbeTo reports)
                timer.Tick += (s, e) =>
                {
                    // Every other visible form is given OK, which closes a modal dialog. The
                    // WinForms timer ticks on the UI thread, and the modal dialog's own message
                    // loop keeps pumping it.
                    foreach (var box in WinForms.Application.OpenForms.Cast<WinForms.Form>().Where(f => f != main && f.Visible).ToArray())
                        box.DialogResult = WinForms.DialogResult.OK;
                };
                timer.Start();
                // BtnGenerate is private, so it is read by reflection. PerformClick raises Click
                // synchronously, so the package has been written before the using blocks dispose
                // the window and the timer.
                main.Show();
                ((WinForms.Button)main.GetType().GetField("BtnGenerate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main)).PerformClick();
            }

            // The path is built rather than read back. It depends on the packer naming its output
            // '<identifier> - 1.0.0.0.bpf', using the version written to the project above.
            return Path.Combine(folder, identifier + " - 1.0.0.0.bpf");
        }
    }

    /// <summary>
    /// Shares the Addon collection, so these tests never run at the same time as other classes that
    /// drive the same client.
    /// </summary>
    [Collection("Addon")]
    public class PluginTests : IClassFixture<PluginData>
    {
        private readonly PluginData _data;

        public PluginTests(PluginData data)
        {
            _data = data;
        }

        [Fact]
        public void MyFirstPluginImportedThroughManagePluginsSaysHelloFromItsMenuAtTheNextStart()
        {
            Assert.Contains("| BOY_TESTPLUGIN | 1 | Partner | 1.0.0.0 |", _data.Registered);
            Assert.Contains("[message] Hello My first Plugin", _data.Next.Run("menu BOY_MI1"));
        }

        [Fact]
        public void MaterialPlanningOpensItsGenerationFromItsMenuAtTheNextStart()
        {
            // Set to valid before the menu call so that LanroVo's licence check lets the event
            // through.
            _data.Next.SetComponentStatus("LanroVo", SboLicenseStatus.Valid);
            Assert.Contains("opened: CALRALOR_MPlan_Gen \"B1 Material Planning Generation\"", _data.Next.Run("menu CALRALOR_MATLPLAN_GENERATE"));
            // Closed so that a later test does not find the window already open.
            _data.Next.Run("close CALRALOR_MPlan_Gen");
        }

        [Fact]
        public void TheSalesOrderScheduleBoardOpensFromTheMaterialPlanningMenuAtTheNextStart()
        {
            _data.Next.SetComponentStatus("LanroVo", SboLicenseStatus.Valid);
            Assert.Contains("opened: CALRALOR_SoSchedBoard \"B1 Sales Order Schedule Board\"", _data.Next.Run("menu CALRALOR_SOSCHBOARD"));
            _data.Next.Run("close CALRALOR_SoSchedBoard");
        }

        [Fact]
        public void APluginThatChecksItsLicenceGetsNoEventsWithoutItsComponent()
        {
            // With the component not valid, the menu output must not report any window opened.
            _data.Next.SetComponentStatus("LanroVo", SboLicenseStatus.NotValid);
            Assert.DoesNotContain("opened", _data.Next.Run("menu CALRALOR_MATLPLAN_GENERATE"));
        }
    }
}
