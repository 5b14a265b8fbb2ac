/*
 * Immutable record that pairs a permission type and an identifier with the DI API permission
 * level; its values are set only in the constructor.
 */
using SAPbobsCOM;

namespace MasterDataManager.Model
{
    public class AuthorizationPermission
    {
        public AuthorizationPermission(PermissionType type, string id, BoPermission permission)
        {
            Type = type;
            Id = id;
            Permission = permission;
        }

        public PermissionType Type { get; private set; }
        public string Id { get; private set; }
        public BoPermission Permission { get; private set; }
    }
}
