/*
 * Contract whose one method takes FileHandlerParameters and returns a FileHandlerResultEntry.
 */
using Elderix.Utilities.FileHandler.Model;

namespace UniversalFunctions.Public.FileImporter
{
	public interface IImporter
	{
		FileHandlerResultEntry Import(FileHandlerParameters parameters);
	}
}
