/*
 * Shows a filterable, read-only grid of tasks that is opened from a menu entry and refilled
 * whenever a filter changes. OpenForm checks that the current user has an employee, builds or
 * loads the layout through DesignForm, fills the filter combos and runs an unfiltered query.
 * EventItem sends filter changes to RefreshView, which reads the form's user data sources, turns
 * each non-empty value into an SQL fragment and re-runs the query through ReportTasksController.
 * After every query, FormatGrid sets captions, link arrows, visibility and sums. Link clicks in
 * the grid go to ActivateLinkedButton, which opens the task or its registrations overview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using B1TimeTask.Control;
using SBO.QuariFen;
using B1TimeTask.LRF;
using SBO.UI.Events;
using Elderix.Utilities;
using System.Globalization;
using SBO.UI.FormItems;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.Enviroment;
using B1TimeTask.Model;

namespace B1TimeTask.View
{
  /// <summary>
  /// Form adapter for the tasks overview; it is stateless apart from the constants below, and all
  /// form state lives in the B1Form's user data sources and data table.
  /// </summary>
  public class ReportTasksOverviewForm : ModuleFormAdapter
  {
    
    public ReportTasksOverviewForm(AddonData addonData)
      : base(addonData)
    {
    }

    /// <param name="pVal">Event args</param>
    /// <param name="eventForm">The rised event form</param>
    public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
    {
      // The base handler runs first; everything after it reacts only to events whose FormTypeEx
      // matches this form's FormType.
      base.EventItem(pVal, eventForm);

      if (pVal.FormTypeEx == FormType)
      {
        // Link clicks are handled before the default action, so the code here decides which form
        // opens for the clicked cell.
        if ((pVal.EventType == BoEventTypes.et_MATRIX_LINK_PRESSED) && pVal.BeforeAction && pVal.ItemUID == Grid.Report)
        {
          ActivateLinkedButton(pVal, eventForm);
        }
        else if (pVal.IsChooseFromList(EditText.FilterBpCode, ChooseFromList.FilterBpCode))
        {
          // Only the first selected row (index 0) of the choose-from-list result is used; its
          // CardCode becomes the business partner filter.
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
        else if (pVal.IsComboSelect(ComboBox.Employee))
        {
          RefreshView(eventForm);
        }
        else if (pVal.LostFocus(EditText.FilterBpCode) && String.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString))
        {
          RefreshView(eventForm);
        }
      }
    }

    /// <summary>
    /// Rebuilds the grid from the current filter values; an empty filter value adds no condition,
    /// so with every filter blank the query matches the one OpenForm runs on first load.
    /// </summary>
    private static void RefreshView(SBO.UI.B1Form eventForm)
    {
      try
      {
        // Freeze is inside the try, so UnFreeze in the finally block runs even if the query or
        // formatting throws.
        eventForm.Freeze();

        var dataTable = eventForm.DataTables[DataTable.Uid];

        // Each fragment starts with " AND " and the list is handed unchanged to
        // GetTaskManagmentSql.
        var whereConditions = new List<string>();

        var bpCode = eventForm.UserDatasources[UserdataSource.FilterBpCode].ValueAsString;
        if (!String.IsNullOrEmpty(bpCode))
        {
          // Single quotes are doubled, so a code like O'Neil becomes " AND T2.[CardCode] =
          // 'O''Neil'".
          whereConditions.Add(String.Format(" AND T2.[CardCode] = '{0}'", bpCode.Replace("'", "''")));
        }
        var taskType = eventForm.UserDatasources[UserdataSource.TaskType].ValueAsString;
        if (!String.IsNullOrEmpty(taskType))
        {
          whereConditions.Add(String.Format(" AND T1.Code = '{0}'", taskType.Replace("'", "''")));
        }
        var taskStatus = eventForm.UserDatasources[UserdataSource.TaskStatus].ValueAsString;
        if (!String.IsNullOrEmpty(taskStatus))
        {
          // The column name is built from a fixed part, so a status of OPEN gives " AND
          // T0.U_BOY_STAT = 'OPEN'".
          whereConditions.Add(String.Format(" AND T0.U_{0} = '{1}'", "BOY_STAT", taskStatus.Replace("'", "''")));
        }
        var billingType = eventForm.UserDatasources[UserdataSource.BillingType].ValueAsString;
        if (!String.IsNullOrEmpty(billingType))
        {
          whereConditions.Add(String.Format(" AND T0.U_{0} = '{1}'", "BOY_BILLT", billingType.Replace("'", "''")));
        }
        var taskOwner = eventForm.UserDatasources[UserdataSource.Employee].ValueAsString;
        var taskOwnerInt = 0;
        var taskOwnerName = string.Empty;
        // Employee combo keys are numeric ids set in OpenForm; Convert.ToInt32 throws
        // FormatException for any non-numeric value.
        if (!String.IsNullOrEmpty(taskOwner))
        {
          taskOwnerInt = Convert.ToInt32(taskOwner);
          taskOwnerName = eventForm.ComboBoxes[ComboBox.Employee].SelectedDescription;
          // For employee 12 this adds " AND (T3.U_BOY_EMPID = 12 OR T3.U_BOY_EMPID IS NULL)", so
          // rows with no employee on T3 stay in the result.
          whereConditions.Add(String.Format(" AND (T3.U_{0} = {1} OR T3.U_{0} IS NULL)", "BOY_EMPID", taskOwner));
        }

        // The owner id and display name go to the controller separately from the conditions; with
        // no employee chosen they stay 0 and empty.
        dataTable.ExecuteQuery(ReportTasksController.GetTaskManagmentSql(whereConditions, taskOwnerInt, taskOwnerName));
        FormatGrid(eventForm);
      }
      finally
      {
        eventForm.UnFreeze();
      }
    }

    /// <summary>
    /// Opens a form for a clicked link arrow, but only in columns whose linked object type is
    /// "143"; which form opens depends on the column's position in the grid.
    /// </summary>
    private static void ActivateLinkedButton(B1ItemEvent pVal, B1Form eventForm)
    {
      // A zero employee id from the combo is turned into null, so the registrations overview gets
      // no employee filter.
      int? employeeId = eventForm.UserDatasources[UserdataSource.Employee].ValueAsInteger;
      if (employeeId == 0 && employeeId != null) 
      {
        employeeId = null;
      }

      var grid = eventForm.Grids[Grid.Report];
      var objectType = grid.EditTextColumns[pVal.ColUID].LinkedObjectType;
      // Task
      if (objectType == "143")
      {
        // Stays -1 when no column has the clicked UID, in which case neither branch below runs.
        var colIndexFound = -1;
        for(var i = 0; i < grid.Columns.Count; i++)
        {
          if (grid.Columns[i].UniqueID == pVal.ColUID)
          {
            colIndexFound = i;
			break;
          }
		}

        // Position 0 holds the task id, so the cell's own value is opened in TaskForm.
        if (colIndexFound == 0)
        {
          var row = grid.Rows[pVal.Row];
          var taskId = row.GetValueAsInteger(colIndexFound);
          TaskForm.OpenForm(taskId);
        }
		
		// For the column at position 9 the task id is still read from column 0 of the same row,
		// and the registrations overview opens for that task and the employee filter.
		if (colIndexFound == 9)
        {
          var row = grid.Rows[pVal.Row];
          var taskId = row.GetValueAsInteger(0);

          ReportRegistrationsOverviewForm.OpenForm(taskId, employeeId);
        }
      }
    }

    /// <summary>
    /// After the base handler, the menu entry "BOY_38_RETASKMAN" opens this form during the
    /// before-action phase; other menu ids are ignored.
    /// </summary>
    public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
    {
      base.EventMenu(pVal, eventForm);
      switch (pVal.MenuUID)
      {
        case "BOY_38_RETASKMAN":
          if (pVal.BeforeAction)
          {
            OpenForm();
          }

          break;
      }
    }

    /// <summary>
    /// Opens the overview with empty filters; the form is not shown at all when the current user
    /// has no linked employee.
    /// </summary>
    public void OpenForm()
    {
      try
      {
        // Check whether current user has been set up with an employee
        var notUsed = EmployeeController.CurrentEmployee;
      }
      catch (Exception ex)
      {
        // The message is filled with the user name and the exception text, then shown, and
        // OpenForm returns before any form is designed.
        var message = String.Format(Translation.CurrentUser0IsNotSetUpToLogHoursPleaseAssociateAnEemployeeWithCurrentUsernameAndAssignAWorkWeekTemplate, SBO.Enviroment.UserInformation.CurrentUser.Username,ex.Message);
        Notification.MessageBox(message);
        return;
      }
      // DesignForm is called outside the try, so UnFreeze in the finally only runs once a form
      // exists.
      var form = DesignForm();
      try
      {
        form.Freeze();
        
        // Setup comboboxes
        var taskType = form.ComboBoxes[ComboBox.TaskType];
        // The combos show descriptions only, while the user data sources hold the keys that
        // RefreshView puts into the SQL.
        taskType.ExpandType = BoExpandType.et_DescriptionOnly;
        taskType.SetValidValues(TaskTypeController.GetTaskTypesAsValidValues());
        
        var taskStatus = form.ComboBoxes[ComboBox.TaskStatus];
        taskStatus.ExpandType = BoExpandType.et_DescriptionOnly;
        var taskStatuses = TaskStatusController.GetTaskStatusesAsValidValues();
        // An empty key and text are put in front so the user can pick "no filter"; RefreshView
        // skips empty values.
        ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(String.Empty, String.Empty), ref taskStatuses);
        taskStatus.SetValidValues(taskStatuses);

        var billingType = form.ComboBoxes[ComboBox.BillingType];
        billingType.ExpandType = BoExpandType.et_DescriptionOnly;
        Dictionary<string, string> billingTypesAsValidValues = BillingTypeController.GetBilligTypesAsValidValues();
        ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(String.Empty, String.Empty), ref billingTypesAsValidValues);
        billingType.SetValidValues(billingTypesAsValidValues);

        var employee = form.ComboBoxes[ComboBox.Employee];
        // The dictionary starts with an empty entry for the same reason; each employee is keyed by
        // the id in invariant culture, so id 7 named Ann Lee gives "7" → "Ann Lee".
        var employees = new Dictionary<string, string> { { String.Empty, String.Empty } };
        foreach(var dbEmployee in EmployeeController.GetEmployees())
        {
          employees.Add(dbEmployee.Id.ToString(CultureInfo.InvariantCulture), dbEmployee.FirstName + ' ' + dbEmployee.LastName);
        }
        employee.SetValidValues(employees);
		
		// Refresh form
		{
          var dataTable = form.DataTables[DataTable.Uid];
          // The first load has no conditions, owner 0 and an empty owner name, the same values
          // RefreshView passes when no filter is set.
          dataTable.ExecuteQuery(ReportTasksController.GetTaskManagmentSql(new List<String>(), 0, String.Empty));
          FormatGrid(form);
        }
      }
      finally
      {
        form.UnFreeze();
      }
    }

    /// <summary>
    /// Applies display settings after each query; it looks columns up by the names in
    /// DataTable.Columns, so the query result must contain columns under those names.
    /// </summary>
    private static void FormatGrid(SBO.UI.B1Form f)
    {
      var grid = f.Grids[Grid.Report];

      for (var i = 0; i < grid.Columns.Count; i++)
      {
        // Every column, including ones not otherwise set up below, gets a sortable title.
        grid.Columns[i].TitleObject.Sortable = true;
      }

      var colTask = grid.EditTextColumns[DataTable.Columns.Task];
      colTask.LinkedObjectType = "143";
      colTask.TitleObject.Caption = Translation.Task;

      var colCode = grid.EditTextColumns[DataTable.Columns.BpCode];
      colCode.LinkedObjectType = "2";
      colCode.TitleObject.Caption = SboTranslation.BpCode;

      var colName = grid.EditTextColumns[DataTable.Columns.BpName];
      colName.TitleObject.Caption = SboTranslation.BpName;

      var colBillingType = grid.EditTextColumns[DataTable.Columns.BillingType];
      colBillingType.TitleObject.Caption = Translation.BillingType;

      var colDate = grid.EditTextColumns[DataTable.Columns.Date];
      colDate.TitleObject.Caption = SboTranslation.Date;

      var colDesc = grid.EditTextColumns[DataTable.Columns.Description];
      colDesc.TitleObject.Caption = SboTranslation.Description;

      var colEmployee = grid.EditTextColumns[DataTable.Columns.EmployeeName];
      colEmployee.TitleObject.Caption = SboTranslation.Employee;

      var colExpBillingDate = grid.EditTextColumns[DataTable.Columns.ExpectedBillingDate];
      colExpBillingDate.TitleObject.Caption = Translation.ExpectedBillingDate;

      var colTaskStatus = grid.EditTextColumns[DataTable.Columns.TaskStatus];
      colTaskStatus.TitleObject.Caption = Translation.TaskStatus;

      var colTaskType = grid.EditTextColumns[DataTable.Columns.TaskType];
      colTaskType.TitleObject.Caption = Translation.TaskType;

      var colOwner = grid.ComboBoxColumns[DataTable.Columns.Owner];
      colOwner.DisplayType = BoComboDisplayType.cdt_Description;

      // FormatGrid runs after every refresh, so the owner combo is filled only when it has no
      // values yet; otherwise the same keys would be added again.
      if (colOwner.ValidValues.Count == 0)
      {
        var employees = EmployeeController.GetEmployees();
        // Keys are employee ids as strings; ToDictionary throws if two employees share an id.
        var colValidValues = employees.ToDictionary(x => x.Id.ToString(), y => y.FullName);
        // Key "-1" is put first and shown with the "no owner" caption.
        ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", Translation.NoOwner), ref colValidValues);
        colOwner.SetValidValues(colValidValues);
      }

      colOwner.TitleObject.Caption = SboTranslation.Owner;

      // With multi-dimension cost accounting, each active dimension's column gets its link and
      // caption from that dimension, and each inactive one is hidden.
      if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
      {
        if (CostAccountingHelper.Dimension1().Active)
        {
          var colDimension1 = grid.EditTextColumns[DataTable.Columns.ProfitCentre1];
          colDimension1.LinkedObjectType = "61";
          colDimension1.TitleObject.Caption = CostAccountingHelper.Dimension1().Description;
        }
        else
        {
          grid.EditTextColumns[DataTable.Columns.ProfitCentre1].Visible = false;
        }

        if (CostAccountingHelper.Dimension2().Active)
        {
          var colDimension2 = grid.EditTextColumns[DataTable.Columns.ProfitCentre2];
          colDimension2.LinkedObjectType = "61";
          colDimension2.TitleObject.Caption = CostAccountingHelper.Dimension2().Description;
        }
        else
        {
          grid.EditTextColumns[DataTable.Columns.ProfitCentre2].Visible = false;
        }

        if (CostAccountingHelper.Dimension3().Active)
        {
          var colDimension3 = grid.EditTextColumns[DataTable.Columns.ProfitCentre3];
          colDimension3.LinkedObjectType = "61";
          colDimension3.TitleObject.Caption = CostAccountingHelper.Dimension3().Description;
        }
        else
        {
          grid.EditTextColumns[DataTable.Columns.ProfitCentre3].Visible = false;
        }

        if (CostAccountingHelper.Dimension4().Active)
        {
          var colDimension4 = grid.EditTextColumns[DataTable.Columns.ProfitCentre4];
          colDimension4.LinkedObjectType = "61";
          colDimension4.TitleObject.Caption = CostAccountingHelper.Dimension4().Description;
        }
        else
        {
          grid.EditTextColumns[DataTable.Columns.ProfitCentre4].Visible = false;
        }

        if (CostAccountingHelper.Dimension5().Active)
        {
          var colDimension5 = grid.EditTextColumns[DataTable.Columns.ProfitCentre5];
          colDimension5.LinkedObjectType = "61";
          colDimension5.TitleObject.Caption = CostAccountingHelper.Dimension5().Description;
        }
        else
        {
          grid.EditTextColumns[DataTable.Columns.ProfitCentre5].Visible = false;
        }
      }
      else
      {
        // Without multi-dimension cost accounting only the first profit-centre column is set up;
        // the other four columns are left as they come from the query.
        var profitCenter = grid.EditTextColumns[DataTable.Columns.ProfitCentre1];
        profitCenter.LinkedObjectType = "61";
        profitCenter.TitleObject.Caption = SboTranslation.ProfitCenter;
      }

      var colAllocated = grid.EditTextColumns[DataTable.Columns.AllocatedHours];
      colAllocated.RightJustified = true;
      colAllocated.TitleObject.Caption = Translation.AllocatedHours;

      var colRegistered = grid.EditTextColumns[DataTable.Columns.Registrated];
      colRegistered.RightJustified = true;
      // The link arrow here is what ActivateLinkedButton checks for before opening the
      // registrations overview.
      colRegistered.LinkedObjectType = "143"; // So that a double click will open the task registrations overview
      colRegistered.TitleObject.Caption = Translation.RecordedHours;

      var colNeg = grid.EditTextColumns[DataTable.Columns.NegDiff];
      colNeg.RightJustified = true;
      colNeg.TitleObject.Caption = Translation.NegDiff;

      // Column sums are set only when the running version supports them; otherwise the three hour
      // columns show no totals.
      if (SBO.Enviroment.SboVersion.IsGridAndMatrixSumColumnSupported())
      {
        SetSumInformation(grid, DataTable.Columns.NegDiff);
        SetSumInformation(grid, DataTable.Columns.AllocatedHours);
        SetSumInformation(grid, DataTable.Columns.Registrated);
      }

      // Resizing comes last so widths fit the captions and visibility set above.
      grid.AutoResizeColumns();
     }

    /// <summary>
    /// Sets an automatic sum for one grid column through the underlying SDK grid.
    /// </summary>
    private static void SetSumInformation(B1Grid grid, string colUid)
    {
      var GridCol = (GridColumn)grid.InnerGrid.Columns.Item(colUid);
      GridCol.Type = BoGridColumnType.gct_EditText;
      // The column is fetched again as an EditTextColumn after its type is set to edit text,
      // because SumType is set through that column's ColumnSetting.
      var editCol = (EditTextColumn)grid.InnerGrid.Columns.Item(colUid);
      editCol.ColumnSetting.SumType = BoColumnSumType.bst_Auto;
    }

    /// <summary>
    /// Returns the form loaded by GetFromXml when there is one; when that returns null, builds the
    /// whole layout in code and calls SaveToXML on it.
    /// </summary>
    private static B1Form DesignForm()
    {
      var form = B1Form.GetFromXml(FormType);

      if (form == null)
      {
        form = new B1Form(Translation.TasksOverview, FormType, BoFormBorderStyle.fbs_Fixed, 940, 630);
        
        form.AddUniversalLinkButton();

        form.ChooseFromLists.Add(ChooseFromList.FilterBpCode, "2", false);

        // The business partner filter holds up to 15 characters; the other filters allow 254.
        form.UserDatasources.Add(UserdataSource.FilterBpCode, BoDataType.dt_SHORT_TEXT, 15);
        form.UserDatasources.Add(UserdataSource.TaskType, BoDataType.dt_SHORT_TEXT, 254);
        form.UserDatasources.Add(UserdataSource.TaskStatus, BoDataType.dt_SHORT_TEXT, 254);
        form.UserDatasources.Add(UserdataSource.BillingType, BoDataType.dt_SHORT_TEXT, 254);
        form.UserDatasources.Add(UserdataSource.Employee, BoDataType.dt_SHORT_TEXT, 254);

        var dataTable = form.DataTables.Add(DataTable.Uid);

        var listBpCodeLabel = form.StaticTexts.Add(StaticText.FilterBpCode, SboTranslation.BusinessPartner, 80);
        var priceListLabel = form.StaticTexts.Add(StaticText.TaskType, Translation.TaskType, 50);
        var quantityLabel = form.StaticTexts.Add(StaticText.TaskStatus, Translation.TaskStatus, 65);
        var pricingDateLabel = form.StaticTexts.Add(StaticText.BillingType, Translation.BillingType, 65);
        var employeeLabel = form.StaticTexts.Add(StaticText.Employee, SboTranslation.Employee, 60);

        var filterBpCode = form.EditTexts.Add(EditText.FilterBpCode, SboTranslation.BusinessPartner, UserdataSource.FilterBpCode, 90);
        filterBpCode.SetChooseFromList(ChooseFromList.FilterBpCode, "CardCode");

        var taskType = form.ComboBoxes.Add(ComboBox.TaskType, true, UserdataSource.TaskType, 90);
        var taskStatus = form.ComboBoxes.Add(ComboBox.TaskStatus, true, UserdataSource.TaskStatus, 90);
        var billingType = form.ComboBoxes.Add(ComboBox.BillingType, true, UserdataSource.BillingType, 90);
        var employee = form.ComboBoxes.Add(ComboBox.Employee, true, UserdataSource.Employee, 80);

        // The grid is bound to the data table that RefreshView and OpenForm query, and it is
        // disabled so the rows cannot be edited; link clicks are still handled in EventItem.
        var grid = form.Grids.Add(Grid.Report, dataTable, 910, 530, BoMatrixSelect.ms_None);
        grid.Enabled = false;

        // Only the first label gets absolute coordinates; every later filter item is placed to the
        // right of the one before, and the grid below that first label.
        listBpCodeLabel.Move(5, 5);
        filterBpCode.PlaceRightTo(listBpCodeLabel);
        priceListLabel.PlaceRightTo(filterBpCode);
        taskType.PlaceRightTo(priceListLabel);
        quantityLabel.PlaceRightTo(taskType);
        taskStatus.PlaceRightTo(quantityLabel);
        pricingDateLabel.PlaceRightTo(taskStatus);
        billingType.PlaceRightTo(pricingDateLabel);
        employeeLabel.PlaceRightTo(billingType);
        employee.PlaceRightTo(employeeLabel);

        // These items are linked to the first label with LinkTo.
        taskStatus.LinkTo(listBpCodeLabel);
        billingType.LinkTo(listBpCodeLabel);
        pricingDateLabel.LinkTo(listBpCodeLabel);
        priceListLabel.LinkTo(listBpCodeLabel);
        employeeLabel.LinkTo(listBpCodeLabel);
        employee.LinkTo(listBpCodeLabel);

        grid.PlaceBelow(listBpCodeLabel);

        form.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
        form.Buttons.AddCancel();

        form.AddSupportForHebrewLanguage();

        form.SaveToXML();
      }

      return form;
    }

    #region Class Members
    /// <summary>
    /// Form type that EventItem compares with FormTypeEx and that DesignForm uses to load or create
    /// the form.
    /// </summary>
    public const string FormType = "BOY_38_RTAKSMAN";

    /// <summary>
    /// The structs below only group item UIDs; each UID is used by DesignForm to create an item and
    /// by the handlers to find it again.
    /// </summary>
    private struct Button
    {
      public const string Ok = "BOY_10";
    }

    private struct ChooseFromList
    {
      public const string FilterBpCode = "BOY_07";
    }

    private struct ComboBox
    {
      public const string TaskType = "BOY_08";
      public const string TaskStatus = "BOY_13";
      public const string BillingType = "BOY_16";
      public const string Employee = "BOY_19";
    }

    /// <summary>
    /// Public, so the data table UID and column names can be used outside this form; FormatGrid
    /// expects the query result to use these column names.
    /// </summary>
    public struct DataTable
    {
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
        public const string EmployeeName = "BOY_02r";
        public const string Registrated = "BOY_02s";
      }
    }

    private struct EditText
    {
      public const string FilterBpCode = "BOY_04";
    }

    private struct Grid
    {
      public const string Report = "BOY_01";
    }

    private struct StaticText
    {
      public const string FilterBpCode = "BOY_03";
      public const string TaskType = "BOY_06";
      public const string TaskStatus = "BOY_11";
      public const string BillingType = "BOY_14";
      public const string Employee = "BOY_17";
    }

    /// <summary>
    /// Filter values are kept in these data sources, which are bound to the edit text and combos;
    /// RefreshView reads each one to build its conditions.
    /// </summary>
    private struct UserdataSource
    {
      public const string FilterBpCode = "BOY_05";
      public const string TaskType = "BOY_09";
      public const string TaskStatus = "BOY_12";
      public const string BillingType = "BOY_15";
      public const string Employee = "BOY_18";
    }
    #endregion

  }
}
