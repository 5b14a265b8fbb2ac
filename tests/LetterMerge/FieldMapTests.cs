/*
 * Checks the merge field map seeded into [@BOY_20_BFMT] and the default selections in
 * [@BOY_20_SKA]. It also checks how a field's pre-text, its replace method and the partner's user
 * fields come out in a merged document.
 */
using Xunit;
using static Tests.LetterMerge.LetterMergeData;

namespace Tests.LetterMerge
{
    /// <summary>The merge field map the module seeds, its replace methods and the partner's user fields.</summary>
    [Collection("Addon")]
    public class FieldMapTests : IClassFixture<LetterMergeData>
    {
        [Fact]
        public void SetupSeedsTheFieldMapAndTheDefaultSelections()
        {
            Assert.Equal("68", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_20_BFMT]"));
            Assert.Equal("CardName|AL", AddonFixture.Rows("SELECT U_BOY_BPVA, U_BOY_TMET FROM [@BOY_20_BFMT] WHERE U_BOY_DOCV = '<<CardName>>'")[0]);
            Assert.Equal("4", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_20_SKA] WHERE Code BETWEEN '00000000' AND '00000003'"));
        }

        /// <summary>
        /// Merges template T4 for one partner with BOY_20 clicked first, which switches off the
        /// activity fields, and returns the merged text.
        /// </summary>
        private static string MergeFields(string cardCode)
        {
            OpenPartner(cardCode);
            Run("click 134 BOY_20_LM");
            Run("select BOY_20_LM BOY_02 T4");
            Run("click BOY_20_LM BOY_20");
            Run("click BOY_20_LM BOY_05");
            Run("close BOY_20_LM");
            Run("close 134");
            return MergedDocument();
        }

        [Fact]
        public void PreTextIsLeftOutForAnEmptyValueAndUserFieldsAreMerged()
        {
            // S1 gets a CardFName and a new user field U_Color, registered in CUFD, and the merge
            // gives "aka Sig|blue". C2 has neither value, and its result "|" shows that the
            // pre-text "aka " is dropped for an empty value.
            AddonFixture.Sql("UPDATE [@BOY_20_BFMT] SET U_BOY_PREV = 'aka ', U_BOY_TMET = 'NE' WHERE U_BOY_DOCV = '<<CardFName>>'");
            AddonFixture.Sql("ALTER TABLE OCRD ADD COLUMN U_Color NVARCHAR");
            AddonFixture.Sql("INSERT INTO CUFD (TableID, FieldID, AliasID, Descr, TypeID, EditType) VALUES ('OCRD', 90, 'Color', 'Colour', 'A', '')");
            AddonFixture.Sql("UPDATE OCRD SET CardFName = 'Sig', U_Color = 'blue' WHERE CardCode = 'S1'");
            Assert.Equal("aka Sig|blue", MergeFields("S1"));
            Assert.Equal("|", MergeFields("C2"));
        }
    }
}
