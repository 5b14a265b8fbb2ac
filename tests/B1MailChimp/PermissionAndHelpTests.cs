/*
 * Covers two start-up duties. The permission tree setup must register one entry per form and grant
 * full access to the other users. Opening help while the configuration form is active must report
 * that the help file is missing.
 */
using Xunit;

namespace Tests.B1MailChimp
{
    [Collection("Addon")]
    public class PermissionAndHelpTests : IClassFixture<MailChimpData>
    {
        private readonly AddonFixture _addon;

        public PermissionAndHelpTests(AddonFixture addon)
        {
            _addon = addon;
            MailChimpData.Reset(addon);
        }

        [Fact]
        public void PermissionTreeGuardsTheFormsAndGivesOtherUsersFullAccess()
        {
            // Old rows are deleted, UPT1 before OUPT, so the rows asserted afterwards can only
            // come from the setup call below.
            AddonFixture.Sql("DELETE FROM UPT1 WHERE PermId LIKE 'BOY_B1MAILCHIMP%'");
            AddonFixture.Sql("DELETE FROM OUPT WHERE PermId LIKE 'BOY_B1MAILCHIMP%'");
            // As the add-on does when a superuser starts it.
            AddonFixture.Module(typeof(global::B1MailChimp.Module)).SetupUserPermissionTree();

            Assert.Equal(new[] { "BOY_B1MAILCHIMP_ASF|BOY_18_ADDSUB", "BOY_B1MAILCHIMP_CF|BOY_18_CONF", "BOY_B1MAILCHIMP_PF|BOY_18_PROF", "BOY_B1MAILCHIMP_RF|BOY_18_REPORT" },
                         AddonFixture.Rows("SELECT PermId, FormType FROM UPT1 WHERE PermId LIKE 'BOY_B1MAILCHIMP%' ORDER BY PermId"));
            // DISTINCT folds every permission held by users anna and bo into one row, so any value
            // other than F would add a second row and fail the assert.
            Assert.Equal(new[] { "F" }, AddonFixture.Rows("SELECT DISTINCT P.Permission FROM USR3 P JOIN OUSR U ON U.INTERNAL_K = P.UserLink WHERE P.PermId LIKE 'BOY_B1MAILCHIMP%' AND U.USER_CODE IN ('anna', 'bo')"));
        }

        [Fact]
        public void HelpWithoutItsFileSaysSo()
        {
            _addon.Run("menu BOY_18_CONFIG");

            // The help menu is chosen while the configuration form is the active form.
            Assert.Contains("Help not found", _addon.Run("menu 275"));
        }
    }
}
