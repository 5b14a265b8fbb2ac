/*
 * Two render choices fixed at 1 and 2, so the default zero names neither.
 */
namespace UniversalFunctions.Functions.ContentCreator.Model
{
	public enum RenderMode
	{
		Xml = 1,
		Code = 2
	}
}
