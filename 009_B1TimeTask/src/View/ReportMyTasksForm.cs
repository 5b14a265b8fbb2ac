/*
 * Shows a read-only grid of tasks from ReportTasksController.GetMyTaskSql, filtered by business
 * partner, task type, task status and billing type. A menu event calls OpenForm, which checks that
 * the current user has an employee, builds or loads the form through DesignForm, fills the filter
 * combos, runs the query with no filters and formats the grid. After that, item events on this
 * form type rerun the query through RefreshView whenever a filter changes. Link presses in the
 * grid open TaskForm or ReportMyRegistrationsForm for the clicked row. The filters live in user
 * data sources, which RefreshView reads back to build SQL condition fragments.
 */
namespace B1TimeTask.View
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Control;
    using SBO.Businesslogic;
    using SBO.Enviroment;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    using SAPbouiCOM;

    public class ReportMyTasksForm : SBO.QuariFen.ModuleFormAdapter
    {
        #region Constants

        /// <summary>
        /// Form type id; EventItem uses it to ignore events from other forms, and DesignForm uses
        /// it as the key for the cached XML definition.
        /// </summary>
        public const string FormType = "BOY_38_RMYTAKS";
        private struct DesignTime
        {
            #region Constants

            public const int FormWidth = 780;
            public const int FormHeight = 630;
            #endregion
        }
        private struct Button
        {
            #region Constants

            public const string Ok = "BOY_10";
            #endregion
        }
        
        /// <summary>
        /// Public item ids; FormatGrid finds grid columns by the ids in Columns, so the query
        /// result must carry columns with these names for the lookups to find them.
        /// </summary>
        public struct DataTable
        {
            #region Constants

            public const string Uid = "BOY_02";
            public struct Columns
            {
                public const string Task = "BOY_02a";
                public const string BpCode = "BOY_02b";
                public const string BpName = "BOY_02c";
                public const string Description = "BOY_02d";
                public const string Date = "BOY_02e";
                public const string ExpectedBillingDate = "BOY_02f";
                public const string TaskStatus = "BOY_02g";
                public const string AllocatedHours = "BOY_02h";
                public const string NegDiff = "BOY_02i";
                public const string TaskType = "BOY_02j";
                public const string BillingType = "BOY_02k";
                public const string ProfitCentre1 = "BOY_02l";
                public const string ProfitCentre2 = "BOY_02m";
                public const string ProfitCentre3 = "BOY_02n";
                public const string ProfitCentre4 = "BOY_02o";
                public const string ProfitCentre5 = "BOY_02p";
                public const string Owner = "BOY_02q";
                public const string Registrated = "BOY_02r";
            }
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

            public const string FilterBpCode = "BOY_03";
            public const string TaskType = "BOY_06";
            public const string TaskStatus = "BOY_11";
            public const string BillingType = "BOY_14";
            #endregion
        }
        private struct EditText
        {
            #region Constants

            public const string FilterBpCode = "BOY_04";
            #endregion
        }
        private struct ComboBox
        {
            #region Constants

            public const string TaskType = "BOY_08";
            public const string TaskStatus = "BOY_13";
            public const string BillingType = "BOY_16";
            #endregion
        }
        private struct ChooseFromList
        {
            #region Constants

            public const string FilterBpCode = "BOY_07";
            #endregion
        }
        /// <summary>
        /// Each filter control is bound to one of these data sources, and RefreshView reads the
        /// filter values from here rather than from the controls.
        /// </summary>
        private struct UserdataSource
        {
            #region Constants

            public const string FilterBpCode = "BOY_05";
            public const string TaskType = "BOY_09";
            public const string TaskStatus = "BOY_12";
            public const string BillingType = "BOY_15";
            #endregion
        }
        #endregion

        /// <summary>
        /// The add-on data is only passed on to the base adapter; the form itself is built later by
        /// OpenForm.
        /// </summary>
        public ReportMyTasksForm(SBO.QuariFen.AddonData addonData)
            : base(addonData) { }

        #region Events

        /// <summary>
        /// The base handler runs first for every event; the rest handles only this form type, and
        /// each branch returns after acting, so one event triggers at most one action.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx != FormType)
            {
                return;
            }
            // Handled before the default action so that ActivateLinkedButton can choose the form
            // to open from the column clicked.
            if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_MATRIX_LINK_PRESSED && pVal.ItemUID == Grid.Report)
            {
                ActivateLinkedButton(pVal, eventForm);
                return;
            }
            if (pVal.IsChooseFromList(EditText.FilterBpCode, ChooseFromList.FilterBpCode))
            {
                // Copies the first selected CardCode into the data source before refreshing, so
                // RefreshView filters on the chosen partner.
                eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString = pVal.SelectedObjects.GetValueAsString("CardCode", 0);
                RefreshView(eventForm);
                return;
            }
            if (pVal.IsItemPressed(Button.Ok))
            {
                eventForm.Close();
                return;
            }
            if (pVal.IsComboSelect(ComboBox.TaskType))
            {
                RefreshView(eventForm);
                return;
            }
            if (pVal.IsComboSelect(ComboBox.TaskStatus))
            {
                RefreshView(eventForm);
                return;
            }
            if (pVal.IsComboSelect(ComboBox.BillingType))
            {
                RefreshView(eventForm);
                return;
            }
            // Choosing a partner from the list already refreshes the view; this covers a user who
            // clears the field by hand, so leaving it empty drops the partner filter.
            if (pVal.LostFocus(EditText.FilterBpCode) && string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString))
            {
                RefreshView(eventForm);
            }
        }

        /// <summary>
        /// Rebuilds the SQL filter from the four user data sources and reruns the query into the
        /// form's data table, then formats the grid again. An empty data source adds no condition,
        /// so with all filters blank the result matches the first load in OpenForm.
        /// </summary>
        static void RefreshView(B1Form eventForm)
        {
            try
            {
                // Freezes the form so the requery and formatting redraw once; the finally block
                // unfreezes it even if the query throws.
                eventForm.Freeze();
                var table = eventForm.DataTables[DataTable.Uid];
                // Each fragment starts with " AND "; for partner "C1" and status "O" the list
                // becomes [" AND T2.[CardCode] = N'C1'", " AND T0.U_BOY_STAT = 'O'"].
                List<string> conditions = new List<string>();
                var bpCode = eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString;
                if (!String.IsNullOrEmpty(bpCode))
                {
                    // Single quotes in the value are doubled so the value stays inside the SQL
                    // literal, e.g. A'B becomes A''B; the N prefix makes it a Unicode literal.
                    conditions.Add(String.Format(" AND T2.[CardCode] = N'{0}'", bpCode.Replace("'", "''")));
                }
                var taskTypeCode = eventForm.UserDatasources[UserdataSource.TaskType].ValueAsString;
                if (!String.IsNullOrEmpty(taskTypeCode))
                {
                    conditions.Add(String.Format(" AND T1.Code = '{0}'", taskTypeCode.Replace("'", "''")));
                }
                var taskStatus = eventForm.UserDatasources[UserdataSource.TaskStatus].ValueAsString;
                if (!String.IsNullOrEmpty(taskStatus))
                {
                    // The format places the field name after "U_", giving the column
                    // T0.U_BOY_STAT; the billing type filter below does the same with U_BOY_BILLT.
                    conditions.Add(String.Format(" AND T0.U_{0} = '{1}'", "BOY_STAT", taskStatus.Replace("'", "''")));
                }
                var billingType = eventForm.UserDatasources[UserdataSource.BillingType].ValueAsString;
                if (!String.IsNullOrEmpty(billingType))
                {
                    conditions.Add(String.Format(" AND T0.U_{0} = '{1}'", "BOY_BILLT", billingType.Replace("'", "''")));
                }
                // Formatting has to run again after each query, because the captions, link types
                // and visibility are applied to the columns the query produces.
                table.ExecuteQuery(ReportTasksController.GetMyTaskSql(conditions));
                FormatGrid(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
            
        }

        /// <summary>
        /// Acts only when the pressed column is linked to object type "143". It finds the column's
        /// position by its UID. Position 0 opens TaskForm for the id in that cell. Position 8 opens
        /// ReportMyRegistrationsForm, also with the id taken from column 0. Any other position,
        /// including -1 when no column matches, opens nothing.
        /// </summary>
        static void ActivateLinkedButton(B1ItemEvent pVal, B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.Report];
            var objectType = grid.EditTextColumns[pVal.ColUID].LinkedObjectType;
            if (objectType == "143")
            {
                var index = 0;
                // Starts at -1, so a UID that matches no column leaves it at -1 and neither branch
                // below runs.
                var colIndex = -1;
                for (; index < grid.Columns.Count; index++)
                {
                    if (grid.Columns[index].UniqueID == pVal.ColUID)
                    {
                        colIndex = index;
                        break;
                    }
                }
                if(colIndex == 0)
                {
                    var row = grid.Rows[pVal.Row];
                    int id = row.GetValueAsInteger(colIndex);
                    TaskForm.OpenForm(id);
                }
                // For this column the id is read from column 0, not from the clicked cell, so the
                // registrations form opens for the row's task.
                if(colIndex == 8)
                {
                    var row = grid.Rows[pVal.Row];
                    int id = row.GetValueAsInteger(0);
                    ReportMyRegistrationsForm.OpenForm(id);
                }
            }
        }

        /// <summary>
        /// Opens the form when the menu entry is chosen; it acts on the before-action pass only, so
        /// the form opens once per menu click.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
                case "BOY_38_REMYTASK":
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
            }
        }

        /// <summary>
        /// Fails early with a message box when the current user has no associated employee.
        /// Otherwise it designs or loads the form, fills the three filter combos, runs the
        /// unfiltered query and formats the grid, with the form frozen throughout.
        /// </summary>
        public void OpenForm()
        {
            try
            {
                // The value itself is not used; reading the property serves as the check, because
                // an exception here means the user cannot log hours.
                var ce = Control.EmployeeController.CurrentEmployee;
            }
            catch (Exception ex)
            {
                // The message is built from the current username and the exception text, then
                // shown, and the form is never created.
                var errMsg = String.Format(LRF.Translation.CurrentUser0IsNotSetUpToLogHoursPleaseAssociateAnEemployeeWithCurrentUsernameAndAssignAWorkWeekTemplate, SBO.Enviroment.UserInformation.CurrentUser.Username, ex.Message);
                Notification.MessageBox(errMsg);
                return;
            }
            var form = DesignForm();
            try
            {
                form.Freeze();
                var comboTaskType = form.ComboBoxes[ComboBox.TaskType];
                comboTaskType.ExpandType = BoExpandType.et_ValueDescription;
                // The task type combo gets no blank entry in front, unlike the status and billing
                // type combos below.
                comboTaskType.SetValidValues(Control.TaskTypeController.GetTaskTypesAsValidValues());
                var taskStatusValidValues = Control.TaskStatusController.GetTaskStatusesAsValidValues();
                // The blank entry goes in front so the user can pick it to clear the status
                // filter; an empty value adds no condition in RefreshView.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(String.Empty, String.Empty), ref taskStatusValidValues);
                var comboTaskStatus = form.ComboBoxes[ComboBox.TaskStatus];
                comboTaskStatus.ExpandType = BoExpandType.et_ValueDescription;
                comboTaskStatus.SetValidValues(taskStatusValidValues);
                var billingTypeValidValues = Control.BillingTypeController.GetBilligTypesAsValidValues();
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(String.Empty, String.Empty), ref billingTypeValidValues);
                var comboBillingType = form.ComboBoxes[ComboBox.BillingType];
                comboBillingType.ExpandType = BoExpandType.et_ValueDescription;
                comboBillingType.SetValidValues(billingTypeValidValues);
                var table = form.DataTables[DataTable.Uid];
                // An empty condition list loads every task without filters, matching what
                // RefreshView builds when all filters are blank.
                table.ExecuteQuery(ReportTasksController.GetMyTaskSql(new List<string>()));
                FormatGrid(form);
            }
            finally
            {
                form.UnFreeze();
            }
            
        }

        /// <summary>
        /// Makes every column sortable, sets captions and link object types, hides inactive cost
        /// dimensions, fills the owner dropdown and adds column sums where the client supports
        /// them. It runs after every query, so each step must be harmless when repeated.
        /// </summary>
        static void FormatGrid(B1Form f)
        {
            var grid = f.Grids[Grid.Report];
            for(var i = 0; i < grid.Columns.Count; i++)
            {
                grid.Columns[i].TitleObject.Sortable = true;
            }
            var linkableColumnTask = grid.EditTextColumns[DataTable.Columns.Task];
            linkableColumnTask.LinkedObjectType = "143";
            linkableColumnTask.TitleObject.Caption = LRF.Translation.Task;
            var linkableColumnBPCode = grid.EditTextColumns[DataTable.Columns.BpCode];
            linkableColumnBPCode.LinkedObjectType = "2";
            linkableColumnBPCode.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.BpCode;
            var colBpName = grid.EditTextColumns[DataTable.Columns.BpName];
            colBpName.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.BpName;
            var colBillingType = grid.EditTextColumns[DataTable.Columns.BillingType];
            colBillingType.TitleObject.Caption = LRF.Translation.BillingType;
            var colDate = grid.EditTextColumns[DataTable.Columns.Date];
            colDate.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Date;
            var colDescription = grid.EditTextColumns[DataTable.Columns.Description];
            colDescription.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Description;
            var colBillDate = grid.EditTextColumns[DataTable.Columns.ExpectedBillingDate];
            colBillDate.TitleObject.Caption = LRF.Translation.ExpectedBillingDate;
            var colStatus = grid.EditTextColumns[DataTable.Columns.TaskStatus];
            colStatus.TitleObject.Caption = LRF.Translation.TaskStatus;
            var colTaskType = grid.EditTextColumns[DataTable.Columns.TaskType];
            colTaskType.TitleObject.Caption = LRF.Translation.TaskType;
            // Owner is a combo column that shows both the stored employee id and the name.
            var colOwner = grid.ComboBoxColumns[DataTable.Columns.Owner];
            colOwner.DisplayType = BoComboDisplayType.cdt_both;
            //populate dropdown values
            if (colOwner.ValidValues.Count == 0)
            {
                // The dropdown is filled only while it has no values, so later refreshes do not
                // add the employees again. Each key is the employee id as a string, and the extra
                // "-1" entry in front shows the no-owner text.
                var validValues = EmployeeController.GetEmployees();
                var employeeValidValues = validValues.ToDictionary(x => x.Id.ToString(), y => y.FullName);
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", LRF.Translation.NoOwner), ref employeeValidValues);
                colOwner.SetValidValues(employeeValidValues);
            }
            colOwner.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Owner;

            // With multi-dimension cost accounting, each of the five profit centre columns is
            // either linked and captioned with its dimension's description or hidden when the
            // dimension is inactive.
            if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
            {
                if (CostAccountingHelper.Dimension1().Active)
                {
                    var colProfitCentre1 = grid.EditTextColumns[DataTable.Columns.ProfitCentre1];
                    colProfitCentre1.LinkedObjectType = "61";
                    colProfitCentre1.TitleObject.Caption = CostAccountingHelper.Dimension1().Description;
                }
                else
                {
                    grid.EditTextColumns[DataTable.Columns.ProfitCentre1].Visible = false;
                }
                if (CostAccountingHelper.Dimension2().Active)
                {
                    var colProfitCentre2 = grid.EditTextColumns[DataTable.Columns.ProfitCentre2];
                    colProfitCentre2.LinkedObjectType = "61";
                    colProfitCentre2.TitleObject.Caption = CostAccountingHelper.Dimension2().Description;
                }
                else
                {
                    grid.EditTextColumns[DataTable.Columns.ProfitCentre2].Visible = false;
                }
                if (CostAccountingHelper.Dimension3().Active)
                {
                    var colProfitCentre3 = grid.EditTextColumns[DataTable.Columns.ProfitCentre3];
                    colProfitCentre3.LinkedObjectType = "61";
                    colProfitCentre3.TitleObject.Caption = CostAccountingHelper.Dimension3().Description;
                }
                else
                {
                    grid.EditTextColumns[DataTable.Columns.ProfitCentre3].Visible = false;
                }
                if (CostAccountingHelper.Dimension4().Active)
                {
                    var colProfitCentre4 = grid.EditTextColumns[DataTable.Columns.ProfitCentre4];
                    colProfitCentre4.LinkedObjectType = "61";
                    colProfitCentre4.TitleObject.Caption = CostAccountingHelper.Dimension4().Description;
                }
                else
                {
                    grid.EditTextColumns[DataTable.Columns.ProfitCentre4].Visible = false;
                }
                if (CostAccountingHelper.Dimension5().Active)
                {
                    var colProfitCentre5 = grid.EditTextColumns[DataTable.Columns.ProfitCentre5];
                    colProfitCentre5.LinkedObjectType = "61";
                    colProfitCentre5.TitleObject.Caption = CostAccountingHelper.Dimension5().Description;
                }
                else
                {
                    grid.EditTextColumns[DataTable.Columns.ProfitCentre5].Visible = false;
                }
            }
            else
            {
                // Without multi-dimension accounting only the first profit centre column is linked
                // and captioned; columns 2 to 5 are neither hidden nor changed here.
                var colProfitCentre1 = grid.EditTextColumns[DataTable.Columns.ProfitCentre1];
                colProfitCentre1.LinkedObjectType = "61";
                colProfitCentre1.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.ProfitCenter;
            }

            // The three hour columns are right-justified; the recorded hours column is also linked
            // to object type "143", which ActivateLinkedButton handles.
            var colAllocatedHours = grid.EditTextColumns[DataTable.Columns.AllocatedHours];
            colAllocatedHours.RightJustified = true;
            colAllocatedHours.TitleObject.Caption = LRF.Translation.AllocatedHours;
            var colRegistrated = grid.EditTextColumns[DataTable.Columns.Registrated];
            colRegistrated.RightJustified = true;
            colRegistrated.LinkedObjectType = "143";
            colRegistrated.TitleObject.Caption = LRF.Translation.RecordedHours;
            var colNegDiv = grid.EditTextColumns[DataTable.Columns.NegDiff];
            colNegDiv.RightJustified = true;
            colNegDiv.TitleObject.Caption = LRF.Translation.NegDiff;

            // Sum rows are set only when the running version supports them; otherwise the hour
            // columns show no totals.
            if (SboVersion.IsGridAndMatrixSumColumnSupported())
            {
                SetSumInformation(grid, DataTable.Columns.NegDiff);
                SetSumInformation(grid, DataTable.Columns.AllocatedHours);
                SetSumInformation(grid, DataTable.Columns.Registrated);
            }
            //justify columns
            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Sets automatic sums on one grid column by going to the inner SAPbouiCOM grid.
        /// </summary>
        static void SetSumInformation(B1Grid grid, string colUid)
        {
            // The column type is set to edit text first, so the column can then be treated as an
            // EditTextColumn.
            var innerColumn = grid.InnerGrid.Columns.Item(colUid);
            innerColumn.Type = BoGridColumnType.gct_EditText;
            //Get the inner editText column
            var column = (EditTextColumn)grid.InnerGrid.Columns.Item(colUid);
            column.ColumnSetting.SumType = BoColumnSumType.bst_Auto;
        }

        /// <summary>
        /// Returns the form loaded from its saved XML definition when one exists. Otherwise it
        /// builds the form in code, adding the choose-from-list, data sources, data table, filter
        /// controls, grid and buttons, then saves the XML so later calls take the first path.
        /// </summary>
        static B1Form DesignForm()
        {
            // A null result means no saved definition exists yet, so the form is built in code
            // below.
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                // Fixed border with the DesignTime size; the 750 by 530 grid added below fits
                // inside the 780 by 630 form.
                form = new B1Form(LRF.Translation.MyTasks, FormType, BoFormBorderStyle.fbs_Fixed, DesignTime.FormWidth, DesignTime.FormHeight);
                form.AddUniversalLinkButton();
                //choose from list
                form.ChooseFromLists.Add(ChooseFromList.FilterBpCode, "2", false);
                //user data sources
                form.UserDatasources.Add(UserdataSource.FilterBpCode, BoDataType.dt_SHORT_TEXT, 15);
                // The three filter combos share a 254-character text source each, while the
                // partner code source is limited to 15 characters.
                form.UserDatasources.Add(UserdataSource.TaskType, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(UserdataSource.TaskStatus, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(UserdataSource.BillingType, BoDataType.dt_SHORT_TEXT, 254);
                //tables
                var mainDt = form.DataTables.Add(DataTable.Uid);
                //static texts
                var lblFilterBpCode = form.StaticTexts.Add(StaticText.FilterBpCode, SBO.QuariFen.LRF.SboTranslation.BusinessPartner, 80);
                var lblTaskType = form.StaticTexts.Add(StaticText.TaskType, LRF.Translation.TaskType, 50);
                var lblTaskStatus = form.StaticTexts.Add(StaticText.TaskStatus, LRF.Translation.TaskStatus, 65);
                var lblBillingType = form.StaticTexts.Add(StaticText.BillingType, LRF.Translation.BillingType, 65);
                //edit texts
                var txtFilterBpCode = form.EditTexts.Add(EditText.FilterBpCode, SBO.QuariFen.LRF.SboTranslation.BusinessPartner, UserdataSource.FilterBpCode, 90);
                txtFilterBpCode.SetChooseFromList(ChooseFromList.FilterBpCode, "CardCode");
                //combo box
                var cmbTypesCode = form.ComboBoxes.Add(ComboBox.TaskType, true, UserdataSource.TaskType, 90);
                var cmbTasksStatus = form.ComboBoxes.Add(ComboBox.TaskStatus, true, UserdataSource.TaskStatus, 90);
                var cmbBillingType = form.ComboBoxes.Add(ComboBox.BillingType, true, UserdataSource.BillingType, 90);
                //grid
                var grid = form.Grids.Add(Grid.Report, mainDt, 750, 530, BoMatrixSelect.ms_None);
                // Disabled grid keeps the report read-only; link presses are still handled through
                // EventItem.
                grid.Enabled = false;

                //design
                lblFilterBpCode.Move(5, 5);
                // The filter row is laid out left to right, each control placed right of the
                // previous one, starting from the partner label at (5, 5); the grid is then placed
                // below that label.
                txtFilterBpCode.PlaceRightTo(lblFilterBpCode);
                lblTaskType.PlaceRightTo(txtFilterBpCode);
                cmbTypesCode.PlaceRightTo(lblTaskType);
                lblTaskStatus.PlaceRightTo(cmbTypesCode);
                cmbTasksStatus.PlaceRightTo(lblTaskStatus);
                lblBillingType.PlaceRightTo(cmbTasksStatus);
                cmbBillingType.PlaceRightTo(lblBillingType);
                cmbTasksStatus.LinkTo(lblFilterBpCode);
                cmbBillingType.LinkTo(lblFilterBpCode);
                lblBillingType.LinkTo(lblFilterBpCode);
                lblTaskType.LinkTo(lblFilterBpCode);
                grid.PlaceBelow(lblFilterBpCode);

                //buttons
                form.Buttons.AddOk(Button.Ok, SBO.QuariFen.LRF.SboTranslation.Ok);
                form.Buttons.AddCancel();
                form.AddSupportForHebrewLanguage();
                // Saves the finished design so GetFromXml can return it on later opens instead of
                // rebuilding.
                form.SaveToXML();
            }
            return form;
        }
        #endregion

    }
}
