/*
 * Implements logical OR of two operand expressions by overriding BoolOperation from
 * BoolRootExpression.
 */
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    public class ExpressionOr : BoolRootExpression
    {
        public ExpressionOr(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1) { }

        protected override bool BoolOperation(bool a, bool b)
        {
            // A false a gives back b, and a true a gives true whatever b is.
            if (!a)
            {
                return b;
            }

            return true;
        }
    }
}
