/*
 * Holds one budget header as read from or written to the budget user table. Every value is set
 * once through the constructor and is read-only afterwards.
 */
using SBO.DataAccess;

namespace B1Budget.Model
{
    public class Budget
    {
        public Budget(string code, string name, int year, int startMonth, string comments, BudgetType budgetType, bool useSalesEmployee, bool useProject, bool useProfitCenter)
        {
            Code = code;
            Name = name;
            Year = year;
            StartMonth = startMonth;
            Comments = comments;
            BudgetType = budgetType;
            UseSalesEmployee = useSalesEmployee;
            UseProject = useProject;
            UseProfitCenter = useProfitCenter;
        }
        public string Code { get; private set; }
        public string Name { get; private set; }
        public int Year { get; private set; }
        /// <summary>
        /// Together with Year, marks the first month of the twelve-month period that the entry
        /// query covers.
        /// </summary>
        public int StartMonth { get; private set; }
        public string Comments { get; private set; }
        public BudgetType BudgetType { get; private set; }
        public bool UseSalesEmployee { get; private set; }
        public bool UseProject { get; private set; }
        public bool UseProfitCenter { get; private set; }
    }
}
