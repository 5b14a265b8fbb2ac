namespace SBO.Businesslogic
{
    /// <summary>
    /// Contains logic for working with COST ACCOUNTING DIMENSIONS within SBO
    /// </summary>
    public class CostAccountingDimension
    {
        /// <summary>
        /// Gets a value indicating whether this <see cref="CostAccountingDimension"/> is active.
        /// </summary>
        /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
        public bool Active { get; private set; }
        /// <summary>
        /// Gets the description of the Dimension
        /// </summary>
        public string Description { get; private set; }

        public CostAccountingDimension(bool active, string description)
        {
            Active = active;
            Description = description;
        }
    }
}
