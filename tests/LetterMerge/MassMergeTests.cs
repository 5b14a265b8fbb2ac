/*
 * Runs the mass letter merge through its form's typed client commands and checks both the single
 * merged document it leaves in the attachments folder and the activities it writes to OCLG. It
 * also checks that clicking the merge button with no partner ticked only reports a message.
 */
using Xunit;
using static Tests.LetterMerge.LetterMergeData;

namespace Tests.LetterMerge
{
    /// <summary>The mass letter merge over a selection of partners and its rules.</summary>
    [Collection("Addon")]
    public class MassMergeTests : IClassFixture<LetterMergeData>
    {
        [Fact]
        public void MassMergeJoinsOnePagePerPartnerAndSavesAnActivityEach()
        {
            Assert.Contains("BOY_20_MLM opened", Run("menu BOY_20_02"));
            Run("select BOY_20_MLM BOY_19 00000000");
            Run("click BOY_20_MLM BOY_17");
            Run("select BOY_20_MLM BOY_21 1");
            Run("set BOY_20_MLM BOY_28 Mass");
            // The text set in BOY_28 just above ("Mass") is what the OCLG count below filters on
            // in Details.
            Run("click BOY_20_MLM BOY_10");

            // 27 customers: a first Word document of 25 letters and a second of 2, joined in order.
            var pages = MergedDocument().Split('\f');
            // The seeded customers are C1, C2 and X10 to X34 (25), giving 27 pages split on form
            // feeds; vendor S1 gets no page.
            Assert.Equal(27, pages.Length);
            // C1's contact Ann, card type C shown as Customer, and city Oslo from its bill-to
            // address B1.
            Assert.Equal("Dear Ann\nAlfa (Customer)\nOslo", pages[0]);
            // X34 has no contact person, so the name field merges as empty.
            Assert.StartsWith("Dear \nXeno 34", pages[26]);
            Assert.Equal("27", AddonFixture.Value("SELECT COUNT(DISTINCT CardCode) FROM OCLG WHERE Details = 'Mass'"));
            Run("close BOY_20_MLM");
        }

        [Fact]
        public void NothingIsMergedWithoutATickedPartner()
        {
            Run("menu BOY_20_02");
            Assert.Contains("No Business Partners selected for merge", Run("click BOY_20_MLM BOY_10"));
            Run("close BOY_20_MLM");
        }
    }
}
