/*
 * Exception raised when a DI connection is needed but absent.
 */
namespace SBO
{
    public class NotConnectedToDiException : System.Exception
    {
        public NotConnectedToDiException() : base("No connected to DI") { }
    }
}
