/*
 * Exception wrapping a UI connection failure, with the cause kept as the inner exception.
 */
using System;

namespace SBO
{
    public class UiConnectionException : Exception
    {
        public UiConnectionException(string error, Exception ex) : base(error, ex)
        {
        }
    }
}
