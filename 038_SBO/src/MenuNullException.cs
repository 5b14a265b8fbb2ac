/*
 * Exception raised when a null menu is passed in.
 */
using System;

namespace SBO
{
    public class MenuNullException : Exception
    {
        public MenuNullException() : base("Menu with value null sent along")
        { }

    }
}
