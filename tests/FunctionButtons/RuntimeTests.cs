/*
 * Drives the window of type 134 through the fixture's text commands. Each test stores a button
 * configuration, opens the window on a partner code, presses the generated BOY_99_n items and
 * checks what the client prints or which window appears. Buttons are numbered in the order their
 * definitions are passed, so the first one becomes BOY_99_1. Every test closes each window it
 * opened, so the next test in the shared Addon collection starts with nothing open.
 */
using Xunit;
using static Tests.AddonFixture;
using static Tests.FunctionButtons.FunctionButtonsData;

namespace Tests.FunctionButtons
{
    /// <summary>Buttons on a configured window at run time: added when it loads, enabled per mode, each running its function when pressed.</summary>
    [Collection("Addon")]
    public class RuntimeTests : IClassFixture<FunctionButtonsData>
    {
        [Theory]
        [InlineData("C1", "133")] // a customer gets the A/R invoice
        [InlineData("S1", "141")] // a supplier the A/P invoice
        public void DocumentButtonOpensTheDocumentForThePartner(string card, string documentForm)
        {
            Configure("134", "", "1", "Invoice|004");
            // The target window is closed first, so the later "show" reads the window this press
            // opened and not one left over from before.
            CloseAll(documentForm);
            Run("open 134 " + card);

            // The press must report a new form, and item 4 of that form must hold the partner
            // code; for example, C1 opens window 133 with 4 = "C1".
            Assert.Contains("[form] F_", Run("click 134 BOY_99_1"));
            Assert.Contains("4 edit = \"" + card + "\"", Run("show " + documentForm));
            CloseAll(documentForm);
            CloseAll("134");
        }

        [Fact]
        public void UniversalFunctionAndMenuButtonsRunTheirFunction()
        {
            var function = MessageFunction("Hello from a button");
            // Definition fields are positional, so the empty parts keep 2050 in its own slot of
            // the second button.
            Configure("134", "", "1", "Greet|036|" + function, "Orders|025|||2050");
            Run("open 134 C1");

            Assert.Contains("Hello from a button", Run("click 134 BOY_99_1"));
            Assert.Contains("\"Sales Order\"", Run("click 134 BOY_99_2"));
            // The order window is closed before window 134, so both close and nothing stays open
            // for the next test.
            CloseAll("139");
            CloseAll("134");
        }

        [Fact]
        public void ExternalProgramButtonGetsTheWindowsValues()
        {
            var program = Launcher("external", out var output);
            Configure("134", "", "1", "Start|035");
            // Program and arguments parted by "|"; [$7] is the window's item 7 (name).
            AddonFixture.Sql($"UPDATE [@BOY_BUTTONSL] SET U_BOY_KM = '{program}|[$7] x' WHERE U_BOY_K = 'Start'");
            // The direct table update does not pass through the configuration form, so the stored
            // configuration is refreshed before the window is opened.
            global::FunctionButtons.Control.ConfigurationController.Refresh();
            Run("open 134 C1");

            Run("click 134 BOY_99_1");
            // "[$7] x" is sent with [$7] replaced by item 7 of window 134; for C1, whose name is
            // Alfa, the program therefore writes "Alfa x".
            Assert.Equal("Alfa x\n", Launched(output));
            CloseAll("134");
        }

        [Fact]
        public void ButtonsFollowTheFormModeAndTheUsersOfTheConfiguration()
        {
            Configure("134", "", "1", "Invoice|004", "Order|002||||N");
            Run("open 134 C1");
            var form = Run("show 134");
            // Carriage returns are stripped, so the trailing newline proves nothing follows the
            // caption, and a "(disabled)" marker would sit before it.
            Assert.Contains("BOY_99_1 button \"Invoice\"\n", form.Replace("\r", ""));
            Assert.Contains("BOY_99_2 button (disabled) \"Order\"", form);
            CloseAll("134");

            // A configuration for another user, with the flag 0, must add no button at all for the
            // current user.
            Configure("134", "anna", "0", "Invoice|004");
            Run("open 134 C1");
            Assert.DoesNotContain("BOY_99_1", Run("show 134"));
            CloseAll("134");
        }
    }
}
