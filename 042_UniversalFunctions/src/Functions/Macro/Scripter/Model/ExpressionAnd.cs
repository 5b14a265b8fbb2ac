/*
 * Implements logical AND of two operand expressions by overriding BoolOperation from
 * BoolRootExpression.
 */
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    public class ExpressionAnd : BoolRootExpression
    {
        public ExpressionAnd(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1) { }

        protected override bool BoolOperation(bool a, bool b)
        {
            // Both values arrive already evaluated: a true a gives back b, and a false a gives
            // false.
            if (a)
            {
                return b;
            }

            return false;
        }
    }
}
