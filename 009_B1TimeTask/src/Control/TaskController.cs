/*
 * Keeps an in-memory dictionary of tasks keyed by DocEntry and answers lookups and filters from
 * it: per employee, per sales order, billable, and used owners, types or statuses. The dictionary
 * is built on the first read from the task table and its allocated-employee child table. Writes go
 * straight to the database through B1UserObjectDocument and never touch the dictionary, so a
 * caller must call RefreshCache before reads reflect new or changed tasks. CreateTaskFromWizard
 * pairs each task insert with a sales order line update inside one transaction. ValidateTask
 * reports missing fields as text rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DI;
using SBO.QuariFen.LRF;

namespace B1TimeTask.Control
{
  public static class TaskController
  {
    /// <summary>
    /// Shared by every read method. It is null until the first GetTasks call and is replaced as a
    /// whole, never patched, by RefreshCache.
    /// </summary>
    private static Dictionary<int, Task> _cachedTasks;

    /// <summary>
    /// Returns the tasks the given employee is allowed to register time on
    /// </summary>
    public static IEnumerable<Task> GetTasksForEmployeeWeek(Employee employee)
    {
      var tasks = GetTasks();
      // tasks.Values is taken now, so the deferred Where keeps reading this dictionary even if
      // RefreshCache later swaps in a new one.
      return tasks.Values.Where(x => AllocatedEmployeeController.IsValidForEmployee(x, employee));
    }

    /// <summary>
    /// Returns whether a task with the given docentry exists
    /// </summary>
    public static bool ExistTask(int taskDocEntry)
    {
      return GetTasks().ContainsKey(taskDocEntry);
    }

    public static Task GetTaskByDocEntry(int taskDocEntry)
    {
      var tasks = GetTasks();
      // Throws a general Exception naming the DocEntry instead of returning null, so callers that
      // may miss should check ExistTask first.
      if (!tasks.ContainsKey(taskDocEntry))
        throw new Exception(string.Format("Task with docEntry {0} does not exist", taskDocEntry));
      return tasks[taskDocEntry];
    }

    public static List<Task> GetTasksForSalesOrder(int salesOrderDocEntry)
    {
      var tasks = GetTasks();
      // The id is compared as text against salesOrderDocEntry.ToString(), so "42" matches 42 but
      // "042" does not. Tasks whose status code is "C" are left out.
      return tasks.Values.Where(x => x.ConnectedObject.ConnectedObjectType == "17" && x.ConnectedObject.Id == salesOrderDocEntry.ToString() && x.Status.Code != "C").ToList();
    }

    /// <summary>
    /// Adds a task to the database. Returns the generated docentry
    /// </summary>
    public static int AddTaskToUdo(Task task)
    {
      // Task, its ConnectedObject, Owner, FixedPrice with Currency, and Status are all
      // dereferenced below, so each must be set before calling.
      var userObject = new B1UserObjectDocument("BOY_38_TASK");
      userObject["U_BOY_BILLT"].ValueAsInteger = (int)task.BillingType;
      userObject["U_BOY_HOURS"].ValueAsDouble = task.BudgetHours;
      userObject["U_BOY_BP_C"].ValueAsString = task.ConnectedObject.CardCode;
      userObject["U_BOY_BP_N"].ValueAsString = task.ConnectedObject.CardName;
      userObject["U_BOY_CONNOBJID"].ValueAsString = task.ConnectedObject.Id;
      userObject["U_BOY_CONNOBJ"].ValueAsString = task.ConnectedObject.ConnectedObjectType;
      userObject["U_BOY_DESC"].ValueAsString = task.Description;
      // DateTime.MinValue marks an unset expected billing date, so the end date field is left
      // unwritten instead of storing that value.
      if (task.ExpectedBillingDate != DateTime.MinValue)
        userObject["U_BOY_END_DT"].ValueAsDateTime = task.ExpectedBillingDate;
      userObject["U_BOY_EXT_REM"].ValueAsString = task.ExternalRemark;
      userObject["U_BOY_INT_REM"].ValueAsString = task.InternalRemark;
      userObject["U_BOY_INV_FORM"].ValueAsInteger = (int)task.BillingFormatType;
      userObject["U_BOY_ITM"].ValueAsString = task.ItemCode;
      userObject["U_BOY_NAME"].ValueAsString = task.Name;
      userObject["U_BOY_PRFC"].ValueAsString = task.ProfitCentre1;
      userObject["U_BOY_PRFC2"].ValueAsString = task.ProfitCentre2;
      userObject["U_BOY_PRFC3"].ValueAsString = task.ProfitCentre3;
      userObject["U_BOY_PRFC4"].ValueAsString = task.ProfitCentre4;
      userObject["U_BOY_PRFC5"].ValueAsString = task.ProfitCentre5;
      userObject["U_BOY_PROJ"].ValueAsString = task.Project;
      userObject["U_BOY_ST_DT"].ValueAsDateTime = task.StartDate;
      userObject["U_BOY_USETR"].ValueAsInteger = (int)task.TransportRegistration;
      userObject["U_BOY_USETRIC"].ValueAsString = task.TransportRegistrationItemCode;
      userObject["U_BOY_USETTR"].ValueAsInteger = (int)task.TransportTimeRegistration;
      userObject["U_BOY_USETTRIC"].ValueAsString = task.TransportTimeRegistrationItemCode;
      userObject["U_BOY_OWNER"].ValueAsString = task.Owner.Id.ToString();
      // Type is optional: with no type the task type field keeps whatever default the new record
      // has.
      if (task.Type != null)
        userObject["U_BOY_TASK_TYPE"].ValueAsString = task.Type.Code;
      userObject["U_BOY_FIXED"].ValueAsDouble = task.FixedPrice.Price;
      userObject["U_BOY_CURR"].ValueAsString = task.FixedPrice.Currency.CurrencyCode;
      userObject["U_BOY_STAT"].ValueAsString = task.Status.Code;

      // Set lines
      B1UserObjectLineCollection lines = userObject.Childs["BOY_38_ALLOC_EMP"].Lines;

      // The child collection always gets at least one line. With no allocations a blank line is
      // added, and GetFromDatabase skips it because its employee id is empty.
      if (task.AllocatedEmployees.Count > 0)
      {
        foreach (AllocatedEmployee employee in task.AllocatedEmployees)
        {
          B1UserObjectLine line = lines.Add();
          line["U_BOY_EMPID"].ValueAsString = employee.Employee.Id.ToString();
          line["U_BOY_NAME"].ValueAsString = employee.Employee.FullName;
          line["U_BOY_HOURS"].ValueAsDouble = employee.Hours;
        }
      }
      else
        lines.Add();

      // Add returns the DocEntry the database generated. The new task only shows up in cached
      // reads after RefreshCache.
      int docEntry = userObject.Add();
      GC.Collect();
      return docEntry;
    }

    public static void UpdateTaskWithSalesOrder(int taskDocEntry, int salesOrderDocEntry)
    {
      // Only the connection fields change; everything else is kept as loaded by GetByKey. From
      // then on GetFromDatabase takes profit centres, fixed price and currency from the linked
      // sales order instead of the task's own columns.
      var userObject = new B1UserObjectDocument("BOY_38_TASK");
      userObject.GetByKey(taskDocEntry);
      userObject["U_BOY_CONNOBJID"].ValueAsString = salesOrderDocEntry.ToString();
      userObject["U_BOY_CONNOBJ"].ValueAsString = "17";
      userObject.Update();
      GC.Collect();
    }

    public static List<Task> GetBillableTasks()
    {
      Dictionary<int, Task> tasks = GetTasks();
      // A task is billable when its status is ready for billing, it is not NotBillable, and its
      // invoiced amount is below a ceiling. For FixedPrice the ceiling is the fixed price, or 1
      // when that is 0: price 500 with 499 invoiced passes, with 500 it does not; price 0 with 0
      // invoiced passes. Other billing types use 9999999999, so in practice only status and
      // billing type decide.
      return tasks.Values.Where(x => TaskStatusController.IsTaskReadyForBilling(x.Status) &&
                                     x.BillingType != BillingType.NotBillable &&
                                     x.InvoicedAmount.Price <
                                     (x.BillingType == BillingType.FixedPrice
                                        ? x.FixedPrice.Price == 0 ? 1 : x.FixedPrice.Price
                                        : 9999999999d)
        ).ToList();
    }

    /// <summary>
    /// Returns all tasks, loading them from the database the first time
    /// </summary>
    internal static Dictionary<int, Task> GetTasks()
    {
      // Lazy load: if GetFromDatabase throws, the field stays null and the next call tries the
      // load again.
      if (_cachedTasks == null)
        _cachedTasks = GetFromDatabase();
      return _cachedTasks;
    }

    public static void RefreshCache()
    {
      // Reloads unconditionally. Task objects or dictionaries already handed out keep their old
      // values. If the load throws, the previous cache stays in place because the assignment never
      // happens.
      _cachedTasks = GetFromDatabase();
    }

    private static Dictionary<int, Task> GetFromDatabase()
    {
      // Builds tasks in two passes: first the header query creates each Task with an empty
      // allocation list, then the child query fills those lists by DocEntry.
      var tasks = new Dictionary<int, Task>();

      StringBuilder selectStatementBuilder = new StringBuilder();
      selectStatementBuilder.AppendFormat("SELECT T0.[DocEntry]");
      selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_NAME");
      selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_DESC");
      selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_CONNOBJ");
      selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_CONNOBJID");
      selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_ST_DT");
      selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_END_DT");
      selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_HOURS");
      selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_BILLT");
      selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_INV_FORM");
      // For connection type '17' the first profit centre comes from the RDR1 line whose DocEntry
      // is the connected id and whose task id column points back to this task; other types use the
      // task's own column. The alias keeps the column name U_BOY_PRFC, so the reader code below is
      // the same either way.
      selectStatementBuilder.AppendFormat(", CASE T0.[U_{0}]", "BOY_CONNOBJ");
      selectStatementBuilder.AppendFormat(" WHEN '17' THEN (SELECT TS0.OcrCode FROM [RDR1] TS0 WHERE TS0.[DocEntry] = T0.[U_BOY_CONNOBJID] AND TS0.[U_BOY_38_TASK_ID] = T0.[DocEntry])");
      selectStatementBuilder.AppendFormat(" ELSE T0.[U_{0}]", "BOY_PRFC");
      selectStatementBuilder.AppendFormat(" END AS [U_{0}]", "BOY_PRFC");
      // Dimensions 2 to 5 are taken from the sales order line only when multi-dimension cost
      // accounting is enabled and that dimension is active. Otherwise the plain task column is
      // selected under the same name.
      if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled() && CostAccountingHelper.Dimension2().Active)
      {
        selectStatementBuilder.AppendFormat(", CASE T0.[U_{0}]", "BOY_CONNOBJ");
        selectStatementBuilder.AppendFormat(" WHEN '17' THEN (SELECT TS0.OcrCode2 FROM [RDR1] TS0 WHERE TS0.[DocEntry] = T0.[U_BOY_CONNOBJID] AND TS0.[U_BOY_38_TASK_ID] = T0.[DocEntry])");
        selectStatementBuilder.AppendFormat(" ELSE T0.[U_{0}]", "BOY_PRFC2");
        selectStatementBuilder.AppendFormat(" END AS [U_{0}]", "BOY_PRFC2");
      }
      else
        selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_PRFC2");

      if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled() && CostAccountingHelper.Dimension3().Active)
      {
        selectStatementBuilder.AppendFormat(", CASE T0.[U_{0}]", "BOY_CONNOBJ");
        selectStatementBuilder.AppendFormat(" WHEN '17' THEN (SELECT TS0.OcrCode3 FROM [RDR1] TS0 WHERE TS0.[DocEntry] = T0.[U_BOY_CONNOBJID] AND TS0.[U_BOY_38_TASK_ID] = T0.[DocEntry])");
        selectStatementBuilder.AppendFormat(" ELSE T0.[U_{0}]", "BOY_PRFC3");
        selectStatementBuilder.AppendFormat(" END AS [U_{0}]", "BOY_PRFC3");
      }
      else
        selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_PRFC3");

      if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled() && CostAccountingHelper.Dimension4().Active)
      {
        selectStatementBuilder.AppendFormat(", CASE T0.[U_{0}]", "BOY_CONNOBJ");
        selectStatementBuilder.AppendFormat(" WHEN '17' THEN (SELECT TS0.OcrCode4 FROM [RDR1] TS0 WHERE TS0.[DocEntry] = T0.[U_BOY_CONNOBJID] AND TS0.[U_BOY_38_TASK_ID] = T0.[DocEntry])");
        selectStatementBuilder.AppendFormat(" ELSE T0.[U_{0}]", "BOY_PRFC4");
        selectStatementBuilder.AppendFormat(" END AS [U_{0}]", "BOY_PRFC4");
      }
      else
        selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_PRFC4");

      if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled() && CostAccountingHelper.Dimension5().Active)
      {
        selectStatementBuilder.AppendFormat(", CASE T0.[U_{0}]", "BOY_CONNOBJ");
        selectStatementBuilder.AppendFormat(" WHEN '17' THEN (SELECT TS0.OcrCode5 FROM [RDR1] TS0 WHERE TS0.[DocEntry] = T0.[U_BOY_CONNOBJID] AND TS0.[U_BOY_38_TASK_ID] = T0.[DocEntry])");
        selectStatementBuilder.AppendFormat(" ELSE T0.[U_{0}]", "BOY_PRFC5");
        selectStatementBuilder.AppendFormat(" END AS [U_{0}]", "BOY_PRFC5");
      }
      else
        selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_PRFC5");

      selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_PROJ");
      selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_TASK_TYPE");
      selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_STAT");
      selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_ITM");
      selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_OWNER");
      selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_INT_REM");
      selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_INV_AM_C");
      selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_INV_AM");
      selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_EXT_REM");
      selectStatementBuilder.AppendFormat(", CASE T0.[U_{0}]", "BOY_CONNOBJ");
      // For type '17' the fixed price is the sum of the linked order lines: TotalFrgn when that
      // sum is positive, else LineTotal. Lines with TotalFrgn 0 and 0 and LineTotal 100 and 50
      // give 150; TotalFrgn 80 and 20 give 100.
      selectStatementBuilder.AppendFormat(" WHEN '17' THEN (SELECT CASE WHEN SUM(TS0.[TotalFrgn]) > 0 THEN SUM(TS0.[TotalFrgn]) ELSE SUM(TS0.[LineTotal]) END FROM [RDR1] TS0 WHERE TS0.[DocEntry] = T0.[U_BOY_CONNOBJID] AND TS0.[U_BOY_38_TASK_ID] = T0.[DocEntry])");
      selectStatementBuilder.AppendFormat(" ELSE T0.[U_{0}]", "BOY_FIXED");
      selectStatementBuilder.AppendFormat(" END AS [U_{0}]", "BOY_FIXED");
      selectStatementBuilder.AppendFormat(", CASE T0.[U_{0}]", "BOY_CONNOBJ");
      // The currency for type '17' comes from the sales order header, to match the sum above.
      selectStatementBuilder.AppendFormat(" WHEN '17' THEN (SELECT TS0.[DocCur] FROM [ORDR] TS0 WHERE TS0.[DocEntry] = T0.[U_BOY_CONNOBJID])");
      selectStatementBuilder.AppendFormat(" ELSE T0.[U_{0}]", "BOY_CURR");
      selectStatementBuilder.AppendFormat(" END AS [U_{0}]", "BOY_CURR");
      selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_USETR");
      selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_USETRIC");
      selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_USETTR");
      selectStatementBuilder.AppendFormat(", T0.[U_{0}]", "BOY_USETTRIC");
      selectStatementBuilder.AppendFormat(", T1.[ItemName] AS ITEM_DESCRIPTION");
      selectStatementBuilder.AppendFormat(" FROM [@{0}] T0 ", "BOY_38_TASK");
      // LEFT JOIN keeps tasks with an empty or unknown item code; ITEM_DESCRIPTION then comes back
      // null.
      selectStatementBuilder.AppendFormat(" LEFT JOIN [{0}] T1 ON T0.[U_{1}] = T1.[ItemCode]", "OITM", "BOY_ITM");

      IDataLayerReader records = DataLayer.GetRecords(selectStatementBuilder.ToString());
      // The finally closes the reader even when building a task throws, such as on an unresolved
      // connected object.
      try
      {
        // Get all tasks
        foreach (IDataLayerReaderRow row in records.Rows)
        {
          int docEntry = row.GetValueAsInteger("DocEntry");
          var name = row.GetValueAsString("U_BOY_NAME");
          var description = row.GetValueAsString("U_BOY_DESC");
          var startDate = row.GetValueAsDateTime("U_BOY_ST_DT");
          var endDate = row.GetValueAsDateTime("U_BOY_END_DT");
          var budgetHours = row.GetValueAsDouble("U_BOY_HOURS");
          var billingType = (BillingType)row.GetValueAsInteger("U_BOY_BILLT");
          var billingFormatType = (BillingFormatType)row.GetValueAsInteger("U_BOY_INV_FORM");
          var itemCode = row.GetValueAsString("U_BOY_ITM");
          var itemName = row.GetValueAsString("ITEM_DESCRIPTION");
          var profitCentre = row.GetValueAsString("U_BOY_PRFC");
          var profitCentre2 = row.GetValueAsString("U_BOY_PRFC2");
          var profitCentre3 = row.GetValueAsString("U_BOY_PRFC3");
          var profitCentre4 = row.GetValueAsString("U_BOY_PRFC4");
          var profitCentre5 = row.GetValueAsString("U_BOY_PRFC5");
          var project = row.GetValueAsString("U_BOY_PROJ");
          var connectedObjectType = row.GetValueAsString("U_BOY_CONNOBJ");
          var connectedObjectId = row.GetValueAsString("U_BOY_CONNOBJID");
          var connectedObject = ConnectedObjectController.GetConnectedObject(connectedObjectType, connectedObjectId);
          // One unresolved connected object aborts the whole load, so no tasks are cached until
          // that task is corrected.
          if (connectedObject == null)
            throw new Exception(string.Format("Connected object for task {0} is null. Please go to the task and fix this", docEntry));
          // Get task type
          var taskTypeCode = row.GetValueAsString("U_BOY_TASK_TYPE");
          // An unknown or empty type code yields a null Type, which IsTaskTypeUsedInTasks guards
          // against.
          var taskType = TaskTypeController.GetTaskTypes().FirstOrDefault(x => x.Code == taskTypeCode);
          var internalRemark = row.GetValueAsString("U_BOY_INT_REM");
          var externalRemark = row.GetValueAsString("U_BOY_EXT_REM");
          var fixedPriceAmount = row.GetValueAsDouble("U_BOY_FIXED");
          var fixedPriceCurrencyCode = row.GetValueAsString("U_BOY_CURR");
          var fixedPrice = new B1Price(new B1Currency(fixedPriceCurrencyCode), fixedPriceAmount);
          // Get task status
          var taskStatusCode = row.GetValueAsString("U_BOY_STAT");
          // An unknown status code yields a null Status. Filters that read Status.Code or
          // Status.CanRegisterHours assume it resolved.
          var taskStatus = TaskStatusController.GetTaskStatuses().FirstOrDefault(x => x.Code == taskStatusCode);
          var invoicedAmountCurrencyCode = row.GetValueAsString("U_BOY_INV_AM_C");
          var invoicedAmountAmount = row.GetValueAsDouble("U_BOY_INV_AM");
          var invoicedAmount = new B1Price(new B1Currency(invoicedAmountCurrencyCode), invoicedAmountAmount);
          var transportRegistration = (TransportRegistration)row.GetValueAsInteger("U_BOY_USETR");
          var transportRegistrationItemCode = (string)row.GetValueAsString("U_BOY_USETRIC");
          var transportTimeRegistration = (TransportTimeRegistration)row.GetValueAsInteger("U_BOY_USETTR");
          var transportTimeRegistrationItemCode = (string)row.GetValueAsString("U_BOY_USETTRIC");
          var ownerId = row.GetValueAsInteger("U_BOY_OWNER");
          var owner = TaskOwnerController.GetOwnerFromId(ownerId);

          // Add throws on a repeated DocEntry, which as the table key appears at most once in this
          // query.
          tasks.Add(docEntry, new Task(docEntry, name, description, startDate, endDate, budgetHours, connectedObject, itemCode, itemName, profitCentre, profitCentre2, profitCentre3, profitCentre4, profitCentre5, project, taskType, internalRemark, externalRemark, billingType, billingFormatType, fixedPrice, invoicedAmount, taskStatus, new List<AllocatedEmployee>(), transportRegistration, transportRegistrationItemCode, transportTimeRegistration, transportTimeRegistrationItemCode, owner));
        }
      }
      finally
      {
        records.Close();
      }

      // Get allocated employees
      StringBuilder selectStatement = new StringBuilder();
      selectStatement.AppendFormat("SELECT ");
      selectStatement.AppendFormat("T0.[DocEntry], ");
      selectStatement.AppendFormat("T0.[U_{0}],  ", "BOY_EMPID");
      selectStatement.AppendFormat("T0.[U_{0}] ", "BOY_HOURS");
      selectStatement.AppendFormat("FROM [@{0}] T0 ", "BOY_38_ALLOC_EMP");
      selectStatement.AppendFormat("WHERE ");
      // Rows with a null or empty employee id are excluded, which drops the blank line
      // AddTaskToUdo writes for tasks without allocations.
      selectStatement.AppendFormat("ISNULL(T0.[U_{0}], '') <> '' ", "BOY_EMPID");

      records = DataLayer.GetRecords(selectStatement.ToString());
      try
      {
        foreach (IDataLayerReaderRow row in records.Rows)
        {
          int taskId = row.GetValueAsInteger("DocEntry");
          int employeeId = row.GetValueAsInteger("U_BOY_EMPID");
          double hours = row.GetValueAsDouble("U_BOY_HOURS");
          var employee = EmployeeController.GetEmployeeById(employeeId);
          var allocatedEmployee = new AllocatedEmployee(employee, hours);
          // Allocation rows whose DocEntry has no loaded task are ignored, but their employee is
          // still looked up first.
          if (tasks.ContainsKey(taskId))
            tasks[taskId].AllocatedEmployees.Add(allocatedEmployee);
        }
      }
      finally
      {
        records.Close();
      }
      return tasks;
    }

    public static List<int> GetTaskIds(int employeeId, string cardCode)
    {
      Dictionary<int, Task> tasks = GetTasks();
      // Only tasks whose status allows hour registration and that are valid for the employee;
      // ToList evaluates this once before the optional card code filter.
      IEnumerable<Task> tasksForEmployee = tasks.Values.Where(x => x.Status.CanRegisterHours && AllocatedEmployeeController.IsValidForEmployee(x, employeeId)).ToList();
      // A null or empty cardCode means no customer filter. Otherwise the match ignores case, so
      // "c100" matches "C100".
      if (!String.IsNullOrEmpty(cardCode))
        tasksForEmployee =
          tasksForEmployee.Where(x => x.ConnectedObject.CardCode.ToUpperInvariant() == cardCode.ToUpperInvariant());
      return tasksForEmployee.Select(x => x.DocEntry).ToList();
    }

    public static List<string> GetCardCodesUsedInTasks(int employeeId)
    {
      Dictionary<int, Task> tasks = GetTasks();
      IEnumerable<Task> tasksForEmployee = tasks.Values.Where(x => x.Status.CanRegisterHours && AllocatedEmployeeController.IsValidForEmployee(x, employeeId)).ToList();
      // Duplicates are kept: two qualifying tasks for one customer put that card code in the list
      // twice.
      return tasksForEmployee.Select(x => x.ConnectedObject.CardCode).ToList();
    }

    public static string ValidateTask(Task task)
    {
      // Returns an empty string when the task is valid. Otherwise it returns a heading line
      // followed by bracketed field labels; an empty name and unset start date give the heading, a
      // newline, then "[Name] [Start date] " in the translated labels.
      var sb = new StringBuilder();
      try
      {
        // Validate the required fields exists
        if (string.IsNullOrEmpty(task.Name))
          sb.AppendFormat("[{0}] ", SboTranslation.Name);
        if (task.ConnectedObject == null)
          sb.AppendFormat("[{0}] [{1}] ", Translation.ConnectionType, Translation.Connection);
        // Checked apart from the null case so a present connection without an id reports only the
        // connection label.
        if (task.ConnectedObject != null && string.IsNullOrEmpty(task.ConnectedObject.Id))
          sb.AppendFormat("[{0}] ", Translation.Connection);
        if (task.StartDate == DateTime.MinValue)
          sb.AppendFormat("[{0}] ", Translation.StartDate);

        // Item code is required only for hourly-rate or fixed-price tasks whose connection type is
        // not "17".
        if (task.ConnectedObject != null && string.IsNullOrEmpty(task.ItemCode) && task.ConnectedObject.ConnectedObjectType != "17")
        {
          if (task.BillingType == BillingType.HourlyRate || task.BillingType == BillingType.FixedPrice)
            sb.AppendFormat("[{0}] ", SboTranslation.Item);
        }

        if (task.BillingType == BillingType.Undefined)
          sb.AppendFormat("[{0}] ", Translation.BillingType);
        // Billing format is required unless the task is fixed price or connected with type "17"; a
        // null connection skips this check.
        if (task.BillingType != BillingType.FixedPrice && task.BillingFormatType == BillingFormatType.Undefined && task.ConnectedObject != null && task.ConnectedObject.ConnectedObjectType != "17")
          sb.AppendFormat("[{0}] ", Translation.BillingFormat);

        // Fixed price amount and currency are checked only for connection type "2" with fixed
        // price billing.
        if (task.ConnectedObject != null && task.ConnectedObject.ConnectedObjectType == "2" && task.BillingType == BillingType.FixedPrice)
        {
          if (task.FixedPrice.Price == 0)
            sb.AppendFormat("[{0}] ", Translation.NoFixedPriceSet);
          if (string.IsNullOrEmpty(task.FixedPrice.Currency.CurrencyCode))
            sb.AppendFormat("[{0}] ", Translation.NoFixedPriceCurrencySet);
        }

        if ((task.TransportRegistration == TransportRegistration.YesAndIncludeInBilling) && (string.IsNullOrEmpty(task.TransportRegistrationItemCode)))
          sb.AppendFormat("[{0}] ", Translation.NoTransportRegistrationItemDefined);

        if ((task.TransportTimeRegistration == TransportTimeRegistration.YesAndIncludeInBilling) && (string.IsNullOrEmpty(task.TransportTimeRegistrationItemCode)))
          sb.AppendFormat("[{0}] ", Translation.NoTransportTimeRegistrationItemDefined);

        if (sb.Length > 0)
          sb.Insert(0, Translation.TheFollowingFieldsAreMissing + "\n");
      }
      catch (Exception err)
      {
        // Errors during validation are not thrown. The message is put in front of the labels
        // collected so far, and the combined text is returned.
        sb.Insert(0, string.Format("Unexpected error in Task validation: {0} - Please report this error to your SAP Partner - validated so far: ", err.Message));
      }
      return sb.ToString();
    }

    public static void UpdateBilledAmount(int taskDocEntry, double amount)
    {
      //UPDATE IN TASK
      var userObject = new B1UserObjectDocument("BOY_38_TASK");
      userObject.GetByKey(taskDocEntry);
      var invoicedAmount = userObject["U_BOY_INV_AM"];
      // Reading the cached task before any change means an unknown DocEntry throws here with
      // nothing written. For type "17" the cached fixed price is the sales order sum.
      var taskObject = GetTaskByDocEntry(taskDocEntry);
      var fixedPriceTotal = taskObject.FixedPrice.Price;
      // The amount is added to the stored invoiced total, so a negative amount lowers it.
      invoicedAmount.ValueAsDouble += amount;

      //If fixed price, set to finished
      var billingType = (BillingType)userObject["U_BOY_BILLT"].ValueAsInteger;
      // Billing type comes from the database record, not the cache. Fixed price 1000 with 600
      // stored and 400 added gives 1000 >= 1000, so the status becomes the default closed status
      // in the same Update.
      if (billingType == BillingType.FixedPrice && invoicedAmount.ValueAsDouble >= fixedPriceTotal)
        userObject["U_BOY_STAT"].ValueAsString = TaskStatusController.GetDefaultClosedTaskStatus().Code;

      userObject.Update();
      GC.Collect();
    }

    public static void CloseTask(int taskDocEntry)
    {
      var userObject = new B1UserObjectDocument("BOY_38_TASK");
      userObject.GetByKey(taskDocEntry);
      var billingType = (BillingType)userObject["U_BOY_BILLT"].ValueAsInteger;
      // Only fixed-price tasks are closed. For other billing types nothing is written and Update
      // is not called.
      if (billingType == BillingType.FixedPrice)
      {
        userObject["U_BOY_STAT"].ValueAsString = TaskStatusController.GetDefaultClosedTaskStatus().Code;
        userObject.Update();
      }
      GC.Collect();
    }

    public static bool IsEmployeeOnTasks(int employeeId)
    {
      // Counts allocation rows in the database instead of the cache, so rows added since the last
      // load are included. The id is an int, formatted straight into the SQL text.
      return DataLayer.GetValueAsInteger(string.Format("SELECT COUNT(*) FROM [@{0}] WHERE U_{1} = {2}", "BOY_38_ALLOC_EMP", "BOY_EMPID", employeeId)) > 0;
    }

    public static bool IsTaskTypeUsedInTasks(string taskTypeCode)
    {
      List<Task> tasks = GetTasks().Values.ToList();
      // Reads the cache, so types assigned since the last load are missed until RefreshCache; null
      // types are skipped.
      return tasks.Any(x => x.Type != null && x.Type.Code == taskTypeCode);
    }

    public static bool IsTaskStatusUsedInTasks(string taskStatusCode)
    {
      List<Task> tasks = GetTasks().Values.ToList();
      return tasks.Any(x => x.Status != null && x.Status.Code == taskStatusCode);
    }

    public static List<TaskOwner> GetDistinctTaskOwners()
    {
      Dictionary<int, Task> tasks = GetTasks();
      var owners = new List<TaskOwner>();
      foreach (var task in tasks.Values)
      {
        // Owners are made distinct by Id in first-seen order. The local copy gives the lambda this
        // iteration's task.
        var task1 = task;
        if (!owners.Any(x => x.Id == task1.Owner.Id))
          owners.Add(task.Owner);
      }
      return owners;
    }

    public static void CreateTaskFromWizard(ref List<SalesOrderTaskWizardLine> linesToCreate)
    {
      // Each line gets its own transaction. Lines before a failure stay committed, and the rethrow
      // stops the remaining lines.
      foreach (SalesOrderTaskWizardLine line in linesToCreate)
      {
        Transactions.Start();

        try
        {
          IConnectedObject connectedObject =
            ConnectedObjectController.GetConnectedObject("17",
                                                         line.SalesOrderDocEntry.ToString());
          var currency = Currencies.GetLocalCurrency();
          var zeroPrice = new B1Price(currency, 0);
          // The new task starts with empty item and profit centres, undefined billing format, and
          // fixed and invoiced prices of zero in local currency. For connection type "17" the
          // loader later reads fixed price, currency and profit centres from the sales order.
          var task = new Task(0, line.Name, line.Description, line.StartDate, line.ExpectedEndDate, line.BudgetHours, connectedObject, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, line.TaskType, line.InternalRemark, line.ExternalRemark, line.BillingType, BillingFormatType.Undefined, zeroPrice, zeroPrice, line.TaskStatus, new List<AllocatedEmployee>(), line.TransportRegistration, line.TransportRegistrationItem, line.TransportTimeRegistration, line.TransportTimeRegistrationItem, TaskOwnerController.GetOwnerFromId(line.OwnerId));
          int taskDocEntry = AddTaskToUdo(task);
          // Passes the new DocEntry to SalesOrderController for this order line inside the same
          // transaction as the insert, so both persist or neither does.
          SalesOrderController.UpdateTaskIdOnSalesOrderLine(line.SalesOrderDocEntry, line.LineNum, taskDocEntry);
          Transactions.EndAndCommit();
        }
        catch (Exception)
        {
          // Rolls back both the task insert and the order line update for this line, then rethrows
          // the original exception.
          Transactions.EndAndRollback();
          throw;
        }
      }
    }
  }
}
