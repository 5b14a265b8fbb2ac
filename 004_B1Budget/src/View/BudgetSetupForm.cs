/*
 * Manages a form listing every budget row of @BOY_90_BUD in one matrix, where budgets are added,
 * edited and removed in place and stored when the form is updated. The Add and Remove buttons
 * change only the matrix and its data source. A removed row that already had a Code is noted in a
 * hidden data table so it can be deleted later. Pressing item "1" in update mode validates all
 * rows, sorts them into new, existing and removed lists, and passes these to BudgetController
 * inside a transaction before requerying. Clicks or focus on the budget type and the three
 * use-flag columns of a saved row are refused, since these settings cannot change on an existing
 * budget.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Budget.Control;
using B1Budget.LRF;
using B1Budget.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.DI;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using EventState = SBO.UI.Events.EventState;

namespace B1Budget.View
{
    public class BudgetSetupForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_90_BSF";

        public BudgetSetupForm(AddonData addonData)
            : base(addonData)
        {
            // Nothing executed here
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Base handling and disabling selection on the hash column run for every item event,
            // before the form type check.
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Data.Uid, Matrix.Data.Columns.Hash);
            if (pVal.FormTypeEx == FormType)
            {
                // The else-if chain makes each event do at most one action.
                if (pVal.IsItemPressed(Buttons.Add))
                {
                    AddLine(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.Remove))
                {
                    RemoveLine(pVal, eventForm);
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE
                                             , EventState.BeforeAction))
                {
                    // Runs before the action, so validation inside Update can cancel the save by
                    // clearing BubbleEvent.
                    Update(eventForm, pVal);
                }
                else if (pVal.EventType == BoEventTypes.et_GOT_FOCUS && !pVal.BeforeAction
                         || pVal.EventType == BoEventTypes.et_CLICK && pVal.BeforeAction)
                {
                    // Row 0 is excluded, so only numbered data rows are checked.
                    if (pVal.Row != 0 && pVal.ItemUID == Matrix.Data.Uid)
                    {
                        if (pVal.ColUID == Matrix.Data.Columns.BudgetType || pVal.ColUID == Matrix.Data.Columns.UseProfitCenter
                             || pVal.ColUID == Matrix.Data.Columns.UseProject || pVal.ColUID == Matrix.Data.Columns.UseSalesEmployee)
                        {
                            var matrix = eventForm.Matrixes[Matrix.Data.Uid];
                            // GetLineData loads this row into the data source so that Code is read
                            // for that row. A non-empty Code means the budget is already stored,
                            // so the event is cancelled and focus moves to Remarks on the same
                            // row.
                            matrix.GetLineData(pVal.Row);
                            string code = eventForm.DBDatasources["@BOY_90_BUD"]
                                                    .GetValueAsString("Code");
                            if (!string.IsNullOrEmpty(code))
                            {
                                pVal.BubbleEvent = false;
                                Notification.StatusbarError(Translation.CannotBeChangedOnExistingBudget);
                                matrix.Columns[Matrix.Data.Columns.Remarks].Focus(pVal.Row);
                            }
                        }
                    }
                }
            }
        }

        private struct Buttons
        {
            public const string Add = "BOY_01";
            public const string Remove = "BOY_02";
        }

        /// <summary>
        /// Holds the codes of stored budgets removed from the matrix until Update deletes them.
        /// </summary>
        private struct DataTable
        {
            public struct BudgetsToRemove
            {
                public const string Uid = "BOY_03";

                public struct Columns
                {
                    public const string Code = "BOY_04";
                }
            }
        }

        private struct Matrix
        {
            public struct Data
            {
                public const string Uid = "BOY_90";

                public struct Columns
                {
                    public const string Hash = "BOY_90e";
                    public const string Code = "BOY_90a";
                    public const string Name = "BOY_90b";
                    public const string Year = "BOY_90c";
                    public const string StartMonth = "BOY_90f";
                    public const string BudgetType = "BOY_90g";
                    public const string UseSalesEmployee = "BOY_90h";
                    public const string UseProject = "BOY_90i";
                    public const string UseProfitCenter = "BOY_90j";
                    public const string Remarks = "BOY_90d";
                }
            }
        }

        /// <summary>
        /// Validates every row, then stores new, changed and removed budgets in one transaction and
        /// reloads the matrix. Any validation failure cancels the save before the database is
        /// touched.
        /// </summary>
        private static void Update(B1Form eventForm, B1ItemEvent pVal)
        {
            // Variables
            var matrix = eventForm.Matrixes[Matrix.Data.Uid];
            var headerTable = eventForm.DBDatasources["@BOY_90_BUD"];

            // Generate budget list
            matrix.FlushToDataSource();
            var names = new List<string>();
            bool validationResult = true;
            // Rows with year 0 are skipped. Names are compared in lower case, so "Sales" and
            // "sales" count as duplicates. Each problem shows a status error, the loop continues,
            // and any failure stops the save.
            for (int i = 0; i < headerTable.Size; i++)
            {
                int year = headerTable.GetValueAsInteger("U_BOY_YEAR", i);
                if (year != 0)
                {
                    string name = headerTable.GetValueAsString("Name", i).ToLowerInvariant();
                    if (!string.IsNullOrEmpty(name))
                    {
                        if (names.Contains(name))
                        {
                            Notification.StatusbarError(Translation.SameNameUsedMultipleTimes);
                            validationResult = false;
                        }
                        names.Add(name);
                    }
                    else
                    {
                        Notification.StatusbarError(Translation.NoNameEntered);
                        validationResult = false;
                    }
                    int dataType = headerTable.GetValueAsInteger("U_BOY_DATA_TYPE", i);
                    if (dataType == 0)
                    {
                        Notification.StatusbarError(Translation.NoBudgetTypeSelected);
                        validationResult = false;
                    }
                }
            }
            if (!validationResult)
            {
                pVal.BubbleEvent = false;
                return;
            }
            var newBudgets = new List<Budget>();
            var updatedBudgets = new List<Budget>();
            var budgetsToRemove = new List<string>();

            // Get budgets to remove
            var dataTable = eventForm.DataTables[DataTable.BudgetsToRemove.Uid];

            // This loop does not skip year 0. A row with a Code goes to the update list, a row
            // without a Code but with a name goes to the new list, and a row with neither is
            // dropped. For example, Code "5" is updated, while an unsaved row named "Sales" is
            // added.
            for (int i = 0; i < headerTable.Size; i++)
            {
                string code = headerTable.GetValueAsString("Code", i);
                string name = headerTable.GetValueAsString("Name", i);
                int year = headerTable.GetValueAsInteger("U_BOY_YEAR", i);
                int startMonth = headerTable.GetValueAsInteger("U_BOY_MONTH", i);
                string remarks = headerTable.GetValueAsString("U_BOY_COMMENTS", i);
                var budgetType = (BudgetType)headerTable.GetValueAsInteger("U_BOY_DATA_TYPE", i);
                // The checkbox columns store "Y" when ticked; any other value is treated as false.
                bool useSalesEmployee = headerTable.GetValueAsString("U_BOY_USE_SEMP", i) == "Y";
                bool useProject = headerTable.GetValueAsString("U_BOY_USE_PROJ", i) == "Y";
                bool useProfitCenter = headerTable.GetValueAsString("U_BOY_USE_PC", i) == "Y";
                var newBudget = new Budget(code, name, year, startMonth, remarks, budgetType, useSalesEmployee, useProject, useProfitCenter
                );
                if (!string.IsNullOrEmpty(code))
                {
                    updatedBudgets.Add(newBudget);
                }
                else if (!string.IsNullOrEmpty(name))
                {
                    newBudgets.Add(newBudget);
                }
            }
            // Empty codes are skipped. An unsaved row removed from the matrix leaves an empty
            // entry here, and that entry is ignored.
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                string code = dataTable.GetValueAsString(DataTable.BudgetsToRemove.Columns.Code, i);
                if (!string.IsNullOrEmpty(code))
                {
                    budgetsToRemove.Add(code);
                }
            }

            // Make changes
            Transactions.Start();
            try
            {
                // Make changes to data
                BudgetController.RemoveBudgets(budgetsToRemove);
                BudgetController.UpdateBudgets(updatedBudgets);
                BudgetController.AddBudgets(newBudgets);
                dataTable.Rows.Clear();

                // Start refreshing
                Transactions.EndAndCommit();
                headerTable.Query();
                matrix.LoadFromDataSource();
            }
            catch (Exception)
            {
                // Any failure rolls back the whole batch, cancels the form event and rethrows.
                Transactions.EndAndRollback();
                pVal.BubbleEvent = false;
                throw;
            }
        }

        /// <summary>
        /// Asks for confirmation before removing. The Code of the selected row is read before the
        /// row is removed, because afterwards it can no longer be read. The code is queued for
        /// deletion only when RemoveSelected reports success.
        /// </summary>
        private static void RemoveLine(B1ItemEvent pVal, B1Form eventForm)
        {
            var matrix = eventForm.Matrixes[Matrix.Data.Uid];
            var dataSource = eventForm.DBDatasources["@BOY_90_BUD"];
            if (Notification.Prompt(Translation.AreYouSureYouWishToDeleteThisBudget))
            {
                string code = null;
                // GetNextSelectedRow returns -1 when no row is selected; code then stays null and
                // nothing is queued.
                int selectedRow = matrix.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);
                if (selectedRow != -1)
                {
                    matrix.GetLineData(selectedRow);
                    code = dataSource.GetValueAsString("Code");
                }
                if (matrix.Data.RemoveSelected(pVal, dataSource, true, Translation.NoEntrySelected, false))
                {
                    if (code != null)
                    {
                        B1DataTable dataTable = eventForm.DataTables[DataTable.BudgetsToRemove.Uid];
                        dataTable.Rows.Add(1);
                        dataTable.SetValue(DataTable.BudgetsToRemove.Columns.Code, dataTable.Rows.Count - 1, code);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a row through the matrix helper, loads the new last row into the data source, sets
        /// its year to the current year, and writes it back. Without SetLineData the matrix would
        /// not show the year.
        /// </summary>
        private static void AddLine(B1ItemEvent pVal, B1Form eventForm)
        {
            var matrix = eventForm.Matrixes[Matrix.Data.Uid];
            var dataSource = eventForm.DBDatasources["@BOY_90_BUD"];
            matrix.Data.Add(pVal, dataSource, true, Matrix.Data.Columns.Name, false);
            matrix.GetLineData(matrix.RowCount);
            matrix.Columns[Matrix.Data.Columns.Year].SetDatasourceValue(DateTime.Today.Year);
            matrix.SetLineData(matrix.RowCount);
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
                case "BOY_90_BUDGET_SETUP":
                    if (pVal.BeforeAction)
                    {
                        // Opens the form before the action.
                        OpenForm();
                    }
                    break;
            }
        }

        /// <summary>
        /// Queries all budget rows into the data source and loads the matrix from it. Year, start
        /// month and budget type valid values are set on every open, including when the design
        /// comes from saved XML.
        /// </summary>
        private static void OpenForm()
        {
            B1Form eventForm = DesignForm();
            try
            {
                eventForm.Freeze();
                eventForm.DBDatasources["@BOY_90_BUD"].Query();
                B1Matrix matrix = eventForm.Matrixes[Matrix.Data.Uid];
                matrix.LoadFromDataSource();
                B1Column yearColumn = matrix.Columns[Matrix.Data.Columns.Year];
                yearColumn.ExpandType = BoExpandType.et_ValueDescription;
                yearColumn.SetValidValues(YearAndMonthController.GetYearsAsValidValues(10, 20));
                matrix.Columns[Matrix.Data.Columns.StartMonth].SetValidValues(YearAndMonthController.GetMonthsAsValidValues());
                B1Column budgetTypeColumn = matrix.Columns[Matrix.Data.Columns.BudgetType];
                budgetTypeColumn.ExpandType = BoExpandType.et_ValueDescription;
                budgetTypeColumn.SetValidValues(BudgetEntryTypeController.GetAllBudgetEntryTypes());
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// The saved XML design is used when present. Otherwise the form is built in code,
        /// including the hidden removal table with an 8-character code column, and that design is
        /// saved for later opens.
        /// </summary>
        private static B1Form DesignForm()
        {
            var result = B1Form.GetFromXml(FormType);
            if (result == null)
            {
                result = new B1Form(Translation.BudgetSetup, FormType, BoFormBorderStyle.fbs_Fixed, 860, 490, true);
                result.DBDatasources.Add("@BOY_90_BUD");
                B1DataTable dataTable = result.DataTables.Add(DataTable.BudgetsToRemove.Uid);
                dataTable.Columns.Add(DataTable.BudgetsToRemove.Columns.Code, BoFieldsType.ft_AlphaNumeric, 8);
                B1Button addButton = result.Buttons.Add(Buttons.Add, "&" + SboTranslation.Add);
                B1Button removeButton = result.Buttons.Add(Buttons.Remove, "&" + SboTranslation.Remove);
                B1Matrix matrix = result.Matrixes.Add(Matrix.Data.Uid, 750, 400, BoMatrixSelect.ms_Auto);
                matrix.Columns.AddEditText(Matrix.Data.Columns.Hash, string.Empty, 25, false, true);
                matrix.Columns.AddEditText(Matrix.Data.Columns.Name, SboTranslation.Name, 100, true, true, "@BOY_90_BUD", "Name");
                matrix.Columns.AddComboBox(Matrix.Data.Columns.Year, SboTranslation.Year, 50, true, true, "@BOY_90_BUD", "U_BOY_YEAR");
                matrix.Columns.AddComboBox(Matrix.Data.Columns.StartMonth, Translation.StartMonth, 60, true, true, "@BOY_90_BUD", "U_BOY_MONTH");
                matrix.Columns.AddComboBox(Matrix.Data.Columns.BudgetType, Translation.BudgetType, 170, true, true, "@BOY_90_BUD", "U_BOY_DATA_TYPE");
                matrix.Columns.AddCheckBox(Matrix.Data.Columns.UseSalesEmployee, Translation.UseSalesEmployee, 100, true, true, "@BOY_90_BUD", "U_BOY_USE_SEMP");
                matrix.Columns.AddCheckBox(Matrix.Data.Columns.UseProject, Translation.UseProject, 60, true, true, "@BOY_90_BUD", "U_BOY_USE_PROJ");
                matrix.Columns.AddCheckBox(Matrix.Data.Columns.UseProfitCenter, Translation.UseProfitCenter, 90, true, true, "@BOY_90_BUD", "U_BOY_USE_PC");
                matrix.Columns.AddEditText(Matrix.Data.Columns.Remarks, SboTranslation.Remarks, 75, true, true, "@BOY_90_BUD", "U_BOY_COMMENTS");
                matrix.Columns.AddEditText(Matrix.Data.Columns.Code, string.Empty, 100, false, false, "@BOY_90_BUD", "Code");
                matrix.Move(5, 5);
                // Places the Add and Remove buttons relative to the matrix once it has been moved
                // to 5, 5.
                matrix.PlaceRelatedButtons(addButton, removeButton);

                // Post creation
                result.AddSupportForHebrewLanguage();

                // Save changes
                result.SaveToXML();
            }
            return result;
        }
    }
}
