using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;
using SBO;
using SBO.DataAccess;
using SBO.DI;
using B1TimeTask.Model;
using B1TimeTask.LRF;

namespace B1TimeTask.Control
{
    /// <summary>
    /// Holds the task status codes the add-on seeds and relies on; lookups by code go through an
    /// in-memory list loaded once per process.
    /// </summary>
    public static class TaskStatusController
    {
        internal const string DefaultClosedTaskStatusCode = "C";
        internal const string DefaultOpenNotReadyForBillingTaskStatusCode = "ONRFB";
        internal const string DefaultOpenTaskStatusCode = "O";
        internal const string DefaultPlannedTaskStatusCode = "P";

        /// <summary>
        /// Null until first read; after that, changes made in the database are not seen until
        /// RefreshCache is called.
        /// </summary>
        private static List<TaskStatus> _statuses;

        #region Public static
        /// <summary>
        /// Returns the cached task statuses, loading them from the database the first time
        /// </summary>
        /// <returns></returns>
        public static List<TaskStatus> GetTaskStatuses()
        {
            // Not guarded by a lock, so two first callers at once may each load the list; the last
            // assignment wins.
            if (_statuses == null) 
                _statuses = GetFromDatabase();

            return _statuses;
        }

        /// <summary>
        /// Reloads the cached task statuses from the database
        /// </summary>
        public static void RefreshCache()
        {
            _statuses = GetFromDatabase();
        }

        private static List<TaskStatus> GetFromDatabase()
        {
            return DataLayer.ObjectGenerator<TaskStatus>.GetRecords();
        }

        public static Dictionary<string, string> GetTaskStatusesAsValidValues()
        {
            // ToDictionary throws if two statuses share a code, so codes must be unique exactly as
            // stored.
            return GetTaskStatuses().ToDictionary(x => x.Code, y => y.Name);
        }

        #region Creation
        /// <summary>
        /// Adds the default task status, if current statuses are still there.
        /// </summary>
        public static void AddDefaultTaskStatus()
        {
            // Counts only the four seeded codes, so other statuses in the table do not affect the
            // check.
            var numRecord = DataLayer.GetValueAsInteger("SELECT COUNT(*) FROM [@{0}] WHERE Code IN ('{1}','{2}','{3}','{4}')".FormatWith(
                TaskStatus.TableName, 
                DefaultPlannedTaskStatusCode, 
                DefaultOpenTaskStatusCode,
                DefaultOpenNotReadyForBillingTaskStatusCode, 
                DefaultClosedTaskStatusCode
                ));

            // Only an exact count of four skips seeding; with any fewer, each record is added only
            // if missing, so existing ones are kept.
            if(numRecord == 4) 
                // Records has already been created!
                return;

            // Add default task statuses
            B1UserTable.AddRecordIfItDoesNotExist(new TaskStatus(DefaultPlannedTaskStatusCode, Translation.Planned.ShortenString(30), false, false, true));
            // Names are cut to 30 characters before saving. "O" is the only seeded status with its
            // fifth argument true alongside the closed-style flags, while "ONRFB" differs from it
            // only in that argument.
            B1UserTable.AddRecordIfItDoesNotExist(new TaskStatus(DefaultOpenTaskStatusCode, Translation.OpenReadyForBilling.ShortenString(30), true, true, true));
            B1UserTable.AddRecordIfItDoesNotExist(new TaskStatus(DefaultOpenNotReadyForBillingTaskStatusCode, Translation.OpenNotReadyForBilling.ShortenString(30), true, false, true));
            B1UserTable.AddRecordIfItDoesNotExist(new TaskStatus(DefaultClosedTaskStatusCode, Translation.Closed.ShortenString(30), false, false, false));
        }
        #endregion

        #region Statuses
        /// <summary>
        /// Returns whether a task with the "Task_Status" of the given code is editable
        /// </summary>
        /// <param name="statusCode"></param>
        /// <returns></returns>
        public static bool IsTaskEditable(string statusCode)
        {
            return GetTaskStatusFromCode(statusCode).TaskIsEditable;
        }

        /// <summary>
        /// Returns whether a task with the given "Task_Status" can be billed
        /// </summary>
        /// <param name="taskStatus"></param>
        /// <returns></returns>
        public static bool IsTaskReadyForBilling(TaskStatus taskStatus)
        {
            if (taskStatus == null)
            {
                throw new ArgumentNullException("taskstatus", "The taskStatus sent to IsTaskEditable was null. This is properly because a Task is missing a Status so please check for this");
            }

            return GetTaskStatusFromCode(taskStatus.Code).CanBeBilled;
        }

        /// <summary>
        /// Finds and returns the specified "Task_Status" which equals the status sent as a parameter
        /// </summary>
        /// <param name="statusCode"></param>
        /// <returns></returns>
        public static TaskStatus GetTaskStatusFromCode(string statusCode)
        {
            // Matching ignores case, so "o" finds "O"; a null statusCode throws
            // NullReferenceException here rather than the not-found exception.
            var taskStatus = GetTaskStatuses().FirstOrDefault(x => x.Code.ToUpperInvariant() == statusCode.ToUpperInvariant());
            if (taskStatus == null)
            {
                // Thrown when the code is absent from the cached list, which can also happen after
                // a status is added in the database but before RefreshCache.
                throw new Exception("Task Status with code: " + statusCode + " was not found. Please create it");
            }

            return taskStatus;
        }

        /// <summary>
        /// Finds and returns the default open "Task_Status"
        ///  </summary>
        /// <returns></returns>
        public static TaskStatus GetDefaultOpenTaskStatus()
        {
            return GetTaskStatusFromCode(DefaultOpenTaskStatusCode);
        }

        /// <summary>
        /// Finds and returns the default closed "Task_Status"
        /// </summary>
        public static TaskStatus GetDefaultClosedTaskStatus()
        {
            return GetTaskStatusFromCode(DefaultClosedTaskStatusCode);
        }
        #endregion
        #endregion
    }
}
