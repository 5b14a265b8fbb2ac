/*
 * Registers the add-on's permission entries, one root with child entries beneath it, and then
 * grants full access on the newly registered entries to the selected users. CreatePermissionTree
 * resets the shared static id list, calls Add once per entry so each can record its id, and only
 * afterwards reads the user table and passes the collected ids to
 * B1PermissionTree.SetPermissionsForUsers. Add therefore depends on the list having been reset
 * first.
 */
using System.Collections.Generic;
using System.Linq;
using B1DocumentManager.LRF;
using SAPbobsCOM;
using SBO.Businesslogic;
using SBO.DataAccess;

namespace B1DocumentManager.Control
{
    public static class PermissionTreeController
    {
        /// <summary>
        /// Ids of entries that registered with result 0 and asked for default full access; rebuilt
        /// on every CreatePermissionTree call.
        /// </summary>
        private static List<string> _permissionIdList;

        public static void CreatePermissionTree()
        {
            _permissionIdList = new List<string>();

            Add("BOY_95_B1DM", Translation.B1DocumentManager, string.Empty, true);
            Add("BOY_95_ATT", Translation.AttachDocument, "BOY_95_B1DM", true, "BOY_ATTACH");
            Add("BOY_95_ATT_T", Translation.TemplateAdministration, "BOY_95_B1DM", true, "BOY_TEMPL");
            Add("BOY_95_DCONF", Translation.DefaultsConfiguration, "BOY_95_B1DM", true, "BOY_95_DEFAULT");
            Add("BOY_95_KEY", Translation.AdministerKeywords, "BOY_95_B1DM", true, "BOY_95_KEYS");
            Add("BOY_95_CC", Translation.AdministerCategories, "BOY_95_B1DM", true, "BOY_95_CCF");
            Add("BOY_95_CONF", Translation.AdministerFolders, "BOY_95_B1DM", true, "BOY_95_CONFIG");

            // The search entry is given three form types, among them the type of the search filter
            // dialog.
            Add("BOY_95_S", Translation.SearchDocuments, "BOY_95_B1DM", true, "BOY_95_SEARCH", "BOY_95_KWF", "BOY_95_SISFF");

            // set default permission
            if (_permissionIdList.Count != 0)
            {
                List<int> userIds = new List<int>();
                // Every user except the one with code manager and those in group 99 gets the
                // default grant.
                IDataLayerReader reader
                    = DataLayer.GetRecords("SELECT INTERNAL_K FROM OUSR WHERE USER_CODE != 'manager' AND GROUPS != '99'");
                try
                {
                    userIds.AddRange(
                        reader.Rows.Select(row => row.GetValueAsInteger("INTERNAL_K")));
                }
                finally
                {
                    // Closed in finally so the reader is released even if reading a row throws.
                    reader.Close();
                }

                B1PermissionTree.SetPermissionsForUsers(userIds, _permissionIdList, BoPermission.boper_Full);
            }
        }

        /// <summary>
        /// Registers one entry under the given parent, with an empty parent for the root; a
        /// non-zero result from AddUserPermission keeps the id out of the default grant.
        /// </summary>
        private static void Add(string permissionId, string name, string parent, bool defaultFullAccess,
                                params string[] formTypes)
        {
            int result = B1PermissionTree.AddUserPermission(permissionId, name, parent, formTypes);

            if (result == 0)
            {
                if (defaultFullAccess)
                    _permissionIdList.Add(permissionId);
            }
        }
    }
}
