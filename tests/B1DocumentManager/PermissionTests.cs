/*
 * Checks that building the permission tree registers each permission with its forms and gives
 * users full access. It also checks that a second build keeps an entry that was changed in
 * between.
 */
using Xunit;

namespace Tests.B1DocumentManager
{
    [Collection("Addon")]
    public class PermissionTests : IClassFixture<DocumentData>
    {
        [Fact]
        public void PermissionTreeGuardsTheFormsAndGivesOtherUsersFullAccess()
        {
            // Only the tree tables are emptied. USR3 keeps its rows, so the second build meets
            // existing user entries.
            AddonFixture.Sql("DELETE FROM UPT1 WHERE PermId LIKE 'BOY_95%'");
            AddonFixture.Sql("DELETE FROM OUPT WHERE PermId LIKE 'BOY_95%'");
            // As the add-on does when a superuser starts it.
            AddonFixture.Module(typeof(global::B1DocumentManager.Module)).SetupUserPermissionTree();
            AddonFixture.Sql("UPDATE USR3 SET Permission = 'N' WHERE UserLink = 2 AND PermId = 'BOY_95_KEY'");
            AddonFixture.Module(typeof(global::B1DocumentManager.Module)).SetupUserPermissionTree();

            // BOY_95_S guards three search forms, and every other permission guards one. Each user
            // ends with eight entries; only the one set to N after the first build differs.
            Assert.Equal(new[] { "BOY_95_ATT|BOY_ATTACH", "BOY_95_ATT_T|BOY_TEMPL", "BOY_95_CC|BOY_95_CCF", "BOY_95_CONF|BOY_95_CONFIG", "BOY_95_DCONF|BOY_95_DEFAULT", "BOY_95_KEY|BOY_95_KEYS", "BOY_95_S|BOY_95_KWF", "BOY_95_S|BOY_95_SEARCH", "BOY_95_S|BOY_95_SISFF" },
                         AddonFixture.Rows("SELECT PermId, FormType FROM UPT1 WHERE PermId LIKE 'BOY_95%' ORDER BY PermId, FormType"));
            // Existing entries keep what was set on them since.
            Assert.Equal(new[] { "anna|F|7", "anna|N|1", "bo|F|8" },
                         AddonFixture.Rows("SELECT U.USER_CODE, P.Permission, COUNT(*) FROM USR3 P JOIN OUSR U ON U.INTERNAL_K = P.UserLink WHERE P.PermId LIKE 'BOY_95%' GROUP BY U.USER_CODE, P.Permission ORDER BY 1, 2"));
        }
    }
}
