/*
 * NoRefresh is 0, so a default RefreshOption value means no refresh.
 */
namespace UniversalFunctions.Functions.SqlReport.Model
{
	public enum RefreshOption
	{
		NoRefresh,
		Refresh
	}
}
