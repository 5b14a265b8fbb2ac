/*
 * Decides whether a scripted If block wants to act, judging first by its condition and then by its
 * child blocks or its own expressions.
 */
using System.Linq;
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Functions
{
    internal class If : Conditional
    {
        #region Constants

        internal const string ScriptName = "If";

        #endregion

        #region Constructors

        public If(NodeRoot node)
            : base(node)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Pauses the debugger at the block's line first. A false condition returns before any
        /// child is asked. Otherwise Any stops at the first child that returns true, and the result
        /// equals anyChildActs || Node.HasExpressions.
        /// </summary>
        public override bool WantToDoSomething()
        {
            Debugging.Pause(Node.Line);

            //Check the condition first
            bool conditionMet = Node.GetValueOfCondition();
            if (!conditionMet)
            {
                return false;
            }

            bool anyChildActs = Childs.Any(root => root.WantToDoSomething());
            if (!anyChildActs && Node.HasExpressions)
            {
                return true;
            }

            return anyChildActs;
        }

        public override string ToString()
        {
            return "If Line: " + Node.Line;
        }

        #endregion
    }
}
