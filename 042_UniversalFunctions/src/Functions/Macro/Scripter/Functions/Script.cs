namespace UniversalFunctions.Functions.Macro.Scripter.Functions
{
    using System.Linq;

    using UniversalFunctions.Functions.Macro.Scripter.Control;

    /// <summary>
    /// The root element for each script.
    /// </summary>
    public class Script : Root
    {
        /// <summary>
        /// The script name.
        /// </summary>
        internal const string ScriptName = "Script";

        /// <summary>
        /// Initializes a new instance of the <see cref="Script"/> class.
        /// </summary>
        /// <param name="node">
        /// The node.
        /// </param>
        public Script(NodeRoot node) : base(node)
        {
        }

        /// <summary>
        /// Checks if any of the childs want to do something.
        /// </summary>
        /// <returns>
        /// True if any of the childs want to do work, else false.
        /// </returns>
        public override bool WantToDoSomething()
        {
            // Any() stops at the first child that returns true, so later children are not asked,
            // and any side effects in their WantToDoSomething do not run.
            return this.Childs.Any(x => x.WantToDoSomething());
        }

        /// <summary>
        /// Returns a string representing the script root, and the line number.
        /// </summary>
        /// <returns>
        /// A string representing the script root.
        /// </returns>
        public override string ToString()
        {
            // The line number comes from the parsed node and is used to identify the script in
            // output.
            return "Script Line: " + this.Node.Line;
        }
    }
}
