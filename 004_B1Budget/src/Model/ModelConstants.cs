namespace B1Budget.Model
{
    /// <summary>
    /// Table and column names as the controllers use them: table names without the leading @ (the
    /// SQL adds it), user fields with their U_ prefix. The names themselves come from the Tables
    /// struct in Constants.cs.
    /// </summary>
    public static class ModelConstants
    {
        public const string BudgetTableName = Tables.Budget.Uid;
        public const string BudgetCodeUserTableField = "Code";
        public const string BudgetNameUserTableField = "Name";
        public const string BudgetYearUserTableField = "U_" + Tables.Budget.Fields.Year;
        public const string BudgetMonthUserTableField = "U_" + Tables.Budget.Fields.StartMonth;
        public const string BudgetCommentsUserTableField = "U_" + Tables.Budget.Fields.Comments;
        public const string BudgetDataTypeUserTableField = "U_" + Tables.Budget.Fields.BudgetType;
        public const string BudgetUseSalesEmployeeUserTableField = "U_" + Tables.Budget.Fields.UseSalesEmployee;
        public const string BudgetUseProjectUserTableField = "U_" + Tables.Budget.Fields.UseProject;
        public const string BudgetUseProfitCenterField = "U_" + Tables.Budget.Fields.UseProfitCenter;

        public const string BudgetEntryTableName = Tables.BudgetEntry.Uid;
        public const string BudgetEntryBudgetForeignKeyTableField = "U_" + Tables.BudgetEntry.Fields.BudgetFk;
        public const string BudgetEntryDataKeyTableField = "U_" + Tables.BudgetEntry.Fields.DataKey;
        public const string BudgetEntryDebitTableField = "U_" + Tables.BudgetEntry.Fields.Debit;
        public const string BudgetEntryCreditTableField = "U_" + Tables.BudgetEntry.Fields.Credit;
        public const string BudgetEntryDistributionMethodTableField = "U_" + Tables.BudgetEntry.Fields.DistributionMethod;
        public const string BudgetEntryCommentsTableField = "U_" + Tables.BudgetEntry.Fields.Comments;
        public const string BudgetEntrySalesEmployeeTableField = "U_" + Tables.BudgetEntry.Fields.SalesEmployee;
        public const string BudgetEntryProjectTableField = "U_" + Tables.BudgetEntry.Fields.Project;
        public const string BudgetEntryProfitCenterTableField = "U_" + Tables.BudgetEntry.Fields.ProfitCenter;

        /// <summary>
        /// Not a stored field: the name the entry query gives its credit-minus-debit column.
        /// </summary>
        public const string BudgetEntryTotalTableField = "U_BOY_TOTAL";

        public const string BudgetEntryMonthTableName = Tables.BudgetEntryMonth.Uid;
        public const string BudgetEntryMonthForeignKeyTableField = "U_" + Tables.BudgetEntryMonth.Fields.BudgetEntryFk;
        public const string BudgetEntryMonthTableField = "U_" + Tables.BudgetEntryMonth.Fields.Month;
    }
}
