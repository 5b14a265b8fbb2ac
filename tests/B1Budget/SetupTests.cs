/*
 * Drives the budget setup form with text commands sent to the running add-on, then reads the
 * budget tables back with SQL through AddonFixture. xUnit builds a new instance for every test, so
 * the reset in the constructor runs before each one. The AddonFixture comes from the Addon
 * collection and is shared with the other classes in that collection.
 */
using global::B1Budget.Control;
using SBOLicense;
using Xunit;

namespace Tests.B1Budget
{
    [Collection("Addon")]
    public class SetupTests : IClassFixture<BudgetData>
    {
        private readonly AddonFixture _addon;

        public SetupTests(AddonFixture addon)
        {
            _addon = addon;
            // Runs before each test so that every case starts from the same budget rows, whatever
            // an earlier test saved.
            BudgetData.Reset(addon);
        }

        [Fact]
        public void SetupFormSavesNewBudget()
        {
            _addon.Run("menu BOY_90_BUDGET_SETUP");
            _addon.Run("click BOY_90_BSF BOY_01");
            _addon.Run("set BOY_90_BSF BOY_90 1 BOY_90b \"Sales 2024\"");
            _addon.Run("select BOY_90_BSF BOY_90 1 BOY_90c 2024");
            _addon.Run("select BOY_90_BSF BOY_90 1 BOY_90f 4");
            _addon.Run("select BOY_90_BSF BOY_90 1 BOY_90g 2");
            _addon.Run("click BOY_90_BSF BOY_90 1 BOY_90h");
            _addon.Run("click BOY_90_BSF 1");

            // The expected row follows the inputs: year 2024, month 4 and data type 2 as selected.
            // BOY_90h is the only checkbox clicked, and only the first of the three flags reads Y.
            Assert.Equal(new[] { "Sales 2024|2024|4|2|Y|N|N" }, AddonFixture.Rows("SELECT Name, U_BOY_YEAR, U_BOY_MONTH, U_BOY_DATA_TYPE, U_BOY_USE_SEMP, U_BOY_USE_PROJ, U_BOY_USE_PC FROM [@BOY_90_BUD]"));
        }

        [Fact]
        public void DuplicateNamesAndMissingTypeAreRefused()
        {
            BudgetData.Budget("Sales", 2);
            _addon.Run("menu BOY_90_BUDGET_SETUP");
            _addon.Run("click BOY_90_BSF BOY_01");
            // Row 1 holds the existing Sales budget, so the new lines are rows 2 and 3. SALES
            // differs from Sales only in case and is still reported as a duplicate.
            _addon.Run("set BOY_90_BSF BOY_90 2 BOY_90b SALES");
            _addon.Run("select BOY_90_BSF BOY_90 2 BOY_90c 2024");
            _addon.Run("select BOY_90_BSF BOY_90 2 BOY_90g 1");
            _addon.Run("click BOY_90_BSF BOY_01");
            // Row 3 gets no BOY_90g selection, and that gives the missing type message.
            _addon.Run("set BOY_90_BSF BOY_90 3 BOY_90b Other");
            _addon.Run("select BOY_90_BSF BOY_90 3 BOY_90c 2024");
            var output = _addon.Run("click BOY_90_BSF 1");

            Assert.Contains("Same name used multiple times", output);
            Assert.Contains("No budget type selected", output);
            // Both errors block the whole save, so the count stays at the one budget inserted
            // before the form opened.
            Assert.Equal("1", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_90_BUD]"));
        }

        [Fact]
        public void SavedBudgetKeepsItsTypeAndTakesItsEntriesAlongWhenRemoved()
        {
            var code = BudgetData.Budget("Old", 2);
            // The entry and month rows chain to the budget through U_BOY_BUDGET_FK and
            // U_BOY_ENTRY_FK, so the final count shows whether removal reaches them.
            AddonFixture.Sql("INSERT INTO [@BOY_90_BUD_ENTRY] (Code, Name, U_BOY_BUDGET_FK, U_BOY_DATA_KEY) VALUES ('E1', 'E1', '" + code + "', 'C1')");
            AddonFixture.Sql("INSERT INTO [@BOY_90_BUD_ENTRY_M] (Code, Name, U_BOY_ENTRY_FK, U_BOY_MONTH) VALUES ('M1', 'M1', 'E1', 1)");
            _addon.Run("menu BOY_90_BUDGET_SETUP");

            Assert.Contains("Cannot be changed on existing budget", _addon.Run("click BOY_90_BSF BOY_90 1 BOY_90g"));

            _addon.Run("click BOY_90_BSF BOY_90 1");
            // The answer is given after the row is selected and before BOY_02, which is the action
            // that asks for it.
            _addon.Run("answer 1");
            _addon.Run("click BOY_90_BSF BOY_02");
            _addon.Run("click BOY_90_BSF 1");

            Assert.Equal("0|0|0", AddonFixture.Value("SELECT (SELECT COUNT(*) FROM [@BOY_90_BUD]) || '|' || (SELECT COUNT(*) FROM [@BOY_90_BUD_ENTRY]) || '|' || (SELECT COUNT(*) FROM [@BOY_90_BUD_ENTRY_M])"));
        }

        [Fact]
        public void BudgetsAreListedForUserFieldValues()
        {
            var customers = BudgetData.Budget("Customers", 2);
            var accounts = BudgetData.Budget("Accounts", 5, year: 2025);

            var values = BudgetController.GetAllBudgetsAsValidValues();

            // Each label joins name, type text and year. Type 2 reads Business Partner and type 5
            // reads GL Account, and a budget made without a year shows 2024.
            Assert.Equal("Customers - Business Partner - 2024", values[customers]);
            Assert.Equal("Accounts - GL Account - 2025", values[accounts]);
        }

        [Fact]
        public void MenusAreIgnoredWithoutValidLicenceComponent()
        {
            // Restored in finally because the status is set through AddonFixture, and the other
            // tests of the collection need the component valid.
            AddonFixture.SetComponentStatus("BOY_BUDGET", SboLicenseStatus.NotValid);
            try
            {
                _addon.Run("menu BOY_90_BUDGET_SETUP");
            }
            finally
            {
                AddonFixture.SetComponentStatus("BOY_BUDGET", SboLicenseStatus.Valid);
            }

            Assert.DoesNotContain("BOY_90_BSF", _addon.Run("forms"));
        }
    }
}
