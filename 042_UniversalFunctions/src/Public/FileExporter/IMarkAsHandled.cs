/*
 * Contract whose one method takes MarkAsHandledParameters and returns nothing.
 */
namespace UniversalFunctions.Public.FileExporter
{
	public interface IMarkAsHandled
	{
		void MarkAsHandled(MarkAsHandledParameters parameters);
	}
}
