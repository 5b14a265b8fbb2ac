/*
 * Picks whether a user is keyed by internal key or by username.
 */
namespace SBO.Businesslogic
{
    public enum UserValidValueKeyOption
    {
        InternalKey,
        Username
    }
}
