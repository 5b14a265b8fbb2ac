using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    /// <summary>
    /// A fixed value: a string, number or boolean from the script, or a value already evaluated.
    /// </summary>
    public class LiteralExpression : RootExpression
    {
        private readonly Value _value;

        public LiteralExpression(NodeRoot nodeRoot, string value)
            : this(nodeRoot, new Value(value))
        {
        }

        public LiteralExpression(NodeRoot nodeRoot, Value value)
            : base(nodeRoot)
        {
            _value = value;
        }

        public override Value GetValue()
        {
            return _value;
        }
    }
}
