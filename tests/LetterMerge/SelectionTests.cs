/*
 * Saves a partner selection template from BOY_20_FSK and checks both the stored query and the
 * partners it hands to the mass merge grid. A template without a name must be refused.
 */
using Xunit;
using static Tests.LetterMerge.LetterMergeData;

namespace Tests.LetterMerge
{
    /// <summary>Business-partner selection templates behind the mass merge form.</summary>
    [Collection("Addon")]
    public class SelectionTests : IClassFixture<LetterMergeData>
    {
        [Fact]
        public void ASelectionTemplateIsSavedAndItsPartnersGoToTheMassForm()
        {
            Run("menu BOY_20_02");
            Assert.Contains("BOY_20_FSK opened", Run("click BOY_20_MLM BOY_12"));
            // Choosing S in BOY_20_12 limits the selection, so the saved query holds a WHERE
            // clause and the grid shows S1 but not C1.
            Run("select BOY_20_FSK BOY_20_12 S");
            Run("set BOY_20_FSK BOY_20_21 Vendors");
            Assert.Contains("New template saved with the name: Vendors", Run("click BOY_20_FSK BOY_20_15"));
            Assert.Contains("WHERE", AddonFixture.Value("SELECT U_BOY_20_SKSQ FROM [@BOY_20_SKA] WHERE Name = 'Vendors'"));
            Run("click BOY_20_FSK BOY_20_33");
            Run("click BOY_20_FSK BOY_20_35");
            var grid = Run("show BOY_20_MLM");
            Assert.Contains("S1", grid);
            Assert.DoesNotContain("C1", grid);
            Run("close BOY_20_MLM");
        }

        [Fact]
        public void ASelectionTemplateNeedsAName()
        {
            Run("menu BOY_20_02");
            Run("click BOY_20_MLM BOY_12");
            Assert.Contains("A template must have a name in order to be saved", Run("click BOY_20_FSK BOY_20_15"));
            Run("close BOY_20_FSK");
            Run("close BOY_20_MLM");
        }
    }
}
