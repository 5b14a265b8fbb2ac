/*
 * Builds and runs an export dialog for user-defined metadata, with one folder pane each for
 * user-defined tables, user-defined fields and user-defined objects. OpenForm gets the form from
 * DesignForm, resets the controller cache, fills the three form data tables through the Load
 * methods and sets up each grid's columns. Every row starts with its Include column set to "N",
 * and the user ticks the rows to export. The Export button gets a folder and turns the ticked rows
 * back into controller objects by matching key columns. It then hands them to
 * MetadataImportExportController. Ticking the IncludeElderix checkbox clears and reloads all three
 * lists with the new flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MasterDataManager.Control;
using MasterDataManager.LRF;
using MasterDataManager.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace MasterDataManager.View
{
	public class MetadataManagerExportForm : ModuleFormAdapter
	{
		public const string FormType = "BOY_81_MDMFE";

		#region FormElements

		/// <summary>
		/// Item ids for the form's controls. The grid and data-table ids are looked up by these
		/// strings at design, load and export time, so a change here must match every lookup.
		/// </summary>
		private struct Button
		{
			public const string Export = "BOY_18_07";
		}

		private struct CheckBox
		{
			public const string IncludeElderix = "BOY_08";
		}

		private struct DataTable
		{
			/// <summary>
			/// Each nested Columns struct gives the column ids of one form data table. The grids
			/// bound to these tables show columns under the same ids.
			/// </summary>
			public struct UdfFields
			{
				public const string Uid = "BOY_18_05";

				public struct Columns
				{
					public const string Include = "BOY_18_05a";
					public const string TableId = "BOY_18_05c";
					public const string AliasId = "BOY_18_05d";
					public const string Description = "BOY_18_05e";
				}
			}

			public struct UdfTables
			{
				public const string Uid = "BOY_18_04";

				public struct Columns
				{
					public const string Include = "BOY_18_04a";
					public const string TableName = "BOY_18_04b";
					public const string Description = "BOY_18_04c";
					public const string ObjectType = "BOY_18_04d";
				}
			}

			public struct Udo
			{
				public const string Uid = "BOY_18_06";

				public struct Columns
				{
					public const string Include = "BOY_18_06a";
					public const string Code = "BOY_18_06b";
					public const string Name = "BOY_18_06c";
					public const string TableName = "BOY_18_06d";
				}
			}
		}

		private struct Folders
		{
			public const string FolderPrefix = "BOY_1";
		}

		private struct Grid
		{
			public const string UdfTable = "BOY_81_01";
			public const string UdfField = "BOY_81_02";
			public const string Udo = "BOY_81_03";
		}

		/// <summary>
		/// Pane numbers for the three folders. DesignForm also uses them as the folder keys and as
		/// the pane each grid is added to.
		/// </summary>
		private struct Panelevels
		{
			public const int UdfTable = 1;
			public const int UdfField = 2;
			public const int Udo = 3;
		}

		private struct UserdataSource
		{
			public const string IncludeElderix = "BOY_09";
		}

		#endregion

		public MetadataManagerExportForm(AddonData addonData) : base(addonData)
		{
		}

		/// <summary>
		/// Routes item events for this form type only. The folder checks come first and each
		/// returns early, so one event triggers at most one action.
		/// </summary>
		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);

			if (pVal.FormTypeEx != FormType) return;

			// The folder id is FolderPrefix, an underscore and the number, where the number equals
			// the pane-level key DesignForm gives that folder. Switching PaneLevel shows only the
			// grid added to that pane.
			if (pVal.IsItemPressed(string.Format("{0}_{1}", Folders.FolderPrefix, 1), EventState.After))
			{
				eventForm.PaneLevel = Panelevels.UdfTable;
				return;
			}
			if (pVal.IsItemPressed(string.Format("{0}_{1}", Folders.FolderPrefix, 2), EventState.After))
			{
				eventForm.PaneLevel = Panelevels.UdfField;
				return;
			}
			if (pVal.IsItemPressed(string.Format("{0}_{1}", Folders.FolderPrefix, 3), EventState.After))
			{
				eventForm.PaneLevel = Panelevels.Udo;
				return;
			}

			if (pVal.IsItemPressed(Button.Export))
			{
				Export(eventForm);
				return;
			}
			if (pVal.IsClick(CheckBox.IncludeElderix))
			{
				ReloadView(pVal, eventForm);
			}
		}

		/// <summary>
		/// Asks for confirmation, flips the IncludeElderix datasource from its current value and
		/// rebuilds all three lists with the flipped flag. If the user declines, BubbleEvent is set
		/// to false so the click does not go further.
		/// </summary>
		private static void ReloadView(B1ItemEvent pVal, B1Form eventForm)
		{
			if (Notification.Prompt(Translation.ThisWillReloadTheDataAndClearAllSelectionsContinue))
			{
				bool includeElderix = eventForm.UserDatasources[UserdataSource.IncludeElderix].ValueAsBoolean;
				// The new flag is worked out from the value read before writing, so a stored "Y"
				// reloads with false and the box is written as "N".
				if (includeElderix)
				{
					includeElderix = false;
					eventForm.CheckBoxes[CheckBox.IncludeElderix].SetDatasourceValue("N");
				}
				else
				{
					includeElderix = true;
					eventForm.CheckBoxes[CheckBox.IncludeElderix].SetDatasourceValue("Y");
				}
				eventForm.Freeze();

				// The Load methods append rows and then write from row 0, so the tables must be
				// empty first. Otherwise old rows would stay behind the new ones.
				eventForm.DataTables[DataTable.UdfTables.Uid].Rows.Clear();
				eventForm.DataTables[DataTable.UdfFields.Uid].Rows.Clear();
				eventForm.DataTables[DataTable.Udo.Uid].Rows.Clear();
				// Cleared so the controller lists below come back for the new flag, not from the
				// cache.
				MetadataManagerController.ResetCache();
				// FormatUdfGrid fills the table combo only when it has no valid values. Clearing
				// it here makes the reload fill it again.
				eventForm.Grids[Grid.UdfField].ComboBoxColumns[DataTable.UdfFields.Columns.TableId].ValidValues.Clear();

				Notification.StatusbarWarning(Translation.LoadingUDFtables);
				LoadUdfTablesData(eventForm, includeElderix);
				Notification.StatusbarWarning(Translation.LoadingUDFFields);
				LoadUdfFields(eventForm, includeElderix);
				Notification.StatusbarWarning(Translation.LoadingUDOs);
				LoadUdoData(eventForm, includeElderix);
				Notification.StatusbarWarning(Translation.Ready);

				FormatUdtGrid(eventForm);
				FormatUdfGrid(eventForm);
				FormatUdoGrid(eventForm);

				eventForm.UnFreeze();
			}
			else
			{
				pVal.BubbleEvent = false;
			}
		}

		/// <summary>
		/// Exports only the rows ticked in the three grids. Any exception is caught and shown on
		/// the status bar, including the exception's text.
		/// </summary>
		private static void Export(B1Form eventForm)
		{
			string exportToUrl = Browse();
			if (string.IsNullOrEmpty(exportToUrl))
			{
				Notification.StatusbarError("Please select a folder to export to");
				return;
			}

			try
			{
				// The flag is read from the datasource at export time and passed both to the
				// lookups and to the export call.
				bool includeElderix = eventForm.UserDatasources[UserdataSource.IncludeElderix].ValueAsBoolean;
				Module.FeedbackUsageOfMetadataExport++;

				Notification.StatusbarWarning("1/4 " + Translation.ExportingUDFtables);
				List<UdfTable> udfTables = GetUdfTables(eventForm, includeElderix);
				Notification.StatusbarWarning("2/4 " + Translation.ExportingUDFields);
				List<UdfField> udfFields = GetUdfFields(eventForm, includeElderix);
				Notification.StatusbarWarning("3/4 " + Translation.ExportingUDOs);
				List<Udo> udos = GetUdos(eventForm, includeElderix);

				var metadata = new Metadata(udfTables, udfFields, udos);
				MetadataImportExportController.Export(metadata, exportToUrl, includeElderix);
				Notification.StatusbarSuccess("Export done");
			}
			catch (Exception ex)
			{
				Notification.StatusbarError("Could not export: " + ex);
			}
		}

		/// <summary>
		/// For each row whose Include is "Y", adds every controller table whose TableName equals
		/// that row's name. For example, rows marked Y, N, Y lead to two lookups. A name that
		/// matches two controller entries adds both.
		/// </summary>
		private static List<UdfTable> GetUdfTables(B1Form eventForm, bool includeElderix)
		{
			var udfTables = new List<UdfTable>();
			B1DataTable dataTable = eventForm.DataTables[DataTable.UdfTables.Uid];
			// Fetched once before the loop, then searched again for each ticked row.
			IEnumerable<UdfTable> managerUdfTables = MetadataManagerController.GetAllUdfTables(includeElderix);
			for (int row = 0; row < dataTable.Rows.Count; row++)
			{
				if (dataTable.GetValueAsString(DataTable.UdfTables.Columns.Include, row) != "Y")
					continue;
				string tableName = dataTable.GetValueAsString(DataTable.UdfTables.Columns.TableName, row);
				udfTables.AddRange(managerUdfTables.Where(udfTable => udfTable.TableName == tableName));
			}

			return udfTables;
		}

		/// <summary>
		/// Matches a ticked row to controller fields on both TableId and AliasId. The same alias on
		/// another table is not picked up. The first argument true is the same one LoadUdfFields
		/// passes, so both see the same set of fields.
		/// </summary>
		private static List<UdfField> GetUdfFields(B1Form eventForm, bool includeElderix)
		{
			var udfFields = new List<UdfField>();
			B1DataTable dataTable = eventForm.DataTables[DataTable.UdfFields.Uid];
			List<UdfField> managerUdfFields = MetadataManagerController.GetAllUdfFields(true, includeElderix);
			for (int row = 0; row < dataTable.Rows.Count; row++)
			{
				if (dataTable.GetValueAsString(DataTable.UdfFields.Columns.Include, row) != "Y")
					continue;
				string tableId = dataTable.GetValueAsString(DataTable.UdfFields.Columns.TableId, row);
				string aliasId = dataTable.GetValueAsString(DataTable.UdfFields.Columns.AliasId, row);
				udfFields.AddRange(managerUdfFields.Where(udfField => udfField.TableId == tableId && udfField.AliasId == aliasId));
			}
			return udfFields;
		}

		/// <summary>
		/// A controller object is taken only when Code, Name and TableName all equal the ticked
		/// row's values.
		/// </summary>
		private static List<Udo> GetUdos(B1Form eventForm, bool includeElderix)
		{
			var udos = new List<Udo>();
			B1DataTable dataTable = eventForm.DataTables[DataTable.Udo.Uid];
			List<Udo> managerUdos = MetadataManagerController.GetAllUdos(includeElderix);
			for (int row = 0; row < dataTable.Rows.Count; row++)
			{
				if (dataTable.GetValueAsString(DataTable.Udo.Columns.Include, row) != "Y")
					continue;
				string code = dataTable.GetValueAsString(DataTable.Udo.Columns.Code, row);
				string name = dataTable.GetValueAsString(DataTable.Udo.Columns.Name, row);
				string tableName = dataTable.GetValueAsString(DataTable.Udo.Columns.TableName, row);
				udos.AddRange(managerUdos.Where(udos1 => udos1.Code == code && udos1.Name == name && udos1.TableName == tableName));
			}
			return udos;
		}

		/// <summary>
		/// Returns the chosen folder, or an empty string when the dialog gives null or empty.
		/// Export treats the empty string as a cancel.
		/// </summary>
		private static string Browse()
		{
			string s = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);
			if (!string.IsNullOrEmpty(s))
				return s;
			return string.Empty;
		}

		/// <summary>
		/// The first load always uses includeElderix false. Freeze is in a try/finally so the form
		/// is unfrozen even if loading throws.
		/// </summary>
		public static void OpenForm()
		{
			B1Form form = DesignForm();
			try
			{
				form.Freeze();
				form.AddEnviromentInformationToTitle();
				// Clicks the first folder so the form opens on the user-defined tables pane.
				form.Folders[string.Format("{0}_{1}", Folders.FolderPrefix, 1)].Click();

				MetadataManagerController.ResetCache();

				Notification.StatusbarWarning(Translation.LoadingUDFtables);
				LoadUdfTablesData(form, false);
				Notification.StatusbarWarning(Translation.LoadingUDFFields);
				LoadUdfFields(form, false);
				Notification.StatusbarWarning(Translation.LoadingUDOs);
				LoadUdoData(form, false);
				Notification.StatusbarWarning(Translation.Ready);

				FormatUdtGrid(form);
				FormatUdfGrid(form);
				FormatUdoGrid(form);
			}
			finally
			{
				form.UnFreeze();
			}
		}

		/// <summary>
		/// Lists only tables whose UsedInObj is empty. It expects an empty data table, because it
		/// adds Count rows and writes from row 0.
		/// </summary>
		private static void LoadUdfTablesData(B1Form form, bool includeElderix)
		{
			List<UdfTable> udfTables = MetadataManagerController.GetAllUdfTables(includeElderix).Where(u => string.IsNullOrEmpty(u.UsedInObj)).ToList();

			B1DataTable udfTablesDataTable = form.DataTables[DataTable.UdfTables.Uid];
			// Adds all the rows at once, then fills them by index. For 3 tables, rows 0 to 2 are
			// added and filled in order.
			udfTablesDataTable.Rows.Add(udfTables.Count);
			int row = 0;
			foreach (UdfTable udfTable in udfTables)
			{
				udfTablesDataTable.SetValue(DataTable.UdfTables.Columns.Include, row, "N");
				udfTablesDataTable.SetValue(DataTable.UdfTables.Columns.TableName, row, udfTable.TableName);
				udfTablesDataTable.SetValue(DataTable.UdfTables.Columns.Description, row, udfTable.Description);
				// The raw table type is shown as the text returned by GetHumanObjectType.
				udfTablesDataTable.SetValue(DataTable.UdfTables.Columns.ObjectType, row, MetadataManagerController.GetHumanObjectType(udfTable.Type));
				row++;
			}
		}

		/// <summary>
		/// Fills the fields table from row 0 in the controller's order, with Include unticked.
		/// TableId holds the key that the combo column later shows as a description.
		/// </summary>
		private static void LoadUdfFields(B1Form form, bool includeElderix)
		{
			List<UdfField> udfFields = MetadataManagerController.GetAllUdfFields(true, includeElderix);

			B1DataTable udfFieldsDataTable = form.DataTables[DataTable.UdfFields.Uid];
			udfFieldsDataTable.Rows.Add(udfFields.Count);
			int row = 0;
			foreach (UdfField udfField in udfFields)
			{
				udfFieldsDataTable.SetValue(DataTable.UdfFields.Columns.Include, row, "N");
				udfFieldsDataTable.SetValue(DataTable.UdfFields.Columns.TableId, row, udfField.TableId);
				udfFieldsDataTable.SetValue(DataTable.UdfFields.Columns.AliasId, row, udfField.AliasId);
				udfFieldsDataTable.SetValue(DataTable.UdfFields.Columns.Description, row, udfField.Description);
				row++;
			}
		}

		/// <summary>
		/// Same pattern for user-defined objects: one row per object, Include set to "N".
		/// </summary>
		private static void LoadUdoData(B1Form form, bool includeElderix)
		{
			List<Udo> udos = MetadataManagerController.GetAllUdos(includeElderix);

			B1DataTable udosDataTable = form.DataTables[DataTable.Udo.Uid];
			udosDataTable.Rows.Add(udos.Count);
			int row = 0;
			foreach (Udo udo in udos)
			{
				udosDataTable.SetValue(DataTable.Udo.Columns.Include, row, "N");
				udosDataTable.SetValue(DataTable.Udo.Columns.Code, row, udo.Code);
				udosDataTable.SetValue(DataTable.Udo.Columns.Name, row, udo.Name);
				udosDataTable.SetValue(DataTable.Udo.Columns.TableName, row, udo.TableName);
				row++;
			}
		}

		/// <summary>
		/// Returns the form loaded from saved XML when GetFromXml finds one. Otherwise it builds
		/// the form in code and saves it with SaveToXML, so later opens take the first branch.
		/// Layout changes made here take effect only when GetFromXml returns null.
		/// </summary>
		private static B1Form DesignForm()
		{
			var form = B1Form.GetFromXml(FormType);
			if (form != null)
			{
				return form;
			}

			form = new B1Form(
				"Metadata Manager - Export",
				FormType,
				BoFormBorderStyle.fbs_Fixed,
				580,
				600);

			var folders = new Dictionary<int, string>
			{
				{Panelevels.UdfTable, Translation.UserDefinedTables},
				{Panelevels.UdfField, Translation.UserDefinedFields},
				{Panelevels.Udo, Translation.UserDefinedObject}
			};
			// A single-character datasource for the IncludeElderix checkbox, holding "Y" or "N" as
			// ReloadView writes it.
			form.UserDatasources.Add(UserdataSource.IncludeElderix, BoDataType.dt_SHORT_TEXT, 1);
			form.Folders.AddRangeEx(Folders.FolderPrefix, folders, 550, 500, 5, 5);

			B1DataTable udfTables = form.DataTables.Add(DataTable.UdfTables.Uid);
			// The Include columns hold one character, "Y" or "N", which the grids show as check
			// boxes and the Get methods test for "Y".
			udfTables.Columns.Add(DataTable.UdfTables.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
			udfTables.Columns.Add(DataTable.UdfTables.Columns.TableName, BoFieldsType.ft_AlphaNumeric, 19);
			udfTables.Columns.Add(DataTable.UdfTables.Columns.Description, BoFieldsType.ft_AlphaNumeric, 30);
			udfTables.Columns.Add(DataTable.UdfTables.Columns.ObjectType, BoFieldsType.ft_AlphaNumeric, 30);

			B1DataTable udfFields = form.DataTables.Add(DataTable.UdfFields.Uid);
			udfFields.Columns.Add(DataTable.UdfFields.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
			udfFields.Columns.Add(DataTable.UdfFields.Columns.TableId, BoFieldsType.ft_AlphaNumeric, 30);
			udfFields.Columns.Add(DataTable.UdfFields.Columns.AliasId, BoFieldsType.ft_AlphaNumeric, 19);
			udfFields.Columns.Add(DataTable.UdfFields.Columns.Description, BoFieldsType.ft_AlphaNumeric, 30);

			B1DataTable udos = form.DataTables.Add(DataTable.Udo.Uid);
			udos.Columns.Add(DataTable.Udo.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
			udos.Columns.Add(DataTable.Udo.Columns.Code, BoFieldsType.ft_AlphaNumeric, 50);
			udos.Columns.Add(DataTable.Udo.Columns.Name, BoFieldsType.ft_AlphaNumeric, 254);
			udos.Columns.Add(DataTable.Udo.Columns.TableName, BoFieldsType.ft_AlphaNumeric, 254);

			// Each grid is bound to its data table and put on its own pane. All three take the
			// same size and position, since only one pane shows at a time.
			var udtGrid = form.Grids.AddToPane(Panelevels.UdfTable, Grid.UdfTable, udfTables, 540, 490);
			udtGrid.Move(10, 30);
			var udfGrid = form.Grids.AddToPane(Panelevels.UdfField, Grid.UdfField, udfFields, 540, 490);
			udfGrid.Move(10, 30);
			var udoGrid = form.Grids.AddToPane(Panelevels.Udo, Grid.Udo, udos, 540, 490);
			udoGrid.Move(10, 30);
			var checkbox = form.CheckBoxes.Add(CheckBox.IncludeElderix, Translation.IncludeElderixMetadata, UserdataSource.IncludeElderix, width: 150);
			form.Buttons.AddOk(Button.Export, SboTranslation.Export);
			form.Buttons.AddCancel();

			// "2" is the standard Cancel button id in SAP Business One, so the checkbox is placed
			// to its right.
			checkbox.PlaceRightTo("2", 280);

			form.AddSupportForHebrewLanguage();
			form.SaveToXML();
			return form;
		}

		/// <summary>
		/// Sets captions and sorting on the tables grid and makes every column read-only except
		/// Include, so ticking rows is the only edit. Freeze and UnFreeze sit in try/finally, and
		/// the same holds inside callers that have already frozen the form.
		/// </summary>
		private static void FormatUdtGrid(B1Form form)
		{
			try
			{
				form.Freeze();
				B1Grid udtGrid = form.Grids[Grid.UdfTable];
				var include = udtGrid.CheckBoxColumns[DataTable.UdfTables.Columns.Include];
				include.TitleObject.Caption = SboTranslation.Include;
				var tableName = udtGrid.EditTextColumns[DataTable.UdfTables.Columns.TableName];
				tableName.TitleObject.Caption = Translation.TableName;
				tableName.TitleObject.Sortable = true;
				tableName.Editable = false;
				var desc = udtGrid.EditTextColumns[DataTable.UdfTables.Columns.Description];
				desc.TitleObject.Caption = SboTranslation.Description;
				desc.TitleObject.Sortable = true;
				desc.Editable = false;
				var type = udtGrid.EditTextColumns[DataTable.UdfTables.Columns.ObjectType];
				type.TitleObject.Caption = Translation.ObjectType;
				type.TitleObject.Sortable = true;
				type.Editable = false;
				udtGrid.AutoResizeColumns();
			}
			finally
			{
				form.UnFreeze();
			}
		}

		private static void FormatUdfGrid(B1Form form)
		{
			try
			{
				form.Freeze();
				B1Grid udfGrid = form.Grids[Grid.UdfField];
				var include = udfGrid.CheckBoxColumns[DataTable.UdfFields.Columns.Include];
				include.TitleObject.Caption = SboTranslation.Include;

				var tableId = udfGrid.ComboBoxColumns[DataTable.UdfFields.Columns.TableId];
				// Shows the description of each valid value instead of the stored table id.
				tableId.DisplayType = BoComboDisplayType.cdt_Description;
				tableId.TitleObject.Caption = Translation.Table;
				tableId.TitleObject.Sortable = true;
				tableId.Editable = false;
				// Filled only when empty, so repeated formatting does not add the values twice.
				// ReloadView clears the values so this runs again.
				if (tableId.ValidValues.Count == 0)
				{
					tableId.SetValidValues(MetadataManagerController.GetTableNameValidValues());
				}

				var title = udfGrid.EditTextColumns[DataTable.UdfFields.Columns.AliasId];
				title.TitleObject.Caption = SboTranslation.Title;
				title.TitleObject.Sortable = true;
				title.Editable = false;
				var desc = udfGrid.EditTextColumns[DataTable.UdfFields.Columns.Description];
				desc.TitleObject.Caption = SboTranslation.Description;
				desc.TitleObject.Sortable = true;
				desc.Editable = false;
				udfGrid.AutoResizeColumns();
			}
			finally
			{
				form.UnFreeze();
			}
		}

		/// <summary>
		/// Same column setup for the objects grid. Code, Name and TableName are read-only and
		/// sortable, and only Include can be changed.
		/// </summary>
		private static void FormatUdoGrid(B1Form form)
		{
			try
			{
				form.Freeze();
				B1Grid udoGrid = form.Grids[Grid.Udo];
				var include = udoGrid.CheckBoxColumns[DataTable.Udo.Columns.Include];
				include.TitleObject.Caption = SboTranslation.Include;
				var code = udoGrid.EditTextColumns[DataTable.Udo.Columns.Code];
				code.TitleObject.Caption = SboTranslation.Code;
				code.Editable = false;
				code.TitleObject.Sortable = true;
				var name = udoGrid.EditTextColumns[DataTable.Udo.Columns.Name];
				name.TitleObject.Caption = SboTranslation.Name;
				name.Editable = false;
				name.TitleObject.Sortable = true;
				var tableName = udoGrid.EditTextColumns[DataTable.Udo.Columns.TableName];
				tableName.TitleObject.Caption = Translation.TableName;
				tableName.Editable = false;
				tableName.TitleObject.Sortable = true;
				udoGrid.AutoResizeColumns();
			}
			finally
			{
				form.UnFreeze();
			}
		}
	}
}
