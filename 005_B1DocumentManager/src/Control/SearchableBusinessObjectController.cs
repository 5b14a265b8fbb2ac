/*
 * Stores a list of business-object type strings for each SAP Business One user in user table
 * BOY_95_SEARCHBO. GetObjects returns the current user's entries, and Update replaces them as a
 * whole inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SBO.DataAccess;
using SBO.DI;
using SBO.Enviroment;

namespace B1DocumentManager.Control
{
    public static class SearchableBusinessObjectController
    {
        #region Public methods

        public static List<string> GetObjects()
        {
            return GetFromDatabase();
        }

        public static void Update(IEnumerable<string> objectTypes)
        {
            try
            {
                var success = true;

                // The delete and all inserts share this transaction, so the old list is kept
                // unless every insert succeeds.
                Transactions.Start();

                var cureentUser = UserInformation.CurrentUser.Username;

                // Removes all of the current user's rows first, and the inserts below rebuild the
                // list from objectTypes; an empty sequence leaves the user with no entries once
                // committed.
                DataLayer.ExecuteCommand(String.Format("DELETE FROM [@BOY_95_SEARCHBO] WHERE U_BOY_USER = '{0}'", EscapeSqlValue(cureentUser)));

                GC.Collect();

                var ut = new B1UserTable("BOY_95_SEARCHBO");

                foreach (var objectType in objectTypes)
                {
                    ut["U_BOY_USER"].ValueAsString = cureentUser;
                    ut["U_BOY_OBJTYPE"].ValueAsString = objectType;

                    // A failed add does not stop the loop; it only marks the run for rollback.
                    if (!ut.AddWithAutoCode(true))
                    {
                        success = false;
                    }
                }

                if (success)
                {
                    Transactions.EndAndCommit();
                }
                else
                {
                    Transactions.EndAndRollback();
                }
            }
            catch (Exception)
            {
                // Any exception, including one from the delete, rolls the transaction back and is
                // rethrown to the caller.
                Transactions.EndAndRollback();
                throw;
            }
        }

        #endregion

        #region Private methods

        private static List<string> GetFromDatabase()
        {
            var list = new List<string>();

            var query = new StringBuilder();
            query.AppendFormat("SELECT U_{0}, U_{1} ", "BOY_USER", "BOY_OBJTYPE");
            query.AppendFormat("FROM [@BOY_95_SEARCHBO] ");
            // The user name is quote-escaped before it goes into the literal; the method returns
            // an empty list when the user has no rows.
            query.AppendFormat("WHERE U_{0} = '{1}'", "BOY_USER", EscapeSqlValue(UserInformation.CurrentUser.Username));

            var records = DataLayer.GetRecords(query.ToString());
            try
            {
                list.AddRange(records.Rows.Select(row => row.GetValueAsString("U_BOY_OBJTYPE")));
            }
            finally
            {
                records.Close();
            }

            return list;
        }

        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion
    }
}
