/*
 * Builds a new tab on an SAP Business One form entirely from stored configuration records, and
 * returns the code of the content-creator record. That record lists a folder item and, for each
 * UDF, a label and an input. A macro record switches the form to the new pane, and two validation
 * records tie these to form events. On form load the content creator runs. A click on the tab runs
 * the macro. Item UIDs come from the content-creator code with dashes turned into underscores, so
 * the click trigger's "_1" UID names the folder created by CreateTabLine.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Elderix.Utilities;
using SBO.QuariFen;
using SBO.Businesslogic;
using ValidationSystem.Model;
using Configuration = UniversalFunctions.Model.Configuration;
using ConfigurationContentCreator = UniversalFunctions.Model.ConfigurationContentCreator;
using ConfigurationContentCreatorLine = UniversalFunctions.Model.ConfigurationContentCreatorLine;
using ConfigurationMacro = UniversalFunctions.Model.ConfigurationMacro;

namespace ValidationSystem.Control
{
	public static class AddTabController
	{
		#region Private Methods

		/// <summary>
		/// Appends two lines per UDF, a label and then its input, both shown only on paneLevel.
		/// Counter starts at 1 and each UID uses counter + 1, so the first label is code_2 and its
		/// input code_3, the next label code_4, and so on, leaving code_1 for the tab.
		/// </summary>
		private static void CreateUdfItems(AddTab addTab, List<ConfigurationContentCreatorLine> lines, string nextUdfItemCode, int paneLevel)
		{
			var counter = 1;
			var left = addTab.WindowData.StartLeft;
			var top = addTab.TopPlacmentOfItems;
			var staticTextWidth = addTab.WindowData.StaticTextWidth;
			var itemWidth = addTab.WindowData.ItemWidth;
			// For Hebrew the start position ignores StartLeft and uses a fixed left of 40 or 20,
			// depending on the form type.
			if (Addon.CurrentRunningLanguage == SAPbouiCOM.BoLanguages.ln_Hebrew)
			{
				if (addTab.WindowData.FormType == "134")
				{
					//Masterdata
					left = 40;
				}
				else
				{
					left = 20;
				}
			}

			foreach (var udf in addTab.Udfs)
			{
				var lineStaticText = ConfigurationContentCreatorLine.CreateEmptyInstance();
				lineStaticText.ItemUid = string.Format("{0}_{1}", nextUdfItemCode, counter + 1);
				lineStaticText.Type = UniversalFunctions.Functions.ContentCreator.Model.ItemType.Label;
				lineStaticText.DescriptionAndCaption = udf.Description;
				lineStaticText.FromPane = paneLevel;
				lineStaticText.ToPane = paneLevel;
				if (Addon.CurrentRunningLanguage != SAPbouiCOM.BoLanguages.ln_Hebrew)
				{
					lineStaticText.Left = left;
				}
				else
				{
					// In Hebrew the pair is mirrored: the input sits at left and the
					// right-justified label follows it at left + itemWidth.
					lineStaticText.Left = left + itemWidth;
					lineStaticText.RightJustified = true;
				}

				lineStaticText.Top = top;
				lineStaticText.Width = staticTextWidth;
				lineStaticText.Height = 14;
				lines.Add(lineStaticText);
				counter++;

				var lineItem = ConfigurationContentCreatorLine.CreateEmptyInstance();
				lineItem.ItemUid = string.Format("{0}_{1}", nextUdfItemCode, counter + 1);
				// A UDF with valid values becomes a combo box; one without becomes a free edit
				// text.
				lineItem.Type = UdfHelper.GetValidValuesFromUdf(udf.Table, "U_" + udf.Alias).Count == 0 ? UniversalFunctions.Functions.ContentCreator.Model.ItemType.EditText : UniversalFunctions.Functions.ContentCreator.Model.ItemType.Combobox;
				lineItem.DescriptionAndCaption = udf.Description;
				lineItem.BindingField = "U_" + udf.Alias;
				lineItem.BindingTable = udf.Table;
				lineItem.FromPane = paneLevel;
				lineItem.ToPane = paneLevel;
				if (Addon.CurrentRunningLanguage != SAPbouiCOM.BoLanguages.ln_Hebrew)
				{
					lineItem.Left = left + staticTextWidth;
				}
				else
				{
					lineItem.Left = left;
					lineItem.RightJustified = true;
				}

				lineItem.Top = top;
				lineItem.Width = itemWidth;
				lineItem.Height = 14;
				lines.Add(lineItem);
				counter++;

				// Next line
				top += 15;
				// Rows are 15 apart for items 14 high. When top reaches the bottom of the tab
				// area, placement restarts at the top of a second column. For example, StartLeft
				// 10, label width 80 and item width 120 give left 223.
				if (top >= addTab.WindowData.HeightFromTopOfWindowToBottomOfTabArea)
				{
					left = addTab.WindowData.StartLeft + staticTextWidth + itemWidth + 13;
					top = addTab.TopPlacmentOfItems;
				}
			}
		}

		/// <summary>
		/// Stores a macro configuration under a fresh code whose body is "Panelevel(n);" for the
		/// given pane, and returns that code so the click validation can run it.
		/// </summary>
		private static string CreateMacro(int paneLevel, AddTab addTab)
		{
			var nextCodeMacro = UniversalFunctions.Control.ConfigurationController.GetNextCode();
			var configurationMacro = Configuration.CreateEmptyInstance();
			configurationMacro.Code = nextCodeMacro;
			configurationMacro.Name = StringHelper.ShortenString(string.Format("Add Tab (Click) - {0}", addTab.Name), 100);
			// The function id is the module member's hash code as decimal text, left-padded with
			// zeros to eight characters, e.g. 42 becomes "00000042".
			configurationMacro.Function = UniversalFunctions.Module.PaneLevelMacro.GetHashCode().ToString().PadLeft(8, '0');
			configurationMacro.Macro = new ConfigurationMacro(string.Format("Panelevel({0});", paneLevel), false);
			UniversalFunctions.Control.UdoController.AddUdoObject(configurationMacro, true);
			return nextCodeMacro;
		}

		/// <summary>
		/// Adds an active, unconditional validation for every mode of the form type. It runs the
		/// content-creator configuration nextCodeUf on form load, so the tab and UDF items are
		/// created with the form.
		/// </summary>
		private static void CreateLoadValidation(string nextCodeUf, AddTab addTab)
		{
			// Setup Udf config - Execute on load
			var onLoadConfiguration = ValidationConfig.CreateEmptyConfiguration();
			onLoadConfiguration.Active = true;
			onLoadConfiguration.ConditionType = ValidationConditionType.NoCondition;
			onLoadConfiguration.NoCondition = new ValidationConfigNoCondition(nextCodeUf);
			onLoadConfiguration.Name = StringHelper.ShortenString(string.Format("Add Tab (Load) - {0}", addTab.Name), 100);
			var onLoadTrigger = ValidationConfigTrigger.CreateEmptyInstance();
			onLoadTrigger.FormType = addTab.WindowData.FormType;
			onLoadTrigger.FormMode = ValidationFormMode.All;
			onLoadTrigger.EventType = SAPbouiCOM.BoEventTypes.et_FORM_LOAD;
			onLoadConfiguration.Trigger = onLoadTrigger;
			UdoController.AddUdoObject(onLoadConfiguration);
		}

		/// <summary>
		/// Adds an unconditional validation that runs the pane-level macro when the tab's folder
		/// item is clicked, in any form mode.
		/// </summary>
		private static void CreateClickValidation(string nextCodeUf, string macroCode, AddTab addTab)
		{
			// Setup click on tab
			var onClickConfiguration = ValidationConfig.CreateEmptyConfiguration();
			onClickConfiguration.Active = true;
			onClickConfiguration.ConditionType = ValidationConditionType.NoCondition;
			onClickConfiguration.NoCondition = new ValidationConfigNoCondition(macroCode);
			onClickConfiguration.Name = StringHelper.ShortenString(string.Format("Add Tab (Click) - {0}", addTab.Name), 100);
			var onClickTrigger = ValidationConfigTrigger.CreateEmptyInstance();
			onClickTrigger.FormType = addTab.WindowData.FormType;
			onClickTrigger.FormMode = ValidationFormMode.All;
			onClickTrigger.EventType = SAPbouiCOM.BoEventTypes.et_CLICK;
			// Rebuilds the folder UID exactly as AddTab and CreateTabLine do; if the two diverge,
			// the click never matches the tab.
			onClickTrigger.ItemUid = string.Format("{0}_1", nextCodeUf.Replace('-', '_'));
			onClickConfiguration.Trigger = onClickTrigger;
			UdoController.AddUdoObject(onClickConfiguration);
		}

		#endregion

		#region Static Methods
		#region Public Methods
		/// <summary>
		/// Add Tab to a form
		/// </summary>
		/// <param name="addTab"></param>
		public static string AddTab(AddTab addTab)
		{
			var nextCodeUf = UniversalFunctions.Control.ConfigurationController.GetNextCode();
			var nextUfItemCode = nextCodeUf.Replace('-', '_');
			// The tab and its UDF items all use ParentMaxPane as their pane level, and the macro
			// switches to that same value.
			var nextPaneLevel = addTab.ParentMaxPane;
			var lines = new List<ConfigurationContentCreatorLine>
			{
				CreateTabLine(nextUfItemCode, addTab)
			};
			CreateUdfItems(addTab, lines, nextUfItemCode, nextPaneLevel);
			var configuration = Configuration.CreateEmptyInstance();
			configuration.ContentCreator = new ConfigurationContentCreator(lines, UniversalFunctions.Functions.ContentCreator.Model.RenderMode.Xml);
			configuration.Code = nextCodeUf;
			configuration.Name = StringHelper.ShortenString(string.Format("Add Tab (Load) - {0}", addTab.Name), 100);
			// Same padded hash-code scheme as the macro, formatted with the invariant culture.
			configuration.Function = UniversalFunctions.Module.PaneLevelContentCreator.GetHashCode().ToString(CultureInfo.InvariantCulture).PadLeft(8, '0');
			UniversalFunctions.Control.UdoController.AddUdoObject(configuration, true);
			var nextCodeMacro = CreateMacro(nextPaneLevel, addTab);
			// Both universal-function configurations are stored and their controller refreshed
			// before the validations naming their codes are added, because adding a validation
			// warns when its universal function does not exist.
			UniversalFunctions.Control.ConfigurationController.Refresh();
			CreateLoadValidation(nextCodeUf, addTab);
			CreateClickValidation(nextCodeUf, nextCodeMacro, addTab);
			ConfigurationController.Refresh();
			// Add filter for new tab
			Addon.SetupEventFilter();
			return nextCodeUf;
		}

		/// <summary>
		/// Create the top line (tab) line
		/// </summary>
		/// <param name="nextUdfItemCode"></param>
		/// <param name="addTab"></param>
		/// <returns></returns>
		private static ConfigurationContentCreatorLine CreateTabLine(string nextUdfItemCode, AddTab addTab)
		{
			// Creates the folder item code_1, grouped with the form's main tab so it joins that
			// tab set. It is marked as not affecting form mode.
			var lineTab = ConfigurationContentCreatorLine.CreateEmptyInstance();
			lineTab.Active = true;
			lineTab.ItemUid = string.Format("{0}_1", nextUdfItemCode);
			lineTab.Type = UniversalFunctions.Functions.ContentCreator.Model.ItemType.Folder;
			lineTab.DescriptionAndCaption = addTab.Name;
			lineTab.AffectsFormMode = false;
			lineTab.GroupWith = addTab.WindowData.MainTabUid;

			// Tab respects RTL layout automaticly
			if (Addon.CurrentRunningLanguage != SAPbouiCOM.BoLanguages.ln_Hebrew)
			{
				// Fixed placments because of issues with dynamic width of tab headers
				lineTab.Left = addTab.PlacementOfLeftTab;
			}
			else
			{
				lineTab.Left = -1;
			}

			return lineTab;
		}
		#endregion
		#endregion
	}
}
