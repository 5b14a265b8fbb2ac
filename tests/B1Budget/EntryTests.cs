/*
 * Tests the scenario form BOY_90_BS, where each line takes a total saved to @BOY_90_BUD_ENTRY. The
 * total is spread over twelve rows of @BOY_90_BUD_ENTRY_M by the line's distribution method and
 * shown beside an actual taken from invoices or postings. Each instance resets the data and stores
 * method 1 as the even default. BudgetData.Months renders a line's months as month|debit|credit,
 * and TypeInvoice enters an invoice through the client's form 133, so this year's actuals can
 * include it.
 */
using System.Linq;
using Xunit;

namespace Tests.B1Budget
{
    [Collection("Addon")]
    public class EntryTests : IClassFixture<BudgetData>
    {
        /// <summary>
        /// 1200 spread evenly over twelve months is 100 on the credit side of each.
        /// </summary>
        private const string EvenCredit = "1|0|100 2|0|100 3|0|100 4|0|100 5|0|100 6|0|100 7|0|100 8|0|100 9|0|100 10|0|100 11|0|100 12|0|100";
        private readonly AddonFixture _addon;

        public EntryTests(AddonFixture addon)
        {
            _addon = addon;
            BudgetData.Reset(addon);
            BudgetData.Method(1, "Even", "Y", 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);
        }

        [Fact]
        public void ScenarioSavesLinesSpreadOverTheMonthsWithTheirActuals()
        {
            var code = BudgetData.Budget("Customers", 2);
            var shown = BudgetData.OpenScenario(_addon, code);
            _addon.Run("set BOY_90_BS BOY_14 0 U_BOY_TOTAL 1200");
            _addon.Run("click BOY_90_BS 1");

            // Before saving both customers show N and a total of 0; C3 is not listed.
            Assert.Contains("0 | N | C1 | Alfa | 1 |  | 0 |", shown);
            Assert.Contains("1 | N | C2 | Beta | 1 |  | 0 |", shown);
            Assert.DoesNotContain("C3", shown);
            // -999 in the sales employee, project and profit centre columns, with none chosen on
            // this budget.
            Assert.Equal(new[] { code + "|C1|0|1200|1|-999|-999|-999" }, AddonFixture.Rows("SELECT U_BOY_BUDGET_FK, U_BOY_DATA_KEY, U_BOY_DEBIT, U_BOY_CREDIT, U_BOY_DMETHOD, U_BOY_SEMP, U_BOY_PROJ, U_BOY_PC FROM [@BOY_90_BUD_ENTRY]"));
            Assert.Equal(EvenCredit, BudgetData.Months("C1"));
            // Invoices of 2024 less their discount and the credit note: 900 + 450 - 100.
            Assert.Contains("| Y | C1 | Alfa | 1 | 1200 | 1250 |", _addon.Run("show BOY_90_BS"));
        }

        /// <summary>An invoice typed today in the client's window 133: one line of item I1 at the price given.</summary>
        private void TypeInvoice(string cardCode, int price)
        {
            foreach (var line in new[] { "open 133", "set 133 4 " + cardCode, "set 133 38 1 1 I1", "set 133 38 1 14 " + price, "click 133 1", "close 133" })
            {
                _addon.Run(line);
            }
        }

        [Fact]
        public void InvoiceTypedTodayCountsInTheActual()
        {
            TypeInvoice("C2", 300);
            // The budget year is today's, so the invoice just typed falls inside it; only row 1,
            // C2, gets a total.
            BudgetData.OpenScenario(_addon, BudgetData.Budget("This year", 2, year: System.DateTime.Today.Year));
            _addon.Run("set BOY_90_BS BOY_14 1 U_BOY_TOTAL 1000");
            _addon.Run("click BOY_90_BS 1");

            Assert.Contains("| Y | C2 | Beta | 1 | 1000 | 300 |", _addon.Run("show BOY_90_BS"));
        }

        [Fact]
        public void InvoiceTypedTodayCountsInTheItemGroupActualAsInTheItemActual()
        {
            TypeInvoice("C1", 450);
            // Types 4 and 3 each get a fresh budget for this year, the actual is read from the one
            // included row, and the data is reset before the next type.
            var shown = new[] { 4, 3 }.Select(type =>
            {
                BudgetData.OpenScenario(_addon, BudgetData.Budget("This year", type, year: System.DateTime.Today.Year));
                _addon.Run("set BOY_90_BS BOY_14 0 U_BOY_TOTAL 1000");
                _addon.Run("click BOY_90_BS 1");
                // Splitting "| Y | C1 | Alfa | 1 | 1000 | 450 |" on '|' puts the actual at index
                // 6, padding kept, hence the " 0 " compared below.
                var actual = _addon.Run("show BOY_90_BS").Split('\n').Single(row => row.Contains("| Y |")).Split('|')[6];
                BudgetData.Reset(_addon);
                return actual;
            }).ToArray();

            // I1 is group 10's one item: both actuals count its lines invoiced this year, these 450 and those other tests type
            Assert.NotEqual(" 0 ", shown[0]);
            Assert.Equal(shown[0], shown[1]);
        }

        [Fact]
        public void LineSetToZeroIsRemovedWithItsMonths()
        {
            // After the first save, row 1 is the saved C1 line; setting it to 0 deletes the entry
            // and its twelve month rows.
            BudgetData.OpenScenario(_addon, BudgetData.Budget("Customers", 2));
            _addon.Run("set BOY_90_BS BOY_14 0 U_BOY_TOTAL 1200");
            _addon.Run("click BOY_90_BS 1");
            _addon.Run("set BOY_90_BS BOY_14 1 U_BOY_TOTAL 0");
            _addon.Run("click BOY_90_BS 1");

            Assert.Equal("0|0", AddonFixture.Value("SELECT (SELECT COUNT(*) FROM [@BOY_90_BUD_ENTRY]) || '|' || (SELECT COUNT(*) FROM [@BOY_90_BUD_ENTRY_M])"));
        }

        [Fact]
        public void LinesFollowTheirMethodAndManualSplitKeepsItsProportions()
        {
            // Method 2 weighs only the first three months, each 1, so 900 becomes 300 in months 1
            // to 3.
            BudgetData.Method(2, "Quarter", "N", 1, 1, 1);
            BudgetData.OpenScenario(_addon, BudgetData.Budget("Customers", 2));
            _addon.Run("set BOY_90_BS BOY_14 0 U_BOY_TOTAL 900");
            _addon.Run("select BOY_90_BS BOY_14 0 U_BOY_DMETHOD 2");
            _addon.Run("click BOY_90_BS 1");

            Assert.Equal("1|0|300 2|0|300 3|0|300 4|0|0 5|0|0 6|0|0 7|0|0 8|0|0 9|0|0 10|0|0 11|0|0 12|0|0", BudgetData.Months("C1"));

            // Method -1 keeps the line's current month shares: 1800 over 300/300/300 scales each
            // to 600.
            _addon.Run("select BOY_90_BS BOY_14 1 U_BOY_DMETHOD -1");
            _addon.Run("set BOY_90_BS BOY_14 1 U_BOY_TOTAL 1800");
            _addon.Run("click BOY_90_BS 1");

            Assert.Equal("1|0|600 2|0|600 3|0|600 4|0|0 5|0|0 6|0|0 7|0|0 8|0|0 9|0|0 10|0|0 11|0|0 12|0|0", BudgetData.Months("C1"));
        }

        [Fact]
        public void AccountLinesKeepDebitAndCreditApart()
        {
            BudgetData.OpenScenario(_addon, BudgetData.Budget("Accounts", 5));
            // Both sides are typed, yet the saved line has 0 debit and 1200 credit, with the
            // months spread evenly on credit.
            _addon.Run("set BOY_90_BS BOY_14 0 U_BOY_DEBIT 600");
            _addon.Run("set BOY_90_BS BOY_14 0 U_BOY_CREDIT 1200");
            _addon.Run("click BOY_90_BS 1");

            Assert.Equal(new[] { "0|1200" }, AddonFixture.Rows("SELECT U_BOY_DEBIT, U_BOY_CREDIT FROM [@BOY_90_BUD_ENTRY]"));
            Assert.Equal(EvenCredit, BudgetData.Months("4000"));
            // Postings of 2024 on the account, debit less credit: 50 - 900.
            Assert.Contains("| -850 |", _addon.Run("show BOY_90_BS"));
        }

        [Fact]
        public void BudgetSplitBySalesEmployeeSavesTheChosenOne()
        {
            // Without a chosen sales employee the form refuses to open the scenario; with employee
            // 1 the header names them and the line stores 1.
            var code = BudgetData.Budget("Per employee", 2, useSalesEmployee: "Y");
            _addon.Run("menu BOY_90_BUDGET");
            Assert.Contains("No budget selected", _addon.Run("click BOY_90_BF BOY_14"));

            var shown = BudgetData.OpenScenario(_addon, code, "1");
            _addon.Run("set BOY_90_BS BOY_14 0 U_BOY_TOTAL 500");
            _addon.Run("click BOY_90_BS 1");

            Assert.Contains("BOY_28 static \"Sales Employee: Sara\"", shown);
            Assert.Equal("1", AddonFixture.Value("SELECT U_BOY_SEMP FROM [@BOY_90_BUD_ENTRY]"));
            // Only Sara's invoice line of 1000, less 10 % discount.
            Assert.Contains("| C1 | Alfa | 1 | 500 | 900 |", _addon.Run("show BOY_90_BS"));
        }
    }
}
