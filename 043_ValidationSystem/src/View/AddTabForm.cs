/*
 * Shows a dialog that lets a user pick user-defined fields of a parent window's table and create a
 * new tab holding them. OpenForm builds or loads the dialog, records the parent's form type, pane
 * level and tab placement in user data sources, and fills the grid with one row per field.
 * EventItem routes button presses: the move buttons swap grid rows, All and None set every Include
 * flag, and Ok reads the data sources and grid back into an AddTab model for AddTabController. The
 * included fields are passed on in the grid's row order.
 */
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using UniversalFunctions;
using UniversalFunctions.View;
using Elderix.Utilities;
using ValidationSystem.Control;
using ValidationSystem.Model;

namespace ValidationSystem.View
{
    public class AddTabForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used both to load or create the form from XML and to filter events in EventItem.
        /// </summary>
        public const string FormType = "BOY_40_ADDTAB";

        public AddTabForm(AddonData addonData) : base(addonData)
        {

        }

        /// <summary>
        /// Only the Ok press is handled after the action; the move buttons use IsItemPressed's
        /// default state. The All/None check is a separate if chain, so it runs independently of
        /// the first one.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            pVal.DisableGridColumnSelect(FormType, Grids.Content, "RowsHeader");
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.AddOk, EventState.AfterAction))
                {
                    AddTab(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.GridDown))
                {
                    MoveDown(eventForm);
                }
                else if (pVal.IsItemPressed(Button.GridUp))
                {
                    MoveUp(eventForm);
                }

                if (pVal.IsItemPressed(Button.All))
                {
                    IncludeExcludeAll(eventForm, true);
                }
                else if (pVal.IsItemPressed(Button.None))
                {
                    IncludeExcludeAll(eventForm, false);
                }
            }
        }

        /// <summary>
        /// Writes "Y" or "N" into the Include column of every data-table row; FormatGrid shows that
        /// column as a checkbox. UnFreeze sits in finally, so an exception still leaves the form
        /// unfrozen.
        /// </summary>
        static void IncludeExcludeAll(B1Form eventForm, bool include)
        {
            try
            {
                eventForm.Freeze();

                var dt = eventForm.DataTables[DataTable.Content.Uid];
                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    dt.SetValue(DataTable.Content.Column.Include, i, include ? "Y" : "N");
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Swaps the first selected row with the row above it, then selects the upper row. The
        /// selected grid row is mapped with GetDataTableRowIndex because grid and data-table
        /// indices can differ. Example: for data-table row 3, rows 2 and 3 are both read into
        /// UdfField snapshots before row 2 gets row 3's values and row 3 gets row 2's; writing
        /// before both reads would lose one row.
        /// </summary>
        static void MoveUp(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                var grid = eventForm.Grids[Grids.Content];
                if (grid.Rows.SelectedRows.Count > 0)
                {
                    int gridRowIndex = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                    int datatableRowIndex = grid.GetDataTableRowIndex(gridRowIndex);
                    // Row 0 has nothing above it, so no swap happens; the mode switch below still
                    // runs.
                    if (datatableRowIndex > 0)
                    {
                        var dt = eventForm.DataTables[DataTable.Content.Uid];
                        var selectionOrderElement1 = GetDatatableRowAsSelectionOrderElement(dt, datatableRowIndex - 1);
                        var selectionOrderElement2 = GetDatatableRowAsSelectionOrderElement(dt, datatableRowIndex);
                        SetDataTableRowFromSelectionOrderElement(dt, datatableRowIndex - 1, selectionOrderElement2);
                        SetDataTableRowFromSelectionOrderElement(dt, datatableRowIndex, selectionOrderElement1);
                        grid.Rows.SelectedRows.Add(datatableRowIndex - 1);
                    }
                    // Only a form in OK mode is switched with SwitchToUpdate; other modes are left
                    // as they are.
                    if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        eventForm.SwitchToUpdate();
                    }
                }
                else
                {
                    // Without a selection only a status-bar error is shown and the data is left
                    // untouched.
                    Notification.StatusbarError(SboTranslation.NoLineSelected);
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Mirror of MoveUp that swaps with the row below. With 5 rows, index 3 swaps with 4, while
        /// index 4 fails the Count - 1 bound and stays put.
        /// </summary>
        static void MoveDown(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                var grid = eventForm.Grids[Grids.Content];
                if (grid.Rows.SelectedRows.Count > 0)
                {
                    int gridRowIndex = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                    int datatableRowIndex = grid.GetDataTableRowIndex(gridRowIndex);
                    var dt = eventForm.DataTables[DataTable.Content.Uid];
                    if (datatableRowIndex < dt.Rows.Count - 1)
                    {
                        var selectionOrderElement1 = GetDatatableRowAsSelectionOrderElement(dt, datatableRowIndex + 1);
                        var selectionOrderElement2 = GetDatatableRowAsSelectionOrderElement(dt, datatableRowIndex);
                        SetDataTableRowFromSelectionOrderElement(dt, datatableRowIndex + 1, selectionOrderElement2);
                        SetDataTableRowFromSelectionOrderElement(dt, datatableRowIndex, selectionOrderElement1);
                        grid.Rows.SelectedRows.Add(datatableRowIndex + 1);
                    }
                    if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        eventForm.SwitchToUpdate();
                    }
                }
                else
                {
                    Notification.StatusbarError(SboTranslation.NoLineSelected);
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Writes a snapshot back into one row, turning Include back into the "Y"/"N" text the
        /// column stores.
        /// </summary>
        static void SetDataTableRowFromSelectionOrderElement(B1DataTable dt, int dtIndex, UdfField udfField)
        {
            dt.SetValue(DataTable.Content.Column.Include, dtIndex, udfField.Include ? "Y" : "N");
            dt.SetValue(DataTable.Content.Column.UdfUid, dtIndex, udfField.Alias);
            dt.SetValue(DataTable.Content.Column.Description, dtIndex, udfField.Description);
        }

        /// <summary>
        /// Any Include text other than "Y" is read as not included.
        /// </summary>
        static UdfField GetDatatableRowAsSelectionOrderElement(B1DataTable dt, int dtIndex)
        {
            var include = dt.GetValueAsString(DataTable.Content.Column.Include, dtIndex) == "Y";
            var alias = dt.GetValueAsString(DataTable.Content.Column.UdfUid, dtIndex);
            var description = dt.GetValueAsString(DataTable.Content.Column.Description, dtIndex);
            return new UdfField(include, alias, description);
        }

        /// <summary>
        /// Runs after Ok is pressed. An empty tab name stops here with an error. Otherwise it
        /// reloads the parent's window data and UDF list, collects the included UDFs, hands them
        /// with the stored pane and placement values to AddTabController.AddTab, optionally opens
        /// the configuration for the returned form id, and closes the dialog.
        /// </summary>
        static void AddTab(B1ItemEvent pVal, B1Form eventForm)
        {
            var tabName = eventForm.UserDatasources[UserDatasource.TabName].ValueAsString;
            if (!string.IsNullOrEmpty(tabName))
            {
                Notification.StatusbarWarning(LRF.Translation.CreatingConfigurationPleaseWait);
                // The parent is looked up again by the form type OpenForm stored, not through a
                // live form reference.
                var parentForm = WindowDataController.GetWindowData(eventForm.UserDatasources[UserDatasource.ParentFormType].ValueAsString);
                var parentMaxPane = eventForm.UserDatasources[UserDatasource.ParentMaxPane].ValueAsInteger;
                var allUdfs = UdfHelper.GetUdfsFromTable(parentForm.Table).ToList();
                var udfsToInclude = new List<UdfHelper.Udf>();
                var grid = eventForm.DataTables[DataTable.Content.Uid];
                for (var i = 0; i < grid.Rows.Count; i++)
                {
                    var include = grid.GetValueAsString(DataTable.Content.Column.Include, i) == "Y";
                    if (include)
                    {
                        var udfUid = grid.GetValueAsString(DataTable.Content.Column.UdfUid, i);
                        // Rows are matched to UDFs by alias: an alias with no match adds nothing,
                        // and several UDFs sharing an alias would all be added.
                        var udf = allUdfs.Where(allUdf => allUdf.Alias == udfUid);
                        udfsToInclude.AddRange(udf);
                    }
                }
                var placementOfLeftTab = eventForm.UserDatasources[UserDatasource.PlacementOfLeftTab].ValueAsInteger;
                var placementOfTop = eventForm.UserDatasources[UserDatasource.TopPlacement].ValueAsInteger;
                // udfsToInclude follows the grid's top-to-bottom order, which MoveUp and MoveDown
                // change.
                var newTabFormId = AddTabController.AddTab(new AddTab(tabName, parentForm, udfsToInclude, parentMaxPane, placementOfLeftTab, placementOfTop));
                var openConfiguration = eventForm.UserDatasources[UserDatasource.OpenConfiguration].ValueAsBoolean;
                if (openConfiguration)
                {
                    ConfigurationForm.OpenForm(newTabFormId);
                }

                Notification.StatusbarSuccess(LRF.Translation.TabCreatedSuccessfullyPleaseCloseTheWindowWhereTheTabHasBeenCreated);
                eventForm.Close();
            }
            else
            {
                Notification.StatusbarError(LRF.Translation.PleaseEnterNameOfTab);
                // Stops further handling of this event after the error.
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Stores in user data sources the values AddTab reads later: parent form type, pane level
        /// and tab placement.
        /// </summary>
        public static void OpenForm(B1Form parentForm)
        {
            var eventForm = DesignForm();
            try
            {
                eventForm.Freeze();
                eventForm.UserDatasources[UserDatasource.ParentFormType].ValueAsString = parentForm.TypeEx;
                eventForm.UserDatasources[UserDatasource.ParentMaxPane].ValueAsInteger = PaneLevel(parentForm);

                var windowData = WindowDataController.GetWindowData(parentForm.TypeEx);
                var mainTab = parentForm.Items[windowData.MainTabUid];
                // Example: a last tab with Left 200 gives 201.
                eventForm.UserDatasources[UserDatasource.PlacementOfLeftTab].ValueAsInteger = parentForm.Folders[windowData.LastTabUid].Left + 1;
                // Example: a main tab with Top 50 and Height 20 gives 80, ten units below its
                // bottom edge.
                eventForm.UserDatasources[UserDatasource.TopPlacement].ValueAsInteger = mainTab.Top + mainTab.Height + 10;

                var dataTableRows = new List<B1DataTableRow>();
                foreach (var field in UdfHelper.GetUdfsFromTable(windowData.Table).ToList())
                {
                    // Fields of a type the mapping does not know (such as multiple values) are never offered.
                    if (field.UdfType != UdfType.Unknown)
                    {
                        // Each row starts unchecked, and the description is cut to 250 characters
                        // so it fits the 254-character column made in DesignForm.
                        var dataTableColumns = new List<B1DataTableColumn>
                                               {
                                                   new B1DataTableColumn(DataTable.Content.Column.Include, false),
                                                   new B1DataTableColumn(DataTable.Content.Column.UdfUid, field.Alias),
                                                   new B1DataTableColumn(DataTable.Content.Column.Description, StringHelper.ShortenString(field.Description, 250))
                                               };
                        dataTableRows.Add(new B1DataTableRow(dataTableColumns));
                    }
                }
                var dt = eventForm.DataTables[DataTable.Content.Uid];
                // The table ends up with one row per offered field, in the order the fields were
                // read from the table.
                dt.LoadData(dataTableRows);

                // Captions and editability are set after loading, on the columns the loaded data
                // table provides.
                FormatGrid(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Reuses the form saved to XML under FormType when GetFromXml returns one; otherwise
        /// builds it in code and saves it, so later calls can load it.
        /// </summary>
        private static B1Form DesignForm()
        {
            var eventForm = B1Form.GetFromXml(FormType);
            if (eventForm == null)
            {
                eventForm = new B1Form(LRF.Translation.AddNewTab, FormType, BoFormBorderStyle.fbs_Fixed, 590, 420, false);

                //Add datasources
                eventForm.UserDatasources.Add(UserDatasource.ParentFormType, BoDataType.dt_SHORT_TEXT, 20);
                eventForm.UserDatasources.Add(UserDatasource.ParentMaxPane, BoDataType.dt_LONG_NUMBER, 10);
                eventForm.UserDatasources.Add(UserDatasource.TabName, BoDataType.dt_SHORT_TEXT, 100);
                // OpenConfiguration is one-character text bound to the checkbox below and read
                // back with ValueAsBoolean in AddTab.
                eventForm.UserDatasources.Add(UserDatasource.OpenConfiguration, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(UserDatasource.PlacementOfLeftTab, BoDataType.dt_LONG_NUMBER, 10);
                eventForm.UserDatasources.Add(UserDatasource.TopPlacement, BoDataType.dt_LONG_NUMBER, 10);
                
                var tabText = eventForm.StaticTexts.Add(StaticText.TabName, LRF.Translation.NameOfTab, 100);
                var columnText = eventForm.StaticTexts.Add(StaticText.AddContent, LRF.Translation.AddContent, 100);
                var name = eventForm.EditTexts.Add(EditText.TabName, LRF.Translation.TabName, UserDatasource.TabName, 335);
                var up = eventForm.Buttons.Add(Button.GridUp, SboTranslation.MoveUp);
                var down = eventForm.Buttons.Add(Button.GridDown, SboTranslation.MoveDown);
                var openConfig = eventForm.CheckBoxes.Add(CheckBox.OpenConfig, LRF.Translation.OpenConfigurationAfterCreateForAdvancedOptions, UserDatasource.OpenConfiguration, 300);
                
                var gridDt = eventForm.DataTables.Add(DataTable.Content.Uid);
                // Include holds the one-character "Y" or "N"; the other two columns allow 254
                // characters.
                gridDt.Columns.Add(DataTable.Content.Column.Include, BoFieldsType.ft_AlphaNumeric, 1);
                gridDt.Columns.Add(DataTable.Content.Column.UdfUid, BoFieldsType.ft_AlphaNumeric, 254);
                gridDt.Columns.Add(DataTable.Content.Column.Description, BoFieldsType.ft_AlphaNumeric, 254);
                var grid = eventForm.Grids.Add(Grids.Content, gridDt, 350, 300, BoMatrixSelect.ms_Auto);

                // Only the first label gets absolute coordinates; the other items are placed
                // relative to it, so changing its position shifts the whole layout.
                tabText.Move(5, 5);
                columnText.PlaceBelow(tabText, 10);
                name.PlaceRightTo(tabText);
                grid.PlaceRightTo(columnText);
                grid.PlaceRelatedButtons(5, up, down);
                openConfig.PlaceBelow(grid);

                var allButton = eventForm.Buttons.Add(Button.All, SboTranslation.All);
                var noneButton = eventForm.Buttons.AddBottomRight(Button.None, SboTranslation.None);
                allButton.PlaceLeftTo(noneButton);

                eventForm.Buttons.AddCancel();
                eventForm.Buttons.AddOk(Button.AddOk, SboTranslation.Ok);

                eventForm.AddSupportForHebrewLanguage();
                eventForm.SaveToXML();
            }
            return eventForm;
        }

        /// <summary>
        /// Sets captions and makes the alias and description columns read-only; Include is the only
        /// column this method leaves editable.
        /// </summary>
        private static void FormatGrid(B1Form form)
        {
            try
            {
                form.Freeze();
                var grid = form.Grids[Grids.Content];
                var includeColumn = grid.CheckBoxColumns[DataTable.Content.Column.Include];
                includeColumn.TitleObject.Caption = SboTranslation.Include;
                var aliasColumn = grid.EditTextColumns[DataTable.Content.Column.UdfUid];
                aliasColumn.TitleObject.Caption = SboTranslation.GuiItemUid;
                aliasColumn.Editable = false;
                var descriptionColumn = grid.EditTextColumns[DataTable.Content.Column.Description];
                descriptionColumn.TitleObject.Caption = SboTranslation.Description;
                descriptionColumn.Editable = false;
                grid.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Returns the pane number for the new tab: the highest ToPane among the parent's items,
        /// raised to at least 20, plus one. Example: a highest ToPane of 7 gives 21, while 25 gives
        /// 26.
        /// </summary>
        private static int PaneLevel(B1Form eventForm)
        {
            var allItems = XmlItemController.GetAllItems(eventForm);
            int paneLevel = 0;
            foreach (var item in allItems)
            {
                if (item.ToPane > paneLevel)
                {
                    paneLevel = item.ToPane;
                }
            }

            if (paneLevel < 20)
            {
                paneLevel = 20;
            }
            paneLevel++;
            return paneLevel;
        }

        /// <summary>
        /// Item UIDs shared by DesignForm, FormatGrid and the event handlers; each must stay unique
        /// within the form.
        /// </summary>
        private struct Button
        {
            public const string GridUp = "BOY_40_10";
            public const string GridDown = "BOY_40_11";
            public const string AddOk = "BOY_40_13";
            public const string All = "BOY_40_17";
            public const string None = "BOY_40_18";
        }

        private struct CheckBox
        {
            public const string OpenConfig = "BOY_40_12";
        }

        private struct DataTable
        {
            public struct Content
            {
                public const string Uid = "BOY_40_03";
                public struct Column
                {
                    public const string Include = "BOY_40_03a";
                    public const string UdfUid = "BOY_40_03b";
                    public const string Description = "BOY_40_03c";
                }
            }
        }

        private struct EditText
        {
            public const string TabName = "BOY_40_08";
        }

        private struct Grids
        {
            public const string Content = "BOY_40_04";
        }

        private struct StaticText
        {
            public const string TabName = "BOY_40_06";
            public const string AddContent = "BOY_40_07";
        }

        /// <summary>
        /// OpenForm and the bound controls write these sources and AddTab reads them, so both sides
        /// rely on the same constants.
        /// </summary>
        private struct UserDatasource
        {
            public const string ParentFormType = "BOY_40_01";
            public const string ParentMaxPane = "BOY_40_02";
            public const string TabName = "BOY_40_05";
            public const string OpenConfiguration = "BOY_40_14";
            public const string PlacementOfLeftTab = "BOY_40_15";
            public const string TopPlacement = "BOY_40_16";
        }
    }
}
