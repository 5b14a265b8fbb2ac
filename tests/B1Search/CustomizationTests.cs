/*
 * Tests custom searches defined on form BOY_63_SC, which is opened from the configuration form. A
 * new search gets a code starting with SD-0, appears on the toolbar as 999_ plus that code, and
 * runs its SQL with {SearchTerm} replaced. Incomplete entries are refused before anything is
 * saved, and predefined searches can be neither removed nor duplicated.
 */
using Xunit;
using static Tests.B1Search.SearchData;

namespace Tests.B1Search
{
    /// <summary>The search customization form (UDO BOY_63_SCONFIG): custom SQL searches and the predefined ones.</summary>
    [Collection("Addon")]
    public class CustomizationTests : IClassFixture<SearchData>
    {
        private static void OpenCustomization()
        {
            // Both forms are closed first, so the menu and the BOY_2 click open fresh ones.
            CloseAll("BOY_63_SC");
            CloseAll("BOY_63_03");
            Run("menu BOY_63_CONFIG");
            Assert.Contains("BOY_63_SC opened", Run("click BOY_63_03 BOY_2"));
        }

        [Fact]
        public void CustomSearchIsAddedOnTheFormAndRunsItsSql()
        {
            OpenCustomization();
            Run("menu 1282");
            Run("set BOY_63_SC BOY_5 \"Partners by code\"");
            Run("set BOY_63_SC BOY_10 Partners");
            // The SQL keeps {SearchTerm} as a placeholder, and the result string below names
            // columns of the query's result in braces.
            Run("set BOY_63_SC BOY_15 \"SELECT CardCode, CardName FROM OCRD WHERE CardCode LIKE '{SearchTerm}%' AND CardType = 'C'\"");
            Run("set BOY_63_SC BOY_18 \"{CardCode}: {CardName}\"");
            Run("click BOY_63_SC 1");
            var code = AddonFixture.Value("SELECT Code FROM [@BOY_63_SCONFIG] WHERE Name = 'Partners by code'");
            Assert.StartsWith("SD-0", code);
            CloseAll("BOY_63_SC");

            // The toolbar offers it at once.
            Assert.Contains("999_" + code + "=Partners by code", Run("show BOY_63_01"));
            // Searching "C" turns the filter into LIKE 'C%' for customers only, so three rows come
            // back under "Partners (3)", each shown as code and name, for example "C1: Alfa
            // Kunde"; S1 does not start with C.
            var shown = Search("C", "999_" + code, "C3: Alfa Paused");
            Assert.Contains("| Partners (3) | C1: Alfa Kunde", shown);
            Assert.DoesNotContain("S1", shown);
        }

        [Fact]
        public void NameGroupSqlAndResultStringMustBeFilled()
        {
            OpenCustomization();
            Run("menu 1282");
            Run("set BOY_63_SC BOY_5 Unfinished");
            // With only the name set the first check fails; with the group set the empty SQL and
            // result string fail the second, and the count below proves neither attempt saved a
            // row.
            Assert.Contains("Code, Name and Group name need to be filled!", Run("click BOY_63_SC 1"));
            Run("set BOY_63_SC BOY_10 Unfinished");
            Assert.Contains("Result String and SQL are mandatory!", Run("click BOY_63_SC 1"));
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_63_SCONFIG] WHERE Name = 'Unfinished'"));
            CloseAll("BOY_63_SC");
        }

        [Fact]
        public void PredefinedSearchCannotBeRemovedOrDuplicated()
        {
            OpenCustomization();
            Run("menu 1281");
            // Menu 1281, SD-006 in BOY_4 and a click on 1 load the predefined search, as the name
            // in BOY_5 shows.
            Run("set BOY_63_SC BOY_4 SD-006");
            Run("click BOY_63_SC 1");
            Assert.Contains("BOY_5 edit = \"Business Partners\"", Run("show BOY_63_SC"));
            Assert.Contains("You cannot remove predefined configurations!", Run("menu 1283"));
            Assert.Contains("You cannot duplicate predefined configurations!", Run("menu 1287"));
            Assert.Equal("1", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_63_SCONFIG] WHERE Code = 'SD-006'"));
            CloseAll("BOY_63_SC");
        }
    }
}
