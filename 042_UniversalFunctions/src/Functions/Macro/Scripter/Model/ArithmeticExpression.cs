/*
 * Evaluates the binary arithmetic operators of the macro scripter. GetValue evaluates both
 * operands, then chooses integer, double or text handling, and each subclass supplies only the
 * operation for each case. A new operator therefore needs just IntegerOperation and
 * DoubleOperation, plus StringOperation if text should mean something other than a logged error.
 */
using System.Globalization;
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    /// <summary>
    /// Base of + - * / %: two whole numbers give a whole number, other numbers a double; text is
    /// only joined by +, any other operator on text logs an error and keeps the left value.
    /// </summary>
    public abstract class ArithmeticRootExpression : BasicExpresssion
    {
        protected ArithmeticRootExpression(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1)
        {
        }

        protected abstract int IntegerOperation(int a, int b);
        protected abstract double DoubleOperation(double a, double b);

        protected virtual Value StringOperation(Value a, Value b)
        {
            // Example: "abc" * 2 logs the message naming ExpressionMultipli and both values, then
            // evaluates to "abc".
            Log(string.Format("Non numerical value in {0}: {1}, {2}", GetType().Name, a, b));
            return a;
        }

        public override Value GetValue()
        {
            Value leftValue = Left.GetValue();
            Value rightValue = Right.GetValue();
            // A null from either operand makes the whole expression null, so null passes up
            // through nested arithmetic.
            if (leftValue == null || rightValue == null)
            {
                return null;
            }

            // Whole numbers are checked first, so 7 / 2 stays integer and gives 3, and the result
            // is stored as an int.
            if (leftValue.IsInt() && rightValue.IsInt())
            {
                return new Value(IntegerOperation(leftValue.GetIntValue(), rightValue.GetIntValue()));
            }

            if (leftValue.IsDouble() && rightValue.IsDouble())
            {
                // The double result is turned back into text with the invariant culture. So 1.5 +
                // 1.25 gives "2.75" with a dot, whatever the machine's culture.
                return new Value(DoubleOperation(leftValue.GetDoubleValue(), rightValue.GetDoubleValue()).ToString(CultureInfo.InvariantCulture));
            }

            return StringOperation(leftValue, rightValue);
        }
    }

    public class ExpressionAdd : ArithmeticRootExpression
    {
        public ExpressionAdd(NodeRoot nodeRoot, RootExpression a0, RootExpression a1) : base(nodeRoot, a0, a1) { }

        protected override int IntegerOperation(int a, int b) { return a + b; }

        protected override double DoubleOperation(double a, double b) { return a + b; }

        /// <summary>
        /// Concatenates the two values' string forms, so text + number joins rather than adds, and
        /// no error is logged.
        /// </summary>
        protected override Value StringOperation(Value a, Value b)
        {
            return new Value(a.GetStringValue() + b.GetStringValue());
        }
    }

    public class ExpressionSubstract : ArithmeticRootExpression
    {
        public ExpressionSubstract(NodeRoot nodeRoot, RootExpression a0, RootExpression a1) : base(nodeRoot, a0, a1) { }

        protected override int IntegerOperation(int a, int b) { return a - b; }

        protected override double DoubleOperation(double a, double b) { return a - b; }
    }

    public class ExpressionMultipli : ArithmeticRootExpression
    {
        public ExpressionMultipli(NodeRoot nodeRoot, RootExpression a0, RootExpression a1) : base(nodeRoot, a0, a1) { }

        protected override int IntegerOperation(int a, int b) { return a * b; }

        protected override double DoubleOperation(double a, double b) { return a * b; }
    }

    public class ExpressionDivide : ArithmeticRootExpression
    {
        public ExpressionDivide(NodeRoot nodeRoot, RootExpression a0, RootExpression a1) : base(nodeRoot, a0, a1) { }

        /// <summary>
        /// Integer division truncates toward zero (-7 / 2 gives -3), and a zero divisor throws
        /// DivideByZeroException. The double path gives infinity or NaN instead.
        /// </summary>
        protected override int IntegerOperation(int a, int b) { return a / b; }

        protected override double DoubleOperation(double a, double b) { return a / b; }
    }

    public class ExpressionModulus : ArithmeticRootExpression
    {
        public ExpressionModulus(NodeRoot nodeRoot, RootExpression a0, RootExpression a1) : base(nodeRoot, a0, a1) { }

        /// <summary>
        /// The remainder takes the sign of the left operand: -7 % 3 gives -1, and 7 % -3 gives 1.
        /// </summary>
        protected override int IntegerOperation(int a, int b) { return a % b; }

        protected override double DoubleOperation(double a, double b) { return a % b; }
    }
}
