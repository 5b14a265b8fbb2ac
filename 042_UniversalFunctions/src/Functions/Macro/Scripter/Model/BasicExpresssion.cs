namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    using UniversalFunctions.Functions.Macro.Scripter.Control;

    /// <summary>
    /// The basic arithmetic and comparision expression.
    /// </summary>
    public abstract class BasicExpresssion : RootExpression
    {
        /// <summary>
        /// Gets or sets the left side element.
        /// </summary>
        protected RootExpression Left { get; private set; }

        /// <summary>
        /// Gets or sets the right side element.
        /// </summary>
        protected RootExpression Right { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicExpresssion"/> class.
        /// </summary>
        /// <param name="nodeRoot">
        /// The node root.
        /// </param>
        /// <param name="left">
        /// The left.
        /// </param>
        /// <param name="right">
        /// The right.
        /// </param>
        protected BasicExpresssion(NodeRoot nodeRoot, RootExpression left, RootExpression right)
            : base(nodeRoot)
        {
            // Left and Right can only be set here; derived expressions read them but cannot
            // replace them.
            this.Left = left;
            this.Right = right;
        }
    }
}
