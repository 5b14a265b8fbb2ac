/*
 * Activates the menu item whose UID a function button carries as its argument, or shows a
 * translated status-bar error when that argument is empty.
 */
namespace FunctionButtons.View.FunctionExecution
{
    #region Using Directives

    using FunctionButtons.LRF;

    using SBO.UI;

    #endregion

    public static class UserDefinedMenu
    {
        public static void Execute(string targetMenuUidOrParam)
        {
            if (targetMenuUidOrParam != string.Empty)
            {
                B1MenuItem.ActivateMenuItem(targetMenuUidOrParam);
            }
            else
            {
                Notification.StatusbarError(Translation.UserDefinedMenuNeedAMenuUid);
            }
        }
    }
}
