/*
 * Picks which user attribute, or which name and username pairing, is shown.
 */
namespace SBO.Businesslogic
{
    public enum UserValidValueValueOption
    {
        InternalKey,
        Username,
        Name,
        Email,
        UserNameAndName,
        NameAndUserName,
    }
}
