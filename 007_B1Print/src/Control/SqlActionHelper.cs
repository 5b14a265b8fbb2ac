/*
 * Runs the command of an SQL action and reports a failure as data instead of throwing. A null or
 * empty command does nothing. An exception becomes one ExecutionError naming the action, so the
 * returned list holds zero or one entries.
 */
using System;
using System.Collections.Generic;
using B1Print.Model;
using SBO.DataAccess;

namespace B1Print.Control
{
    public static class SqlActionHelper
    {
        public static List<ExecutionError> ExecuteSql(SqlAction sqlAction)
        {
            List<ExecutionError> executionErrors = new List<ExecutionError>();

            try
            {
                if (!string.IsNullOrEmpty(sqlAction.Sql))
                {
                    DataLayer.ExecuteCommand(sqlAction.Sql);
                }
            }
            catch (Exception ex)
            {
                executionErrors.Add(new ExecutionError(string.Format("Error performing action: [{0}] ({1})", sqlAction.ReportAction, ex.Message), ex));
            }

            return executionErrors;
        }
    }
}
