/*
 * Holds the menu ID shared by the context-menu entry and the menu-click handler.
 */
namespace PLDExtensions
{
    public struct MenuItems
    {
        public const string MinimizeAll = "BOY_PLD_MINIMIZE";
    }
}
