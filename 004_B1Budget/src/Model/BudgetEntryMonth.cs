/*
 * Holds one month line of a budget entry and derives its net amount and its share of a total.
 */
namespace B1Budget.Model
{
    public class BudgetEntryMonth
    {
        public BudgetEntryMonth(string code, double debit, double credit, string comments)
        {
            Code = code;
            Debit = debit;
            Credit = credit;
            Comments = comments;
        }
        public double LineTotal
        {
            get { return (Credit - Debit); }
        }
        /// <summary>
        /// Returns LineTotal as a percentage of total, and 0 when total is 0. Debit 20, credit 50
        /// and total 120 give 25.
        /// </summary>
        public double GetPercentage(double total)
        {
            if (total == 0)
                return 0;
            return ((LineTotal / total) * 100);
        }
        public string Code { get; private set; }
        public double Debit { get; private set; }
        public double Credit { get; private set; }
        public string Comments { get; private set; }
    }
}
