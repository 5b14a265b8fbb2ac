/*
 * Runs the item mass-update form end to end. Run opens BOY_81_ITMMDM, applies the WHERE clause
 * through BOY_6 and BOY_5, and replays the extra command lines in order. It then waits for the
 * BOY_81_UR report, captures its text and closes both forms. Assertions afterwards read OITM
 * directly.
 */
using Xunit;

namespace Tests.MasterDataManager
{
    [Collection("Addon")]
    public class ItemManagerTests : IClassFixture<MasterDataManagerData>
    {
        private const string Form = "BOY_81_ITMMDM";
        private readonly AddonFixture _addon;

        public ItemManagerTests(AddonFixture addon)
        {
            _addon = addon;
        }

        private string Run(string condition, params string[] lines)
        {
            _addon.Run("menu " + Form);
            _addon.Run("set " + Form + " BOY_6 \"" + condition + "\"");
            _addon.Run("click " + Form + " BOY_5");
            // The lines must queue "answer 1" before the click that asks for confirmation, as both
            // tests do.
            foreach (var line in lines)
            {
                _addon.Run(line);
            }

            MasterDataManagerData.WaitForResult(Form);
            string result = _addon.Run("show BOY_81_UR");
            _addon.Run("close BOY_81_UR");
            _addon.Run("close " + Form);
            return result;
        }

        [Fact]
        public void ExecuteUpdatesTheFoundItems()
        {
            string result = Run(" WHERE OITM.ItemCode LIKE 'I%'", "select " + Form + " BOY_64 \"No unchecked\"", "answer 1", "click " + Form + " BOY_14");

            Assert.Contains("I2 | Nut | Executed successful", result);
            // Both found items end with SellItem N and PrchseItem Y after the run.
            Assert.Equal(new[] { "I1|N|Y", "I2|N|Y" }, AddonFixture.Rows("SELECT ItemCode, SellItem, PrchseItem FROM OITM WHERE ItemCode LIKE 'I%' ORDER BY ItemCode"));
        }

        [Fact]
        public void DeleteRemovesTheFoundItems()
        {
            string result = Run(" WHERE OITM.ItemCode = 'J1'", "click " + Form + " BOY_18_9", "answer 1", "click " + Form + " BOY_130");

            Assert.Contains("J1 | Old | Executed successful", result);
            // The deleted item no longer exists in OITM.
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM OITM WHERE ItemCode = 'J1'"));
        }
    }
}
