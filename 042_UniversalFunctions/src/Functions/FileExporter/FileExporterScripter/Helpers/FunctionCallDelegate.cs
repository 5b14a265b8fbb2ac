/*
 * Signature for callables that take any number of FileExporterValue arguments and return one.
 */
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers
{
	internal delegate FileExporterValue FunctionCallDelegate(
		params FileExporterValue[] args);
}
