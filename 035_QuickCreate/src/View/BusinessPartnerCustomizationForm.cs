namespace QuickCreate.View
{
    using System.Collections.Generic;
    using System.Linq;
    using Control;
    using LRF;
    using Model;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    using SAPbouiCOM;

    /// <summary>
    /// Form to customize the Quick Create form for Business Partners
    /// </summary>
    public class BusinessPartnerCustomizationForm : ModuleFormAdapter
    {
        /// <summary>
        /// The form type identifier
        /// </summary>
        public const string FormType = "BOY_23_BPCF";

        public BusinessPartnerCustomizationForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Event triggered by a (custom) item
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="eventForm"></param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs first for every form type, so shared item handling happens
            // before this form filters on its own type.
            base.EventItem(pVal, eventForm);
            // Column selection is turned off on the selection grid so that a click picks whole
            // rows, which MoveUp and MoveDown read as their selected row.
            pVal.DisableGridColumnSelect(FormType, Grid.Selection);
            if (pVal.FormTypeEx != FormType)
            {
                return;
            }

            // Only the OK button pressed in update mode saves, and only after the system has
            // handled the press. A press in OK mode writes nothing.
            if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.After))
            {
                UpdateData(eventForm);
                return;
            }

            // Each handled press returns at once, so one event never triggers more than one
            // action.
            if (pVal.IsItemPressed(Button.MoveDown))
            {
                MoveDown(eventForm);
                return;
            }

            if (pVal.IsItemPressed(Button.MoveUp))
            {
                MoveUp(eventForm);
            }
        }

        /// <summary>
        /// Moves the selected rows in the lists up one position
        /// </summary>
        /// <param name="eventForm">The current instance</param>
        private static void MoveUp(B1Form eventForm)
        {
            try
            {
                // The form is frozen so the swap of two rows repaints once. The finally block
                // unfreezes it even when a call throws.
                eventForm.Freeze();
                var grid = eventForm.Grids[Grid.Selection];
                if (grid.Rows.SelectedRows.Count > 0)
                {
                    // Only the first selected row in row order is moved. Any other selected rows
                    // stay where they are.
                    var rowIndex = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                    // The grid row index is turned into the data table row index, because the two
                    // can differ while the grid is sorted or grouped.
                    var index = grid.GetDataTableRowIndex(rowIndex);
                    // The top row has no row above it, so index 0 is left alone, though the form
                    // still switches to update mode.
                    if (index > 0)
                    {
                        var dt = eventForm.DataTables[DataTable.Selection.Uid];
                        // The two rows are swapped by value through a BusinessPartnerField each.
                        // Position only keeps the include flag (0 or 999), since the real order is
                        // the row order.
                        var current = GetDatatableRowAsSelectionOrderElement(dt, index - 1);
                        var other = GetDatatableRowAsSelectionOrderElement(dt, index);
                        SetDataTableRowFromSelectionOrderElement(dt, index - 1, other);
                        SetDataTableRowFromSelectionOrderElement(dt, index, current);
                        // The selection follows the moved row, so repeated presses keep moving the
                        // same field.
                        grid.Rows.SelectedRows.Add(index - 1);
                    }

                    // A move changes only the data table, so the form is switched to update mode
                    // by hand. Otherwise the OK button would not save the new order.
                    if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        eventForm.SwitchToUpdate();
                    }
                }
                else
                {
                    // Without a selected row nothing is moved and the user gets a status bar
                    // error.
                    Notification.StatusbarError(SboTranslation.NoLineSelected);
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Moves the selected rows in the lists down one position
        /// </summary>
        /// <param name="eventForm">The current instance</param>
        private static void MoveDown(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                var grid = eventForm.Grids[Grid.Selection];
                if (grid.Rows.SelectedRows.Count > 0)
                {
                    var rowIndex = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                    // The same row index conversion is used as in MoveUp, so that the data table,
                    // not the grid, decides where the row sits.
                    var index = grid.GetDataTableRowIndex(rowIndex);
                    var dt = eventForm.DataTables[DataTable.Selection.Uid];
                    // The last row (Rows.Count - 1) has no row below it, so it stays in place.
                    if (index < dt.Rows.Count - 1)
                    {
                        var current = GetDatatableRowAsSelectionOrderElement(dt, index + 1);
                        var other = GetDatatableRowAsSelectionOrderElement(dt, index);
                        SetDataTableRowFromSelectionOrderElement(dt, index + 1, other);
                        SetDataTableRowFromSelectionOrderElement(dt, index, current);
                        // The selection follows the moved row down, as in MoveUp.
                        grid.Rows.SelectedRows.Clear();
                        grid.Rows.SelectedRows.Add(index + 1);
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
        /// Set a row of a <see cref="B1DataTable"/> from a <see cref="BusinessPartnerField"/>
        /// </summary>
        /// <param name="dt">The <see cref="B1DataTable"/> to manipulate</param>
        /// <param name="dtIndex">The row id</param>
        /// <param name="element">The element to convert into the row</param>
        private static void SetDataTableRowFromSelectionOrderElement(B1DataTable dt, int dtIndex, BusinessPartnerField element)
        {
            // 999 means not included. Any other position writes "Y", which matches how
            // GetDatatableRowAsSelectionOrderElement reads the column back.
            dt.SetValue(DataTable.Selection.Columns.Include, dtIndex, element.Position != 999 ? "Y" : "N");
            dt.SetValue(DataTable.Selection.Columns.ItemUid, dtIndex, element.ItemUid);
            dt.SetValue(DataTable.Selection.Columns.Udf, dtIndex, element.Udf);
            dt.SetValue(DataTable.Selection.Columns.Name, dtIndex, element.Name);
        }

        /// <summary>
        /// Converts a row of a <see cref="B1DataTable"/> into a <see cref="BusinessPartnerField"/>
        /// </summary>
        /// <param name="dt">The <see cref="B1DataTable"/> to manipulate</param>
        /// <param name="dtIndex">The row id</param>
        /// <returns>The converted row item</returns>
        private static BusinessPartnerField GetDatatableRowAsSelectionOrderElement(B1DataTable dt, int dtIndex)
        {
            // Only the include flag survives the round trip: "Y" becomes position 0 and anything
            // else becomes 999. The real position comes from the row order when saving.
            int position = 999;
            if (dt.GetValueAsString(DataTable.Selection.Columns.Include, dtIndex) == "Y")
            {
                position = 0;
            }

            var itemUid = dt.GetValueAsString(DataTable.Selection.Columns.ItemUid, dtIndex);
            var udf = dt.GetValueAsString(DataTable.Selection.Columns.Udf, dtIndex);
            var name = dt.GetValueAsString(DataTable.Selection.Columns.Name, dtIndex);
            return new BusinessPartnerField(itemUid, position, udf, name);
        }

        /// <summary>
        /// Submits the selected option to the database
        /// </summary>
        /// <param name="eventForm">The current instance</param>
        private static void UpdateData(B1Form eventForm)
        {
            var dt = eventForm.DataTables[DataTable.Selection.Uid];
            var order = new List<BusinessPartnerField>();
            // Rows are read top to bottom, so the grid order becomes the saved order. Rows that
            // are not included are skipped and get no position.
            for (var rowIndex = 0; rowIndex < dt.Rows.Count; rowIndex++)
            {
                if (dt.GetValueAsString(DataTable.Selection.Columns.Include, rowIndex) == "Y")
                {
                    var itemUid = dt.GetValueAsString(DataTable.Selection.Columns.ItemUid, rowIndex);
                    var udf = dt.GetValueAsString(DataTable.Selection.Columns.Udf, rowIndex);
                    // The position is the number of fields already added, so included fields get
                    // 0, 1, 2 with no gaps. For example, rows Y, N, Y are saved as positions 0 and
                    // 1. The name is left empty because only the item uid, udf and position are
                    // stored.
                    order.Add(new BusinessPartnerField(itemUid, order.Count, udf, string.Empty));
                }
            }

            // If no row is included, the list is empty and the controller writes its default
            // selection in its place.
            BusinessPartnerFieldsController.UpdateFieldOrder(order);
        }

        /// <summary>
        /// Opens the form and fills it
        /// </summary>
        /// <param name="parentFormUid">The unique identifier of the parent form</param>
        public static void OpenForm(string parentFormUid)
        {
            // DesignForm can return a form loaded from the saved XML, so items and data tables are
            // built only the first time.
            var form = DesignForm();
            try
            {
                form.Freeze();
                form.AddEnviromentInformationToTitle();
                // The grid is filled before its columns are set up, because the typed columns only
                // exist once the data table is bound and filled.
                FillGrid(form);

                var grid = form.Grids[Grid.Selection];
                var checkboxColumn = grid.CheckBoxColumns[DataTable.Selection.Columns.Include];
                checkboxColumn.Editable = true;
                checkboxColumn.TitleObject.Caption = SboTranslation.Include;
                // Sorting by a column header is turned off because the row order is the field
                // order being edited.
                checkboxColumn.TitleObject.Sortable = false;

                var nameColumn = grid.EditTextColumns[DataTable.Selection.Columns.Name];
                nameColumn.Editable = false;
                nameColumn.TitleObject.Caption = SboTranslation.Description;
                nameColumn.TitleObject.Sortable = false;

                // ItemUid and Udf stay in the data table to save the choice but are hidden from
                // the user.
                grid.EditTextColumns[DataTable.Selection.Columns.ItemUid].Visible = false;
                grid.EditTextColumns[DataTable.Selection.Columns.Udf].Visible = false;

                grid.AutoResizeColumns();
                // The parent form uid is stored in a user data source so it stays with this form
                // instance.
                form.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentFormUid;
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Fill the selection grid
        /// </summary>
        /// <param name="eventForm">The current instance</param>
        private static void FillGrid(B1Form eventForm)
        {
            var fields = new List<BusinessPartnerField>();
            var bpFields = BusinessPartnerFieldsController.GetBpFields();
            // Included fields come first in their saved order, then the rest sorted by name. This
            // matches the Y-then-N layout that UpdateData turns back into positions.
            fields.AddRange(bpFields.Where(x => x.Position != 999).OrderBy(x => x.Position));
            fields.AddRange(bpFields.Where(x => x.Position == 999).OrderBy(x => x.Name));
            var dt = eventForm.DataTables[DataTable.Selection.Uid];
            // All rows are added in one call before any value is set, so every SetValue below
            // writes to a row that exists.
            dt.Rows.Add(fields.Count);
            for (var rowIndex = 0; rowIndex < fields.Count; rowIndex++)
            {
                dt.SetValue(DataTable.Selection.Columns.Include, rowIndex, fields[rowIndex].Position != 999 ? "Y" : "N");
                dt.SetValue(DataTable.Selection.Columns.ItemUid, rowIndex, fields[rowIndex].ItemUid);
                dt.SetValue(DataTable.Selection.Columns.Udf, rowIndex, fields[rowIndex].Udf);
                dt.SetValue(DataTable.Selection.Columns.Name, rowIndex, fields[rowIndex].Name);
            }
        }

        /// <summary>
        /// Design the form
        /// </summary>
        /// <returns></returns>
        private static B1Form DesignForm()
        {
            // Loading from saved XML skips the item-by-item build on later openings. SaveToXML
            // below stores the layout that is built the first time.
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(LRF.Translation.QuickCreateBusinessPartnerCustomization, FormType, BoFormBorderStyle.fbs_Fixed, 500, 470, true);
                form.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 100);
                var dt = form.DataTables.Add(DataTable.Selection.Uid);
                dt.Columns.Add(DataTable.Selection.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                dt.Columns.Add(DataTable.Selection.Columns.Name, BoFieldsType.ft_AlphaNumeric, 30);
                dt.Columns.Add(DataTable.Selection.Columns.ItemUid, BoFieldsType.ft_AlphaNumeric, 10);
                dt.Columns.Add(DataTable.Selection.Columns.Udf, BoFieldsType.ft_AlphaNumeric, 20);
                // ms_Auto selection lets rows be selected, which the move buttons rely on.
                var grid = form.Grids.Add(Grid.Selection, dt, 395, 400, BoMatrixSelect.ms_Auto);
                var down = form.Buttons.Add(Button.MoveDown, SboTranslation.MoveDown);
                var up = form.Buttons.Add(Button.MoveUp, SboTranslation.MoveUp);

                grid.Move(5, 5);
                // The up and down buttons are placed next to the grid, so the grid must be moved
                // before this call.
                grid.PlaceRelatedButtons(5, up, down);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Item unique identifiers
        /// </summary>
        private struct Button
        {
            /// <summary>
            /// Unique identifier of the MoveUp button
            /// </summary>
            public const string MoveUp = "BOY_1";

            /// <summary>
            /// Unique identifier of the MoveDown button
            /// </summary>
            public const string MoveDown = "BOY_2";
        }

        /// <summary>
        /// Data Table unique identifiers
        /// </summary>
        private struct DataTable
        {
            /// <summary>
            /// Datatable containing the available fields
            /// </summary>
            public struct Selection
            {
                /// <summary>
                /// The unique identifier of the Selection datatable
                /// </summary>
                public const string Uid = "BOY_5";

                /// <summary>
                /// Selection columns
                /// </summary>
                public struct Columns
                {
                    /// <summary>
                    /// The unique identifier of the Include column of the Selection datatable
                    /// </summary>
                    public const string Include = "BOY_6";

                    /// <summary>
                    /// The unique identifier of the Name column of the Selection datatable
                    /// </summary>
                    public const string Name = "BOY_7";

                    /// <summary>
                    /// The unique identifier of the Uid column of the Selection datatable
                    /// </summary>
                    public const string ItemUid = "BOY_8";

                    /// <summary>
                    /// The unique identifier of the Udf column of the Selection datatable
                    /// </summary>
                    public const string Udf = "BOY_9";
                }
            }
        }

        /// <summary>
        /// Item unique identifiers
        /// </summary>
        private struct Grid
        {
            /// <summary>
            /// Unique identifier of the Selection grid
            /// </summary>
            public const string Selection = "BOY_4";
        }

        /// <summary>
        /// Userdatasource unique identifiers
        /// </summary>
        private struct Userdatasource
        {
            /// <summary>
            /// UDS to hold the <see cref="B1Form.UniqueId"/> of the Parent-Form
            /// </summary>
            public const string ParentFormUid = "BOY_3";
        }
    }
}
