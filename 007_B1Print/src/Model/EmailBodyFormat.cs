/*
 * Email body formats; Undefined is 3, and 0 matches no member.
 */
namespace B1Print.Model
{
	public enum EmailBodyFormat
	{
		PlainText = 1,
		Html = 2,
		Undefined = 3
	}
}
