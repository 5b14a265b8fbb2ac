/*
 * Carries the key, source data and log controller handed to a line source. All three are set once
 * in the constructor and can only be read afterwards.
 */
using System.Collections.Generic;

namespace UniversalFunctions.Public.FileExporter
{
    public class LineSourceDataParameters
    {
        public string Key { get; private set; }

        public List<Dictionary<string, SourceDataCollection>> SourceData { get; private set; }

        public Log.LogController LogController { get; private set; }

        public LineSourceDataParameters(string key, List<Dictionary<string, SourceDataCollection>> sourceData, Log.LogController logController)
        {
            Key = key;
            SourceData = sourceData;
            LogController = logController;
        }
    }
}
