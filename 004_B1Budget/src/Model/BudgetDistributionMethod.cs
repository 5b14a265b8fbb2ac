namespace B1Budget.Model
{
    /// <summary>
    /// A way to spread a yearly amount over the twelve months: each month gets its factor's share
    /// of Total. Key is the method's DocEntry, or -1 for a manual split.
    /// </summary>
    public class BudgetDistributionMethod
    {
        public BudgetDistributionMethod(int key, string name, double total, double[] distribution)
        {
            Key = key;
            Name = name;
            Total = total;
            Distribution = distribution;
        }

        public int Key { get; private set; }

        public string Name { get; private set; }

        public double Total { get; private set; }

        /// <summary>
        /// Twelve factors; index 0 is the budget's first month.
        /// </summary>
        public double[] Distribution { get; private set; }
    }
}
