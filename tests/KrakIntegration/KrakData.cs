using SAPbouiCOM;

// 017 creates the directory module beside Shared and Quick Create, whose business partner form it adds to.
[assembly: Tests.AddonModule(typeof(Shared.Module), "KrakIntegration")]
[assembly: Tests.AddonModule(typeof(QuickCreate.Module), "KrakIntegration")]
[assembly: Tests.AddonModule(typeof(KrakIntegration.Module), "KrakIntegration")]

namespace Tests.KrakIntegration
{
    /// <summary>
    /// Once the add-on runs: the directory stand-in, the settings pointed at it, a customer group for
    /// the quick-create form and quick create switched on for business partners.
    /// </summary>
    public sealed class KrakData
    {
        private static KrakDirectory _directory;

        public KrakData()
        {
            new AddonFixture();
            if (_directory != null)
            {
                return;
            }

            _directory = new KrakDirectory();
            _directory.PointSettingsHere();
            AddonFixture.Sql("INSERT INTO OCRG (GroupCode, GroupName, GroupType) VALUES (100, 'Customers', 'C')");
            global::QuickCreate.Control.ConfigurationController.UpdateConfiguration(new global::QuickCreate.Model.Configuration(new global::QuickCreate.Model.ConfigurationBp(true, false), new global::QuickCreate.Model.ConfigurationItem(false)));
        }

        /// <summary>
        /// Sets the directory configuration through its form (menu BOY_24_01): user, password, product
        /// and the check boxes given (BOY_24_01 phone is code, BOY_24_09 company search, BOY_24_10
        /// phone search, BOY_24_11 number on partner add) ticked, the others unticked.
        /// </summary>
        public static string Configure(AddonFixture addon, string product, params string[] ticked)
        {
            addon.Run("menu BOY_24_01");
            addon.Run("set BOY_24_02 BOY_24_05 krak");
            addon.Run("set BOY_24_02 BOY_24_06 hemmelig");
            addon.Run("set BOY_24_02 BOY_24_08 " + product);
            foreach (var box in new[] { "BOY_24_01", "BOY_24_09", "BOY_24_10", "BOY_24_11" })
            {
                var check = (CheckBox)Client.Application.Forms.ActiveForm.Items.Item(box).Specific;
                if (check.Checked != System.Array.IndexOf(ticked, box) >= 0)
                {
                    addon.Run("click BOY_24_02 " + box);
                }
            }

            var output = addon.Run("click BOY_24_02 1");
            addon.Run("close BOY_24_02");
            return output;
        }

        /// <summary>
        /// Opens the quick-create business partner form as the user does: End (character 35) in the
        /// code of a new partner.
        /// </summary>
        public static void OpenQuickCreate(AddonFixture addon)
        {
            addon.Run("open 134");
            addon.Run("key " + Client.Application.Forms.ActiveForm.UniqueID + " 5 35");
        }
    }
}
