/*
 * Exception that carries a connection error text as its message, with no inner exception.
 */
using System;

namespace SBO
{
    public class DiConnectionException : Exception
    {
        public DiConnectionException(string error) : base(error)
        {
        }
    }
}
