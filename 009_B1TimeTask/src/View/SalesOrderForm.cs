using System;
using System.ComponentModel;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SAPbouiCOM;
using SBO;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;


namespace B1TimeTask.View
{
    public class SalesOrderForm : ModuleFormAdapter
    {
        public SalesOrderForm(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            // Handlers run only on the before-action pass; the menu UIDs match those added in
            // AddRightClickMenuEntries.
            if (pVal.MenuUID == "BOY_38_ORDER_LINE_ADD" && pVal.BeforeAction)
            {
                AddTaskToOrderLine(pVal, eventForm);
            }
            else if (pVal.MenuUID == "BOY_38_ORDER_LINE_REM" && pVal.BeforeAction)
            {
                RemoveTaskFromOrderLine(eventForm);
            }
            else if (pVal.MenuUID == "BOY_38_GOTOTASK" && pVal.BeforeAction)
            {
                GoToTask(eventForm);
            }
        }

        static void GoToTask(B1Form eventForm)
        {
            // BOY_38_5 holds the task id captured from the right-clicked line; an empty value
            // means the line has no linked task, so nothing opens.
            var idValue = eventForm.UserDatasources["BOY_38_5"].ValueAsString;
            if (!string.IsNullOrEmpty(idValue))
            {
                TaskForm.OpenForm(Convert.ToInt32(idValue));
            }
        }

        static void RemoveTaskFromOrderLine(B1Form eventForm)
        {
            // remove the menu items added in RIGHT_CLICK
            B1MenuItem.RemoveMenuItem("BOY_38_ORDER_LINE_ADD");
            // Both line menu entries are removed first so they do not linger after the unlink,
            // whether or not a task was linked.
            B1MenuItem.RemoveMenuItem("BOY_38_ORDER_LINE_REM");

            var idValue = eventForm.UserDatasources["BOY_38_5"].ValueAsString;
            if (!string.IsNullOrEmpty(idValue))
            {
                var formUid = eventForm.UniqueID;
                var lineNum = eventForm.UserDatasources["BOY_38_1"].ValueAsInteger;
                // Task id 0 makes SetTaskIdOnLine write an empty string, clearing the link.
                SetTaskIdOnLine(0, lineNum, formUid);
            }
        }

		  static void AddTaskToOrderLine(B1MenuEvent pVal, B1Form eventForm)
		  {
		      // remove the menu items added in RIGHT_CLICK
		      B1MenuItem.RemoveMenuItem("BOY_38_ORDER_LINE_ADD");
		      B1MenuItem.RemoveMenuItem("BOY_38_ORDER_LINE_REM");

		      bool showTaskChooser = false;

		      var existingTaskIdValue = eventForm.UserDatasources["BOY_38_5"].ValueAsString;
		      if (!string.IsNullOrEmpty(existingTaskIdValue))
		      {
		          // A line already linked is only relinked after the user confirms replacing the
		          // existing task.
		          if (Notification.Prompt(string.Format(Translation.LineIsAlreadyConnectedToTask, existingTaskIdValue)))
		          {
		              showTaskChooser = true;
		          }
		      }
		      else
		      {
		          showTaskChooser = true;
		      }

		      if (showTaskChooser)
		      {
				var salesDocEntry = eventForm.UserDatasources["BOY_38_3"].ValueAsInteger;
				var formUid = eventForm.UniqueID;
				var lineId = eventForm.UserDatasources["BOY_38_1"].ValueAsInteger;
				var itemCode = eventForm.UserDatasources["BOY_38_4"].ValueAsString;
				var deliveryDate = eventForm.UserDatasources["BOY_38_6"].ValueAsDateTime;
				var qty = eventForm.UserDatasources["BOY_38_7"].ValueAsDouble;
				var description = eventForm.UserDatasources["BOY_38_8"].ValueAsString;

		          // With no tasks yet on this sales order there is nothing to choose from, so a
		          // new task form opens prefilled from the line.
		          if (TaskController.GetTasksForSalesOrder(salesDocEntry).Count == 0)
		          {
		              TaskForm.OpenForm(salesDocEntry, lineId, deliveryDate, qty, description);
		          }
		          else
		          {
		              TaskChooserForm.OpenForm(salesDocEntry, formUid, lineId, itemCode, deliveryDate, qty, description);
		          }

		          // Stops SAP from handling the menu event further once the add-on has opened its
		          // own form.
		          pVal.BubbleEvent = false;
		      }
		  }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Form type 139 is the sales order form; the user datasources must exist before the
            // right-click handler writes into them.
            if (pVal.FormTypeEx == "139" && pVal.IsFormLoading())
            {
                DesignForm(eventForm);
            }
        }

        static void DesignForm(B1Form eventForm)
        {
            // design the main form
            eventForm.UserDatasources.Add("BOY_38_1", BoDataType.dt_LONG_NUMBER, 8); // line_id
            eventForm.UserDatasources.Add("BOY_38_2", BoDataType.dt_SHORT_TEXT, 20); // card_code
            eventForm.UserDatasources.Add("BOY_38_3", BoDataType.dt_SHORT_TEXT, 20); // doc_entry
            eventForm.UserDatasources.Add("BOY_38_4", BoDataType.dt_SHORT_TEXT, 20); // item code
            eventForm.UserDatasources.Add("BOY_38_5", BoDataType.dt_SHORT_TEXT, 20); // task id
            eventForm.UserDatasources.Add("BOY_38_6", BoDataType.dt_DATE); // date
            eventForm.UserDatasources.Add("BOY_38_7", BoDataType.dt_QUANTITY); // quantity
            eventForm.UserDatasources.Add("BOY_38_8", BoDataType.dt_SHORT_TEXT, 100); // description
        }

        struct UserDataSource
        {
            public const string LineId = "BOY_38_1";
            public const string CardCode = "BOY_38_2";
            public const string SalesDocEntry = "BOY_38_3";
            public const string ItemCode = "BOY_38_4";
            public const string ExistingTaskId = "BOY_38_5";
            public const string DeliveryDate = "BOY_38_6";
            public const string Quantity = "BOY_38_7";
            public const string Description = "BOY_38_8";
        }

        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);
            // Only the sales order form gets the task menu entries.
            if (eventForm.TypeEx == "139")
            {
                AddRightClickMenuEntries(pVal, eventForm);
            }
        }

        /// <summary>
        /// Locates the matrix row whose LineNum equals lineNum, writes the task id (or clears it
        /// when taskId is 0 or less), then presses OK to save the order.
        /// </summary>
        public static void SetTaskIdOnLine(int taskId, int lineNum, string formUid)
        {
            var eventForm = B1Form.GetForm(formUid);
            var matrix = eventForm.Matrixes["38"]; // sales order matrix
            var dbDatasource = eventForm.DBDatasources["RDR1"]; // sales matrix

            for (int i = 1; i <= matrix.RowCount; i++)
            {
                // GetLineData loads row i into the RDR1 datasource, so LineNum is read from that
                // row rather than from the visual row index.
                matrix.GetLineData(i);

                // Matching is by LineNum, not row position, because row numbers shift when lines
                // are deleted while LineNum stays fixed.
                if (dbDatasource.GetValueAsInteger("LineNum") == lineNum) // meaning: if the line has the correct line number matching the sales order line
                {
                    try
                    {
                        // special case: like if a user enters and unenters a task....
                        // then either set the correct Id or an empty string.
                        if (taskId > 0)
                        {
                            matrix.Columns["U_BOY_38_TASK_ID"].SetValue(i, taskId); // set the existing TaskId
                        }
                        else
                        {
                            matrix.Columns["U_BOY_38_TASK_ID"].SetValue(i, string.Empty);  // set an empty string.
                        }
                    }
                    catch (Exception e)
                    {
                        // A failed write is reported on the status bar; the OK button is still
                        // clicked afterwards.
                        Notification.StatusbarError(Translation.ErrorSettingTaskId + ": " + e.Message);
                    }

                    break;
                }
            }

            // Runs even when no row matched, committing whatever changes the form holds.
            eventForm.Buttons["1"].Click(); // click the OK button
        }

        void AddRightClickMenuEntries(B1RightClickEvent pVal, B1Form eventForm)
        {
            // add menu for right-click on order lines if the order is in OK mode
            var dbDatasource = eventForm.DBDatasources["ORDR"]; // sales order table

            // Menus are only offered in OK mode, meaning the order is saved and unchanged; any
            // other mode strips all four entries.
            if (pVal.BeforeAction && eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                // BOY_38_ORDER_LINE_ADD and BOY_38_ORDER_LINE_REM is removed in EventMenu (after link or cancelled)
                var orderDocStatus = dbDatasource.GetValueAsString("DocStatus");  // "C" is closed. "O" is open.

                // Item 38 is the order line matrix; Row 0 is its header and Row beyond RowCount is
                // the empty trailing line, both skipped.
                if (pVal.ItemUid == "38" && pVal.Row > 0) // pVal.Row == 0 is the header
                {
                    var matrix = eventForm.Matrixes["38"]; // sales order matrix

                    if (pVal.Row <= matrix.RowCount)
                    {
                        var dbDatasourceRow = eventForm.DBDatasources["RDR1"]; // sales order line table

                        var itemCode = matrix.Columns["1"].GetValueAsString(pVal.Row); // itemcode
                        var lineStatus = matrix.Columns["40"].GetValueAsString(pVal.Row); // status of the row (C = closed, O = open)

                        // Lines with no item code are not linkable, so they get no line-specific
                        // menu entries.
                        if (!string.IsNullOrEmpty(itemCode))
                        {
                            matrix.GetLineData(pVal.Row); // get the row and sets the datasource as expected - rember docentry is DI-api expected to be set.

                            var lineNum = dbDatasourceRow.GetValueAsInteger("LineNum"); // lineNum
                            // Line values are cached in the user datasources because the menu
                            // event arrives later, after the right-click, and reads them from
                            // there.
                            eventForm.UserDatasources["BOY_38_1"].ValueAsInteger = lineNum;
                            eventForm.UserDatasources["BOY_38_2"].ValueAsString = dbDatasource.GetValueAsString("CardCode"); // customer id
                            eventForm.UserDatasources["BOY_38_3"].ValueAsString = dbDatasource.GetValueAsString("DocEntry"); // docentry
                            eventForm.UserDatasources["BOY_38_4"].ValueAsString = dbDatasourceRow.GetValueAsString("ItemCode"); // itemcode
                            eventForm.UserDatasources["BOY_38_6"].ValueAsDateTime = dbDatasourceRow.GetValueAsDateTime("ShipDate"); // delivery date
                            eventForm.UserDatasources["BOY_38_7"].ValueAsDouble = dbDatasourceRow.GetValueAsDouble("Quantity"); // qty
                            eventForm.UserDatasources["BOY_38_8"].ValueAsString = dbDatasourceRow.GetValueAsString("Dscription"); // description
                            var taskId = dbDatasourceRow.GetValueAsInteger("U_BOY_38_TASK_ID") > 0 ? dbDatasourceRow.GetValueAsString("U_BOY_38_TASK_ID") : string.Empty; // existing taskid? (the numeric field reads 0 on a line without one)
                            eventForm.UserDatasources["BOY_38_5"].ValueAsString = taskId;

                            // Linking needs both the line and the whole order to be open; a closed
                            // line or order only keeps the go-to-task entry.
                            if (lineStatus != "C" && orderDocStatus != "C") // ('O' <> @lineStatus) <--- order document is not closed (Hele ordren er ikke lukket)
                            {
                                // add Add task menu
                                var menuIcoPath = new FolderController(AddonData).GetAddonResourceFolder() + "\\b1project_add.bmp";
                                B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_38_ORDER_LINE_ADD", Translation.LinkToTask, menuIcoPath);
                            }

                            // Unlink and go-to-task only make sense when the line already carries
                            // a task id.
                            if (!string.IsNullOrEmpty(taskId))
                            {

                                if (lineStatus != "C" && orderDocStatus != "C") // ('O' <> @lineStatus) <--- order document is not closed (Hele ordren er ikke lukket)
                                {
                                    // add menu for removing add task
                                    var menuIcoPath = new FolderController(AddonData).GetAddonResourceFolder() + "\\b1project_remove.bmp";
                                    B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_38_ORDER_LINE_REM", Translation.RemoveLinkToTask, menuIcoPath);
                                }

                                // add menu for jumping to the task
                                var menuIcoPath1 = new FolderController(AddonData).GetAddonResourceFolder() + "\\b1project_edit.bmp";
                                B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_38_GOTOTASK", Translation.GoToTask, menuIcoPath1);
                            }
                        }
                    }
                }

                // The multi-line link entry depends only on the order status, not on which row was
                // clicked.
                if (orderDocStatus != "C") // ('O' <> @docStatus) <--- order document is not closed (Hele ordren er ikke lukket)
                {
                    var menuIcoPath = new FolderController(AddonData).GetAddonResourceFolder() + "\\b1project_add.bmp";
                    B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_38_ORDER_LINE_ADDM", Translation.LinkToTask + " (" + Translation.Multi + ")", menuIcoPath);
                }
            }
            else
            {
                B1MenuItem.RemoveMenuItem("BOY_38_ORDER_LINE_ADD");
                B1MenuItem.RemoveMenuItem("BOY_38_ORDER_LINE_ADDM");
                B1MenuItem.RemoveMenuItem("BOY_38_ORDER_LINE_REM");
                B1MenuItem.RemoveMenuItem("BOY_38_GOTOTASK");
            }
        }
    }
}
