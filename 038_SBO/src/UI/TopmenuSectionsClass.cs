/*
 * Uses the same lookup-or-add scheme as MainMenuSectionsClass and exposes one existing menu by uid
 * through the Window property; items land in the list passed to the constructor.
 */
using System.Collections.Generic;
using System.Linq;

namespace SBO.UI
{
    public class TopmenuSectionsClass
    {
        private readonly List<XmlMenuItem> _menuItems;

        public TopmenuSectionsClass(List<XmlMenuItem> menuItems)
        {
            this._menuItems = menuItems;
        }

        public XmlMenuItem Window { get { return AddExistingMenuitem("43535"); } }

        /// <summary>
        /// A placeholder created here has no title, position or image, because only its submenus
        /// produce XML.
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
