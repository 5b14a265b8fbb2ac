/*
 * Marks one exported key as handled by running the configured SQL step first and then the
 * configured C# step with the configuration's code references, both writing to the given log.
 */
using UniversalFunctions.Public.Log;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.FileExporter.Control
{
    class MarkAsHandledController
    {
        public static void MarkAsHandled(ConfigurationFileExporter configurationFileExporter, string key, LogController logController)
        {
            SqlController.ExecuteMarkAsHandled(key, configurationFileExporter.MarkAsHandledSql, logController);
            CShapController.ExecuteMarkAsHandled(key, configurationFileExporter.MarkAsHandledCSharp, configurationFileExporter.CodeReferences, logController);
        }
    }
}
