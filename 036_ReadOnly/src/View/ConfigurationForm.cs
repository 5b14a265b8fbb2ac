/*
 * Builds and drives the form where, for one parent form, a user chooses which items become
 * read-only in add, update and find modes, and for which users. OpenForm collects the parent's
 * candidate items and fills one grid row per item from a stored config or from defaults. It also
 * stores the parent's form type in a user data source. Pressing item 1 in update mode reads the
 * rows back and hands those with a mode ticked to ConfigurationController. Double-click,
 * right-click and menu handling for the users column goes to SelectUsers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Elderix.Utilities;
using ReadOnly.Control;
using ReadOnly.Model;
using SAPbouiCOM;
using SBO;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared;
using Shared.Control;
using Shared.Model;
using B1Grid = SBO.UI.FormItems.B1Grid;
using B1Item = SBO.UI.FormItems.B1Item;

namespace ReadOnly.View
{	
		public class ConfigurationForm : ModuleFormAdapter
		{
			#region Constructor(s)
			public ConfigurationForm(AddonData addonData) : base(addonData) {}
			#endregion Constructor(s)
			
			#region Constants
			/// <summary>
			/// Form type of this form, used both to find its saved XML layout and to recognise its
			/// events.
			/// </summary>
			public const string FormType = "BOY_A2_CONF";
			
			#region DataSources
			private struct Userdatasource
			{
				/// <summary>
				/// Holds the parent form type: OpenForm writes it and Update reads it back to know
				/// which configs to save.
				/// </summary>
				public const string ReadOnlyFormType = "BOY_A2_04";
			}
			#endregion DataSources
			
			#region DataTables
			/// <summary>
			/// The table uid and every column id except Description equal the B1Data attributes on
			/// ConfigViewModel, which lets Update read grid rows back as ConfigViewModel objects.
			/// </summary>
			internal struct DataTable
			{
				public struct ReadOnly
				{
					public const string Uid = "BOY_A2_01";
					
					public struct Column
					{
						public const string ItemUid = "BOY_A2_01a";
						public const string Description = "BOY_A2_01b";
						public const string Add = "BOY_A2_01c";
						public const string Ok = "BOY_A2_01d";
						public const string Find = "BOY_A2_01e";
						public const string Users = "BOY_A2_01f";
						public const string UserSetting = "BOY_A2_01g";
						public const string Category = "BOY_A2_01h";
                    }
				}
			}
			
			#endregion DataTables
			
			#region Items
			#region Static Text
			private struct StaticText
			{
				public const string TipUser = "BOY_A2_05";
			}
			#endregion Static Text
			
			#region Static Texts
			private struct StaticTexts
			{
				public const string Items = "BOY_A2_02";
			}
			#endregion Static Texts
			
			#region Grids
			private struct Grids
			{
				public const string ReadOnly = "BOY_A2_03";
			}
			#endregion Grids
			
			#endregion Items
			#endregion Constants

			#region Event Controls

			public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
			{
				base.EventItem(pVal, eventForm);
                pVal.DisableGridColumnSelect(FormType, Grids.ReadOnly, "RowsHeader");
                if (pVal.FormTypeEx == FormType)
                {
                    // Saving is tied to item 1 being pressed while the form is in update mode; the
                    // return skips the double-click check for that event.
                    if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE))
                    {
                        Update(eventForm);
                        return;
                    }
                    // Row -1 is excluded so a double-click on the column title opens nothing; the
                    // picker is given the grid, column and row of the clicked cell.
                    if (pVal.IsDoubleClick(Grids.ReadOnly) && pVal.ColUID == DataTable.ReadOnly.Column.Users && pVal.Row != -1)
                    {
                        SelectUsers.OpenForm(eventForm, BoFormItemTypes.it_GRID, pVal.ItemUID, pVal.ColUID, pVal.Row);
                    }
                }
			}

			public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
			{
				base.EventRightClick(pVal, eventForm);
                SelectUsers.HandleRightClickEvent(pVal, eventForm, FormType, Grids.ReadOnly, DataTable.ReadOnly.Column.Users);
			}

			public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
			{
				base.EventMenu(pVal, eventForm);
				SelectUsers.HandleMenuEvent(pVal, eventForm, FormType, BoFormItemTypes.it_GRID, Grids.ReadOnly, DataTable.ReadOnly.Column.Users);
			}

			#endregion EventControls

            #region Methods

            /// <summary>
            /// Reads every grid row, drops rows with none of the three modes ticked and saves the
            /// rest for the stored parent form type, so dropped rows lose any stored config. The
            /// parent's title is looked up only for the final message, and any failure in that
            /// lookup falls back to the word parent.
            /// </summary>
            private static void Update(B1Form f)
            {
                Notification.StatusbarWarning(LRF.Translation.UpdatingConfiguration);
                var dataTable = f.DataTables[DataTable.ReadOnly.Uid];
                var configViewModels = B1DataTable.ObjectGenerator<ConfigViewModel>.GetRecords(dataTable).Where(x => x.AddMode || x.FindMode || x.OkMode).ToList();
                var formType = f.UserDatasources[Userdatasource.ReadOnlyFormType].ValueAsString;
                ConfigurationController.UpdateConfiguration(configViewModels, formType);
                string parentWindowTitle;
                try
                {
                    parentWindowTitle = Connection.SboApplication.ResourceData.GetFormInfo(formType).Title;
                }
                catch 
                {
                    parentWindowTitle = "parent";
                } 
                Notification.MessageBox(string.Format(LRF.Translation.PleaseCloseTheParentWindowToEnableReadOnly, parentWindowTitle));
            }
            
            /// <summary>
            /// Candidate items are collected before the new form is created. For each item, the
            /// stored config with the parent's form type and item uid supplies modes, users, user
            /// setting and category. Without one, all modes are off, users and category are empty,
            /// and the setting is include users. This match ignores the user, so every stored entry
            /// appears.
            /// </summary>
            public static void OpenForm(B1Form eventForm)
            {
                Notification.StatusbarWarning(LRF.Translation.CollectingDataPleaseWait, BoMessageTime.bmt_Medium);
                var items = CollectionController.GetPossibleReadOnlyEntries(eventForm, ConfigurationController.GetConfigurations());
                Notification.StatusbarClear();
                var newForm = DesignForm();
                try
                {
                    newForm.Freeze();
                    newForm.AddEnviromentInformationToTitle();
                    newForm.UserDatasources[Userdatasource.ReadOnlyFormType].ValueAsString = eventForm.TypeEx;
                    var formType = eventForm.TypeEx;
                    var records = new List<B1DataTableRow>();
                    foreach (var item in items)
                    {
                        var columns = new List<B1DataTableColumn>();
                        // GetConfigurations returns the cached list, so this search per item does
                        // not go back to the database once the cache is loaded.
                        var config = ConfigurationController.GetConfigurations().FirstOrDefault(conf => conf.FormType == formType && conf.ItemUid == item.UniqueId);
                        if (config != null)
                        {
							columns.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.Add, config.AddMode));
							columns.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.Ok, config.OkMode));
							columns.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.Find, config.FindMode));
							columns.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.Users, config.Users));
							// Stored as the enum's integer, matching the text keys FormatGrid
							// gives the user setting combo and the one-character column.
							columns.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.UserSetting, (int)config.UserSetting));
							columns.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.Category, config.Category));
                        }
                        else
                        {
							columns.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.Add, false));
							columns.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.Ok, false));
							columns.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.Find, false));
							columns.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.Users, string.Empty));
							columns.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.UserSetting, (int)UserSetting.IncludeUsers));
							columns.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.Category, string.Empty));
                        }
						columns.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.ItemUid, item.UniqueId));
						// Items with neither caption nor linked label get a placeholder. A suffix
						// is then appended for edit, button, tab and combo items; check boxes and
						// option buttons get none.
						var description = item.Description;
						if (string.IsNullOrEmpty(description))
						{
							description = LRF.Translation.UnknownDescriptionSeeParentForm;
						}
						switch (item.Type)
						{
							case BoFormItemTypes.it_EDIT:
							case BoFormItemTypes.it_EXTEDIT:
								description += " (Edit)";
								break;
							case BoFormItemTypes.it_BUTTON:
							case BoFormItemTypes.it_BUTTON_COMBO:
								description += " (Button)";
								break;
							case BoFormItemTypes.it_FOLDER:
								description += " (Tab)";
								break;
							case BoFormItemTypes.it_COMBO_BOX:
								description += " (Combo)";
								break;
							
						}
						// The limit of 250 equals the width DesignForm gives the description
						// column.
						columns.Add(new B1DataTableColumn(DataTable.ReadOnly.Column.Description, description.ShortenString(250)));
						records.Add(new B1DataTableRow(columns));
                    }
                    
                    var b1DataTable = newForm.DataTables[DataTable.ReadOnly.Uid];
                    b1DataTable.LoadData(records);
                    FormatGrid(newForm);
                }
                finally
                {
                    newForm.UnFreeze();
                } 
            }
			

			/// <summary>
			/// Returns the form from saved XML when GetFromXml finds one for this form type. Only
			/// otherwise is the layout built in code and then saved.
			/// </summary>
			private static B1Form DesignForm()
			{
				var form = B1Form.GetFromXml(FormType);
				if (form == null)
				{
					#region Form
					form = new B1Form(LRF.Translation.ReadOnlyConfiguration, FormType, BoFormBorderStyle.fbs_Fixed, 760, 550, true);
					#endregion Form
					#region DataSources
					form.UserDatasources.Add(Userdatasource.ReadOnlyFormType, BoDataType.dt_SHORT_TEXT, 20);
					#endregion DataSources
					#region Static Text
					var tipStaticText = form.StaticTexts.Add(StaticText.TipUser, LRF.Translation.TipDoubleClickUsersCellToChooseUsers, 300);
					tipStaticText.ForeColorEx = Color.Maroon;
					#endregion Static Text
					#region DataTables
					var b1DataTable = form.DataTables.Add(DataTable.ReadOnly.Uid);
					b1DataTable.Columns.Add(DataTable.ReadOnly.Column.ItemUid, BoFieldsType.ft_AlphaNumeric, 10);
					b1DataTable.Columns.Add(DataTable.ReadOnly.Column.Description, BoFieldsType.ft_AlphaNumeric, 250);
					// Mode check boxes and the user setting combo are backed by one-character
					// columns; the setting holds the enum integer as text.
					b1DataTable.Columns.Add(DataTable.ReadOnly.Column.Add, BoFieldsType.ft_AlphaNumeric, 1);
					b1DataTable.Columns.Add(DataTable.ReadOnly.Column.Ok, BoFieldsType.ft_AlphaNumeric, 1);
					b1DataTable.Columns.Add(DataTable.ReadOnly.Column.Find, BoFieldsType.ft_AlphaNumeric, 1);
					b1DataTable.Columns.Add(DataTable.ReadOnly.Column.Users, BoFieldsType.ft_Text, 254);
					b1DataTable.Columns.Add(DataTable.ReadOnly.Column.UserSetting, BoFieldsType.ft_AlphaNumeric, 1);
					b1DataTable.Columns.Add(DataTable.ReadOnly.Column.Category, BoFieldsType.ft_AlphaNumeric, 30);
					#endregion DataTables
					#region Items
					#region Static Texts
					var itemsStaticText = form.StaticTexts.Add(StaticTexts.Items, LRF.Translation.Items, 100);
					#endregion Static Texts
					#region Grids
					var readOnlyGrid = form.Grids.Add(Grids.ReadOnly, b1DataTable, 710, 450, BoMatrixSelect.ms_Auto);
					#endregion Grids
					#region Placement
					itemsStaticText.Move(5, 5);
					readOnlyGrid.PlaceBelow(itemsStaticText);
					tipStaticText.PlaceRightTo("2");
					#endregion Placement
					#endregion Items
					form.AddSupportForHebrewLanguage();
					form.SaveToXML();
				}
				return form;
			}
			
			/// <summary>
			/// Each column is fetched through the collection for its display type: item uid,
			/// description and users as edit texts, the three modes as check boxes, category and
			/// user setting as combos. Item uid and description are made non-editable.
			/// </summary>
			private static void FormatGrid(B1Form form)
			{
				try
				{
					form.Freeze();
					var grid = form.Grids[Grids.ReadOnly];
					var itemUidColumn = grid.EditTextColumns[DataTable.ReadOnly.Column.ItemUid];
					itemUidColumn.TitleObject.Caption = SboTranslation.GuiItemUid;
					itemUidColumn.Editable = false;
					var descriptionColumn = grid.EditTextColumns[DataTable.ReadOnly.Column.Description];
					descriptionColumn.TitleObject.Caption = SboTranslation.Description;
					descriptionColumn.Editable = false;
					var addModeColumn = grid.CheckBoxColumns[DataTable.ReadOnly.Column.Add];
					addModeColumn.TitleObject.Caption = LRF.Translation.AddMode;
					var okModeColumn = grid.CheckBoxColumns[DataTable.ReadOnly.Column.Ok];
					okModeColumn.TitleObject.Caption = LRF.Translation.OkMode;
					var findModeColumn = grid.CheckBoxColumns[DataTable.ReadOnly.Column.Find];
					findModeColumn.TitleObject.Caption = LRF.Translation.FindMode;
					var UsersColumn = grid.EditTextColumns[DataTable.ReadOnly.Column.Users];
					UsersColumn.TitleObject.Caption = SboTranslation.Users;
					var categoryColumn = grid.ComboBoxColumns[DataTable.ReadOnly.Column.Category];
					categoryColumn.TitleObject.Caption = SboTranslation.Category;
					categoryColumn.DisplayType = BoComboDisplayType.cdt_Description;
					// Category values are loaded from ConfigurationCategoriesController each time
					// the grid is formatted.
					categoryColumn.SetValidValues(ConfigurationCategoriesController.GetCategoriesAsValidValues());
					var userSettingColumn = grid.ComboBoxColumns[DataTable.ReadOnly.Column.UserSetting];
					userSettingColumn.TitleObject.Caption = LRF.Translation.UserSettings;
					userSettingColumn.DisplayType = BoComboDisplayType.cdt_Description;
					// Keys are the enum values as text, the same integers OpenForm writes into the
					// column, so each row shows the include or exclude label.
					var validValues = new Dictionary<string, string>
					{
						{((int)UserSetting.IncludeUsers).ToString(), LRF.Translation.IncludeUsers},
						{((int)UserSetting.ExcludeUsers).ToString(), LRF.Translation.ExcludeUsers}
					};
					userSettingColumn.SetValidValues(validValues);
					grid.AutoResizeColumns();
				}
				finally
				{
					form.UnFreeze();
				}
			}
			#endregion Methods
		}
  }
