/*
 * Builds and drives an SAP Business One form that lists time registrations filtered by month,
 * year, task, business partner, approval, billable hours and employee. OpenForm first checks that
 * the current user maps to an employee. It then gets the form from DesignForm, fills the combo
 * boxes and default filter values, and calls RefreshView. RefreshView reads every filter from the
 * form's user data sources, turns each set one into an SQL condition, runs the controller's query
 * into the form's data table and formats the grid with FormatGrid. EventItem reruns RefreshView
 * whenever a filter changes, and clicks on the grid's link columns open the registration or task
 * form.
 */
namespace B1TimeTask.View
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using B1TimeTask.Control;
    using B1TimeTask.LRF;
    using B1TimeTask.Model;

    using SAPbouiCOM;

    using SBO;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    using Convert = System.Convert;
    using Enviroment = SBO.Enviroment;

    /// <summary>
    ///     Shows an overview of time registrations.
    /// </summary>
    public class ReportRegistrationsOverviewForm : ModuleFormAdapter
    {
        #region Constants

        /// <summary>
        /// Form type used to look up the form's saved XML in DesignForm and to limit EventItem's
        /// handling to forms of this type.
        /// </summary>
        public const string FormType = "BOY_38_RREGMAN";

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="ReportRegistrationsOverviewForm" /> class.
        /// </summary>
        /// <param name="addonData">Data for all modules.</param>
        public ReportRegistrationsOverviewForm(AddonData addonData)
            : base(addonData)
        {
        }

        #endregion

        #region Enums

        /// <summary>
        /// The numeric values double as the combo keys built in OpenForm; RefreshView reads the
        /// selected key back as an integer and casts it to this enum.
        /// </summary>
        private enum ApprovalStatus
        {
            All = 1,

            Approved = 2,

            NotApproved = 3,
        }

        /// <summary>
        /// Same scheme as ApprovalStatus: the numbers are the keys of the billable combo and are
        /// cast back in RefreshView.
        /// </summary>
        private enum BillableStatus
        {
            All = 1,

            HasHours = 2,

            NoHours = 3,
        }

        #endregion

        #region Struct and types.

        /// <summary>
        /// The nested structs hold the unique IDs of the form's items and data sources; EventItem
        /// uses the same IDs as string literals, so a changed ID has to be changed there as well.
        /// </summary>
        private struct Button
        {
            #region Constants

            public const string Ok = "BOY_03";

            #endregion
        }

        private struct ChooseFromList
        {
            #region Constants

            public const string Task = "BOY_13";

            public const string FilterBpCode = "BOY_17";

            #endregion
        }

        private struct ComboBox
        {
            #region Constants

            public const string FilterYear = "BOY_08";

            public const string FilterMonth = "BOY_09";

            public const string FilterApproved = "BOY_20";

            public const string FilterBillable = "BOY_23";

            public const string Employee = "BOY_26";

            #endregion
        }

        /// <summary>
        /// The report data table.
        /// </summary>
        public struct DataTable
        {
            #region Constants

            /// <summary>
            /// ID of the table that RefreshView fills with query results and that the report grid
            /// is bound to in DesignForm.
            /// </summary>
            public const string Uid = "BOY_02";

            #endregion
        }

        private struct EditText
        {
            #region Constants

            public const string Task = "BOY_10";

            public const string FilterBpCode = "BOY_14";

            #endregion
        }

        private struct Grid
        {
            #region Constants

            public const string Report = "BOY_01";

            #endregion
        }


        private struct StaticText
        {
            #region Constants

            public const string FilterYear = "BOY_04";

            public const string FilterMonth = "BOY_05";

            public const string Task = "BOY_11";

            public const string FilterBpCode = "BOY_15";

            public const string FilterApproved = "BOY_18";

            public const string FilterBillable = "BOY_21";

            public const string Employee = "BOY_24";

            #endregion
        }

        /// <summary>
        ///     Structure containing the userdata sources.
        /// </summary>
        private struct UserdataSource
        {
            #region Constants

            /// <summary>
            /// Month and year are stored as strings such as "3", which RefreshView compares with
            /// MONTH and YEAR of the registration date column.
            /// </summary>
            public const string FilterYear = "BOY_06";

            public const string FilterMonth = "BOY_07";

            public const string Task = "BOY_12";

            public const string FilterBpCode = "BOY_16";

            public const string FilterApproved = "BOY_19";

            public const string FilterBillable = "BOY_22";

            public const string Employee = "BOY_25";

            #endregion
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Handles all item events for this form.
        /// </summary>
        /// <param name="pVal">The event parameters.</param>
        /// <param name="eventForm">The form for which the item event should be handled.</param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // Base handling always runs first; everything below applies only to events from a form
            // of this type.
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // Before-action clicks on the report grid are passed to ActivateLinkedButton and
                // get no other handling.
                if (pVal.EventType == BoEventTypes.et_CLICK && pVal.BeforeAction && pVal.ItemUID == "BOY_01")
                {
                    ActivateLinkedButton(pVal, eventForm);
                    return;
                }

                // Business partner picked from the list: its CardCode goes straight into the
                // filter data source and the view is refreshed.
                if (pVal.IsChooseFromList("BOY_14", "BOY_17"))
                {
                    eventForm.UserDatasources["BOY_16"].ValueAsString =
                        pVal.SelectedObjects.GetValueAsString("CardCode");
                    RefreshView(eventForm);
                    return;
                }

                // Leaving the BP field triggers a refresh only when the field has been emptied,
                // which drops the BP condition; a non-empty value falls through with no refresh.
                if (pVal.LostFocus("BOY_14"))
                {
                    if (string.IsNullOrEmpty(eventForm.UserDatasources["BOY_16"].ValueAsString))
                    {
                        ////No Bp Code filter.
                        RefreshView(eventForm);
                        return;
                    }
                }
                else if (pVal.IsComboSelect("BOY_09"))
                {
                    // Any change in a filter combo reruns the query with all current filter
                    // values.
                    RefreshView(eventForm);
                    return;
                }
                else if (pVal.IsComboSelect("BOY_08"))
                {
                    RefreshView(eventForm);
                    return;
                }
                else if (pVal.IsComboSelect("BOY_20"))
                {
                    RefreshView(eventForm);
                    return;
                }
                else if (pVal.IsComboSelect("BOY_23"))
                {
                    RefreshView(eventForm);
                    return;
                }
                else if (pVal.IsComboSelect("BOY_26"))
                {
                    RefreshView(eventForm);
                    return;
                }
                else if (pVal.IsChooseFromList("BOY_10", "BOY_13"))
                {
                    // The task's DocEntry is written through the edit text, whose bound data source
                    // is the one RefreshView reads as the task filter.
                    eventForm.EditTexts["BOY_10"].SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("DocEntry"));
                    RefreshView(eventForm);
                    return;
                }
                else if (pVal.LostFocus("BOY_10"))
                {
                    // Same rule as the BP field: only an emptied task field causes a refresh here.
                    if (string.IsNullOrEmpty(eventForm.UserDatasources["BOY_12"].ValueAsString))
                    {
                        ////No task filter.
                        RefreshView(eventForm);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Each non-empty filter adds one condition starting with " AND " to a list, and
        /// ReportRegistrationsController.GetRegistrationsMangamentSql turns that list into the
        /// query; with no filters and both status combos on All, the list stays empty. The form
        /// stays frozen while the table and grid change, and the finally block unfreezes it even if
        /// the query throws.
        /// </summary>
        private static void RefreshView(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                B1DataTable dataSource = eventForm.DataTables[DataTable.Uid];

                var where = new List<string>();

                // Example: month "3" adds " AND MONTH(T0.U_BOY_DT) = '3'"; in every text filter,
                // single quotes are doubled before the value goes into the SQL literal.
                string month = eventForm.UserDatasources[UserdataSource.FilterMonth].ValueAsString;
                if (!string.IsNullOrEmpty(month))
                {
                    where.Add(string.Format(@" AND MONTH(T0.U_{0}) = '{1}'", "BOY_DT", month.Replace("'", "''")));
                }

                string year = eventForm.UserDatasources[UserdataSource.FilterYear].ValueAsString;
                if (!string.IsNullOrEmpty(year))
                {
                    where.Add(string.Format(@" AND YEAR(T0.U_{0}) = '{1}'", "BOY_DT", year.Replace("'", "''")));
                }

                // The task data source holds the task's DocEntry, set by the task choose-from-list
                // in EventItem or by OpenForm.
                string task = eventForm.UserDatasources[UserdataSource.Task].ValueAsString;
                if (!string.IsNullOrEmpty(task))
                {
                    where.Add(string.Format(@" AND T2.DocEntry = '{0}'", task.Replace("'", "''")));
                }

                string bpCode = eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString;
                if (!string.IsNullOrEmpty(bpCode))
                {
                    where.Add(string.Format(@" AND T2.U_{1} = '{0}'", bpCode.Replace("'", "''"), "BOY_BP_C"));
                }

                // Only Approved and NotApproved add a condition on BOY_APP_EMP, with 'Y' or 'N';
                // All and any other number leave approval unfiltered.
                var appStatus = (ApprovalStatus)eventForm.UserDatasources[UserdataSource.FilterApproved].ValueAsInteger;

                switch (appStatus)
                {
                    case ApprovalStatus.Approved:
                        where.Add(string.Format(@" AND T0.U_{0} = '{1}'", "BOY_APP_EMP", "Y"));
                        break;
                    case ApprovalStatus.NotApproved:
                        where.Add(string.Format(@" AND T0.U_{0} = '{1}'", "BOY_APP_EMP", "N"));
                        break;
                }

                // HasHours keeps rows whose task billing type is not NotBillable and whose
                // BOY_INV_HOURS value is not zero; NoHours keeps only rows whose task billing type
                // is NotBillable. The enum is inserted as a bare integer without quotes.
                var bilStatus = (BillableStatus)eventForm.UserDatasources[UserdataSource.FilterBillable].ValueAsInteger;
                switch (bilStatus)
                {
                    case BillableStatus.HasHours:
                        where.Add(
                            string.Format(
                                @" AND T2.U_{0} <> {1} AND T0.U_{2} <> 0 ",
                                "BOY_BILLT",
                                Convert.ToInt32(BillingType.NotBillable),
                                "BOY_INV_HOURS"));
                        break;
                    case BillableStatus.NoHours:
                        where.Add(
                            string.Format(
                                @" AND T2.U_{0} = {1} ",
                                "BOY_BILLT",
                                Convert.ToInt32(BillingType.NotBillable)));
                        break;
                }

                // The key is the employee Id from the combo; the empty entry added in OpenForm
                // leaves this condition out.
                string employeeId = eventForm.UserDatasources[UserdataSource.Employee].ValueAsString;
                if (!string.IsNullOrEmpty(employeeId))
                {
                    where.Add(string.Format(@" AND T1.EmpID = '{0}'", employeeId.Replace("'", "''")));
                }

                // FormatGrid runs after every query so the freshly loaded columns get their link,
                // alignment and sum settings.
                dataSource.ExecuteQuery(ReportRegistrationsController.GetRegistrationsMangamentSql(where));
                FormatGrid(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Grid clicks are handled here because two columns carry the same linked object type: the
        /// clicked column is located by unique ID, and its index decides which form opens.
        /// </summary>
        private static void ActivateLinkedButton(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Grid grid = eventForm.Grids["BOY_01"];
            //// Special Activation of linked button because grid has buttons in two different columns.
            string guiType = grid.EditTextColumns[pVal.ColUID].LinkedObjectType;
            if (guiType == "143")
            {
                // cid stays -1 when no column matches the clicked UID, and then neither form is
                // opened.
                int c = 0;
                int cid = -1;
                for (; c < grid.Columns.Count; c++)
                {
                    if (grid.Columns[c].UniqueID == pVal.ColUID)
                    {
                        cid = c;
                        break;
                    }
                }

                // Column 2's value is read as an integer and passed to RegistrationForm.OpenForm
                // with an empty second argument; column 3's value goes to TaskForm.OpenForm. These
                // are the two columns that FormatGrid links with type "143".
                if (cid == 2)
                {
                    B1GridRow row = grid.Rows[pVal.Row];
                    int regId = row.GetValueAsInteger(cid);
                    RegistrationForm.OpenForm(regId, string.Empty);
                }

                if (cid == 3)
                {
                    B1GridRow row = grid.Rows[pVal.Row];
                    int taskId = row.GetValueAsInteger(cid);
                    TaskForm.OpenForm(taskId);
                }
            }
        }

        /// <summary>
        /// Handles all the menu events for this form.
        /// </summary>
        /// <param name="pVal">The event parameters.</param>
        /// <param name="eventForm">The form for which the menu event should be handled.</param>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // On the before-action of its menu entry the form is opened with no task or employee
            // preset; the after-action and all other menus are ignored.
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "BOY_38_REREGMAN":
                    ////Open form from B1 menu.
                    if (pVal.BeforeAction)
                    {
                        OpenForm(null, null);
                    }

                    break;
            }
        }

        /// <summary>
        /// Opens this form.
        /// </summary>
        /// <param name="taskId">The task id.</param>
        /// <param name="employeeId">The employee id.</param>
        public static void OpenForm(int? taskId, int? employeeId)
        {
            // Reading CurrentEmployee serves only as a check: if it throws, a message with the
            // current user name and the error text is shown and no form is opened.
            try
            {
                var currentEmployee = EmployeeController.CurrentEmployee;
            }
            catch (Exception e)
            {
                string message = string.Format(Translation.CurrentUser0IsNotSetUpToLogHoursPleaseAssociateAnEemployeeWithCurrentUsernameAndAssignAWorkWeekTemplate, Enviroment.UserInformation.CurrentUser.Username, e.Message);
                Notification.MessageBox(message);
                return;
            }

            // Everything below fills the form returned by DesignForm while it is frozen; the
            // finally block unfreezes it.
            B1Form form = DesignForm();

            try
            {
                form.Freeze();
                form.ComboBoxes[ComboBox.FilterMonth].SetValidValues(ReportRegistrationsController.GetMonthsAsValidValues());
                B1ComboBox cbfilyear = form.ComboBoxes[ComboBox.FilterYear];
                cbfilyear.ExpandType = BoExpandType.et_DescriptionOnly;
                cbfilyear.SetValidValues(ReportRegistrationsController.GetYearsAsValidValues());

                // Keys are the ApprovalStatus numbers as invariant strings, for example "2" for
                // Approved, so the integer that RefreshView reads maps back to the enum.
                Dictionary<string, string> validvalApproveFilter = new Dictionary<string, string>();
                validvalApproveFilter.Add(Convert.ToInt32(ApprovalStatus.All).ToString(CultureInfo.InvariantCulture), SboTranslation.All);
                validvalApproveFilter.Add(Convert.ToInt32(ApprovalStatus.Approved).ToString(CultureInfo.InvariantCulture), Translation.Approved);
                validvalApproveFilter.Add(Convert.ToInt32(ApprovalStatus.NotApproved).ToString(CultureInfo.InvariantCulture), Translation.NotApproved);
                
                B1ComboBox cbfilterapp = form.ComboBoxes[ComboBox.FilterApproved];
                cbfilterapp.ExpandType = BoExpandType.et_DescriptionOnly;
                cbfilterapp.SetValidValues(validvalApproveFilter);

                Dictionary<string, string> validvalBillableFilter = new Dictionary<string, string>();
                validvalBillableFilter.Add(Convert.ToInt32(BillableStatus.All).ToString(CultureInfo.InvariantCulture), SboTranslation.All);
                validvalBillableFilter.Add(Convert.ToInt32(BillableStatus.HasHours).ToString(CultureInfo.InvariantCulture), Translation.HasBillableHours);
                validvalBillableFilter.Add(Convert.ToInt32(BillableStatus.NoHours).ToString(CultureInfo.InvariantCulture), Translation.NoBillableHours);

                B1ComboBox cbfilterbil = form.ComboBoxes[ComboBox.FilterBillable];
                cbfilterbil.ExpandType = BoExpandType.et_DescriptionOnly;
                cbfilterbil.SetValidValues(validvalBillableFilter);

                // The first entry, an empty key with empty text, lets the user clear the employee
                // filter; Dictionary.Add throws if two employees share an Id.
                Dictionary<string, string> empIdAsString = new Dictionary<string, string>
                    {
                        { string.Empty, string.Empty }
                    };
                foreach (Employee employee in EmployeeController.GetEmployees())
                {
                    empIdAsString.Add(
                        employee.Id.ToString(CultureInfo.InvariantCulture), employee.FirstName + " " + employee.LastName);
                }

                form.ComboBoxes[ComboBox.Employee].SetValidValues(empIdAsString);

                // Approval and billable start on All, so they add no condition to the first query.
                form.UserDatasources[UserdataSource.FilterApproved].ValueAsInteger = Convert.ToInt32(ApprovalStatus.All);
                form.UserDatasources[UserdataSource.FilterBillable].ValueAsInteger = Convert.ToInt32(BillableStatus.All);
                // A passed employee is set before the first query, so it is combined with either
                // branch below.
                if (employeeId.HasValue)
                {
                    form.UserDatasources[UserdataSource.Employee].ValueAsInteger = employeeId.Value;
                }

                // With a task, month and year stay empty, so that task's registrations from all
                // periods are listed; without one, the view starts at the current month and year.
                if (taskId.HasValue)
                {
                    form.UserDatasources[UserdataSource.Task].ValueAsString =
                        taskId.Value.ToString(CultureInfo.InvariantCulture);
                    RefreshView(form);
                }
                else
                {
                    form.UserDatasources[UserdataSource.FilterMonth].ValueAsString =
                        DateTime.Now.Month.ToString(CultureInfo.InvariantCulture);
                    form.UserDatasources[UserdataSource.FilterYear].ValueAsString =
                        DateTime.Now.Year.ToString(CultureInfo.InvariantCulture);
                    RefreshView(form);
                }
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Uses fixed column indexes, so it relies on the column order of the controller's query: 2
        /// and 3 get linked object type "143", 5 gets "2", 7 and 8 are right-justified hour columns
        /// and 9 is a check box column.
        /// </summary>
        private static void FormatGrid(B1Form f)
        {
            B1Grid grid = f.Grids[Grid.Report];
            for (int c = 0; c < grid.Columns.Count; c++)
            {
                grid.Columns[c].TitleObject.Sortable = true;
            }

            var tl = grid.EditTextColumns[2];
            tl.LinkedObjectType = "143";

            var tl2 = grid.EditTextColumns[3];
            tl2.LinkedObjectType = "143";

            var em = grid.EditTextColumns[5];
            em.LinkedObjectType = "2";

            var thours = grid.EditTextColumns[7];
            thours.RightJustified = true;

            var ihours = grid.EditTextColumns[8];
            ihours.RightJustified = true;

            var app = grid.CheckBoxColumns[9];
            app.Editable = false;
            // Every column is then made read-only, which also covers the check box column handled
            // just above.
            for (int col = 0; col < grid.Columns.Count; col++)
            {
                grid.Columns[col].Editable = false;
            }

            // Sum footers for columns 7 and 8 are set only when the running client version
            // supports them.
            if (Enviroment.SboVersion.IsGridAndMatrixSumColumnSupported())
            {
                SetCumInformation(grid, 7);
                SetCumInformation(grid, 8);
            }

            // Resizing comes last so the widths match the final column setup.
            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Works on the underlying SAP grid: it first sets the column type to edit text, then
        /// fetches the same column again as EditTextColumn to set its sum type to automatic.
        /// </summary>
        private static void SetCumInformation(B1Grid grid, int colIndex)
        {
            GridColumn col = grid.InnerGrid.Columns.Item(colIndex);
            col.Type = BoGridColumnType.gct_EditText;

            var ecol = (EditTextColumn)grid.InnerGrid.Columns.Item(colIndex);
            ecol.ColumnSetting.SumType = BoColumnSumType.bst_Auto;
        }

        /// <summary>
        /// Returns the form from GetFromXml when that finds one; otherwise it builds the form in
        /// code, adds its items and data sources, and saves it with SaveToXML.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.RegistrationsOverview, FormType, BoFormBorderStyle.fbs_Fixed, 800, 620, false);

                form.AddUniversalLinkButton();

                form.ChooseFromLists.Add(ChooseFromList.Task, "BOY_38_TASK", false);
                form.ChooseFromLists.Add(ChooseFromList.FilterBpCode, "2", false);

                // Data sources are added before the combo boxes and edit texts bound to them; the
                // BP filter holds at most 15 characters, and the others hold 254.
                form.UserDatasources.Add(UserdataSource.FilterBpCode, BoDataType.dt_ALPHANUMERIC, 15);
                form.UserDatasources.Add(UserdataSource.FilterMonth, BoDataType.dt_ALPHANUMERIC, 254);
                form.UserDatasources.Add(UserdataSource.FilterYear, BoDataType.dt_ALPHANUMERIC, 254);

                form.UserDatasources.Add(UserdataSource.Task, BoDataType.dt_ALPHANUMERIC, 254);
                form.UserDatasources.Add(UserdataSource.FilterApproved, BoDataType.dt_ALPHANUMERIC, 254);
                form.UserDatasources.Add(UserdataSource.FilterBillable, BoDataType.dt_ALPHANUMERIC, 254);

                form.UserDatasources.Add(UserdataSource.Employee, BoDataType.dt_ALPHANUMERIC, 254);

                // The report grid is bound to this table, which RefreshView fills.
                B1DataTable dt2 = form.DataTables.Add(DataTable.Uid);

                B1StaticText stfilmonth = form.StaticTexts.Add(StaticText.FilterMonth, SboTranslation.Month, 40);
                B1StaticText stfilyear = form.StaticTexts.Add(StaticText.FilterYear, SboTranslation.Year, 40);
                B1StaticText stTask = form.StaticTexts.Add(StaticText.Task, Translation.Task, 80);
                B1StaticText stfilBp = form.StaticTexts.Add(StaticText.FilterBpCode, SboTranslation.BusinessPartner, 80);
                B1StaticText stfilApp = form.StaticTexts.Add(StaticText.FilterApproved, Translation.Approved, 80);
                B1StaticText stfilBil = form.StaticTexts.Add(StaticText.FilterBillable, Translation.Billable, 80);
                B1StaticText stEmployee = form.StaticTexts.Add(StaticText.Employee, SboTranslation.Employee, 80);

                B1ComboBox cbfilterMonth = form.ComboBoxes.Add(
                    ComboBox.FilterMonth, true, UserdataSource.FilterMonth, 80);

                B1ComboBox cbfilterYear = form.ComboBoxes.Add(ComboBox.FilterYear, true, UserdataSource.FilterYear, 80);
                B1ComboBox cbfilterApp = form.ComboBoxes.Add(ComboBox.FilterApproved, true, UserdataSource.FilterApproved, 80);
                B1ComboBox cbfilterBill = form.ComboBoxes.Add(ComboBox.FilterBillable, true, UserdataSource.FilterBillable, 80);
                B1ComboBox cbfilterEmp = form.ComboBoxes.Add(ComboBox.Employee, true, UserdataSource.Employee, 80);

                B1EditText etTask = form.EditTexts.Add(EditText.Task, Translation.Task, UserdataSource.Task, 80);
                // Both edit texts are tied to their choose-from-lists; EventItem handles the
                // selection and writes the chosen value into the filter data source.
                etTask.SetChooseFromList(ChooseFromList.Task, "DocNum");

                B1EditText etfilBpCode = form.EditTexts.Add(
                    EditText.FilterBpCode, SboTranslation.BusinessPartner, UserdataSource.FilterBpCode, 80);
                etfilBpCode.SetChooseFromList(ChooseFromList.FilterBpCode, "CardCode");

                B1Grid grid = form.Grids.Add(Grid.Report, dt2, 770, 500);
                // The grid starts disabled, and FormatGrid also makes each column read-only.
                grid.Enabled = false;

                ////Place items.
                stfilmonth.Move(5, 5);
                cbfilterMonth.PlaceRightTo(stfilmonth);
                stfilyear.PlaceBelow(stfilmonth);
                cbfilterYear.PlaceRightTo(stfilyear);

                stTask.PlaceRightTo(cbfilterMonth);
                etTask.PlaceRightTo(stTask);
                stfilBp.PlaceBelow(stTask);
                etfilBpCode.PlaceRightTo(stfilBp);

                stfilApp.PlaceRightTo(etTask);
                cbfilterApp.PlaceRightTo(stfilApp);
                stfilBil.PlaceBelow(stfilApp);
                cbfilterBill.PlaceRightTo(stfilBil);

                stEmployee.PlaceRightTo(cbfilterApp);
                cbfilterEmp.PlaceRightTo(stEmployee);

                stTask.LinkTo(stfilmonth);
                etTask.LinkTo(stfilmonth);
                stfilBp.LinkTo(stfilmonth);
                etfilBpCode.LinkTo(stfilmonth);
                stfilApp.LinkTo(stfilmonth);
                cbfilterApp.LinkTo(stfilmonth);
                stfilBil.LinkTo(stfilmonth);
                cbfilterBill.LinkTo(stfilmonth);
                stEmployee.LinkTo(stfilmonth);
                cbfilterEmp.LinkTo(stfilmonth);

                // The grid goes below the year row, the lower of the two filter rows.
                grid.PlaceBelow(stfilyear);

                // The OK and Cancel buttons and Hebrew language support are added before the
                // design is saved to XML.
                form.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                form.Buttons.AddCancel();
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        #endregion
    }
}
