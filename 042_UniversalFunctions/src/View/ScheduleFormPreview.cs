/*
 * Shows a read-only preview of the first column of an SQL query's result in a one-column grid.
 * OpenForm builds or reuses the form, runs the query, copies each row's first value into the
 * grid's data table and then formats the grid. If the query fails, SqlErrorForm is opened with the
 * SQL and the preview is closed. The OK button only closes the form.
 */
using System.Collections.Generic;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.View;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.LRF;

namespace UniversalFunctions.View
{
    internal class ScheduleFormPreview : ModuleFormAdapter
    {
        public const string FormType = "BOY_41_SCHPREV";

        private struct Buttons
        {
            public const string Ok = "BOY_10";
        }

        public struct DataTable
        {
            public struct Preview
            {
                public const string Uid = "BOY_8";

                public struct Column
                {
                    public const string Key = "BOY_6";
                }
            }
        }

        public struct Grids
        {
            public const string Data = "BOY_11";
        }

        public ScheduleFormPreview(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            pVal.DisableMatrixColumnSelectEx(FormType, Grids.Data);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Buttons.Ok))
                {
                    eventForm.Close();
                }
            }
        }

        public static void OpenForm(string sql)
        {
            var form = DesignForm();
            try
            {
                // The reader stays null when GetRecords throws, and the later code uses that to
                // close the preview instead of filling it.
                IDataLayerReader dataLayerReader = null;
                try
                {
                    dataLayerReader = DataLayer.GetRecords(sql);
                }
                catch
                {
                    SqlErrorForm.OpenForm(sql);
                }

                try
                {
                    if (dataLayerReader != null)
                    {
                        var rows = new List<B1DataTableRow>();
                        // Only column index 0 of each row is kept, so a query returning a key and
                        // a name shows just the key.
                        foreach (var dataLayerReaderRow in dataLayerReader.Rows)
                        {
                            var columns = new List<B1DataTableColumn>
                                          {
                                              new B1DataTableColumn(DataTable.Preview.Column.Key,
                                                                    dataLayerReaderRow.GetValueAsString(0))
                                          };
                            rows.Add(new B1DataTableRow(columns));
                        }

                        var dataTable = form.DataTables[DataTable.Preview.Uid];
                        dataTable.LoadData(rows);

                        FormatGrid(form);
                    }
                    else
                    {
                        form.Close();
                    }
                }
                finally
                {
                    // The reader is closed even when loading or formatting the grid fails.
                    if (dataLayerReader != null)
                    {
                        dataLayerReader.Close();
                    }
                }
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// The key column is 255 wide and the row headers 25, which together fill 280 of the grid's
        /// 300 width. The key column is also made read-only.
        /// </summary>
        private static void FormatGrid(B1Form form)
        {
            try
            {
                form.Freeze();
                var grid = form.Grids[Grids.Data];
                var keyColumn = grid.EditTextColumns[DataTable.Preview.Column.Key];
                keyColumn.TitleObject.Caption = Translation.DocKey;
                keyColumn.Editable = false;
                keyColumn.Width = 255;
                grid.RowHeaders.Width = 25;
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Builds the layout and saves it as XML. Later calls that get a form back from GetFromXml
        /// skip this block.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            //If new forms need to be created
            if (form == null)
            {
                form = new B1Form(Translation.Preview, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Sizable, 315, 350);
                var dataTable = form.DataTables.Add(DataTable.Preview.Uid);
                dataTable.Columns.Add(DataTable.Preview.Column.Key, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);

                var grid = form.Grids.Add(Grids.Data, dataTable, 300, 280, SAPbouiCOM.BoMatrixSelect.ms_Extended);
                grid.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_Auto;
                grid.Move(5, 5);

                form.Buttons.AddOk(Buttons.Ok, SboTranslation.Cancel);
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }
    }
}
