/*
 * Operator nodes for the macro scripter's comparisons: each class passes a node root and two
 * operand expressions to CompareRootExpression and supplies only the boolean test for one
 * operator. Each operator covers four operand kinds: double, int, DateTime and string. Numeric and
 * date tests use the language operators or DateTime.Compare. String ordering uses
 * culture-sensitive CompareTo, while the equal and not-equal string tests ignore case under the
 * invariant culture.
 */
using System;
using System.Windows.Forms;
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    #region ExpressionCompareGreaterThan
    /// <summary>
    /// For strings, a null first operand throws NullReferenceException when CompareTo is called on
    /// it.
    /// </summary>
    public class ExpressionCompareGreaterThan : CompareRootExpression
    {
        public ExpressionCompareGreaterThan(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1)
        {
        }

        /// <summary>
        /// Any comparison with NaN is false, so both 1.0 &gt; NaN and NaN &gt; 1.0 return false.
        /// </summary>
        protected override bool DoubleOperation(double a, double b)
        {
            return (a > b);
        }

        protected override bool IntegerOperation(int a, int b)
        {
            return (a > b);
        }

        protected override bool DateOperation(DateTime a, DateTime b)
        {
            return DateTime.Compare(a, b) > 0;
        }

        protected override bool StringOp(string a, string b)
        {
            // String.CompareTo treats null as smaller than any string, so a non-null a against a
            // null b returns true.
            return (a.CompareTo(b) > 0);
        }
    }
    #endregion

    #region ExpressionCompareGreaterThanOrEqual
    public class ExpressionCompareGreaterThanOrEqual : CompareRootExpression
    {
        public ExpressionCompareGreaterThanOrEqual(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1)
        {
        }


        protected override bool DoubleOperation(double a, double b)
        {
            return (a >= b);
        }

        protected override bool IntegerOperation(int a, int b)
        {
            return (a >= b);
        }

        protected override bool DateOperation(DateTime a, DateTime b)
        {
            // Gives the same result as DateTime.Compare(a, b) >= 0.
            return ((DateTime.Compare(a, b) > 0) || (DateTime.Compare(a, b) == 0));
        }

        protected override bool StringOp(string a, string b)
        {
            // Ordering is case-aware, so "abc" against "ABC" can return false even though
            // ExpressionCompareEqual treats them as equal.
            return (a.CompareTo(b) >= 0);
        }
    }
    #endregion

    #region ExpressionCompareEqual
    public class ExpressionCompareEqual : CompareRootExpression
    {
        public ExpressionCompareEqual(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1)
        {
        }

        protected override bool DoubleOperation(double a, double b)
        {
            // Exact equality: 0.1 + 0.2 == 0.3 is false for doubles, so a computed value may not
            // match a literal.
            return (a == b);
        }

        protected override bool IntegerOperation(int a, int b)
        {
            return (a == b);
        }

        protected override bool DateOperation(DateTime a, DateTime b)
        {
            // DateTime.Compare looks only at ticks and ignores Kind, so a UTC value and a local
            // value with the same ticks are equal.
            return DateTime.Compare(a, b) == 0;
        }

        protected override bool StringOp(string a, string b)
        {
            // "Abc" equals "aBC" here; a null b returns false, while a null a throws
            // NullReferenceException.
            return (a.Equals(b, StringComparison.InvariantCultureIgnoreCase));
        }
    }
    #endregion

    #region ExpressionCompareLessThanOrEqual
    public class ExpressionCompareLessThanOrEqual : CompareRootExpression
    {
        public ExpressionCompareLessThanOrEqual(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1)
        {
        }

        protected override bool DoubleOperation(double a, double b)
        {
            return (a <= b);
        }

        protected override bool IntegerOperation(int a, int b)
        {
            return (a <= b);
        }

        protected override bool DateOperation(DateTime a, DateTime b)
        {
            return ((DateTime.Compare(a, b) < 0) || (DateTime.Compare(a, b) == 0));
        }

        protected override bool StringOp(string a, string b)
        {
            return (a.CompareTo(b) <= 0);
        }
    }
    #endregion

    #region ExpressionCompareLessThan
    public class ExpressionCompareLessThan : CompareRootExpression
    {
        public ExpressionCompareLessThan(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1)
        {
        }

        protected override bool DoubleOperation(double a, double b)
        {
            return (a < b);
        }

        protected override bool IntegerOperation(int a, int b)
        {
            return (a < b);
        }

        protected override bool DateOperation(DateTime a, DateTime b)
        {
            return DateTime.Compare(a, b) < 0;
        }

        protected override bool StringOp(string a, string b)
        {
            // A null b makes CompareTo positive, so any non-null a returns false.
            return (a.CompareTo(b) < 0);
        }
    }
    #endregion

    #region ExpressionCompareNotEqual
    public class ExpressionCompareNotEqual : CompareRootExpression
    {
        public ExpressionCompareNotEqual(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1)
        {
        }

        protected override bool DoubleOperation(double a, double b)
        {
            // Because this negates ==, NaN against any value, even NaN, returns true, unlike the
            // other double tests.
            return !(a == b);
        }

        protected override bool IntegerOperation(int a, int b)
        {
            return !(a == b);
        }

        protected override bool DateOperation(DateTime a, DateTime b)
        {
            return !(DateTime.Compare(a, b) == 0);
        }

        protected override bool StringOp(string a, string b)
        {
            // Negates ExpressionCompareEqual's string test, so strings that differ only in case,
            // such as "abc" and "ABC", give false.
            return !(a.Equals(b, StringComparison.InvariantCultureIgnoreCase));
        }

    }
    #endregion


}
