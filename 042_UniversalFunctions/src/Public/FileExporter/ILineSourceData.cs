/*
 * Contract whose one method takes LineSourceDataParameters and returns nothing.
 */
namespace UniversalFunctions.Public.FileExporter
{
	public interface ILineSourceData
	{
		void CreateLineSourceData(LineSourceDataParameters paramters);
	}
}
