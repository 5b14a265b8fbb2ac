/*
 * Defines the integer-backed enums that the model uses for active status, permission kind, source
 * and target choices for authorizations and form settings, form type categories, and import
 * outcomes.
 */
namespace MasterDataManager.Model
{
    public enum ActiveInactive
    {
        /// <summary>
        /// default(ActiveInactive) is 0, which matches no member, so Undefined provides -999 as an
        /// explicit unset value.
        /// </summary>
        Undefined = -999,
        Active = 1,
        Inactive = 2
    }

    public enum PermissionType
    {
        SystemPermission = 1,
        UserPermission = 2
    }

    public enum AuthorizationSource
    {
        File = 1,
        User = 2
    }

    public enum AuthorizationTarget
    {
        File = 1,
        Users = 2
    }

    public enum FormTypeCategory
    {
        Administration = 1,
        Financials = 2,
        SalesOpportunities = 3,
        SalesAr = 4,
        PurchasingAp = 5,
        BusinessPartners = 6,
        Banking = 7,
        Inventory = 8,
        Production = 9,
        Mrp = 10,
        Service = 11,
        HumanResources = 12,
        Other = 13,
    }

    public enum FormSettingSource
    {
        Folder = 1,
        User = 2
    }

    public enum FormSettingTarget
    {
        Folder = 1,
        Users = 2
    }

    public enum ImportResult
    {
        /// <summary>
        /// Numbering starts at 0 here, so an unassigned ImportResult reads as AlreadyExist.
        /// </summary>
        AlreadyExist = 0,
        Error =1,
        Ok =2
    }
}
