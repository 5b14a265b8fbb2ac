/*
 * Checks that opening the partner form adds the add-on's block to the contact persons pane. The
 * block must sit 10 pixels under item 115, with BOY_04_3 lower than BOY_04_2, and opening the form
 * must raise no message.
 */
using SAPbouiCOM;
using Xunit;

namespace Tests.B1MailChimp
{
    [Collection("Addon")]
    public class PartnerFormTests : IClassFixture<MailChimpData>
    {
        private readonly AddonFixture _addon;

        public PartnerFormTests(AddonFixture addon)
        {
            _addon = addon;
            MailChimpData.Reset(addon);
        }

        [Fact]
        public void ContactPersonsPaneGetsTheMailChimpBlockBelowSetAsDefault()
        {
            var output = _addon.Run("open 134 L1");
            var items = Client.Application.Forms.ActiveForm.Items;
            // For example, if item 115 has Top 200 and Height 19, BOY_04_2 must have Top 229.
            Assert.Equal(items.Item("115").Top + items.Item("115").Height + 10, items.Item("BOY_04_2").Top);
            Assert.True(items.Item("BOY_04_3").Top > items.Item("BOY_04_2").Top);
            Assert.DoesNotContain("[message]", output);
            // The form is closed so later tests in the shared collection don't start with it open.
            _addon.Run("close 134");
        }
    }
}
