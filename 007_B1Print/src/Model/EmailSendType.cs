/*
 * Single or grouped email sending, numbered from 1.
 */
namespace B1Print.Model
{
	public enum EmailSendType
	{
		SingleEmail = 1,
		GroupedEmail = 2
	}
}
