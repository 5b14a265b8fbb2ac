namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
	#region libs

	using UniversalFunctions.Functions.Macro.Scripter.Control;

	#endregion
	///<summary>
	///
	/// A BoolRootExpression is the base type for all binary logical expressions.
	/// Each inheriting type must override the BoolOperation to perform the actual operation.
	/// 
	///</summary>
	public abstract class BoolRootExpression : BasicExpresssion
	{

		#region ctor
		
		protected BoolRootExpression(NodeRoot nodeRoot, RootExpression left, RootExpression right) : base(nodeRoot, left, right)
		{
		}
		
		#endregion

		///<summary>
		/// Returns a true or false value depending on the result of the operator specified.
		///</summary>
		public override Value GetValue()
		{
			Value leftValue = this.Left.GetValue();
			// The right side is always evaluated, even when the left alone decides the result, so
			// derived operations get no short-circuit.
			Value rightValue = this.Right.GetValue();
			
			// A missing value on either side makes the whole expression empty rather than false.
			if (leftValue == null || rightValue == null)
				return null;

			bool leftBool = leftValue.GetBoolValue();
			bool rightBool = rightValue.GetBoolValue();
			
			bool result = this.BoolOperation(leftBool, rightBool);
			
			if (!result)
				return Value.FalseValue;
			
			return Value.TrueValue;
		}
		
		protected abstract bool BoolOperation(bool a, bool b);

	}
}
