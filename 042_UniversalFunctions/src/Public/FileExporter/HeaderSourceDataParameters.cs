/*
 * Bundles a key, its source data collection and a log controller. The constructor sets all three,
 * and the private setters stop outside code from changing them later.
 */
using UniversalFunctions.Public.Log;


namespace UniversalFunctions.Public.FileExporter
{
    public class HeaderSourceDataParameters
    {
        public string Key { get; private set; }
        public SourceDataCollection SourceData { get; private set; }
        public LogController LogController { get; private set; }

        public HeaderSourceDataParameters(string key, SourceDataCollection sourceData, LogController logController)
        {
            Key = key;
            SourceData = sourceData;
            LogController = logController;
        }
    }
}
