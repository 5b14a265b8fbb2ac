/*
 * A dialog that lists a fixed set of menu UIDs with their current titles. The chosen UID is
 * written into one cell of a matrix on the form that opened the dialog. OpenForm stores the
 * caller's form, matrix item, column and row in user data sources and fills the grid. EventItem
 * handles selection, and SelectBack later reads the stored target back to write the value.
 * DesignForm builds the layout once, saves it as XML, and reuses that saved design on later opens.
 */
namespace AddAndEditMenus.View
{
    using System.Collections.Generic;
    using System.Text;

    using Elderix.Utilities;

    using SAPbouiCOM;

    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    public class ChooseMenuUidForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_60_CMI";

        public ChooseMenuUidForm(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            pVal.DisableGridColumnSelect(FormType, Grid.MenuItems);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Select))
                {
                    SelectBack(eventForm);
                }
                else if (pVal.IsClick(Grid.MenuItems) && pVal.Row != -1)
                {
                    eventForm.Grids[Grid.MenuItems].Rows.SelectedRows.Clear();
                    eventForm.Grids[Grid.MenuItems].Rows.SelectedRows.Add(pVal.Row);
                }
                else if (pVal.IsDoubleClick(Grid.MenuItems) && pVal.Row != -1)
                {
                    SelectBack(eventForm);                    
                }
            }
        }

        /// <summary>
        /// Does nothing if no row is selected. Otherwise the dialog closes, whether or not the
        /// value could be written.
        /// </summary>
        private static void SelectBack(B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.MenuItems];

            if (grid.Rows.SelectedRows.Count != 0)
            {
                // The selected grid row is converted to its data table row before reading, because
                // the two indexes can differ.
                var index = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                var dataTableRowIndex = grid.GetDataTableRowIndex(index);
                var menuUid = grid.DataTable.GetValueAsString(DataTable.MenuItems.Columns.MenuUid, dataTableRowIndex);

                var parentFormUid = eventForm.UserDatasources[UserDataSource.ParentFormUid].ValueAsString;

                // The caller's form may have closed while the dialog was open. In that case the
                // UID is dropped and only the dialog closes.
                if (B1Form.IsFormOpen(parentFormUid, useAbsolutRelationship: true))
                {
                    var openedForm = B1Form.GetForm(parentFormUid);

                    var matrixUid = eventForm.UserDatasources[UserDataSource.ParentItemUid].ValueAsString;

                    var matrix = openedForm.Matrixes[matrixUid];

                    var parentColumnUid = eventForm.UserDatasources[UserDataSource.ParentColumnUid].ValueAsString;
                    var parentRow = eventForm.UserDatasources[UserDataSource.ParentRow].ValueAsInteger;

                    matrix.Columns[parentColumnUid].SetValue(parentRow, menuUid);
                }

                eventForm.Close();
            }
        }

        public static void OpenForm(string parentFormUid, string parentItemUid, string parentColumnUid, int parentRow)
        {
            var form = DesignForm();

            // The form is frozen while its contents are filled. The finally block unfreezes it
            // even if filling throws, so it is never left frozen.
            try
            {
                form.Freeze();

                // The target is kept on the form itself, so SelectBack can still find it after
                // OpenForm has returned.
                form.UserDatasources[UserDataSource.ParentColumnUid].ValueAsString = parentColumnUid;
                form.UserDatasources[UserDataSource.ParentFormUid].ValueAsString = parentFormUid;
                form.UserDatasources[UserDataSource.ParentItemUid].ValueAsString = parentItemUid;
                form.UserDatasources[UserDataSource.ParentRow].ValueAsInteger = parentRow;

                var grid = form.Grids[Grid.MenuItems];
                var gridDataTable = grid.DataTable;

                // Each UID here is passed to GetMenuItem when its title is written, so each one
                // must exist in the running client.
                var menuUids = new List<string>
                                   {
                                       "512",
                                        "768",
                                       "40960",
                                       "1280",
                                       "43520",
                                       "4864",
                                       "1024",
                                       "43564",
                                       "3328",
                                       "1536",
                                       "2560",
                                       "2048",
                                       "2304",
                                       "43535",
                                       "43537",
                                       "3072",
                                       "4352",
                                       "43543",
                                       "3584",
                                       "43544",
                                       "43545"
                                   };

                var xml = CreateDataTableEntriesAsXml(menuUids, DataTable.MenuItems.Uid, DataTable.MenuItems.Columns.MenuUid, DataTable.MenuItems.Columns.Title);
                // Only rows are loaded. The column UIDs in the XML must match the columns that
                // DesignForm created.
                gridDataTable.LoadSerializedXml(BoDataTableXmlSelect.dxs_DataOnly, xml);

                grid.Columns[DataTable.MenuItems.Columns.MenuUid].TitleObject.Caption = SboTranslation.MenuUid;
                grid.Columns[DataTable.MenuItems.Columns.Title].TitleObject.Caption = SboTranslation.Title;
                grid.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// GetFromXml returns null when no design has been saved yet. The form is then built in
        /// code and saved, so that later calls load the saved design.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(LRF.Translation.CommonMenuitems, FormType, BoFormBorderStyle.fbs_Fixed, 410, 500, false);

                // The parent form UID may be up to 100 characters. The item and column UIDs may be
                // up to 20.
                form.UserDatasources.Add(UserDataSource.ParentColumnUid, BoDataType.dt_SHORT_TEXT, 20);
                form.UserDatasources.Add(UserDataSource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 100);
                form.UserDatasources.Add(UserDataSource.ParentItemUid, BoDataType.dt_SHORT_TEXT, 20);
                form.UserDatasources.Add(UserDataSource.ParentRow, BoDataType.dt_LONG_NUMBER);

                var dataTable = form.DataTables.Add(DataTable.MenuItems.Uid);
                dataTable.Columns.Add(DataTable.MenuItems.Columns.MenuUid, BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.MenuItems.Columns.Title, BoFieldsType.ft_AlphaNumeric, 254);

                var grid = form.Grids.Add(Grid.MenuItems, dataTable, 380, 430, BoMatrixSelect.ms_Auto);
                // The grid is disabled so its cells cannot be edited. Rows are still selected
                // through the click handler in EventItem.
                grid.Enabled = false;
                grid.Move(5, 5);

                form.Buttons.AddCancel();
                form.Buttons.AddOk(Button.Select, SboTranslation.Select);

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Builds XML in the shape that LoadSerializedXml expects: one Row per UID, holding two
        /// Cells with a ColumnUid and a Value each. Values are escaped with
        /// TransformIllegalXmlChars.
        /// </summary>
        private static string CreateDataTableEntriesAsXml(IEnumerable<string> menuUids, string dataTableUid, string colMenuUid, string colTitle)
        {
            var xml = new StringBuilder();

            xml.AppendFormat("<?xml version=\"1.0\" encoding=\"utf-16\" ?>");
            xml.AppendFormat("<DataTable Uid=\"{0}\">", dataTableUid);
            xml.AppendFormat("<Rows>");

            foreach (var menuUid in menuUids)
            {
                xml.AppendFormat("<Row>");
                xml.AppendFormat("<Cells>");

                xml.AppendFormat("<Cell>");
                xml.AppendFormat("<ColumnUid>{0}</ColumnUid>", colMenuUid);
                xml.AppendFormat("<Value>{0}</Value>", XmlHelper.TransformIllegalXmlChars(menuUid));
                xml.AppendFormat("</Cell>");

                xml.AppendFormat("<Cell>");
                xml.AppendFormat("<ColumnUid>{0}</ColumnUid>", colTitle);
                // The title is read live from the client, and ampersands are removed before
                // escaping. For example, "A&B" is shown as "AB".
                xml.AppendFormat("<Value>{0}</Value>", XmlHelper.TransformIllegalXmlChars(B1MenuItem.GetMenuItem(menuUid).String.Replace("&", string.Empty)));
                xml.AppendFormat("</Cell>");

                xml.AppendFormat("</Cells>");
                xml.AppendFormat("</Row>");
            }

            xml.AppendFormat("</Rows>");
            xml.AppendFormat("</DataTable>");

            return xml.ToString();
        }

        private struct Button
        {
            public const string Select = "BOY_7";
        }

        /// <summary>
        /// The nested structs hold the control and column UIDs that DesignForm, OpenForm and
        /// SelectBack all use.
        /// </summary>
        private struct DataTable
        {
            public struct MenuItems
            {
                public const string Uid = "BOY_1";

                public struct Columns
                {
                    public const string MenuUid = "BOY_1a";
                    public const string Title = "BOY_1b";
                }
            }
        }

        private struct Grid
        {
            public const string MenuItems = "BOY_2";
        }

        private struct UserDataSource
        {
            public const string ParentFormUid = "BOY_3";

            public const string ParentItemUid = "BOY_4";

            public const string ParentColumnUid = "BOY_5";

            public const string ParentRow = "BOY_6";
        }
    }
}
