/*
 * Adds a lite-edition header menu with four entries and opens a web page when one of them is
 * clicked. CreateLiteMenuItem builds the menu. EventMenu maps the same menu UIDs to
 * UrlLaunchController calls, so a UID renamed in one method must be renamed in the other.
 */
using SBO.UI;
using SBO.UI.Events;
using Config.LRF;
using Shared.Control;

namespace Config.Controller
{
  public static class LiteController
  {
    public static void EventMenu(B1MenuEvent pVal, B1Form eventForm)
    {
      // Handles only the before-action phase of the menu event; the after-action call returns
      // here, so each click launches just once.
      if (pVal.BeforeAction == false)
        return;

      // Any menu UID not listed here falls through and does nothing.
      switch (pVal.MenuUID)
      {
        case "BOY_B1UP_LITE_USERS":
          UrlLaunchController.LaunchBuyUsers();
          break;
        
        case "BOY_B1UP_LITE_HOURS":
          UrlLaunchController.LaunchBuySupport();
          break;
        
        case "BOY_B1UP_LITE_SUGGEST":
          UrlLaunchController.LaunchSuggestAFeature();
          break;
        
        case "BOY_B1UP_LITE_FORUM":
          UrlLaunchController.LaunchForum();
          break;
      }
    }

    public static void CreateLiteMenuItem(SBO.QuariFen.AddonData addonData)
    {
      // Outside the lite edition this returns early and no menu is added.
      if (LicenseController.IsLiteEdition() == false)
        return;

      var logo = addonData.GetAddonResourceFolder() + "\\Elderix.bmp";
      // When the bitmap is missing from the add-on resource folder, an empty string is passed as
      // the logo.
      if (System.IO.File.Exists(logo) == false)
        logo = string.Empty;

      var main = B1MenuItem.MainMenu.AddMenuHeader("BOY_B1UP_LITE_HEADER",
        Translation.B1UsabilityPackageLiteEdition_, 99, logo);

      main.AddMenuItem("BOY_B1UP_LITE_USERS", Translation.BuyMoreUsers);
      main.AddMenuItem("BOY_B1UP_LITE_HOURS", Translation.BuySupportHours);
      main.AddMenuItem("BOY_B1UP_LITE_FORUM", Translation.GoToSupportForum);
      main.AddMenuItem("BOY_B1UP_LITE_SUGGEST", Translation.SuggestAFeature);
    }
  }
}
