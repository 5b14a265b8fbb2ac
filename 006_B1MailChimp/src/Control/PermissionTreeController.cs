using System.Collections.Generic;
using System.Linq;
using B1MailChimp.LRF; // DO NOT CHANGE
using SAPbobsCOM;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.DataAccess;

namespace B1MailChimp.Control {
    /// <summary>
    /// Creation and Controle of PermissionTree
    /// </summary>
    public abstract class PermissionTreeController {
        private static List<string> _permissionIdList; 
        /// <summary>
        /// Creates the permissiontree if not allready done
        /// </summary>
        public static void CreatePermissionTree() {
           // Only permissions newly created in this run (AddUserPermission returning 0) receive
           // default user rights, so existing permissions keep their settings.
           _permissionIdList = new List<string>();
           Add("BOY_B1MAILCHIMP", Translation.B1MailChimp, string.Empty, true);

           Add("BOY_B1MAILCHIMP_ASF", Translation.AddSubscribers, "BOY_B1MAILCHIMP", true, "BOY_18_ADDSUB");
           Add("BOY_B1MAILCHIMP_CF", Translation.Configuration, "BOY_B1MAILCHIMP", true, "BOY_18_CONF");
           Add("BOY_B1MAILCHIMP_PF", SboTranslation.Properties, "BOY_B1MAILCHIMP", true, "BOY_18_PROF");

           Add("BOY_B1MAILCHIMP_RF", Translation.Reports, "BOY_B1MAILCHIMP", true, "BOY_18_REPORT");

           if(_permissionIdList.Count != 0) {
               List<int> users = new List<int>();

               // The manager user and users in group 99 are left out of the default assignment.
               IDataLayerReader reader = DataLayer.GetRecords("SELECT INTERNAL_K FROM OUSR WHERE USER_CODE != 'manager' AND GROUPS != '99'");
               try {
                        users.AddRange(reader.Rows.Select(row => row.GetValueAsInteger("INTERNAL_K")));
               } finally {
                   reader.Close();
               }

               // Permissions flagged as full access by default are given full access rights
               // here.
               B1PermissionTree.SetPermissionsForUsers(users, _permissionIdList, BoPermission.boper_Full);
           }
        }

        /// <summary>
        /// Adds one Permission
        /// </summary>
        /// <param name="permissionId">PermissionId</param>
        /// <param name="name">Name of the Permission</param>
        /// <param name="parent">ID of the Parent Permission</param>
        /// <param name="defaultFullAccess">Permission should be full access per default</param>
        /// <param name="formTypes">Formtypes which should be added to the control</param>
        private static void Add(string permissionId, string name, string parent, bool defaultFullAccess, params string[] formTypes) {
            int result = B1PermissionTree.AddUserPermission(permissionId, name, parent, formTypes);
            if(result == 0) {
                if(defaultFullAccess)
                    _permissionIdList.Add(permissionId);
            }
        }
    }
}
