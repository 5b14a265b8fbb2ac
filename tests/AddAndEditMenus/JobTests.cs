/*
 * Runs each job of the menu module end to end through the client. It covers building menus and
 * renames at start and running a menu's universal function. It also covers saving new and renamed
 * menus from BOY_60_AEM, picking a menu uid, opening a new universal function from the lookup, and
 * exporting then importing the configuration. Rows added with MenusData.AddMenu or SQL are checked
 * only after MenusData.Restart.
 */
using System.IO;
using SAPbouiCOM;
using Xunit;

namespace Tests.AddAndEditMenus
{
    /// <summary>Each job of the module through its menus, events and forms.</summary>
    [Collection("Addon")]
    public class JobTests
    {
        private readonly AddonFixture _addon;

        /// <summary>
        /// No class fixture is declared, so xUnit can supply AddonFixture only as a fixture of the
        /// Addon collection, one instance for all of its classes.
        /// </summary>
        public JobTests(AddonFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void StartCreatesTablesFieldsAndTheMenuEntry()
        {
            // 9 and 4 are the user field counts of the two tables, and BOY_60_US starts at 0.
            Assert.Equal("9", AddonFixture.Value("SELECT COUNT(*) FROM CUFD WHERE TableID = '@BOY_60_ANM'"));
            Assert.Equal("4", AddonFixture.Value("SELECT COUNT(*) FROM CUFD WHERE TableID = '@BOY_60_EEM'"));
            Assert.Equal("0", AddonFixture.Value("SELECT Dflt FROM CUFD WHERE TableID = '@BOY_60_ANM' AND AliasID = 'BOY_60_US'"));
            Assert.True(Client.Application.Menus.Exists("BOY_60_AAEM"));
        }

        [Fact]
        public void TheUsersMenusAreBuiltAtStart()
        {
            MenusData.AddMenu("AEM_H", "Own reports", "43520");
            MenusData.AddMenu("AEM_C", "Open items", "AEM_H");
            // The extra arguments tie AEM_A and AEM_X to users; the asserts below expect neither
            // menu to be built for the client's user.
            MenusData.AddMenu("AEM_A", "For Anna", "43520", "anna");
            MenusData.AddMenu("AEM_X", "Not for the manager", "43520", "manager", 1);
            // A row in @BOY_60_EEM renames an existing menu: 3584 keeps its uid and shows the
            // title in U_BOY_60_NT, while U_BOY_60_OT holds the old title.
            AddonFixture.Sql("INSERT INTO [@BOY_60_EEM] (Code, Name, U_BOY_60_MU2, U_BOY_60_OT, U_BOY_60_NT) VALUES ('100', '100', '3584', 'Service', 'After sales')");
            MenusData.Restart();
            var menus = Client.Application.Menus;

            Assert.Equal(BoMenuType.mt_POPUP, menus.Item("AEM_H").Type);
            Assert.True(menus.Item("AEM_H").SubMenus.Exists("AEM_C"));
            Assert.False(menus.Exists("AEM_A"));
            Assert.False(menus.Exists("AEM_X"));
            Assert.Equal("After sales", menus.Item("3584").String);
        }

        [Fact]
        public void AnAddedMenuRunsItsUniversalFunction()
        {
            // The code returned by MessageFunction is the universal function that the menu runs.
            MenusData.AddMenu("AEM_F", "Greet", "43520", function: AddonFixture.MessageFunction("Hello from a menu"));
            MenusData.Restart();
            _addon.Run("open 134");

            Assert.Contains("[status Success] Hello from a menu", _addon.Run("menu AEM_F"));
            _addon.Run("close 134");
        }

        [Fact]
        public void TheConfigurationFormSavesNewAndRenamedMenus()
        {
            _addon.Run("menu BOY_60_AAEM");
            // AddLine's returned row is the one that the following set commands fill.
            var row = _addon.AddLine("BOY_60_03", "BOY_60_01");
            _addon.Run($"set BOY_60_AEM BOY_60_01 {row} Col_2 \"My entry\"");
            _addon.Run($"set BOY_60_AEM BOY_60_01 {row} Col_3 43520");
            _addon.Run("click BOY_60_AEM BOY_60_0");
            row = _addon.AddLine("BOY_60_08", "BOY_60_06");
            _addon.Run($"set BOY_60_AEM BOY_60_06 {row} Col_1 3072");
            _addon.Run($"set BOY_60_AEM BOY_60_06 {row} Col_4 Stock");
            // Pressing 1 saves both matrices at once: the new menu goes to @BOY_60_ANM and the
            // rename to @BOY_60_EEM.
            _addon.Run("click BOY_60_AEM 1");
            _addon.Run("close BOY_60_AEM");
            // The new menu's uid is generated, not typed, so it is read back by its title.
            var uid = AddonFixture.Value("SELECT U_BOY_60_MU FROM [@BOY_60_ANM] WHERE U_BOY_60_T = 'My entry'");

            Assert.StartsWith("BRABETEC_UF", uid);
            Assert.True(Client.Application.Menus.Item("43520").SubMenus.Exists(uid));
            // The old title Inventory was never typed, so it is taken from the menu itself when
            // the rename is saved.
            Assert.Equal("Inventory|Stock", AddonFixture.Rows("SELECT U_BOY_60_OT, U_BOY_60_NT FROM [@BOY_60_EEM] WHERE U_BOY_60_MU2 = '3072'")[0]);
            Assert.Equal("Stock", Client.Application.Menus.Item("3072").String);
        }

        [Fact]
        public void TheMenuUidPickerWritesTheChosenMenuBack()
        {
            _addon.Run("menu BOY_60_AAEM");
            var row = _addon.AddLine("BOY_60_03", "BOY_60_01");
            Assert.Contains("BOY_60_CMI opened", _addon.Run($"doubleclick BOY_60_AEM BOY_60_01 {row} Col_3"));
            // Row 15 of the picker lists menu 3072, the row selected next.
            Assert.Contains("15 | 3072 |", _addon.Run("show BOY_60_CMI"));
            // the user marks Inventory's row (the client refuses a click on the disabled grid)
            ((Grid)Client.Application.Forms.Item("BOY_60_CMI").Items.Item("BOY_2").Specific).Rows.SelectedRows.Add(15);
            Assert.Contains("BOY_60_CMI closed", _addon.Run("click BOY_60_CMI BOY_7"));
            var form = _addon.Run("show BOY_60_AEM");
            _addon.Run("close BOY_60_AEM");

            Assert.Contains(" | 3072 | 0 |", form);
        }

        [Fact]
        public void TheUniversalFunctionLookupOffersNew()
        {
            var uf = AddonFixture.MessageFunction("Chosen");
            _addon.Run("menu BOY_60_AAEM");
            var row = _addon.AddLine("BOY_60_03", "BOY_60_01");
            _addon.Run($"set BOY_60_AEM BOY_60_01 {row} Col_7 {uf}");
            _addon.Run("open 9999");
            Assert.Contains("BOY_60_1 button \"New with shortcut\"", _addon.Run("show 9999"));
            // The button closes the lookup 9999 and opens BOY_41_Config, in the order the output
            // below asserts.
            var output = _addon.Run("click 9999 BOY_60_1");
            _addon.Run("close BOY_41_Config");
            _addon.Run("close BOY_60_AEM");

            Assert.Contains("closed\n[form] BOY_41_Config opened", output);
        }

        [Fact]
        public void TheConfigurationIsExportedAndImported()
        {
            MenusData.AddMenu("AEM_E", "Exported", "43520");
            // The file dialog is answered with menus.xml, which the test then reads from
            // AddonFixture.Folder.
            var file = Path.Combine(AddonFixture.Folder, "menus.xml");
            _addon.Run("menu BOY_60_AAEM");
            Assert.Contains("Export Complete", AddonFixture.AnswerDialog("click BOY_60_AEM BOY_60_11", "menus.xml"));
            Assert.Contains("<MenuUid>AEM_E</MenuUid>", File.ReadAllText(file));
            // Renaming AEM_E to AEM_I in the file shows below whether the import replaces the rows
            // or adds to them.
            File.WriteAllText(file, File.ReadAllText(file).Replace("AEM_E", "AEM_I"));

            Assert.Contains("Import Complete", AddonFixture.AnswerDialog("click BOY_60_AEM BOY_60_10", "menus.xml"));
            _addon.Run("click BOY_60_AEM 1");
            _addon.Run("close BOY_60_AEM");

            // the import replaces the configuration
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_60_ANM] WHERE U_BOY_60_MU = 'AEM_E'"));
            Assert.Equal("Exported", AddonFixture.Value("SELECT U_BOY_60_T FROM [@BOY_60_ANM] WHERE U_BOY_60_MU = 'AEM_I'"));
            Assert.True(Client.Application.Menus.Exists("AEM_I"));
        }
    }
}
