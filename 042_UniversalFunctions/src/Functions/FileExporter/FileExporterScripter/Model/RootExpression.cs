/*
 * Abstract base for script expressions. It holds the NodeRoot they were built from; each subclass
 * computes its own result in GetValue.
 */
#region Using Directives

using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;
#endregion
namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
    public abstract class RootExpression
    {
        protected readonly NodeRoot NodeRoot;

        protected RootExpression(NodeRoot nodeRoot)
        {
            NodeRoot = nodeRoot;
        }

        public abstract Value GetValue();
    }
}
