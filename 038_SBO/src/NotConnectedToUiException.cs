/*
 * Exception raised when a UI connection is needed but absent.
 */
namespace SBO
{
    public class NotConnectedToUiException : System.Exception 
    {
        public NotConnectedToUiException() : base("No connected to UI") { }
    }
}
