/*
 * Drives the validation module through its menus, right-click entries and forms with the add-on
 * fixture. Rules are rows of [@BOY_40_CONFIG], each pointing through U_BOY_NUP at a universal
 * function in [@BOY_41_FUNCTIONS]. Validation.Rule and AddonFixture.MessageFunction write those
 * rows directly, while the tests check what the forms show, run, save, export and remove.
 * AddonFixture.Rows joins each row's columns with |.
 */
using System.IO;
using System.Linq;
using SAPbouiCOM;
using Xunit;

namespace Tests.ValidationSystem
{
    /// <summary>Each job of the module through its menus, right-click entries and forms.</summary>
    [Collection("Addon")]
    public class JobTests
    {
        private readonly AddonFixture _addon;

        public JobTests(AddonFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void TheEditorSavesARule()
        {
            // Stores a message function and returns its code, which becomes the rule's function.
            var uf = AddonFixture.MessageFunction("Hello from the editor");
            _addon.Run("menu BOY_40_CONFIG");
            _addon.Run("set BOY_40_CONFIG BOY_15 Greeting");
            _addon.Run("set BOY_40_CONFIG BOY_49 10");
            _addon.Run("set BOY_40_CONFIG BOY_16 134");
            _addon.Run("select BOY_40_CONFIG BOY_29 1");
            _addon.Run("click BOY_40_CONFIG BOY_59");
            _addon.Run("set BOY_40_CONFIG BOY_56 " + uf);
            Assert.Contains("Operation completed successfully", _addon.Run("click BOY_40_CONFIG 1"));
            _addon.Run("close BOY_40_CONFIG");

            // The saved rule holds form 134, event 1, type 2 and the function's code, in that
            // column order.
            Assert.Equal("134|1|2|" + uf, AddonFixture.Rows("SELECT U_BOY_FORM, U_BOY_EVT, U_BOY_TYPE, U_BOY_NUP FROM [@BOY_40_CONFIG] WHERE U_BOY_NAME = 'Greeting'")[0]);
        }

        [Fact]
        public void ARuleIsCreatedFromAnyWindow()
        {
            _addon.Run("open 134");
            // Right-clicking item 7 on window 134 opens the editor filled with that window and
            // item; its combobox shows 10.
            Assert.StartsWith("References item validation events.", AddonFixture.RightClickAndChoose("7", "BOY_40_WTIIV"));
            var editor = _addon.Run("show BOY_40_CONFIG");
            _addon.Run("close BOY_40_CONFIG");
            _addon.Run("close 134");

            Assert.Contains("BOY_16 edit = \"134\"", editor);
            Assert.Contains("BOY_17 edit = \"7\"", editor);
            Assert.Contains("BOY_29 combobox = \"10\"", editor);
        }

        [Fact]
        public void TheWindowsRulesAreListedForEditing()
        {
            var uf = AddonFixture.MessageFunction("Item check");
            // Two rules on window 150, for items 7 and 5.
            Validation.Rule("Item name rule", "150", BoEventTypes.et_VALIDATE, "7", uf);
            Validation.Rule("Item code rule", "150", BoEventTypes.et_VALIDATE, "5", uf);
            _addon.Run("open 150");
            // An empty item ID right-clicks the window itself rather than an item.
            AddonFixture.RightClickAndChoose("", "BOY_40_EDIT_VAL");
            var list = _addon.Run("show BOY_40_VAL_OVR");
            _addon.Run("close BOY_40_VAL_OVR");
            _addon.Run("close 150");

            Assert.Contains("(150 - Item Master Data)", list);
            Assert.Contains("| Item name rule | 7 |", list);
            Assert.Contains("| Item code rule | 5 |", list);
        }

        [Fact]
        public void ARuleRunsItsUniversalFunction()
        {
            Validation.Rule("Validate last name", "60100", BoEventTypes.et_VALIDATE, "37", AddonFixture.MessageFunction("Last name was validated"));
            _addon.Run("open 60100");
            // Setting item 37 raises its validate event, which runs the rule's function; the
            // function's output comes back from this step.
            var output = _addon.Run("set 60100 37 Berg");
            _addon.Run("close 60100");

            Assert.Contains("[status Success] Last name was validated", output);
        }

        [Fact]
        public void ACustomTabIsAddedEditedAndRemoved()
        {
            var changes = false;
            // Adds a user field on OCRD so the new-tab form can offer it as row 0, which the Y in
            // column BOY_40_03a then picks.
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("OCRD", "VS_COLOUR", "Colour", 10, ref changes);
            _addon.Run("open 134");
            AddonFixture.RightClickAndChoose("", "BOY_40_ADD_NEW_TAB");
            _addon.Run("set BOY_40_ADDTAB BOY_40_08 Extras");
            _addon.Run("set BOY_40_ADDTAB BOY_40_04 0 BOY_40_03a Y");
            _addon.Run("click BOY_40_ADDTAB BOY_40_13");
            _addon.Run("close 134");
            // The tab's item ID comes from the rule stored for the click event, U_BOY_EVT 6.
            var tab = AddonFixture.Value("SELECT U_BOY_ITM FROM [@BOY_40_CONFIG] WHERE U_BOY_NAME = 'Add Tab (Click) - Extras' AND U_BOY_EVT = 6");
            // Each stored Add Tab rule names a function, and at least two are read back below.
            var functions = AddonFixture.Rows("SELECT U_BOY_NUP FROM [@BOY_40_CONFIG] WHERE U_BOY_NAME LIKE 'Add Tab % - Extras'");

            _addon.Run("open 134");
            var window = _addon.Run("show 134");
            AddonFixture.RightClickAndChoose(tab, "BOY_40_EDIT_TAB");
            var edited = _addon.Run("forms");
            _addon.Run("close BOY_41_Config");
            _addon.Run("answer 1");
            Assert.Contains("Tab Removed", AddonFixture.RightClickAndChoose(tab, "BOY_40_REMOVE_TAB"));
            _addon.Run("close 134");

            Assert.Contains(tab + " folder \"Extras\"", window);
            Assert.Contains("edit = \"\"  // Colour", window);
            Assert.Contains("BOY_41_Config", edited);
            // Removing the tab deletes every Add Tab rule for Extras and the functions those rules
            // named.
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_40_CONFIG] WHERE U_BOY_NAME LIKE 'Add Tab % - Extras'"));
            Assert.Equal("0", AddonFixture.Value($"SELECT COUNT(*) FROM [@BOY_41_FUNCTIONS] WHERE Code IN ('{functions[0]}', '{functions[1]}')"));
        }

        [Fact]
        public void RulesAreExportedAndImported()
        {
            var folder = Path.Combine(AddonFixture.Folder, "rules");
            Directory.CreateDirectory(folder);
            var entry = Validation.Rule("Export me", "139", BoEventTypes.et_FORM_LOAD, "", AddonFixture.MessageFunction("Exported"));
            _addon.Run("menu BOY_40_CONFIG");
            // Export on a rule not yet saved exports several.
            Assert.Contains("BOY_40_IE opened", AddonFixture.AnswerDialog("click BOY_40_CONFIG BOY_66", folder));
            _addon.Run("answer 1");
            Assert.Contains("Export Complete", _addon.Run("click BOY_40_IE BOY_12"));
            // The file name joins the rule's entry, its name and its form.
            Assert.True(File.Exists(Path.Combine(folder, "B1Validation - " + entry + " - Export me (139).xml")));

            _addon.Run("answer 2");
            AddonFixture.AnswerDialog("click BOY_40_CONFIG BOY_65", folder);
            Assert.Contains("| Y | Export me | 139 |", _addon.Run("show BOY_40_IE"));
            _addon.Run("answer 1");
            Assert.Contains("Import Complete", _addon.Run("click BOY_40_IE BOY_11"));
            _addon.Run("close BOY_40_CONFIG");

            // Importing the file adds a second rule beside the one exported.
            Assert.Equal("2", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_40_CONFIG] WHERE U_BOY_NAME = 'Export me' AND U_BOY_FORM = '139'"));
        }

        [Fact]
        public void DotNetCodeIsOfferedOnTheSqlFieldWithAdvancedDevelopment()
        {
            // The Config module's main settings (017), with advanced development switched on.
            var changes = false;
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_B1UP_CONFIG", "B1UP configuration", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref changes);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_B1UP_CONFIG", "BOY_ADVDEV", "Advanced development", 1, ref changes);
            _addon.Run("menu BOY_40_CONFIG");
            // Before the settings row exists, the right-click offers no such entry.
            Assert.Equal("[no entry BOY_40_DOTNETCODE]", AddonFixture.RightClickAndChoose("BOY_23", "BOY_40_DOTNETCODE"));
            AddonFixture.Sql("INSERT INTO [@BOY_B1UP_CONFIG] (Code, Name, U_BOY_ADVDEV) VALUES ('1', '1', 'Y')");
            Assert.Contains("BOY_B1UP_DOTNET opened", AddonFixture.RightClickAndChoose("BOY_23", "BOY_40_DOTNETCODE"));
            _addon.Run("close BOY_B1UP_DOTNET");
            _addon.Run("close BOY_40_CONFIG");
            // The row is deleted so later tests run without advanced development.
            AddonFixture.Sql("DELETE FROM [@BOY_B1UP_CONFIG]");
        }
    }
}
