/*
 * Registers the add-on's permission nodes under one root node. It then grants full access on the
 * nodes marked for default access to every user returned by the OUSR query. CreatePermissionTree
 * resets the shared id list and calls Add for each node. Add records an id only when
 * AddUserPermission returned 0 and the node is marked defaultFullAccess. If no id was recorded, no
 * users are read and nothing is granted.
 */
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.LRF;
using SAPbobsCOM;
using SBO.Businesslogic;
using SBO.DataAccess;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace B1TimeTask.Control
{
    /// <summary>
    /// Builds the add-on's permission tree and gives default full access to ordinary users.
    /// </summary>
    public abstract class PermissionTreeController
    {
        /// <summary>
        /// Filled by Add and read by CreatePermissionTree. It is recreated at the start of each
        /// CreatePermissionTree call, so it holds ids from that call only.
        /// </summary>
        private static List<string> _permissionIdList;

        public static void CreatePermissionTree()
        {
            _permissionIdList = new List<string>();

            // The root node has an empty parent, and every node added after it names its id as
            // parent.
            Add("BOY_B1_TIME_TASK", Translation.B1TimeTask, string.Empty, defaultFullAccess: true);
            Add("BOY_B1TT_CONFIG", SboTranslation.Configuration, "BOY_B1_TIME_TASK", defaultFullAccess: false, formTypes: "BOY_38_CONFIG");
            Add("BOY_B1TT_BILL", Translation.BillingWizard, "BOY_B1_TIME_TASK", defaultFullAccess: false, formTypes: "BOY_38_BILL_WIZ");
            Add("BOY_B1TT_TASK", Translation.Task, "BOY_B1_TIME_TASK", defaultFullAccess: true, formTypes: new[] { "BOY_38_TASK", "BOY_38_TASK_WIZ" });
            Add("BOY_B1TT_TT", Translation.SetupTaskTypes, "BOY_B1_TIME_TASK", defaultFullAccess: false, formTypes: "BOY_38_TT_CONF");
            Add("BOY_B1TT_TIME", Translation.TimeRegistration, "BOY_B1_TIME_TASK", defaultFullAccess: true, formTypes: new[] { "BOY_38_TIMEREG", "BOY_38_WEEK" });
            Add("BOY_B1TT_WORK", Translation.WorkWeekSetup, "BOY_B1_TIME_TASK", defaultFullAccess: true, formTypes: "BOY_WORKWEEK");
            Add("BOY_B1TT_REMYREG", Translation.MyRegistrations, "BOY_B1_TIME_TASK", defaultFullAccess: true, formTypes: "BOY_38_RMYREG");
            Add("BOY_B1TT_REMYTAS", Translation.MyTasks, "BOY_B1_TIME_TASK", defaultFullAccess: true, formTypes: "BOY_38_RMYTAKS");
            Add("BOY_B1TT_REREGOV", Translation.RegistrationsOverview, "BOY_B1_TIME_TASK", defaultFullAccess: false, formTypes: "BOY_38_RREGMAN");
            Add("BOY_B1TT_RETASOV", Translation.TasksOverview, "BOY_B1_TIME_TASK", defaultFullAccess: false, formTypes: "BOY_38_RTAKSMAN");

            // Nothing qualified for default access, so the user query and the permission update
            // are skipped.
            if (_permissionIdList.Count == 0)
            {
                return;
            }

            var usersToAssignFullPriviliges = new List<int>();
            // The user code 'manager' and users whose GROUPS value is '99' are excluded. The
            // INTERNAL_K values of the rest become the users given full access.
            var res = DataLayer.GetRecords("SELECT INTERNAL_K FROM OUSR WHERE USER_CODE != 'manager' AND GROUPS != '99'");
            try
            {
                usersToAssignFullPriviliges.AddRange(res.Rows.Select(row => row.GetValueAsInteger("INTERNAL_K")));
            }
            finally
            {
                // The record set is closed even if reading a row fails.
                res.Close();
            }

            B1PermissionTree.SetPermissionsForUsers(usersToAssignFullPriviliges, _permissionIdList, BoPermission.boper_Full);
        }

        private static void Add(string permissionId, string name, string parent, bool defaultFullAccess, params string[] formTypes)
        {
            var res = B1PermissionTree.AddUserPermission(permissionId, name, parent, formTypes);

            // A non-zero result keeps the node out of the default-access list, so the users never
            // get permission on it from this call.
            if (res != 0)
            {
                return;
            }

            if (defaultFullAccess)
            {
                _permissionIdList.Add(permissionId);
            }
        }
    }
}
