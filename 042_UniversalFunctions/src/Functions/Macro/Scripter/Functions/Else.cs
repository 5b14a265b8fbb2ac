/*
 * Else is willing to run only when every node from its parent's GetAllIfAndElseRightSiblings last
 * evaluated false. It then runs if any child wants to, or if it has expressions of its own. It
 * pauses the debugger on its line each time it is asked.
 */
using System.Linq;
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Functions
{
    public class Else : Conditional
    {
        internal const string ScriptName = "Else";

        public Else(NodeRoot node)
            : base(node)
        {
        }

        public override bool WantToDoSomething()
        {
            this.Debugging.Pause(this.Node.Line);
            var allRightSideIfAndElse = this.Node.Parent.GetAllIfAndElseRightSiblings(this.Node);
            // All returns true on an empty sequence, so an Else with no such siblings passes this
            // check; despite its name, the variable holds "every condition failed".
            var anyNotMeetConditions = allRightSideIfAndElse.All(nodeRoot => !nodeRoot.LastConditionResult());
            if (!anyNotMeetConditions)
            {
                return false;
            }
            var wantToDoElseFunctions = this.Childs.Any(root => root.WantToDoSomething());
            if (!wantToDoElseFunctions && this.Node.HasExpressions)
            {
                return true;
            }
            return wantToDoElseFunctions;
        }

        public override string ToString()
        {
            return "Else Line: " + this.Node.Line;
        }
    }
}
