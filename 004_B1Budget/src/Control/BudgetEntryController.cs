/*
 * Builds the grid query for a budget's entries, and writes entries and their month lines to their
 * user tables. GetBudgetEntrySql returns one row per master data record of the budget's type. Each
 * row is joined to any stored entry for the chosen budget, sales employee, project and profit
 * center, spreads that entry's month lines into MONTH1 to MONTH12 columns, and carries an ACTUAL
 * figure computed from posted documents. The add, update and delete methods work a sequence of
 * BudgetEntry objects through B1UserTable objects, handling the entry row first and then its month
 * lines, which point back to it through the month foreign key field. EscapeSqlValue doubles single
 * quotes for values placed in quoted SQL literals, both here and in BudgetController.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1Budget.Model;
using SBO.QuariFen.LRF;
using SBO.DataAccess;
using SBO.DI;

namespace B1Budget.Control
{
    public static class BudgetEntryController
    {
        /// <summary>
        /// salesEmployee, project and profitCenter select which stored entries match;
        /// includeNotDefined also keeps master records that have no entry yet. The batch is
        /// returned unexecuted as a StringBuilder.
        /// </summary>
        public static StringBuilder GetBudgetEntrySql(Model.Budget budget, int salesEmployee, string project, string profitCenter, bool includeNotDefined)
        {
            // Only the Key of the default distribution is used; it fills the distribution method
            // column for rows with no stored entry.
            var defaultDistributionMethod = BudgetDistributionMethodController.GetDefaultBudgetDistribution().Key;

            //Get budget related parameters from budget
            string displayCode;
            string displayName;
            string dbTable;
            string validValuesAccordingToBudgetType;
            string actual;
            // Each budget type picks the master table T1, its code and name columns, an extra
            // filter on T1 and the SQL expression for ACTUAL. For the four sales-based types,
            // ACTUAL is the sum over INV1/OINV lines minus the same sum over RIN1/ORIN lines. Each
            // line counts as LineTotal less the header DiscPrcnt, so LineTotal 100 with DiscPrcnt
            // 10 counts as 90. A stored -999 sales employee, or a '-999' project or profit center,
            // makes that filter match any document value. ISNULL maps a missing document project
            // or profit center to an empty string before comparing.
            switch (budget.BudgetType)
            {
                // Group codes are cast to NVARCHAR(100) so they compare with the text data key
                // stored on the entry.
                case BudgetType.BusinessPartnerGroup:
                    displayCode = "GroupCode";
                    displayName = "GroupName";
                    dbTable = "OCRG";
                    validValuesAccordingToBudgetType = " AND T1.GroupType='C'";
                    actual = "ISNULL((SELECT ISNULL(SUM(TS0.LineTotal-(TS0.LineTotal*TS1.DiscPrcnt/100)), 0) FROM INV1 TS0 JOIN OINV TS1 ON TS0.DocEntry = TS1.DocEntry WHERE TS1.CardCode IN (SELECT TSS0.Cardcode FROM OCRD TSS0 WHERE CAST(TSS0.GroupCode AS NVARCHAR(100)) = T0.U_BOY_DATA_KEY) AND TS1.DocDate BETWEEN @from AND @to AND (TS0.SlpCode = T0.U_BOY_SEMP OR T0.U_BOY_SEMP = -999) AND (ISNULL(TS0.Project,'') = T0.U_BOY_PROJ OR T0.U_BOY_PROJ = '-999') AND (ISNULL(TS0.OcrCode,'') = T0.U_BOY_PC OR T0.U_BOY_PC = '-999')) - " +
                        "(SELECT ISNULL(SUM(TS0.LineTotal-(TS0.LineTotal*TS1.DiscPrcnt/100)), 0) FROM RIN1 TS0 JOIN ORIN TS1 ON TS0.DocEntry = TS1.DocEntry WHERE TS1.CardCode IN (SELECT TSS0.Cardcode FROM OCRD TSS0 WHERE CAST(TSS0.GroupCode AS NVARCHAR(100)) = T0.U_BOY_DATA_KEY) AND TS1.DocDate BETWEEN @from AND @to AND (TS0.SlpCode = T0.U_BOY_SEMP OR T0.U_BOY_SEMP = -999) AND (ISNULL(TS0.Project,'') = T0.U_BOY_PROJ OR T0.U_BOY_PROJ = '-999') AND (ISNULL(TS0.OcrCode,'') = T0.U_BOY_PC OR T0.U_BOY_PC = '-999')),0) ";
                    break;
                case BudgetType.BusinessPartner:
                    displayCode = "CardCode";
                    displayName = "CardName";
                    dbTable = "OCRD";
                    validValuesAccordingToBudgetType = " AND T1.CardType='C'";
                    actual = "ISNULL((SELECT ISNULL(SUM(TS0.LineTotal-(TS0.LineTotal*TS1.DiscPrcnt/100)), 0) FROM INV1 TS0 JOIN OINV TS1 ON TS0.DocEntry = TS1.DocEntry WHERE TS1.CardCode = T0.U_BOY_DATA_KEY AND TS1.DocDate BETWEEN @from AND @to AND (TS0.SlpCode = T0.U_BOY_SEMP OR T0.U_BOY_SEMP = -999) AND (ISNULL(TS0.Project,'') = T0.U_BOY_PROJ OR T0.U_BOY_PROJ = '-999') AND (ISNULL(TS0.OcrCode,'') = T0.U_BOY_PC OR T0.U_BOY_PC = '-999')) - " +
                        "(SELECT ISNULL(SUM(TS0.LineTotal-(TS0.LineTotal*TS1.DiscPrcnt/100)), 0) FROM RIN1 TS0 JOIN ORIN TS1 ON TS0.DocEntry = TS1.DocEntry WHERE TS1.CardCode = T0.U_BOY_DATA_KEY AND TS1.DocDate BETWEEN @from AND @to AND (TS0.SlpCode = T0.U_BOY_SEMP OR T0.U_BOY_SEMP = -999) AND (ISNULL(TS0.Project,'') = T0.U_BOY_PROJ OR T0.U_BOY_PROJ = '-999') AND (ISNULL(TS0.OcrCode,'') = T0.U_BOY_PC OR T0.U_BOY_PC = '-999')),0) ";
                    break;
                case BudgetType.ItemGroup:
                    displayCode = "ItmsGrpCod";
                    displayName = "ItmsGrpNam";
                    dbTable = "OITB";
                    validValuesAccordingToBudgetType = string.Empty;
                    actual = "ISNULL(((SELECT ISNULL(SUM(TS0.LineTotal-(TS0.LineTotal*TS1.DiscPrcnt/100)), 0) FROM INV1 TS0 JOIN OINV TS1 ON TS0.DocEntry = TS1.DocEntry WHERE TS0.ItemCode IN (SELECT TSS0.ItemCode FROM OITM TSS0 WHERE CAST(TSS0.ItmsGrpCod AS NVARCHAR(100)) = T0.U_BOY_DATA_KEY) AND TS0.DocDate BETWEEN @from AND @to AND (TS0.SlpCode = T0.U_BOY_SEMP OR T0.U_BOY_SEMP = -999) AND (ISNULL(TS0.Project,'') = T0.U_BOY_PROJ OR T0.U_BOY_PROJ = '-999') AND (ISNULL(TS0.OcrCode,'') = T0.U_BOY_PC OR T0.U_BOY_PC = '-999')) - " +
                        "(SELECT ISNULL(SUM(TS0.LineTotal-(TS0.LineTotal*TS1.DiscPrcnt/100)), 0) FROM RIN1 TS0 JOIN ORIN TS1 ON TS0.DocEntry = TS1.DocEntry WHERE TS0.ItemCode IN (SELECT TSS0.ItemCode FROM OITM TSS0 WHERE CAST(TSS0.ItmsGrpCod AS NVARCHAR(100)) = T0.U_BOY_DATA_KEY) AND TS0.DocDate BETWEEN @from AND @to AND (TS0.SlpCode = T0.U_BOY_SEMP OR T0.U_BOY_SEMP = -999) AND (ISNULL(TS0.Project,'') = T0.U_BOY_PROJ OR T0.U_BOY_PROJ = '-999') AND (ISNULL(TS0.OcrCode,'') = T0.U_BOY_PC OR T0.U_BOY_PC = '-999'))),0) ";
                    break;
                case BudgetType.Item:
                    displayCode = "ItemCode";
                    displayName = "ItemName";
                    dbTable = "OITM";
                    validValuesAccordingToBudgetType = " AND T1.SellItem = 'Y'";
                    actual = "ISNULL(((SELECT ISNULL(SUM(TS0.LineTotal-(TS0.LineTotal*TS1.DiscPrcnt/100)), 0) FROM INV1 TS0 JOIN OINV TS1 ON TS0.DocEntry = TS1.DocEntry WHERE TS0.ItemCode = T0.U_BOY_DATA_KEY AND TS1.DocDate BETWEEN @from AND @to AND (TS0.SlpCode = T0.U_BOY_SEMP OR T0.U_BOY_SEMP = -999) AND (ISNULL(TS0.Project,'') = T0.U_BOY_PROJ OR T0.U_BOY_PROJ = '-999') AND (ISNULL(TS0.OcrCode,'') = T0.U_BOY_PC OR T0.U_BOY_PC = '-999')) - " +
                        "(SELECT ISNULL(SUM(TS0.LineTotal-(TS0.LineTotal*TS1.DiscPrcnt/100)), 0) FROM RIN1 TS0 JOIN ORIN TS1 ON TS0.DocEntry = TS1.DocEntry WHERE TS0.ItemCode = T0.U_BOY_DATA_KEY AND TS1.DocDate BETWEEN @from AND @to AND (TS0.SlpCode = T0.U_BOY_SEMP OR T0.U_BOY_SEMP = -999) AND (ISNULL(TS0.Project,'') = T0.U_BOY_PROJ OR T0.U_BOY_PROJ = '-999') AND (ISNULL(TS0.OcrCode,'') = T0.U_BOY_PC OR T0.U_BOY_PC = '-999'))),0) ";
                    break;
                // For accounts, ACTUAL is debit minus credit of the JDT1 lines in the period. It
                // is keyed on the T1 account code rather than the stored data key and has no
                // ISNULL, so it is NULL when nothing was posted.
                case BudgetType.GlAccount:
                    displayCode = "AcctCode";
                    displayName = "AcctName";
                    dbTable = "OACT";
                    validValuesAccordingToBudgetType = " AND T1.Postable='Y'";
                    actual = string.Format("(SELECT SUM(Debit-Credit) FROM JDT1 WHERE Account = T1.{0} AND RefDate BETWEEN @from AND @to) ", displayCode);
                    break;
                default:
                    // An unknown type fails here, before any SQL is built.
                    throw new ArgumentOutOfRangeException("budget");
            }

            // The period is twelve months from the first day of StartMonth in Year. StartMonth 4
            // runs from the first of month 4 through the last day of month 3 of the following
            // year, and StartMonth 1 covers exactly Year. DateTime throws
            // ArgumentOutOfRangeException if StartMonth is outside 1 to 12.
            var periodFrom = new DateTime(budget.Year, budget.StartMonth, 1);
            var periodTo = periodFrom.AddYears(1).AddDays(-1);

            // The batch opens by declaring and setting @from, @to, @budgetFk, @defaultDataType and
            // @defaultDistributionMethod, which the ACTUAL expressions, the joins and the SELECT
            // list refer to. Dates are written as yyyyMMdd, which SQL Server reads the same way
            // under any language setting.
            var sql = new StringBuilder();

            //Declare period-from variable
            sql.AppendFormat("DECLARE @from AS DATETIME ");
            //Declare period-to variable
            sql.AppendFormat("DECLARE @to AS DATETIME ");
            //Set period-from variable
            sql.AppendFormat("SET @from = '{0}' ", periodFrom.ToString("yyyyMMdd"));
            //Set period-to variable
            sql.AppendFormat("SET @to = '{0}' ", periodTo.ToString("yyyyMMdd"));
            //Declare budget FK variable
            sql.AppendFormat("DECLARE @budgetFk AS NVARCHAR(8) ");
            //Set budget FK variable
            sql.AppendFormat("SET @budgetFk = '{0}' ", EscapeSqlValue(budget.Code));
            //Declare default data type variable
            sql.AppendFormat("DECLARE @defaultDataType AS INT ");
            //Set default data type
            sql.AppendFormat("SET @defaultDataType = {0} ", (int)budget.BudgetType);
            //Declare distribution method variable
            sql.AppendFormat("DECLARE @defaultDistributionMethod AS INT ");
            //Set distribution method
            sql.AppendFormat("SET @defaultDistributionMethod = {0} ", defaultDistributionMethod);

            // T0 is the entry, T1 the master record and T2 the budget header. When no entry
            // exists, CODE is NULL and INCLUDE is N. The budget key then falls back to @budgetFk,
            // the data key to the master code and the distribution method to the default.
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("T0.Code AS CODE,  ");
            sql.AppendFormat("ISNULL(T0.{0}, @budgetFk) AS {0}, ", ModelConstants.BudgetEntryBudgetForeignKeyTableField);
            sql.AppendFormat("CASE WHEN T0.Code IS NULL THEN 'N' ELSE 'Y' END AS INCLUDE, ");
            sql.AppendFormat("ISNULL(T0.{0}, T1.{1}) AS {0}, ", ModelConstants.BudgetEntryDataKeyTableField, displayCode);
            sql.AppendFormat("T1.{0} AS DATA_NAME, ", displayName);
            sql.AppendFormat("CAST(ISNULL(T0.U_BOY_DMETHOD, @defaultDistributionMethod) AS NVARCHAR(8)) AS {0}, ", ModelConstants.BudgetEntryDistributionMethodTableField);
            sql.AppendFormat("T0.{0}, ", ModelConstants.BudgetEntryDebitTableField);
            sql.AppendFormat("T0.{0}, ", ModelConstants.BudgetEntryCreditTableField);
            // TOTAL is credit minus debit, the same sign as BudgetEntryMonth.LineTotal.
            sql.AppendFormat("T0.{0}-T0.{1} AS {2}, ", ModelConstants.BudgetEntryCreditTableField, ModelConstants.BudgetEntryDebitTableField, ModelConstants.BudgetEntryTotalTableField);
            sql.AppendFormat("{0} AS ACTUAL, ", actual);

            // Each month from 1 to 12 adds four correlated subqueries against the month table,
            // giving columns MONTH1_CODE through MONTH12_COMMENTS; a month without a line yields
            // NULLs. Every column appended here ends with a comma, which is why one last column
            // without a comma follows the loop.
            for (int i = 1; i <= 12; i++)
            {
                sql.AppendFormat("(SELECT TS0.CODE FROM [@{0}] TS0 WHERE TS0.{1} = T0.Code AND {2} = {3}) AS MONTH{3}_CODE, ", ModelConstants.BudgetEntryMonthTableName, ModelConstants.BudgetEntryMonthForeignKeyTableField, ModelConstants.BudgetEntryMonthTableField, i);
                sql.AppendFormat("(SELECT TS0.{0} FROM [@{1}] TS0 WHERE TS0.{2} = T0.Code AND {3} = {4}) AS MONTH{4}_DEBIT, ", ModelConstants.BudgetEntryDebitTableField, ModelConstants.BudgetEntryMonthTableName, ModelConstants.BudgetEntryMonthForeignKeyTableField, ModelConstants.BudgetEntryMonthTableField, i);
                sql.AppendFormat("(SELECT TS0.{0} FROM [@{1}] TS0 WHERE TS0.{2} = T0.Code AND {3} = {4}) AS MONTH{4}_CREDIT, ", ModelConstants.BudgetEntryCreditTableField, ModelConstants.BudgetEntryMonthTableName, ModelConstants.BudgetEntryMonthForeignKeyTableField, ModelConstants.BudgetEntryMonthTableField, i);
                sql.AppendFormat("(SELECT TS0.{0} FROM [@{1}] TS0 WHERE TS0.{2} = T0.Code AND {3} = {4}) AS MONTH{4}_COMMENTS, ", ModelConstants.BudgetEntryCommentsTableField, ModelConstants.BudgetEntryMonthTableName, ModelConstants.BudgetEntryMonthForeignKeyTableField, ModelConstants.BudgetEntryMonthTableField, i);
            }
            sql.AppendFormat("T0.U_{0} ", "BOY_COMMENTS");
            sql.AppendFormat("FROM [@{0}] T0 ", ModelConstants.BudgetEntryTableName);
            // The inner join to T2 is evaluated before the RIGHT JOIN, so only entries of this
            // budget can attach to a master record. The RIGHT JOIN then keeps every master record
            // of T1, whether or not such an entry exists.
            sql.AppendFormat("JOIN [@{0}] T2 ON T0.{1} = T2.Code AND T0.{1} = @budgetFk ", ModelConstants.BudgetTableName, ModelConstants.BudgetEntryBudgetForeignKeyTableField);
            // The join condition also requires the entry's sales employee, project and profit
            // center to equal the arguments, and the stored header type to equal @defaultDataType.
            // Entries for other combinations do not attach. Stored data keys are compared with the
            // master code cast to NVARCHAR(100).
            sql.AppendFormat("RIGHT JOIN {0} T1 ON T0.{2} = CAST(T1.{1} AS NVARCHAR(100)) AND T0.{3} = {4} AND T0.{5} = '{6}' AND T0.{7} = '{8}' AND T2.{9} = @defaultDataType ", dbTable, displayCode, ModelConstants.BudgetEntryDataKeyTableField, ModelConstants.BudgetEntrySalesEmployeeTableField, salesEmployee, ModelConstants.BudgetEntryProjectTableField, EscapeSqlValue(project), ModelConstants.BudgetEntryProfitCenterTableField, EscapeSqlValue(profitCenter), "U_BOY_DATA_TYPE");
            // Master records that have no attached entry are listed only when their U_BOY_90_IIB
            // field is Y.
            sql.AppendFormat("WHERE (T1.U_BOY_90_IIB = 'Y' OR T0.Code IS NOT NULL) ");
            sql.AppendFormat(" {0} ", validValuesAccordingToBudgetType);
            // For master records with no attached entry, every T0 column is NULL, so each equality
            // test below is false for them. With includeNotDefined false, only rows with an
            // attached entry pass. With it true, the IS NULL alternatives let unmatched master
            // records through as new rows.
            sql.AppendFormat("AND (T0.U_{0} = {1} ", "BOY_SEMP", salesEmployee);
            if (includeNotDefined)
            {
                sql.AppendFormat("OR T0.U_{0} IS NULL ", "BOY_SEMP");
            }
            sql.AppendFormat(") ");
            sql.AppendFormat("AND (T0.U_{0} = '{1}' ", "BOY_PROJ", EscapeSqlValue(project));
            if (includeNotDefined)
            {
                sql.AppendFormat("OR T0.U_{0} IS NULL ", "BOY_PROJ");
            }
            sql.AppendFormat(") ");
            sql.AppendFormat("AND (T0.U_{0} = '{1}' ", "BOY_PC", EscapeSqlValue(profitCenter));
            if (includeNotDefined)
            {
                sql.AppendFormat("OR T0.U_{0} IS NULL ", "BOY_PC");
            }
            sql.AppendFormat(") ");
            sql.AppendFormat("AND (T0.{0} = @budgetFk ", ModelConstants.BudgetEntryBudgetForeignKeyTableField);
            if (includeNotDefined)
            {
                sql.AppendFormat("OR T0.{0} IS NULL ", ModelConstants.BudgetEntryBudgetForeignKeyTableField);
            }
            sql.AppendFormat(") ");
            // Rows without an entry have a NULL T0 data key, and SQL Server sorts NULLs first in
            // ascending order.
            sql.AppendFormat("ORDER BY T0.{0} ", ModelConstants.BudgetEntryDataKeyTableField);
            return sql;
        }

        /// <summary>
        /// Entry codes not found in the table are skipped. GetByKey inside the lazy Where filter
        /// loads each found record just before its removal. The entry is removed through
        /// B1UserTable first, and its month lines are then deleted with a direct statement on the
        /// month foreign key. If the removal fails, the exception is thrown before those lines are
        /// touched.
        /// </summary>
        public static void DeleteEntriesForBudget(IEnumerable<BudgetEntry> budgetEntries)
        {
            var utBudgetEntry = new B1UserTable(ModelConstants.BudgetEntryTableName);

            foreach (var budgetEntry in budgetEntries.Where(budgetEntry => utBudgetEntry.GetByKey(budgetEntry.Code)))
            {
                if (!utBudgetEntry.Remove())
                {
                    throw new Exception(string.Format("Could not remove entry {0} ({1})", utBudgetEntry.Code, GetLastError.ErrorNumberAndDescription));
                }
                //Remove month lines (has no UDT - No need to check status)
                DataLayer.ExecuteCommand(string.Format("DELETE FROM [@{0}] WHERE U_{1}='{2}'", ModelConstants.BudgetEntryMonthTableName, "BOY_ENTRY_FK", EscapeSqlValue(budgetEntry.Code)));
            }

            //Garbage collect
            GC.Collect();
        }

        /// <summary>
        /// Each entry is added with an automatically generated code, which is then written as the
        /// foreign key of its month lines. Both B1UserTable instances are reused across entries and
        /// months, and the Set methods overwrite the fields they manage each time. The first
        /// failure throws with the last error from GetLastError.
        /// </summary>
        public static void AddEntriesForBudget(IEnumerable<BudgetEntry> budgetEntries)
        {
            var utBudgetEntry = new B1UserTable(ModelConstants.BudgetEntryTableName);
            var utBudgetEntryMonth = new B1UserTable(ModelConstants.BudgetEntryMonthTableName);

            foreach (var budgetEntry in budgetEntries)
            {
                SetBudgetEntryData(utBudgetEntry, budgetEntry);

                string newBudgetEntryCode;
                //Add budget entry record
                if (!utBudgetEntry.AddWithAutoCode(true, out newBudgetEntryCode))
                {
                    throw new Exception(string.Format("Could not add entry ({0})", GetLastError.ErrorNumberAndDescription));
                }

                //Add months for budget entry record
                for (int i = 1; i <= budgetEntry.Months.Count; i++)
                {
                    // Months is read at keys 1 through Months.Count, so it needs an item at each
                    // of those keys; the key is also stored as the month number. An empty Months
                    // adds no month lines.
                    SetBudgetEntryMonthData(budgetEntry, i, utBudgetEntryMonth, newBudgetEntryCode);
                    if (!utBudgetEntryMonth.AddWithAutoCode(true))
                    {
                        throw new Exception(string.Format("Could not add month {0} for entry ({1}): ", i, GetLastError.ErrorNumberAndDescription));
                    }
                }
            }

            //Garbage collect
            GC.Collect();
        }

        /// <summary>
        /// Unlike the delete, a missing entry code or month code throws instead of being skipped.
        /// Each month line is looked up by its own stored code, and its foreign key is rewritten to
        /// the entry's Code.
        /// </summary>
        public static void UpdateEntriesForBudget(IEnumerable<BudgetEntry> budgetEntries)
        {
            var utBudgetEntry = new B1UserTable(ModelConstants.BudgetEntryTableName);
            var utBudgetEntryMonth = new B1UserTable(ModelConstants.BudgetEntryMonthTableName);

            foreach (var budgetEntry in budgetEntries)
            {
                if (!utBudgetEntry.GetByKey(budgetEntry.Code))
                {
                    throw new Exception(string.Format("Could not update entry {0} (Code Not Found)", utBudgetEntry.Code));
                }
                SetBudgetEntryData(utBudgetEntry, budgetEntry);
                if (!utBudgetEntry.Update())
                {
                    throw new Exception(string.Format("Could not update entry {0} ({1})", utBudgetEntry.Code, GetLastError.ErrorNumberAndDescription));
                }

                //Add months for budget entry record
                for (int i = 1; i <= budgetEntry.Months.Count; i++)
                {
                    if (!utBudgetEntryMonth.GetByKey(budgetEntry.Months[i].Code))
                    {
                        throw new Exception(string.Format("Could not update month {0} for entry with code {1} (Code Not Found): ", i, utBudgetEntryMonth.Code));
                    }
                    SetBudgetEntryMonthData(budgetEntry, i, utBudgetEntryMonth, budgetEntry.Code);
                    if (!utBudgetEntryMonth.Update())
                    {
                        throw new Exception(string.Format("Could not update month {0} for entry with code {1} ({2}): ", i, utBudgetEntryMonth.Code, GetLastError.ErrorNumberAndDescription));
                    }
                }
            }

            //Garbage collect
            GC.Collect();
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, so it's
        /// becomes it''s. Null is returned as null, which string.Format renders as an empty string,
        /// so a null project gives ''.
        /// </summary>
        internal static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// month is both the key into budgetEntry.Months and the month number written to the line.
        /// </summary>
        private static void SetBudgetEntryMonthData(BudgetEntry budgetEntry, int month, B1UserTable utBudgetEntryMonth, string budgetEntryCode)
        {
            utBudgetEntryMonth[ModelConstants.BudgetEntryMonthForeignKeyTableField].ValueAsString = budgetEntryCode;
            utBudgetEntryMonth[ModelConstants.BudgetEntryCommentsTableField].ValueAsString = budgetEntry.Months[month].Comments;
            utBudgetEntryMonth[ModelConstants.BudgetEntryCreditTableField].ValueAsDouble = budgetEntry.Months[month].Credit;
            utBudgetEntryMonth[ModelConstants.BudgetEntryDebitTableField].ValueAsDouble = budgetEntry.Months[month].Debit;
            utBudgetEntryMonth[ModelConstants.BudgetEntryMonthTableField].ValueAsInteger = month;
        }

        /// <summary>
        /// Copies the entry's fields onto the current record of the table object; Code is not
        /// written here.
        /// </summary>
        private static void SetBudgetEntryData(B1UserTable utBudgetEntry, BudgetEntry budgetEntry)
        {
            utBudgetEntry[ModelConstants.BudgetEntryBudgetForeignKeyTableField].ValueAsString = budgetEntry.BudgetFk;
            utBudgetEntry[ModelConstants.BudgetEntryCommentsTableField].ValueAsString = budgetEntry.Comments;
            utBudgetEntry[ModelConstants.BudgetEntryCreditTableField].ValueAsDouble = budgetEntry.Credit;
            utBudgetEntry[ModelConstants.BudgetEntryDebitTableField].ValueAsDouble = budgetEntry.Debit;
            utBudgetEntry[ModelConstants.BudgetEntryDataKeyTableField].ValueAsString = budgetEntry.DataKey;
            utBudgetEntry[ModelConstants.BudgetEntryDistributionMethodTableField].ValueAsInteger = budgetEntry.DistributionMethod;
            utBudgetEntry[ModelConstants.BudgetEntrySalesEmployeeTableField].ValueAsInteger = budgetEntry.SalesEmployee;
            utBudgetEntry[ModelConstants.BudgetEntryProjectTableField].ValueAsString = budgetEntry.Project;
            utBudgetEntry[ModelConstants.BudgetEntryProfitCenterTableField].ValueAsString = budgetEntry.ProfitCenter;
        }
    }
}
