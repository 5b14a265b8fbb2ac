using System.Collections.Generic;
using SAPbobsCOM;
using SBO.DataAccess;
using SBO.DI;

namespace SBO.Businesslogic
{
    /// <summary>
    /// The add-on's own entries in the client's additional authorizations (the user permission
    /// tree): each entry guards the forms of the given form types, and users are granted a
    /// permission on it.
    /// </summary>
    public static class B1PermissionTree
    {
        /// <summary>
        /// Adds the entry under parent (at the top for an empty parent) with full, read-only and
        /// none as its choices. Returns 0 when it was added, the DI error code otherwise, e.g.
        /// when the entry exists already, so callers grant defaults only to new entries.
        /// </summary>
        public static int AddUserPermission(string permissionId, string name, string parent, params string[] formTypes)
        {
            UserPermissionTree tree = B1BusinessObjects.UserPermissionTree.TemplateObject;
            tree.PermissionID = permissionId;
            tree.Name = name;
            tree.Options = BoUPTOptions.bou_FullReadNone;
            if (!string.IsNullOrEmpty(parent))
            {
                tree.ParentID = parent;
            }
            for (int i = 0; i < formTypes.Length; i++)
            {
                if (i > 0)
                {
                    tree.UserPermissionForms.Add();
                }
                tree.UserPermissionForms.SetCurrentLine(i);
                tree.UserPermissionForms.FormType = formTypes[i];
            }
            return tree.Add();
        }

        /// <summary>
        /// Gives each user (by internal key) the permission on each entry.
        /// </summary>
        public static void SetPermissionsForUsers(IEnumerable<int> userInternalKeys, IEnumerable<string> permissionIds, BoPermission permission)
        {
            var bob = new B1BOB();
            foreach (int internalKey in userInternalKeys)
            {
                var command = new DataLayerCommand("SELECT USER_CODE FROM OUSR WHERE INTERNAL_K = @InternalKey");
                command.AddParameter("@InternalKey", internalKey);
                string userCode = DataLayer.GetValueAsString(command);
                foreach (string permissionId in permissionIds)
                {
                    bob.SetSystemPermission(userCode, permissionId, permission);
                }
            }
        }
    }
}
