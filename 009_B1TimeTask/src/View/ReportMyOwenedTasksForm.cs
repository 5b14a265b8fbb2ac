/*
 * Provides a report form listing tasks from SQL supplied by ReportTasksController, filtered by
 * business partner, task type, task status and billing type. The menu event opens the form only
 * after checking that the current user maps to an employee. DesignForm then loads or builds the
 * layout, OpenForm fills the combo boxes and runs the unfiltered query, and FormatGrid sets
 * captions, links and sums. Item events rerun the query through RefreshView whenever a filter
 * changes. Link presses in the grid open either the task or the registrations for that task, and
 * every fill of the grid runs between Freeze and UnFreeze.
 */
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.QuariFen;
using SBO.QuariFen.LRF;

namespace B1TimeTask.View
{
    public class ReportMyOwenedTasksForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used to load the saved layout, to create the form and to accept item events for this
        /// form only.
        /// </summary>
        public const string FormType = "BOY_38_RMYOTAKS";

        private struct Grid
        {
            public const string Report = "BOY_01";
        }

        public struct DataTable
        {
            public const string Uid = "BOY_02";
            /// <summary>
            /// FormatGrid looks grid columns up by these UIDs, so the columns returned by the
            /// report query have to carry these names.
            /// </summary>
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
        }

        private struct Button
        {
            public const string Ok = "BOY_10";
        }

        private struct ChooseFromList
        {
            public const string FilterBpCode = "BOY_07";
        }

        private struct UserdataSource
        {
            public const string FilterBpCode = "BOY_05";
            public const string TaskType = "BOY_09";
            public const string TaskStatus = "BOY_12";
            public const string BillingType = "BOY_15";
        }

        private struct EditText
        {
            public const string FilterBpCode = "BOY_04";
        }

        private struct StaticText
        {
            public const string FilterBpCode = "BOY_03";
            public const string TaskType = "BOY_06";
            public const string TaskStatus = "BOY_11";
            public const string BillingType = "BOY_14";
        }

        private struct ComboBox
        {
            public const string TaskType = "BOY_08";
            public const string TaskStatus = "BOY_13";
            public const string BillingType = "BOY_16";
        }

        public ReportMyOwenedTasksForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// Runs the base handler first, then handles only events of this form type. Because the
        /// branches form an else-if chain, each event triggers at most one action.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                // Reacts only in the before-action phase of a link press on the report grid, so
                // one press opens the target form once.
                if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_MATRIX_LINK_PRESSED && pVal.BeforeAction && pVal.ItemUID == Grid.Report)
                {
                    ActivateLinkedButton(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.FilterBpCode, ChooseFromList.FilterBpCode))
                {
                    // Copies the CardCode of the first selected row into the filter data source,
                    // then requeries with the new filter.
                    eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString = pVal.SelectedObjects.GetValueAsString("CardCode", 0);
                    RefreshView(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Ok))
                {
                    eventForm.Close();
                }
                else if (pVal.IsComboSelect(ComboBox.TaskType))
                {
                    RefreshView(eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.TaskStatus))
                {
                    RefreshView(eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.BillingType))
                {
                    RefreshView(eventForm);
                }
                else if (pVal.LostFocus(EditText.FilterBpCode) && string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString))
                {
                    RefreshView(eventForm);
                }
            }
        }

        /// <summary>
        /// Rebuilds the condition list from the four filter data sources and reruns the report
        /// query. Each fragment begins with " AND " and embeds its value as a quoted literal.
        /// </summary>
        private static void RefreshView(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                var srcDataTable = eventForm.DataTables[DataTable.Uid];
                var wheres = new List<string>();

                // An empty filter adds no condition, so with all four empty the result matches the
                // unfiltered query in OpenForm.
                var cardCode = eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString;
                if (!string.IsNullOrEmpty(cardCode))
                {
                    // Single quotes are doubled before embedding; for example, a code AB'C becomes
                    // N'AB''C'.
                    wheres.Add(string.Format(" AND T2.[CardCode] = N'{0}'", cardCode.Replace("'", "''")));
                }

                var taskTypeId = eventForm.UserDatasources[UserdataSource.TaskType].ValueAsString;
                if (!string.IsNullOrEmpty(taskTypeId))
                {
                    wheres.Add(string.Format(" AND T1.Code = '{0}'", taskTypeId.Replace("'", "''")));
                }

                var taskStatus = eventForm.UserDatasources[UserdataSource.TaskStatus].ValueAsString;
                if (!string.IsNullOrEmpty(taskStatus))
                {
                    // The format inserts the column suffix, producing for example " AND
                    // T0.U_BOY_STAT = '<status>'".
                    wheres.Add(string.Format(" AND T0.U_{0} = '{1}'", "BOY_STAT", taskStatus.Replace("'", "''")));
                }


                var billingType = eventForm.UserDatasources[UserdataSource.BillingType].ValueAsString;
                if (!string.IsNullOrEmpty(billingType))
                {
                    wheres.Add(string.Format(" AND T0.U_{0} = '{1}'", "BOY_BILLT", billingType.Replace("'", "''")));
                }

                srcDataTable.ExecuteQuery(ReportTasksController.GetMyOwnedTaskSql(wheres));

                // Captions, links and sums are applied again after every query, not only when the
                // form opens.
                FormatGrid(eventForm);
            }
            finally
            {
                // Runs even when the query throws, so the form does not stay frozen.
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Handles only columns linked to object type "143". FormatGrid gives that type to the task
        /// column and the registered-hours column.
        /// </summary>
        private static void ActivateLinkedButton(B1ItemEvent pVal, B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.Report];
            var linkedObjectType = grid.EditTextColumns[pVal.ColUID].LinkedObjectType;
            if (linkedObjectType == "143")
            {
                int i = 0;
                int colIndex = -1;
                // Finds the position of the pressed column. If no column matches, colIndex stays
                // -1 and neither branch below runs.
                for (; i < grid.Columns.Count; i++)
                {
                    if (grid.Columns[i].UniqueID == pVal.ColUID)
                    {
                        colIndex = i;
                        break;
                    }
                }

                // At position 0, the pressed cell itself holds the task key to open.
                if (colIndex == 0)
                {
                    var row = grid.Rows[pVal.Row];
                    int taskKey = row.GetValueAsInteger(colIndex);
                    TaskForm.OpenForm(taskKey);
                }

                // At position 8, the task key is read from column 0 of the same row and its
                // registrations are opened. Both positions depend on the column order that the
                // report query returns.
                if (colIndex == 8)
                {
                    var row = grid.Rows[pVal.Row];
                    int taskKey = row.GetValueAsInteger(0);
                    ReportMyRegistrationsForm.OpenForm(taskKey);
                }
            }
        }

        /// <summary>
        /// Opens the form in the before-action phase of this menu entry. Other menu events only
        /// reach the base handler.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
                case "BOY_38_REMYOTASK":
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
            }
        }

        /// <summary>
        /// Reads CurrentEmployee only as a check. Any exception aborts with a message naming the
        /// current user and the exception text, and no form is created.
        /// </summary>
        public void OpenForm()
        {
            try
            {
                var employee = EmployeeController.CurrentEmployee;
            }
            catch (System.Exception ex)
            {
                string errorMSg = string.Format(Translation.CurrentUser0IsNotSetUpToLogHoursPleaseAssociateAnEemployeeWithCurrentUsernameAndAssignAWorkWeekTemplate, UserInformation.CurrentUser.Username, ex.Message);
                Notification.MessageBox(errorMSg);
                return;
            }

            // Combo boxes get their values before the first query. Status and billing type get an
            // empty entry in front so the filter can be cleared, while task type gets none.
            var frm = DesignForm();
            try
            {
                frm.Freeze();

                B1ComboBox taskTypeComboBox = frm.ComboBoxes[ComboBox.TaskType];
                // Shows only the descriptions in the list.
                taskTypeComboBox.ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
                taskTypeComboBox.SetValidValues(TaskTypeController.GetTaskTypesAsValidValues());

                var taskStatusValidValues = TaskStatusController.GetTaskStatusesAsValidValues();
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref taskStatusValidValues);

                B1ComboBox taskStatusComboBox = frm.ComboBoxes[ComboBox.TaskStatus];
                taskStatusComboBox.ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
                taskStatusComboBox.SetValidValues(taskStatusValidValues);

                var billingTypeValidValues = BillingTypeController.GetBilligTypesAsValidValues();
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref billingTypeValidValues);
                B1ComboBox billingTypeComboBox = frm.ComboBoxes[ComboBox.BillingType];
                billingTypeComboBox.ExpandType = SAPbouiCOM.BoExpandType.et_DescriptionOnly;
                billingTypeComboBox.SetValidValues(billingTypeValidValues);

                B1DataTable dataTable = frm.DataTables[DataTable.Uid];
                // An empty condition list runs the report with no filters.
                dataTable.ExecuteQuery(ReportTasksController.GetMyOwnedTaskSql(new List<string>()));

                FormatGrid(frm);
            }
            finally
            {
                frm.UnFreeze();
            }
        }

        /// <summary>
        /// Applies sortable titles, captions, object links, right alignment, owner values and sum
        /// rows to the grid. It runs after every query, from both OpenForm and RefreshView.
        /// </summary>
        private static void FormatGrid(B1Form f)
        {
            var grid = f.Grids[Grid.Report];

            for (int i = 0; i < grid.Columns.Count; i++)
            {
                grid.Columns[i].TitleObject.Sortable = true;
            }

            B1GridColumnEditText taskColumn = grid.EditTextColumns[DataTable.Columns.Task];
            taskColumn.LinkedObjectType = "143";
            taskColumn.TitleObject.Caption = Translation.Task;

            B1GridColumnEditText bpCodeColumn = grid.EditTextColumns[DataTable.Columns.BpCode];
            bpCodeColumn.LinkedObjectType = "2";
            bpCodeColumn.TitleObject.Caption = SboTranslation.BpCode;

            B1GridColumnEditText bpNameColumn = grid.EditTextColumns[DataTable.Columns.BpName];
            bpNameColumn.TitleObject.Caption = SboTranslation.BpName;

            B1GridColumnEditText taskTypeColumn = grid.EditTextColumns[DataTable.Columns.BillingType];
            taskTypeColumn.TitleObject.Caption = Translation.BillingType;

            B1GridColumnEditText taskdateColumn = grid.EditTextColumns[DataTable.Columns.Date];
            taskdateColumn.TitleObject.Caption = SboTranslation.Date;

            B1GridColumnEditText descriptionColumn = grid.EditTextColumns[DataTable.Columns.Description];
            descriptionColumn.TitleObject.Caption = SboTranslation.Description;

            B1GridColumnEditText expectedBillingDateColumn = grid.EditTextColumns[DataTable.Columns.ExpectedBillingDate];
            expectedBillingDateColumn.TitleObject.Caption = Translation.ExpectedBillingDate;

            B1GridColumnEditText taskStatusColumn = grid.EditTextColumns[DataTable.Columns.TaskStatus];
            taskStatusColumn.TitleObject.Caption = Translation.TaskStatus;

            B1GridColumnEditText taskTyeColumn = grid.EditTextColumns[DataTable.Columns.TaskType];
            taskTyeColumn.TitleObject.Caption = Translation.TaskType;

            // Shows both key and description. Valid values are filled only while the list is
            // empty: -1 for no owner first, then each employee's id with their full name.
            // ToDictionary throws if two employees share an id.
            B1GridColumnComboBox ownerColumn = grid.ComboBoxColumns[DataTable.Columns.Owner];
            ownerColumn.DisplayType = SAPbouiCOM.BoComboDisplayType.cdt_both;
            if (ownerColumn.ValidValues.Count == 0)
            {
                var employees = EmployeeController.GetEmployees();
                var validValues = employees.ToDictionary(x => x.Id.ToString(), y => y.FullName);
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", Translation.NoOwner), ref validValues);
                ownerColumn.SetValidValues(validValues);
            }
            ownerColumn.TitleObject.Caption = SboTranslation.Owner;

            // With multi-dimension cost accounting, each of the five profit-centre columns is
            // either linked to type 61 and captioned with its dimension description, or hidden
            // when that dimension is inactive. Otherwise only the first column gets a link and the
            // profit centre caption, and the other four are left as they are.
            if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
            {
                if (CostAccountingHelper.Dimension1().Active)
                {
                    B1GridColumnEditText dimension1Column = grid.EditTextColumns[DataTable.Columns.ProfitCentre1];
                    dimension1Column.LinkedObjectType = "61";
                    dimension1Column.TitleObject.Caption = CostAccountingHelper.Dimension1().Description;
                }
                else
                {
                    grid.EditTextColumns[DataTable.Columns.ProfitCentre1].Visible = false;
                }

                if (CostAccountingHelper.Dimension2().Active)
                {
                    B1GridColumnEditText dimension2Column = grid.EditTextColumns[DataTable.Columns.ProfitCentre2];
                    dimension2Column.LinkedObjectType = "61";
                    dimension2Column.TitleObject.Caption = CostAccountingHelper.Dimension2().Description;
                }
                else
                {
                    grid.EditTextColumns[DataTable.Columns.ProfitCentre2].Visible = false;
                }

                if (CostAccountingHelper.Dimension3().Active)
                {
                    B1GridColumnEditText dimension3Column = grid.EditTextColumns[DataTable.Columns.ProfitCentre3];
                    dimension3Column.LinkedObjectType = "61";
                    dimension3Column.TitleObject.Caption = CostAccountingHelper.Dimension3().Description;
                }
                else
                {
                    grid.EditTextColumns[DataTable.Columns.ProfitCentre3].Visible = false;
                }

                if (CostAccountingHelper.Dimension4().Active)
                {
                    B1GridColumnEditText dimension4Column = grid.EditTextColumns[DataTable.Columns.ProfitCentre4];
                    dimension4Column.LinkedObjectType = "61";
                    dimension4Column.TitleObject.Caption = CostAccountingHelper.Dimension4().Description;
                }
                else
                {
                    grid.EditTextColumns[DataTable.Columns.ProfitCentre4].Visible = false;
                }

                if (CostAccountingHelper.Dimension5().Active)
                {
                    B1GridColumnEditText dimension5Column = grid.EditTextColumns[DataTable.Columns.ProfitCentre5];
                    dimension5Column.LinkedObjectType = "61";
                    dimension5Column.TitleObject.Caption = CostAccountingHelper.Dimension5().Description;
                }
                else
                {
                    grid.EditTextColumns[DataTable.Columns.ProfitCentre5].Visible = false;
                }
            }
            else
            {
                B1GridColumnEditText profitCentreColumn = grid.EditTextColumns[DataTable.Columns.ProfitCentre1];
                profitCentreColumn.LinkedObjectType = "61";
                profitCentreColumn.TitleObject.Caption = SboTranslation.ProfitCenter;
            }

            B1GridColumnEditText hoursColumn = grid.EditTextColumns[DataTable.Columns.AllocatedHours];
            hoursColumn.RightJustified = true;
            hoursColumn.TitleObject.Caption = Translation.AllocatedHours;

            // Linked to type "143", so a link press on this column reaches ActivateLinkedButton.
            B1GridColumnEditText RegHoursColumn = grid.EditTextColumns[DataTable.Columns.Registrated];
            RegHoursColumn.RightJustified = true;
            RegHoursColumn.LinkedObjectType = "143";
            RegHoursColumn.TitleObject.Caption = Translation.RecordedHours;

            B1GridColumnEditText negDiffColumn = grid.EditTextColumns[DataTable.Columns.NegDiff];
            negDiffColumn.RightJustified = true;
            negDiffColumn.TitleObject.Caption = Translation.NegDiff;

            // Sum rows are set only where the client version supports them.
            if (SboVersion.IsGridAndMatrixSumColumnSupported())
            {
                SetSumInformation(grid, DataTable.Columns.NegDiff);
                SetSumInformation(grid, DataTable.Columns.AllocatedHours);
                SetSumInformation(grid, DataTable.Columns.Registrated);
            }

            // Sizes the columns after all captions are set.
            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Works on the underlying SAPbouiCOM grid. The column type is set to edit text first so
        /// the cast to EditTextColumn holds; then the automatic sum is turned on.
        /// </summary>
        private static void SetSumInformation(B1Grid grid, string colUid)
        {
            var negDiffCol = grid.InnerGrid.Columns.Item(colUid);
            negDiffCol.Type = SAPbouiCOM.BoGridColumnType.gct_EditText;
            SAPbouiCOM.EditTextColumn negDiffEditColumn = (SAPbouiCOM.EditTextColumn)grid.InnerGrid.Columns.Item(colUid);
            negDiffEditColumn.ColumnSetting.SumType = SAPbouiCOM.BoColumnSumType.bst_Auto;
        }

        /// <summary>
        /// Returns the layout saved as XML for this form type when one loads. Only when GetFromXml
        /// returns null is the form built in code and saved, so changes to the building code below
        /// take effect only in that case.
        /// </summary>
        private static B1Form DesignForm()
        {
            var f = B1Form.GetFromXml(FormType);
            if (f == null)
            {
                f = new B1Form(Translation.TasksIOwn, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 780, 630);
                f.AddUniversalLinkButton();
                f.ChooseFromLists.Add(ChooseFromList.FilterBpCode, "2", false);

                // Filter data sources: the partner code holds up to 15 characters, the other three
                // up to 254.
                f.UserDatasources.Add(UserdataSource.FilterBpCode, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 15);
                f.UserDatasources.Add(UserdataSource.TaskType, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                f.UserDatasources.Add(UserdataSource.TaskStatus, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                f.UserDatasources.Add(UserdataSource.BillingType, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);

                B1DataTable srcData = f.DataTables.Add(DataTable.Uid);

                B1StaticText filterBpCodeLabelText = f.StaticTexts.Add(StaticText.FilterBpCode, SboTranslation.BusinessPartner, 80);
                B1StaticText taskTypeLabelText = f.StaticTexts.Add(StaticText.TaskType, Translation.TaskType, 50);
                B1StaticText taskStatusLabelText = f.StaticTexts.Add(StaticText.TaskStatus, Translation.TaskStatus, 65);
                B1StaticText billingTypelabelText = f.StaticTexts.Add(StaticText.BillingType, Translation.BillingType, 65);

                B1EditText filterBpCodeEditText = f.EditTexts.Add(EditText.FilterBpCode, SboTranslation.BusinessPartner, UserdataSource.FilterBpCode, 90);
                filterBpCodeEditText.SetChooseFromList(ChooseFromList.FilterBpCode, "CardCode");

                B1ComboBox taskTypeComboBox = f.ComboBoxes.Add(ComboBox.TaskType, true, UserdataSource.TaskType, 90);
                B1ComboBox taskStatusComboBox = f.ComboBoxes.Add(ComboBox.TaskStatus, true, UserdataSource.TaskStatus, 90);
                B1ComboBox billingTypeComboBox = f.ComboBoxes.Add(ComboBox.BillingType, true, UserdataSource.BillingType, 90);

                // Bound to the data table that every query fills. The grid is disabled.
                B1Grid reportGrid = f.Grids.Add(Grid.Report, srcData, 750, 530);
                reportGrid.Enabled = false;

                // The labels and fields are chained left to right from the partner label at 5,5,
                // and the grid sits below that label.
                filterBpCodeLabelText.Move(5, 5);
                filterBpCodeEditText.PlaceRightTo(filterBpCodeLabelText);
                taskTypeLabelText.PlaceRightTo(filterBpCodeEditText);
                taskTypeComboBox.PlaceRightTo(taskTypeLabelText);
                taskStatusLabelText.PlaceRightTo(taskTypeComboBox);
                taskStatusComboBox.PlaceRightTo(taskStatusLabelText);
                billingTypelabelText.PlaceRightTo(taskStatusComboBox);
                billingTypeComboBox.PlaceRightTo(billingTypelabelText);

                taskStatusComboBox.LinkTo(filterBpCodeLabelText);
                billingTypeComboBox.LinkTo(filterBpCodeLabelText);
                billingTypelabelText.LinkTo(filterBpCodeLabelText);
                taskTypeLabelText.LinkTo(filterBpCodeLabelText);

                reportGrid.PlaceBelow(filterBpCodeLabelText);

                f.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                f.Buttons.AddCancel();

                f.AddSupportForHebrewLanguage();
                // Saves the layout built here, so later openings take the XML branch above.
                f.SaveToXML();
            }


            return f;
        }
    }
}
