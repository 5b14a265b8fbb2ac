/*
 * Exception naming a menu UID that could not be found.
 */
using System;

namespace SBO
{
    public class MenuItemNotFoundException : Exception
    {
        public MenuItemNotFoundException(string menuUid)
            : base(string.Format("The wanted menuitem with UID: \"{0}\" was not found", menuUid))
        { }
    }
}
