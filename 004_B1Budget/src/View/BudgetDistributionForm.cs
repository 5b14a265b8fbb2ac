/*
 * Edits budget distribution records in the @BOY_90_BUD_DIS data source, each holding a name, a
 * total and twelve monthly factors. The factors are edited in a twelve-row grid backed by a form
 * data table that is not bound to the record, so values are copied by hand. GetDataFormDbds fills
 * the grid from U_BOY_M1..U_BOY_M12 after a record loads, and SetDataToDbds writes the grid back
 * just before an add or update that has passed validation. UpdateMonthTotal keeps a user data
 * source showing the sum of the factors, and it is refreshed after each factor edit, load and
 * reset. Menu events open the form, reset the grid for menus 1281 and 1282, and refuse removal of
 * entries that are still in use.
 */
using B1Budget.Control;
using B1Budget.LRF;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using EventState = SBO.UI.Events.EventState;

namespace B1Budget.View
{
    public class BudgetDistributionForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used to match events to this form, to load its saved XML design, and as the key for
        /// auto-numbering the name field.
        /// </summary>
        public const string FormType = "BOY_90_BUD_DIS";

        private struct Button
        {
            public const string SetAsDefault = "BOY_11";
        }

        private struct DataTable
        {
            public struct Months
            {
                public const string Uid = "BOY_8";

                public struct Columns
                {
                    public const string Month = "BOY_9";
                    public const string Factor = "BOY_10";
                }
            }
        }

        private struct EditText
        {
            public const string Method = "BOY_4";
            public const string Name = "BOY_5";
            public const string Total = "BOY_6";
            public const string MonthTotal = "BOY_12";
        }

        private struct Grid
        {
            public const string Months = "BOY_7";
        }

        private struct Statictext
        {
            public const string Method = "BOY_1";
            public const string Name = "BOY_2";
            public const string Total = "BOY_3";
        }

        private struct UserDataSource
        {
            public const string MonthTotal = "BOY_13";
        }

        public BudgetDistributionForm(AddonData addonData)
            : base(addonData)
        {
            // Nothing executed here
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // Base handling and the auto-number step run for every item event; the auto-number
            // call receives the form type itself, ahead of the type check below.
            base.EventItem(pVal, eventForm);
            pVal.SetNextAutoNumberOnActionSucess(FormType, EditText.Name);
            if (pVal.FormTypeEx == FormType)
            {
                // Recomputes the shown sum each time a Factor cell of the months grid is
                // validated, so the total follows every edit.
                if (pVal.IsValidate(Grid.Months, new[] { DataTable.Months.Columns.Factor }))
                {
                    UpdateMonthTotal(eventForm);
                }

                if (pVal.IsItemPressed("1", EventState.BeforeAction))
                {
                    // Runs before the save in add or update mode. If validation has entries, the
                    // errors are shown and BubbleEvent is set to false, which stops the save.
                    // Otherwise the grid factors are copied into the data source now, because the
                    // grid is not bound and the save that follows would otherwise store the old
                    // monthly values.
                    if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
                    {
                        double total = eventForm.EditTexts[EditText.Total].ValueAsDouble;
                        double monthTotal = eventForm.EditTexts[EditText.MonthTotal].ValueAsDouble;
                        string name = eventForm.EditTexts[EditText.Name].ValueAsString;
                        ValidationResult validate = BudgetDistributionMethodController.Validate(name, total, monthTotal);
                        if (validate.HasEntries)
                        {
                            ValidationResultHelper.DisplaySimpleResult(ValidationResultHelper.DisplayType.Messagebox, validate, Translation.ConfigurationHasTheFollowingErrors, string.Empty);
                            pVal.BubbleEvent = false;
                        }
                        else
                        {
                            SetDataToDbds(eventForm);
                        }
                    }
                }
                // Uses the DocEntry of the record currently loaded. OpenForm enables this button
                // only in OK mode, so it can be pressed only while a stored record is shown.
                if (pVal.IsItemPressed(Button.SetAsDefault))
                {
                    int docEntry = eventForm.DBDatasources["@BOY_90_BUD_DIS"].GetValueAsInteger("DocEntry");
                    BudgetDistributionMethodController.SetAsDefault(docEntry);
                    Notification.MessageBox(Translation.ThisEntryIsNowDefault);
                }
            }
        }

        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);
            // Runs only after a successful load. Without it the unbound grid would keep showing
            // the previous record's factors.
            if (pVal.FormTypeEx == FormType && pVal.IsDataLoad() && pVal.ActionSuccess)
            {
                GetDataFormDbds(eventForm);
                UpdateMonthTotal(eventForm);
            }
        }

        /// <summary>
        /// Row index is month - 1, so row 0 gets U_BOY_M1 and row 11 gets U_BOY_M12. The twelve
        /// rows must already exist; ResetDataTable creates them when the form opens.
        /// </summary>
        private static void GetDataFormDbds(B1Form eventForm)
        {
            eventForm.Freeze();
            var dbDataSource = eventForm.DBDatasources["@BOY_90_BUD_DIS"];
            var dataTable = eventForm.DataTables[DataTable.Months.Uid];
            for (int month = 1; month <= 12; month++)
            {
                dataTable.SetValue(DataTable.Months.Columns.Factor, month - 1, dbDataSource.GetValueAsDouble(string.Format("U_BOY_M{0}", month)));
            }
            eventForm.UnFreeze();
        }

        /// <summary>
        /// This is the reverse of GetDataFormDbds: row 11 goes to U_BOY_M12. It writes only to the
        /// form's data source, and the values reach the database through the save that follows.
        /// </summary>
        private static void SetDataToDbds(B1Form eventForm)
        {
            eventForm.Freeze();
            var dbDataSource = eventForm.DBDatasources["@BOY_90_BUD_DIS"];
            var dataTable = eventForm.DataTables[DataTable.Months.Uid];
            for (int month = 1; month <= 12; month++)
            {
                dbDataSource.SetValue(string.Format("U_BOY_M{0}", month), dataTable.GetValueAsDouble(DataTable.Months.Columns.Factor, month - 1));
            }
            eventForm.UnFreeze();
        }

        /// <summary>
        /// Adds up every grid row, so factors 0.5, 0.25 and 0.25 with nine zeros give 1. The result
        /// goes to the user data source that the MonthTotal edit text is bound to.
        /// </summary>
        private static void UpdateMonthTotal(B1Form eventForm)
        {
            double sum = 0;
            var dataTable = eventForm.DataTables[DataTable.Months.Uid];
            for (int row = 0; row < dataTable.Rows.Count; row++)
            {
                sum += dataTable.GetValueAsDouble(DataTable.Months.Columns.Factor, row);
            }
            eventForm.UserDatasources[UserDataSource.MonthTotal].ValueAsDouble = sum;
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            // Auto-number control setup runs for every menu event, before the menu-specific cases.
            pVal.SetupAutoNumberControl(eventForm, FormType, EditText.Name);
            switch (pVal.MenuUID)
            {
                case "BOY_90_BUDGET_DIS":
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
                // After menus 1281 and 1282 act on this form, the grid goes back to twelve months
                // with zero factors, because the unbound grid would otherwise keep the last
                // record's values.
                case "1282":
                case "1281":
                    if (eventForm.TypeEx == FormType && !pVal.BeforeAction)
                    {
                        ResetDataTable(eventForm);
                    }
                    break;
                case "1283":
                    // Before a removal, the usages of the current DocEntry are counted. Any
                    // nonzero count cancels the removal and shows a status bar error.
                    if (eventForm.TypeEx == FormType && pVal.BeforeAction)
                    {
                        int number = BudgetDistributionMethodController.GetNumberOfUsagesForEntry(eventForm.DBDatasources["@BOY_90_BUD_DIS"].GetValueAsInteger("DocEntry"));
                        if (number != 0)
                        {
                            Notification.StatusbarError(Translation.ThisEntryCannotBeRemovedSinceItIsInUse);
                            pVal.BubbleEvent = false;
                        }
                    }
                    break;
            }
        }

        private static void OpenForm()
        {
            // Each item is first disabled in all modes and then re-enabled in one mode, so the
            // order matters. The method field is editable only in find mode, the month total
            // never, and Set as Default only in OK mode.
            B1Form eventForm = DesignForm();
            try
            {
                eventForm.Freeze();
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_All, false, EditText.Method);
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_All, false, EditText.MonthTotal);
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_Find, true, EditText.Method);
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_All, false, Button.SetAsDefault);
                eventForm.MassSetEnabledStatus(BoAutoFormMode.afm_Ok, true, Button.SetAsDefault);
                eventForm.SetNextAutoNumber(EditText.Name);
                B1Grid grid = eventForm.Grids[Grid.Months];
                // Month is read-only and 100 wide, while Factor is editable and right-justified.
                grid.Columns[DataTable.Months.Columns.Month].SetInfo(false, 100, SboTranslation.Month);
                B1GridColumn column = grid.Columns[DataTable.Months.Columns.Factor];
                column.SetInfo(true, 100, Translation.Factor);
                column.RightJustified = true;
                grid.AutoResizeColumns();
                // Fills the grid before the form is shown. The finally block unfreezes the form
                // even if any setup step throws.
                ResetDataTable(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Clears the table and creates exactly twelve rows holding months 1 to 12 with factor 0.
        /// The recomputed total is therefore 0.
        /// </summary>
        private static void ResetDataTable(B1Form eventForm)
        {
            eventForm.Freeze();
            var dataTable = eventForm.DataTables[DataTable.Months.Uid];
            dataTable.Rows.Clear();
            dataTable.Rows.Add(12);
            for (int row = 1; row <= 12; row++)
            {
                dataTable.SetValue(DataTable.Months.Columns.Month, row - 1, row);
                dataTable.SetValue(DataTable.Months.Columns.Factor, row - 1, 0);
            }
            eventForm.UnFreeze();
            UpdateMonthTotal(eventForm);
        }

        private static B1Form DesignForm()
        {
            // The saved XML design is used when present. The form is built in code only when there
            // is none, and that design is then saved so later opens load it.
            B1Form result = B1Form.GetFromXml(FormType);
            if (result == null)
            {
                result = new B1Form(Translation.BudgetDistribution, FormType, BoFormBorderStyle.fbs_Modal, 330, 350, "BOY_90_BUD_DISP", true);
                // This dt_SUM user data source holds the factor sum shown in the MonthTotal edit
                // text.
                result.UserDatasources.Add(UserDataSource.MonthTotal, BoDataType.dt_SUM);
                B1DataTable dataTable = result.DataTables.Add(DataTable.Months.Uid);
                dataTable.Columns.Add(DataTable.Months.Columns.Month, BoFieldsType.ft_Integer, 254);
                dataTable.Columns.Add(DataTable.Months.Columns.Factor, BoFieldsType.ft_Float, 254);
                B1Grid grid = result.Grids.Add(Grid.Months, dataTable, 300, 220, BoMatrixSelect.ms_None);
                B1StaticText methodStatictext = result.StaticTexts.Add(Statictext.Method, Translation.Method);
                B1StaticText nameStatictext = result.StaticTexts.Add(Statictext.Name, SboTranslation.Name);
                B1StaticText totalStatictext = result.StaticTexts.Add(Statictext.Total, Translation.Total);
                // Bound to DocNum and used as the form's BrowseBy item below, so records are
                // browsed and found by document number.
                B1EditText method = result.EditTexts.Add(EditText.Method, Translation.Method, "@BOY_90_BUD_DIS", "DocNum");
                B1EditText name = result.EditTexts.Add(EditText.Name, SboTranslation.Name, "@BOY_90_BUD_DIS", "U_BOY_NAME");
                B1EditText total = result.EditTexts.Add(EditText.Total, Translation.Total, "@BOY_90_BUD_DIS", "U_BOY_TOT");
                // Bound to the user data source rather than the record, so the sum is shown but
                // never stored.
                B1EditText monthTotal = result.EditTexts.Add(EditText.MonthTotal, string.Empty, UserDataSource.MonthTotal, 150);
                monthTotal.RightJustified = true;

                // Define buttons
                result.Buttons.AddBottomRight(Button.SetAsDefault, SboTranslation.SetAsDefault, 100);

                // Position items
                methodStatictext.Move(5, 5);
                // Lays out the labels and the method, name and total fields, starting from the
                // first label at 5, 5. The grid and the sum field are then placed under them.
                result.PlaceItems(3, false, methodStatictext, nameStatictext, totalStatictext, method, name, total);
                grid.PlaceBelow(method, 10);
                monthTotal.PlaceBelow(grid);
                monthTotal.Move(132, 0);

                // Finalize
                result.BrowseBy = EditText.Method;

                // Post creation
                result.AddSupportForHebrewLanguage();

                // Save changes
                result.SaveToXML();
            }
            return result;
        }
    }
}
