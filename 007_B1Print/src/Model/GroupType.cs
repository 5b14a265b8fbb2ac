/*
 * Grouping at document or business partner level, numbered from 1.
 */
namespace B1Print.Model
{
    public enum GroupType
    {
        DocLevel = 1,
        BpLevel = 2
    }
}
