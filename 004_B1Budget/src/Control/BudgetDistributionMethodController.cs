using System;
using System.Collections.Generic;
using B1Budget.LRF;
using B1Budget.Model;
using SBO.Businesslogic;
using SBO.DataAccess;

namespace B1Budget.Control
{
    /// <summary>
    /// Reads the distribution methods of @BOY_90_BUD_DIS (one document a method: a name, a total and
    /// twelve month factors, at most one of them marked as default) and spreads amounts over the
    /// months with them.
    /// </summary>
    public static class BudgetDistributionMethodController
    {
        private const string SelectMethods = "SELECT DocEntry, U_BOY_NAME, U_BOY_TOT, U_BOY_M1, U_BOY_M2, U_BOY_M3, U_BOY_M4, U_BOY_M5, U_BOY_M6, U_BOY_M7, U_BOY_M8, U_BOY_M9, U_BOY_M10, U_BOY_M11, U_BOY_M12 FROM [@BOY_90_BUD_DIS]";

        /// <summary>
        /// A method needs a name and a total other than 0 that equals the sum of its month factors.
        /// </summary>
        public static ValidationResult Validate(string name, double total, double monthTotal)
        {
            var result = new ValidationResult();
            if (string.IsNullOrEmpty(name))
            {
                result.Add(new ValidationResultEntry(Translation.NoNameEntered));
            }
            if (total == 0)
            {
                result.Add(new ValidationResultEntry(Translation.TotalCannotBeZero));
            }
            // Compared rounded, so sums of decimal factors such as 0.1 + 0.2 still match 0.3.
            if (Math.Round(total - monthTotal, 6) != 0)
            {
                result.Add(new ValidationResultEntry(Translation.TotalDoesNotMatchSumOfMonths));
            }
            return result;
        }

        /// <summary>
        /// Marks the method as the one new budget lines get; every other method loses the mark.
        /// </summary>
        public static void SetAsDefault(int docEntry)
        {
            var command = new DataLayerCommand("UPDATE [@BOY_90_BUD_DIS] SET U_BOY_DFLT = CASE WHEN DocEntry = @DocEntry THEN 'Y' ELSE 'N' END");
            command.AddParameter("@DocEntry", docEntry);
            DataLayer.ExecuteCommand(command);
        }

        /// <summary>
        /// The number of budget lines that use the method.
        /// </summary>
        public static int GetNumberOfUsagesForEntry(int docEntry)
        {
            var command = new DataLayerCommand("SELECT COUNT(*) FROM [@BOY_90_BUD_ENTRY] WHERE U_BOY_DMETHOD = @DocEntry");
            command.AddParameter("@DocEntry", docEntry);
            return DataLayer.GetValueAsInteger(command);
        }

        /// <summary>
        /// The method marked as default, or the empty method (key 0) when none is marked.
        /// </summary>
        public static BudgetDistributionMethod GetDefaultBudgetDistribution()
        {
            return GetFirstMethod(new DataLayerCommand(SelectMethods + " WHERE U_BOY_DFLT = 'Y'")) ?? GetEmptyDistributionMethod();
        }

        /// <summary>
        /// The method with this DocEntry, or null when there is none.
        /// </summary>
        public static BudgetDistributionMethod GetBudgetDistributionFromKey(int key)
        {
            var command = new DataLayerCommand(SelectMethods + " WHERE DocEntry = @DocEntry");
            command.AddParameter("@DocEntry", key);
            return GetFirstMethod(command);
        }

        /// <summary>
        /// Twelve zero factors and a zero total: every month gets 0.
        /// </summary>
        public static BudgetDistributionMethod GetEmptyDistributionMethod()
        {
            return new BudgetDistributionMethod(0, string.Empty, 0, new double[12]);
        }

        /// <summary>
        /// Each month gets value times its factor divided by the method's total: 1200 over factors
        /// 1, 1, 2, 0, ... with total 4 gives 300, 300, 600, 0, ... A zero total gives twelve zeros.
        /// </summary>
        public static double[] GetMonthDistribution(BudgetDistributionMethod distributionMethod, double value)
        {
            var months = new double[12];
            if (distributionMethod.Total == 0)
            {
                return months;
            }
            for (var month = 0; month < 12; month++)
            {
                months[month] = value * distributionMethod.Distribution[month] / distributionMethod.Total;
            }
            return months;
        }

        /// <summary>
        /// DocEntry as key and name as description, in DocEntry order.
        /// </summary>
        public static Dictionary<string, string> GetDistributionMethodsAsValidValues()
        {
            var validValues = new Dictionary<string, string>();
            IDataLayerReader reader = DataLayer.GetRecords(SelectMethods + " ORDER BY DocEntry");
            try
            {
                foreach (var row in reader.Rows)
                {
                    validValues.Add(row.GetValueAsInteger("DocEntry").ToString(), row.GetValueAsString("U_BOY_NAME"));
                }
            }
            finally
            {
                reader.Close();
            }
            return validValues;
        }

        private static BudgetDistributionMethod GetFirstMethod(IDataLayerCommand command)
        {
            IDataLayerReader reader = DataLayer.GetRecords(command);
            try
            {
                foreach (var row in reader.Rows)
                {
                    var distribution = new double[12];
                    for (var month = 1; month <= 12; month++)
                    {
                        distribution[month - 1] = row.GetValueAsDouble(string.Format("U_BOY_M{0}", month));
                    }
                    return new BudgetDistributionMethod(row.GetValueAsInteger("DocEntry"), row.GetValueAsString("U_BOY_NAME"), row.GetValueAsDouble("U_BOY_TOT"), distribution);
                }
            }
            finally
            {
                reader.Close();
            }
            return null;
        }
    }
}
