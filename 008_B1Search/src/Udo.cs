/*
 * User object id; same string as Tables.SearchCustomization.Uid.
 */
namespace B1Search
{
    public struct Udo
    {
        public const string SearchCustomization = "BOY_63_SCONFIG";
    }
}
