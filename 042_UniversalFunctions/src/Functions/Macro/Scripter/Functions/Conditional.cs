/*
 * Conditional runs Root's child traversal without the opening debugger pause. It wants to run only
 * if at least one child does, so a conditional with no children, or with none willing to run,
 * reports false.
 */
using System.Linq;
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Functions
{

    public class Conditional : Root
    {
        public Conditional(NodeRoot node)
            : base(node)
        {
        }

        public override void DoWork()
        {
            int line;
            if (!CheckFirstExpressions(out line))
            {
                return;
            }

            foreach (var c in Childs)
            {
                line = UpdateMiddelExpressions(line, c.Node.Line);
                if (c.WantToDoSomething())
                {
                    c.DoWork();
                }
            }
            UpdateLastExpressions();
        }

        public override bool WantToDoSomething()
        {
            return this.Childs.Any(x => x.WantToDoSomething());
        }
    }
}
