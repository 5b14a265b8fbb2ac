using System;
using System.Linq;
using System.Reflection;
using QuickCreate.View;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace Tests.DefaultData
{
    /// <summary>
    /// 035's quick-create forms raise their loaded events with the form; the module fills the
    /// form's user data sources. The tests raise the events on a form with those data sources.
    /// </summary>
    [Collection("Addon")]
    public class QuickCreateTests : IClassFixture<DefaultDataCompany>
    {
        private readonly AddonFixture _addon;

        public QuickCreateTests(AddonFixture addon, DefaultDataCompany company)
        {
            _addon = addon;
        }

        private static Form Raise(Type formClass, string eventName, string sources, params object[] more)
        {
            var form = Client.Application.Forms.AddEx(new FormCreationParams { UniqueID = "QC" + Guid.NewGuid().ToString("N").Substring(0, 8), FormType = formClass.Name });
            foreach (var uid in sources.Split(' '))
            {
                form.DataSources.UserDataSources.Add(uid, BoDataType.dt_LONG_TEXT, 254).ValueEx = "55";
            }

            var handler = (Delegate)formClass.GetField(eventName, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            handler.DynamicInvoke(new object[] { new B1Form(form.UniqueID) }.Concat(more).ToArray());
            return form;
        }

        [Theory]
        [InlineData(BoCardTypes.cLid, "100")]
        [InlineData(BoCardTypes.cSupplier, "55")]
        public void BusinessPartnerFormGetsTheDefaults(BoCardTypes cardType, string group)
        {
            _addon.Configure("select BOY_56 100", "select BOY_57 0", "select BOY_58 EUR", "set BOY_64 5");
            var form = Raise(typeof(QuickCreateBusinessPartnerForm), "FormBusinessPartnerLoadedEvent",
                "BOY_23_11U BOY_23_60 BOY_23_64U BOY_23_70U BOY_23_71U BOY_23_47 BOY_23_48 BOY_23_49 BOY_23_50 BOY_23_51U BOY_23_52 BOY_23_53 BOY_23_54U BOY_23_55U BOY_23_56 BOY_23_57 BOY_23_58 BOY_23_59", cardType);
            var sources = form.DataSources.UserDataSources;

            Assert.Equal(group, sources.Item("BOY_23_11U").ValueEx);
            Assert.Equal("Y", sources.Item("BOY_23_60").ValueEx);
            Assert.Equal("EUR", sources.Item("BOY_23_64U").ValueEx);
            Assert.Equal("5", sources.Item("BOY_23_54U").ValueEx);
        }

        [Fact]
        public void ItemFormGetsTheDefaults()
        {
            _addon.Configure("click BOY_36_1", "select BOY_12 I", "set BOY_21 N", "set BOY_26 Box", "set BOY_28 12", "set BOY_31 6", "select BOY_18 S1");
            var form = Raise(typeof(QuickCreateItemForm), "FormItemLoadedEvent",
                string.Join(" ", Enumerable.Range(6, 3).Concat(Enumerable.Range(30, 22)).Select(i => "BOY_23_" + i.ToString("00"))));
            var sources = form.DataSources.UserDataSources;

            Assert.Equal("N|Y|Box|12|6|S1", string.Join("|", new[] { "07", "51", "35", "37", "40", "46" }.Select(i => sources.Item("BOY_23_" + i).ValueEx)));
        }
    }
}
