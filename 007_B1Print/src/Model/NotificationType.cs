/*
 * Notification kinds; only Success is numbered, so Warning, Error and Clear are 2, 3 and 4.
 */
namespace B1Print.Model
{
	public enum NotificationType
	{
		Success = 1,
		Warning,
		Error,
        Clear
	}
}
