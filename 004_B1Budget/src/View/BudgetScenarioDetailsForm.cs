/*
 * Shows one budget entry's twelve monthly amounts, percentages and remarks for a single row of a
 * parent budget scenario form, and writes the edited figures back into that row. OpenForm loads or
 * builds the form design, fills the Months grid and stores the parent form's UID, the parent row
 * and the entry's values in user data sources. Later event handlers read them back, because all
 * per-form state lives there and in the Months data table, not in fields. EventItem routes events:
 * a new total is spread across the months, a changed month amount updates its percentage and the
 * reconciliation fields, and the button leaves the remainder to the last month. The update-mode OK
 * press copies everything to the parent row if the months reconcile, and closing clears the child
 * UID the parent keeps under "BOY_20".
 */
using System;
using System.Globalization;
using B1Budget.Control;
using B1Budget.LRF;
using B1Budget.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace B1Budget.View
{
    public class BudgetScenarioDetailsForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used both as the key for loading and saving the XML design in DesignForm and to filter
        /// events in EventItem.
        /// </summary>
        public const string FormType = "BOY_90_BSD";

        public BudgetScenarioDetailsForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// Because the branches form an else-if chain, at most one handler runs per event.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // Base handling and the grid column-select setting run for every form type, before the
            // form type filter below.
            base.EventItem(pVal, eventForm);

            //we do this here because it must be before the menu is 'built'
            pVal.DisableGridColumnSelect(FormType, Grids.Months);

            // Events of other form types stop here.
            if (pVal.FormTypeEx != FormType) return;

            if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && pVal.ItemUID == LinkButtons.Dynamic && pVal.BeforeAction)
            {
                // Handled before the action so that the universal link opens the record whose key
                // is in the first dynamic field.
                OpenObjectKey(eventForm);
            }
            else if (pVal.EventType == BoEventTypes.et_VALIDATE && pVal.ItemUID == EditTexts.Total && pVal.BeforeAction)
            {
                // Any validation of the total spreads it again over all months, replacing manual
                // month edits unless the distribution method is the manual one (-1).
                CalculateNewAmounts(eventForm);
            }
            //grid
            else if (pVal.EventType == BoEventTypes.et_VALIDATE && pVal.ItemUID == Grids.Months && pVal.ColUID == DataTables.Months.Columns.Amount && pVal.BeforeAction)
            {
                // Only the Amount column triggers recalculation; edits in Remarks are read only
                // when the parent is updated.
                ChangeLineAmount(pVal, eventForm);
            }
            else if (pVal.IsItemPressed(Buttons.UpdateDifferences, EventState.Both))
            {
                // The result depends only on the total and rows 0 to 10, so running it more than
                // once gives the same values.
                UpdateDifferences(eventForm);
            }
            else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before))
            {
                // Handled before the action so that setting BubbleEvent to false in
                // UpdateParentForm can stop the update when validation or the write to the parent
                // fails.
                UpdateParentForm(pVal, eventForm);
            }
            else if (pVal.EventType == BoEventTypes.et_FORM_CLOSE && pVal.BeforeAction)
            {
                ResetChildFormUidOnParentForm(eventForm);
            }
        }

        /// <summary>
        /// OpenForm stored this form's UID in the parent's "BOY_20" user data source; it is cleared
        /// only when the parent is still open, since looking up a closed form is not attempted.
        /// </summary>
        private static void ResetChildFormUidOnParentForm(B1Form eventForm)
        {
            string parentFormUid = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;
            if (B1Form.IsFormOpen(parentFormUid, false))
            {
                B1Form parentForm = B1Form.GetForm(parentFormUid);
                parentForm.UserDatasources["BOY_20"].ValueAsString = string.Empty;
            }
        }

        /// <summary>
        /// Writes the entry back to row ParentRow of the parent's "BOY_3" table using a sign
        /// convention: a positive value goes to CREDIT with DEBIT 0, and any other value goes to
        /// DEBIT as its absolute value with CREDIT 0. For example, a total of -500 gives DEBIT 500,
        /// CREDIT 0 and TOTAL -500, and a total of 0 gives 0 in both.
        /// </summary>
        private static void UpdateParentForm(B1ItemEvent pVal, B1Form eventForm)
        {
            if (ValidateData(eventForm))
            {
                try
                {
                    //get parent form
                    B1Form parendForm = B1Form.GetForm(eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString);
                    //update
                    try
                    {
                        parendForm.Freeze();
                        B1DataTable budgetScenario = parendForm.DataTables["BOY_3"];

                        int parentRow = eventForm.UserDatasources[Userdatasource.ParentRow].ValueAsInteger;

                        double total = eventForm.UserDatasources[Userdatasource.Total].ValueAsDouble;

                        B1DataTable detailsDt = eventForm.DataTables[DataTables.Months.Uid];

                        // A zero total marks the parent row as not included; nothing here sets it
                        // back when the total is non-zero.
                        if (total == 0)
                        {
                            budgetScenario.SetValue("INCLUDE", parentRow, "N");
                        }

                        // Once any month amount was edited by hand, the parent row's distribution
                        // method becomes -1, the value CalculateNewAmounts treats as a manual
                        // distribution.
                        if (eventForm.UserDatasources[Userdatasource.SetParentManual].ValueAsString == "Y")
                        {
                            budgetScenario.SetValue("U_BOY_DMETHOD", parentRow, -1);
                        }

                        //total
                        if (total > 0)
                        {
                            budgetScenario.SetValue("U_BOY_CREDIT", parentRow, Math.Abs(total));
                            budgetScenario.SetValue("U_BOY_DEBIT", parentRow, 0);
                        }
                        else
                        {
                            budgetScenario.SetValue("U_BOY_DEBIT", parentRow, Math.Abs(total));
                            budgetScenario.SetValue("U_BOY_CREDIT", parentRow, 0);
                        }
                        budgetScenario.SetValue("U_BOY_TOTAL", parentRow, total);
                        //month
                        for (int i = 0; i < detailsDt.Rows.Count; i++)
                        {
                            // Grid row i maps to the parent's MONTH{i+1} columns, so row 0 fills
                            // MONTH1_CREDIT, MONTH1_DEBIT and MONTH1_COMMENTS; the amount is
                            // parsed with the invariant culture.
                            double amount = Convert.ToDouble(detailsDt.GetValue(DataTables.Months.Columns.Amount, i), CultureInfo.InvariantCulture);
                            if (amount > 0)
                            {
                                budgetScenario.SetValue(string.Format("MONTH{0}_CREDIT", i + 1), parentRow, Math.Abs(amount));
                                budgetScenario.SetValue(string.Format("MONTH{0}_DEBIT", i + 1), parentRow, 0);
                            }
                            else
                            {
                                budgetScenario.SetValue(string.Format("MONTH{0}_DEBIT", i + 1), parentRow, Math.Abs(amount));
                                budgetScenario.SetValue(string.Format("MONTH{0}_CREDIT", i + 1), parentRow, 0);
                            }
                            string comments = detailsDt.GetValue(DataTables.Months.Columns.Remarks, i).ToString();
                            budgetScenario.SetValue(string.Format("MONTH{0}_COMMENTS", i + 1), parentRow, comments);
                        }

                        budgetScenario.SetValue("U_BOY_COMMENTS", parentRow, eventForm.UserDatasources[Userdatasource.Remarks].ValueAsString);

                        // Parent totals are recomputed from the values just written, and the
                        // parent is put into update mode so the change is saved with it.
                        BudgetScenarioForm.UpdateTotals(parendForm);
                        parendForm.SwitchToUpdate();
                    }
                    finally
                    {
                        // Unfreezing in finally keeps the parent from staying frozen when a
                        // SetValue or the totals update throws.
                        parendForm.UnFreeze();
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, including failing to get the parent form, blocks the update
                    // so this form stays open, and the exception text is shown with the message.
                    pVal.BubbleEvent = false;
                    Notification.MessageBox(Translation.ParentFormHasBeenClosed + Environment.NewLine + ex);
                }
            }
            else
            {
                // Reached when ValidateData finds the months do not reconcile with the total.
                pVal.BubbleEvent = false;
                Notification.StatusbarError(Translation.MonthlyTotalDoesNotMatchTotal);
            }
        }

        /// <summary>
        /// Passes when the remaining amount is exactly zero or the summed percentage is exactly
        /// 100. Both are rounded in GetTotalAmount and GetTotalPercentage before being stored,
        /// which makes the exact comparison workable. OpenForm starts the percentage at 100, so a
        /// form whose months were never edited passes.
        /// </summary>
        private static bool ValidateData(B1Form eventForm)
        {
            bool ok = false;
            if (eventForm.UserDatasources[Userdatasource.ForReconAmount].ValueAsDouble == 0 ||
                eventForm.UserDatasources[Userdatasource.ForReconPercentage].ValueAsDouble == 100)
            {
                ok = true;
            }
            return ok;
        }

        /// <summary>
        /// Makes the last month absorb whatever the first eleven leave over. For example, with a
        /// total of 1200 and rows 0 to 10 summing to 1050, row 11 becomes 150, and if their
        /// percentages sum to 87.5, row 11 gets 12.5.
        /// </summary>
        private static void UpdateDifferences(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                B1DataTable detailsDt = eventForm.DataTables[DataTables.Months.Uid];
                double total = eventForm.UserDatasources[Userdatasource.Total].ValueAsDouble;
                // Row index 11 assumes the grid holds exactly twelve rows, as OpenForm adds.
                double totalAmount = GetTotalAmount(detailsDt, 11);
                double totalPercentage = GetTotalPercentage(detailsDt, 11);
                detailsDt.SetValue(DataTables.Months.Columns.Amount, 11, total - totalAmount);
                detailsDt.SetValue(DataTables.Months.Columns.Percentage, 11, 100 - totalPercentage);

                // Reconciliation is recomputed over all rows after the last row is rewritten, so
                // the amount field should then be 0.
                UpdateReconciliation(eventForm, detailsDt, total);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Marks the entry as manually distributed and recomputes the percentage of the edited row
        /// only. For example, with a total of 1200, a row amount of 300 gives 25. Other rows keep
        /// their percentages until reconciliation.
        /// </summary>
        private static void ChangeLineAmount(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                // This flag makes UpdateParentForm set the parent's distribution method to -1.
                eventForm.UserDatasources[Userdatasource.SetParentManual].ValueAsString = "Y";
                B1DataTable detailsDt = eventForm.DataTables[DataTables.Months.Uid];
                double total = eventForm.UserDatasources[Userdatasource.Total].ValueAsDouble;
                double lineAmount = Convert.ToDouble(detailsDt.GetValue(DataTables.Months.Columns.Amount, pVal.Row), CultureInfo.InvariantCulture);
                detailsDt.SetValue(DataTables.Months.Columns.Percentage, pVal.Row, GetPercentage(total, lineAmount));

                UpdateReconciliation(eventForm, detailsDt, total);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// The amount field holds the remainder (total minus the sum of the rows), while the
        /// percentage field holds the sum of the row percentages, not a remainder. A balanced entry
        /// therefore shows 0 and 100.
        /// </summary>
        private static void UpdateReconciliation(B1Form eventForm, B1DataTable dt, double total)
        {
            eventForm.UserDatasources[Userdatasource.ForReconAmount].ValueAsDouble = total - GetTotalAmount(dt, dt.Rows.Count);
            eventForm.UserDatasources[Userdatasource.ForReconPercentage].ValueAsDouble = GetTotalPercentage(dt, dt.Rows.Count);
        }

        /// <summary>
        /// Sums the Amount column over the first count rows and rounds to the current UI culture's
        /// percent decimal digits, the same precision used for percentages.
        /// </summary>
        private static double GetTotalAmount(B1DataTable dt, int count)
        {
            double ret = 0;
            for (int i = 0; i < count; i++)
            {
                ret += Convert.ToDouble(dt.GetValue(DataTables.Months.Columns.Amount, i), CultureInfo.InvariantCulture);
            }
            return Math.Round(ret, SapCultureInfo.GetCurrentUiCulture().NumberFormat.PercentDecimalDigits);
        }

        /// <summary>
        /// Same summing and rounding as GetTotalAmount, over the Percentage column.
        /// </summary>
        private static double GetTotalPercentage(B1DataTable dt, int count)
        {
            double ret = 0;
            for (int i = 0; i < count; i++)
            {
                ret += Convert.ToDouble(dt.GetValue(DataTables.Months.Columns.Percentage, i), CultureInfo.InvariantCulture);
            }
            return Math.Round(ret, SapCultureInfo.GetCurrentUiCulture().NumberFormat.PercentDecimalDigits);
        }

        /// <summary>
        /// Method -1 builds a manual distribution from the amounts already in the grid; any other
        /// value is looked up by key. The controller's month amounts then overwrite the grid, with
        /// each percentage derived from the total.
        /// </summary>
        private static void CalculateNewAmounts(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                B1DataTable detailsDt = eventForm.DataTables[DataTables.Months.Uid];
                double total = eventForm.UserDatasources[Userdatasource.Total].ValueAsDouble;
                int method = eventForm.UserDatasources[Userdatasource.DistributionMethod].ValueAsInteger;
                BudgetDistributionMethod set = method == -1 ? GetManualDistributionMethod(detailsDt, total) : BudgetDistributionMethodController.GetBudgetDistributionFromKey(method);

                double[] amounts = BudgetDistributionMethodController.GetMonthDistribution(set, eventForm.UserDatasources[Userdatasource.Total].ValueAsDouble);
                for (int i = 0; i < amounts.Length; i++)
                {
                    detailsDt.SetValue(DataTables.Months.Columns.Amount, i, amounts[i]);
                    detailsDt.SetValue(DataTables.Months.Columns.Percentage, i, GetPercentage(total, amounts[i]));
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Scales the current twelve grid amounts so they add up to value. For example, if the
        /// months sum to 1000 and value is 1200, the factor is 1.2 and a month of 100 becomes 120.
        /// The scaled amounts are written to the grid here as well as returned.
        /// </summary>
        private static BudgetDistributionMethod GetManualDistributionMethod(B1DataTable dt, double value)
        {
            double total = 0;
            double[] amounts = new double[12];
            for (int i = 0; i < 12; i++)
            {
                amounts[i] = dt.GetValueAsDouble(DataTables.Months.Columns.Amount, i);
                total += amounts[i];
            }

            // When every month is zero there is no ratio to keep, so the zeros are returned
            // unchanged.
            if (total != 0)
            {
                double factor = value / total;
                for (int i = 0; i < 12; i++)
                {
                    amounts[i] = amounts[i] * factor;
                    dt.SetValue(DataTables.Months.Columns.Amount, i, amounts[i]);
                }
            }

            return new BudgetDistributionMethod(-1, Translation.Manual, value, amounts);
        }

        /// <summary>
        /// A zero total yields 0 instead of dividing by zero; otherwise this is the plain share,
        /// for example 300 of 1200 gives 25.
        /// </summary>
        private static double GetPercentage(double total, double lineAmount)
        {
            double percentage = 0;
            if (total != 0)
            {
                percentage = (lineAmount / total) * 100;
            }
            return percentage;
        }

        /// <summary>
        /// Turns the budget type into the argument for the universal link button, with the key
        /// taken from the first dynamic field. The group types fall to the empty string, and
        /// OpenForm hides their link button.
        /// </summary>
        private static void OpenObjectKey(B1Form eventForm)
        {
            var budgetType = (BudgetType)eventForm.UserDatasources[Userdatasource.BudgetEntryType].ValueAsInteger;

            string lban;

            switch (budgetType)
            {
                case BudgetType.BusinessPartner:
                    lban = "2";
                    break;
                case BudgetType.Item:
                    lban = "4";
                    break;
                case BudgetType.GlAccount:
                    lban = "1";
                    break;
                default:
                    lban = string.Empty;
                    break;
            }

            eventForm.ActivateUniversalLinkButton(lban, eventForm.UserDatasources[Userdatasource.Dynamic1].ValueAsString);
        }

        /// <summary>
        /// The parent records this form's UID before the try, so it is set even if a later step
        /// throws. For an unsupported budget type, ArgumentOutOfRangeException is thrown after the
        /// form already exists; the finally still unfreezes it.
        /// </summary>
        public static void OpenForm(BudgetType budgetType, BudgetEntry budgetEntry, B1Form parentForm, int parentRow)
        {
            B1Form form = DesignForm();
            parentForm.UserDatasources["BOY_20"].ValueAsString = form.UniqueID;
            try
            {
                form.Freeze();
                FormatGrid(form);

                string typeName;
                string keyName;
                string dynamicName;

                switch (budgetType)
                {
                    case BudgetType.BusinessPartnerGroup:
                        typeName = SboTranslation.BusinessPartnerGroup;
                        keyName = Translation.BusinessPartnerGroupCode;
                        dynamicName = Translation.BusinessPartnerGroupName;
                        form.LinkedButtons[LinkButtons.Dynamic].Visible = false;
                        break;
                    case BudgetType.BusinessPartner:
                        typeName = SboTranslation.BusinessPartner;
                        keyName = SboTranslation.BusinessPartnerCode;
                        dynamicName = SboTranslation.BusinessPartnerName;
                        break;
                    case BudgetType.ItemGroup:
                        typeName = SboTranslation.ItemGroup;
                        keyName = Translation.ItemGroupCode;
                        dynamicName = Translation.ItemGroupName;
                        form.LinkedButtons[LinkButtons.Dynamic].Visible = false;
                        break;
                    case BudgetType.Item:
                        typeName = SboTranslation.Item;
                        keyName = SboTranslation.ItemCode;
                        dynamicName = SboTranslation.ItemName;
                        break;
                    case BudgetType.GlAccount:
                        typeName = SboTranslation.GlAccount;
                        keyName = SboTranslation.GlAccount;
                        dynamicName = Translation.GlAccountName;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // The title chains the parent's title with the type name, key and name of the
                // entry.
                form.Title = string.Format("{0} > {1}: {2} - {3}", parentForm.Title, typeName, budgetEntry.DataKey, budgetEntry.DataName);
                form.StaticTexts[StaticTexts.Dynamic1].ItemValue = keyName;
                form.StaticTexts[StaticTexts.Dynamic2].ItemValue = dynamicName;
                form.UserDatasources[Userdatasource.Dynamic1].ValueAsString = budgetEntry.DataKey;
                form.UserDatasources[Userdatasource.Dynamic2].ValueAsString = budgetEntry.DataName;
                form.UserDatasources[Userdatasource.Total].ValueAsDouble = budgetEntry.Total;
                form.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentForm.UniqueID;
                form.UserDatasources[Userdatasource.Remarks].ValueAsString = budgetEntry.Comments;
                form.UserDatasources[Userdatasource.BudgetEntryType].ValueAsInteger = (int)budgetType;
                form.UserDatasources[Userdatasource.DistributionMethod].ValueAsInteger = budgetEntry.DistributionMethod;
                // These starting values let an untouched form pass ValidateData and leave the
                // parent's distribution method alone.
                form.UserDatasources[Userdatasource.ForReconPercentage].ValueAsDouble = 100;
                form.UserDatasources[Userdatasource.SetParentManual].ValueAsString = "N";
                form.UserDatasources[Userdatasource.ParentRow].ValueAsInteger = parentRow;

                SapCultureInfo culture = SapCultureInfo.GetCurrentUiCulture();
                //add new data to table
                B1Grid grid = form.Grids[Grids.Months];
                B1DataTable monthsInfo = grid.DataTable;
                // Twelve rows are always added; month keys are 1-based, so key k fills row k-1.
                monthsInfo.Rows.Add(12);

                //see how to distribute the months
                var selectedBudget = BudgetController.GetBudgetByCode(budgetEntry.BudgetFk);
                foreach (var monthlyInfo in budgetEntry.Months)
                {
                    // Converts the budget month into a calendar month name using the budget's
                    // start month. For example, with StartMonth 4, key 10 gives 9 + 3 = 12, which
                    // wraps to index 0, the first month name. With keys and StartMonth in 1 to 12,
                    // the sum is at most 22, so one subtraction is enough.
                    var selectedMonARCH = monthlyInfo.Key - 1 + selectedBudget.StartMonth - 1;
                    if (selectedMonARCH >= 12)
                    {
                        selectedMonARCH -= 12;
                    }
                    monthsInfo.SetValue(DataTables.Months.Columns.Month, monthlyInfo.Key - 1, culture.DateTimeFormat.MonthNames[selectedMonARCH]);
                    monthsInfo.SetValue(DataTables.Months.Columns.Amount, monthlyInfo.Key - 1, monthlyInfo.Value.LineTotal);
                    monthsInfo.SetValue(DataTables.Months.Columns.Percentage, monthlyInfo.Key - 1, monthlyInfo.Value.GetPercentage(budgetEntry.Total));
                    monthsInfo.SetValue(DataTables.Months.Columns.Remarks, monthlyInfo.Key - 1, monthlyInfo.Value.Comments);
                }
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Sets width, title and alignment of the four Months columns. Amount and Remarks get true
        /// as the first argument, Month and Percentage get false, and percentages are only ever
        /// written by code.
        /// </summary>
        private static void FormatGrid(B1Form f)
        {
            B1Grid grid = f.Grids[Grids.Months];

            B1GridColumn colMonth = grid.Columns[DataTables.Months.Columns.Month];
            colMonth.SetInfo(false, 65, SboTranslation.Month);

            B1GridColumn colAmount = grid.Columns[DataTables.Months.Columns.Amount];
            colAmount.SetInfo(true, 100, Translation.Amount);
            colAmount.RightJustified = true;

            B1GridColumn colPercentage = grid.Columns[DataTables.Months.Columns.Percentage];
            colPercentage.SetInfo(false, 65, Translation.Percentage);
            colPercentage.RightJustified = true;

            B1GridColumn colRemark = grid.Columns[DataTables.Months.Columns.Remarks];
            colRemark.SetInfo(true, 230, SboTranslation.Remarks);
        }

        /// <summary>
        /// Loads the saved XML design for FormType if there is one. Otherwise it builds the form
        /// item by item and saves it to XML, so layout changes here only take effect when no saved
        /// design is found.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(string.Empty, FormType, BoFormBorderStyle.fbs_Sizable, 525, 400, true);
                form.AddUniversalLinkButton();

                form.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.Dynamic1, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.Dynamic2, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.Remarks, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.Total, BoDataType.dt_PRICE);
                form.UserDatasources.Add(Userdatasource.BudgetEntryType, BoDataType.dt_LONG_NUMBER);
                form.UserDatasources.Add(Userdatasource.DistributionMethod, BoDataType.dt_LONG_NUMBER);
                form.UserDatasources.Add(Userdatasource.ForReconAmount, BoDataType.dt_PRICE);
                form.UserDatasources.Add(Userdatasource.ForReconPercentage, BoDataType.dt_PRICE);
                // Holds a single character, "Y" or "N", as set in OpenForm and ChangeLineAmount.
                form.UserDatasources.Add(Userdatasource.SetParentManual, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasource.ParentRow, BoDataType.dt_LONG_NUMBER);

                B1StaticText stOne = form.StaticTexts.Add(StaticTexts.Dynamic1, string.Empty, 150);
                B1StaticText stTwo = form.StaticTexts.Add(StaticTexts.Dynamic2, string.Empty, 200);
                B1StaticText stRemarks = form.StaticTexts.Add(StaticTexts.Remarks, SboTranslation.Remarks, 73);
                B1StaticText stTotal = form.StaticTexts.Add(StaticTexts.Total, Translation.Total, 105);
                B1StaticText stForRecon = form.StaticTexts.Add(StaticTexts.ForReconciliation, Translation.ForReconciliation, 85);

                B1EditText ebOneText = form.EditTexts.Add(EditTexts.Dynamic1, string.Empty, Userdatasource.Dynamic1, 150);
                ebOneText.Enabled = false;

                B1EditText ebTwoText = form.EditTexts.Add(EditTexts.Dynamic2, string.Empty, Userdatasource.Dynamic2, 200);
                ebTwoText.Enabled = false;

                B1EditText ebTotal = form.EditTexts.Add(EditTexts.Total, string.Empty, Userdatasource.Total, 105);
                ebTotal.RightJustified = true;

                B1EditText ebForReconAmount = form.EditTexts.Add(EditTexts.ForReconAmount, string.Empty, Userdatasource.ForReconAmount, 99);
                ebForReconAmount.RightJustified = true;
                ebForReconAmount.Enabled = false;

                B1EditText ebForReconPercentage = form.EditTexts.Add(EditTexts.ForReconPercentage, string.Empty, Userdatasource.ForReconPercentage, 64);
                ebForReconPercentage.RightJustified = true;
                ebForReconPercentage.Enabled = false;

                B1EditText ebRemarks = form.EditTexts.AddTextArea(EditTexts.Remarks, string.Empty, Userdatasource.Remarks, 410, 50, true);

                B1Button btReset = form.Buttons.AddBottomRight(Buttons.UpdateDifferences, "&" + Translation.UpdateDifferences, 100);

                B1DataTable monthsDt = form.DataTables.Add(DataTables.Months.Uid);
                monthsDt.Columns.Add(DataTables.Months.Columns.Month, BoFieldsType.ft_AlphaNumeric, 50);
                monthsDt.Columns.Add(DataTables.Months.Columns.Amount, BoFieldsType.ft_Float, 254);
                monthsDt.Columns.Add(DataTables.Months.Columns.Percentage, BoFieldsType.ft_Float, 254);
                monthsDt.Columns.Add(DataTables.Months.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);

                B1Grid monthsGrid = form.Grids.Add(Grids.Months, monthsDt, 500, 214, BoMatrixSelect.ms_Single);

                // Each placement is relative to an item placed earlier, so the order of these
                // calls matters.
                stOne.Move(27, 5);
                ebOneText.PlaceBelow(stOne);
                ebTwoText.PlaceRightTo(ebOneText, 2);
                stTwo.PlaceAboveEx(ebTwoText);
                ebTotal.PlaceRightTo(ebTwoText, 2);
                stTotal.PlaceAboveEx(ebTotal);
                monthsGrid.PlaceBelow(ebOneText, 5);
                monthsGrid.Left -= 22;
                stForRecon.PlaceBelow(monthsGrid, 0);
                ebForReconAmount.PlaceRightTo(stForRecon, 3);
                ebForReconPercentage.PlaceRightTo(ebForReconAmount, 1);
                stRemarks.PlaceBelow(stForRecon, 10);
                ebRemarks.PlaceRightTo(stRemarks);
                btReset.Left -= 2;

                // The link button is attached to the key field with no fixed target; OpenObjectKey
                // picks the object type when it is pressed.
                B1LinkedButton linkedButton = form.LinkedButtons.Add(LinkButtons.Dynamic, EditTexts.Dynamic1, BoLinkedObject.lf_None);
                ebOneText.LinkToLinkButton(linkedButton);
                stForRecon.LinkTo(ebForReconPercentage);
                stRemarks.LinkTo(ebRemarks);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Item IDs are kept in nested structs of constants so that DesignForm and the event
        /// handlers use the same strings.
        /// </summary>
        private struct Buttons
        {
            public const string UpdateDifferences = "BOY_20";
        }

        private struct DataTables
        {
            public struct Months
            {
                public const string Uid = "BOY_90";

                public struct Columns
                {
                    public const string Month = "BOY_90a";
                    public const string Amount = "BOY_90b";
                    public const string Percentage = "BOY_90c";
                    public const string Remarks = "BOY_90d";
                }
            }
        }

        private struct EditTexts
        {
            public const string Dynamic1 = "BOY_41";

            public const string Dynamic2 = "BOY_42";

            public const string Total = "BOY_43";

            public const string Remarks = "BOY_44";

            public const string ForReconAmount = "BOY_45";

            public const string ForReconPercentage = "BOY_46";
        }

        private struct Grids
        {
            public const string Months = "BOY_60";
        }

        private struct LinkButtons
        {
            public const string Dynamic = "BOY_50";
        }

        private struct StaticTexts
        {
            public const string Dynamic1 = "BOY_30";

            public const string Dynamic2 = "BOY_31";

            public const string Total = "BOY_32";

            public const string Remarks = "BOY_33";

            public const string ForReconciliation = "BOY_34";
        }

        /// <summary>
        /// IDs of the user data sources that carry all per-form state from OpenForm to the event
        /// handlers.
        /// </summary>
        private struct Userdatasource
        {
            public const string ParentFormUid = "BOY_01";

            public const string Dynamic1 = "BOY_02";

            public const string Dynamic2 = "BOY_03";

            public const string Total = "BOY_04";

            public const string Remarks = "BOY_05";

            public const string BudgetEntryType = "BOY_06";

            public const string DistributionMethod = "BOY_07";

            public const string ForReconAmount = "BOY_08";

            public const string ForReconPercentage = "BOY_09";

            public const string SetParentManual = "BOY_10";

            public const string ParentRow = "BOY_11";
        }
    }
}
