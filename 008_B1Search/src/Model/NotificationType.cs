/*
 * Notification kinds numbered from 1, so value 0 names none.
 */
namespace B1Search.Model
{
    public enum NotificationType
    {
        Success = 1,
        Warning = 2,
        Error = 3,
        Clear = 4
    }
}
