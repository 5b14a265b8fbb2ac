using System;
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.Model;
using SBO;
using SBO.DataAccess;
using SBO.DI;
using SBO.Logging;

namespace B1TimeTask.Control
{
    /// <summary>
    /// Provides methods for handling favorite tasks saved for individual employees.
    /// </summary>
    internal static class FavoritesController
    {
        /// <summary>
        /// Gets the favorites for the specified employee.
        /// </summary>
        /// <param name="employeeId">The employee to get the favorites from.</param>
        /// <returns>The favorites for the employee.</returns>
        public static Dictionary<string, string> GetFavoritesForCurrentUser(int employeeId)
        {
            // Employee id is an int, so formatting it into the filter gives plain numeric SQL.
            var records = DataLayer.ObjectGenerator<Favorite>.GetRecords(string.Format("WHERE U_{0} = {1}", "BOY_EMP", employeeId));
            // Favorite codes are the dictionary keys, so each code must be unique.
            return records.ToDictionary(x => x.Code, y => y.TaskName);
        }

        /// <summary>
        /// Removes the favorite task for the specified employee.
        /// </summary>
        /// <param name="taskId">The task id.</param>
        /// <param name="employeeId">The employee id.</param>
        public static void RemoveFavorite(int taskId, int employeeId)
        {
            // Only the first matching favorite is removed; if none matches, nothing happens.
            var favorite = (from fav in DataLayer.ObjectGenerator<Favorite>.GetRecords(string.Format("WHERE U_{0} = {1} AND U_{2} = {3}", "BOY_EMP", employeeId, "BOY_TASK", taskId))
                            select fav).FirstOrDefault();

            if (favorite != null)
            {
                B1UserTable.RemoveRecord(favorite);
            }
        }

        /// <summary>
        /// Replaces all favorites for the specified employee with the given favorites.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="favorites">The updated list of favorites to replace the existing one with.</param>
        public static void UpdateFavorites(int employeeId, List<Favorite> favorites)
        {
            // All the employee's favorites are deleted and the given list is then added, inside a
            // single transaction.
            var batchController = new B1UserTableBatchController();
            Transactions.Start();

            try
            {
                // Clear the list of favorites
                DataLayer.ExecuteCommand(string.Format("DELETE FROM [@{0}] WHERE U_{1} = {2}", "BOY_38_FAV", "BOY_EMP", employeeId));

                var results = batchController.AddOrUpdate(favorites.Cast<IB1Object>(), true, true);

                if (results.Any(x => x.ResultType == DatabaseOperationResultType.Failure))
                {
                    Transactions.EndAndRollback();
                    // This exception is caught by the catch block below, which rolls the changes
                    // back and passes it on to the caller.
                    throw new Exception("Could not update favorites: " + results.First(x => x.ResultType == DatabaseOperationResultType.Failure).Message);
                }
            }
            catch
            {
                Transactions.EndAndRollback();
                throw;
            }

            // Reached only after success.
            Transactions.EndAndCommit();
        }

        /// <summary>
        /// Gets the favorite <see cref="Favorite"/>.
        /// </summary>
        /// <param name="selectedCode">The selected code.</param>
        /// <returns>The <see cref="Favorite"/> if found otherwise <c>null</c>.</returns>
        public static Favorite GetFavorite(string selectedCode)
        {
            // Returns null when no favorite has this code.
            return B1UserTable.ObjectGenerator<Favorite>.GetRecord(selectedCode, null);
        }
    }
}
