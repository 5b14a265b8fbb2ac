/*
 * Read-only snapshot of one budget line: the constructor fills every property and the private
 * setters stop them from changing afterwards. The Months dictionary is kept by reference, so
 * whoever passed it in can still change its contents.
 */
using System.Collections.Generic;

namespace B1Budget.Model{
    public class BudgetEntry {
        public BudgetEntry(string code, string budgetFk, string dataKey, string dataName, double debit, double credit, int distributionMethodCode, int salesEmployee,
            string project, string profitCenter, string comments, Dictionary<int, BudgetEntryMonth> months) {
            Code = code;
            BudgetFk = budgetFk;
            DataKey = dataKey;
            DataName = dataName;
            Debit = debit;
            Credit = credit;
            DistributionMethod = distributionMethodCode;
            SalesEmployee = salesEmployee;
            Project = project;
            ProfitCenter = profitCenter;
            Comments = comments;
            Months = months;
        }

        public Dictionary<int, BudgetEntryMonth> Months { get; private set; }

        public string Code { get; private set; }

        public string BudgetFk { get; private set; }

        public string DataKey { get; private set; }

        public double Debit { get; private set; }

        public double Credit { get; private set; }

        /// <summary>
        /// Computed on every read as Credit minus Debit: Debit 100 and Credit 250 give 150, and a
        /// larger Debit gives a negative total.
        /// </summary>
        public double Total { get { return Credit - Debit; } }

        /// <summary>
        /// Holds the distribution method code exactly as passed in the constructor's
        /// distributionMethodCode parameter.
        /// </summary>
        public int DistributionMethod { get; private set; }

        public int SalesEmployee { get; private set; }

        public string Project { get; private set; }

        public string ProfitCenter { get; private set; }

        public string Comments { get; private set; }

        public string DataName { get; private set; }
    }
}
