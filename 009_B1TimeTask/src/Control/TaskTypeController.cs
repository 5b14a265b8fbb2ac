/*
 * Serves task types from a static list that is loaded on first use through
 * DataLayer.ObjectGenerator. Saves changes through B1UserTable. UpdateTaskTypes removes the
 * deleted codes first, then adds or updates each remaining type, then reloads the cache so later
 * reads see the saved table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;
using B1TimeTask.Model;
using Elderix.Utilities;
using SBO.DI;

namespace B1TimeTask.Control
{
    public static class TaskTypeController
    {
        /// <summary>
        /// Null until the first GetTaskTypes or RefreshCache call.
        /// </summary>
        private static List<TaskType> _cachedTaskTypes;

        public static Model.TaskType GetTaskTypeByCode(string code)
        {
            TaskType tt = GetTaskTypes().FirstOrDefault(x => x.Code == code);

            if (tt == null)
            {
                // A missing code is an error, not a null result.
                throw new Exception(string.Format("Could not find Task Type with code {0}. Please create it", code));
            }

            return tt;
        }

        public static List<TaskType> GetTaskTypes()
        {
            if (_cachedTaskTypes == null)
            {
                _cachedTaskTypes = GetFromDatabase();
            }

            return _cachedTaskTypes;
        }

        private static List<Model.TaskType> GetFromDatabase()
        {
            return DataLayer.ObjectGenerator<TaskType>.GetRecords();
        }

        public static void RefreshCache()
        {
            _cachedTaskTypes = GetFromDatabase();
        }

        public static void UpdateTaskTypes(IEnumerable<TaskType> taskTypes, IEnumerable<string> codesToDelete)
        {
            //Delete codes no longer existing
            foreach (var taskType in codesToDelete.Select(code => new TaskType(code, null)))
            {
                // Removal needs only the code, so each placeholder is built with a null name.
                B1UserTable.RemoveRecord(taskType);
            }

            foreach (var taskType in taskTypes)
            {
                // Runs after the deletions, so a code present in both inputs ends up stored.
                B1UserTable.AddOrUpdateRecord(taskType);
            }

            RefreshCache();
        }

        public static Dictionary<string, string> GetTaskTypesAsValidValues()
        {
            // ToDictionary throws if two task types share a code.
            var values = GetTaskTypes().ToDictionary(x => x.Code, y => y.Name);
            // Puts an empty code and name ahead of the real types, giving a blank choice at the
            // start of the values.
            SBO.Businesslogic.ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref values);

            return values;
        }
    }
}
