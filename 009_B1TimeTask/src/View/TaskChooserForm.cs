/*
 * Lets the user link an existing task to a sales order line, or start a new task for it. OpenForm
 * builds or reloads the form, stores the calling context in user data sources and fills a
 * read-only grid with the sales order's tasks. Clicking a row header records the chosen task's
 * DocEntry. Pressing OK then hands that task to TaskController and SalesOrderForm, while the New
 * button passes the stored context to TaskForm and closes this form. The user data sources are the
 * state carried from OpenForm to the event handlers.
 */
#region

using System;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using BoDataType = SAPbouiCOM.BoDataType;

#endregion

namespace B1TimeTask.View
{
    public class TaskChooserForm : ModuleFormAdapter
    {
        /// <summary>
        /// This is also the key under which the designed form is saved and reloaded as XML, and the
        /// filter EventItem uses to ignore events from other forms.
        /// </summary>
        public const string FormType = "BOY_TASK_CHOOSE";

        /// <summary>
        /// The nested structs only group item UIDs as constants, and none of them is instantiated
        /// here.
        /// </summary>
        private struct Button
        {
            public const string NewTask = "BOY_3";
        }

        /// <summary>
        /// These column ids tie together DesignForm, which creates the columns, FormatGrid, which
        /// captions them, and SetData, which fills them.
        /// </summary>
        private struct DataTable
        {
            public const string Uid = "BOY_1";

            public struct Fields
            {
                public const string TaskId = "BOY_1a";
                public const string TaskName = "BOY_1b";
                public const string TaskDescription = "BOY_1c";
                public const string TaskAllocatedHours = "BOY_1d";
                public const string TaskBillingType = "BOY_1e";
            }
        }

        private struct Grid
        {
            public const string Uid = "BOY_2";
        }

        private struct UserDataSource
        {
            public const string CallingFormId = "BOY_4";
            /// <summary>
            /// Holds the DocEntry of the task picked in the grid. The OK handler treats 0 as no
            /// selection.
            /// </summary>
            public const string SelectedDocEntry = "BOY_5";
            public const string SalesOrderDocEntry = "BOY_6";
            public const string SalesOrderLineNum = "BOY_7";
            public const string ItemCode = "BOY_8";
            public const string DeliveryDate = "BOY_9";
            public const string Quantity = "BOY_10";
            public const string Description = "BOY_11";
        }

        public TaskChooserForm(AddonData addonData) : base(addonData) {}

        #region Events

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Runs for every item event, ahead of the form-type filter below. "BOY_2" is the same
            // UID as Grid.Uid.
            pVal.DisableGridColumnSelect(FormType, "BOY_2");
            if (pVal.FormTypeEx == FormType)
            {
                // Item "1" is the standard OK button. Handling it before the action lets
                // BubbleEvent = false cancel the press and keep the form open.
                if (pVal.IsItemPressed("1", EventState.Before))
                {
                    int docEntry = eventForm.UserDatasources[UserDataSource.SelectedDocEntry].ValueAsInteger;
                    if (docEntry == 0)
                    {
                        Notification.StatusbarError(Translation.NoSalesOrderHasBeenSelected);
                        pVal.BubbleEvent = false;
                    }
                    else
                    {
                        string callingFormName = eventForm.UserDatasources[UserDataSource.CallingFormId].ValueAsString;
                        int salesOrderLineNum = eventForm.UserDatasources[UserDataSource.SalesOrderLineNum].ValueAsInteger;
                        int salesOrderDocEntry = eventForm.UserDatasources[UserDataSource.SalesOrderDocEntry].ValueAsInteger;
                        // The task is first updated with the sales order. Its id is then written
                        // on the order line in the form named by the stored calling form id.
                        TaskController.UpdateTaskWithSalesOrder(docEntry, salesOrderDocEntry);
                        SalesOrderForm.SetTaskIdOnLine(docEntry, salesOrderLineNum, callingFormName);
                    }
                }
                else if (pVal.IsItemPressed(Grid.Uid, "RowsHeader"))
                {
                    // Row -1 is the column title row and selects nothing.
                    if (pVal.Row != -1)
                    {
                        // The clicked grid row is converted to its data-table row before TaskId is
                        // read, because the data table is indexed by its own rows.
                        int row = eventForm.Grids[Grid.Uid].GetDataTableRowIndex(pVal.Row);
                        eventForm.UserDatasources[UserDataSource.SelectedDocEntry].ValueAsInteger =
                            eventForm.DataTables[DataTable.Uid].GetValueAsInteger(DataTable.Fields.TaskId, row);
                    }
                }
                else if (pVal.IsItemPressed(Button.NewTask))
                {
                    var salesOrderDocEntry = eventForm.UserDatasources[UserDataSource.SalesOrderDocEntry].ValueAsInteger;
                    var deliveryDate = eventForm.UserDatasources[UserDataSource.DeliveryDate].ValueAsDateTime;
                    var salesOrderLineNum = eventForm.UserDatasources[UserDataSource.SalesOrderLineNum].ValueAsInteger;
                    var quantity = eventForm.UserDatasources[UserDataSource.Quantity].ValueAsDouble;
                    var description = eventForm.UserDatasources[UserDataSource.Description].ValueAsString;

                    // The chooser closes once TaskForm has been opened with the sales order
                    // context stored by OpenForm.
                    TaskForm.OpenForm(salesOrderDocEntry, salesOrderLineNum, deliveryDate, quantity, description, null);
                    eventForm.Close();
                }
            }
        }

        #endregion

        /// <summary>
        /// docEntry is the sales order's DocEntry. It is stored for the event handlers and also
        /// selects which tasks SetData lists.
        /// </summary>
        public static void OpenForm(int docEntry, string callingFormId, int lineNum, string itemCode, DateTime deliveryDate,
            double quantity, string description)
        {
            B1Form b1Form = DesignForm();
            try
            {
                // Freezing holds back redraws while the data sources and grid are filled. The
                // finally block unfreezes the form even if filling throws.
                b1Form.Freeze();

                b1Form.UserDatasources[UserDataSource.CallingFormId].ValueAsString = callingFormId;
                b1Form.UserDatasources[UserDataSource.SalesOrderDocEntry].ValueAsInteger = docEntry;
                b1Form.UserDatasources[UserDataSource.SalesOrderLineNum].ValueAsInteger = lineNum;
                b1Form.UserDatasources[UserDataSource.ItemCode].ValueAsString = itemCode;
                b1Form.UserDatasources[UserDataSource.DeliveryDate].ValueAsDateTime = deliveryDate;
                b1Form.UserDatasources[UserDataSource.Quantity].ValueAsDouble = quantity;
                b1Form.UserDatasources[UserDataSource.Description].ValueAsString = description;
                SetData(b1Form, docEntry);
                FormatGrid(b1Form);
            }
            finally
            {
                b1Form.UnFreeze();
            }
        }

        /// <remarks>
        ///   Formats the grid, which should be presented.
        /// </remarks>
        private static void FormatGrid(B1Form b1Form)
        {
            B1Grid grid = b1Form.Grids[Grid.Uid];
            // The grid is read-only; a task is chosen only through the row headers.
            grid.Enabled = false;

            B1GridColumnEditText colTaskId = grid.EditTextColumns[DataTable.Fields.TaskId];
            colTaskId.TitleObject.Caption = Translation.TaskId;

            B1GridColumnEditText colTaskName = grid.EditTextColumns[DataTable.Fields.TaskName];
            colTaskName.TitleObject.Caption = SboTranslation.Name;

            B1GridColumnEditText colDescription = grid.EditTextColumns[DataTable.Fields.TaskDescription];
            colDescription.TitleObject.Caption = SboTranslation.Description;

            B1GridColumnComboBox colBillingType = grid.ComboBoxColumns[DataTable.Fields.TaskBillingType];
            colBillingType.TitleObject.Caption = Translation.BillingType;
            // The combo shows each billing type's description rather than its stored value.
            colBillingType.DisplayType = BoComboDisplayType.cdt_Description;
            // Valid values are loaded only when the column has none, so formatting the same grid
            // again does not add them twice.
            if (colBillingType.ValidValues.Count == 0)
            {
                colBillingType.SetValidValues(BillingTypeController.GetBilligTypesAsValidValues());
            }

            B1GridColumnEditText colAllocatedHours = grid.EditTextColumns[DataTable.Fields.TaskAllocatedHours];
            colAllocatedHours.TitleObject.Caption = Translation.AllocatedHours;

            grid.AutoResizeColumns();
        }

        private static void SetData(B1Form b1Form, int docEntry)
        {
            var businessPartnerTasks = TaskController.GetTasksForSalesOrder(docEntry);
            B1DataTable dataTable = b1Form.DataTables[DataTable.Uid];
            // All rows are added at once and then filled by position. With three tasks, rows 0, 1
            // and 2 receive them in list order, and an empty list adds no rows.
            dataTable.Rows.Add(businessPartnerTasks.Count);
            var indexer = 0;
            foreach (Task task in businessPartnerTasks)
            {
                // TaskId holds the task's DocEntry, which the row-header handler reads back as an
                // integer.
                dataTable.SetValue(DataTable.Fields.TaskId, indexer, task.DocEntry);
                dataTable.SetValue(DataTable.Fields.TaskName, indexer, task.Name);
                dataTable.SetValue(DataTable.Fields.TaskDescription, indexer, task.Description);
                dataTable.SetValue(DataTable.Fields.TaskBillingType, indexer, task.BillingType);
                dataTable.SetValue(DataTable.Fields.TaskAllocatedHours, indexer, task.BudgetHours);
                indexer++;
            }
        }

        /// <summary>
        ///   Designs the form and adds it to the form factory for future access.
        /// </summary>
        private static B1Form DesignForm()
        {
            // A form already saved under FormType is reused. Otherwise it is built below and
            // saved, so later calls take this path.
            B1Form b1Form = B1Form.GetFromXml(FormType);
            if (b1Form == null)
            {
                b1Form = new B1Form(Translation.ChooseTask, FormType, BoFormBorderStyle.fbs_Sizable, 700, 500, true);

                b1Form.UserDatasources.Add(UserDataSource.SelectedDocEntry, BoDataType.dt_LONG_NUMBER);
                b1Form.UserDatasources.Add(UserDataSource.SalesOrderDocEntry, BoDataType.dt_LONG_NUMBER);
                b1Form.UserDatasources.Add(UserDataSource.SalesOrderLineNum, BoDataType.dt_LONG_NUMBER);
                b1Form.UserDatasources.Add(UserDataSource.CallingFormId, BoDataType.dt_SHORT_TEXT, 20);
                b1Form.UserDatasources.Add(UserDataSource.ItemCode, BoDataType.dt_SHORT_TEXT, 20);
                b1Form.UserDatasources.Add(UserDataSource.DeliveryDate, BoDataType.dt_DATE);
                b1Form.UserDatasources.Add(UserDataSource.Quantity, BoDataType.dt_QUANTITY);
                b1Form.UserDatasources.Add(UserDataSource.Description, BoDataType.dt_SHORT_TEXT, 100);

                var businessPartnerDataTableItem = b1Form.DataTables.Add(DataTable.Uid);
                // Only TaskId is an integer column. Allocated hours are stored as text like the
                // remaining columns.
                businessPartnerDataTableItem.Columns.Add(DataTable.Fields.TaskId, BoFieldsType.ft_Integer, 254);
                businessPartnerDataTableItem.Columns.Add(DataTable.Fields.TaskName, BoFieldsType.ft_AlphaNumeric, 254);
                businessPartnerDataTableItem.Columns.Add(DataTable.Fields.TaskDescription, BoFieldsType.ft_AlphaNumeric, 254);
                businessPartnerDataTableItem.Columns.Add(DataTable.Fields.TaskBillingType, BoFieldsType.ft_AlphaNumeric, 254);
                businessPartnerDataTableItem.Columns.Add(DataTable.Fields.TaskAllocatedHours, BoFieldsType.ft_AlphaNumeric, 254);

                // The grid is bound to the data table, so the rows SetData fills appear in it. At
                // 670 by 400 it fits inside the 700 by 500 form once moved to (5, 5).
                var grid = b1Form.Grids.Add(Grid.Uid, businessPartnerDataTableItem, 670, 400, BoMatrixSelect.ms_Auto);
                var newTask = b1Form.Buttons.Add(Button.NewTask, SboTranslation.New);

                grid.Move(5, 5);
                // Item "2" is the standard Cancel button, and New is placed 15 to its right.
                newTask.PlaceRightTo("2", 15);

                b1Form.AddSupportForHebrewLanguage();
                b1Form.SaveToXML();
            }

            return b1Form;
        }
    }
}
