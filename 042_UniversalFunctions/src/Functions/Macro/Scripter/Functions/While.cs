/*
 * Runs a loop node of the macro script. WantToDoSomething only reports the node's current
 * condition. DoWork evaluates that condition again before every pass and checks the first
 * expressions. It then updates the middle expressions with each child's line, runs each child that
 * wants to act, and finally updates the last expressions before testing the condition again.
 */
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Functions
{
    public class While : Conditional
    {
        internal const string ScriptName = "While";

        public While(NodeRoot node)
            : base(node)
        {
        }

        public override bool WantToDoSomething()
        {
            Debugging.Pause(Node.Line);
            return Node.GetValueOfCondition();
        }

        public override void DoWork()
        {
            while (Node.GetValueOfCondition())
            {
                int fromLine;
                // A failed first-expression check ends the whole loop at once, not just the
                // current pass, and UpdateLastExpressions is then not called.
                if (!CheckFirstExpressions(out fromLine))
                {
                    // Problem with expression in first expression
                    return;
                }

                foreach (Root item in Childs)
                {
                    fromLine = UpdateMiddelExpressions(fromLine, item.Node.Line);
                    if (item.WantToDoSomething())
                    {
                        item.DoWork();
                    }
                }

                UpdateLastExpressions();
            }
        }

        public override string ToString()
        {
            return "While Line: " + this.Node.Line;
        }
    }
}
