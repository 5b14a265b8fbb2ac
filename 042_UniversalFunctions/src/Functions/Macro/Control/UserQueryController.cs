/*
 * Opens a user query from its numeric id by activating the menu item SBO.UI returns for it. It
 * shows the same status-bar error when no item is found or when parsing or activation throws.
 */
using System;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class UserQueryController
    {
        public static void UserQueryCommand(string arguments)
        {
            try
            {
                var menuItem = SBO.UI.B1MenuItem.GetMenuItemForUserQuery(Convert.ToInt32(arguments));
                if (menuItem == null)
                {
                    SBO.UI.Notification.StatusbarError(LRF.Translation.UnableToLaunchUserqueryWithProvidedUserqueryId);
                    return;
                }
                menuItem.Activate();
            }
            catch (Exception)
            {
                SBO.UI.Notification.StatusbarError(LRF.Translation.UnableToLaunchUserqueryWithProvidedUserqueryId);
            }
        }
    }
}
