using System.Linq;
using System.Text;

using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Functions
{
    /// <summary>Class representing the script part</summary>
    public class Script : Root
    {
        #region Fields

        #region Constants

        /// <summary>Name of the script</summary>
        internal const string ScriptName = "Script";

        #endregion Constants

        #endregion Fields

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="Script" /> class.</summary>
        /// <param name="parent">Parent of the root element</param>
        /// <param name="node">The node</param>
        /// <param name="writer">The writer</param>
        public Script(Root parent, NodeRoot node, StringBuilder writer)
                : base(parent, node, writer)
        {
        }

        #endregion Constructors

        #region Methods

        #region Public

        /// <summary>Determines whether the instance wants to do something</summary>
        /// <returns>Is there anything to do?</returns>
        public override bool WantToDoSomething()
        {
            // A script counts as active only when at least one child wants to do something; with
            // no children, Any returns false and the script is skipped.
            return Childs.Any(x => x.WantToDoSomething());
        }

        /// <summary>Convert object to string</summary>
        /// <returns>Printed string</returns>
        public override string ToString()
        {
            return "Script Line: " + Node.Line;
        }

        #endregion Public

        #endregion Methods
    }
}
