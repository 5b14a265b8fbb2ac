/*
 * Gives named access by uid to menu entries that already exist in the application. On first access
 * it creates a placeholder XmlMenuItem, marked as existing, in the shared list.
 */
using System.Collections.Generic;
using System.Linq;

namespace SBO.UI
{
    public class MainMenuSectionsClass
    {
        private readonly List<XmlMenuItem> _menuItems;

        public MainMenuSectionsClass(List<XmlMenuItem> menuItems)
        {
            this._menuItems = menuItems;
        }

        public XmlMenuItem Sales { get { return AddExistingMenuitem("2048"); } }
        public XmlMenuItem Financials { get { return AddExistingMenuitem("1536"); } }
        public XmlMenuItem BusinessPartners { get { return AddExistingMenuitem("43535"); } }

        /// <summary>
        /// Searches the shared list by UniqueUid first, so repeated property reads return the same
        /// item instead of adding a second one.
        /// </summary>
        private XmlMenuItem AddExistingMenuitem(string uid)
        {
            var existingMenu = _menuItems.FirstOrDefault(x => x.UniqueUid == uid);
            if (existingMenu == null)
            {
                existingMenu = new XmlMenuItem(uid, null, null, null, true);
                _menuItems.Add(existingMenu);
            }
            return existingMenu;
        }
    }
}
