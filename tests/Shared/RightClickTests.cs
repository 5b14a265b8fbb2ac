/*
 * Checks that picking the submenu style entry switches the current user's right-click style and
 * moves where the add-on's right-click entries hang. Before the pick, the user is in configuration
 * mode, entries sit under the Edit top menu and the entry BOY_B1UP_RCSTSM exists. Afterwards the
 * manager row in OUSR stores 2, that entry is replaced by BOY_B1UP_RCSTCM, and entries hang under
 * BOY_B1UP_RCSUB.
 */
using SBO.UI;
using Shared.Control;
using Shared.Model;
using Xunit;

namespace Tests.Shared
{
    [Collection("Addon")]
    public class RightClickTests
    {
        private readonly AddonFixture _addon;

        public RightClickTests(AddonFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void SwitchingToSubmenuStoresTheStyleAndMovesEntriesIntoTheSubmenu()
        {
            Assert.Equal(UserRightClickStyle.ConfigurationMode, UserRightClickStyleController.GetRightClickStyleForCurrentUser());
            Assert.Equal(B1MenuItem.TopmenuSections.Edit.Uid, RightClickController.GetRightClickMenuItemParent().Uid);
            Assert.True(Connection.SboApplication.Menus.Exists("BOY_B1UP_RCSTSM"));

            _addon.Run("menu BOY_B1UP_RCSTSM");

            Assert.Equal("2", AddonFixture.Value("SELECT U_BOY_B1UP_RCS FROM OUSR WHERE USER_CODE = 'manager'"));
            Assert.False(Connection.SboApplication.Menus.Exists("BOY_B1UP_RCSTSM"));
            Assert.True(Connection.SboApplication.Menus.Exists("BOY_B1UP_RCSTCM"));
            Assert.Equal("BOY_B1UP_RCSUB", RightClickController.GetRightClickMenuItemParent().Uid);
        }
    }
}
