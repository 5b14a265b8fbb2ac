/*
 * Exception naming a UID, its owning type and the maximum allowed length, raised when the UID is
 * too long.
 */
using System;

namespace SBO
{
    public class UidToLongException : Exception
    {
        public UidToLongException(string uid, int maxLenght, object source)
            : base(string.Concat("Error using UID: ", uid, " in type ", source, " (The UID can only be up to ", maxLenght, " characters long)"))
        { }
    }
}
