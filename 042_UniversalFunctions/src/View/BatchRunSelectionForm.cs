/*
 * Shows the document keys returned by a batch's SQL in a grid of check boxes and runs the
 * file-exporter function for the keys that stay ticked. OpenForm runs the SQL, puts the first
 * column of every row into the grid with each row ticked, and stores the batch code in a user
 * datasource. Select all and select none set every row's check box. OK collects the ticked keys
 * and the batch code, hands them to a Runner on a new thread and closes the form. The Runner
 * reloads the batch configuration, runs the export and reports the statuses in
 * BatchRunnerResultForm.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.View;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.FileExporter;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using BoDataType = SAPbouiCOM.BoDataType;
using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;
using BoMatrixSelect = SAPbouiCOM.BoMatrixSelect;
using B1Button = SBO.UI.FormItems.B1Button;
using Convert = System.Convert;

namespace UniversalFunctions.View
{
    internal class BatchRunSelectionForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_41_BATCHRSFROM";

        public BatchRunSelectionForm(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            pVal.DisableGridColumnSelect(FormType, Grids.Data);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Buttons.Ok))
                {
                    RunBatch(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.SelectAll))
                {
                    // Freezing while each row is changed keeps the grid from redrawing after every
                    // single row.
                    eventForm.Freeze();
                    var data = eventForm.DataTables[DataTable.Selection.Uid];
                    foreach (var row in data.Rows)
                    {
                        row.SetValue(DataTable.Selection.Column.Include, true);
                    }

                    eventForm.UnFreeze();
                }
                else if (pVal.IsItemPressed(Buttons.SelectNone))
                {
                    eventForm.Freeze();
                    var data = eventForm.DataTables[DataTable.Selection.Uid];
                    foreach (var row in data.Rows)
                    {
                        row.SetValue(DataTable.Selection.Column.Include, false);
                    }

                    eventForm.UnFreeze();
                }
            }
        }

        /// <summary>
        /// The form is closed in finally, so it closes right after the thread starts and also when
        /// collecting the keys throws; the export itself continues on the new thread.
        /// </summary>
        private void RunBatch(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                var data = eventForm.DataTables[DataTable.Selection.Uid];
                // Keys of rows whose Include check box is set, in grid order; an empty list still
                // starts a run.
                var keysToRun = data.Rows.Where(row => row.GetValueAsBoolean(DataTable.Selection.Column.Include))
                                          .Select(row => row.GetValueAsString(DataTable.Selection.Column.Key)).ToList();


                var configurationToRun = eventForm.UserDatasources[UserdataSource.ConfigurationToRun].ValueAsString;

                var runner = new Runner(keysToRun, configurationToRun);
                var thread = new Thread(runner.Run);
                thread.Start();

            }
            finally
            {
                eventForm.UnFreeze();
                eventForm.Close();
            }
        }

        /// <summary>
        /// Carries the selected keys and the batch code into the background thread, which does not
        /// read the form after it is closed.
        /// </summary>
        private class Runner
        {
            private readonly List<string> _keysToRun;
            private readonly string _configurationToRun;

            public Runner(List<string> keysToRun, string configurationToRun)
            {
                _keysToRun = keysToRun;
                _configurationToRun = configurationToRun;
            }

            /// <summary>
            /// Runs on the background thread; every exception is caught here and shown as a single
            /// failed status with an empty key, so none escapes the thread.
            /// </summary>
            public void Run()
            {
                try
                {
                    Notification.StatusbarWarning(Translation.Running);
                    var batch = UniversalFunctionBatchController.GetConfiguration(_configurationToRun);
                    var universalFunction = new Functions.FileExporter.Function();
                    // The batch's UniversalFunction and LoggingEnabled settings drive the
                    // file-exporter run over the selected keys.
                    var statuses = universalFunction.ActivateFunctionForBatch(_keysToRun, batch.UniversalFunction, batch.LoggingEnabled);
                    // An empty status list gives only a status-bar warning and no result form.
                    if (statuses.Count > 0)
                    {
                        BatchRunnerResultForm.OpenForm(statuses);
                    }
                    else
                    {
                        Notification.StatusbarWarning(Translation.NoData);
                    }
                }
                catch (Exception e)
                {
                    BatchRunnerResultForm.OpenForm(new List<UniversalFunctionGenerationStatus>() { new UniversalFunctionGenerationStatus(string.Empty, false, "Error in run: " + e.ToString()) });
                }
            }
        } 

        /// <summary>
        /// The batch Code is stored on the form so the Runner can reload the configuration later;
        /// the SQL runs now, only to fill the grid.
        /// </summary>
        public static void OpenForm(UniversalFunctionBatch batch)
        {
            var form = DesignForm();
            try
            {
                form.UserDatasources[UserdataSource.ConfigurationToRun].ValueAsString = batch.Code;

                IDataLayerReader reader = null;
                // A failing query opens SqlErrorForm with the SQL and leaves reader null, which
                // makes the code below close this form.
                try
                {
                    reader = DataLayer.GetRecords(batch.Sql);
                }
                catch
                {
                    SqlErrorForm.OpenForm(batch.Sql);
                }
                try
                {

                    List<B1DataTableRow> rows;
                    if (reader != null)
                    {
                        rows = new List<B1DataTableRow>();
                        // Only column 0 of each result row becomes a key; any other columns are
                        // ignored.
                        foreach (var row in reader.Rows)
                        {
                            var dataRow = new List<B1DataTableColumn>
                                              {
                                                  new B1DataTableColumn(DataTable.Selection.Column.Include, "Y"),
                                                  new B1DataTableColumn(DataTable.Selection.Column.Key, row.GetValueAsString(0))
                                              };
                            rows.Add(new B1DataTableRow(dataRow));
                        }
                        var data = form.DataTables[DataTable.Selection.Uid];
                        data.LoadData(rows);
                        FormatGrid(form);
                    }
                    else
                    {
                        // Without a reader there is nothing to select, so the form is closed.
                        form.Close();
                    }

                }
                finally
                {
                    // The reader is closed after the rows are copied into the grid, also when
                    // loading or formatting throws.
                    if (reader != null)
                    {
                        reader.Close();
                    }
                }
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Only the Include column is editable, so the user can change the selection but not the
        /// keys; column widths are fitted after the captions are set.
        /// </summary>
        private static void FormatGrid(B1Form form)
        {
            try
            {
                form.Freeze();
                var grid = form.Grids[Grids.Data];
                var includeColumn = grid.CheckBoxColumns[DataTable.Selection.Column.Include];
                includeColumn.TitleObject.Caption = SboTranslation.Include;
                includeColumn.Editable = true;

                var keyColumn = grid.EditTextColumns[DataTable.Selection.Column.Key];
                keyColumn.TitleObject.Caption = Translation.DocKey;
                keyColumn.Editable = false;

                grid.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            // GetFromXml gives null until the form has been saved once; the form is then built and
            // saved so later calls load it from XML.
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.Preview, FormType, BoFormBorderStyle.bofmd_Resizable, 445, 350);
                form.UserDatasources.Add(UserdataSource.ConfigurationToRun, BoDataType.dt_SHORT_TEXT, 100);

                var data = form.DataTables.Add(DataTable.Selection.Uid);
                // A one-character column holds the Y or N behind the check box; keys may be up to
                // 254 characters.
                data.Columns.Add(DataTable.Selection.Column.Include, BoFieldsType.ft_AlphaNumeric, 1);
                data.Columns.Add(DataTable.Selection.Column.Key, BoFieldsType.ft_AlphaNumeric, 254);

                var grid = form.Grids.Add(Grids.Data, data, 435, 280, BoMatrixSelect.ms_Auto);
                // Grid row selection is turned off, so the choice is made only through the Include
                // column.
                grid.SelectionMode = BoMatrixSelect.ms_NotSupported;
                grid.Move(5, 5);

                form.Buttons.AddOk(Buttons.Ok, SboTranslation.Ok);
                form.Buttons.AddCancel();

                form.Buttons.AddBottomRight(Buttons.SelectNone, SboTranslation.SelectNone);
                var selectAll = form.Buttons.Add(Buttons.SelectAll, SboTranslation.SelectAll);
                // Select all sits to the left of select none, which is anchored at the bottom
                // right.
                selectAll.PlaceLeftTo(Buttons.SelectNone);

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();    
            }
            return form;
        }

        public struct DataTable
        {
            public struct Selection
            {
                public const string Uid = "BOY_D1";
                public struct Column
                {
                    public const string Include = "BOY_1";
                    public const string Key = "BOY_2";
                }
            }
        }

        public struct UserdataSource
        {
            public const string ConfigurationToRun = "BOY_U1";
        }

        public struct Grids
        {
            public const string Data = "BOY_G1";
        }

        private struct Buttons
        {
            public const string Ok = "BOY_B1";
            public const string SelectAll = "BOY_B2";
            public const string SelectNone = "BOY_B3";
        }
    }
}
