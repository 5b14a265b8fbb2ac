/*
 * Exception raised when a submenu lookup returns null.
 */
using System;
namespace SBO
{
    public class SubMenusNullException : Exception
    {
        public SubMenusNullException() : base("SubMenu returned value null") { }
    }
}
