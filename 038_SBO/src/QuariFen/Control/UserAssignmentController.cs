/*
 * Reads and rewrites which B1 users are assigned to a product, caching one collection per product
 * identifier in a static dictionary. GetUserAssignments reads a product's list from the database
 * on the first request and serves it from the cache after that. UpdateUserAssignments deletes all
 * assignment rows for the product, inserts one row for each user marked Assigned, and then reloads
 * that product's cache entry. Refresh reloads only products that are already cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SBO.QuariFen.Model;
using SBO.DI;
using SBO.UI;

namespace SBO.QuariFen.Control
{
    public static class UserAssignmentController
    {        
        /// <summary>
        /// Created on the first GetUserAssignments call and filled with one entry per product
        /// identifier requested.
        /// </summary>
        private static Dictionary<string, UserAssignmentCollection> _cachedUserAssignments;
        public static UserAssignmentCollection GetUserAssignments(string productIdentifier)
        {
            if (_cachedUserAssignments == null)
            {
                _cachedUserAssignments = new Dictionary<string, UserAssignmentCollection>();
            }

            // The database is read once per product. Later calls return the same collection object
            // until Refresh or UpdateUserAssignments replaces it.
            if (!_cachedUserAssignments.ContainsKey(productIdentifier))
            {
                _cachedUserAssignments.Add(productIdentifier, GetFromDatabase(productIdentifier));
            }

            return _cachedUserAssignments[productIdentifier];
        }

        private static UserAssignmentCollection GetFromDatabase(string productIdentifier)
        {
            var userAssignments = new UserAssignmentCollection();

            var strQuery = new StringBuilder();
            strQuery.AppendFormat(@" SELECT");
            strQuery.AppendFormat(@" T0.USER_CODE AS UserName,");
            // Active is 'Y' when the left join found an assignment row for this user and product,
            // and 'N' otherwise.
            strQuery.AppendFormat(@" CASE WHEN T1.Code IS NULL THEN 'N' ELSE 'Y' END AS Active");
            strQuery.AppendFormat(@" FROM OUSR T0");
            // Puts the table name and the product and user column names into the join; the product
            // identifier itself is passed as a parameter.
            strQuery.AppendFormat(@" LEFT JOIN [@{0}] T1 ON T0.USER_CODE = T1.U_{2} AND T1.U_{1} = @ProductIdentifier", "BOY_SBO_LICASSN", "BOY_ID", "BOY_USR");
            // Users in group 99 are left out unless they already hold an assignment for this
            // product.
            strQuery.AppendFormat(@" WHERE T0.GROUPS <> 99 OR T1.Code IS NOT NULL");
            strQuery.AppendFormat(@" ORDER BY T0.USER_CODE");

            var strCmd = new B1RecordsetCommand(strQuery);
            strCmd.AddParameter("@ProductIdentifier", productIdentifier, 254);
            var cmdRecordset = strCmd.Execute();
            while (!cmdRecordset.EoF)
            {
                var userName = cmdRecordset.GetValueAsString("Username");
                var active = cmdRecordset.GetValueAsBoolean("Active");
                userAssignments.Add(new UserAssignment(userName, active));
                cmdRecordset.MoveNext();
            }
            return userAssignments;
        }

        public static void UpdateUserAssignments(string productIdentifier, UserAssignmentCollection userAssignments)
        {            
            // Clearing all of the product's rows first means users not marked Assigned lose their
            // rows, and each assigned user gets one new row.
            ResetAssignedUsers(productIdentifier);
            var userTable = new B1UserTable("BOY_SBO_LICASSN");
            foreach (var userAssignment in userAssignments.Where(userAssignment => userAssignment.Assigned))
            {
                // The same table object is reused, and both fields are set again before each add.
                userTable["U_BOY_ID"].ValueAsString = productIdentifier;
                userTable["U_BOY_USR"].ValueAsString = userAssignment.Username;
                var success = userTable.AddWithAutoCode(true);
                if(!success)
                {
                    // A failed add shows a message and the loop goes on to the next user; there is
                    // no rollback of earlier rows or of the delete.
                    Notification.MessageBox(string.Format("Could not assign user: '{0}' a license to: '{1}' ({2}) - This is often an indication that there is something wrong in the SBO_SP_TransactionNotification", userAssignment.Username, productIdentifier, GetLastError.ErrorNumberAndDescription));
                }
            }
            // Only takes effect if this product is already in the cache.
            Refresh(productIdentifier);
        }

        public static void Refresh(string productIdentifier)
        {
            // Nothing is cached yet, so there is nothing to reload; the next GetUserAssignments
            // call will read from the database.
            if(_cachedUserAssignments == null)
            {
                return;
            }
            // Products that have not been requested yet are not added here.
            if(_cachedUserAssignments.ContainsKey(productIdentifier))
            {
                _cachedUserAssignments[productIdentifier] = GetFromDatabase(productIdentifier);
            }
        }
        
        private static void ResetAssignedUsers(string productIdentifer)
        {
            // Deletes every assignment row whose product column matches the given identifier.
            var query = string.Format("DELETE [@{0}] WHERE U_{1} = @ProductIdentifier", "BOY_SBO_LICASSN", "BOY_ID");
            var cmd = new B1RecordsetCommand(query);
            cmd.AddParameter("@ProductIdentifier", productIdentifer, 254);
            cmd.Execute();
            GC.Collect();
        }
    }
}
