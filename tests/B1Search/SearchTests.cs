/*
 * Runs searches through toolbar BOY_63_01 and search form BOY_63_02 against rows added to the
 * client's tables. It checks group headers such as "| Business Partners (2) |", which pair a type
 * with its count. The tests cover per-user default searches kept in [@BOY_63_0], the rule that
 * records like Alfa Frozen and Alfa Paused appear only with the also-closed-data option, and the
 * golden arrow, which opens a result or runs a custom search's function.
 */
using Xunit;
using static Tests.B1Search.SearchData;

namespace Tests.B1Search
{
    /// <summary>The search form: searches by type, the rules for closed and frozen records, defaults, the golden arrow.</summary>
    [Collection("Addon")]
    public class SearchTests : IClassFixture<SearchData>
    {
        [Fact]
        public void CheckedSearchesAreSavedAsTheUsersDefaultAndRunByTheToolbar()
        {
            var shown = Search("Alfa", "4", "Alfa Kunde");
            Assert.Contains("| AR Invoices (1) | 101 - ", shown);
            // Clicking BOY_63P_0 ticks the AR Documents checkbox BOY_63_06, and BOY_63_32 saves
            // the ticked set as the user's default.
            Run("click BOY_63_02 BOY_63P_0");
            Assert.Contains("BOY_63_06 checkbox \"AR Documents\" [x]", Run("show BOY_63_02"));
            Assert.Contains("Operation completed successfully", Run("click BOY_63_02 BOY_63_32"));
            // The row is keyed by user code, here manager, with Y for AR documents and N for
            // partners.
            Assert.Equal("manager|Y|N", AddonFixture.Rows("SELECT Code, U_BOY_63_AR_DOCS, U_BOY_63_BPS FROM [@BOY_63_0]")[0]);

            // A normal search runs the user's default searches.
            CloseAll("BOY_63_02");
            Run("set BOY_63_01 BOY_2 Alfa");
            Run("click BOY_63_01 BOY_3");
            Assert.Contains("| AR Invoices (1) | 101 - ", Results("Alfa Kunde"));
        }

        [Fact]
        public void ClosedAndFrozenRecordsAreFoundOnlyWithAlsoClosedData()
        {
            var shown = Search("Alfa", "6", "Alfa Lev");
            Assert.DoesNotContain("Alfa Frozen", shown);
            Assert.DoesNotContain("Alfa Paused", shown);

            // BOY_63_24 adds closed data and BOY_3 runs the search again; the partner count rises
            // to four, with Alfa Frozen among them.
            Run("click BOY_63_02 BOY_63_24");
            Run("click BOY_63_02 BOY_3");
            shown = Results("Alfa Paused");
            Assert.Contains("| Business Partners (4) | C1 - Alfa Kunde", shown);
            Assert.Contains("C2 - Alfa Frozen", shown);
        }

        [Fact]
        public void APartnerTypedInTheClientIsFoundWithoutClosedData()
        {
            // Creates D1 through form 134 rather than by SQL, so the record carries the values the
            // client sets, and it must still be found by a normal search.
            Run("open 134");
            Run("set 134 5 D1");
            Run("set 134 7 \"Delta Typed\"");
            Run("click 134 1");
            CloseAll("134");
            Assert.Contains("| Business Partners (1) | D1 - Delta Typed", Search("Delta", "6", "Delta Typed"));
        }

        [Fact]
        public void NormalSearchWithoutDefaultsFindsEveryKindOfRecord()
        {
            // Emptying the defaults table makes the toolbar search every kind of record; each
            // insert below puts "Zeta" in one field the search reads, giving one row per type.
            AddonFixture.Sql("DELETE FROM [@BOY_63_0]");
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType, frozenFor, validFor) VALUES ('Z1', 'Zeta Kunde', 'C', 'N', 'N')");
            AddonFixture.Sql("INSERT INTO OCLG (ClgCode, CardCode, Details, Closed, CntctDate) VALUES (1, 'Z1', 'Zeta call', 'N', '2026-02-01')");
            AddonFixture.Sql("INSERT INTO OITM (ItemCode, ItemName, frozenFor, validFor) VALUES ('IZ', 'Zeta Widget', 'N', 'N')");
            AddonFixture.Sql("INSERT INTO OOPR (OpprId, CardCode, CardName, Name, Status) VALUES (1, 'Z1', 'Zeta Kunde', 'Deal', 'O')");
            AddonFixture.Sql("INSERT INTO ORCT (DocEntry, DocNum, CardCode, CardName, DocDate, Canceled) VALUES (1, 1, 'Z1', 'Zeta Kunde', '2026-02-01', 'N')");
            AddonFixture.Sql("INSERT INTO OVPM (DocEntry, DocNum, CardCode, CardName, DocDate, Canceled) VALUES (1, 1, 'Z1', 'Zeta Kunde', '2026-02-01', 'N')");
            AddonFixture.Sql("INSERT INTO OWOR (DocEntry, DocNum, ItemCode, Comments, Status) VALUES (1, 1, 'IZ', 'Zeta run', 'R')");
            AddonFixture.Sql("INSERT INTO OSCL (callID, customer, custmrName, subject, status) VALUES (1, 'Z1', 'Zeta Kunde', 'Broken', 1)");
            AddonFixture.Sql("INSERT INTO OCTR (ContractId, CstmrCode, CstmrName, Descriptio, Status) VALUES (1, 'Z1', 'Zeta Kunde', 'Care', 'A')");
            AddonFixture.Sql("INSERT INTO OINS (insID, customer, custmrName, internalSN, Status) VALUES (1, 'Z1', 'Zeta Kunde', 'SN1', 'A')");
            AddonFixture.Sql("INSERT INTO OHEM (empID, firstName, lastName, jobTitle) VALUES (1, 'Eva', 'Berg', 'Zeta lead')");
            AddonFixture.Sql("INSERT INTO OPCH (DocEntry, DocNum, CardCode, CardName, DocDate, DocStatus) VALUES (1, 201, 'Z1', 'Zeta Kunde', '2026-02-01', 'O')");
            CloseAll("BOY_63_02");
            Run("set BOY_63_01 BOY_2 Zeta");
            Run("click BOY_63_01 BOY_3");
            // Each type got exactly one Zeta row above, so each group header must read (1).
            var shown = Results("Customer Equipment Card (1)");
            foreach (var type in new[] { "Activities", "Business Partners", "Items", "Sales Opportunities", "Incoming Payments", "Outgoing Payments", "Production", "Service Calls", "Service Contract", "Employees" })
            {
                Assert.Contains("| " + type + " (1) |", shown);
            }

            // The purchase invoice is checked by its number 201, since its group label is not in
            // the list above.
            Assert.Contains("| 201 - ", shown);
        }

        [Fact]
        public void GoldenArrowOpensTheFoundRecord()
        {
            Search("Kunde", "6", "Alfa Kunde");
            // Clicking arrow column BOY_6b on row 0 must open form 134 on the found partner C1.
            Assert.Contains("opened: 134", Run("click BOY_63_02 BOY_5 0 BOY_6b"));
            Assert.Contains("5 edit = \"C1\"", Run("show 134"));
            CloseAll("134");
        }

        [Fact]
        public void GoldenArrowOfACustomResultRunsItsUniversalFunctionWithTheResult()
        {
            // The function's message holds $[B1SRESULT.STRING]; the arrow click must replace it
            // with the row's result string, C1 from "{CardCode}", giving "Partner C1".
            var function = AddonFixture.MessageFunction("Partner $[B1SRESULT.STRING]");
            var code = CustomSearch("Partner codes", "SELECT CardCode FROM OCRD WHERE CardName LIKE '%{SearchTerm}%'", "{CardCode}", "CardCode", function);
            Search("Kunde", "999_" + code, "C1");
            Assert.Contains("Partner C1", Run("click BOY_63_02 BOY_5 0 BOY_6b"));
        }
    }
}
