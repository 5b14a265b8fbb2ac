/*
 * An immutable report parameter: a code, a parameter name and its value, all set once by the
 * constructor, since the private setters are assigned nowhere else.
 */
namespace B1Print.Model
{
    /// <summary>
    /// Defines a Report Parameter.
    /// </summary>
    public class CrystalReportDefinitionParameter
    {
        public CrystalReportDefinitionParameter(string code, string parameterName, string parameterValue)
        {
            this.Code = code;
            this.ParameterName = parameterName;
            this.ParameterValue = parameterValue;
        }

        public string Code { get; private set; }
        public string ParameterName { get; private set; }
        public string ParameterValue { get; private set; }
    }
}
