/*
 * Budget subject kinds; their numbers, as strings, serve as picker keys.
 */
namespace B1Budget.Model{
    public enum BudgetType {
        BusinessPartnerGroup = 1,
        BusinessPartner = 2,
        ItemGroup = 3,
        Item = 4,
        GlAccount = 5
    }
}
