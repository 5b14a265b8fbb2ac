/*
 * Builds a tree of template blocks in which each NodeRoot keeps its child blocks and a link to its
 * parent. Each node also carries the values to insert, the debugging settings and a value format
 * passed in at construction. Function calls are handed to FunctionCaller, and values are turned
 * into text by ValueFormatController using that format.
 */
namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control
{
	using System.Collections.Generic;
	using Functions;
	using Helpers;
	using UniversalFunctions.Functions.FileExporter.Control;
	using UniversalFunctions.Functions.FileExporter.Model;
	using UniversalFunctions.Model;

	/// <summary>
	/// One block of an export template: its child blocks and text lines, the values to insert and
	/// the format the values are written in.
	/// </summary>
	public class NodeRoot
	{
		public readonly List<NodeRoot> ChildFunctions = new List<NodeRoot>();

		public NodeRoot Parent;
		public string Name;
		public int Line;
		public string ForeachDefinition;
		public string StringFunctionText;
		public Root FunctionConnectedTo;

		public Dictionary<string, object> ValuesToInsert { get; private set; }

		public Debugging Debugging { get; private set; }

		private readonly FileExporterValueFormat _fileExporterValueFormat;

		public NodeRoot(NodeRoot parent, Dictionary<string, object> valuesToInsert, Debugging debugging, FileExporterValueFormat fileExporterValueFormat)
		{
			Parent = parent;
			ValuesToInsert = valuesToInsert;
			Debugging = debugging;
			_fileExporterValueFormat = fileExporterValueFormat;
		}

		/// <summary>
		/// Ignores null and points the child's Parent here, even if the child was constructed with
		/// another parent. The child is not taken out of an earlier parent's list, so adding it
		/// twice lists it twice.
		/// </summary>
		public void AddFunction(NodeRoot root)
		{
			if (root != null)
			{
				ChildFunctions.Add(root);
				root.Parent = this;
			}
		}

		public FileExporterValue GetValueOfFcall(string def, List<FileExporterValue> parms)
		{
			return FunctionCaller.GetValueOfFcall(def, parms);
		}

		public string GetValueOfFileExporterValue(FileExporterValue value)
		{
			// Always uses the format fixed in this node's constructor, not one taken from the
			// parent.
			return ValueFormatController.GetStringFormValue(value, _fileExporterValueFormat);
		}
	}
}
