/*
 * Holds one root definition of the file exporter script: its name, expression, whether it is a
 * declaration or a condition, and its script line. The setters are private, so the values are
 * fixed at construction.
 */
namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model {
    public class RootDefinition {
        public string Name { get; private set; }
        public RootExpression Expression { get; private set; }
        public bool IsDeclare { get; private set; }
        public bool IsCondition { get; private set; }
        public int Line { get; private set; }

        public RootDefinition(string name, RootExpression expression, bool isDeclare, bool isCondition, int line) {
            Name = name;
            IsDeclare = isDeclare;
            Expression = expression;
            IsCondition = isCondition;
            Line = line;
        }
    }
}
