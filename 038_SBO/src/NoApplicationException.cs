/*
 * Exception raised when no running SAP Business One client is found.
 */
namespace SBO
{
    public class NoApplicationException : System.Exception 
    {
        public NoApplicationException() : base("No running client application of SAP Business One found") { }
    }
}
