/*
 * Two read-only settings sections, one for usability and one for human resources, each filled only
 * through its constructor.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace Toolbox.Model
{
	#region ConfigUsability
	public class ConfigUsability
	{
		public ConfigUsability(string defaultMainmenuFolder, string defaultFormSettingsFolder, bool useQueryGeneratorEnhancer, bool useAdvancedEditor)
		{
			DefaultMainmenuFolder = defaultMainmenuFolder;
			DefaultFormSettingsFolder = defaultFormSettingsFolder;
			UseQueryGeneratorEnhancer = useQueryGeneratorEnhancer;
			UseAdvancedEditor = useAdvancedEditor;
		}

		public bool UseAdvancedEditor { get; private set; }

		/// <summary>
		/// One-letter code read by the default-folder logic: "C" or "M" leaves the cockpit or
		/// classic main menu as it is, and the other listed letters pick a folder.
		/// </summary>
		public string DefaultMainmenuFolder { get; private set; }

		/// <summary>
		/// One-letter code ("D", "R" or "T") choosing the folder focused when the general settings
		/// form loads; any other value focuses none.
		/// </summary>
		public string DefaultFormSettingsFolder { get; private set; }

		public bool UseQueryGeneratorEnhancer { get; private set; }
	}
	#endregion

	#region ConfigHumanResources
	public class ConfigHumanResources
	{
		public ConfigHumanResources(bool useGoToNew, bool useGoToNewCtrlTrigger, bool useHideFromList)
		{
			UseGoToNew = useGoToNew;
			UseGoToNewCtrlTrigger = useGoToNewCtrlTrigger;
			UseHideFromList = useHideFromList;
		}

		public bool UseGoToNew { get; private set; }

		public bool UseGoToNewCtrlTrigger { get; private set; }

		public bool UseHideFromList { get; private set; }
	}
	#endregion
}
