/*
 * Checks that the search result limit saved on configuration form BOY_63_03 is stored in row
 * 'Setup' of [@BOY_63_CONFIG] and caps the number of results, and that a limit of zero is refused.
 */
using Xunit;
using static Tests.B1Search.SearchData;

namespace Tests.B1Search
{
    /// <summary>The configuration form: the search result limit.</summary>
    [Collection("Addon")]
    public class ConfigurationTests : IClassFixture<SearchData>
    {
        private static string Limit()
        {
            return AddonFixture.Value("SELECT U_BOY_63_SRL FROM [@BOY_63_CONFIG] WHERE Code = 'Setup'");
        }

        [Fact]
        public void ResultLimitIsSavedAndLimitsTheResults()
        {
            CloseAll("BOY_63_03");
            Assert.Contains("BOY_63_03 opened", Run("menu BOY_63_CONFIG"));
            Run("set BOY_63_03 BOY_0 1");
            Run("click BOY_63_03 1");
            Assert.Equal("1", Limit());

            // Elsewhere Alfa matches two partners, C1 and S1; with the limit at 1 the group shows
            // only one.
            Assert.Contains("| Business Partners (1) |", Search("Alfa", "6", "Business Partners (1)"));

            // Sets the limit back to 100, since the table is shared with the other search tests.
            Run("set BOY_63_03 BOY_0 100");
            Run("click BOY_63_03 1");
            CloseAll("BOY_63_03");
        }

        [Fact]
        public void ResultLimitMustBePositive()
        {
            CloseAll("BOY_63_03");
            Run("menu BOY_63_CONFIG");
            var before = Limit();
            Run("set BOY_63_03 BOY_0 0");
            Assert.Contains("Search result limit should be bigger than 0!", Run("click BOY_63_03 1"));
            Assert.Equal(before, Limit());
            CloseAll("BOY_63_03");
        }
    }
}
