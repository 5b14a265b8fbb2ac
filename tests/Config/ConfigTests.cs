/*
 * ConfigData drives the configuration form once per process: it marks the BOY_PRINT licence
 * component valid, ticks four items and saves, so the modules create their tables. ConfigTests
 * receives that class fixture next to the shared AddonFixture. Each test scripts the add-on
 * through Run and checks the printed output, the Setup row of [@BOY_B1UP_CONFIG] (read through
 * Flag), or the in-memory state of a module. Because the tests share one client, every form a test
 * opens is closed again at its end.
 */
using Config.Controller;
using Xunit;

namespace Tests.Config
{
    /// <summary>
    /// Once: the configuration form switches every module of the usability package on (all but
    /// Account Balance) and B1 Print, so that each creates its tables.
    /// </summary>
    public class ConfigData
    {
        /// <summary>
        /// Static, so later constructions in the same process skip the form run.
        /// </summary>
        private static bool _done;

        public ConfigData(AddonFixture addon)
        {
            if (_done) return;
            // B1 Print too (its licence component set by the test's own call): the overview reads its tables.
            AddonFixture.SetComponentStatus("BOY_PRINT", SBOLicense.SboLicenseStatus.Valid);
            addon.Run("menu BOY_B1UP_CONFIG");
            addon.Run("click BOY_B1UP_CONFIG BOY_94");
            addon.Run("click BOY_B1UP_CONFIG BOY_7");
            addon.Run("click BOY_B1UP_CONFIG BOY_14_2");
            addon.Run("click BOY_B1UP_CONFIG BOY_32");
            addon.Run("click BOY_B1UP_CONFIG 1");
            addon.Run("close BOY_B1UP_CONFIG");
            // _done is set only after every step; if a step throws, the next construction runs the
            // whole form again.
            _done = true;
        }
    }

    [Collection("Addon")]
    public class ConfigTests : IClassFixture<ConfigData>
    {
        private readonly AddonFixture _addon;

        public ConfigTests(AddonFixture addon, ConfigData data)
        {
            _addon = addon;
        }

        /// <summary>
        /// Reads one column of the Setup row; the column name goes into the SQL text as given.
        /// </summary>
        private static string Flag(string field) => AddonFixture.Value($"SELECT {field} FROM [@BOY_B1UP_CONFIG] WHERE Code = 'Setup'");

        [Fact]
        public void ConfigurationFormSwitchesModulesOnAndOffAndSaves()
        {
            // U_BOY_TABCTRL is 'Y' because of the save made in ConfigData.
            Assert.Equal("Y", Flag("U_BOY_TABCTRL"));

            _addon.Run("menu BOY_B1UP_CONFIG");
            // BOY_7 toggles: each click followed by a save flips U_BOY_ACCT, first to 'Y' and then
            // back to 'N', and the BOY_ACCT sub-module's Activated follows it.
            _addon.Run("click BOY_B1UP_CONFIG BOY_7");
            _addon.Run("click BOY_B1UP_CONFIG 1");
            Assert.Equal("Y", Flag("U_BOY_ACCT"));
            Assert.True(global::Config.Module.SubModules.GetByUid("BOY_ACCT").Activated);

            _addon.Run("click BOY_B1UP_CONFIG BOY_7");
            _addon.Run("click BOY_B1UP_CONFIG 1");
            _addon.Run("close BOY_B1UP_CONFIG");
            Assert.Equal("N", Flag("U_BOY_ACCT"));
            Assert.False(global::Config.Module.SubModules.GetByUid("BOY_ACCT").Activated);
        }

        [Fact]
        public void ComponentsWithoutLicenseOfferADemoThatTheLicenseServerMustGrant()
        {
            _addon.Run("menu BOY_B1UP_CONFIG");
            _addon.Run("click BOY_B1UP_CONFIG BOY_14_2");
            // Without a licence, BOY_45 is shown disabled.
            Assert.Contains("BOY_45 checkbox (disabled) \"Use B1 document manager\"", _addon.Run("show BOY_B1UP_CONFIG"));
            // The demo request through BOY_46 is expected to fail with the activation error.
            Assert.Contains("Error activating demo for component", _addon.Run("click BOY_B1UP_CONFIG BOY_46"));
            _addon.Run("close BOY_B1UP_CONFIG");
        }

        [Fact]
        public void DecliningTheWizardMarksItAsRun()
        {
            Assert.Contains("BOY_B1UP_SWIZARD opened", _addon.Run("menu BOY_B1UP_CONFIG_WIZARD"));
            // The wizard's question is answered with 1; closing through BOY_102 then sets
            // U_BOY_WHBR to 'Y'.
            _addon.Run("answer 1");
            Assert.Contains("BOY_B1UP_SWIZARD closed", _addon.Run("click BOY_B1UP_SWIZARD BOY_102"));
            Assert.Equal("Y", Flag("U_BOY_WHBR"));
        }

        [Fact]
        public void PluginAdministrationAsksForTheSqlDatabaseItNeeds()
        {
            _addon.Run("menu BOY_B1UP_CONFIG");
            _addon.Run("click BOY_B1UP_CONFIG BOY_14_3");
            // The answer is given before the click on BOY_109, whose output asks for SQL database
            // access and opens BOY_SBO_DBIFI.
            _addon.Run("answer 1");
            var output = _addon.Run("click BOY_B1UP_CONFIG BOY_109");
            Assert.Contains("needs access to the SQL database", output);
            Assert.Contains("BOY_SBO_DBIFI opened", output);
            _addon.Run("close BOY_SBO_DBIFI");
            _addon.Run("close BOY_B1UP_CONFIG");
        }

        [Fact]
        public void ConfigurationOverviewListsTheEntriesOfTheFormType()
        {
            // A tab-control row for form type 150 gives the overview one entry, shown as "| Tab
            // control | 150".
            AddonFixture.Sql("INSERT INTO [@BOY_61_TABCTRL] (Code, Name, U_BOY_FORMTYPE) VALUES ('1', '1', '150')");
            _addon.Run("open 150");
            // The overview is opened from form 150's right-click menu and lists the entries for
            // that form type.
            _addon.Run("rightclick 150");
            Assert.Contains("BOY_B1UP_CONFIGOVER opened", _addon.Run("menu BOY_B1UP_RCCOV"));
            Assert.Contains("| Tab control | 150", _addon.Run("show BOY_B1UP_CONFIGOVER"));
            _addon.Run("close BOY_B1UP_CONFIGOVER");
            _addon.Run("close 150");
        }

        [Fact]
        public void CheckForUpdateComparesTheLicensedVersion()
        {
            // Setting HighestVersionNotInBeta to the running assembly version by reflection makes
            // BOY_92 report that the latest version is running.
            typeof(SBOLicense.License).GetProperty("HighestVersionNotInBeta").SetValue(SBO.QuariFen.Addon.License, SBO.QuariFen.Addon.AddonData.AssemblyVersion);
            _addon.Run("menu BOY_B1UP_CONFIG");
            Assert.Contains("Check for update running latest", _addon.Run("click BOY_B1UP_CONFIG BOY_92"));
            _addon.Run("close BOY_B1UP_CONFIG");
        }

        [Fact]
        public void HelpAndTroubleshootingResetsTheDataCheck()
        {
            // The data-check file exists before the test; clicking BOY_B3 must remove it.
            Assert.True(DataCheckFileController.ExistDataCheckFile(SBO.QuariFen.Addon.AddonData));
            Assert.Contains("BOY_B1UP_HANDT opened", _addon.Run("menu BOY_B1UP_HELP_AND_TROUB"));
            _addon.Run("click BOY_B1UP_HANDT BOY_B3");
            Assert.False(DataCheckFileController.ExistDataCheckFile(SBO.QuariFen.Addon.AddonData));
            _addon.Run("close BOY_B1UP_HANDT");
        }

        [Fact]
        public void MassImportOpensFromItsMenu()
        {
            Assert.Contains("BOY_B1UP_MIMPORT opened", _addon.Run("menu BOY_B1UP_MIMPORT"));
            _addon.Run("close BOY_B1UP_MIMPORT");
        }

        [Fact]
        public void EventLogShowsTheAddonsEntries()
        {
            _addon.Run("menu BOY_B1UP_CONFIG");
            _addon.Run("click BOY_B1UP_CONFIG BOY_97");
            Assert.Contains("Add-on started", _addon.Run("show BOY_B1UP_EVENTLOG"));
            _addon.Run("close BOY_B1UP_EVENTLOG");
            _addon.Run("close BOY_B1UP_CONFIG");
        }

        [Fact]
        public void PermissionTreeHoldsEveryModuleUnderTheAddon()
        {
            // OUPT gives the module's permission the add-on's permission as parent; UPT1 links
            // BOY_B1UP_MC to the BOY_B1UP_CONFIG form type.
            Assert.Equal("BOY_B1UP", AddonFixture.Value("SELECT Father FROM OUPT WHERE PermId = 'BOY_B1UP_AB'"));
            Assert.Equal("BOY_B1UP_CONFIG", AddonFixture.Value("SELECT FormType FROM UPT1 WHERE PermId = 'BOY_B1UP_MC'"));
        }
    }
}
