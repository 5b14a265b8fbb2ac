/*
 * Holds the settings for a loop over the lines of one line item: its uid, whether the last line
 * and text or subtotal lines are skipped, the direction, and the condition type. It also holds a
 * no-condition setting, a SQL condition setting, a list of final results and a freeze flag.
 * CreateEmptyInstance builds defaults, and Clone copies the nested settings too.
 */
namespace UniversalFunctions.Model
{
	using System.Collections.Generic;
	using System.Linq;

	public class ConfigurationLineLoop
	{
		public ConfigurationLineLoop(string lineItemUid, bool ignoreLastLine, bool ignoreTextLinesAndSubTotals,
			ConfigurationLineLoopDirection direction,ConfigurationLineLoopConditionType conditionType, ConfigurationLineLoopNoCondition noCondition,
			ConfigurationLineLoopSqlCondition sqlCondition,  List<ConfigurationLineLoopFinalResult> finalResult, bool freezeDuringLineLoop)
		{
			this.LineItemUid = lineItemUid;
			this.IgnoreLastLine = ignoreLastLine;
			this.IgnoreTextLinesAndSubTotals = ignoreTextLinesAndSubTotals;
			this.Direction = direction;
			this.ConditionType = conditionType;
			this.NoCondition = noCondition;
			this.SqlCondition = sqlCondition;
			// The list passed in is stored by reference, so the caller and this object share it.
			this.FinalResults = finalResult;
			this.FreezeDuringLineLoop = freezeDuringLineLoop;
		}

		public string LineItemUid { get; set; }

		public bool IgnoreLastLine { get; set; }

		public ConfigurationLineLoopConditionType ConditionType { get; set; }

		public ConfigurationLineLoopNoCondition NoCondition { get; private set; }

		public ConfigurationLineLoopSqlCondition SqlCondition { get; private set; }

		public List<ConfigurationLineLoopFinalResult> FinalResults { get; private set; }

		public bool FreezeDuringLineLoop { get; set; }

		public bool IgnoreTextLinesAndSubTotals { get; set; }

		public ConfigurationLineLoopDirection Direction { get; set; }

		/// <summary>
		/// The defaults are an empty uid, skipping both the last line and text lines,
		/// first-to-last, no condition, empty nested settings, no final results and freezing on.
		/// </summary>
		public static ConfigurationLineLoop CreateEmptyInstance()
		{
			const string EmptyString = "";

			var noCondition = ConfigurationLineLoopNoCondition.CreateEmptyInstance();
			var sqlCondition = ConfigurationLineLoopSqlCondition.CreateEmptyInstance();
			var finalResult = new List<ConfigurationLineLoopFinalResult>();

			return new ConfigurationLineLoop(EmptyString, true, true, ConfigurationLineLoopDirection.FirstToLast, ConfigurationLineLoopConditionType.NoCondition, noCondition, sqlCondition, finalResult, true);
		}

		/// <summary>
		/// Each nested setting and each final result is cloned, and the results are collected into
		/// a new list.
		/// </summary>
		public ConfigurationLineLoop Clone()
		{
			return new ConfigurationLineLoop(this.LineItemUid, this.IgnoreLastLine, this.IgnoreTextLinesAndSubTotals,
				this.Direction,
				this.ConditionType, this.NoCondition.Clone(), this.SqlCondition.Clone(),
				this.FinalResults.Select(line => line.Clone()).ToList(), this.FreezeDuringLineLoop);
		}
	}
}
