/*
 * Shows one budget's entries in an editable grid on an SAP Business One form and saves the user's
 * edits back. OpenForm loads or designs the form and stores its state in user datasources: the
 * budget code, budget type, parent form UID, and the sales employee, project and profit center
 * filters. ShowData then fills the grid from SQL built by BudgetEntryController. An edit to Debit,
 * Credit or Total leaves only one side non-zero, sets Include, spreads the amount over twelve
 * hidden month columns and refreshes the grand totals. Pressing button "1" in update mode sorts
 * rows into delete, update and add lists and writes them in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Budget.Control;
using B1Budget.LRF;
using B1Budget.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.DI;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace B1Budget.View
{
    public class BudgetScenarioForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type used both to route item events to this class and as the key under which
        /// DesignForm loads and saves the form's XML design.
        /// </summary>
        public const string FormType = "BOY_90_BS";

        private struct CheckBox
        {
            public const string DisplayDataWithNoBudget = "BOY_2";
        }

        /// <summary>
        /// Column names of the grid's data table; the names must match the aliases in the SQL from
        /// BudgetEntryController.GetBudgetEntrySql, since every read and write here goes by name.
        /// </summary>
        public struct DataTable
        {
            public struct Data
            {
                public const string Uid = "BOY_3";

                public struct Columns
                {
                    /// <summary>
                    /// Holds "Y" or "N"; Update and ShowDetails test it against "Y", and the
                    /// validation handlers set it from whether the row's amount is non-zero.
                    /// </summary>
                    public const string Include = "INCLUDE";
                    /// <summary>
                    /// Rows whose key is empty are skipped entirely by Update.
                    /// </summary>
                    public const string DataKey = "U_BOY_DATA_KEY";
                    public const string DataName = "DATA_NAME";
                    /// <summary>
                    /// Integer key of the distribution method; -1 is the "Manual" entry that
                    /// FormatGrid appends to the combo, and DistributeValueToMonths treats it as
                    /// keep-the-user's-month-proportions.
                    /// </summary>
                    public const string DistributionMethod = "U_BOY_DMETHOD";
                    public const string Debit = "U_BOY_DEBIT";
                    public const string Credit = "U_BOY_CREDIT";
                    public const string Total = "U_BOY_TOTAL";
                    public const string Actual = "ACTUAL";
                    public const string Comments = "U_BOY_COMMENTS";
                    /// <summary>
                    /// Code of the stored entry; an empty code means the row has not been saved
                    /// yet, which Update uses to choose between add and update.
                    /// </summary>
                    public const string Code = "CODE";
                    public const string BudgetFk = "U_BOY_BUDGET_FK";

                    /// <summary>
                    /// Month column patterns are filled with 1 to 12, so month 3 gives
                    /// "MONTH3_CODE", "MONTH3_DEBIT", "MONTH3_CREDIT" and "MONTH3_COMMENTS";
                    /// FormatGrid hides all 48, but they stay in the data table for saving and
                    /// distribution.
                    /// </summary>
                    public const string MonthFormatStringCode = "MONTH{0}_CODE";
                    public const string MonthFormatStringDebit = "MONTH{0}_DEBIT";
                    public const string MonthFormatStringCredit = "MONTH{0}_CREDIT";
                    public const string MonthFormatStringComments = "MONTH{0}_COMMENTS";
                }
            }
        }

        private struct EditText
        {
            public const string TotalCredit = "BOY_8";
            public const string TotalDebit = "BOY_9";
            public const string Total = "BOY_10";
        }

        private struct Grid
        {
            public const string Data = "BOY_14";
        }

        private struct StaticText
        {
            public const string Tip = "BOY_4";

            public const string TotalCredit = "BOY_5";
            public const string TotalDebit = "BOY_6";
            public const string Total = "BOY_7";

            public const string OptionsDisplayString = "BOY_28";
        }

        /// <summary>
        /// Per-form state lives in these datasources because every handler is static and receives
        /// only the form, so OpenForm must fill them before ShowData, Update or ShowDetails can
        /// work.
        /// </summary>
        public struct Userdatasource
        {
            public const string DisplayDataWithNoBudget = "BOY_13";
            public const string DataType = "BOY_18";
            public const string BudgetCode = "BOY_19";
            public const string ChildFormUid = "BOY_20";
            public const string ParentFormUid = "BOY_21";

            public const string TotalCredit = "BOY_22";
            public const string TotalDebit = "BOY_23";
            public const string Total = "BOY_24";
            public const string SalesEmployee = "BOY_25";
            public const string Project = "BOY_26";
            public const string ProfitCenter = "BOY_27";
        }

        public BudgetScenarioForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// Dispatches item events for this form type; exactly one branch runs per event, chosen by
        /// the first matching condition in this order.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Called for every event before the form type check, so the row header column of the
            // data grid cannot be selected.
            pVal.DisableGridColumnSelect(FormType, Grid.Data, "RowsHeader");
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(CheckBox.DisplayDataWithNoBudget))
                {
                    // In update mode the user is asked first; on confirmation button "1" is
                    // clicked so the pending edits are saved before ShowData replaces the grid
                    // contents. If the user declines, the reload still happens and the unsaved
                    // edits are dropped from the grid.
                    if (eventForm.Mode ==
                        BoFormMode.fm_UPDATE_MODE &&
                        Notification.Prompt(Translation.UpdateBeforeSwitch))
                    {
                        eventForm.Buttons["1"].Click();
                    }
                    ShowData(eventForm);
                }
                else if (pVal.IsValidate(Grid.Data, DataTable.Data.Columns.Debit) && pVal.ItemChanged)
                {
                    ValidateDebitCredit(DebitCredit.Debit, eventForm, pVal.Row);
                }
                else if (pVal.IsValidate(Grid.Data, DataTable.Data.Columns.Credit) && pVal.ItemChanged)
                {
                    ValidateDebitCredit(DebitCredit.Credit, eventForm, pVal.Row);
                }
                else if (pVal.IsValidate(Grid.Data, DataTable.Data.Columns.Total) && pVal.ItemChanged)
                {
                    ValidateTotal(eventForm, pVal.Row);
                }
                else if (pVal.IsComboSelect(Grid.Data) && pVal.ColUID == DataTable.Data.Columns.DistributionMethod)
                {
                    DistributeValueToMonths(eventForm, pVal.Row);
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.After))
                {
                    Update(eventForm);
                }
                else if (pVal.EventType == BoEventTypes.et_DOUBLE_CLICK && pVal.BeforeAction == false &&
                         pVal.ItemUID == Grid.Data && pVal.ColUID == "RowsHeader" && pVal.Row != -1)
                {
                    ShowDetails(pVal, eventForm);
                }
                else if (pVal.EventType == BoEventTypes.et_CLICK && pVal.BeforeAction)
                {
                    FocusChildFormIfActive(pVal, eventForm);
                }
                else if (pVal.EventType == BoEventTypes.et_FORM_CLOSE && pVal.BeforeAction)
                {
                    ResetChildFormUidOnParentForm(eventForm);
                }
            }
        }

        /// <summary>
        /// Clears the "BOY_22" datasource on the parent form, which OpenForm set to this form's
        /// UID; nothing happens when the parent is already closed.
        /// </summary>
        static void ResetChildFormUidOnParentForm(B1Form eventForm)
        {
            var parentUid = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;
            if (B1Form.IsFormOpen(parentUid, false))
            {
                var parentForm = B1Form.GetForm(parentUid);
                parentForm.UserDatasources["BOY_22"].ValueAsString = string.Empty;
            }
        }

        /// <summary>
        /// Reads the child UID from this form's datasource; an empty string means no details form
        /// is open. When one is open it sets BubbleEvent to false so the click never reaches this
        /// form, then centres the child form and makes it visible.
        /// </summary>
        static void FocusChildFormIfActive(B1ItemEvent pVal, B1Form eventForm)
        {
            var childUid = eventForm.UserDatasources[Userdatasource.ChildFormUid].ValueAsString;
            if (childUid != string.Empty)
            {
                pVal.BubbleEvent = false;
                var childForm = B1Form.GetForm(childUid);
                childForm.Centrer();
                childForm.Visible = true;
            }
        }

        /// <summary>
        /// Grid rows can differ from data table rows (for example after sorting), so the clicked
        /// row is converted with GetDataTableRowIndex before any value is read.
        /// </summary>
        static void ShowDetails(B1ItemEvent pVal, B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.Data];
            var dt = eventForm.DataTables[DataTable.Data.Uid];
            var dtRow = grid.GetDataTableRowIndex(pVal.Row);

            // Details can only be opened for an included row; otherwise a status bar error is
            // shown and nothing opens.
            if (dt.GetValueAsString(DataTable.Data.Columns.Include, dtRow) == "Y")
            {
                var salesEmployee = eventForm.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger;
                var project = eventForm.UserDatasources[Userdatasource.Project].ValueAsString;
                var profitCenter = eventForm.UserDatasources[Userdatasource.ProfitCenter].ValueAsString;

                // The entry is built from the current, possibly unsaved, grid values plus the
                // form's filters, and the data table row index is passed on so the details form
                // can refer back to this row.
                var activeEntry = GetBudgetEntry(dtRow, dt, salesEmployee, project, profitCenter);
                var dataType = (BudgetType) eventForm.UserDatasources[Userdatasource.DataType].ValueAsInteger;
                BudgetScenarioDetailsForm.OpenForm(dataType, activeEntry, eventForm, dtRow);
            }
            else
            {
                Notification.StatusbarError(Translation.ALineNeedToBeIncludedInOrderToDisplayDetails);
            }
        }

        /// <summary>
        /// Sorts every row by its Code and Include flag, then deletes, updates and adds in that
        /// order inside one transaction; if any step throws, the transaction is rolled back and the
        /// exception rethrown.
        /// </summary>
        static void Update(B1Form eventForm)
        {
            var removeEntries = new List<BudgetEntry>();
            var addEntries = new List<BudgetEntry>();
            var changedEntries = new List<BudgetEntry>();
            var salesEmployee = eventForm.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger;
            var project = eventForm.UserDatasources[Userdatasource.Project].ValueAsString;
            var profitCenter = eventForm.UserDatasources[Userdatasource.ProfitCenter].ValueAsString;

            var dt = eventForm.DataTables[DataTable.Data.Uid];

            Notification.StatusbarWarning(Translation.GettingDataForSave);
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                var include = dt.GetValueAsString(DataTable.Data.Columns.Include, i) == "Y";
                var entry = GetBudgetEntry(i, dt, salesEmployee, project, profitCenter);
                // Rows without a data key are never saved, whatever their Include flag says.
                if (!string.IsNullOrEmpty(entry.DataKey))
                {
                    // The branches below cover Code empty with Include Y (add), Code set with
                    // Include Y (update) and Code set with Include N (remove); a row with no Code
                    // and Include N falls through and is ignored.
                    if (!string.IsNullOrEmpty(entry.Code) || include)
                    {
                        if (string.IsNullOrEmpty(entry.Code) && include)
                        {
                            addEntries.Add(entry);
                        }
                        else if (!string.IsNullOrEmpty(entry.Code) && include)
                        {
                            changedEntries.Add(entry);
                        }
                        else if (!string.IsNullOrEmpty(entry.Code) && !include)
                        {
                            removeEntries.Add(entry);
                        }
                    }
                }
            }
            // The three controller calls share this transaction, so a failure while adding cannot
            // leave the deletions and updates committed on their own.
            Transactions.Start();
            try
            {
                Notification.StatusbarWarning(Translation.RemovingEntriesMarkedForDeletion);
                BudgetEntryController.DeleteEntriesForBudget(removeEntries);
                Notification.StatusbarWarning(Translation.UpdatingExistingEntries);
                BudgetEntryController.UpdateEntriesForBudget(changedEntries);
                Notification.StatusbarWarning(Translation.AddingNewEntries);
                BudgetEntryController.AddEntriesForBudget(addEntries);
                Transactions.EndAndCommit();
                // Reloading after the commit brings the codes of newly added entries into the
                // grid, so a second save updates these entries instead of adding them again.
                ShowData(eventForm);
            }
            catch (System.Exception)
            {
                Transactions.EndAndRollback();
                throw;
            }
        }

        /// <summary>
        /// Builds a BudgetEntry from one data table row; index is a data table row index, not a
        /// grid row. The twelve months are keyed 1 to 12 in the dictionary, matching the numbers in
        /// the month column names.
        /// </summary>
        static BudgetEntry GetBudgetEntry(int index, B1DataTable dataTable, int salesEmployee, string project,
                                          string profitCenter)
        {
            var code = dataTable.GetValueAsString(DataTable.Data.Columns.Code, index);
            var dataKey = dataTable.GetValueAsString(DataTable.Data.Columns.DataKey, index);
            var budgetfk = dataTable.GetValueAsString(DataTable.Data.Columns.BudgetFk, index);
            var dataName = dataTable.GetValueAsString(DataTable.Data.Columns.DataName, index);
            var comment = dataTable.GetValueAsString(DataTable.Data.Columns.Comments, index);
            var credit = dataTable.GetValueAsDouble(DataTable.Data.Columns.Credit, index);
            var debit = dataTable.GetValueAsDouble(DataTable.Data.Columns.Debit, index);
            var distributionMethodKey = dataTable.GetValueAsInteger(DataTable.Data.Columns.DistributionMethod, index);
            var months = new Dictionary<int, BudgetEntryMonth>();

            for (var month = 1; month <= 12; month++)
            {
                var monthCode = dataTable.GetValueAsString(string.Format(DataTable.Data.Columns.MonthFormatStringCode, month), index);
                var monthDebit = dataTable.GetValueAsDouble(string.Format(DataTable.Data.Columns.MonthFormatStringDebit, month), index);
                var monthCredit = dataTable.GetValueAsDouble(string.Format(DataTable.Data.Columns.MonthFormatStringCredit, month), index);
                var monthComment = dataTable.GetValueAsString(string.Format(DataTable.Data.Columns.MonthFormatStringComments, month), index);
                months.Add(month, new BudgetEntryMonth(monthCode, monthDebit, monthCredit, monthComment));
            }
            return new BudgetEntry(code, budgetfk, dataKey, dataName, debit, credit,
                                   distributionMethodKey, salesEmployee, project, profitCenter, comment, months);
        }

        /// <summary>
        /// Handles a changed Debit or Credit cell and keeps a row one-sided. A debit of 500 sets
        /// Credit to 0 and Total to -500; a credit of 500 sets Total to 500. Both mark the row
        /// included. A value of 0 clears Total and excludes the row. The months are then re-spread
        /// and the grand totals recalculated.
        /// </summary>
        static void ValidateDebitCredit(DebitCredit sourceType, B1Form eventForm, int row)
        {
            try
            {
                // Freezing stops the form from redrawing while several cells change; the finally
                // block always unfreezes, even when distribution throws.
                eventForm.Freeze();
                string source;
                string toBeSetTo0;

                int multiply;

                switch (sourceType)
                {
                    case DebitCredit.Debit:
                        source = DataTable.Data.Columns.Debit;
                        toBeSetTo0 = DataTable.Data.Columns.Credit;
                        multiply = -1;
                        break;
                    case DebitCredit.Credit:
                        source = DataTable.Data.Columns.Credit;
                        toBeSetTo0 = DataTable.Data.Columns.Debit;
                        multiply = 1;
                        break;
                    default:
                        // Only Debit and Credit are valid sources; any other value is rejected.
                        throw new ArgumentOutOfRangeException("sourceType");
                }

                var grid = eventForm.Grids[Grid.Data];

                var rowIndex = grid.GetDataTableRowIndex(row);
                var dt = eventForm.DataTables[DataTable.Data.Uid];
                var value = dt.GetValueAsDouble(source, rowIndex);
                if (value != 0)
                {
                    dt.SetValue(toBeSetTo0, rowIndex, 0);
                    dt.SetValue(DataTable.Data.Columns.Total, rowIndex, value * multiply);
                    dt.SetValue(DataTable.Data.Columns.Include, rowIndex, "Y");
                }
                else
                {
                    dt.SetValue(DataTable.Data.Columns.Include, rowIndex, "N");
                    dt.SetValue(DataTable.Data.Columns.Total, rowIndex, 0);
                }
                // The grid row, not the converted index, is passed because DistributeValueToMonths
                // converts it again itself.
                DistributeValueToMonths(eventForm, row);
                UpdateTotals(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Handles a changed Total using the sign convention that positive means credit. A Total of
        /// 300 sets Credit 300 and Debit 0; a Total of -200 sets Debit 200 and Credit 0. Zero
        /// clears both sides and excludes the row.
        /// </summary>
        static void ValidateTotal(B1Form eventForm, int row)
        {
            try
            {
                eventForm.Freeze();
                var grid = eventForm.Grids[Grid.Data];

                var rowIndex = grid.GetDataTableRowIndex(row);
                var dt = eventForm.DataTables[DataTable.Data.Uid];
                var value = dt.GetValueAsDouble(DataTable.Data.Columns.Total, rowIndex);
                if (value != 0)
                {
                    // Both sides are zeroed first so the side that is not chosen below ends up 0
                    // even if it held a value before.
                    dt.SetValue(DataTable.Data.Columns.Credit, rowIndex, 0);
                    dt.SetValue(DataTable.Data.Columns.Debit, rowIndex, 0);
                    dt.SetValue(value > 0 ? DataTable.Data.Columns.Credit : DataTable.Data.Columns.Debit, rowIndex,
                                Math.Abs(value));
                    dt.SetValue(DataTable.Data.Columns.Include, rowIndex, "Y");
                }
                else
                {
                    dt.SetValue(DataTable.Data.Columns.Include, rowIndex, "N");
                    dt.SetValue(DataTable.Data.Columns.Credit, rowIndex, 0);
                    dt.SetValue(DataTable.Data.Columns.Debit, rowIndex, 0);
                }
                DistributeValueToMonths(eventForm, row);
                UpdateTotals(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Spreads the row's single debit or credit amount over the twelve month columns using the
        /// row's distribution method. With both sides at 0 it uses the empty method, which leaves
        /// every month at 0.
        /// </summary>
        static void DistributeValueToMonths(B1Form eventForm, int row)
        {
            try
            {
                eventForm.Freeze();
                var grid = eventForm.Grids[Grid.Data];
                var rowIndex = grid.GetDataTableRowIndex(row);
                var dt = eventForm.DataTables[DataTable.Data.Uid];
                var debit = dt.GetValueAsDouble(DataTable.Data.Columns.Debit, rowIndex);
                var credit = dt.GetValueAsDouble(DataTable.Data.Columns.Credit, rowIndex);
                // Both sides non-zero breaks the one-sided rule that the validation handlers keep,
                // so distribution refuses to continue.
                if (credit != 0 && debit != 0)
                {
                    throw new ApplicationException("Values in both debit and credit. This is not allowed");
                }
                DebitCredit? debitCredit;
                double value;
                if (credit == 0 && debit == 0)
                {
                    debitCredit = null;
                    value = 0;
                }
                else if (credit != 0)
                {
                    debitCredit = DebitCredit.Credit;
                    value = credit;
                }
                else if (debit != 0)
                {
                    debitCredit = DebitCredit.Debit;
                    value = debit;
                }
                else
                {
                    throw new ApplicationException("Unexpected error getting debit or credit");
                }

                // -1 matches the "Manual" value that FormatGrid appends to the method combo.
                var distributionMethodValue = dt.GetValueAsInteger(DataTable.Data.Columns.DistributionMethod, rowIndex);
                BudgetDistributionMethod distributionMethod;
                if (debitCredit.HasValue)
                {
                    // Manual keeps the user's existing month proportions; any other key loads a
                    // stored method from the controller, which can return null and is checked
                    // below.
                    distributionMethod = distributionMethodValue == -1
                                             ? GetManualDistributionMethod(rowIndex, dt, debitCredit, value)
                                             : BudgetDistributionMethodController.GetBudgetDistributionFromKey(distributionMethodValue);
                }
                else
                {
                    distributionMethod = BudgetDistributionMethodController.GetEmptyDistributionMethod();
                }

                if (distributionMethod == null)
                {
                    throw new ApplicationException("Distribution Method Not Found");
                }

                SetAllMonths(distributionMethod, value, debitCredit, dt, rowIndex);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Builds a one-off "Manual" method from the month amounts already on the row's debit or
        /// credit side. For example, months 100, 100 and 0 for the rest with a new value of 400
        /// give totalValue 200 and a factor of 2, so the months become 200, 200 and 0, and these
        /// scaled values are written back to the row.
        /// </summary>
        static BudgetDistributionMethod GetManualDistributionMethod(int row, B1DataTable dt,
                                                                    DebitCredit? debitCredit, double value)
        {
            // Without a side there are no month columns to read, so a null side is rejected.
            if (!debitCredit.HasValue)
            {
                throw new ArgumentNullException("debitCredit");
            }
            // Only the month columns on the same side as the value are read and rescaled; the
            // other side is overwritten with zeros later by SetAllMonths.
            var formatString = (debitCredit.Value == DebitCredit.Credit) ? DataTable.Data.Columns.MonthFormatStringCredit : DataTable.Data.Columns.MonthFormatStringDebit;
            double totalValue = 0;
            var distribution = new double[12];
            for (var currentMonth = 0; currentMonth < 12; currentMonth++)
            {
                distribution[currentMonth] = dt.GetValueAsDouble(string.Format(formatString, currentMonth + 1), row);
                totalValue += distribution[currentMonth];
            }
            // When all months are 0 no scaling is possible, so the columns are left as they are
            // and the method is built from an all-zero distribution.
            if (totalValue != 0)
            {
                var multiply = value / totalValue;
                for (var currentMonth = 0; currentMonth < 12; currentMonth++)
                {
                    distribution[currentMonth] = distribution[currentMonth] * multiply;
                    dt.SetValue(string.Format(formatString, currentMonth + 1), row, distribution[currentMonth]);
                }
            }
            // Key -1 and the Manual caption mirror the combo entry, and the scaled distribution
            // becomes the weights passed on to GetMonthDistribution.
            var distributionMethod =
                new BudgetDistributionMethod(-1, Translation.Manual, value, distribution);
            return distributionMethod;
        }

        /// <summary>
        /// Writes all 24 month amount columns of the row. The side named by debitCredit gets the
        /// controller's split of value, and the other side is set to zero for every month, so a row
        /// never keeps month amounts on both sides.
        /// </summary>
        static void SetAllMonths(BudgetDistributionMethod distributionMethod, double value,
                                 DebitCredit? debitCredit, B1DataTable dt, int row)
        {
            double[] debit = new double[12];
            debit = debit.Select(s => 0.0).ToArray();
            double[] credit = new double[12];
            credit = credit.Select(s => 0.0).ToArray();
            // With no side, both arrays stay all zero, which clears every month of the row.
            if (debitCredit.HasValue)
            {
                switch (debitCredit.Value)
                {
                    case DebitCredit.Debit:
                        debit = BudgetDistributionMethodController.GetMonthDistribution(distributionMethod, value);
                        break;
                    case DebitCredit.Credit:
                        credit = BudgetDistributionMethodController.GetMonthDistribution(distributionMethod, value);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("debitCredit");
                }
            }
            
            // The arrays are 0-based while month columns are numbered 1 to 12, hence month - 1.
            for (var month = 1; month <= 12; month++)
            {
                dt.SetValue(string.Format(DataTable.Data.Columns.MonthFormatStringDebit, month), row, debit[month - 1]);
                dt.SetValue(string.Format(DataTable.Data.Columns.MonthFormatStringCredit, month), row, credit[month - 1]);
            }
        }

        /// <summary>
        /// Opens a new scenario form for a budget. The parent's "BOY_22" datasource records the new
        /// form's UID, and the parent UID is stored here so ResetChildFormUidOnParentForm can clear
        /// it on close. The filters and budget code are written to datasources before ShowData,
        /// which reads them back.
        /// </summary>
        public static void OpenForm(Budget budget, B1Form parentForm, int salesEmployee, string project,
                                    string profitCenter, string optionsDisplayString)
        {
            var f = DesignForm();
            // Set before the try block, so the parent refers to this form even if the setup below
            // throws.
            parentForm.UserDatasources["BOY_22"].ValueAsString = f.UniqueID;
            try
            {
                f.Freeze();
                string caption;
                // GL accounts show separate debit and credit grand totals; every other budget type
                // shows a single total, matching the columns FormatGrid hides per type.
                switch (budget.BudgetType)
                {
                    case BudgetType.BusinessPartnerGroup:
                        caption = SboTranslation.BusinessPartnerGroup;
                        ShowHideGrandTotals(f, false, true);
                        break;
                    case BudgetType.BusinessPartner:
                        caption = SboTranslation.BusinessPartner;
                        ShowHideGrandTotals(f, false, true);
                        break;
                    case BudgetType.ItemGroup:
                        caption = SboTranslation.ItemGroup;
                        ShowHideGrandTotals(f, false, true);
                        break;
                    case BudgetType.Item:
                        caption = SboTranslation.Item;
                        ShowHideGrandTotals(f, false, true);
                        break;
                    case BudgetType.GlAccount:
                        caption = SboTranslation.GlAccount;
                        ShowHideGrandTotals(f, true, false);
                        break;
                    default:
                        // An unknown budget type stops the setup; the finally block still
                        // unfreezes the form.
                        throw new ArgumentOutOfRangeException("budget");
                }

                // For example a budget named "Sales" of type Item for 2024 would get the title
                // "Sales - <item caption> - 2024", where the middle part comes from
                // SboTranslation.
                var title =
                    string.Format("{0} - {1} - {2}", budget.Name, caption, budget.Year);
                f.Title = title;
                f.StaticTexts[StaticText.OptionsDisplayString].Caption = optionsDisplayString;
                f.UserDatasources[Userdatasource.BudgetCode].ValueAsString = budget.Code;
                f.UserDatasources[Userdatasource.DataType].ValueAsInteger = (int) budget.BudgetType;
                f.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentForm.UniqueID;
                f.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger = salesEmployee;
                f.UserDatasources[Userdatasource.Project].ValueAsString = project;
                f.UserDatasources[Userdatasource.ProfitCenter].ValueAsString = profitCenter;

                // Loads the grid first and sets the checkbox caption afterwards; both depend on
                // the budget type already being stored.
                ShowData(f);
                SetDisplayDataWithNoBudgetCaption(f, budget.BudgetType);
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// The debit/credit pair of labels and fields and the single total pair are toggled
        /// independently; DesignForm creates all of them hidden.
        /// </summary>
        static void ShowHideGrandTotals(B1Form f, bool showDebitCreditTotal, bool showTotal)
        {
            f.StaticTexts[StaticText.TotalCredit].Visible = showDebitCreditTotal;
            f.StaticTexts[StaticText.TotalDebit].Visible = showDebitCreditTotal;
            f.EditTexts[EditText.TotalCredit].Visible = showDebitCreditTotal;
            f.EditTexts[EditText.TotalDebit].Visible = showDebitCreditTotal;

            f.StaticTexts[StaticText.Total].Visible = showTotal;
            f.EditTexts[EditText.Total].Visible = showTotal;
        }

        /// <summary>
        /// Fills the caption template of the checkbox with the translated name of the budget's data
        /// type; an unsupported type throws.
        /// </summary>
        static void SetDisplayDataWithNoBudgetCaption(B1Form f, BudgetType dataType)
        {
            var cb = f.CheckBoxes[CheckBox.DisplayDataWithNoBudget];
            switch (dataType)
            {
                case BudgetType.BusinessPartnerGroup:
                    cb.Caption = string.Format(Translation.DisplayDataWithNoBudget, SboTranslation.BusinessPartnerGroups);
                    break;
                case BudgetType.BusinessPartner:
                    cb.Caption = string.Format(Translation.DisplayDataWithNoBudget, SboTranslation.BusinessPartners);
                    break;
                case BudgetType.ItemGroup:
                    cb.Caption = string.Format(Translation.DisplayDataWithNoBudget, SboTranslation.ItemGroups);
                    break;
                case BudgetType.Item:
                    cb.Caption = string.Format(Translation.DisplayDataWithNoBudget, SboTranslation.Items);
                    break;
                case BudgetType.GlAccount:
                    cb.Caption = string.Format(Translation.DisplayDataWithNoBudget, SboTranslation.GlAccount);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("dataType");
            }
        }

        /// <summary>
        /// Reloads the whole grid from the database using the values stored on the form, so it can
        /// be called again at any time, for example after a save or a checkbox toggle. Unsaved grid
        /// edits are replaced.
        /// </summary>
        static void ShowData(B1Form eventForm)
        {
            try
            {
                Notification.StatusbarWarning(Translation.GettingData, BoMessageTime.bmt_Long);
                eventForm.Freeze();
                var budgetCode = eventForm.UserDatasources[Userdatasource.BudgetCode].ValueAsString;
                var budget = BudgetController.GetBudgetByCode(budgetCode);
                // The checkbox is bound to this datasource, so its "Y" value decides whether rows
                // without a budget entry are included in the query.
                var displayDataWihtoutBudget = eventForm.UserDatasources[Userdatasource.DisplayDataWithNoBudget].ValueAsString == "Y";
                var salesEmployee = eventForm.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger;
                var project = eventForm.UserDatasources[Userdatasource.Project].ValueAsString;
                var profitCenter = eventForm.UserDatasources[Userdatasource.ProfitCenter].ValueAsString;

                var sql = BudgetEntryController.GetBudgetEntrySql(budget, salesEmployee, project,
                                                                  profitCenter, displayDataWihtoutBudget);
                // ExecuteQuery replaces the data table's rows and columns with the query result,
                // which is why the grid is formatted again after every load.
                eventForm.DataTables[DataTable.Data.Uid].ExecuteQuery(sql.ToString());
                FormatGrid(eventForm, budget.BudgetType);
                UpdateTotals(eventForm);
                // The status bar is cleared only when loading succeeds; on an exception the last
                // message stays visible and the exception propagates after the form is unfrozen.
                Notification.StatusbarClear();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Code and BudgetFk are hidden but stay in the data table because GetBudgetEntry needs
        /// them to decide between add, update and delete.
        /// </summary>
        static void FormatGrid(B1Form eventForm, BudgetType dataType)
        {
            var grid = eventForm.Grids[Grid.Data];
            grid.Columns[DataTable.Data.Columns.Code].Visible = false;
            grid.Columns[DataTable.Data.Columns.BudgetFk].Visible = false;
            grid.CheckBoxColumns[DataTable.Data.Columns.Include].TitleObject.Caption = SboTranslation.Include;
            grid.Columns[DataTable.Data.Columns.Comments].TitleObject.Caption = SboTranslation.Comments;

            var nameColumn = grid.Columns[DataTable.Data.Columns.DataName];
            nameColumn.TitleObject.Caption = SboTranslation.Name;
            nameColumn.Editable = false;

            var debitColumn = grid.Columns[DataTable.Data.Columns.Debit];
            debitColumn.TitleObject.Caption = Translation.Debit;
            debitColumn.RightJustified = true;

            var creditColumn = grid.Columns[DataTable.Data.Columns.Credit];
            creditColumn.TitleObject.Caption = Translation.Credit;
            creditColumn.RightJustified = true;

            var totalColumn = grid.Columns[DataTable.Data.Columns.Total];
            totalColumn.TitleObject.Caption = Translation.Total;
            totalColumn.RightJustified = true;

            var actualColumn = grid.Columns[DataTable.Data.Columns.Actual];
            actualColumn.TitleObject.Caption = Translation.Actual;
            actualColumn.RightJustified = true;
            actualColumn.Editable = false;


            var distributionMethodColumn = grid.ComboBoxColumns[DataTable.Data.Columns.DistributionMethod];
            distributionMethodColumn.ExpandType = BoExpandType.et_DescriptionOnly;
            distributionMethodColumn.TitleObject.Caption = Translation.Method;
            distributionMethodColumn.DisplayType = BoComboDisplayType.cdt_Description;
            // Valid values are only added when the combo has none yet, so repeated calls do not
            // add the methods twice.
            if (distributionMethodColumn.ValidValues.Count == 0)
            {
                var validValues = BudgetDistributionMethodController.GetDistributionMethodsAsValidValues();
                // "Manual" with key "-1" is always placed after the stored methods.
                ValidValuesHelper.AddFixedValidValueInTheEnd(new KeyValuePair<string, string>("-1", Translation.Manual), ref validValues);
                distributionMethodColumn.SetValidValues(validValues);
            }

            var linkedObjectColumn = grid.EditTextColumns[DataTable.Data.Columns.DataKey];
            var caption = string.Empty;
            switch (dataType)
            {
                // Non-GL types work with a signed Total only, so Debit and Credit are hidden; GL
                // accounts do the opposite and hide Total. Only business partners, items and GL
                // accounts get a linked object type on the key column; groups have none.
                case BudgetType.BusinessPartnerGroup:
                    caption = SboTranslation.BusinessPartnerGroup;
                    debitColumn.Visible = false;
                    creditColumn.Visible = false;
                    break;
                case BudgetType.BusinessPartner:
                    caption = SboTranslation.BusinessPartner;
                    linkedObjectColumn.LinkedObjectType = ((int)BoLinkedObject.lf_BusinessPartner).ToString();
                    debitColumn.Visible = false;
                    creditColumn.Visible = false;
                    break;
                case BudgetType.ItemGroup:
                    caption = SboTranslation.ItemGroup;
                    debitColumn.Visible = false;
                    creditColumn.Visible = false;
                    break;
                case BudgetType.Item:
                    caption = SboTranslation.Item;
                    linkedObjectColumn.LinkedObjectType = ((int)BoLinkedObject.lf_Items).ToString();
                    debitColumn.Visible = false;
                    creditColumn.Visible = false;
                    break;
                case BudgetType.GlAccount:
                    caption = SboTranslation.GlAccount;
                    linkedObjectColumn.LinkedObjectType = ((int)BoLinkedObject.lf_GLAccounts).ToString();
                    totalColumn.Visible = false;
                    break;
            }
            linkedObjectColumn.TitleObject.Caption = caption;
            linkedObjectColumn.Editable = false;
            
            // The 48 month columns are always hidden; month values are edited through the details
            // form opened by double-clicking a row header.
            for (var month = 1; month <= 12; month++)
            {
                grid.Columns[string.Format(DataTable.Data.Columns.MonthFormatStringCode, month)].Visible = false;
                grid.Columns[string.Format(DataTable.Data.Columns.MonthFormatStringComments, month)].Visible = false;
                grid.Columns[string.Format(DataTable.Data.Columns.MonthFormatStringCredit, month)].Visible = false;
                grid.Columns[string.Format(DataTable.Data.Columns.MonthFormatStringDebit, month)].Visible = false;
            }
            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Sums Total, Debit and Credit over every row of the data table, included or not, and
        /// writes the three sums to the datasources bound to the grand total fields. Rows that are
        /// not included normally hold zeros after validation, so they add nothing.
        /// </summary>
        public static void UpdateTotals(B1Form eventForm)
        {
            var dt = eventForm.DataTables[DataTable.Data.Uid];
            double total = 0;
            double totalDebit = 0;
            double totalCredit = 0;
            for (var row = 0; row < dt.Rows.Count; row++)
            {
                total += dt.GetValueAsDouble(DataTable.Data.Columns.Total, row);
                totalDebit += dt.GetValueAsDouble(DataTable.Data.Columns.Debit, row);
                totalCredit += dt.GetValueAsDouble(DataTable.Data.Columns.Credit, row);
            }
            eventForm.UserDatasources[Userdatasource.Total].ValueAsDouble = total;
            eventForm.UserDatasources[Userdatasource.TotalDebit].ValueAsDouble = totalDebit;
            eventForm.UserDatasources[Userdatasource.TotalCredit].ValueAsDouble = totalCredit;
        }

        /// <summary>
        /// Loads the saved form design for FormType; only when none exists yet is the form built
        /// here and saved with SaveToXML, so later calls take the XML path and skip this layout
        /// code.
        /// </summary>
        static B1Form DesignForm()
        {
            var f = B1Form.GetFromXml(FormType);
            if (f == null)
            {
                f = new B1Form(string.Empty, FormType, BoFormBorderStyle.fbs_Fixed, 790, 600, true);

                // Datasource sizes limit what can be stored: the budget code, project and profit
                // center hold at most 8 characters, and the form UIDs at most 254.
                f.UserDatasources.Add(Userdatasource.DisplayDataWithNoBudget, BoDataType.dt_SHORT_TEXT, 1);
                f.UserDatasources.Add(Userdatasource.DataType, BoDataType.dt_LONG_NUMBER, 11);
                f.UserDatasources.Add(Userdatasource.BudgetCode, BoDataType.dt_SHORT_TEXT, 8);
                f.UserDatasources.Add(Userdatasource.ChildFormUid, BoDataType.dt_SHORT_TEXT, 254);
                f.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                f.UserDatasources.Add(Userdatasource.Total, BoDataType.dt_SUM);
                f.UserDatasources.Add(Userdatasource.TotalCredit, BoDataType.dt_SUM);
                f.UserDatasources.Add(Userdatasource.TotalDebit, BoDataType.dt_SUM);
                f.UserDatasources.Add(Userdatasource.SalesEmployee, BoDataType.dt_LONG_NUMBER, 11);
                f.UserDatasources.Add(Userdatasource.Project, BoDataType.dt_SHORT_TEXT, 8);
                f.UserDatasources.Add(Userdatasource.ProfitCenter, BoDataType.dt_SHORT_TEXT, 8);

                var dt = f.DataTables.Add(DataTable.Data.Uid);

                // The checkbox is bound to the DisplayDataWithNoBudget datasource that ShowData
                // reads.
                var displayDataWithNoBudgetCB = f.CheckBoxes.Add(CheckBox.DisplayDataWithNoBudget, string.Empty,
                                                                 Userdatasource.DisplayDataWithNoBudget, 280);

                var optionsDisplayStaticText = f.StaticTexts.Add(StaticText.OptionsDisplayString, string.Empty, 500);
                var tipStaticText = f.StaticTexts.Add(StaticText.Tip, Translation.TipDoubleClickRowHeaderToDefineOnMonthLevel, 400);
                var totalStaticText = f.StaticTexts.Add(StaticText.Total, Translation.Total, 70);
                totalStaticText.Visible = false;
                var totalCreditSt = f.StaticTexts.Add(StaticText.TotalCredit, Translation.TotalCredit, 70);
                totalCreditSt.Visible = false;
                var totalDebitSt = f.StaticTexts.Add(StaticText.TotalDebit, Translation.TotalDebit, 70);
                totalDebitSt.Visible = false;

                var totalValEt = f.EditTexts.Add(EditText.Total, Translation.Total,
                                                 Userdatasource.Total, 200);
                totalValEt.Visible = false;
                totalValEt.Enabled = false;
                totalValEt.RightJustified = true;

                var totalCreditValEt = f.EditTexts.Add(EditText.TotalCredit, Translation.TotalCredit,
                                                       Userdatasource.TotalCredit, 200);
                totalCreditValEt.Visible = false;
                totalCreditValEt.Enabled = false;
                totalCreditValEt.RightJustified = true;

                var totalDebitValEt = f.EditTexts.Add(EditText.TotalDebit, Translation.TotalDebit,
                                                      Userdatasource.TotalDebit, 200);
                totalDebitValEt.Visible = false;
                totalDebitValEt.Enabled = false;
                totalDebitValEt.RightJustified = true;

                // Toggling the checkbox must not switch the form into update mode, otherwise the
                // prompt in EventItem would be asked about a change that only affects the view.
                displayDataWithNoBudgetCB.AffectsFormMode = false;

                // The grid is bound to the data table added above, so ShowData's query results
                // appear in it directly.
                var grz = f.Grids.Add(Grid.Data, dt, 740, 480, BoMatrixSelect.ms_Simple);

                displayDataWithNoBudgetCB.Move(5, 5);

                grz.PlaceBelow(displayDataWithNoBudgetCB, 10);
                // The tip sits just above button "1", and the total labels and fields are placed
                // relative to the tip. Total and TotalDebit share the same position, which works
                // because only one of them is ever visible for a given budget type.
                tipStaticText.PlaceAboveEx("1", 10);

                totalStaticText.PlaceRightTo(tipStaticText);
                totalValEt.PlaceRightTo(totalStaticText);
                totalDebitSt.PlaceRightTo(tipStaticText);
                totalDebitValEt.PlaceRightTo(totalDebitSt);
                totalCreditSt.PlaceBelow(totalDebitSt);
                totalCreditValEt.PlaceRightTo(totalCreditSt);

                optionsDisplayStaticText.PlaceRightTo(displayDataWithNoBudgetCB);

                f.AddSupportForHebrewLanguage();
                f.SaveToXML();
            }
            return f;
        }
    }
}
