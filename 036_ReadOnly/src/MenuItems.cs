/*
 * Holds the menu uid used to add, handle and remove the read-only right-click entry.
 */
namespace ReadOnly
{
    public class MenuItems
    {
        public const string MakeReadOnly = "BOY_A2_MENUREADONLY";
    }
}
