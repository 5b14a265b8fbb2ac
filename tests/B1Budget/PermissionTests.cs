/*
 * Checks that the B1Budget module's permission tree ties each form type to its permission and
 * gives every user full access, and that running the setup again keeps grants changed since. The
 * tree rows are deleted first so the first call builds them; between the two calls one user's
 * setup permission is lowered to R.
 */
using Xunit;

namespace Tests.B1Budget
{
    [Collection("Addon")]
    public class PermissionTests : IClassFixture<BudgetData>
    {
        [Fact]
        public void PermissionTreeGuardsTheFormsAndGivesOtherUsersFullAccess()
        {
            AddonFixture.Sql("DELETE FROM UPT1 WHERE PermId LIKE 'BOY_B1B%'");
            AddonFixture.Sql("DELETE FROM OUPT WHERE PermId LIKE 'BOY_B1B%'");
            // As the add-on does when a superuser starts it.
            AddonFixture.Module(typeof(global::B1Budget.Module)).SetupUserPermissionTree();
            // UserLink 2 is the user whose SETUP row reads R below.
            AddonFixture.Sql("UPDATE USR3 SET Permission = 'R' WHERE UserLink = 2 AND PermId = 'BOY_B1B_SETUP'");
            AddonFixture.Module(typeof(global::B1Budget.Module)).SetupUserPermissionTree();

            // Each form type appears once, so the second call added no duplicates.
            Assert.Equal(new[] { "BOY_B1B_DIST|BOY_90_BUD_DIS", "BOY_B1B_ENTRY|BOY_90_BF", "BOY_B1B_ENTRY|BOY_90_BS", "BOY_B1B_ENTRY|BOY_90_BSD", "BOY_B1B_REPORT|BOY_90_BUD_REPORT", "BOY_B1B_SETUP|BOY_90_BSF" },
                         AddonFixture.Rows("SELECT PermId, FormType FROM UPT1 WHERE PermId LIKE 'BOY_B1B%' ORDER BY PermId, FormType"));
            // Existing entries keep what was set on them since.
            Assert.Equal(new[] { "anna|BOY_B1BUDGET|F", "anna|BOY_B1B_DIST|F", "anna|BOY_B1B_ENTRY|F", "anna|BOY_B1B_REPORT|F", "anna|BOY_B1B_SETUP|R", "bo|BOY_B1BUDGET|F", "bo|BOY_B1B_DIST|F", "bo|BOY_B1B_ENTRY|F", "bo|BOY_B1B_REPORT|F", "bo|BOY_B1B_SETUP|F" },
                         AddonFixture.Rows("SELECT U.USER_CODE, P.PermId, P.Permission FROM USR3 P JOIN OUSR U ON U.INTERNAL_K = P.UserLink WHERE P.PermId LIKE 'BOY_B1B%' ORDER BY U.USER_CODE, P.PermId"));
        }
    }
}
