/*
 * Checks the merge-tag pane of the configuration form. Each test resets the data, opens the
 * configuration, switches to the merge-tag pane and picks list L1 before working on the first grid
 * row. One test sets a table and a field and checks that saving writes list, field, table and
 * merge tag to the user table. The other checks that a field name is tested against the chosen
 * table.
 */
using Xunit;

namespace Tests.B1MailChimp
{
    [Collection("Addon")]
    public class MergeTagTests : IClassFixture<MailChimpData>
    {
        private readonly AddonFixture _addon;

        public MergeTagTests(AddonFixture addon)
        {
            _addon = addon;
            // Reset comes before the menu is opened, so the form is loaded over freshly reset
            // data.
            MailChimpData.Reset(addon);
            _addon.Run("menu BOY_18_CONFIG");
            _addon.Run("click BOY_18_CONF BOY_06");
            _addon.Run("select BOY_18_MERGETAGS BOY_6 L1");
        }

        [Fact]
        public void MappingSavesTheFieldOfEachMergeTag()
        {
            _addon.Run("select BOY_18_MERGETAGS BOY_1 0 BOY_4 2");
            _addon.Run("set BOY_18_MERGETAGS BOY_1 0 BOY_5 Name");
            _addon.Run("click BOY_18_MERGETAGS 1");

            // Rows joins each row's columns with '|' in SELECT order, so the single expected row
            // reads list, field, table, merge tag.
            Assert.Equal(new[] { "L1|Name|2|FNAME" }, AddonFixture.Rows("SELECT U_BOY_18_LIST, U_BOY_18_FIELD, U_BOY_18_TABLE, U_BOY_18_MERGETAG FROM [@BOY_18_MERGETAGS]"));
        }

        [Fact]
        public void FieldNamesAreCheckedOnTheirTable()
        {
            _addon.Run("select BOY_18_MERGETAGS BOY_1 0 BOY_4 2");

            // The quotes pass "Card Name" as one value with its space, and the error echoes that
            // name back.
            Assert.Contains("Invalid field name supplied: Card Name", _addon.Run("set BOY_18_MERGETAGS BOY_1 0 BOY_5 \"Card Name\""));
            Assert.Contains("Invalid field name supplied", _addon.Run("set BOY_18_MERGETAGS BOY_1 0 BOY_5 NoSuchField"));
        }
    }
}
