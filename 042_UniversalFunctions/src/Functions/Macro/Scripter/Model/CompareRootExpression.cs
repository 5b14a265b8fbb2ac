/*
 * Evaluates a binary comparison by evaluating both operands and choosing a typed comparison hook
 * from their value kinds, then maps the hook's bool to the shared true or false Value. Subclasses
 * supply the four hooks that decide the actual relation.
 */
using System;
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model {
    public abstract class CompareRootExpression : BasicExpresssion {

        protected abstract bool DoubleOperation(double a, double b);
        protected abstract bool IntegerOperation(int a, int b);
        protected abstract bool DateOperation(DateTime a, DateTime b);
        protected abstract bool StringOp(String a, String b);

        protected CompareRootExpression(NodeRoot nodeRoot, RootExpression a0, RootExpression a1) : base(nodeRoot, a0, a1) {
        }

        public override Value GetValue() {
            Value leftValue = Left.GetValue();
            Value rightValue = Right.GetValue();
            // A missing operand makes the comparison false instead of throwing.
            if (leftValue == null || rightValue == null) {
                return Value.FalseValue;
            }

            // Order matters: two ints are compared exactly as ints before the mixed numeric case,
            // so 3 and 3 go to IntegerOperation.
            if (leftValue.IsInt() && rightValue.IsInt()) {
                int a = leftValue.GetIntValue();
                int b = rightValue.GetIntValue();
                bool result = IntegerOperation(a, b);
                if (!result) {
                    return Value.FalseValue;
                }
                return Value.TrueValue;
            }
            if (leftValue.IsDateTime() && rightValue.IsDateTime()) {
                DateTime a = leftValue.GetDateTimeValue();
                DateTime b = rightValue.GetDateTimeValue();
                bool result = DateOperation(a, b);
                if (!result) {
                    return Value.FalseValue;
                }
                return Value.TrueValue;
            }
            // Mixed int and double, such as 2 and 2.5, are both read as doubles; an int-int pair
            // never reaches here.
            if ((leftValue.IsDouble() && rightValue.IsDouble()) || (leftValue.IsInt() && rightValue.IsDouble()) || leftValue.IsDouble() && rightValue.IsInt()) {
                double a = leftValue.GetDoubleValue();
                double b = rightValue.GetDoubleValue();
                bool result = DoubleOperation(a, b);
                if (!result) {
                    return Value.FalseValue;
                }
                return Value.TrueValue;
            }
            // Any other pairing, including a date with a number, falls back to comparing the
            // string forms.
            bool didmatch = StringOp(leftValue.GetStringValue(), rightValue.GetStringValue());
            if (!didmatch) {
                return Value.FalseValue;
            }
            return Value.TrueValue;

        }


    }
}
