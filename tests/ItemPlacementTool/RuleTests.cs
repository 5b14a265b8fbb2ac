/*
 * Checks the module's refusal rules through the same fixture and text commands. A save with no
 * form type is refused and stores no line. A configuration naming an item the form lacks is
 * reported when the form opens, but the form stays shown. A layout bound to another user is not
 * applied to the current user.
 */
using SAPbouiCOM;
using Xunit;

namespace Tests.ItemPlacementTool
{
    /// <summary>The rules the jobs rest on: what a configuration needs, for whom and how it fails.</summary>
    [Collection("Addon")]
    public class RuleTests
    {
        private readonly AddonFixture _addon;

        public RuleTests(AddonFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void AConfigurationNeedsAFormType()
        {
            // The quoted pair passes an empty form type through the command text.
            var output = _addon.Save("\"\"", null, new[] { "BOY_11b=5" });

            Assert.Contains("No form type was provided", output);
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_IPT_SYS] WHERE U_BOY_UID = '5'"));
        }

        [Fact]
        public void AnUnknownItemIsReportedAndTheFormStaysUsable()
        {
            _addon.Save("143", null, new[] { "BOY_11b=NOSUCH", "BOY_11d=10" });
            var output = _addon.Run("open 143");
            var form = Client.Application.Forms.ActiveForm;
            _addon.Run("close 143");

            // The visible form is read before closing; the error report must not have taken the
            // window down.
            Assert.Contains("One or more errors occurre", output);
            Assert.True(form.Visible);
        }

        [Fact]
        public void ALayoutForOtherUsersIsNotApplied()
        {
            _addon.Save("140", "set BOY_IPT_CONFIG BOY_54 anna", new[] { "BOY_11b=4", "BOY_11d=333" });
            _addon.Run("open 140");
            var left = Ipt.Item("140", "4").Left;
            _addon.Run("close 140");

            // 333 is the X the configuration would set, so any other Left shows that the layout
            // was skipped.
            Assert.NotEqual(333, left);
        }
    }
}
