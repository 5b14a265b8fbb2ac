/*
 * Moves multi-button configurations between SAP Business One forms, XML files and user-defined
 * master data objects. A form's header and line datasources are read into a
 * MultiButtonConfiguration, written to XML, and read back by GetXmlData into a form or straight
 * into a new BOY_99_MBC object. ImportAll can assign fresh codes before adding the objects, and it
 * reports the old-to-new code pairs and whether the user stopped the import. After an import, the
 * multi-button cache and the event filter are refreshed even when the import fails.
 */
namespace FunctionButtons.Control
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Text;
	using System.Xml;
	using FunctionButtons.LRF;
	using FunctionButtons.Model;
	using SBO.QuariFen;
	using SBO.UI;
	using SBO.UI.FormItems;

	/// <summary>
	/// The multi button export import controller.
	/// </summary>
	public static class MultiButtonImportExportController
	{
		#region Structs

		/// <summary>
		/// Element names shared by the XML writer and reader, so exported files can be read back by
		/// GetXmlData and recognised by IsMultiButtonConfiguration.
		/// </summary>
		private struct XmlStructure
		{
			#region Fields

			public const string Caption = "Caption";

			public const string Code = "Code";

			public const string Function = "Function";

			public const string Line = "Line";

			public const string Lines = "Lines";

			public const string Name = "Name";

			public const string Root = "BOY_MBUTTON_CONFIG";

			public const string UniversalFunction = "UniversalFunction";

			#endregion
		}

		#endregion

		#region Methods

		/// <summary>
		/// Combines the header datasource's current record with all line records into one
		/// configuration object.
		/// </summary>
		private static MultiButtonConfiguration GetFormData(B1Form eventForm)
		{
			var multiButtonConfiguration = B1DBDatasource.ObjectGenerator<MultiButtonConfiguration>.GetCurrentRecord(eventForm);
			var multiButtonConfigurationLines = B1DBDatasource.ObjectGenerator<MultiButtonConfigurationLine>.GetRecords(eventForm);
			multiButtonConfiguration.Lines = multiButtonConfigurationLines;

			return multiButtonConfiguration;
		}

		/// <summary>
		/// The form is frozen while the datasources are rewritten, so the user sees only the final
		/// state.
		/// </summary>
		private static void SetFormData(B1Form eventForm, MultiButtonConfiguration configuration, string matrixLineUid)
		{
			try
			{
				eventForm.Freeze();
				var datasourceHeader = eventForm.DBDatasources["@BOY_99_MBC"];
				datasourceHeader.SetValue("Code", configuration.Code);
				datasourceHeader.SetValue("Name", configuration.Name);

				var datasourceLines = eventForm.DBDatasources["@BOY_99_MBCL"];
				// Existing lines are cleared first, so the form holds exactly the configuration's
				// lines, inserted at positions 0, 1, 2 and so on.
				datasourceLines.Clear();

				var lineCounter = 0;
				foreach (var multiButtonConfigurationLine in configuration.Lines)
				{
					datasourceLines.InsertRecord(lineCounter);
					datasourceLines.SetValue("U_BOY_CAP", lineCounter, multiButtonConfigurationLine.Caption);
					datasourceLines.SetValue("U_BOY_TYPE", lineCounter, multiButtonConfigurationLine.Function);

					string universalFunctionCode = multiButtonConfigurationLine.UniversalFunction;
					// A missing universal function only produces a message; the code is still
					// written to the line.
					if (!string.IsNullOrEmpty(universalFunctionCode) && UniversalFunctions.Control.UniversalFunctionController.ExistUniversalFunction(universalFunctionCode) == false)
					{
						Notification.MessageBox(string.Format(Translation.UniversalFunctionOnLinelevelDoesNotExist, universalFunctionCode));
					}

					datasourceLines.SetValue("U_BOY_UF", lineCounter, universalFunctionCode);
					lineCounter++;
				}

				// The matrix shows the datasource only after LoadFromDataSource, so it must follow
				// the line inserts.
				var matrix = eventForm.Matrixes[matrixLineUid];
				matrix.LoadFromDataSource();
				matrix.UpdateRowHeaderNumbers();

				eventForm.UnFreeze();
				eventForm.Update();
			}
			catch (Exception ex)
			{
				// Unfreezing here keeps the form usable after a failure; the caller gets a new
				// exception whose text contains the original message.
				eventForm.UnFreeze();
				throw new Exception("Error setting data (" + ex.Message + ")");
			}
		}

		/// <summary>
		/// The get xml data.
		/// </summary>
		/// <param name="path">
		/// The path.
		/// </param>
		/// <returns>
		/// The <see cref="MultiButtonConfiguration"/>.
		/// </returns>
		/// <exception cref="Exception">
		/// Error parsing XML File
		/// </exception>
		public static MultiButtonConfiguration GetXmlData(string path)
		{
			// Starts from an empty configuration, so any element missing in the file keeps its
			// CreateEmptyConfiguration value.
			var toReturn = MultiButtonConfiguration.CreateEmptyConfiguration();

			try
			{
				var xmlDataDocument = new XmlDataDocument();
				// With no resolver, external resources referenced by the file, such as DTDs or
				// entities, are not fetched while loading.
				xmlDataDocument.XmlResolver = null;
				try
				{
					xmlDataDocument.Load(path);
				}
				catch
				{
					// This exception and the missing-root one below are caught by the outer
					// handler and wrapped again, so callers see "Error parsing XML File (...)"
					// containing this text.
					throw new Exception(string.Format("The file {0} is not a valid xml file", path));
				}

				if (xmlDataDocument.GetElementsByTagName(XmlStructure.Root).Count == 0)
				{
					throw new Exception(string.Format("The file {0} is not a valid xml file", path));
				}

				var root = xmlDataDocument.GetElementsByTagName(XmlStructure.Root)[0];

				// Only direct Code and Name children of the root are read; any other children,
				// including Lines, are skipped here.
				for (int idx = 0; idx < root.ChildNodes.Count; idx++)
				{
					var textNode = root.ChildNodes[idx].InnerText;
					switch (root.ChildNodes[idx].Name)
					{
						case XmlStructure.Code:
							{
								toReturn.Code = textNode;
								break;
							}

						case XmlStructure.Name:
							{
								toReturn.Name = textNode;
								break;
							}
					}
				}

				// GetElementsByTagName finds Line elements at any depth in the document, not only
				// under Lines, and unknown child elements of a line are ignored.
				var lines = xmlDataDocument.GetElementsByTagName(XmlStructure.Line);
				foreach (var node in lines.Cast<XmlNode>())
				{
					var line = MultiButtonConfigurationLine.CreateEmpty();
					for (int idx = 0; idx < node.ChildNodes.Count; idx++)
					{
						var textNode = node.ChildNodes[idx].InnerText;
						switch (node.ChildNodes[idx].Name)
						{
							case XmlStructure.Caption:
								{
									line.Caption = textNode;
									break;
								}

							case XmlStructure.Function:
								{
									line.Function = textNode;
									break;
								}

							case XmlStructure.UniversalFunction:
								{
									line.UniversalFunction = textNode;
									break;
								}
						}
					}

					toReturn.Lines.Add(line);
				}
			}
			catch (Exception ex)
			{
				throw new Exception("Error parsing XML File (" + ex.Message + ")");
			}

			return toReturn;
		}

		private static void SetXmlData(string path, MultiButtonConfiguration configuration)
		{
			// Encoding.Default is the system's default encoding, so the file is written in that
			// encoding rather than as fixed UTF-8.
			var xmlTextWriter = new XmlTextWriter(path, Encoding.Default);

			xmlTextWriter.Formatting = Formatting.Indented;
			xmlTextWriter.WriteStartDocument();

			xmlTextWriter.WriteStartElement(XmlStructure.Root);

			xmlTextWriter.WriteElementString(XmlStructure.Code, configuration.Code);
			xmlTextWriter.WriteElementString(XmlStructure.Name, configuration.Name);

			xmlTextWriter.WriteStartElement(XmlStructure.Lines);
			foreach (var configurationLine in configuration.Lines)
			{
				xmlTextWriter.WriteStartElement(XmlStructure.Line);
				xmlTextWriter.WriteElementString(XmlStructure.Caption, configurationLine.Caption);
				xmlTextWriter.WriteElementString(XmlStructure.Function, configurationLine.Function);
				xmlTextWriter.WriteElementString(XmlStructure.UniversalFunction, configurationLine.UniversalFunction);
				xmlTextWriter.WriteEndElement();
			}

			// WriteEndDocument closes the still-open Lines and root elements, so the loop only has
			// to close each Line.
			xmlTextWriter.WriteEndDocument();

			xmlTextWriter.Flush();
			xmlTextWriter.Close();
		}

		/// <summary>
		/// The export.
		/// </summary>
		/// <param name="path">
		/// The path.
		/// </param>
		public static void Export(B1Form eventForm, string path)
		{
			var configuration = GetFormData(eventForm);
			SetXmlData(path, configuration);
		}

		public static void ExportAll(string folder, IEnumerable<MultiButtonConfiguration> configurationsToExport)
		{
			// CreateDirectory also creates any missing parent folders.
			if (!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}

			foreach (var configuration in configurationsToExport)
			{
				// The name is made file-safe before being joined to the folder, so characters such
				// as ':' in a code or name do not break the path.
				var filename = MakeNameFileSafe(string.Format("MultiButton - {0} - {1} ({2}).xml", configuration.Code, configuration.Code, configuration.Name));

				SetXmlData(string.Format("{0}\\{1}", folder, filename), configuration);
			}
		}

		/// <summary>
		/// A true value marks a configuration that must get a new code before it is added; a false
		/// value keeps its code.
		/// </summary>
		public static ImportResult ImportAll(Dictionary<MultiButtonConfiguration, bool> configurations)
		{
			bool abort = false;
			var newCodeMappings = new List<KeyValuePair<string, string>>();

			try
			{
				// Codes of the entries that keep their code seed the list of taken codes, so newly
				// generated codes avoid them as well as each other.
				var previousNewCodes = configurations.Where(x => x.Value == false).Select(configuration => configuration.Key.Code).ToList();
				foreach (var configuration in configurations.Where(x => x.Value == true))
				{
					if (configuration.Value == true)
					{
						var oldCode = configuration.Key.Code;
						// Each new code is added to previousNewCodes right away, so with two
						// entries flagged the second request already excludes the first entry's
						// new code.
						string newCode = previousNewCodes.Count == 0 ? MultiButtonController.GetNextCode() : MultiButtonController.GetNextCode(previousNewCodes);
						previousNewCodes.Add(newCode);

						configuration.Key.Code = newCode;

						// Old and new code pairs are returned to the caller through
						// ImportResult.NewCodeMappings.
						newCodeMappings.Add(new KeyValuePair<string, string>(oldCode, newCode));
					}
				}

				foreach (var multiButtonConfiguration in configurations)
				{
					// Once the user declines to continue, the remaining configurations are not
					// added; those added earlier stay.
					if (abort)
					{
						break;
					}

					try
					{
						AddUdoObject(multiButtonConfiguration.Key, true); 
					}
					catch (Exception ex)
					{
						var doContinue = Notification.Prompt(string.Format(Translation.ErrorDuringImportOfMultiButtonsContinueImport, multiButtonConfiguration.Key.Code, ex.Message, Environment.NewLine));

						if (!doContinue)
						{
							abort = true;
						}
					}
				}

				return new ImportResult(abort, newCodeMappings);
			}
			finally
			{
				// Runs even when an exception escapes, so the cache and event filter reflect
				// whatever was added before the failure.
				MultiButtonController.Refresh();

				Addon.SetupEventFilter();
			}
		}

		/// <summary>
		/// Builds a BOY_99_MBC master data object with one BOY_99_MBCL child line per configuration
		/// line and adds it with one Add call at the end.
		/// </summary>
		public static void AddUdoObject(MultiButtonConfiguration configuration, bool warnForMissingConfigurations)
		{
			var obj = new SBO.DI.B1UserObjectMasterData("BOY_99_MBC");
			obj["Code"].ValueAsString = configuration.Code;
			obj["Name"].ValueAsString = configuration.Name;

			var childTable = obj.Childs["BOY_99_MBCL"];
			foreach (var multiButtonConfigurationLine in configuration.Lines)
			{
				var line = childTable.Lines.Add();
				line["U_BOY_CAP"].ValueAsString = multiButtonConfigurationLine.Caption;
				line["U_BOY_TYPE"].ValueAsString = multiButtonConfigurationLine.Function;

				// The existence check runs only when warnings are requested; either way the
				// universal function code is stored on the line.
				if (warnForMissingConfigurations && string.IsNullOrEmpty(multiButtonConfigurationLine.UniversalFunction) == false && UniversalFunctions.Control.UniversalFunctionController.ExistUniversalFunction(multiButtonConfigurationLine.UniversalFunction) == false)
				{
					Notification.MessageBox(string.Format(Translation.UniversalFunctionForConfigurationDoesNotExist, configuration.Code, multiButtonConfigurationLine.UniversalFunction));
				}

				line["U_BOY_UF"].ValueAsString = multiButtonConfigurationLine.UniversalFunction;
			}

			obj.Add();
		}

		private static string MakeNameFileSafe(string filename)
		{
			var badChars = Path.GetInvalidFileNameChars();
			// Every character the platform rejects in file names is replaced with '_', so
			// "A:B.xml" becomes "A_B.xml".
			string newFilename = badChars.Aggregate(filename, (current, c) => current.Replace(c, '_'));
			return newFilename;
		}

		public static void Duplicate(B1Form eventForm, string matrixLineUid)
		{
			// The data is read before SwitchToAdd so that the values written back are those of the
			// record that was shown.
			var configuration = GetFormData(eventForm);
			eventForm.SwitchToAdd();
			SetFormData(eventForm, configuration, matrixLineUid);
		}

		/// <summary>
		/// The import.
		/// </summary>
		/// <param name="path">
		/// The path.
		/// </param>
		public static void Import(string path, B1Form eventForm, string matrixLineUid)
		{
			var configuration = GetXmlData(path);
			SetFormData(eventForm, configuration, matrixLineUid);
		}

		public static bool IsMultiButtonConfiguration(string path)
		{
			// Any load failure, including a missing or unreadable file, returns false instead of
			// throwing.
			try
			{
				var xmlDataDocument = new XmlDataDocument();
				xmlDataDocument.XmlResolver = null;
				xmlDataDocument.Load(path);
				return xmlDataDocument.GetElementsByTagName(XmlStructure.Root).Count != 0;
			}
			catch
			{
				return false;
			}
		}

		public static List<MultiButtonConfiguration> GetConfigurationsFromFolder(string folderPath)
		{
			// Directory.GetFiles lists only the folder's top level; a file that passes the root
			// check but fails parsing still throws from GetXmlData.
			return Directory.GetFiles(folderPath).Where(IsMultiButtonConfiguration).Select(GetXmlData).ToList();
		}

		#endregion
	}

	/// <summary>
	/// Result of ImportAll: Canceled is true when the user chose not to continue after an error,
	/// and NewCodeMappings holds old and new code pairs.
	/// </summary>
	public class ImportResult
	{
		#region Constructors and Destructors

		public ImportResult(bool canceled, List<KeyValuePair<string, string>> newCodeMappings)
		{
			this.Canceled = canceled;
			this.NewCodeMappings = newCodeMappings;
		}

		#endregion

		#region Public Properties

		public bool Canceled { get; private set; }

		public List<KeyValuePair<string, string>> NewCodeMappings { get; private set; }

		#endregion
	}
}
