/*
 * Contract whose one method takes HeaderSourceDataParameters and returns nothing.
 */
namespace UniversalFunctions.Public.FileExporter
{
	public interface IHeaderSourceData
	{
		void CreateHeaderSourceData(HeaderSourceDataParameters paramters);
	}
}
