/*
 * Holds the outcome of one configuration-line loop step: a result string, a break flag, and
 * universal-function and final-result parts. CreateEmptyInstance uses an empty string, false and
 * each part's own empty instance. Clone copies the two nested parts through their own Clone
 * methods.
 */
namespace UniversalFunctions.Model {
    public class ConfigurationLineLoopAction{
        public ConfigurationLineLoopAction(string result, bool breakLoop, ConfigurationLineLoopActionUniversalFunction universalFunctions, ConfigurationLineLoopActionFinalResult finalResult){
            Result = result;
            this.UniversalFunctions = universalFunctions;
            FinalResult = finalResult;
            BreakLoop = breakLoop;
        }

        public string Result { get; set; }
        public bool BreakLoop { get; set; }
        /// <summary>
        /// The nested parts have private setters, so they are fixed by the constructor. Result and
        /// BreakLoop can still be changed afterwards.
        /// </summary>
        public ConfigurationLineLoopActionUniversalFunction UniversalFunctions { get; private set; }
        public ConfigurationLineLoopActionFinalResult FinalResult { get; private set; }

        public static ConfigurationLineLoopAction CreateEmptyInstance() {
            var result = string.Empty;
            var universalFunctions = ConfigurationLineLoopActionUniversalFunction.CreateEmptyInstance();
            var finalResult = ConfigurationLineLoopActionFinalResult.CreateEmptyInstance();
            return new ConfigurationLineLoopAction(result, false, universalFunctions, finalResult);
        }

        public ConfigurationLineLoopAction Clone() {
            return new ConfigurationLineLoopAction(Result, BreakLoop, UniversalFunctions.Clone(), FinalResult.Clone());
        }
    }
}
