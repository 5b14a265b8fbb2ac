namespace UniversalFunctions.Model
{
    /// <summary>
    /// One report parameter name and the value (text, keyword or SQL) given to it.
    /// </summary>
    public class ConfigurationCrystalReportParameter
    {
        public ConfigurationCrystalReportParameter(string parameter, string value)
        {
            Parameter = parameter;
            Value = value;
        }

        public string Parameter { get; set; }
        public string Value { get; set; }

        public static ConfigurationCrystalReportParameter CreateEmptyInstance()
        {
            return new ConfigurationCrystalReportParameter(string.Empty, string.Empty);
        }

        public ConfigurationCrystalReportParameter Clone()
        {
            return new ConfigurationCrystalReportParameter(Parameter, Value);
        }
    }
}
