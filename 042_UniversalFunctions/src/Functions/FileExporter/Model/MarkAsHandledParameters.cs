using UniversalFunctions.Public.Log;

namespace UniversalFunctions.Public.FileExporter
{
    /// <summary>
    /// Arguments passed to mark-as-handled code: the exported key and the log controller.
    /// </summary>
    public class MarkAsHandledParameters
    {
        public string Key { get; private set; }
        public LogController LogController { get; private set; }

        public MarkAsHandledParameters(string key, LogController logController)
        {
            Key = key;
            LogController = logController;
        }
    }
}
