/*
 * Checks the table @BOY_ACCOUNT_BANK that a run with BOY_38 ticked fills while the static
 * AccountBalance.Module.UseBankModule switch is on. It also checks that the form hides BOY_38
 * while the switch is off.
 */
using Xunit;
using AccountBalanceModule = AccountBalance.Module;

namespace Tests.AccountBalance
{
    [Collection("Addon")]
    public class InvoiceTableTests : IClassFixture<AccountBalanceFixture>
    {
        private readonly AccountBalanceFixture _addon;

        public InvoiceTableTests(AccountBalanceFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void PayInSlipRunFillsTheFikTableForBankIn()
        {
            AccountBalanceFixture.Sql("INSERT INTO [@BOY_ACCOUNT_BANK] (Code, Name, U_BOY_FIK, U_BOY_BINR, U_BOY_CUS) VALUES ('900', '900', '1', 1, '10001')");
            AccountBalanceModule.UseBankModule = true;
            try
            {
                _addon.OpenReport("10001", "10001");
                _addon.Run("click BOY_10_KONTOUDTOG BOY_24");
                _addon.Run("click BOY_10_KONTOUDTOG BOY_38");
                _addon.Produce();
            }
            finally
            {
                // The switch is static and shared by every test of the collection, so it is reset
                // even when the run throws; the hidden-option test below needs it off.
                AccountBalanceModule.UseBankModule = false;
            }

            var rows = AccountBalanceFixture.Rows("SELECT U_BOY_FIK, U_BOY_BINR, U_BOY_BITY, U_BOY_CUS, U_BOY_DEB, U_BOY_CRE FROM [@BOY_ACCOUNT_BANK] ORDER BY U_BOY_BINR");
            Assert.Equal(new[]
            {
                "100010000000008|90|13|10001|500|0",
                "100010000000008|101|13|10001|1000|0",
                "100010000000008|201|24|10001|0|400",
            }, rows);
        }

        [Fact]
        public void WithoutTheBankModuleTheOptionIsHidden()
        {
            _addon.OpenReport("10001", "10001");
            _addon.Run("click BOY_10_KONTOUDTOG BOY_24");
            var form = _addon.Run("show BOY_10_KONTOUDTOG");
            Assert.Contains("BOY_50 checkbox", form);
            Assert.DoesNotContain("BOY_38 checkbox", form);
        }
    }
}
