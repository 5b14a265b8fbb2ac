using System.Collections.Generic;
using System.Linq;
using B1Budget.LRF;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.UI.Events;
using SAPbobsCOM;

namespace B1Budget.Control
{
    /// <summary>
    /// Has helper method for permission tree.
    /// </summary>
    public abstract class PermissionTreeController
    {
        private static List<string> _permissionIdList;

        /// <summary>
        /// Registers the menu permissions and gives full access to every user except "manager"
        /// and group 99.
        /// </summary>
        public static void CreatePermissionTree()
        {
            _permissionIdList = new List<string>();
            Add("BOY_B1BUDGET", Translation.B1Budget, string.Empty, true);
            Add("BOY_B1B_SETUP", Translation.BudgetSetup, "BOY_B1BUDGET", true, "BOY_90_BSF");
            Add("BOY_B1B_DIST", Translation.BudgetDistribution, "BOY_B1BUDGET", true, "BOY_90_BUD_DIS");
            Add("BOY_B1B_ENTRY", Translation.BudgetEntry, "BOY_B1BUDGET", true, "BOY_90_BF", "BOY_90_BS", "BOY_90_BSD");
            Add("BOY_B1B_REPORT", Translation.BudgetReport, "BOY_B1BUDGET", true, "BOY_90_BUD_REPORT");

            // Set the permissions if at least one has been added
            if (_permissionIdList.Count > 0)
            {
                // Get the user internal keys with this query
                var userInternalKeys = new List<int>();
                // The query excludes the user code 'manager' and group '99'.
                IDataLayerReader reader = DataLayer.GetRecords("SELECT INTERNAL_K FROM OUSR WHERE USER_CODE != 'manager' AND GROUPS != '99'");
                try
                {
                    userInternalKeys.AddRange(reader.Rows.Select(row => row.GetValueAsInteger("INTERNAL_K")));
                }
                finally
                {
                    reader.Close();
                }

                // Set permissions on each permission id
                B1PermissionTree.SetPermissionsForUsers(userInternalKeys, _permissionIdList, BoPermission.boper_Full);
            }
        }

        /// <summary>
        /// A result other than 0 is ignored; the id is then left out of the permissions set for
        /// users.
        /// </summary>
        private static void Add(string permissionId, string name, string parent, bool defaultFullAccess = false, params string[] formTypes)
        {
            int result = B1PermissionTree.AddUserPermission(permissionId, name, parent, formTypes);
            if (result == 0)
            {
                if (defaultFullAccess)
                {
                    _permissionIdList.Add(permissionId);
                }
            }
        }
    }
}
