/*
 * Menu item identifiers for the configuration overview, the mode switches, categories, user groups
 * and the right-click submenu; ConfigCategories equals Udo.ConfigurationCategories.
 */
namespace Shared
{
    public struct Menuitems
    {
        public const string ConfigurationOverview = "BOY_B1UP_RCCOV";
        public const string SwitchToSubmenuMode = "BOY_B1UP_RCSTSM";
        public const string SwitchToConfigurationMode = "BOY_B1UP_RCSTCM";
        public const string ConfigCategories = "BOY_B1UP_CONFIGCATE";
        public const string Usergroups = "BOY_B1UP_SHARED";
        public const string RightClickSubmenu = "BOY_B1UP_RCSUB";
    }
}
