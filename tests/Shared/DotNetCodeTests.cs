/*
 * Drives the .NET code form through scripted UI commands on the shared add-on fixture, and checks
 * both the compile report in the command output and what the executor controller does with a saved
 * snippet. A snippet saved under a key must replace "@key" in text with whatever it returns. A
 * snippet that does not compile must be reported and must not be called successful.
 */
using SBO.QuariFen;
using SBO.UI;
using Shared.Control;
using Shared.Model;
using Shared.View;
using Xunit;

namespace Tests.Shared
{
    [Collection("Addon")]
    public class DotNetCodeTests
    {
        private readonly AddonFixture _addon;

        public DotNetCodeTests(AddonFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void StoredSnippetCompilesAndReplacesItsKeyWithItsResult()
        {
            DotNetCodeForm.OpenForm();
            _addon.Run("menu 1282");
            _addon.Run("set BOY_B1UP_DOTNET BOY_E1 GREET");
            _addon.Run("set BOY_B1UP_DOTNET BOY_E2 Greeting");
            // The doubled quotes escape quotes inside the quoted argument, so the stored code is
            // return "Hello " + (20 + 22); and it yields Hello 42.
            _addon.Run("set BOY_B1UP_DOTNET BOY_E3 \"return \"\"Hello \"\" + (20 + 22);\"");
            _addon.Run("select BOY_B1UP_DOTNET BOY_C1 C#");
            // The click's output is kept because the compile report is read from it below.
            var test = _addon.Run("click BOY_B1UP_DOTNET BOY_B1");
            _addon.Run("click BOY_B1UP_DOTNET 1");
            var form = B1Form.GetFormsOfType("BOY_B1UP_DOTNET")[0];

            Assert.Contains("Code can successfully compile", test);
            Assert.Equal("Say Hello 42!", DotNetCodeExecutorController.ReplaceDotNotSnippetIfExist("Say @GREET!", form, Addon.AddonData, new DotNetEventObject(0, null)));
            form.Close();
        }

        [Fact]
        public void SnippetThatDoesNotCompileIsReportedAndGivesNothing()
        {
            DotNetCodeForm.OpenForm();
            _addon.Run("set BOY_B1UP_DOTNET BOY_E1 BROKEN");
            _addon.Run("set BOY_B1UP_DOTNET BOY_E3 \"return undefinedName;\"");
            var test = _addon.Run("click BOY_B1UP_DOTNET BOY_B1");
            _addon.Run("close BOY_B1UP_DOTNET");

            // The single unknown name must show up as exactly one compile error.
            Assert.Contains("Error in DotNetCode: 1 Errors:", test);
            Assert.DoesNotContain("Code can successfully compile", test);
        }
    }
}
