/*
 * Checks the mailing-list configuration form: saving the API key, the result of a key that reaches
 * no service, and clearing the cached lists.
 */
using Xunit;

namespace Tests.B1MailChimp
{
    [Collection("Addon")]
    public class ConfigurationTests : IClassFixture<MailChimpData>
    {
        private readonly AddonFixture _addon;

        public ConfigurationTests(AddonFixture addon)
        {
            _addon = addon;
            MailChimpData.Reset(addon);
        }

        [Fact]
        public void ConfigurationFormSavesTheKey()
        {
            _addon.Run("menu BOY_18_CONFIG");
            _addon.Run("set BOY_18_CONF BOY_01 key-us2");
            _addon.Run("click BOY_18_CONF 1");

            Assert.Equal("key-us2", AddonFixture.Value("SELECT U_BOY_18_APIKEY FROM [@BOY_18_CONFIG] WHERE Code = 'Setup'"));
        }

        [Fact]
        public void AKeyWithoutDataCentreReachesNoServiceAndTheMappingDoesNotOpen()
        {
            _addon.Run("menu BOY_18_CONFIG");
            _addon.Run("set BOY_18_CONF BOY_01 nokey");
            // nokey fails before anything reaches the service: the listener records no call, and
            // the mapping form never opens.
            _addon.Run("click BOY_18_CONF 1");

            Assert.Contains("Invalid configuration please make sure the API key is correct", _addon.Run("click BOY_18_CONF BOY_06"));
            Assert.StartsWith("[error]", _addon.Run("show BOY_18_MERGETAGS"));
            Assert.Empty(MailChimpData.Service.Calls);
        }

        [Fact]
        public void ClearCacheMakesTheListsBeReadAgain()
        {
            // Opening the subscriber form reads the lists once and caches them. L2 is added only
            // after that.
            _addon.Run("menu BOY_18_SUBR");
            MailChimpData.Service.Lists["L2"] = "Offers";
            _addon.Run("menu BOY_18_CONFIG");

            Assert.Contains("Cache cleared", _addon.Run("click BOY_18_CONF BOY_04"));
            _addon.Run("close BOY_18_ADDSUB");
            _addon.Run("menu BOY_18_SUBR");
            Assert.Contains("(L1=Newsletter, L2=Offers)", _addon.Run("show BOY_18_ADDSUB"));
            // There are two lists calls, one before the cache is cleared and one after, which is
            // the one that finds L2.
            Assert.Equal(2, MailChimpData.Service.Calls.FindAll(c => c.StartsWith("lists")).Count);
        }
    }
}
