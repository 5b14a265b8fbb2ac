/*
 * Checks toolbar form BOY_63_01. Choosing a type in button combo BOY_3 opens the search form with
 * results and resets the toolbar, and its menu reopens the toolbar after it is closed. Custom
 * searches appear in the combo as 999_ plus their code, and the toolbar's right-click menu opens
 * the configuration.
 */
using Xunit;
using static Tests.B1Search.SearchData;

namespace Tests.B1Search
{
    /// <summary>The search toolbar: opened at startup and by its menu, its search types, its right click.</summary>
    [Collection("Addon")]
    public class ToolbarTests : IClassFixture<SearchData>
    {
        [Fact]
        public void ToolbarSearchTypeOpensTheSearchFormWithItsResults()
        {
            CloseAll("BOY_63_02");
            Assert.Contains("6=Business Partners", Run("show BOY_63_01"));
            Run("set BOY_63_01 BOY_2 Alfa");
            // Choosing type 6 runs the search at once; no separate click is needed.
            Assert.Contains("BOY_63_02 opened", Run("select BOY_63_01 BOY_3 6"));
            var shown = Results("Alfa Kunde");
            Assert.Contains("| Business Partners (2) | C1 - Alfa Kunde", shown);
            Assert.Contains("S1 - Alfa Lev", shown);
            // The toolbar's text is cleared and its combo set back to a normal search.
            Assert.Contains("BOY_2 edit = \"\"", Run("show BOY_63_01"));
            Assert.Contains("BOY_3 buttoncombo = \"0\"", Run("show BOY_63_01"));
        }

        [Fact]
        public void MenuOpensTheClosedToolbar()
        {
            Run("close BOY_63_01");
            Assert.Contains("BOY_63_01 opened", Run("menu BOY_63_01"));
        }

        [Fact]
        public void CustomSearchRunsFromTheToolbar()
        {
            var code = CustomSearch("Invoices by remark", "SELECT DocNum FROM OINV WHERE Comments LIKE '%{SearchTerm}%' ORDER BY DocNum", "Invoice {DocNum}");
            // The SQL orders by DocNum, so of the two invoices whose remark holds Gamma, 101 is
            // listed first.
            var shown = Search("Gamma", "999_" + code, "Invoice 102");
            Assert.Contains("| Invoices by remark (2) | Invoice 101", shown);
        }

        [Fact]
        public void RightClickOffersTheConfigurationToSuperUsers()
        {
            CloseAll("BOY_63_03");
            // Right-clicks the toolbar and chooses BOY_63_CONFIGR, which must open form BOY_63_03.
            Assert.Contains("BOY_63_03 opened", AddonFixture.RightClickAndChoose("", "BOY_63_CONFIGR", "BOY_63_01"));
            CloseAll("BOY_63_03");
        }
    }
}
