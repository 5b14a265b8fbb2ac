/*
 * A single merge opened through OpenPartner with "Bob" must preselect contact 2 in BOY_35 and
 * address the merged letter "Dear Bob" instead of the partner's other contact.
 */
using Xunit;
using static Tests.LetterMerge.LetterMergeData;

namespace Tests.LetterMerge
{
    [Collection("Addon")]
    public class ContactPersonMergeTests : IClassFixture<LetterMergeData>
    {
        [Fact]
        public void SingleMergeForThePartnersContactPersonAddressesThatPerson()
        {
            OpenPartner("C1", "Bob");
            Run("click 134 BOY_20_LM");
            var form = Run("show BOY_20_LM");
            Run("click BOY_20_LM BOY_30");
            Run("select BOY_20_LM BOY_25 1");
            Run("set BOY_20_LM BOY_28 ForBob");
            Run("click BOY_20_LM BOY_05");
            Run("close BOY_20_LM");
            Run("close 134");

            Assert.Contains("BOY_35 combobox = \"2\"", form);
            Assert.Equal("Dear Bob\nAlfa (Customer)\nOslo", MergedDocument());
        }
    }
}
