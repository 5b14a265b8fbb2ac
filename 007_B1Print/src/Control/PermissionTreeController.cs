/*
 * Registers each node of the add-on permission tree with the form types it guards, all under the
 * root BOY_B1PRINT node. Add records the ID of each node whose registration returns 0 and that
 * asks for default full access. After all nodes are added, the recorded IDs are granted full
 * permission for every user found by the OUSR query. If no ID was recorded, the method returns
 * before querying users.
 */
using System.Collections.Generic;
using B1Print.LRF;
using SBO.Businesslogic;

namespace B1Print.Control {
    /// <summary>
    /// Registers the add-on permission tree and gives ordinary users full access to newly
    /// created nodes.
    /// </summary>
    public abstract class PermissionTreeController {
        /// <summary>
        /// IDs to be granted full access; CreatePermissionTree replaces it with a new list on each
        /// call, so IDs from an earlier run are not carried over.
        /// </summary>
        private static List<string> _permissionIdList;

        public static void CreatePermissionTree () {
            _permissionIdList = new List <string> ();
            // The root has an empty parent; every other node names BOY_B1PRINT as parent and lists
            // one or two form types.
            Add ("BOY_B1PRINT", Translation.B1PrintAndDelivery, string.Empty, true);
            Add ("BOY_B1PRINT_AB", Translation.AccountBalance, "BOY_B1PRINT", true, "BOY_85_ACCTBAL", "SBO_85_PROP");
            Add("BOY_B1PRINT_RD", Translation.CrystalReportDefinition, "BOY_B1PRINT", true, "BOY_85_REP_DEF");
            Add ("BOY_B1PRINT_RA", Translation.ReportAction, "BOY_B1PRINT", true, "BOY_85_REPORT_ACTION", "BOY_85_SEL_PRINTER");
            Add ("BOY_B1PRINT_RC", Translation.ReportConfiguration, "BOY_B1PRINT", true, "BOY_85_REP_CONFIG");
            Add ("BOY_B1PRINT_RS", Translation.ReportSelection, "BOY_B1PRINT", true, "BOY_85_REP_SEL");
            Add ("BOY_B1PRINT_RSO", Translation.ReportSelectionOrderManager, "BOY_B1PRINT", true, "BOY_85_SEL_ORD_ADM");
            Add ("BOY_B1PRINT_DL", Translation.DeliveryLog, "BOY_B1PRINT", true, "BOY_85_DEL_LOG");
            Add ("BOY_B1PRINT_MDC", Translation.MassDeliveryConfiguration, "BOY_B1PRINT", true, "BOY_85_CDPC");
            Add ("BOY_B1PRINT_MD", Translation.MassDelivery, "BOY_B1PRINT", true, "BOY_85_CDPRINT");
            Add ("BOY_B1PRINT_SC", Translation.Schedule, "BOY_B1PRINT", true, "BOY_85_SFPRINT");

            // Nothing to grant, so the user query and the permission update are skipped.
            if (_permissionIdList.Count == 0) {
                return;
            }

            var users = new List <int> ();
            // Takes the internal keys of all users except the one with code 'manager' and those in
            // group 99.
            var userRecords = SBO.DataAccess.DataLayer.GetRecords (
                "SELECT INTERNAL_K FROM OUSR WHERE USER_CODE != 'manager' AND GROUPS != '99'");
            try {
                foreach (var row in userRecords.Rows) {
                    users.Add (row.GetValueAsInteger (0));                    
                }
            } finally {
                // Closing in finally releases the recordset even when reading a row throws.
                userRecords.Close ();
            }

            B1PermissionTree.SetPermissionsForUsers (users, _permissionIdList, SAPbobsCOM.BoPermission.boper_Full);
        }
        
        /// <summary>
        /// Registers one node; only a return value of 0 combined with defaultFullAccess queues the
        /// ID for the later full-access grant.
        /// </summary>
        private static void Add(string permissionId, string name, string parent, bool defaultFullAccess, params string[] formTypes) {
            var permissionTreeId = B1PermissionTree.AddUserPermission (permissionId, name, parent, formTypes);
            if (permissionTreeId == 0) {
                if (defaultFullAccess) {
                    _permissionIdList.Add (permissionId);
                }
            }
        }
    }
}
