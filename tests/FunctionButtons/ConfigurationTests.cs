/*
 * Exercises the button configuration through the scripted client. NewConfiguration opens a fresh
 * configuration for a form type with one line, and the tests then save it, get it refused, or
 * reopen it. Saving writes a header row plus one line row per button, and opening the configured
 * window then shows the button under the item id stored on its line. The right-click tests close
 * the windows involved first, because the entry's caption and the form's mode depend on whether a
 * configuration for that window already exists.
 */
using Xunit;
using static Tests.AddonFixture;
using static Tests.FunctionButtons.FunctionButtonsData;

namespace Tests.FunctionButtons
{
    /// <summary>Button configuration (menu BOY_BUTTONS_CONFIG, form BOY_BUTTON_CONFIG) and adding or editing buttons by right click.</summary>
    [Collection("Addon")]
    public class ConfigurationTests : IClassFixture<FunctionButtonsData>
    {
        private static void NewConfiguration(string formType, string caption, string function)
        {
            // Closing any open configuration first makes the commands below act on one newly
            // opened form.
            CloseAll("BOY_BUTTON_CONFIG");
            Run("menu BOY_BUTTONS_CONFIG");
            Run("menu 1282");
            Run("set BOY_BUTTON_CONFIG BOY_55 " + formType);
            // BOY_B1 adds the line that the next two commands fill: the caption in BOY_M1a and the
            // function in BOY_M1f.
            Run("click BOY_BUTTON_CONFIG BOY_B1");
            Run("set BOY_BUTTON_CONFIG BOY_M1 1 BOY_M1a " + caption);
            Run("select BOY_BUTTON_CONFIG BOY_M1 1 BOY_M1f " + function);
        }

        [Fact]
        public void SavedConfigurationPutsItsButtonsOnTheWindow()
        {
            NewConfiguration("149", "Order", "002");
            Assert.Contains("Operation completed successfully", Run("click BOY_BUTTON_CONFIG 1"));
            CloseAll("BOY_BUTTON_CONFIG");

            // The header takes its description from the form type (149 gives Sales Quotation), and
            // the first button gets the item id BOY_99_1.
            Assert.Equal("Sales Quotation|Y|BOY_99_1|Order|002", string.Join("|", AddonFixture.Rows(
                "SELECT T0.U_BOY_DCR, T0.U_BOY_ISAC, T1.U_KUID, T1.U_BOY_K, T1.U_BOY_KF FROM [@BOY_BUTTONS_EX] T0 JOIN [@BOY_BUTTONSL] T1 ON T1.Code = T0.Code WHERE T0.U_BOY_FTEX = '149'")));
            Run("open 149");
            Assert.Contains("BOY_99_1 button \"Order\"", Run("show 149"));
            CloseAll("149");
        }

        [Fact]
        public void UniversalFunctionLineWithoutItsCodeIsRefused()
        {
            NewConfiguration("180", "Run", "036");
            // Function 036 needs a universal function code; without one the save is refused and no
            // header row is written.
            Assert.Contains("no universal function code was provided", Run("click BOY_BUTTON_CONFIG 1"));
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_BUTTONS_EX] WHERE U_BOY_FTEX = '180'"));
            CloseAll("BOY_BUTTON_CONFIG");
        }

        [Fact]
        public void RightClickShowsTheEntryThatAddsButtons()
        {
            CloseAll("60110");
            Run("open 60110");
            var menu = Run("rightclick 60110");
            CloseAll("60110");

            Assert.Contains("BOY_BUTTONS_ADD \"Add function buttons to this window\"", menu);
        }

        [Fact]
        public void RightClickOnAWindowOpensItsConfiguration()
        {
            // Deleting the saved configuration and refreshing the controller makes the right-click
            // entry offer Add rather than Edit.
            AddonFixture.Sql("DELETE FROM [@BOY_BUTTONS_EX] WHERE U_BOY_FTEX = '142'");
            global::FunctionButtons.Control.ConfigurationController.Refresh();
            CloseAll("142");
            CloseAll("BOY_BUTTON_CONFIG");
            Run("open 142");

            // Choosing the entry opens the configuration in add mode, already filled with the
            // window's form type and its description.
            var added = RightClickAndChoose("", "BOY_BUTTONS_ADD");
            Assert.StartsWith("Add function buttons to this window", added);
            var form = Run("show BOY_BUTTON_CONFIG");
            Assert.Contains("mode=add", form);
            Assert.Contains("BOY_55 edit = \"142\"", form);
            Assert.Contains("BOY_19 edit = \"Purchase Order\"", form);

            Run("click BOY_BUTTON_CONFIG BOY_B1");
            Run("set BOY_BUTTON_CONFIG BOY_M1 1 BOY_M1a Payment");
            Run("select BOY_BUTTON_CONFIG BOY_M1 1 BOY_M1f 007");
            Run("click BOY_BUTTON_CONFIG 1");
            CloseAll("BOY_BUTTON_CONFIG");
            // The new header's code is read back so that the reopened form can be checked against
            // it.
            var code = AddonFixture.Value("SELECT Code FROM [@BOY_BUTTONS_EX] WHERE U_BOY_FTEX = '142'");

            // The entry opens the configuration (in find mode), types the window's code and presses "1", which loads it.
            Assert.StartsWith("Edit function buttons on this window", RightClickAndChoose("", "BOY_BUTTONS_ADD"));
            form = Run("show BOY_BUTTON_CONFIG");
            Assert.Contains("mode=ok", form);
            Assert.Contains("BOY_18 edit = \"" + code + "\"", form);
            Assert.Contains("| Payment | 007 |", form);
            CloseAll("BOY_BUTTON_CONFIG");
            CloseAll("142");
        }
    }
}
