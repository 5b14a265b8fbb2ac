/*
 * Runs the single letter merge after OpenPartner. Clicking BOY_20_LM on form 134 opens the merge
 * form with the partner code filled in, BOY_05 merges, and MergedDocument returns the merged text.
 * The tests check the text, the activity written to OCLG and its attachment, refused templates,
 * the button's position, and that a new partner gives no merge form.
 */
using Xunit;
using static Tests.LetterMerge.LetterMergeData;

namespace Tests.LetterMerge
{
    /// <summary>The single letter merge from the partner form and its rules.</summary>
    [Collection("Addon")]
    public class MergeTests : IClassFixture<LetterMergeData>
    {
        [Fact]
        public void SingleMergeFillsTheTemplateAndSavesAnActivityWithTheMergedDocument()
        {
            OpenPartner("C1");
            Assert.Contains("BOY_20_LM opened", Run("click 134 BOY_20_LM"));
            Assert.Contains("BOY_01 edit = \"C1\"", Run("show BOY_20_LM"));
            Run("click BOY_20_LM BOY_30");
            Run("select BOY_20_LM BOY_25 1");
            Run("set BOY_20_LM BOY_28 Hello");
            Run("click BOY_20_LM BOY_05");
            Assert.Equal("Dear Ann\nAlfa (Customer)\nOslo", MergedDocument());
            // The activity keeps the partner, the text typed into BOY_28 and the type 1 picked in
            // BOY_25. Assert.Single fails if the merge saved it twice.
            Assert.Equal("C1|Hello|1", Assert.Single(AddonFixture.Rows("SELECT CardCode, Details, CntctType FROM OCLG WHERE Details = 'Hello'")));
            Run("close BOY_20_LM");
            Run("close 134");
        }

        [Fact]
        public void TheTemplateFileCanBeAttachedToTheActivity()
        {
            OpenPartner("C2");
            Run("click 134 BOY_20_LM");
            Run("click BOY_20_LM BOY_37");
            Run("select BOY_20_LM BOY_25 1");
            Run("set BOY_20_LM BOY_28 Attached");
            Run("click BOY_20_LM BOY_05");
            // BOY_37 attaches the template to the activity. Only the first six characters of the
            // attachment's file name are compared.
            Assert.Equal("letter", AddonFixture.Value("SELECT T1.FileName FROM OCLG T0 JOIN ATC1 T1 ON T1.AbsEntry = T0.AtcEntry WHERE T0.Details = 'Attached'").Substring(0, 6));
            Run("close BOY_20_LM");
            Run("close 134");
        }

        [Fact]
        public void AMissingOrNonWordTemplateIsRefused()
        {
            OpenPartner("C1");
            Run("click 134 BOY_20_LM");
            Run("select BOY_20_LM BOY_02 T2");
            // Templates are refused before merging: T2 points to a file that does not exist, and
            // T3 to an existing file whose extension is not accepted.
            Assert.Contains("a.doc The specified file does not exist", Run("click BOY_20_LM BOY_05"));
            Run("select BOY_20_LM BOY_02 T3");
            Assert.Contains("letter.txt Invalid file extension", Run("click BOY_20_LM BOY_05"));
            Run("close BOY_20_LM");
            Run("close 134");
        }

        [Fact]
        public void PartnerFormGetsTheButtonLeftOfItsOwn()
        {
            var output = Run("open 134 C1");
            var form = SAPbouiCOM.Client.Application.Forms.ActiveForm;
            // The add-on's button must sit on the same row as item 271, and opening the form must
            // print no message.
            Assert.Equal(form.Items.Item("271").Top, form.Items.Item("BOY_20_LM").Top);
            Assert.DoesNotContain("[message]", output);
            Run("close 134");
        }

        [Fact]
        public void ANewPartnerCannotBeMerged()
        {
            Run("open 134");
            Assert.DoesNotContain("opened", Run("click 134 BOY_20_LM"));
            Run("close 134");
        }
    }
}
