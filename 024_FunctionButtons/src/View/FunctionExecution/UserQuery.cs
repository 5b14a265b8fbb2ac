/*
 * Opens a user query by turning the given text into a number, finding the menu item for it and
 * activating that item. A status bar error is shown when the text is empty, when no item is found,
 * or when conversion or lookup throws.
 */
using System;
using FunctionButtons.LRF;
using SBO.UI;

namespace FunctionButtons.View.FunctionExecution
{
    public static class UserQuery
    {
        /// <summary>
        /// Executes a user query
        /// </summary>
        /// <param name="targetMenuUidOrParam">The menu uid of the user query</param>
        public static void Execute(string targetMenuUidOrParam)
        {
            if (targetMenuUidOrParam != String.Empty)
            {
                try
                {
                    // Convert.ToInt32 throws on non-numeric text such as "abc"; the catch below
                    // adds that message to the error.
                    var item = B1MenuItem.GetMenuItemForUserQuery(Convert.ToInt32(targetMenuUidOrParam));

                    if (item != null)
                        item.Activate();
                    else
                        Notification.StatusbarError(Translation.UserDefinedMenuNeedAMenuUid);
                }
                catch (Exception e)
                {
                    Notification.StatusbarError(string.Format("{0} ({1})", Translation.UserDefinedMenuNeedAMenuUid, e.Message));
                }
            }
            else
            {
                Notification.StatusbarError(Translation.UserDefinedMenuNeedAMenuUid);
            }
        }
    }
}
