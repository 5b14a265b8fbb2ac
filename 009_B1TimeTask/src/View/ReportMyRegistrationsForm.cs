/*
 * Shows the current employee's time registrations in a read-only grid, filtered by month, year,
 * task, business partner, approval status and billable status. OpenForm checks that the current
 * user has an employee, builds or loads the form, fills the combo boxes, sets default filter
 * values and calls RefreshView. Each filter control is bound to a user datasource, and EventItem
 * calls RefreshView when one of them changes. RefreshView turns the datasource values into SQL
 * fragments, runs the controller's query into the data table and formats the grid. Link clicks in
 * the grid open a registration or a task.
 */
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SBO.QuariFen.LRF;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using System;
using System.Collections.Generic;
using System.Globalization;
using B1TimeTask.Control;
using SAPbouiCOM;

namespace B1TimeTask.View
{
    public class ReportMyRegistrationsForm : SBO.QuariFen.ModuleFormAdapter
    {
        public const string FormType = "BOY_38_RMYREG";
        public ReportMyRegistrationsForm(SBO.QuariFen.AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Each branch that changes a filter ends in RefreshView, so the grid is queried again from
        /// the current datasource values.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                // Handled only before the link action runs, and only for the report grid.
                if (pVal.EventType == BoEventTypes.et_MATRIX_LINK_PRESSED && pVal.BeforeAction && pVal.ItemUID == Grid.Report)
                {
                    // Open the registration if document column clicked, tasks if task column clicked
                    ActivateLinkedButton(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.FilterBpCode, ChooseFromList.FilterBpCode))
                {
                    // If BP was selected, create a filter with that code
                    eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString =
                        pVal.SelectedObjects.GetValueAsString("CardCode", 0);
                    // The BP code is written to the datasource before refreshing, because
                    // RefreshView reads the filters only from user datasources.
                    RefreshView(eventForm);
                }
                else if (pVal.LostFocus(EditText.FilterBpCode))
                {
                    // A non-empty value here came from the choose-from-list branch, which has
                    // already refreshed. Only a cleared field needs a refresh, to drop the BP
                    // filter.
                    if (string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString))
                    {
                        RefreshView(eventForm);
                    }
                }
                else if (pVal.IsComboSelect(ComboBox.FilterMonth))
                {
                    RefreshView(eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.FilterYear))
                {
                    RefreshView(eventForm);
                }
                else if(pVal.IsComboSelect(ComboBox.FilterApproved))
                {
                    RefreshView(eventForm);
                }
                else if(pVal.IsComboSelect(ComboBox.FilterBillable))
                {
                    RefreshView(eventForm);
                }
                // Task choose from list
                else if(pVal.IsChooseFromList(EditText.Task, ChooseFromList.Task))
                {
                    // The task edit text is bound to the Task user datasource, so this writes
                    // DocEntry into the value that the query compares with T2.DocEntry.
                    eventForm.EditTexts[EditText.Task].SetDatasourceValue(
                        pVal.SelectedObjects.GetValueAsString("DocEntry", 0));

                    RefreshView(eventForm);
                }
                else if (pVal.LostFocus(EditText.Task))
                {
                    // Same rule as the BP field: refreshing only when the field is empty removes
                    // the task filter after the user clears it.
                    if (string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.Task].ValueAsString))
                    {
                        RefreshView(eventForm);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one SQL fragment per active filter, each starting with " AND ", and passes the
        /// list to the controller, which builds the final query. Empty datasource values add
        /// nothing. Single quotes are doubled, so an input A'B becomes 'A''B' in the SQL. The form
        /// stays frozen while the data table is refilled and the grid is reformatted, and finally
        /// unfreezes it even when the query throws.
        /// </summary>
        private static void RefreshView(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                var dt = eventForm.DataTables[DataTable.Uid];
                var filters = new List<string>();

                // Filter by month
                var filterMonth = eventForm.UserDatasources[UserdataSource.FilterMonth].ValueAsString;
                if (!string.IsNullOrEmpty(filterMonth))
                {
                    // Example: month value "3" gives " AND MONTH(T0.U_BOY_DT) = '3'", with the
                    // value compared as quoted text.
                    filters.Add(string.Format(" AND MONTH(T0.U_{0}) = '{1}'", "BOY_DT", filterMonth.Replace("'", "''")));
                }

                // Filter by year
                var filterYear = eventForm.UserDatasources[UserdataSource.FilterYear].ValueAsString;
                if (!string.IsNullOrEmpty(filterYear))
                {
                    filters.Add(string.Format(" AND YEAR(T0.U_{0}) = '{1}'", "BOY_DT", filterYear.Replace("'", "''")));
                }

                // Filter by Task
                var filterTask = eventForm.UserDatasources[UserdataSource.Task].ValueAsString;
                if (!string.IsNullOrEmpty(filterTask))
                {
                    filters.Add(string.Format(" AND T2.DocEntry = '{0}'", filterTask.Replace("'", "''")));
                }

                // Filter by BP
                var filterBpCode = eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString;
                if (!String.IsNullOrEmpty(filterBpCode))
                {
                    // Format index {1} is the field suffix and {0} is the escaped code, so code C1
                    // gives " AND T2.U_BOY_BP_C = 'C1'".
                    filters.Add(string.Format(" AND T2.U_{1} = '{0}'", filterBpCode.Replace("'", "''"), "BOY_BP_C"));
                }

                // All, or any value that is neither Approved nor NotApproved, adds no clause.
                // Approved filters U_BOY_APP_EMP on 'Y' and NotApproved on 'N'.
                var filterApproved = (ApprovalStatus)eventForm.UserDatasources[UserdataSource.FilterApproved].ValueAsInteger;
                switch (filterApproved)
                {
                    case ApprovalStatus.Approved: filters.Add(string.Format(" AND T0.U_{0} = '{1}'", "BOY_APP_EMP", "Y")); break;
                    case ApprovalStatus.NotApproved: filters.Add(string.Format(" AND T0.U_{0} = '{1}'", "BOY_APP_EMP", "N")); break;
                }

                // HasHours keeps rows whose task billing type is not NotBillable and whose
                // U_BOY_INV_HOURS is nonzero. NoHours keeps rows whose task is NotBillable. The
                // billing type is compared unquoted, as its integer value.
                var filterBillable = (BillableStatus)eventForm.UserDatasources[UserdataSource.FilterBillable].ValueAsInteger;
                switch (filterBillable)
                {
                    case BillableStatus.HasHours: filters.Add(string.Format(" AND T2.U_{0} <> {1} AND T0.U_{2} <> 0 ", "BOY_BILLT", Convert.ToInt32(BillingType.NotBillable), "BOY_INV_HOURS")); break;
                    case BillableStatus.NoHours: filters.Add(string.Format(" AND T2.U_{0} = {1} ", "BOY_BILLT", Convert.ToInt32(BillingType.NotBillable))); break;
                }

                // The grid shows this data table, so FormatGrid runs after each query to set
                // links, alignment, sums and read-only columns on the result.
                dt.ExecuteQuery(ReportRegistrationsController.GetMyRegistrationsSql(filters));

                FormatGrid(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Used when link on some grid row is clicked
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="eventForm"></param>
        private void ActivateLinkedButton(B1ItemEvent pVal, B1Form eventForm)
        {
            // Get the event target column id (LinkedObjectType is read from the column with that id).
            var eventTargetColumnId = pVal.ColUID;

            var aGrid = eventForm.Grids[Grid.Report];
            // Only columns whose link type is "143" are handled here; FormatGrid sets that type on
            // columns 1 and 2. The link type is looked up by column UID, while row values are read
            // by index.
            var linkedObjectType = aGrid.EditTextColumns[eventTargetColumnId].LinkedObjectType;

            if (linkedObjectType == "143")
            {
                // Get the event target column index (not the column id!).
                var counter = 0;
                var eventTargetColumnIndex = -1;
                // Converts the column UID to its position, because the links and row values use
                // indexes. If no column matches, the index stays -1 and neither branch below opens
                // anything.
                for (; counter < aGrid.Columns.Count; counter++)
                {
                    if (aGrid.Columns[counter].UniqueID == eventTargetColumnId)
                    {
                        eventTargetColumnIndex = counter;
                        break;
                    }
                }

                // If the registration column is selected, open the registration
                if (eventTargetColumnIndex == 1)
                {
                    var row = aGrid.Rows[pVal.Row];
                    var id = row.GetValueAsInteger(eventTargetColumnIndex);
                    RegistrationForm.OpenForm(id, string.Empty);
                }

                // If the task column is selected, open the task
                if (eventTargetColumnIndex == 2)
                {
                    var row = aGrid.Rows[pVal.Row];
                    var id = row.GetValueAsInteger(eventTargetColumnIndex);
                    TaskForm.OpenForm(id);
                }
            }
        }

        /// <summary>
        /// Hook up controller to the menu click
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="eventForm"></param>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // Before the BOY_38_REMYREG menu action runs, opens the report without a task, so
            // OpenForm falls back to the current month and year.
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "BOY_38_REMYREG":
                    if (pVal.BeforeAction)
                    {
                        OpenForm(null);
                    }
                    break;
            }
        }

        /// <summary>
        /// Filters by taskId when one is given, and by the current month and year otherwise.
        /// </summary>
        public static void OpenForm(int? taskId)
        {
            try
            {
                // Reading CurrentEmployee is the check that the current user has an employee. If
                // it throws, a message box shows the user name and the error, and no form is
                // opened.
                var currentUser = EmployeeController.CurrentEmployee;
            }
            catch (Exception ex)
            {
                var error = string.Format(LRF.Translation.CurrentUser0IsNotSetUpToLogHoursPleaseAssociateAnEemployeeWithCurrentUsernameAndAssignAWorkWeekTemplate,
                    UserInformation.CurrentUser.Username, ex.Message);

                Notification.MessageBox(error);
                return;
            }

            var form = DesignForm();
            try
            {
                form.Freeze();
                // Valid values are set each time the form opens, whether it came from the saved
                // XML or was just built.
                form.ComboBoxes[ComboBox.FilterMonth].SetValidValues(ReportRegistrationsController.GetMonthsAsValidValues());

                var yearCombo = form.ComboBoxes[ComboBox.FilterYear];
                yearCombo.ExpandType = BoExpandType.et_ValueDescription;
                yearCombo.SetValidValues(ReportRegistrationsController.GetYearsAsValidValues());

                // Approved combobox
                var approved = new Dictionary<string, string>()
                {
                    { Convert.ToInt32(ApprovalStatus.All).ToString(CultureInfo.InvariantCulture), SboTranslation.All },
                    { Convert.ToInt32(ApprovalStatus.Approved).ToString(CultureInfo.InvariantCulture), Translation.Approved },
                    { Convert.ToInt32(ApprovalStatus.NotApproved).ToString(CultureInfo.InvariantCulture), Translation.NotApproved }
                };
                // The keys are the enum values as invariant-culture strings ("1", "2", "3"). The
                // combo stores the chosen key in its bound user datasource, and RefreshView casts
                // it back to ApprovalStatus.
                var affc = form.ComboBoxes[ComboBox.FilterApproved];
                affc.ExpandType = BoExpandType.et_ValueDescription;
                affc.SetValidValues(approved);

                // Billable combobox
                var billable = new Dictionary<string, string>()
                {
                    { Convert.ToInt32(BillableStatus.All).ToString(CultureInfo.InvariantCulture), SboTranslation.All },
                    { Convert.ToInt32(BillableStatus.HasHours).ToString(CultureInfo.InvariantCulture), Translation.HasBillableHours },
                    { Convert.ToInt32(BillableStatus.NoHours).ToString(CultureInfo.InvariantCulture), Translation.NoBillableHours }
                };
                var bfc = form.ComboBoxes[ComboBox.FilterBillable];
                bfc.ExpandType = BoExpandType.et_ValueDescription;
                bfc.SetValidValues(billable);

                // Both status filters start at All, so the first query adds no approval or
                // billable clause.
                form.UserDatasources[UserdataSource.FilterApproved].ValueAsInteger = Convert.ToInt32(ApprovalStatus.All);
                form.UserDatasources[UserdataSource.FilterBillable].ValueAsInteger = Convert.ToInt32(BillableStatus.All);

                // If task was choose, then apply a filter (otherwise apply filter with current year month as default)
                if(taskId.HasValue)
                {
                    // With a task given, the current month and year defaults are skipped, so this
                    // code sets only the task filter.
                    form.UserDatasources[UserdataSource.Task].ValueAsString = taskId.Value.ToString(CultureInfo.InvariantCulture);
                    RefreshView(form);
                }
                else
                {
                    form.UserDatasources[UserdataSource.FilterMonth].ValueAsString = DateTime.Now.Month.ToString(CultureInfo.InvariantCulture);
                    form.UserDatasources[UserdataSource.FilterYear].ValueAsString = DateTime.Now.Year.ToString(CultureInfo.InvariantCulture);
                    RefreshView(form);
                }
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Applies display settings by column position. The positions used here must match the
        /// column order of the query: 1 and 2 get link type "143", 4 gets link type "2", 6 and 7
        /// are amounts and 8 is a checkbox.
        /// </summary>
        private static void FormatGrid(B1Form f)
        {
            var g = f.Grids[Grid.Report];

            // turn on sort
            for (int ix = 0; ix < g.Columns.Count; ix++)
            {
                g.Columns[ix].TitleObject.Sortable = true;
            }

            var docNumCol = g.EditTextColumns[1];
            docNumCol.LinkedObjectType = "143";

            var taskCol = g.EditTextColumns[2];
            taskCol.LinkedObjectType = "143";

            var bpCol = g.EditTextColumns[4];
            bpCol.LinkedObjectType = "2";

            // set cust amounts to right justified
            var amountCol = g.EditTextColumns[6];
            amountCol.RightJustified = true;


            var invHoursCol = g.EditTextColumns[7];
            invHoursCol.RightJustified = true;

            var invApproved = g.CheckBoxColumns[8];
            invApproved.Editable = false;


            // Make all columns read only
            for (var i = 0; i < g.Columns.Count; i++)
            {
                // Runs after the checkbox setting and also covers it, so every column ends up
                // read-only.
                g.Columns[i].Editable = false;
            }

            // Column totals are set only when SboVersion reports support for grid and matrix sums;
            // otherwise columns 6 and 7 show no totals.
            if (SboVersion.IsGridAndMatrixSumColumnSupported())
            {
                SetCumInformation(g, 6);
                SetCumInformation(g, 7);
            }

            g.AutoResizeColumns();
        }

        /// <summary>
        /// Sets the column at colIndex to the edit-text type, then fetches it again and casts it to
        /// EditTextColumn to turn on automatic summing. The cast relies on the type having just
        /// been set.
        /// </summary>
        private static void SetCumInformation(B1Grid grid, int colIndex)
        {
            var actOh = grid.InnerGrid.Columns.Item(colIndex);
            actOh.Type = BoGridColumnType.gct_EditText;
            var actOhIsEdit = (EditTextColumn)grid.InnerGrid.Columns.Item(colIndex);
            actOhIsEdit.ColumnSetting.SumType = BoColumnSumType.bst_Auto;
        }

        /// <summary>
        /// Returns the saved XML design when one exists. Otherwise it builds the filters, data
        /// table, grid and buttons and saves them as XML, so changes here apply only when no saved
        /// design is found.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.MyRegistrations, FormType, BoFormBorderStyle.fbs_Fixed, 800, 620, false);
                form.AddUniversalLinkButton();

                // Add choose from list
                form.ChooseFromLists.Add(ChooseFromList.Task, "BOY_38_TASK", false);
                form.ChooseFromLists.Add(ChooseFromList.FilterBpCode, "2", false);

                // Add user datasources
                form.UserDatasources.Add(UserdataSource.FilterBpCode, BoDataType.dt_SHORT_TEXT, 15);
                form.UserDatasources.Add(UserdataSource.FilterMonth, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(UserdataSource.FilterYear, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(UserdataSource.Task, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(UserdataSource.FilterApproved, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(UserdataSource.FilterBillable, BoDataType.dt_SHORT_TEXT, 254);

                // Add data table

                var dtInvLines = form.DataTables.Add(DataTable.Uid);

                // Add static texts
                var stFilterMonth = form.StaticTexts.Add(StaticText.FilterMonth, SboTranslation.Month, 40);
                var stFilterYear = form.StaticTexts.Add(StaticText.FilterYear, SboTranslation.Year, 40);
                var stTask = form.StaticTexts.Add(StaticText.Task, Translation.Task, 80);
                var stBp = form.StaticTexts.Add(StaticText.FilterBpCode, SboTranslation.BusinessPartner, 80);
                var stApp = form.StaticTexts.Add(StaticText.FilterApproved, LRF.Translation.Approved, 80);
                var stBill = form.StaticTexts.Add(StaticText.FilterBillable, LRF.Translation.Billable, 80);

                // Add combo boxes
                var cbFilterMonth = form.ComboBoxes.Add(ComboBox.FilterMonth, true, UserdataSource.FilterMonth, 80);
                var cbFilterYear = form.ComboBoxes.Add(ComboBox.FilterYear, true, UserdataSource.FilterYear, 80);
                var cbFilterApp = form.ComboBoxes.Add(ComboBox.FilterApproved, true, UserdataSource.FilterApproved, 80);
                var cbFilterBill = form.ComboBoxes.Add(ComboBox.FilterBillable, true, UserdataSource.FilterBillable, 80);

                // Add edit texts
                var textTask = form.EditTexts.Add(EditText.Task, Translation.Task, UserdataSource.Task, 80);
                // The task choose-from-list is set on DocNum, while EventItem writes the chosen
                // DocEntry into the Task datasource that RefreshView compares with T2.DocEntry.
                textTask.SetChooseFromList(ChooseFromList.Task, "DocNum");
                var textBpCode = form.EditTexts.Add(EditText.FilterBpCode, SboTranslation.BusinessPartner, UserdataSource.FilterBpCode, 80);
                textBpCode.SetChooseFromList(ChooseFromList.FilterBpCode, "CardCode");

                // Add grids

                var gridInvLines = form.Grids.Add(Grid.Report, dtInvLines, 770, 500);
                // The grid is disabled on top of the read-only column settings that FormatGrid
                // applies.
                gridInvLines.Enabled = false;

                // Hook up controls
                stFilterMonth.Move(5, 5);
                // The month label moved to 5,5 anchors the layout. The other filters are placed
                // relative to it or to each other, and LinkTo below ties them to it.
                cbFilterMonth.PlaceRightTo(stFilterMonth);

                stFilterYear.PlaceBelow(stFilterMonth);
                cbFilterYear.PlaceRightTo(stFilterYear);

                stTask.PlaceRightTo(cbFilterMonth);
                textTask.PlaceRightTo(stTask);

                stBp.PlaceBelow(stTask);
                textBpCode.PlaceRightTo(stBp);

                stApp.PlaceRightTo(textTask);
                cbFilterApp.PlaceRightTo(stApp);

                stBill.PlaceBelow(stApp);
                cbFilterBill.PlaceRightTo(stBill);


                // Link the filter items to the month label
                stTask.LinkTo(stFilterMonth);
                textTask.LinkTo(stFilterMonth);
                stBp.LinkTo(stFilterMonth);
                textBpCode.LinkTo(stFilterMonth);

                stApp.LinkTo(stFilterMonth);
                cbFilterApp.LinkTo(stFilterMonth);
                stBill.LinkTo(stFilterMonth);
                cbFilterBill.LinkTo(stFilterMonth);

                gridInvLines.PlaceBelow(stFilterYear);

                // Add buttons
                form.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                form.Buttons.AddCancel();
                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }
            return form;
        }
        /// <summary>
        /// Values 1 to 3 are the combo keys stored in the approval filter datasource. All matches
        /// no case in RefreshView, so it adds no clause.
        /// </summary>
        private enum ApprovalStatus
        {
            All = 1,
            Approved = 2,
            NotApproved = 3
        }
        /// <summary>
        /// Same key scheme as ApprovalStatus, used for the billable filter.
        /// </summary>
        private enum BillableStatus
        {
            All = 1,
            HasHours = 2,
            NoHours = 3
        }
        private struct Button
        {
            public const string Ok = "BOY_03";
        }

        private struct ChooseFromList
        {
            public const string Task = "BOY_13";
            public const string FilterBpCode = "BOY_17";
        }

        private struct ComboBox
        {
            public const string FilterYear = "BOY_08";
            public const string FilterMonth = "BOY_09";
            public const string FilterApproved = "BOY_20";
            public const string FilterBillable = "BOY_23";
        }
        private struct DataTable
        {
            public const string Uid = "BOY_02";
        }

        private struct EditText
        {
            public const string Task = "BOY_10";
            public const string FilterBpCode = "BOY_14";
        }

        private struct Grid
        {
            public const string Report = "BOY_01";
        }

        private struct StaticText
        {
            public const string FilterYear = "BOY_04";
            public const string FilterMonth = "BOY_05";
            public const string Task = "BOY_11";
            public const string FilterBpCode = "BOY_15";
            public const string FilterApproved = "BOY_18";
            public const string FilterBillable = "BOY_21";
        }

        /// <summary>
        /// Names of the user datasources bound to the filter controls. RefreshView and OpenForm
        /// read and write the filters only through these.
        /// </summary>
        private struct UserdataSource
        {
            public const string FilterYear = "BOY_06";
            public const string FilterMonth = "BOY_07";
            public const string Task = "BOY_12";
            public const string FilterBpCode = "BOY_16";
            public const string FilterApproved = "BOY_19";
            public const string FilterBillable = "BOY_22";
        }
    }
}
