/*
 * Reads, lists, adds, updates and removes budget header records kept in the user table named by
 * ModelConstants.BudgetTableName. GetAllBudgetsAsList is the one read path: it loads every row
 * into Budget objects, and GetAllBudgetsAsValidValues and GetBudgetByCode reshape or search that
 * full list. Writes go through a B1UserTable object that SetBudgetData fills field by field before
 * each add or update. Removal instead runs direct DELETE statements that also clear the budget's
 * entries and their month lines.
 */
using System.Collections.Generic;
using System.Linq;
using B1Budget.Model;
using SBO.QuariFen.LRF;
using SBO.DataAccess;
using SBO.DI;

namespace B1Budget.Control
{
    public static class BudgetController
    {
        /// <summary>
        /// Loads every budget row with no filter or ordering, so callers get the rows in whatever
        /// order the database returns them; an empty table gives an empty list.
        /// </summary>
        public static IEnumerable<Budget> GetAllBudgetsAsList()
        {
            var budgets = new List<Budget>();

            var sql = string.Format("SELECT * FROM [@{0}]", ModelConstants.BudgetTableName);
            IDataLayerReader records = DataLayer.GetRecords(sql);
            // The reader is closed in the finally block even when converting a row throws, so a
            // bad row does not leave the reader open.
            try
            {
                // The stored data type integer is cast to BudgetType without a range check, so a
                // value outside the enum still builds a Budget; GetAllBudgetsAsValidValues later
                // throws on it. The boolean fields are read from the same Y and N strings that
                // SetBudgetData writes.
                foreach (var row in records.Rows)
                {
                    //Add budget to list
                    budgets.Add(new Budget(row.GetValueAsString(ModelConstants.BudgetCodeUserTableField), row.GetValueAsString(ModelConstants.BudgetNameUserTableField), row.GetValueAsInteger(ModelConstants.BudgetYearUserTableField), row.GetValueAsInteger(ModelConstants.BudgetMonthUserTableField), row.GetValueAsString(ModelConstants.BudgetCommentsUserTableField), (BudgetType)row.GetValueAsInteger(ModelConstants.BudgetDataTypeUserTableField), row.GetValueAsBoolean(ModelConstants.BudgetUseSalesEmployeeUserTableField), row.GetValueAsBoolean(ModelConstants.BudgetUseProjectUserTableField), row.GetValueAsBoolean(ModelConstants.BudgetUseProfitCenterField)));
                }
            }
            finally
            {
                records.Close();
            }

            return budgets;
        }

        /// <summary>
        /// Returnerer alle budgetter med [Nr] som nøgle og [Beskrivelse - Type - År] som værdi - til brug i UDF-formularen
        /// </summary>
        public static Dictionary<string, string> GetAllBudgetsAsValidValues()
        {
            // Dictionary.Add throws ArgumentException if two rows share a Code, so the codes must
            // be unique for this list to build.
            var validValues = new Dictionary<string, string>();
            foreach (var budget in GetAllBudgetsAsList())
            {
                string value = budget.Name;

                // The type label comes from SboTranslation. An unknown BudgetType aborts the whole
                // list with ArgumentOutOfRangeException rather than skipping that one budget.
                switch (budget.BudgetType)
                {
                    case BudgetType.BusinessPartnerGroup:
                        value += string.Format(" - {0}", SboTranslation.BusinessPartnerGroup);
                        break;
                    case BudgetType.BusinessPartner:
                        value += string.Format(" - {0}", SboTranslation.BusinessPartner);
                        break;
                    case BudgetType.ItemGroup:
                        value += string.Format(" - {0}", SboTranslation.ItemGroup);
                        break;
                    case BudgetType.Item:
                        value += string.Format(" - {0}", SboTranslation.Item);
                        break;
                    case BudgetType.GlAccount:
                        value += string.Format(" - {0}", SboTranslation.GlAccount);
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }

                // Example: a budget named Sales of type Item yields "Sales - ", then the Item
                // translation, then " - " and the year.
                value += string.Format(" - {0}", budget.Year);

                validValues.Add(budget.Code, value);
            }

            return validValues;
        }

        /// <summary>
        /// Reloads and scans the whole table on every call. Returns null when no budget has exactly
        /// that code, compared case-sensitively.
        /// </summary>
        public static Budget GetBudgetByCode(string budgetCode)
        {
            return GetAllBudgetsAsList().FirstOrDefault(budget => budget.Code == budgetCode);
        }

        public static void RemoveBudgets(IEnumerable<string> budgetCodes)
        {
            // For each code the deletes run child-first. Month lines are found through the entries
            // that point at the budget, so they must be deleted before those entries; otherwise
            // the subquery would match nothing and the month lines would be left behind.
            // EscapeSqlValue doubles any quotes in the code before it goes into the literal.
            foreach (var budgetCode in budgetCodes)
            {
                //Remove budget entry month lines
                DataLayer.ExecuteCommand(string.Format("DELETE FROM [@{0}] WHERE {1} IN (SELECT Code FROM [@{2}] WHERE {3} = '{4}')", ModelConstants.BudgetEntryMonthTableName, ModelConstants.BudgetEntryMonthForeignKeyTableField, ModelConstants.BudgetEntryTableName, ModelConstants.BudgetEntryBudgetForeignKeyTableField, BudgetEntryController.EscapeSqlValue(budgetCode)));

                //Remove budget entries
                DataLayer.ExecuteCommand(string.Format("DELETE FROM [@{0}] WHERE {1} = '{2}'", ModelConstants.BudgetEntryTableName, ModelConstants.BudgetEntryBudgetForeignKeyTableField, BudgetEntryController.EscapeSqlValue(budgetCode)));

                //Remove budget
                DataLayer.ExecuteCommand(string.Format("DELETE FROM [@{0}] WHERE Code = '{1}'", ModelConstants.BudgetTableName, BudgetEntryController.EscapeSqlValue(budgetCode)));

                //Garbage collect
                System.GC.Collect();
            }
        }

        /// <summary>
        /// Codes not found in the table are skipped silently by the Where filter. The filter's
        /// GetByKey also loads the matching record into ut. Because Where is lazy, that load
        /// happens just before the loop body for the same budget, so SetBudgetData and Update act
        /// on that record.
        /// </summary>
        public static void UpdateBudgets(IEnumerable<Model.Budget> budgets)
        {
            var ut = new B1UserTable(ModelConstants.BudgetTableName);
            foreach (var budget in budgets.Where(budget => ut.GetByKey(budget.Code)))
            {
                SetBudgetData(ut, budget);

                // The first failed update throws, and budgets earlier in the sequence have already
                // been written.
                if (!ut.Update())
                {
                    throw new System.Exception(string.Format("Could not update budget with code: {0} ({1})", budget.Code, GetLastError.ErrorNumberAndDescription));
                }
            }

            //Garbage collect
            System.GC.Collect();
        }

        /// <summary>
        /// One B1UserTable instance is reused for every budget, and SetBudgetData overwrites all
        /// the fields it manages each time. SetBudgetData does not write Budget.Code; here the code
        /// appears only in the error message.
        /// </summary>
        public static void AddBudgets(IEnumerable<Model.Budget> budgets)
        {
            var ut = new B1UserTable(ModelConstants.BudgetTableName);
            foreach (var budget in budgets)
            {
                SetBudgetData(ut, budget);

                if (!ut.AddWithAutoCode(false))
                {
                    throw new System.Exception(string.Format("Could not add budget with code: {0} ({1})", budget.Code, GetLastError.ErrorNumberAndDescription));
                }
            }

            //Garbage collect
            System.GC.Collect();
        }

        /// <summary>
        /// Copies every budget field except Code onto the current record of ut. Booleans are stored
        /// as the strings Y and N and the type as its enum integer, matching how
        /// GetAllBudgetsAsList reads them back.
        /// </summary>
        private static void SetBudgetData(B1UserTable ut, Budget budget)
        {
            ut.Name = budget.Name;
            ut[ModelConstants.BudgetYearUserTableField].ValueAsInteger = budget.Year;
            ut[ModelConstants.BudgetMonthUserTableField].ValueAsInteger = budget.StartMonth;
            ut[ModelConstants.BudgetDataTypeUserTableField].ValueAsInteger = (int)budget.BudgetType;
            ut[ModelConstants.BudgetUseSalesEmployeeUserTableField].ValueAsString = budget.UseSalesEmployee ? "Y" : "N";
            ut[ModelConstants.BudgetUseProjectUserTableField].ValueAsString = budget.UseProject ? "Y" : "N";
            ut[ModelConstants.BudgetUseProfitCenterField].ValueAsString = budget.UseProfitCenter ? "Y" : "N";
            ut[ModelConstants.BudgetCommentsUserTableField].ValueAsString = budget.Comments;
        }
    }
}
