/*
 * Two color targets, with ForeColor as 0 and the default, and BackColor as 1.
 */
namespace UniversalFunctions.Functions.Macro.Model
{
	public enum ColorType
	{
		ForeColor,
		BackColor
	}
}
