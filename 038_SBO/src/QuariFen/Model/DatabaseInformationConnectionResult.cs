/*
 * Holds the outcome of a connection check, whether connecting worked plus an error message, set
 * once by the constructor and read-only outside it.
 */
namespace SBO.QuariFen.Model
{
    public class DatabaseInformationConnectionResult
    {
        public bool CanConnect { get; private set; }

        public string ErrorMessage { get; private set; }

        public DatabaseInformationConnectionResult(bool canConnect, string errorMessage)
        {
            CanConnect = canConnect;
            ErrorMessage = errorMessage;
        }
    }
}
