/*
 * Builds T-SQL query text for a task report grid in three views: tasks the current employee owns,
 * tasks allocated to the current employee or to nobody, and a management view for a chosen
 * employee. Each method assembles nearly the same column list in the same order. Each joins the
 * task table to task types, business partners (OCRD), employee allocations and task states, and
 * adds hour figures from correlated subqueries over time recordings. The caller passes extra
 * filter fragments, which are appended after a fixed WHERE clause, and gets back the finished
 * string; no query is executed here.
 */
using System.Collections.Generic;
using System.Text;
using B1TimeTask.LRF;
using Elderix.Utilities;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;

namespace B1TimeTask.Control
{
    /// <summary>
    /// Contains sql for form Present Task.
    /// This form uses sql because of performance and the amount of data that could be pressent.
    /// </summary>
    public static class ReportTasksController
    {
        /// <summary>
        /// Get sql string for showing conditioned my owned tasks
        /// </summary>
        /// <param name="andConditions">Condition statement in sql (Added with AND after WHERE)</param>
        /// <returns>Sql string for data</returns>
        public static string GetMyOwnedTaskSql(List<string> andConditions)
        {
            // The current employee's id is read once and written into the text as a number in the
            // owner filter and in both hour subqueries, so every figure in a row refers to the
            // same employee.
            var employeeId = EmployeeController.CurrentEmployee.Id;

            // Every fragment starts with a space, so the pieces can be appended back to back
            // without words running together.
            StringBuilder sql = new StringBuilder();

            sql.AppendFormat(" SELECT ");
            sql.AppendFormat(" T0.[DocEntry] AS '{0}', ", Constants.B1Values.PresentTasksColNames.Id);
            sql.AppendFormat(" T2.[CardCode] AS '{0}',", Constants.B1Values.PresentTasksColNames.CustomerId);
            sql.AppendFormat(" T2.[CardName] AS '{0}',", Constants.B1Values.PresentTasksColNames.Customer);
            sql.AppendFormat(" T0.U_{0} AS '{1}',", Constants.Tasks.Columns.Description, Constants.B1Values.PresentTasksColNames.Note);
            sql.AppendFormat(" T0.U_{0} AS '{1}',", Constants.Tasks.Columns.StartDate, Constants.B1Values.PresentTasksColNames.StartDate);
            sql.AppendFormat(" T0.U_{0} AS '{1}',", Constants.Tasks.Columns.EndDate, Constants.B1Values.PresentTasksColNames.FinishDate);
            sql.AppendFormat(" T4.Name AS '{0}',", Constants.B1Values.PresentTasksColNames.Status);
            // Allocated hours come from the optional allocation row; ISNULL turns a missing
            // allocation into 0 rather than NULL.
            sql.AppendFormat(" ISNULL(T3.U_{0}, 0) AS '{1}',", Constants.AllocateEmployee.Columns.Hours, Constants.B1Values.PresentTasksColNames.AllocHours);
            // Touched hours sum only the current employee's time recordings on this task. This SUM
            // has no ISNULL, so a task with no such recordings shows NULL here, while the
            // remaining-hours expression below treats the same case as 0.
            sql.AppendFormat(" (SELECT ");
            sql.AppendFormat(" SUM(TS0.U_{0})", Constants.AllocateEmployee.Columns.Hours);
            sql.AppendFormat(" FROM [@{0}] TS0 ", Constants.TimeRecording.TableName);
            sql.AppendFormat(" WHERE TS0.U_{0} = T0.DocEntry ", Constants.TimeRecording.Columns.TaskFk);
            sql.AppendFormat(" AND (TS0.U_{0} = {1})) AS '{2}',", Constants.TimeRecording.Columns.EmpFk, employeeId, Constants.B1Values.PresentTasksColNames.TouchedHours);

            // Remaining hours are allocated minus recorded, floored at zero. With 10 allocated and
            // 4 recorded the row shows 6; with 10 allocated and 12 recorded the WHEN fails and the
            // ELSE gives '0'. The recorded-hours subquery appears in both the WHEN and the THEN,
            // since SQL does not let a select-list alias be referenced elsewhere in the same list.
            sql.AppendFormat(" CASE ");
            sql.AppendFormat(" WHEN(ISNULL(T3.U_{0}, 0) > (SELECT ISNULL(SUM(TS0.U_{0}), 0) ", Constants.AllocateEmployee.Columns.Hours);
            sql.AppendFormat(" FROM [@{0}] TS0 ", Constants.TimeRecording.TableName);
            sql.AppendFormat(" WHERE TS0.U_{0} = T0.DocEntry ", Constants.TimeRecording.Columns.TaskFk);
            sql.AppendFormat(" AND (TS0.U_{0} = {1})))", Constants.TimeRecording.Columns.EmpFk, employeeId);

            sql.AppendFormat(" THEN (ISNULL(T3.U_{0}, 0) - (SELECT ISNULL(SUM(TS0.U_{0}), 0) ", Constants.AllocateEmployee.Columns.Hours);
            sql.AppendFormat(" FROM [@{0}] TS0 ", Constants.TimeRecording.TableName);
            sql.AppendFormat(" WHERE TS0.U_{0} = T0.DocEntry ", Constants.TimeRecording.Columns.TaskFk);
            sql.AppendFormat(" AND (TS0.U_{0} = {1})))", Constants.TimeRecording.Columns.EmpFk, employeeId);

            sql.AppendFormat(" ELSE '0' END AS '{0}', ", Constants.B1Values.PresentTasksColNames.RemainingHours);

            // Type comes from the left-joined task type table, so a task without a matching type
            // still appears, with NULL in this column.
            sql.AppendFormat(" T1.[Name] AS '{0}', ", Constants.B1Values.PresentTasksColNames.Type);
            // Billable codes map to translated labels: 1 is hourly rate and 2 is fixed price. Code
            // 3 splits on the connected type, where 2 gives the not-billable label and '17' the
            // order label. Any other combination has no ELSE branch and yields NULL.
            sql.AppendFormat(" CASE ");
            sql.AppendFormat(" WHEN T0.U_{0} = 1 THEN '{1}'", Constants.Tasks.Columns.Billable, Translation.HourlyRate);
            sql.AppendFormat(" WHEN T0.U_{0} = 2 THEN '{1}'", Constants.Tasks.Columns.Billable, Translation.FixedPrice);
            sql.AppendFormat(" WHEN T0.U_{0} = 3 AND T0.U_{1} = 2 THEN '{2}' ", Constants.Tasks.Columns.Billable, Constants.Tasks.Columns.ConnectedType, Translation.NotBillable);
            sql.AppendFormat(" WHEN T0.U_{0} = 3 AND T0.U_{1} = '17' THEN '{2}' ", Constants.Tasks.Columns.Billable, Constants.Tasks.Columns.ConnectedType, SboTranslation.Order);
            sql.AppendFormat(" END AS '{0}',", Constants.B1Values.PresentTasksColNames.Billable);
            sql.AppendFormat(" T0.U_{0} AS '{1}', ", Constants.Tasks.Columns.CostCenter1, Constants.B1Values.PresentTasksColNames.CostCenter1);
            // The result always carries the same five cost-center columns. Dimension 1 is always
            // read from the task. Dimensions 2 to 5 are read only when multi-dimension cost
            // accounting is on and that dimension is active; otherwise they are replaced by an
            // empty string. The column set therefore does not change with configuration.
            if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
            {
                if (CostAccountingHelper.Dimension2().Active)
                    sql.AppendFormat(" T0.U_{0} AS '{1}', ", Constants.Tasks.Columns.CostCenter2, Constants.B1Values.PresentTasksColNames.CostCenter2);
                else
                    sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter2);

                if (CostAccountingHelper.Dimension3().Active)
                    sql.AppendFormat(" T0.U_{0} AS '{1}', ", Constants.Tasks.Columns.CostCenter3, Constants.B1Values.PresentTasksColNames.CostCenter3);
                else
                    sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter3);

                if (CostAccountingHelper.Dimension4().Active)
                    sql.AppendFormat(" T0.U_{0} AS '{1}', ", Constants.Tasks.Columns.CostCenter4, Constants.B1Values.PresentTasksColNames.CostCenter4);
                else
                    sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter4);

                if (CostAccountingHelper.Dimension5().Active)
                    sql.AppendFormat(" T0.U_{0} AS '{1}', ", Constants.Tasks.Columns.CostCenter5, Constants.B1Values.PresentTasksColNames.CostCenter5);
                else
                    sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter5);
            }
            else
            {
                // With multi-dimension cost accounting off, dimensions 2 to 5 are all blank,
                // keeping the column count identical to the enabled case.
                sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter2);
                sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter3);
                sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter4);
                sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter5);
            }
            // Owner is the last column and has no trailing comma; any column added after it needs
            // a comma inserted here first.
            sql.AppendFormat(" T0.U_{0} AS '{1}' ", Constants.Tasks.Columns.Owner, Constants.B1Values.PresentTasksColNames.Owner);

            // The task table is the driving table, so each result row is a task, multiplied by
            // however many allocation rows match it.
            sql.AppendFormat(" FROM [dbo].[@{0}] T0", Constants.Tasks.TableName);
            sql.AppendFormat(" LEFT JOIN [dbo].[@{0}] T1 ON T1.Code = T0.U_{1} ", Constants.TaskTypes.TableName, Constants.Tasks.Columns.TaskType);
            // The business partner and task-state joins are inner joins, so a task whose partner
            // code or status has no matching row is left out entirely. The type and allocation
            // joins are left joins and keep the task.
            sql.AppendFormat(" JOIN [dbo].OCRD T2 ON T2.CardCode = T0.U_{0} ", Constants.Tasks.Columns.BpCode);
            // Allocation rows are matched on the task's DocEntry. When none exists, every T3
            // column is NULL, which the ISNULL calls above turn into zero hours.
            sql.AppendFormat(" LEFT JOIN [dbo].[@{0}] T3 ON T3.DocEntry = T0.DocEntry", Constants.AllocateEmployee.TableName);
            sql.AppendFormat(" JOIN [dbo].[@{0}] T4 ON T4.Code = T0.U_{1}", Constants.TaskState.TableName, Constants.Tasks.Columns.Status);

            // The always-true condition lets the fixed filter and each caller-supplied fragment
            // all begin with AND.
            sql.AppendFormat(" WHERE 1 = 1");
            // Only tasks whose owner field equals the current employee's id are returned.
            sql.AppendFormat(" AND (T0.U_{0} = {1})", Constants.Tasks.Columns.Owner, employeeId);

            // Fragments are appended in list order straight after the fixed filter, so each must
            // start with a space and AND. An empty list returns the unfiltered owner query.
            foreach (var andCondition in andConditions)
            {
                // Each fragment is passed as the format string itself, so it must not contain
                // braces; they would be read as placeholders.
                sql.AppendFormat(andCondition);
            }

            // The text is returned exactly as built, as one line without separators beyond the
            // leading spaces.
            return sql.ToString();
        }

        /// <summary>
        /// Get sql string for conditioned tasks that current employee is connected to
        /// </summary>
        /// <param name="andConditions">Condition statement in sql (Added with AND after WHERE)</param>
        /// <returns>Sql string for data</returns>
        public static string GetMyTaskSql(List<string> andConditions)
        {
            // The select list, joins and hour formulas repeat the owned-task query; only the WHERE
            // filter differs.
            var employeeId = EmployeeController.CurrentEmployee.Id;

            StringBuilder sql = new StringBuilder();

            sql.AppendFormat(" SELECT ");
            sql.AppendFormat(" T0.[DocEntry] AS '{0}', ", Constants.B1Values.PresentTasksColNames.Id);
            sql.AppendFormat(" T2.[CardCode] AS '{0}',", Constants.B1Values.PresentTasksColNames.CustomerId);
            sql.AppendFormat(" T2.[CardName] AS '{0}',", Constants.B1Values.PresentTasksColNames.Customer);
            sql.AppendFormat(" T0.U_{0} AS '{1}',", Constants.Tasks.Columns.Description, Constants.B1Values.PresentTasksColNames.Note);
            sql.AppendFormat(" T0.U_{0} AS '{1}',", Constants.Tasks.Columns.StartDate, Constants.B1Values.PresentTasksColNames.StartDate);
            sql.AppendFormat(" T0.U_{0} AS '{1}',", Constants.Tasks.Columns.EndDate, Constants.B1Values.PresentTasksColNames.FinishDate);
            sql.AppendFormat(" T4.Name AS '{0}',", Constants.B1Values.PresentTasksColNames.Status);
            sql.AppendFormat(" ISNULL(T3.U_{0}, 0) AS '{1}',", Constants.AllocateEmployee.Columns.Hours, Constants.B1Values.PresentTasksColNames.AllocHours);
            sql.AppendFormat(" (SELECT ");
            sql.AppendFormat(" SUM(TS0.U_{0})", Constants.AllocateEmployee.Columns.Hours);
            sql.AppendFormat(" FROM [@{0}] TS0 ", Constants.TimeRecording.TableName);
            sql.AppendFormat(" WHERE TS0.U_{0} = T0.DocEntry ", Constants.TimeRecording.Columns.TaskFk);
            sql.AppendFormat(" AND (TS0.U_{0} = {1})) AS '{2}',", Constants.TimeRecording.Columns.EmpFk, employeeId, Constants.B1Values.PresentTasksColNames.TouchedHours);

            sql.AppendFormat(" CASE ");
            sql.AppendFormat(" WHEN(ISNULL(T3.U_{0}, 0) > (SELECT ISNULL(SUM(TS0.U_{0}), 0) ", Constants.AllocateEmployee.Columns.Hours);
            sql.AppendFormat(" FROM [@{0}] TS0 ", Constants.TimeRecording.TableName);
            sql.AppendFormat(" WHERE TS0.U_{0} = T0.DocEntry ", Constants.TimeRecording.Columns.TaskFk);
            sql.AppendFormat(" AND (TS0.U_{0} = {1})))", Constants.TimeRecording.Columns.EmpFk, employeeId);

            sql.AppendFormat(" THEN (ISNULL(T3.U_{0}, 0) - (SELECT ISNULL(SUM(TS0.U_{0}), 0) ", Constants.AllocateEmployee.Columns.Hours);
            sql.AppendFormat(" FROM [@{0}] TS0 ", Constants.TimeRecording.TableName);
            sql.AppendFormat(" WHERE TS0.U_{0} = T0.DocEntry ", Constants.TimeRecording.Columns.TaskFk);
            sql.AppendFormat(" AND (TS0.U_{0} = {1})))", Constants.TimeRecording.Columns.EmpFk, employeeId);

            sql.AppendFormat(" ELSE '0' END AS '{0}', ", Constants.B1Values.PresentTasksColNames.RemainingHours);

            sql.AppendFormat(" T1.[Name] AS '{0}', ", Constants.B1Values.PresentTasksColNames.Type);
            sql.AppendFormat(" CASE ");
            sql.AppendFormat(" WHEN T0.U_{0} = 1 THEN '{1}'", Constants.Tasks.Columns.Billable, Translation.HourlyRate);
            sql.AppendFormat(" WHEN T0.U_{0} = 2 THEN '{1}'", Constants.Tasks.Columns.Billable, Translation.FixedPrice);
            sql.AppendFormat(" WHEN T0.U_{0} = 3 AND T0.U_{1} = 2 THEN '{2}' ", Constants.Tasks.Columns.Billable, Constants.Tasks.Columns.ConnectedType, Translation.NotBillable);
            sql.AppendFormat(" WHEN T0.U_{0} = 3 AND T0.U_{1} = '17' THEN '{2}' ", Constants.Tasks.Columns.Billable, Constants.Tasks.Columns.ConnectedType, SboTranslation.Order);
            sql.AppendFormat(" END AS '{0}',", Constants.B1Values.PresentTasksColNames.Billable);
            sql.AppendFormat(" T0.U_{0} AS '{1}', ", Constants.Tasks.Columns.CostCenter1, Constants.B1Values.PresentTasksColNames.CostCenter1);
            if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
            {
                if (CostAccountingHelper.Dimension2().Active)
                    sql.AppendFormat(" T0.U_{0} AS '{1}', ", Constants.Tasks.Columns.CostCenter2, Constants.B1Values.PresentTasksColNames.CostCenter2);
                else
                    sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter2);

                if (CostAccountingHelper.Dimension3().Active)
                    sql.AppendFormat(" T0.U_{0} AS '{1}', ", Constants.Tasks.Columns.CostCenter3, Constants.B1Values.PresentTasksColNames.CostCenter3);
                else
                    sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter3);

                if (CostAccountingHelper.Dimension4().Active)
                    sql.AppendFormat(" T0.U_{0} AS '{1}', ", Constants.Tasks.Columns.CostCenter4, Constants.B1Values.PresentTasksColNames.CostCenter4);
                else
                    sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter4);

                if (CostAccountingHelper.Dimension5().Active)
                    sql.AppendFormat(" T0.U_{0} AS '{1}', ", Constants.Tasks.Columns.CostCenter5, Constants.B1Values.PresentTasksColNames.CostCenter5);
                else
                    sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter5);
            }
            else
            {
                sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter2);
                sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter3);
                sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter4);
                sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter5);
            }

            sql.AppendFormat(" T0.U_{0} AS '{1}' ", Constants.Tasks.Columns.Owner, Constants.B1Values.PresentTasksColNames.Owner);

            sql.AppendFormat(" FROM [dbo].[@{0}] T0", Constants.Tasks.TableName);
            sql.AppendFormat(" LEFT JOIN [dbo].[@{0}] T1 ON T1.Code = T0.U_{1} ", Constants.TaskTypes.TableName, Constants.Tasks.Columns.TaskType);
            sql.AppendFormat(" JOIN [dbo].OCRD T2 ON T2.CardCode = T0.U_{0} ", Constants.Tasks.Columns.BpCode);
            sql.AppendFormat(" LEFT JOIN [dbo].[@{0}] T3 ON T3.DocEntry = T0.DocEntry", Constants.AllocateEmployee.TableName);
            sql.AppendFormat(" JOIN [dbo].[@{0}] T4 ON T4.Code = T0.U_{1}", Constants.TaskState.TableName, Constants.Tasks.Columns.Status);

            sql.AppendFormat(" WHERE 1 = 1");
            // The allocation table is left-joined, so a task with no allocation row has NULL here
            // and passes the OR. Unallocated tasks are therefore listed together with tasks
            // allocated to the current employee, and tasks allocated only to someone else drop
            // out. Task ownership plays no part in this filter.
            sql.AppendFormat(" AND (T3.U_{0} = {1} OR T3.U_{0} IS NULL)", Constants.AllocateEmployee.Columns.EmpId, employeeId);

            // Fragments follow the same rules as in the owned-task query: a leading space and AND,
            // no braces, appended in list order.
            foreach (var andCondition in andConditions)
            {
                sql.AppendFormat(andCondition);
            }

            return sql.ToString();
        }


        /// <summary>
        /// Get sql string for conditioned tasks for managment to present
        /// </summary>
        /// <param name="andConditions">Condition statement in sql (Added with AND after WHERE)</param>
        /// <param name="selectedEmloyeeId">Employee Id of selected employee in the form</param>
        /// <param name="selectedEmployeeName">Emonloyee name shown if no employee is selected</param>
        /// <returns>Sql string for data</returns>
        public static string GetTaskManagmentSql(List<string> andConditions, int selectedEmloyeeId, string selectedEmployeeName)
        {
            // A null or empty name is replaced by the translated "all" label. It appears in the
            // employee column for rows that have no allocated employee name.
            if (string.IsNullOrEmpty(selectedEmployeeName))
                selectedEmployeeName = SboTranslation.All;

            // This query is built with SqlBuilder rather than StringBuilder, but through the same
            // AppendFormat calls and a final ToString.
            SqlBuilder sql = new SqlBuilder();

            // The selected employee is stored once in a T-SQL variable so both hour subqueries can
            // refer to it. Those subqueries treat 0 as no employee selected.
            sql.AppendFormat(" DECLARE @SelectedEmployee INT ");
            sql.AppendFormat(" SET @SelectedEmployee = {0} ", selectedEmloyeeId);

            sql.AppendFormat(" SELECT ");
            // Column order matches the other two queries, except for an extra selected-employee
            // column after the id and worked hours appearing under a different alias than touched
            // hours.
            sql.AppendFormat(" T0.[DocEntry] AS '{0}', ", Constants.B1Values.PresentTasksColNames.Id);
            // The employee column shows the allocated employee's first and last name from OHEM. If
            // there is no allocation, no matching employee, or either name part is NULL, the
            // concatenation is NULL and the given label is shown instead. Apostrophes in the label
            // are doubled so it stays a valid quoted literal.
            sql.AppendFormat(" ISNULL(T5.Firstname + ' ' + T5.LastName, '{0}') AS {1},", selectedEmployeeName.Replace("'", "''"), Constants.B1Values.PresentTasksColNames.SelectedEmployee);
            sql.AppendFormat(" T2.[CardCode] AS '{0}',", Constants.B1Values.PresentTasksColNames.CustomerId);
            sql.AppendFormat(" T2.[CardName] AS '{0}',", Constants.B1Values.PresentTasksColNames.Customer);
            sql.AppendFormat(" T0.U_{0} AS '{1}',", Constants.Tasks.Columns.Description, Constants.B1Values.PresentTasksColNames.Note);
            sql.AppendFormat(" T0.U_{0} AS '{1}',", Constants.Tasks.Columns.StartDate, Constants.B1Values.PresentTasksColNames.StartDate);
            sql.AppendFormat(" T0.U_{0} AS '{1}',", Constants.Tasks.Columns.EndDate, Constants.B1Values.PresentTasksColNames.FinishDate);
            sql.AppendFormat(" T4.Name AS '{0}',", Constants.B1Values.PresentTasksColNames.Status);
            sql.AppendFormat(" ISNULL(T3.U_{0}, 0) AS '{1}',", Constants.AllocateEmployee.Columns.Hours, Constants.B1Values.PresentTasksColNames.AllocHours);
            sql.AppendFormat(" (SELECT ");
            sql.AppendFormat(" SUM(TS0.U_{0})", Constants.AllocateEmployee.Columns.Hours);
            sql.AppendFormat(" FROM [@{0}] TS0 ", Constants.TimeRecording.TableName);
            sql.AppendFormat(" WHERE TS0.U_{0} = T0.DocEntry ", Constants.TimeRecording.Columns.TaskFk);
            // Recordings are counted per row as follows. With no allocation and @SelectedEmployee
            // 0, every recording on the task counts. Otherwise only recordings by the allocated
            // employee count, or by the selected employee when the task has no allocation. For
            // example, a task allocated to employee 7 shows only employee 7's hours whatever is
            // selected, while an unallocated task with 5 selected shows employee 5's hours. ELSE 2
            // makes other recordings fail the 1 = test. The employee columns are written as
            // literal names here, not through the constants.
            sql.AppendFormat(" AND 1 = CASE WHEN T3.U_BOY_EMPID IS NULL AND @SelectedEmployee = 0 THEN 1 ELSE CASE WHEN TS0.U_BOY_EMPFK = ISNULL(T3.U_BOY_EMPID, @SelectedEmployee) THEN 1 ELSE 2 END END) AS '{0}',", Constants.B1Values.PresentTasksColNames.GeneralWorkedHours);

            // Remaining hours are allocated minus worked, using the same recording filter, with no
            // floor at zero. 10 allocated and 12 worked gives -2 here, where the other two queries
            // show 0. An unallocated task shows 0 minus its worked hours.
            sql.AppendFormat(" (ISNULL(T3.U_{0}, 0) - (SELECT ISNULL(SUM(TS0.U_{0}), 0) ", Constants.AllocateEmployee.Columns.Hours);
            sql.AppendFormat(" FROM [@{0}] TS0 ", Constants.TimeRecording.TableName);
            sql.AppendFormat(" WHERE TS0.U_{0} = T0.DocEntry ", Constants.TimeRecording.Columns.TaskFk);
            sql.AppendFormat(" AND 1 = CASE WHEN T3.U_BOY_EMPID IS NULL AND @SelectedEmployee = 0 THEN 1 ELSE CASE WHEN TS0.U_BOY_EMPFK = ISNULL(T3.U_BOY_EMPID, @SelectedEmployee) THEN 1 ELSE 2 END END");
            sql.AppendFormat(" ))");
            sql.AppendFormat(" AS '{0}', ", Constants.B1Values.PresentTasksColNames.RemainingHours);

            sql.AppendFormat(" T1.[Name] AS '{0}', ", Constants.B1Values.PresentTasksColNames.Type);
            sql.AppendFormat(" CASE ");
            sql.AppendFormat(" WHEN T0.U_{0} = 1 THEN '{1}'", Constants.Tasks.Columns.Billable, Translation.HourlyRate);
            sql.AppendFormat(" WHEN T0.U_{0} = 2 THEN '{1}'", Constants.Tasks.Columns.Billable, Translation.FixedPrice);
            sql.AppendFormat(" WHEN T0.U_{0} = 3 AND T0.U_{1} = 2 THEN '{2}' ", Constants.Tasks.Columns.Billable, Constants.Tasks.Columns.ConnectedType, Translation.NotBillable);
            sql.AppendFormat(" WHEN T0.U_{0} = 3 AND T0.U_{1} = '17' THEN '{2}' ", Constants.Tasks.Columns.Billable, Constants.Tasks.Columns.ConnectedType, SboTranslation.Order);
            sql.AppendFormat(" END AS '{0}',", Constants.B1Values.PresentTasksColNames.Billable);
            sql.AppendFormat(" T0.U_{0} AS '{1}', ", Constants.Tasks.Columns.CostCenter1, Constants.B1Values.PresentTasksColNames.CostCenter1);
            // Cost-center columns follow the same rule as the other queries, keeping all five
            // columns present whatever the configuration.
            if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
            {
                if (CostAccountingHelper.Dimension2().Active)
                    sql.AppendFormat(" T0.U_{0} AS '{1}', ", Constants.Tasks.Columns.CostCenter2, Constants.B1Values.PresentTasksColNames.CostCenter2);
                else
                    sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter2);

                if (CostAccountingHelper.Dimension3().Active)
                    sql.AppendFormat(" T0.U_{0} AS '{1}', ", Constants.Tasks.Columns.CostCenter3, Constants.B1Values.PresentTasksColNames.CostCenter3);
                else
                    sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter3);

                if (CostAccountingHelper.Dimension4().Active)
                    sql.AppendFormat(" T0.U_{0} AS '{1}', ", Constants.Tasks.Columns.CostCenter4, Constants.B1Values.PresentTasksColNames.CostCenter4);
                else
                    sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter4);

                if (CostAccountingHelper.Dimension5().Active)
                    sql.AppendFormat(" T0.U_{0} AS '{1}', ", Constants.Tasks.Columns.CostCenter5, Constants.B1Values.PresentTasksColNames.CostCenter5);
                else
                    sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter5);
            }
            else
            {
                sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter2);
                sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter3);
                sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter4);
                sql.AppendFormat(" '' AS '{0}', ", Constants.B1Values.PresentTasksColNames.CostCenter5);
            }

            sql.AppendFormat(" T0.U_{0} AS '{1}' ", Constants.Tasks.Columns.Owner, Constants.B1Values.PresentTasksColNames.Owner);

            sql.AppendFormat(" FROM [dbo].[@{0}] T0", Constants.Tasks.TableName);
            sql.AppendFormat(" LEFT JOIN [dbo].[@{0}] T1 ON T1.Code = T0.U_{1} ", Constants.TaskTypes.TableName, Constants.Tasks.Columns.TaskType);
            sql.AppendFormat(" JOIN [dbo].OCRD T2 ON T2.CardCode = T0.U_{0} ", Constants.Tasks.Columns.BpCode);
            sql.AppendFormat(" LEFT JOIN [dbo].[@{0}] T3 ON T3.DocEntry = T0.DocEntry", Constants.AllocateEmployee.TableName);
            sql.AppendFormat(" JOIN [dbo].[@{0}] T4 ON T4.Code = T0.U_{1}", Constants.TaskState.TableName, Constants.Tasks.Columns.Status);
            // OHEM is joined through the allocation's employee id only to supply the name for the
            // employee column; a missing employee leaves the row in place.
            sql.AppendFormat(" LEFT JOIN OHEM T5 ON T3.U_{0} = T5.EmpID", Constants.AllocateEmployee.Columns.EmpId);

            // There is no fixed filter here, so every task passing the inner joins is returned
            // unless the caller's fragments narrow it.
            sql.AppendFormat(" WHERE 1 = 1");

            // Fragments again need a leading space and AND and no braces; they are appended in
            // list order.
            foreach (var andCondition in andConditions)
            {
                sql.AppendFormat(andCondition);
            }

            // The returned text begins with the variable declaration, so it must run as a single
            // batch together with the SELECT for @SelectedEmployee to be defined.
            return sql.ToString();
        }
    }
}
