/*
 * Checks what the add-on's start left behind: the user field counts of its two tables, the FM
 * default of BOY_FDA1 and its three menu entries.
 */
using SAPbouiCOM;
using Xunit;

namespace Tests.AccountBalance
{
    [Collection("Addon")]
    public class SetupTests : IClassFixture<AccountBalanceFixture>
    {
        /// <summary>
        /// The fixture is taken but not kept, since the test reads the database and
        /// Client.Application directly.
        /// </summary>
        public SetupTests(AccountBalanceFixture addon)
        {
        }

        [Fact]
        public void StartCreatesTablesFieldsAndMenus()
        {
            Assert.Equal("62", AccountBalanceFixture.Value("SELECT COUNT(*) FROM CUFD WHERE TableID = '@BOY_ACCT_CONFIG'"));
            Assert.Equal("6", AccountBalanceFixture.Value("SELECT COUNT(*) FROM CUFD WHERE TableID = '@BOY_ACCOUNT_BANK'"));
            Assert.Equal("FM", AccountBalanceFixture.Value("SELECT dflt FROM CUFD WHERE TableID = '@BOY_ACCT_CONFIG' AND AliasID = 'BOY_FDA1'"));
            var menus = Client.Application.Menus;
            Assert.True(menus.Item("43547").SubMenus.Exists("BOY_10_KONTOUDTOG1"));
            Assert.True(menus.Item("13056").SubMenus.Exists("BOY_10_KONTOUDTOG2"));
            Assert.True(menus.Exists("BOY_10_KONFIG"));
        }
    }
}
