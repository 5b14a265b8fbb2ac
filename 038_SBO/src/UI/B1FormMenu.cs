/*
 * Wraps a SAPbouiCOM Menus collection and creates popup headers, plain string items and separators
 * in it through B1MenuItem.CreateMenuItem.
 */
using System;
using SAPbouiCOM;

namespace SBO.UI
{
    public class B1FormMenu
    {
        private readonly Menus _innerMenu;

        public B1FormMenu(Menus innerMenu)
        {
            _innerMenu = innerMenu;
        }

        public B1MenuItem AddMenuHeader(string menuUid, string title, int position, string image)
        {
            return B1MenuItem.CreateMenuItem(menuUid, title, image, position, BoMenuType.mt_POPUP, _innerMenu);
        }

        /// <summary>
        /// Overloads without a position pass -1 and those without an image pass String.Empty, so
        /// every header call ends in the four-argument overload.
        /// </summary>
        public B1MenuItem AddMenuHeader(string menuUid, string title, string image)
        {
            return AddMenuHeader(menuUid, title, -1, image);
        }

        public B1MenuItem AddMenuHeader(string menuUid, string title, int position)
        {
            return AddMenuHeader(menuUid, title, position, String.Empty);
        }

        public B1MenuItem AddMenuHeader(string menuUid, string title)
        {
            return AddMenuHeader(menuUid, title, -1, String.Empty);
        }

        public B1MenuItem AddMenuItem(string menuUid, string title, int position)
        {
            // Plain items pass null as the image, whereas headers pass String.Empty.
            return B1MenuItem.CreateMenuItem(menuUid, title, null, position, BoMenuType.mt_STRING, _innerMenu);
        }

        public B1MenuItem AddMenuItem(string menuUid, string title)
        {
            return AddMenuItem(menuUid, title, -1);
        }

        public B1MenuItem AddSeperator(string menuUid, int position)
        {
            // Separators pass null for both title and image.
            return B1MenuItem.CreateMenuItem(menuUid, null, null, position, BoMenuType.mt_SEPERATOR, _innerMenu);
        }

        public B1MenuItem AddSeperator(string menuUid)
        {
            return AddSeperator(menuUid, -1);
        }
    }
}
