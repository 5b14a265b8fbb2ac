/*
 * Reads and maintains data-launcher elements in @BOY_BUTTONS_DL, which are grouped by form type
 * and key and ordered by U_BOY_SORT. It also handles the launchable functions in @BOY_BUTTONS_DLF
 * and the links between the two in @BOY_BUTTONS_DLAF, where U_BOY_DATA holds an element Code and
 * U_BOY_FUNK holds a function Code. Every string placed into SQL passes through EscapeSql first,
 * and record sets are closed in finally blocks. Removing and moving elements shift neighbouring
 * sort values so positions within one form type and key stay consecutive. Launching reads a
 * function's file and argument template and passes them to ExternalLauncher.Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FunctionButtons.Model;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DI;

namespace FunctionButtons.Control
{
    public static class DataLauncherController
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. O'Brien
        /// becomes O''Brien; null stays null, and string concatenation then turns it into an empty
        /// literal ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public static List<DataLauncherElement> GetDataLauncherElements(string formType, string key)
        {
            var dataLauncherElements = new List<DataLauncherElement>();

            var sqlQuery = "SELECT Code, U_BOY_DESC, U_BOY_DATA, U_BOY_SORT FROM [@BOY_BUTTONS_DL] WHERE U_BOY_TYPE='" + EscapeSql(formType) + "' AND U_BOY_KEY='" + EscapeSql(key) + "' ORDER BY U_BOY_SORT";

            var dataLauncherElementRecords = DataLayer.GetRecords(sqlQuery);
            // The try/finally closes the record set even if reading a row throws part way through.
            try
            {
                foreach (var record in dataLauncherElementRecords.Rows)
                {
                    dataLauncherElements.Add(new DataLauncherElement(
                        record.GetValueAsString("Code"),
                        record.GetValueAsString("U_BOY_DESC"),
                        record.GetValueAsString("U_BOY_DATA"),
                        record.GetValueAsInteger("U_BOY_SORT")
                        ));
                }
            }
            finally
            {
                dataLauncherElementRecords.Close();
            }

            return dataLauncherElements;
        }

        public static int GetNumberOfDataLauncherFunctions()
        {
            // Only functions with a non-empty name are counted.
            return DataLayer.GetValueAsInteger("SELECT COUNT(*) FROM [@BOY_BUTTONS_DLF] WHERE U_BOY_NAME!=''");
        }

        /// <summary>
        /// Deletions run before adds and updates, all through one functionsTable; GetByKey
        /// positions that table on a row, and the following Remove or Update acts on that row.
        /// </summary>
        public static void UpdateDataLauncherFunctions(IEnumerable<DataLauncherFunction> dataLauncherFunctions, List<string> functionsToDelete)
        {
            var functionsTable = new B1UserTable("BOY_BUTTONS_DLF");

            // Delete
            foreach (var functionToDelete in functionsToDelete.Where(functionToDelete => functionsTable.GetByKey(functionToDelete)))
            {
                functionsTable.Remove();

                DataLayer.ExecuteCommand("DELETE FROM [@BOY_BUTTONS_DLAF] WHERE U_BOY_FUNK='" + EscapeSql(functionToDelete) + "'");
            }

            // The caller's list is emptied here, so after return it no longer holds the processed
            // codes.
            functionsToDelete.Clear();

            // Update/add
            foreach (var function in dataLauncherFunctions)
            {
                // An empty Code marks a new function, which AddWithAutoCode stores under a
                // generated code; a non-empty code that GetByKey cannot find is skipped without
                // error.
                if (function.Code == string.Empty)
                {
                    functionsTable["U_BOY_NAME"].ValueAsString = function.Name;
                    functionsTable["U_BOY_FILE"].ValueAsString = function.File;
                    functionsTable["U_BOY_ARG"].ValueAsString = function.Args;

                    if (!functionsTable.AddWithAutoCode(true))
                    {
                        throw new Exception(GetLastError.ErrorDescription);
                    }
                }
                else
                {
                    if (functionsTable.GetByKey(function.Code))
                    {
                        functionsTable["U_BOY_NAME"].ValueAsString = function.Name;
                        functionsTable["U_BOY_FILE"].ValueAsString = function.File;
                        functionsTable["U_BOY_ARG"].ValueAsString = function.Args;

                        if (!functionsTable.Update())
                        {
                            throw new Exception(GetLastError.ErrorDescription);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the element and its function links, then closes the gap: elements of the same
        /// key and form type with a higher sort move down by one, so sorts 1,2,3,4 with 2 removed
        /// become 1,2,3.
        /// </summary>
        public static void RemoveElement(string code, int sort, string key, string formType)
        {
            DataLayer.ExecuteCommand("DELETE FROM [@BOY_BUTTONS_DL] WHERE Code = '" + EscapeSql(code) + "'");
            DataLayer.ExecuteCommand("DELETE FROM [@BOY_BUTTONS_DLAF] WHERE U_BOY_DATA = '" + EscapeSql(code) + "'");
            DataLayer.ExecuteCommand("UPDATE [@BOY_BUTTONS_DL] SET U_BOY_SORT = U_BOY_SORT-1 WHERE U_BOY_SORT>'" + sort + "' AND U_BOY_KEY='" + EscapeSql(key) + "' AND U_BOY_TYPE='" + EscapeSql(formType) + "'");
        }

        /// <summary>
        /// Swaps with the element above: the neighbour at sort-1 moves down to sort, then this
        /// element, found by code, moves up. With sort 3, the neighbour goes 2→3 and this one 3→2.
        /// The neighbour must move first, because once this element sat at 2 the first update would
        /// match it too and put it back at 3.
        /// </summary>
        public static void MoveElementUp(int sort, string key, string formType, string code)
        {
            DataLayer.ExecuteCommand("UPDATE [@BOY_BUTTONS_DL] SET U_BOY_SORT = U_BOY_SORT+1 WHERE U_BOY_SORT='" + (sort -1) + "' AND U_BOY_KEY='" + EscapeSql(key) + "' AND U_BOY_TYPE='" + EscapeSql(formType) + "'");
            DataLayer.ExecuteCommand("UPDATE [@BOY_BUTTONS_DL] SET U_BOY_SORT = U_BOY_SORT-1 WHERE Code='" + EscapeSql(code) + "'");
        }

        public static int GetMaxElementSort(string key, string formType)
        {
            var maxSort = DataLayer.GetValueAsInteger("SELECT MAX(U_BOY_SORT) FROM [@BOY_BUTTONS_DL] WHERE U_BOY_KEY='" + EscapeSql(key) + "' AND U_BOY_TYPE='" + EscapeSql(formType) + "'");
            return maxSort;
        }

        /// <summary>
        /// Mirror of MoveElementUp: the neighbour at sort+1 moves to sort first, then this element
        /// moves to sort+1, for the same ordering reason.
        /// </summary>
        public static void MoveElementDown(int sort, string key, string formType, string code)
        {
            DataLayer.ExecuteCommand("UPDATE [@BOY_BUTTONS_DL] SET U_BOY_SORT = U_BOY_SORT-1 WHERE U_BOY_SORT='" + (sort + 1) + "' AND U_BOY_KEY='" + EscapeSql(key) + "' AND U_BOY_TYPE='" + EscapeSql(formType) + "'");
            DataLayer.ExecuteCommand("UPDATE [@BOY_BUTTONS_DL] SET U_BOY_SORT = U_BOY_SORT+1 WHERE Code='" + EscapeSql(code) + "'");
        }

        /// <summary>
        /// Nothing happens if no function has this Code. Every "$data" in the stored arguments is
        /// replaced by data and the result is trimmed, so "/open $data" with data "42" becomes
        /// "/open 42".
        /// </summary>
        public static void LaunchDataLauncherFunction(string function, string data)
        {
            var sqlQuery = "SELECT U_BOY_FILE, U_BOY_ARG FROM [@BOY_BUTTONS_DLF] WHERE Code='" + EscapeSql(function) + "'";

            var dataLauncherFunctionRecord = DataLayer.GetRecord(sqlQuery);
            try
            {
                if (dataLauncherFunctionRecord.HasRow)
                {
                    var file = dataLauncherFunctionRecord.GetValueAsString("U_BOY_FILE");
                    var args = dataLauncherFunctionRecord.GetValueAsString("U_BOY_ARG").Replace("$data", data).Trim();

                    ExternalLauncher.Run(file, args);
                }
            }
            finally
            {
                dataLauncherFunctionRecord.Close();
            }
        }

        /// <summary>
        /// Maps the Code of each function linked to the element to that function's name;
        /// Dictionary.Add throws if the same function is linked to the element twice.
        /// </summary>
        public static Dictionary<string, string> GetFunctionsFromDataLauncherElement(string code)
        {
            var functions = new Dictionary<string, string>();

            var sqlQuery = "SELECT T1.Code, T1.U_BOY_NAME FROM [@BOY_BUTTONS_DLAF] T0 JOIN [@BOY_BUTTONS_DLF] T1 ON T1.Code=T0.U_BOY_FUNK WHERE T0.U_BOY_DATA = '" + EscapeSql(code) + "'";

            var DataLauncherFunctionRecords = DataLayer.GetRecords(sqlQuery);
            try
            {
                foreach (var record in DataLauncherFunctionRecords.Rows)
                {
                    functions.Add(record.GetValueAsString("Code"), record.GetValueAsString("U_BOY_NAME"));
                }
            }
            finally
            {
                DataLauncherFunctionRecords.Close();
            }

            return functions;
        }

        public static void DeleteOldTiedFunctions(string lineToEdit)
        {
            var sqlQuery = "DELETE FROM [@BOY_BUTTONS_DLAF] " +
                           "WHERE U_BOY_DATA='" + EscapeSql(lineToEdit) + "'";

            DataLayer.ExecuteCommand(sqlQuery);
        }

        /// <summary>
        /// Runs the same query as GetMaxElementSort, with the form type given first.
        /// </summary>
        public static int GetMaxSort(string parentFormType, string parentFormKey)
        {
            var sqlQuery = "SELECT MAX(U_BOY_SORT) FROM [@BOY_BUTTONS_DL] " +
                           "WHERE U_BOY_TYPE='" + EscapeSql(parentFormType) + "' " +
                           "AND U_BOY_KEY='" + EscapeSql(parentFormKey) + "'";

            var result = DataLayer.GetValueAsInteger(sqlQuery);
            return result;
        }

        public static Dictionary<string, string> GetAllFunctions()
        {
            var allFunctions = new Dictionary<string, string>();
            // The constant third column is not read below; unlike the count above, functions with
            // an empty name are included.
            var sqlQuery = "SELECT Code,U_BOY_NAME, 'N' FROM [@BOY_BUTTONS_DLF]";

            var functionsRecords = DataLayer.GetRecords(sqlQuery);
            try
            {
                foreach (var record in functionsRecords.Rows)
                {
                    // Dictionary.Add throws if a Code appears twice in the result.
                    allFunctions.Add(record.GetValueAsString("Code"), record.GetValueAsString("U_BOY_NAME"));
                }
            }
            finally
            {
                functionsRecords.Close();
            }

            return allFunctions;
        }

        public static int GetNumberOfRecordsForFunctionAndLine(string lineCodeToEdit, string functionCode)
        {
            // Counts the link rows between one function and one element; 0 means they are not
            // linked.
            var sqlQuery = "SELECT COUNT(*) FROM [@BOY_BUTTONS_DLAF] " +
                           "WHERE U_BOY_FUNK='" + EscapeSql(functionCode) + "' " +
                           "AND U_BOY_DATA='" + EscapeSql(lineCodeToEdit) + "'";

            var result = DataLayer.GetValueAsInteger(sqlQuery);
            return result;
        }
    }
}
