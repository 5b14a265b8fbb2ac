using System.Linq;
using SAPbouiCOM;
using Xunit;

namespace Tests.DefaultData
{
    /// <summary>
    /// 035's quick-create forms, opened by End in a client form's code field, raise their loaded
    /// events with the form; the module fills the form's user data sources.
    /// </summary>
    [Collection("Addon")]
    public class QuickCreateTests : IClassFixture<DefaultDataCompany>
    {
        private readonly AddonFixture _addon;

        public QuickCreateTests(AddonFixture addon, DefaultDataCompany company)
        {
            _addon = addon;
        }

        /// <summary>Opens a client form, presses End (character 35) in its item and returns the quick-create form's data sources.</summary>
        private UserDataSources PressEnd(string formType, string item)
        {
            _addon.Run("open " + formType);
            _addon.Run("key " + Client.Application.Forms.ActiveForm.UniqueID + " " + item + " 35");
            var quickCreate = Client.Application.Forms.ActiveForm;
            _addon.Run("close " + quickCreate.UniqueID);
            _addon.CloseAll(formType);
            return quickCreate.DataSources.UserDataSources;
        }

        [Theory]
        [InlineData("134", "5", "100")]
        [InlineData("141", "4", "101")]
        public void BusinessPartnerFormGetsTheDefaults(string formType, string item, string group)
        {
            _addon.Configure("select BOY_56 100", "select BOY_57 0", "select BOY_58 EUR", "set BOY_64 5");
            var sources = PressEnd(formType, item);

            Assert.Equal(group, sources.Item("BOY_23_11U").ValueEx);
            Assert.Equal("Y", sources.Item("BOY_23_60").ValueEx);
            Assert.Equal("EUR", sources.Item("BOY_23_64U").ValueEx);
            Assert.Equal("5", sources.Item("BOY_23_54U").ValueEx);
        }

        [Fact]
        public void ItemFormGetsTheDefaults()
        {
            _addon.Configure("click BOY_36_1", "select BOY_12 I", "set BOY_21 N", "set BOY_26 Box", "set BOY_28 12", "set BOY_31 6", "select BOY_18 S1");
            var sources = PressEnd("150", "5");

            Assert.Equal("N|Y|Box|12|6|S1", string.Join("|", new[] { "07", "51", "35", "37", "40", "46" }.Select(i => sources.Item("BOY_23_" + i).ValueEx)));
        }
    }
}
