/*
 * Allowed business partner kinds with fixed integer values; an unset value defaults to All.
 */
namespace QuickCreate.Model
{
    public enum AllowedBusinessPartnerTypes
    {
        All = 0,
        OnlyCustomers = 1,
        OnlySuppliers = 2,
        LeadsAndCustomers = 3
    }
}
