/*
 * Adds the add-on header with a configuration overview entry under the Edit menu section. It then
 * uses the current user's right-click style to decide where configuration right-click entries go.
 * In configuration mode the header gets an option to move them into the submenu, and the Edit
 * section itself is returned as their parent. In submenu mode the header gets the opposite option
 * and is returned itself.
 */
using static SBO.QuariFen.Addon;
using SBO.UI;
using Shared.LRF;
using Shared.Model;

namespace Shared.Control
{
    public static class RightClickController
    {
        /// <summary>
        /// Get right click main menu item, if not created it gets created
        /// </summary>
        /// <returns></returns>
        public static B1MenuItem GetRightClickMenuItemParent()
        {
            var currentSetting = UserRightClickStyleController.GetRightClickStyleForCurrentUser();
            var resourceFolder = AddonData.GetAddonResourceFolder();
            var iconPath = string.Format(@"{0}\b1up_design.bmp", resourceFolder);
            var menuItem = B1MenuItem.TopmenuSections.Edit.AddMenuHeader("BOY_B1UP_RCSUB", Translation.B1UsabilityPackage, iconPath);


            var infoIconPath = string.Format(@"{0}\info.bmp", resourceFolder);
            menuItem.AddMenuItem("BOY_B1UP_RCCOV", Translation.ConfigurationOverview, infoIconPath);

            switch (currentSetting)
            {
                case UserRightClickStyle.ConfigurationMode:
                    {
                        AddSwitchToSubmenuOption(menuItem);
                        return B1MenuItem.TopmenuSections.Edit;
                    }
                case UserRightClickStyle.SubmenuMode:
                    {
                        AddSwitchToConfigurationMode(menuItem);
                        return menuItem;
                    }
                default:
                   // Any other style throws after the header and the overview entry have already
                   // been added.
                   throw new System.ArgumentOutOfRangeException();
            }
        }

        public static void AddSwitchToSubmenuOption(B1MenuItem menuItem)
        {
            var resourceFolder = AddonData.GetAddonResourceFolder();
            var iconPath = string.Format(@"{0}\move_in.bmp", resourceFolder);
            menuItem.AddMenuItem("BOY_B1UP_RCSTSM", Translation.MoveConfigurationRightClicksIntoThisSubMenu, iconPath);
        }

        public static void AddSwitchToConfigurationMode(B1MenuItem menuItem)
        {
            var resourceFolder = AddonData.GetAddonResourceFolder();
            var iconPath = string.Format(@"{0}\move_out.bmp", resourceFolder);
            menuItem.AddMenuItem("BOY_B1UP_RCSTCM", Translation.MoveConfigurationRightClicksOutOfThisSubMenu, iconPath);
        }
    }
}
