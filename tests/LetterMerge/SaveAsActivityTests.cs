/*
 * The first click on BOY_20 unticks "Save as activity" and disables BOY_28. A second click ticks
 * it again, so the typed text and the type chosen in BOY_25 must reach exactly one activity in
 * OCLG for C2.
 */
using Xunit;
using static Tests.LetterMerge.LetterMergeData;

namespace Tests.LetterMerge
{
    /// <summary>The single letter merge's "Save as activity" tick switches the activity fields.</summary>
    [Collection("Addon")]
    public class SaveAsActivityTests : IClassFixture<LetterMergeData>
    {
        [Fact]
        public void TickedAgainTheActivityFieldsTakeTheActivity()
        {
            OpenPartner("C2", "");
            Run("click 134 BOY_20_LM");
            Run("click BOY_20_LM BOY_20");
            var unticked = Run("show BOY_20_LM");
            Run("click BOY_20_LM BOY_20");
            Run("select BOY_20_LM BOY_25 1");
            Run("set BOY_20_LM BOY_28 Ticked");
            Run("click BOY_20_LM BOY_05");
            MergedDocument();
            Run("close BOY_20_LM");
            Run("close 134");

            Assert.Contains("BOY_28 edit (disabled)", unticked);
            Assert.Equal("C2|Ticked", Assert.Single(AddonFixture.Rows("SELECT CardCode, Details FROM OCLG WHERE Details = 'Ticked'")));
        }
    }
}
