/*
 * Wraps the line-loop action that runs without a condition; CreateEmptyInstance wraps an empty
 * action, and Clone builds a new wrapper around the action's own Clone.
 */
namespace UniversalFunctions.Model
{
    public class ConfigurationLineLoopNoCondition
    {
        public ConfigurationLineLoopNoCondition(ConfigurationLineLoopAction lineLoopAction)
        {
            LineLoopAction = lineLoopAction;
        }

        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public ConfigurationLineLoopAction LineLoopAction { get; private set; }

        public static ConfigurationLineLoopNoCondition CreateEmptyInstance()
        {
            var emptLoopAction = ConfigurationLineLoopAction.CreateEmptyInstance();
            var empptyLoopNoCondition = new ConfigurationLineLoopNoCondition(emptLoopAction);
            return empptyLoopNoCondition;
        }

        public ConfigurationLineLoopNoCondition Clone()
        {
            return new ConfigurationLineLoopNoCondition(LineLoopAction.Clone());
        }
    }
}
