/*
 * Checks the partner selection template form BOY_20_FSK, opened from the mass merge form
 * BOY_20_MLM with BOY_12. A template saved under a new name becomes the selected one, and choosing
 * a stored template restores its And/Or setting.
 */
using Xunit;
using static Tests.LetterMerge.LetterMergeData;

namespace Tests.LetterMerge
{
    [Collection("Addon")]
    public class SelectionTemplateTests : IClassFixture<LetterMergeData>
    {
        [Fact]
        public void ASavedNewTemplateIsTheSelectedTemplate()
        {
            Run("menu BOY_20_02");
            Run("click BOY_20_MLM BOY_12");
            Run("set BOY_20_FSK BOY_20_21 Customers");
            Run("click BOY_20_FSK BOY_20_15");
            var form = Run("show BOY_20_FSK");
            Run("close BOY_20_FSK");
            Run("close BOY_20_MLM");

            // The combobox must hold the Code that saving gave the new "Customers" row in
            // [@BOY_20_SKA], which is looked up after the form is closed.
            Assert.Contains("BOY_20_25 combobox = \"" + AddonFixture.Value("SELECT Code FROM [@BOY_20_SKA] WHERE Name = 'Customers'") + "\"", form);
        }

        [Fact]
        public void AChosenTemplateBringsBackItsAndOrSetting()
        {
            Run("menu BOY_20_02");
            Run("click BOY_20_MLM BOY_12");
            Run("click BOY_20_FSK BOY_20_30");
            // the add-on's own template of all customers: any of its properties (Or)
            Run("select BOY_20_FSK BOY_20_25 \"All Customers\"");
            var form = Run("show BOY_20_FSK");
            Run("close BOY_20_FSK");
            Run("close BOY_20_MLM");

            Assert.Contains("BOY_20_31 optionbutton \"Or\" (o)", form);
        }
    }
}
