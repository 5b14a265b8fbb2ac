/*
 * Root is the abstract base for script nodes. Its constructor turns the node's ChildFunctions into
 * objects through LoadClasses.CreateClassFromNode and drops nulls. DoWork pauses the debugger,
 * then updates the node's expressions span by span: from its own line to the first child's line,
 * between consecutive children while running each child that wants to, and after the last child.
 * With no children, all expressions are updated at once and nothing else runs.
 */
using System.Collections.Generic;
using System.Linq;
using UniversalFunctions.Functions.Macro.Scripter.Control;
using UniversalFunctions.Functions.Macro.Scripter.Helpers;

namespace UniversalFunctions.Functions.Macro.Scripter.Functions
{
    public abstract class Root
    {
        public readonly NodeRoot Node;
        protected readonly List<Root> Childs;
        public Debugging Debugging;

        protected Root(NodeRoot node)
        {
            Node = node;
            Debugging = node.Debugging;
            Childs = node.ChildFunctions.Select(LoadClasses.CreateClassFromNode).Where(t => t != null).ToList();
        }

        public abstract bool WantToDoSomething();

        public virtual void DoWork()
        {
            Debugging.Pause(Node.Line);

            int line = 0;
            if (!this.CheckFirstExpressions(out line))
            {
                return;
            }

            // Example with its own line at 10 and children at 12 and 15: first the span 10–12 is
            // updated, then 12–12 before the child at 12 runs, then 12–15 before the child at 15
            // runs, and finally everything after 15.
            foreach (var c in this.Childs)
            {
                line = this.UpdateMiddelExpressions(line, c.Node.Line);
                if (c.WantToDoSomething())
                {
                    c.DoWork();
                }
            }
            this.UpdateLastExpressions();
        }

        public IEnumerable<Root> GetChildren()
        {
            return this.Childs;
        }

        /// <summary>
        /// Returns false after updating all expressions when there are no children. Callers must
        /// stop then, because UpdateLastExpressions dereferences the last child.
        /// </summary>
        protected bool CheckFirstExpressions(out int line)
        {
            if (!this.Childs.Any())
            {
                this.UpdateAllExpressions();
                line = 0;
                return false;
            }
            var firstNode = this.Childs.FirstOrDefault();
            this.UpdateExpressions(this.Node.Line, firstNode.Node.Line);
            line = firstNode.Node.Line;
            return true;
        }

        protected int UpdateMiddelExpressions(int from, int to)
        {
            this.Node.UpdateExpressions(from, to, this.Debugging);
            return to;
        }

        protected void UpdateLastExpressions()
        {
            this.Node.UpdateLastExpressions(this.Childs.LastOrDefault().Node.Line, this.Debugging);
        }

        private void UpdateExpressions(int from, int to)
        {
            this.Node.UpdateExpressions(from, to, this.Debugging);
        }

        private void UpdateAllExpressions()
        {
            this.Node.UpdateExpressions(this.Debugging);
        }
    }
}
