/*
 * Ties a final result kind and a column uid to a ConfigurationLineLoopActionFinalResult. The empty
 * instance uses GiveResult, an empty column and an empty Append action.
 */
namespace UniversalFunctions.Model
{
	public class ConfigurationLineLoopFinalResult
	{
		public ConfigurationLineLoopFinalResult(ConfigurationLineLoopFinalResultType finalResultType, string columnUid,
				 ConfigurationLineLoopActionFinalResult actionFinalResult)
		{
			this.FinalResultType = finalResultType;
			this.ColumnUid = columnUid;
			this.ActionFinalResult = actionFinalResult;
		}

		public ConfigurationLineLoopFinalResultType FinalResultType { get; set; }

		public string ColumnUid { get; set; }

		public ConfigurationLineLoopActionFinalResult ActionFinalResult { get; set; }

		public static ConfigurationLineLoopFinalResult CreateEmptyInstance()
		{
			const string EmptyString = "";

			var actionFinalResult = ConfigurationLineLoopActionFinalResult.CreateEmptyInstance();
			
			return new ConfigurationLineLoopFinalResult(ConfigurationLineLoopFinalResultType.GiveResult, EmptyString, actionFinalResult);
		}

		/// <summary>
		/// The action is cloned rather than shared, so changing the clone's action value or type
		/// leaves the original's untouched.
		/// </summary>
		public ConfigurationLineLoopFinalResult Clone()
		{
			return new ConfigurationLineLoopFinalResult(this.FinalResultType,this.ColumnUid,this.ActionFinalResult.Clone());
		}
	}
}
