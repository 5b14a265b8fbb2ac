using System;

namespace UniversalFunctions.Model
{
    /// <summary>The final result class containing information of what to do with the end loop result</summary>
    public class ConfigurationLineLoopFinalResult
    {
        /// <summary>Initializes a new instance of the ConfigurationLineLoopFinalResult class.</summary>
        public ConfigurationLineLoopFinalResult(ConfigurationLineLoopFinalResultCondition condition, string conditionCompareValue, ConfigurationLineLoopFinalResultCompareType conditionCompareType, ConfigurationLineLoopFinalResultCompareValueType conditionCompareValueType, string universalFunctionToExecute)
        {
            Condition = condition;
            ConditionCompareValue = conditionCompareValue;
            ConditionCompareType = conditionCompareType;
            ConditionCompareValueType = conditionCompareValueType;
            UniversalFunctionToExecute = universalFunctionToExecute;
        }

        /// <summary>Gets or sets the condition.</summary>
        public ConfigurationLineLoopFinalResultCondition Condition { get; set; }

        /// <summary>Gets or sets the name of the universal function to execute.</summary>
        public string UniversalFunctionToExecute { get; set; }

        /// <summary>Gets or sets the condition compare value.</summary>
        public string ConditionCompareValue { get; set; }

        /// <summary>Gets or sets the type of the condition compare.</summary>
        public ConfigurationLineLoopFinalResultCompareType ConditionCompareType { get; set; }

        /// <summary>Gets or sets the type of the condition compare value.</summary>
        public ConfigurationLineLoopFinalResultCompareValueType ConditionCompareValueType { get; set; }

        /// <summary>Create instance with empty data</summary>
        /// <returns> ConfigurationLineLoopFinalResult </returns>
        public static ConfigurationLineLoopFinalResult CreateEmptyInstance()
        {
            // The compare value starts empty and the condition is DoNotExecute, so an empty
            // instance names no function to run.
            string condition = string.Empty;
            string universalFunctionToExecute = string.Empty;
            // Argument order follows the constructor: the compare value comes second and the
            // function name last.
            return new ConfigurationLineLoopFinalResult(ConfigurationLineLoopFinalResultCondition.DoNotExecute, condition, ConfigurationLineLoopFinalResultCompareType.Equal, ConfigurationLineLoopFinalResultCompareValueType.String, universalFunctionToExecute);
        }

        /// <summary>Gets a copy of the object</summary>
        /// <returns> The copy of type ConfigurationLineLoopFinalResult </returns>
        public ConfigurationLineLoopFinalResult Clone()
        {
            // Every field is a string or an enum value, so the copy shares no mutable state with
            // the source object.
            return new ConfigurationLineLoopFinalResult(Condition, ConditionCompareValue, ConditionCompareType, ConditionCompareValueType, UniversalFunctionToExecute);
        }
    }
}
