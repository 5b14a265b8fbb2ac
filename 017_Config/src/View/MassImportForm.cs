/*
 * Lets the user pick a configuration package file (*.bcp), preview what it contains, and import it
 * into the running add-on. Opening the menu entry either reloads the saved form layout or builds
 * it once and saves it, then resets the two option checkboxes. Browse loads the package through
 * ConfigurationPackageController and checks it against the add-on version and the active modules;
 * only a compatible package fills the file path, creator fields and grouped content grid. Import
 * reads the file path and the current checkbox values back from the form's user data sources, so
 * Browse must succeed before Import will run. The email and website buttons open the package
 * creator's contact details in external handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using B1Search.Model;
using Elderix.Utilities;
using Config.Controller;
using Config.LRF;
using Config.Model;
using ItemPlacementTool.Model;
using MandatoryFields.Model;
using MasterDataManager.Model;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using ValidationSystem.Model;

namespace Config.View
{
	/// <summary>
	/// Every handler is static and works only on the B1Form passed in, so all per-form state lives
	/// in that form's data sources, data table and items.
	/// </summary>
	public class MassImportForm : ModuleFormAdapter
	{
		/// <summary>
		/// Item UIDs are shared between DesignForm, which creates the items, and the event code,
		/// which matches them. Items are built only when no saved layout is found, so a changed UID
		/// only appears in a form built afresh.
		/// </summary>
		private struct Button
		{
			public const string Browse = "BOY_4";
			public const string CreatorEmail = "BOY_20";
			public const string CreatorWebsite = "BOY_21";
			public const string Import = "BOY_5";
		}

		private struct Checkbox
		{
			public const string ImportUniversalFunctionsWithNewUids = "BOY_7";
			public const string RemoveUserSettingsFromConfigurations = "BOY_8";
		}

		private struct DataTable
		{
			/// <summary>
			/// Module is added as the first column in DesignForm; the grid's collapse level of 1
			/// groups rows by it.
			/// </summary>
			public struct DataToImport
			{
				public const string Uid = "BOY_11";

				public struct Columns
				{
					public const string Description = "BOY_11b";
					public const string Module = "BOY_11a";
				}
			}
		}

		private struct EditText
		{
			public const string ConfigurationFile = "BOY_3";
			public const string Creator = "BOY_16";
			public const string CreatorEmail = "BOY_17";
			public const string CreatorWebsite = "BOY_18";
			public const string Description = "BOY_19";
		}

		private struct Grid
		{
			public const string DataToImport = "BOY_12";
		}

		private struct StaticText
		{
			public const string ChooseConfiguration = "BOY_1";
			public const string Content = "BOY_28";
			public const string Creator = "BOY_13";
			public const string CreatorEmail = "BOY_26";
			public const string CreatorWebsite = "BOY_14";
			public const string Description = "BOY_15";
			public const string File = "BOY_27";
			public const string MetadataWarning = "BOY_2";
		}

		/// <summary>
		/// Each option checkbox and read-only field is bound to one of these, and the event
		/// handlers read values from here rather than from the items.
		/// </summary>
		private struct UserdataSource
		{
			public const string ConfigurationFile = "BOY_6";
			public const string Creator = "BOY_22";
			public const string CreatorEmail = "BOY_23";
			public const string CreatorWebsite = "BOY_24";
			public const string Description = "BOY_25";
			public const string ImportUniversalFunctionsWithNewUids = "BOY_9";
			public const string RemoveUserSettingsFromConfigurations = "BOY_10";
		}

		/// <summary>
		/// Serves as the form type and also as the menu UID that EventMenu answers to, so the menu
		/// entry must use the same string.
		/// </summary>
		public const string FormType = "BOY_B1UP_MIMPORT";

		public MassImportForm(AddonData addonData) : base(addonData)
		{
		}

		public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
		{
			base.EventMenu(pVal, eventForm);

			switch (pVal.MenuUID)
			{
				case FormType:
					// Menu events arrive once before and once after the action; reacting only
					// after keeps the form from opening twice per click.
					if (!pVal.BeforeAction)
					{
						OpenForm();
					}
					break;
			}
		}

		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);

			// Item events from every open form reach this adapter, so events from other form types
			// are dropped here.
			if (pVal.FormTypeEx != FormType)
			{
				return;
			}

			// The else-if chain means each press triggers at most one action.
			if (pVal.IsItemPressed(Button.Browse))
			{
				BrowseFile(eventForm);
			}
			else if (pVal.IsItemPressed(Button.CreatorEmail))
			{
				LaunchEmail(eventForm);
			}
			else if (pVal.IsItemPressed(Button.CreatorWebsite))
			{
				LaunchWebsite(eventForm);
			}
			else if (pVal.IsItemPressed(Button.Import))
			{
				Import(eventForm);
			}
		}

		private static void LaunchEmail(B1Form eventForm)
		{
			// The value comes from the package and was cut to 254 characters when the file was
			// browsed; an empty value means no package is loaded or the package had no email.
			var email = eventForm.UserDatasources[UserdataSource.CreatorEmail].ValueAsString;

			if (!string.IsNullOrEmpty(email))
			{
				ExternalLauncher.Run(string.Format("mailto:{0}", email));
			}
			else
			{
				Notification.StatusbarWarning(Translation.NoEmailDefined);
			}
		}

		private static void LaunchWebsite(B1Form eventForm)
		{
			var website = eventForm.UserDatasources[UserdataSource.CreatorWebsite].ValueAsString;
			Uri websiteUri;

			// The null/empty check must come first because TryGetWebUri calls Trim on the value.
			if (!string.IsNullOrEmpty(website) && TryGetWebUri(website, out websiteUri))
			{
				// AbsoluteUri passes on the parsed, normalised form, which includes the scheme
				// added by TryGetWebUri.
				ExternalLauncher.Run(websiteUri.AbsoluteUri);
			}
			else
			{
				Notification.StatusbarWarning(Translation.NoWebsiteDefined);
			}
		}

		private static bool TryGetWebUri(string website, out Uri uri)
		{
			var value = website.Trim();

			if (!Uri.TryCreate(value, UriKind.Absolute, out uri) && !Uri.TryCreate("http://" + value, UriKind.Absolute, out uri))
			{
				return false;
			}

			return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
		}

		private static void Import(B1Form eventForm)
		{
			// Options are read when Import is pressed, so checkbox changes made after browsing
			// still apply.
			var importOptions = GetImportOptions(eventForm);
			var selectedConfigurationFile = eventForm.UserDatasources[UserdataSource.ConfigurationFile].ValueAsString;

			// The file path is set only after a package passes the checks in
			// CheckAndShowDataInFile and is cleared when a package fails them, so an incompatible
			// file never reaches the controller.
			if (!string.IsNullOrEmpty(selectedConfigurationFile))
			{
				if (Notification.Prompt(Translation.ImportSelectedConfigurationFileThisCanTakeSeveralMinutesDependingOnPackageContent))
				{
					// The counter goes up before the import starts, so an attempt that throws is
					// still counted.
					Module.MassImportCount++;

					var controller = new ConfigurationPackageController(selectedConfigurationFile, importOptions);
					controller.Import();

					// The form closes only after Import returns; if it throws, the form stays
					// open.
					eventForm.Close();
				}
			}
			else
			{
				Notification.StatusbarError(Translation.NoConfigurationFileSelected);
			}
		}

		private static void BrowseFile(B1Form eventForm)
		{
			// Fully qualified because both System.Windows.Forms and SBO.UI.Dialogs supply a type
			// named OpenFileDialog.
			var fileDialog = new System.Windows.Forms.OpenFileDialog
				             {
					             Filter = @"B1UP Configuration Package (*.bcp)|*.bcp",
					             RestoreDirectory = true,
					             Multiselect = false
				             };
			var file = SBO.UI.Dialogs.OpenFileDialog.ChooseFile(fileDialog);

			// When no path comes back, the form keeps its previous file, fields and grid.
			if (!string.IsNullOrEmpty(file))
			{
				CheckAndShowDataInFile(eventForm, file);
			}
		}

		/// <summary>
		/// Clears the grid, loads the package, and collects every compatibility problem before
		/// showing any of them. A rejected package leaves the grid and fields empty. A compatible
		/// one fills the fields and adds one row per item, grouped by module.
		/// </summary>
		private static void CheckAndShowDataInFile(B1Form eventForm, string file)
		{
			var dataTable = eventForm.DataTables[DataTable.DataToImport.Uid];
			// Clearing first means an earlier package's rows never stay beside a new package's
			// fields, even when the new one is rejected.
			dataTable.Rows.Clear();

			var importOptions = GetImportOptions(eventForm);
			var controller = new ConfigurationPackageController(file, importOptions);
			var package = controller.GetConfigurationPackageFromFile();

			var requiredB1UpVersion = package.ConfigurationPackageInformation.GetRequiredVersion();
			var currentConfiguration = ConfigurationController.GetConfiguration();
			var result = new ValidationResult();
			var currentB1UpVersion = Addon.AddonData.AssemblyVersion;

			// For example, a package that requires a higher version than the running assembly adds
			// one entry naming both versions. The remaining checks still run, so all problems are
			// reported together.
			if (requiredB1UpVersion > currentB1UpVersion)
			{
				result.Add(new ValidationResultEntry(string.Format(Translation.CannotImportConfigurationAsItRequireB1UpXAndYouOnlyHaveB1UpY, requiredB1UpVersion, currentB1UpVersion)));
			}
			// Each module check fires only when the package has items for that module and the
			// module is switched off in the current configuration. Metadata and universal
			// functions have no such check.
			if (package.B1Validations.Count > 0 && !currentConfiguration.UseB1ValidationSystem)
			{
				result.Add(new ValidationResultEntry(Translation.B1ValidationSystemIsNotActive));
			}
			if (package.FunctionButtons.Count > 0 && !currentConfiguration.UseFunctionButtons)
			{
				result.Add(new ValidationResultEntry(Translation.FunctionButtonsIsNotActive));
			}
			if (package.ItemPlacementTools.Count > 0 && !currentConfiguration.UseItemPlacementTool)
			{
				result.Add(new ValidationResultEntry(Translation.ItemPlacementToolIsNotActive));
			}
			if (package.MandatoryFields.Count > 0 && !currentConfiguration.UseMandatoryFields)
			{
				result.Add(new ValidationResultEntry(Translation.MandatoryFieldsIsNotActive));
			}
			if (package.B1SearchCustomizations.Count > 0 && !currentConfiguration.UseB1Search)
			{
				result.Add(new ValidationResultEntry(Translation.B1SearchIsNotActive));
			}

			// On any problem the file path and creator fields are cleared, which makes a later
			// Import stop with the no-file error.
			if (result.HasEntries)
			{
				eventForm.UserDatasources[UserdataSource.ConfigurationFile].ValueAsString = string.Empty;
				eventForm.UserDatasources[UserdataSource.Creator].ValueAsString = string.Empty;
				eventForm.UserDatasources[UserdataSource.CreatorEmail].ValueAsString = string.Empty;
				eventForm.UserDatasources[UserdataSource.CreatorWebsite].ValueAsString = string.Empty;
				eventForm.UserDatasources[UserdataSource.Description].ValueAsString = string.Empty;

				ValidationResultHelper.DisplaySimpleResult(ValidationResultHelper.DisplayType.Messagebox, result, Translation.YourCurrentB1UpConfigurationIsNotCompatibleWithThisConfigurationFile + Environment.NewLine, string.Empty, "- M" + Environment.NewLine);
				return;
			}

			try
			{
				// Freezing batches the many data source and grid updates; the finally block
				// unfreezes the form even if filling throws.
				eventForm.Freeze();

				eventForm.UserDatasources[UserdataSource.ConfigurationFile].ValueAsString = file;
				// Cut to 254 characters to fit the 254-character data sources created in
				// DesignForm. Description is bound to a long-text source and is not shortened.
				eventForm.UserDatasources[UserdataSource.Creator].ValueAsString = package.ConfigurationPackageInformation.CreatorName.ShortenString(254);
				eventForm.UserDatasources[UserdataSource.CreatorEmail].ValueAsString = package.ConfigurationPackageInformation.CreatorEmail.ShortenString(254);
				eventForm.UserDatasources[UserdataSource.CreatorWebsite].ValueAsString = package.ConfigurationPackageInformation.CreatorWeb.ShortenString(254);
				// Each newline becomes a carriage return, so a "\r\n" pair in the package turns
				// into "\r\r".
				eventForm.UserDatasources[UserdataSource.Description].ValueAsString = package.ConfigurationPackageInformation.Description.Replace("\n", "\r");

				eventForm.StaticTexts[StaticText.MetadataWarning].Visible = package.ContainsMetadata();
				// The checkbox stays hidden unless the package has universal functions, but its
				// value (true by default from OpenForm) is still passed in the import options.
				eventForm.CheckBoxes[Checkbox.ImportUniversalFunctionsWithNewUids].Visible = (package.UniversalFunctions.Count > 0);

				// Running row index shared by all sections. Each section adds its Count of rows in
				// one call and fills them from i upward, so the groups sit one after another. For
				// example, 2 tables and 3 fields give rows 0–1 and 2–4.
				var i = 0;

				if (package.MetadataTables.Count > 0)
				{
					// Every row of a section gets the same Module text (the section title with its
					// count in parentheses); this shared value is what the grid groups the rows
					// under.
					var parent = string.Format("{0} ({1})", Translation.MetadataTables, package.MetadataTables.Count);

					dataTable.Rows.Add(package.MetadataTables.Count);

					foreach (var table in package.MetadataTables)
					{
						dataTable.SetValue(DataTable.DataToImport.Columns.Module, i, parent);
						dataTable.SetValue(DataTable.DataToImport.Columns.Description, i, string.Format("{0} ({1})", table.Description, table.TableName));

						i++;
					}
				}

				if (package.MetadataFields.Count > 0)
				{
					var parent = string.Format("{0} ({1})", Translation.MetadataFields, package.MetadataFields.Count);

					dataTable.Rows.Add(package.MetadataFields.Count);

					foreach (var field in package.MetadataFields)
					{
						dataTable.SetValue(DataTable.DataToImport.Columns.Module, i, parent);
						// Fields are shown as description with "TableId - AliasId" in parentheses.
						dataTable.SetValue(DataTable.DataToImport.Columns.Description, i, string.Format("{0} ({1})", field.Description, field.TableId + " - " + field.AliasId));

						i++;
					}
				}

				if (package.MetadataUdos.Count > 0)
				{
					var parent = string.Format("{0} ({1})", Translation.MetadataUdo, package.MetadataUdos.Count);

					dataTable.Rows.Add(package.MetadataUdos.Count);

					foreach (var udo in package.MetadataUdos)
					{
						dataTable.SetValue(DataTable.DataToImport.Columns.Module, i, parent);
						dataTable.SetValue(DataTable.DataToImport.Columns.Description, i, string.Format("{0} ({1})", udo.Name, udo.Type));

						i++;
					}
				}

				if (package.MetadataKeys.Count > 0)
				{
					var parent = string.Format("{0} ({1})", Translation.MetadataKeys, package.MetadataKeys.Count);

					dataTable.Rows.Add(package.MetadataKeys.Count);

					foreach (var key in package.MetadataKeys)
					{
						dataTable.SetValue(DataTable.DataToImport.Columns.Module, i, parent);
						dataTable.SetValue(DataTable.DataToImport.Columns.Description, i, string.Format("{0} ({1})", key.KeyName, key.TableName));

						i++;
					}
				}

				if (package.UniversalFunctions.Count > 0)
				{
					var parent = string.Format("{0} ({1})", Translation.UniversalFunctions, package.UniversalFunctions.Count);

					dataTable.Rows.Add(package.UniversalFunctions.Count);

					foreach (var configuration in package.UniversalFunctions)
					{
						dataTable.SetValue(DataTable.DataToImport.Columns.Module, i, parent);
						// The type label comes from the universal functions controller rather than
						// from the configuration object itself.
						dataTable.SetValue(DataTable.DataToImport.Columns.Description, i, string.Format("{0} ({1})", configuration.Name, UniversalFunctions.Control.ConfigurationController.GetFunctionTypeDescription(configuration)));

						i++;
					}
				}

				if (package.B1Validations.Count > 0)
				{
					var parent = string.Format("{0} ({1})", Translation.B1ValidationSystem, package.B1Validations.Count);

					dataTable.Rows.Add(package.B1Validations.Count);

					foreach (var configuration in package.B1Validations)
					{
						dataTable.SetValue(DataTable.DataToImport.Columns.Module, i, parent);
						dataTable.SetValue(DataTable.DataToImport.Columns.Description, i, string.Format("{0} ({1})", configuration.Name, configuration.Trigger.FormType));

						i++;
					}
				}

				if (package.FunctionButtons.Count > 0)
				{
					var parent = string.Format("{0} ({1})", Translation.FunctionButtons, package.FunctionButtons.Count);

					dataTable.Rows.Add(package.FunctionButtons.Count);

					foreach (var configuration in package.FunctionButtons)
					{
						dataTable.SetValue(DataTable.DataToImport.Columns.Module, i, parent);
						dataTable.SetValue(DataTable.DataToImport.Columns.Description, i, string.Format("{0} ({1})", configuration.Description, configuration.FormType));

						i++;
					}
				}

				if (package.ItemPlacementTools.Count > 0)
				{
					var parent = string.Format("{0} ({1})", Translation.ItemPlacementTool, package.ItemPlacementTools.Count);

					dataTable.Rows.Add(package.ItemPlacementTools.Count);

					foreach (var configuration in package.ItemPlacementTools)
					{
						dataTable.SetValue(DataTable.DataToImport.Columns.Module, i, parent);
						dataTable.SetValue(DataTable.DataToImport.Columns.Description, i, string.Format("{0} ({1})", configuration.Description, configuration.FormType));

						i++;
					}
				}

				if (package.MandatoryFields.Count > 0)
				{
					var parent = string.Format("{0} ({1})", Translation.MandatoryFields, package.MandatoryFields.Count);

					dataTable.Rows.Add(package.MandatoryFields.Count);

					foreach (var configuration in package.MandatoryFields)
					{
						dataTable.SetValue(DataTable.DataToImport.Columns.Module, i, parent);
						dataTable.SetValue(DataTable.DataToImport.Columns.Description, i, string.Format("{0} ({1})", configuration.Description, configuration.FormType));

						i++;
					}
				}

				if (package.B1SearchCustomizations.Count > 0)
				{
					var parent = string.Format("{0} ({1})", Translation.B1Search, package.B1SearchCustomizations.Count);

					dataTable.Rows.Add(package.B1SearchCustomizations.Count);

					foreach (var configuration in package.B1SearchCustomizations)
					{
						dataTable.SetValue(DataTable.DataToImport.Columns.Module, i, parent);
						// B1Search rows use "Name - Remarks" instead of the parentheses used by
						// every other section.
						dataTable.SetValue(DataTable.DataToImport.Columns.Description, i, string.Format("{0} - {1}", configuration.Name, configuration.Remarks));

						i++;
					}
				}

				// Reapplied after filling so captions and read-only settings hold for the new
				// data, the columns fit the new text, and the groups start collapsed.
				FormatGrid(eventForm);
			}
			finally
			{
				eventForm.UnFreeze();
			}
		}

		private static ConfigurationPackageImportOptions GetImportOptions(B1Form eventForm)
		{
			// The constructor takes the remove-user-settings flag first and the new-UIDs flag
			// second; both come from one-character data sources read as booleans.
			return new ConfigurationPackageImportOptions(eventForm.UserDatasources[UserdataSource.RemoveUserSettingsFromConfigurations].ValueAsBoolean, eventForm.UserDatasources[UserdataSource.ImportUniversalFunctionsWithNewUids].ValueAsBoolean);
		}

		/// <summary>
		/// Defaults are set on every open, including when the layout is reloaded from XML: new UIDs
		/// on, user-setting removal off.
		/// </summary>
		public static void OpenForm()
		{
			var form = DesignForm();

			try
			{
				form.Freeze();

				form.UserDatasources[UserdataSource.ImportUniversalFunctionsWithNewUids].ValueAsBoolean = true;
				form.UserDatasources[UserdataSource.RemoveUserSettingsFromConfigurations].ValueAsBoolean = false;
			}
			finally
			{
				form.UnFreeze();
			}
		}

		private static B1Form DesignForm()
		{
			// The full build below runs only when no saved layout is returned; SaveToXML at its
			// end lets later opens skip it.
			var eventForm = B1Form.GetFromXml(FormType);

			if (eventForm == null)
			{
				// Fixed border style, 650 by 595, titled with the translated mass-import caption.
				eventForm = new B1Form(Translation.MassImportOfB1UsabilityPackageConfigurations, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 650, 595, false);

				// Create data sources
				eventForm.UserDatasources.Add(UserdataSource.ConfigurationFile, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
				// Checkbox values are stored in one-character short text sources, which
				// GetImportOptions reads as booleans.
				eventForm.UserDatasources.Add(UserdataSource.ImportUniversalFunctionsWithNewUids, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(UserdataSource.RemoveUserSettingsFromConfigurations, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(UserdataSource.Creator, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
				eventForm.UserDatasources.Add(UserdataSource.CreatorEmail, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
				eventForm.UserDatasources.Add(UserdataSource.CreatorWebsite, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
				// Long text has no size given, unlike the 254-character fields, so the package
				// description is not cut.
				eventForm.UserDatasources.Add(UserdataSource.Description, SAPbouiCOM.BoDataType.dt_LONG_TEXT);

				// Create data tables
				var dataToImportDataSource = eventForm.DataTables.Add(DataTable.DataToImport.Uid);
				dataToImportDataSource.Columns.Add(DataTable.DataToImport.Columns.Module, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
				dataToImportDataSource.Columns.Add(DataTable.DataToImport.Columns.Description, SAPbouiCOM.BoFieldsType.ft_Text, 254);

				// Create static texts
				var configurationPackage = eventForm.StaticTexts.Add(StaticText.ChooseConfiguration, Translation.ChooseConfigurationPackageToImport, 600);
				configurationPackage.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;
				var creator = eventForm.StaticTexts.Add(StaticText.Creator, Translation.Creator, 100);
				var fileConfiguration = eventForm.StaticTexts.Add(StaticText.File, Translation.ConfigurationFile, 100);
				var creatorEmail = eventForm.StaticTexts.Add(StaticText.CreatorEmail, SBO.QuariFen.LRF.SboTranslation.Email, 100);
				var creatorWebsite = eventForm.StaticTexts.Add(StaticText.CreatorWebsite, SBO.QuariFen.LRF.SboTranslation.WebSite, 100);
				var description = eventForm.StaticTexts.Add(StaticText.Description, SBO.QuariFen.LRF.SboTranslation.Description, 100);
				var content = eventForm.StaticTexts.Add(StaticText.Content, Translation.Content, 100);
				var metaDataWarning = eventForm.StaticTexts.Add(StaticText.MetadataWarning, Translation.NbSelectedPackageContainsMetadataItIsRecommendThatYouOnlyImportWhileAllOtherPeopleAreLoggedOut, 600);
				metaDataWarning.ForeColorEx = Color.Maroon;
				// Hidden until CheckAndShowDataInFile finds metadata in a package.
				metaDataWarning.Visible = false;

				// Create edit texts
				var selectedConfigutation = eventForm.EditTexts.Add(EditText.ConfigurationFile, Translation.ConfigurationFile, UserdataSource.ConfigurationFile, 475);
				// All value fields are read-only; their contents come only from a loaded package.
				selectedConfigutation.Enabled = false;
				var creatorName = eventForm.EditTexts.Add(EditText.Creator, Translation.Creator, UserdataSource.Creator, 475);
				creatorName.Enabled = false;
				var creatorMail = eventForm.EditTexts.Add(EditText.CreatorEmail, SBO.QuariFen.LRF.SboTranslation.Email, UserdataSource.CreatorEmail, 475);
				creatorMail.Enabled = false;
				var creatorWeb = eventForm.EditTexts.Add(EditText.CreatorWebsite, SBO.QuariFen.LRF.SboTranslation.WebSite, UserdataSource.CreatorWebsite, 475);
				creatorWeb.Enabled = false;
				var descriptionText = eventForm.EditTexts.AddTextArea(EditText.Description, SBO.QuariFen.LRF.SboTranslation.Description, UserdataSource.Description, 491, 50, true);
				descriptionText.Enabled = false;

				// Create checkboxes
				var importUniversalFunctionsWithNewUniqueCodesCheckbox = eventForm.CheckBoxes.Add(Checkbox.ImportUniversalFunctionsWithNewUids, Translation.ImportUniversalFunctionsWithNewUidsToEnsureUniqueCodes, UserdataSource.ImportUniversalFunctionsWithNewUids, 350);
				importUniversalFunctionsWithNewUniqueCodesCheckbox.Visible = false;
				var removeUserSettingsFromConfigurations = eventForm.CheckBoxes.Add(Checkbox.RemoveUserSettingsFromConfigurations, Translation.RemoveUserSettingsFromConfigurations, UserdataSource.RemoveUserSettingsFromConfigurations, 250);

				// Create grids
				var dataToImportGrid = eventForm.Grids.Add(Grid.DataToImport, dataToImportDataSource, 1, 491, 350, SAPbouiCOM.BoMatrixSelect.ms_None);

				// Create buttons
				var browse = eventForm.Buttons.Add(Button.Browse, "...", 20, 14);
				// The Import button is added as the form's OK button under Button.Import, which is
				// the UID EventItem checks for.
				eventForm.Buttons.AddOk(Button.Import, SBO.QuariFen.LRF.SboTranslation.Import);
				eventForm.Buttons.AddCancel();
				// The two "<" buttons are placed right of and linked to the email and website
				// fields further down.
				var creatorMailLaunch = eventForm.Buttons.Add(Button.CreatorEmail, "<", 20, 14);
				var creatorWebLaunch = eventForm.Buttons.Add(Button.CreatorWebsite, "<", 20, 14);

				// Initial placement
				configurationPackage.Move(5, 5);
				// The path field sits 5 below the heading and its label 10 below, which offsets
				// the label slightly against the field.
				selectedConfigutation.PlaceBelow(configurationPackage, 5);
				fileConfiguration.PlaceBelow(configurationPackage, 10);

				// Place creation descriptions and values
				eventForm.PlaceItems(2, true, fileConfiguration, selectedConfigutation, creator, creatorName, creatorEmail, creatorMail, creatorWebsite, creatorWeb, description, descriptionText);

				// Place content
				content.PlaceBelow(description, 40);
				dataToImportGrid.PlaceRightTo(content);

				creatorMailLaunch.PlaceRightTo(creatorMail, 1);
				creatorWebLaunch.PlaceRightTo(creatorWeb, 1);
				browse.PlaceRightTo(selectedConfigutation, 1);

				// Link items
				creatorMailLaunch.LinkTo(creatorMail);
				browse.LinkTo(selectedConfigutation);
				creatorWebLaunch.LinkTo(creatorWeb);

				// Place warnings
				metaDataWarning.PlaceAboveEx(Button.Import, 10);

				// Place checkboxes
				importUniversalFunctionsWithNewUniqueCodesCheckbox.PlaceRightTo("2");
				importUniversalFunctionsWithNewUniqueCodesCheckbox.Move(0, -5);
				removeUserSettingsFromConfigurations.PlaceBelow(importUniversalFunctionsWithNewUniqueCodesCheckbox);

				// Set tab order
				eventForm.SetTabOrder(selectedConfigutation, creatorName, creatorMail, creatorWeb, descriptionText);

				// Formatting the empty grid here makes the captions and grouping part of the saved
				// layout.
				FormatGrid(eventForm);

				eventForm.AddSupportForHebrewLanguage();

				// Saved after every item, placement and the Hebrew support are in place, so a
				// reloaded form matches this build.
				eventForm.SaveToXML();
			}

			return eventForm;
		}

		/// <summary>
		/// Called once at design time and again after every successful browse. The grid is disabled
		/// and both columns are made non-editable, so it can only display the package contents.
		/// </summary>
		private static void FormatGrid(B1Form eventForm)
		{
			var dataToImportGrid = eventForm.Grids[Grid.DataToImport];
			// Collapse level 1 groups rows by the first column, Module, producing one expandable
			// node per section.
			dataToImportGrid.CollapseLevel = 1;
			dataToImportGrid.Enabled = false;

			var dataToImportModuleColumn = dataToImportGrid.Columns[DataTable.DataToImport.Columns.Module];
			dataToImportModuleColumn.Editable = false;
			dataToImportModuleColumn.TitleObject.Caption = Translation.Module;

			var dataToImportDescriptionColumn = dataToImportGrid.Columns[DataTable.DataToImport.Columns.Description];
			dataToImportDescriptionColumn.Editable = false;
			dataToImportDescriptionColumn.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Description;

			dataToImportGrid.AutoResizeColumns();

			// Collapsing last means a freshly loaded package shows only its section headings until
			// the user expands them.
			dataToImportGrid.Rows.CollapseAll();
		}
	}
}
