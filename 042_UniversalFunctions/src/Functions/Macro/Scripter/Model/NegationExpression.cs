/*
 * Unary minus for the macro scripter. GetValue evaluates the wrapped expression, then returns a
 * new Value holding the negated number as text. The integer check comes before the double check. A
 * non-numeric value is logged and returned unchanged.
 */
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    public class NegationExpression : RootExpression
    {
        readonly RootExpression e;
        
        public NegationExpression(NodeRoot nodeRoot, RootExpression e) : base(nodeRoot)
        {
            this.e = e;
        }

        public override Value GetValue()
        {
            Value val = e.GetValue();
            if (val.IsInt()){
                val = new Value((-val.GetIntValue()).ToString());
            } else if (val.IsDouble()){
                val = new Value((-val.GetDoubleValue()).ToString());
            } else
                Log("Negating non numerical value " + val);

            return val;
        }
    }
}
