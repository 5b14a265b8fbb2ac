/*
 * Reads, creates, deletes and navigates time registrations stored in a user-defined table, and
 * marks them as billed. Reads are plain SQL built from the Registration field-name constants and
 * go through GetFromDatabase, which turns each row into a Registration and resolves its task and
 * employee through the other controllers. Writes go through a user-defined object document opened
 * with RegistrationObjectCode. The navigation and search queries share one visibility rule: a row
 * is visible when it belongs to the given employee or, if the configuration lets owners see all
 * registrations for their tasks, when its task is owned by the current employee.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Elderix.Utilities;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SBO.DataAccess;
using SBO.DI;

namespace B1TimeTask.Control
{
    public static class RegistrationController
    {
        /// <summary>
        /// User-defined object code for the writes in this class (add, delete, billing update); the
        /// reads bypass it and query the table directly.
        /// </summary>
        private const string RegistrationObjectCode = "BOY_38_TIME_REG";

        /// <summary>
        /// Loads every registration that points at taskDocEntry, with no owner visibility rule;
        /// only TaskHasTimeRegistrations uses it.
        /// </summary>
        static IEnumerable<Registration> GetEntriesForTask(int taskDocEntry)
        {
            return GetFromDatabase(string.Format("WHERE T0.U_{0} = {1}", Registration.FieldName_TaskDocEntry, taskDocEntry)).Values;
        }

        #region Load and return records
        /// <summary>
        /// Runs one SELECT over the registration table, aliased T0, and returns the rows keyed by
        /// DocEntry. Callers may start the condition with a JOIN, as GetEntriesForBilling does, as
        /// long as it refers to the table as T0.
        /// </summary>
        static Dictionary<int, Registration> GetFromDatabase(string whereCondition)
        {
            Dictionary<int, Registration> registrations = new Dictionary<int, Registration>();
            StringBuilder query = new StringBuilder();

            query.Append("SELECT T0.DocEntry ");
            query.AppendFormat(", T0.U_{0}", Registration.FieldName_Hours);
            query.AppendFormat(", T0.U_{0}", Registration.FieldName_BillableHours);
            query.AppendFormat(", T0.U_{0}", Registration.FieldName_Transportation);
            query.AppendFormat(", T0.U_{0}", Registration.FieldName_BillableTransportation);
            query.AppendFormat(", T0.U_{0}", Registration.FieldName_TransportationTime);
            query.AppendFormat(", T0.U_{0}", Registration.FieldName_BillableTransportationTime);
            query.AppendFormat(", T0.U_{0}", Registration.FieldName_EmployeeId);
            query.AppendFormat(", T0.U_{0}", Registration.FieldName_TaskDocEntry);
            query.AppendFormat(", T0.U_{0}", Registration.FieldName_Date);
            query.AppendFormat(", T0.U_{0}", Registration.FieldName_ExternalRemarks);
            query.AppendFormat(", T0.U_{0}", Registration.FieldName_InternalRemark);
            query.AppendFormat(", T0.U_{0}", Registration.FieldName_Billed);
            query.AppendFormat(", T0.U_{0}", Registration.FieldName_IsApproved);
            query.AppendFormat(" FROM [@{0}] T0 ", Registration.TableName);
            // A null or empty condition loads the whole registration table; otherwise the text is
            // appended verbatim after the FROM clause.
            if (!string.IsNullOrEmpty(whereCondition))
                query.AppendFormat(" {0}", whereCondition);

            var rows = DataLayer.GetRecords(query.ToString());
            // The record set is closed in the finally block even when building a Registration
            // throws, so the reader is released on every path.
            try
            {
                foreach (var row in rows.Rows)
                {
                    var docEntry = row.GetValueAsInteger("DocEntry");
                    // Each row resolves its task and employee through the other controllers, so
                    // every row costs two further lookups.
                    var task = TaskController.GetTaskByDocEntry(row.GetValueAsInteger("U_" + Registration.FieldName_TaskDocEntry));
                    var employee = EmployeeController.GetEmployeeById(row.GetValueAsInteger("U_" + Registration.FieldName_EmployeeId));
                    var hours = row.GetValueAsDouble("U_" + Registration.FieldName_Hours);
                    var invHours = row.GetValueAsDouble("U_" + Registration.FieldName_BillableHours);
                    var transport = row.GetValueAsDouble("U_" + Registration.FieldName_Transportation);
                    var btransport = row.GetValueAsDouble("U_" + Registration.FieldName_BillableTransportation);
                    var transtime = row.GetValueAsDouble("U_" + Registration.FieldName_TransportationTime);
                    var btranstime = row.GetValueAsDouble("U_" + Registration.FieldName_BillableTransportationTime);
                    var intCom = row.GetValueAsString("U_" + Registration.FieldName_InternalRemark);
                    var extCom = row.GetValueAsString("U_" + Registration.FieldName_ExternalRemarks);
                    var date = row.GetValueAsDateTime("U_" + Registration.FieldName_Date);
                    var inv = row.GetValueAsBoolean("U_" + Registration.FieldName_Billed);
                    var isApproved = row.GetValueAsBoolean("U_" + Registration.FieldName_IsApproved);
                    var registration = new Registration(docEntry, task, employee, hours, invHours, transport, btransport, transtime, btranstime, intCom, extCom, date, inv, isApproved);
                    // DocEntry is the table key, so each row gets its own dictionary entry; Add
                    // would throw if a key repeated.
                    registrations.Add(docEntry, registration);
                }
            }
            finally
            {
                rows.Close();
            }

            return registrations;
        }

        /// <summary>
        /// Returns the Registration object with the specified DocEntry
        /// </summary>
        /// <param name="registrationDocEntry"></param>
        /// <returns></returns>
        public static Registration GetEntry(int registrationDocEntry)
        {
            // The DocEntry filter yields at most one row; an empty result becomes an exception
            // instead of a null return.
            var registration = GetFromDatabase(string.Format("WHERE T0.DocEntry = {0}", registrationDocEntry)).Values.FirstOrDefault();
            if (registration == null)
            {
                throw new Exception(string.Format("Registration with docEntry {0} was not found", registrationDocEntry));
            }

            return registration;
        }

		/// <summary>
		/// Selects approved, not-yet-billed registrations dated between startDate and endDate
		/// inclusive, optionally narrowed to one employee and one customer.
		/// </summary>
		public static List<Registration> GetEntriesForBilling(DateTime startDate, DateTime endDate, int? employeeId, string cardCode)
        {
			var sb = new StringBuilder();
			// The condition opens with an inner JOIN to the task table so the customer filter can
			// test the task's customer field through T1; registrations whose task row is missing
			// are dropped.
			sb.AppendFormat(" JOIN [@{0}] T1 ON T0.U_{1} = T1.DocEntry", Task.TableName, Registration.FieldName_TaskDocEntry); 
			sb.AppendFormat(" WHERE T0.U_{0} BETWEEN '{1}' AND '{2}' ", Registration.FieldName_Date, DateTimeHelper.PrepareAsSqlValue(startDate), DateTimeHelper.PrepareAsSqlValue(endDate));
			
			 // Only those which have not been billed
			sb.AppendFormat(" AND T0.U_{0}='N' ", Registration.FieldName_Billed);

			 // Only those which have been approved by the employee
			sb.AppendFormat(" AND T0.U_{0}='Y' ", Registration.FieldName_IsApproved);
			// A null employeeId leaves out the employee filter so every employee's entries are
			// returned; likewise a null or empty cardCode includes every customer.
			if (employeeId != null)
			{
				sb.AppendFormat(" AND T0.U_{0} = {1} ", Registration.FieldName_EmployeeId, employeeId.Value);
			}

			if(!string.IsNullOrEmpty(cardCode))
			{
				// The N prefix makes the customer code a Unicode literal after it passes through
				// the SQL value helper.
				sb.AppendFormat(" AND T1.U_{0} = N'{1}'", Task.FieldName_Customer, StringHelper.PrepareAsSqlValue(cardCode));
			}

			return GetFromDatabase(string.Format(sb.ToString())).Values.ToList();
        }
        #endregion

        #region Delete
        public static void DeleteEntry(int registrationDocEntry)
        {
            // Loads the document by key before checking its billed flag; any other billed value,
            // including permanently excluded, leaves the entry in place without raising an error.
            var data = new B1UserObjectDocument(RegistrationObjectCode);
            data.GetByKey(registrationDocEntry);

            // Only delete the entry if it has not been invoiced besides.
            if (data["U_" + Registration.FieldName_Billed].ValueAsString == Registration.BilledValue_NotBilled)
                data.Remove();
        }
        #endregion

        #region Return Records

        /// <summary>
        /// Returns all entries for a period defined by startDate and endDate. The registrations returned are only the ones created by the employee
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="employee"></param>
        /// <returns></returns>
        public static IEnumerable<Registration> GetEntriesForPeriodAsEmployee(DateTime startDate, DateTime endDate, Employee employee)
        {
            // BETWEEN includes both end dates; only the employee's own rows come back, with no
            // task-owner widening and no task join.
            return GetFromDatabase("WHERE T0.U_{0} BETWEEN '{1}' AND '{2}' AND T0.U_{3}={4}".FormatWith(
                Registration.FieldName_Date,
                DateTimeHelper.PrepareAsSqlValue(startDate),
                DateTimeHelper.PrepareAsSqlValue(endDate),
                Registration.FieldName_EmployeeId,
                employee.Id)).Values;
        }

        /// <summary>
        /// Returns true if the Task with given docEntry has task registrations connected
        /// </summary>
        /// <param name="taskDocEntry"></param>
        /// <returns></returns>
        public static bool TaskHasTimeRegistrations(int taskDocEntry)
        {
            // Any stops at the first registration, but GetFromDatabase has already built every
            // matching Registration.
            return GetEntriesForTask(taskDocEntry).Any();
        }

        /// <summary>
        /// Returns the DocEntry of the first Registration in the database for this Employee
        /// </summary>
        /// <param name="employeeId"></param>
        /// <returns></returns>
        public static int GetFirstDocEntryForEmployee(int employeeId)
        {
            // Smallest visible DocEntry; GetNextDataRecord falls back to it to wrap from the end
            // of the list to the start.
            var query = new StringBuilder();
            query.AppendFormat(" SELECT MIN(T0.DocEntry)");
            query.AppendFormat(" FROM [@{0}] T0", Registration.TableName);
            query.AppendFormat(" JOIN [@{0}] T1 ON T0.U_{1} = T1.DocEntry", Task.TableName, Registration.FieldName_TaskDocEntry);
            // 1=2 is always false, so by default the OR reduces to the employee's own rows; when
            // owners may see all registrations it becomes a test for tasks owned by the current
            // employee, who need not be employeeId. Example: employee 7 browsing while owning task
            // 3 also sees entries others logged on task 3.
            var taskOwnerPermission = "1=2";
            if (ConfigurationController.GetConfiguration().OwnerCanSeeAllRegistrationsForTask)
            {
                taskOwnerPermission = " T1.U_{0} = {1} ".FormatWith(Task.FieldName_Owner, EmployeeController.CurrentEmployee.Id);
            }
            query.AppendFormat(" WHERE (T0.U_{0} = {1} OR {2})", Registration.FieldName_EmployeeId, employeeId, taskOwnerPermission);
            return DataLayer.GetValueAsInteger(query.ToString());
        }

        /// <summary>
        /// Returns the DocEntry of the Last Registration in the database for this Employee
        /// </summary>
        /// <param name="employeeId"></param>
        /// <returns></returns>
        public static int GetLastDocEntryForEmployee(int employeeId)
        {
            // Largest visible DocEntry; GetPreviousDataRecord falls back to it to wrap from the
            // start of the list to the end.
            var query = new StringBuilder();
            query.AppendFormat(" SELECT MAX(T0.DocEntry)");
            query.AppendFormat(" FROM [@{0}] T0", Registration.TableName);
            query.AppendFormat(" JOIN [@{0}] T1 ON T0.U_{1} = T1.DocEntry", Task.TableName, Registration.FieldName_TaskDocEntry);
            var taskOwnerPermission = "1=2";
            if (ConfigurationController.GetConfiguration().OwnerCanSeeAllRegistrationsForTask)
            {
                taskOwnerPermission = " T1.U_{0} = {1} ".FormatWith(Task.FieldName_Owner, EmployeeController.CurrentEmployee.Id);
            }
            query.AppendFormat(" WHERE (T0.U_{0} = {1} OR {2})", Registration.FieldName_EmployeeId, employeeId, taskOwnerPermission);
            return DataLayer.GetValueAsInteger(query.ToString());
        }
        #endregion

        #region Add
        /// <summary>
        /// Validates first and writes nothing on failure. On success each field is copied onto a
        /// new document, with the booleans stored as the Registration approved and billed code
        /// values.
        /// </summary>
        public static ValidationResult AddTimeRegistration(Registration entry)
        {
            var msg = ValidateEntry(entry);
            if (msg.Success)
            {
                B1UserObjectDocument registrationData = new B1UserObjectDocument(RegistrationObjectCode);
                registrationData["U_" + Registration.FieldName_Date].ValueAsDateTime = entry.Date;
                registrationData["U_" + Registration.FieldName_EmployeeId].ValueAsInteger = entry.Employee.Id;
                registrationData["U_" + Registration.FieldName_ExternalRemarks].ValueAsString = entry.ExternalRemarks;
                registrationData["U_" + Registration.FieldName_Hours].ValueAsDouble = entry.Hours;
                registrationData["U_" + Registration.FieldName_InternalRemark].ValueAsString = entry.InternalRemark;
                registrationData["U_" + Registration.FieldName_BillableHours].ValueAsDouble = entry.BillableHours;
                registrationData["U_" + Registration.FieldName_Transportation].ValueAsDouble = entry.Tranportation;
                registrationData["U_" + Registration.FieldName_BillableTransportation].ValueAsDouble = entry.BillableTransportation;
                registrationData["U_" + Registration.FieldName_TransportationTime].ValueAsDouble = entry.TransportationTime;
                registrationData["U_" + Registration.FieldName_BillableTransportationTime].ValueAsDouble = entry.BillableTransportationTime;
                registrationData["U_" + Registration.FieldName_IsApproved].ValueAsString = entry.IsApproved ? Registration.IsApprovedValue_Yes : Registration.IsApprovedValue_No;
                registrationData["U_" + Registration.FieldName_Billed].ValueAsString = entry.Billed ? Registration.BilledValue_Billed : Registration.BilledValue_NotBilled;
                // The task key is written as text, while GetFromDatabase reads the same column
                // back as an integer.
                registrationData["U_" + Registration.FieldName_TaskDocEntry].ValueAsString = entry.Task.DocEntry.ToString() ;
                int nRetVal = registrationData.Add();

                // A return value of 0 from Add is treated as failure, and the last DI error number
                // and description are added to the result.
                if (nRetVal == 0)
                    msg.AddErrorMessage(GetLastError.ErrorNumberAndDescription);

                // Runs after every attempted add, whether it succeeded or not.
                GC.Collect();
            }

            return msg;
        }

        /// <summary>
        /// Checks that all Fields are filled in correctly
        /// </summary>
        /// <returns></returns>
        static ValidationResult ValidateEntry(Registration entry)
        {
            // Only exactly zero hours is rejected, so a negative value passes; each failure goes
            // through the field-and-reason extension below.
            ValidationResult valid = new ValidationResult();

            if (entry.Hours == 0)
                valid.AddErrorMessage(Translation.Hours, Translation.HoursMustBeGreaterThanZero);

            // A task DocEntry of 0 means no task was chosen; both checks always run, so both
            // messages can be returned together.
            if (entry.Task.DocEntry == 0)
                valid.AddErrorMessage(Translation.TaskId, Translation.NoTaskHasBeenSelected);

            return valid;
        }
        #endregion

        /// <summary>
        /// Returns the DocEntry of the next Registration in the database for this Employee
        /// </summary>
        /// <param name="currentDocEntry"></param>
        /// <param name="employeeId"></param>
        /// <returns></returns>
        public static int GetNextDataRecord(int currentDocEntry, int employeeId)
        {
            var query = new StringBuilder();
            // Picks one visible row whose DocEntry is greater than currentDocEntry.
            query.AppendFormat("SELECT TOP 1 T0.DocEntry FROM [@{0}] T0", Registration.TableName);
            query.AppendFormat(" JOIN [@{0}] T1 ON T0.U_{1} = T1.DocEntry", Task.TableName, Registration.FieldName_TaskDocEntry);
            var taskOwnerPermission = "1=2";
            if (ConfigurationController.GetConfiguration().OwnerCanSeeAllRegistrationsForTask)
            {
                taskOwnerPermission = " T1.U_{0} = {1} ".FormatWith(Task.FieldName_Owner, EmployeeController.CurrentEmployee.Id);
            }
            // The OR is parenthesised so the DocEntry bound added next applies to both
            // alternatives.
            query.AppendFormat(" WHERE (T0.U_{0} = {1} OR {2})", Registration.FieldName_EmployeeId, employeeId, taskOwnerPermission);
            query.AppendFormat(" AND T0.DocEntry > {0} ", currentDocEntry);

            var value = DataLayer.GetValueAsInteger(query.ToString());
            // A result of 0 is treated as no later row, so navigation wraps to the first visible
            // entry. Example: with visible entries 4, 9 and 15 and currentDocEntry 15, this query
            // gives 0 and the method returns 4.
            if (value == 0) //Select first entry
            {
                value = GetFirstDocEntryForEmployee(employeeId);
            }
            return value;
        }

        /// <summary>
        /// Returns the DocEntry of the previous Registration in the database for this Employee
        /// </summary>
        /// <param name="currentDocEntry"></param>
        /// <param name="employeeId"></param>
        /// <returns></returns>
        public static int GetPreviousDataRecord(int currentDocEntry, int employeeId)
        {
            var query = new StringBuilder();
            query.AppendFormat("SELECT TOP 1 T0.DocEntry FROM [@{0}] T0", Registration.TableName);
            query.AppendFormat(" JOIN [@{0}] T1 ON T0.U_{1} = T1.DocEntry", Task.TableName, Registration.FieldName_TaskDocEntry);
            var taskOwnerPermission = "1=2";
            if (ConfigurationController.GetConfiguration().OwnerCanSeeAllRegistrationsForTask)
            {
                taskOwnerPermission = " T1.U_{0} = {1} ".FormatWith(Task.FieldName_Owner, EmployeeController.CurrentEmployee.Id);
            }
            query.AppendFormat(" WHERE (T0.U_{0} = {1} OR {2})", Registration.FieldName_EmployeeId, employeeId, taskOwnerPermission);
            query.AppendFormat(" AND T0.DocEntry < {0} ", currentDocEntry);
            // Descending order makes TOP 1 the nearest smaller DocEntry. Example: visible entries
            // 4, 9 and 15 with currentDocEntry 9 give 4.
            query.Append(" ORDER BY T0.DocEntry DESC");

            var value = DataLayer.GetValueAsInteger(query.ToString());
            // No smaller visible row gives 0, so the result wraps to the last entry: from 4 in the
            // example above, 15.
            if(value == 0) //Select last entry
            {
                value = GetLastDocEntryForEmployee(employeeId);
            }
            return value;
        }


        /// <summary>
        /// Find all time registration numbers like the term
        /// </summary>
        /// <param name="searchTerm"></param>
        /// <returns></returns>
        public static List<string> SearchForTimeRegistrations(string searchTerm, int employeeId)
        {
            var query = new StringBuilder();
            query.AppendFormat(" SELECT T0.DocEntry ");
            query.AppendFormat(" FROM [@{0}] T0 ", Registration.TableName);
            query.AppendFormat(" JOIN [@{0}] T1 ON T0.U_{1} = T1.DocEntry", Task.TableName, Registration.FieldName_TaskDocEntry);
            var taskOwnerPermission = "1=2";
            if (ConfigurationController.GetConfiguration().OwnerCanSeeAllRegistrationsForTask)
            {
                taskOwnerPermission = " T1.U_{0} = {1} ".FormatWith(Task.FieldName_Owner, EmployeeController.CurrentEmployee.Id);
            }
            query.AppendFormat(" WHERE (T0.U_{0} = {1} OR {2})", Registration.FieldName_EmployeeId, employeeId, taskOwnerPermission);
            // The term is compared with LIKE exactly as given, so wildcards must come from the
            // caller; for example '12%' matches visible entries 12, 120 and 1203. A null term
            // becomes an empty string.
            query.AppendFormat(" AND T0.DocEntry LIKE '{0}'", StringHelper.PrepareAsSqlValue(searchTerm ?? string.Empty));

            var results = DataLayer.GetRecords(query.ToString());
            var registrationNumbers = new List<string>();
            try
            {
                // DocEntry values are returned as strings, in the order the database yields them.
                registrationNumbers.AddRange(results.Rows.Select(row => row.GetValueAsString("DocEntry")));
            }
            finally
            {
                results.Close();
            }
            return registrationNumbers;

        }
        #region Private helper methods
        /// <summary>
        /// Extension used by ValidateEntry to merge a field name and a reason into one translated
        /// error message.
        /// </summary>
        static void AddErrorMessage(this ValidationResult validationResult, string field, string reason)
        {
            validationResult.AddErrorMessageFormat(Translation.ErrorWithField, field, reason);
        }
        #endregion

        #region Public static
        /// <summary>
        /// Include marks the entry billed and stores the target document's type and DocEntry;
        /// RemovePermanently only sets the permanently-excluded billed value; any other action
        /// changes no field but still calls Update.
        /// </summary>
        public static void UpdateWithTargetAndMarkAsBilled(int registrationDocEntry, Model.BillingObjectLineAction billingObjectLineAction, string targetObjectType, int targetDocEntry)
        {
            B1UserObjectDocument data = new B1UserObjectDocument(RegistrationObjectCode);
            data.GetByKey(registrationDocEntry);

            if (billingObjectLineAction == BillingObjectLineAction.Include)
            {
                data["U_" + Registration.FieldName_Billed].ValueAsString = Registration.BilledValue_Billed;
                data["U_" + Registration.TargetFieldName_TargetDocEntry].ValueAsInteger = targetDocEntry;
                data["U_" + Registration.TargetFieldName_TargetDocumentType].ValueAsString = targetObjectType;
            }
            else if (billingObjectLineAction == BillingObjectLineAction.RemovePermanently)
            {
                data["U_" + Registration.FieldName_Billed].ValueAsString = Registration.BilledValue_PermanentlyExcludeFromTBilling;
            }

            // A COM error from Update is rethrown as an ApplicationException whose translated
            // message carries the registration DocEntry, the last DI error and the COM message.
            try
            {
                data.Update();
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                var message = string.Format(Translation.ErrorWhenUpdatingTimeRegistration, registrationDocEntry, string.Format("{0}. {1}", GetLastError.ErrorNumberAndDescription, ex.Message));
                throw new System.ApplicationException(message);
            }
        }

        #region GetTimeRegistrationIdsAsCommaseparatedList
        /// <summary>
        /// Returns a list of the ID's on the registrations delimited by a comma (,). Used for Search where clauses.
        /// </summary>
        /// <param name="registrations"></param>
        /// <returns></returns>
        public static string GetTimeRegistrationIdsAsCommaseparatedList(IEnumerable<Registration> registrations)
        {
            // The flag puts a comma before every id except the first. Example: DocEntries 5, 8 and
            // 12 give 5,8,12; an empty sequence gives an empty string.
            bool firstLoop = true;
            var builder = new StringBuilder();
            foreach (var registration in registrations)
            {
                if (firstLoop)
                {
                    builder.Append(registration.DocEntry);
                    firstLoop = false;
                }
                else
                {
                    builder.AppendFormat(",{0}", registration.DocEntry);
                }
            }

            return builder.ToString();
        }
        /// <summary>
        /// Returns true if the employee has any registrations
        /// </summary>
        /// <param name="employeeId"></param>
        /// <returns></returns>
        public static bool HasEmployeeRegistrations(int employeeId)
        {
            // Counts by employee id alone, with no task join and no owner rule, so entries whose
            // task row is missing still count.
            var query = new StringBuilder();
            query.AppendFormat(@"SELECT COUNT(*) FROM [@{0}] WHERE U_{1} = {2}", Registration.TableName, Registration.FieldName_EmployeeId, employeeId);
            var count = DataLayer.GetValueAsInteger(query.ToString());
            return count > 0;
        }

        #endregion
        #endregion
    }
}
