/*
 * Log takes a message, and its empty body does nothing with it.
 */
namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers
{
    public class Debugging
    {
        public void Log(string message)
        {
        }
    }
}
