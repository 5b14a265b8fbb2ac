using System.Linq;
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Functions
{
    /// <summary>
    /// ElseIf runs only if no earlier If or ElseIf in its chain succeeded and its own condition is
    /// true.
    /// </summary>
    public class ElseIf : Conditional
    {
        internal const string ScriptName = "ElseIf";

        public ElseIf(NodeRoot node)
            : base(node)
        {
        }

        public override bool WantToDoSomething()
        {
            Debugging.Pause(Node.Line);

            // Get all ifs etc
            var results = Node.Parent.GetAllIfAndElseRightSiblings(Node);
            // The result is true if the sibling list is empty, so an ElseIf with no earlier If
            // still goes on to its own condition.
            var done = results.All(nodeRoot => !nodeRoot.LastConditionResult());
            if (!done)
            {
                // One if time was done... rest will not be done
                return false;
            }

            done = Node.GetValueOfCondition();
            if (!done)
            {
                // Not done - question does not give "True"
                return false;
            }

            // Go through go childs so I could keep track on when things should be done...
            var doSomething = Childs.Any(root => root.WantToDoSomething());
            if (!doSomething && Node.HasExpressions)
            {
                // I did nothing, but the if action have an expression that state YES than do!
                return true;
            }

            return doSomething;
        }

        public override string ToString()
        {
            return "ElseIf Line: " + this.Node.Line;
        }
    }
}
