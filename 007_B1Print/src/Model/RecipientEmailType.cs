/*
 * Where a recipient's address comes from. Values 1 to 10 are business partner sources, Direct is
 * 99 and Undefined is 100. UiEmailMapper handles Direct and SelectedContactPerson apart from the
 * rest.
 */
namespace B1Print.Model
{
    public enum RecipientEmailType
    {
        BpHeader = 1,
        SelectedContactPerson = 2,
        BpDefaultContactPerson = 3,
        BpEmailCategory = 4,
        BpConsolidateHeader = 5,
        BpConsolidateDeaultContactPerson = 6,
        BpConsolidateEmailCategory = 7,
        BpConsolidateHeaderWithFallBack = 8,
        BpConsolidateDeaultContactPersonWithFallBack = 9,
        BpConsolidateEmailCategoryWithFallBack = 10,
        Direct = 99,
        Undefined = 100,
    }
}
