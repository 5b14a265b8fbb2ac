/*
 * Pairs a string value with a ConfigurationLineLoopActionFinalResultType. CreateEmptyInstance
 * gives an empty value with Append, and Clone copies both into a new object.
 */
namespace UniversalFunctions.Model
{
	using SBO;
	using SAPbouiCOM;

	public class ConfigurationLineLoopActionFinalResult
	{
		public ConfigurationLineLoopActionFinalResult(string value, ConfigurationLineLoopActionFinalResultType type)
		{
			this.Value = value;
			this.Type = type;
		}

		public string Value { get; set; }

		public ConfigurationLineLoopActionFinalResultType Type { get; set; }

		public static ConfigurationLineLoopActionFinalResult CreateEmptyInstance()
		{
			const string EmptyString = "";
			
			return new ConfigurationLineLoopActionFinalResult(EmptyString, ConfigurationLineLoopActionFinalResultType.Append);
		}

		public ConfigurationLineLoopActionFinalResult Clone()
		{
			return new ConfigurationLineLoopActionFinalResult(this.Value, this.Type);
		}
	}
}
