namespace UniversalFunctions.Model
{
    /// <summary>
    /// One line source of a file exporter: its key, its SQL or C# data and which of the two it is.
    /// </summary>
    public class ConfigurationFileExporterBodyLines
    {
        public ConfigurationFileExporterBodyLines(string key, string data, ConfigurationFileExporterDataTypes lineDataType)
        {
            Key = key;
            Data = data;
            LineDataType = lineDataType;
        }

        public string Key { get; set; }
        public string Data { get; set; }
        public ConfigurationFileExporterDataTypes LineDataType { get; set; }

        public static ConfigurationFileExporterBodyLines CreateEmptyInstance()
        {
            return new ConfigurationFileExporterBodyLines(string.Empty, string.Empty, ConfigurationFileExporterDataTypes.SQL);
        }

        public ConfigurationFileExporterBodyLines Clone()
        {
            return new ConfigurationFileExporterBodyLines(Key, Data, LineDataType);
        }
    }
}
