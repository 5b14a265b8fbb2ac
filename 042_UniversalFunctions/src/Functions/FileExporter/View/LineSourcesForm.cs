/*
 * Provides an SAP Business One form for editing a file exporter's line sources: rows of key, data
 * and type, where the type selects SQL or C#. OpenForm builds or reloads the form design, copies
 * the parent form's line records and shared code references into this form's data table and user
 * datasource, and formats the grid. Item events add or remove rows. A double-click on a data cell
 * opens either the SQL editor form or a C# editor window on its own thread, and that window
 * reports edits back through form_SaveData. Pressing OK writes the rows and references back into
 * the parent's datasources and closes this form.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

using SAPbouiCOM;

using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

using UniversalFunctions.Functions.FileExporter.Control;

using UniversalFunctions.Model;

using UniversalFunctions.View;

using BoFormMode = SAPbouiCOM.BoFormMode;
using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;
using BoComboDisplayType = SAPbouiCOM.BoComboDisplayType;
using BoMatrixSelect = SAPbouiCOM.BoMatrixSelect;

namespace UniversalFunctions.Functions.FileExporter.View
{
    internal class LineSourcesForm : SBO.QuariFen.ModuleFormAdapter
    {

        #region Structs

        public struct DataTable
        {
            public struct LinesSource
            {
                /// <summary>
                /// The table uid and the DataType column uid hold the same string, but one names
                /// the data table on the form and the other a column inside it.
                /// </summary>
                public const string Uid = "BOY_8";

                public struct Column
                {
                    public const string Key = "BOY_6";
                    public const string Data = "BOY_7";
                    public const string DataType = "BOY_8";
                }
            }
        }

        public struct Userdatasource
        {
            /// <summary>
            /// Holds the parent form's UniqueID so that pressing OK can find the form to write back
            /// to.
            /// </summary>
            public const string ParentFormUid = "BOY_1";
            /// <summary>
            /// Holds the C# code references, which are kept once per function rather than per line,
            /// in the parent's U_BOY_FE_CODER field.
            /// </summary>
            public const string CodeReferences = "BOY_13";
        }

        public struct Grids
        {
            public const string LinesSource = "BOY_11";
        }

        public struct StaticText
        {
            public const string Hint = "BOY_12";
        }

        private struct Buttons
        {
            public const string AddButton = "BOY_2";
            public const string RemoveButton = "BOY_3";
            public const string Ok = "BOY_10";
        }

        #endregion

        /// <summary>
        /// Serves both as the form type of each instance and as the key under which its design is
        /// saved to and loaded from XML.
        /// </summary>
        public const string FormType = "BOY_41_FE_LSF";

        #region Instance Fields

        /// <summary>
        /// These four fields carry the target of a C# edit from OpenDataForm to ShowForm, which
        /// runs on another thread and reads them when it starts.
        /// </summary>
        private string _formUniqueId;
        private string _cSharpCode;
        private string _codeReferences;
        private int _rowIndex;

        #endregion

        #region Constructors

        #pragma warning disable 628,1591
        public LineSourcesForm(SBO.QuariFen.AddonData addonData) : base(addonData) {}
        #pragma warning restore 628,1591

        #endregion

        #region ISboEventHandler Implementation

        /// <inheritdoc />
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            pVal.DisableGridColumnSelect(FormType, Grids.LinesSource);

            // Events whose form type differs from this form's are left to the base handler.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Buttons.Ok))
                {
                    AddDataBack(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.AddButton))
                {
                    AddFileExporterLine(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.RemoveButton))
                {
                    RemoveFileExporterLine(eventForm);
                }
                else if (pVal.IsDoubleClick(Grids.LinesSource, DataTable.LinesSource.Column.Data))
                {
                    OpenDataForm(pVal, eventForm);
                }
            }
        }

        // ReSharper disable once MemberCanBeMadeStatic.Local
        private void OpenDataForm(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                // The type cell holds the integer value of ConfigurationFileExporterDataTypes
                // listed by FormatGrid's combo box, and pVal.Row is used directly as the data
                // table row index.
                ConfigurationFileExporterDataTypes dataSourceType = (ConfigurationFileExporterDataTypes)eventForm.Grids[Grids.LinesSource].DataTable.GetValueAsInteger(DataTable.LinesSource.Column.DataType, pVal.Row);
                string sourceData = eventForm.Grids[Grids.LinesSource].DataTable.GetValueAsString(DataTable.LinesSource.Column.Data, pVal.Row);

                string codeReference = eventForm.UserDatasources[Userdatasource.CodeReferences].ValueAsString;

                // Any type other than SQL or CSharp falls through without opening an editor.
                switch (dataSourceType)
                {

                    case ConfigurationFileExporterDataTypes.SQL:

                        LineSourceDataFrom.OpenForm(eventForm, pVal.Row, sourceData);

                        break;

                    case ConfigurationFileExporterDataTypes.CSharp:

                        // An empty C# line starts from the line-data template, so the editor does
                        // not open blank.
                        if(string.IsNullOrEmpty(sourceData))
                        {
                            sourceData = CSharpTemplateController.GetLineDataTemplateCSharp();
                        }

                        // A new setup has no references stored; its editor starts from the default
                        // ones, as the body, header and footer editors do.
                        if (string.IsNullOrEmpty(codeReference))
                        {
                            codeReference = CSharpTemplateController.GetDefaultReferences();
                        }

                        // These values go into fields because the thread start delegate takes no
                        // arguments, and they must be set before Start so that ShowForm sees them.
                        _formUniqueId = eventForm.UniqueID;
                        _cSharpCode = sourceData;
                        _codeReferences = codeReference;
                        _rowIndex = pVal.Row;

                        var thread = new System.Threading.Thread(ShowForm);
                        // WinForms controls need a single-threaded apartment, and the background
                        // flag keeps this thread from holding the process open after the add-on
                        // exits.
                        thread.SetApartmentState(System.Threading.ApartmentState.STA);
                        thread.IsBackground = true;
                        thread.Start();

                        break;
                }

            }
            finally
            {
                eventForm.UnFreeze();
            }
            
        }

        /// <summary>
        /// Runs on the editor thread. Application.Run with an ApplicationContext that has no main
        /// form keeps the message loop alive for the editor window, and closing that window does
        /// not end the loop.
        /// </summary>
        private void ShowForm()
        {
            var form = new CSharpEditorForm(_formUniqueId, _cSharpCode, _codeReferences, _rowIndex, null);
            form.SaveData += form_SaveData;
            form.Show();
            var ctx = new System.Windows.Forms.ApplicationContext();
            System.Windows.Forms.Application.Run(ctx);
        }

        /// <summary>
        /// Writes an edited C# line back to the form named by uniqueId. The form is looked up again
        /// because the user may have closed it while the editor was open. A null rowIndex leaves
        /// the grid and the references unchanged, and cSharpField is not read.
        /// </summary>
        void form_SaveData(string uniqueId, string code, string codeReferences, int? rowIndex, string cSharpField)
        {
            B1Form openedFormInstance;

            var isFormStillOpen = B1Form.IsFormOpen(uniqueId, false, out openedFormInstance);

            if (isFormStillOpen)
            {
                if (rowIndex != null)
                {
                    
                    openedFormInstance.Grids[Grids.LinesSource].DataTable.SetValue(DataTable.LinesSource.Column.Data, rowIndex.Value, code);
                    // The references are written together with the code, so one save updates both
                    // the line and the shared references.
                    openedFormInstance.UserDatasources[Userdatasource.CodeReferences].ValueAsString = codeReferences;
                }
                
            }
            else
            {
                MessageBox.Show("Could not save code back to SAP. Please do not close any SAP windows while working in the editor. Please copy you source to a safe location and then re-open the editor.");
            }
        }

        private void RemoveFileExporterLine(B1Form eventForm)
        {
            B1Grid grid = eventForm.Grids[Grids.LinesSource];

            // Only the first selected row, in row order, is removed. With nothing selected, the
            // user gets a status-bar error instead.
            if (grid.Rows.SelectedRows.Count > 0)
            {
                if (Notification.Prompt(SBO.QuariFen.LRF.SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                {
                    int currentRow = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                    // The grid row index is converted because removal works on the data table, not
                    // on the grid.
                    int dtIndex = grid.GetDataTableRowIndex(currentRow);

                    B1DataTable dt = eventForm.DataTables[DataTable.LinesSource.Uid];
                    dt.Rows.Remove(dtIndex);

                    // Switching an unchanged form to update mode marks it as modified so the
                    // change is saved. A form already in another mode is left as it is.
                    if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        eventForm.SwitchToUpdate();
                    }
                }
            }
            else
            {
                Notification.StatusbarError(SBO.QuariFen.LRF.SboTranslation.NoLineSelected);
            }
        }

        private static void AddFileExporterLine(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                B1DataTable dt = eventForm.DataTables[DataTable.LinesSource.Uid];
                dt.Rows.Add();

                // Clicking the Key cell of the new last row, at index Count - 1, moves focus there
                // so the user can type the key straight away.
                eventForm.Grids[Grids.LinesSource].Columns[DataTable.LinesSource.Column.Key].Click(dt.Rows.Count - 1, false, -1);
                // New lines default to SQL. For example, adding to a two-row table creates row
                // index 2 with type SQL.
                dt.SetValue(DataTable.LinesSource.Column.DataType, dt.Rows.Count - 1, (int)ConfigurationFileExporterDataTypes.SQL);

                if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    eventForm.SwitchToUpdate();
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }

        }

        #endregion

        #region Properties And Methods

        /// <summary>
        /// Copies the edited lines back to the parent form and closes this one. If the parent is no
        /// longer open, nothing is written and this form stays open.
        /// </summary>
        public static void AddDataBack(B1Form eventForm)
        {
            string uniqueId = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;

            if (B1Form.IsFormOpen(uniqueId, false))
            {
                eventForm.Freeze();

                B1Form parentForm = B1Form.GetForm(uniqueId);
                parentForm.Freeze();

                B1DBDatasource dbDatasourceMain = parentForm.DBDatasources["@BOY_41_FUNCTIONS"];
                string codeReferences = eventForm.UserDatasources[Userdatasource.CodeReferences].ValueAsString;
                // The shared code references go into the function's header record, not into the
                // lines.
                dbDatasourceMain.SetValue("U_BOY_FE_CODER", codeReferences);

                B1DBDatasource dbDatasourceLineData = parentForm.DBDatasources["@BOY_41_FUNC_L06"];
                // The parent's lines are cleared first, so removed rows disappear and the record
                // set is rebuilt from this form's table in order.
                dbDatasourceLineData.Clear();
                B1DataTable dt = eventForm.DataTables[DataTable.LinesSource.Uid];

                // i follows the inserted records, so with three rows the values go to records 0, 1
                // and 2 in table order.
                int i = 0;

                foreach (B1DataRow dataRow in dt.Rows)
                {
                    dbDatasourceLineData.InsertRecord();

                    var key = dataRow.GetValueAsString(DataTable.LinesSource.Column.Key);
                    var data = dataRow.GetValueAsString(DataTable.LinesSource.Column.Data);
                    var dataType = dataRow.GetValueAsInteger(DataTable.LinesSource.Column.DataType);

                    dbDatasourceLineData.SetValue("U_BOY_FE_KEY", i, key);
                    dbDatasourceLineData.SetValue("U_BOY_FE_DATA", i, data);
                    dbDatasourceLineData.SetValue("U_BOY_FE_TYPE", i, dataType);
                    i++;
                }

                // As in the row handlers, an unchanged parent is put in update mode so that its
                // save picks up the rewritten lines.
                if (parentForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    parentForm.SwitchToUpdate();
                }

                parentForm.UnFreeze();
                eventForm.UnFreeze();

                eventForm.Close();

            }
        }

        /// <summary>
        /// Sets the captions, makes the Data column read-only so it changes only through the
        /// editors, and turns the type column into a combo box.
        /// </summary>
        private static void FormatGrid(B1Form form)
        {
            try
            {
                form.Freeze();

                B1Grid grid = form.Grids[Grids.LinesSource];

                B1GridColumnEditText columnKey = grid.EditTextColumns[DataTable.LinesSource.Column.Key];
                columnKey.TitleObject.Caption = LRF.Translation.Key;

                B1GridColumnEditText columnData = grid.EditTextColumns[DataTable.LinesSource.Column.Data];
                columnData.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Data;
                columnData.Editable = false;

                // The combo values are the enum's integers as strings, matching what the DataType
                // cells store, while the text shown for each is its translated label.
                Dictionary<string, string> dataTypes = new Dictionary<string, string>
                {
                    { Convert.ToInt32(ConfigurationFileExporterDataTypes.SQL).ToString(), LRF.Translation.SQL },
                    { Convert.ToInt32(ConfigurationFileExporterDataTypes.CSharp).ToString(), LRF.Translation.CSharp }
                };

                var columnType = grid.ComboBoxColumns[DataTable.LinesSource.Column.DataType];
                columnType.TitleObject.Caption = SBO.QuariFen.LRF.SboTranslation.Type;
                // cdt_Description shows the translated label rather than the stored number.
                columnType.DisplayType = BoComboDisplayType.cdt_Description;
                columnType.SetValidValues(dataTypes);

                grid.AutoResizeColumns();

            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Entry point from the parent form. It keeps the parent's UniqueID so that AddDataBack can
        /// find the parent later, and loads the line records into this form's table.
        /// </summary>
        public static void OpenForm(B1Form parentForm)
        {
            B1Form form = DesignForm();

            try
            {

                form.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentForm.UniqueID;

                B1DBDatasource dbDatasourceMain = parentForm.DBDatasources["@BOY_41_FUNCTIONS"];
                form.UserDatasources[Userdatasource.CodeReferences].ValueAsString = dbDatasourceMain.GetValueAsString("U_BOY_FE_CODER");

                B1DBDatasource dbDatasourceLineData = parentForm.DBDatasources["@BOY_41_FUNC_L06"];
                var lineData = new List<B1DataTableRow>();

                // One table row is built per record, from index 0 to Size - 1, so an empty line
                // datasource gives an empty grid.
                for (int i = 0; i < dbDatasourceLineData.Size; i++)
                {
                    var key = dbDatasourceLineData.GetValueAsString("U_BOY_FE_KEY", i);
                    var data = dbDatasourceLineData.GetValueAsString("U_BOY_FE_DATA", i);
                    var datType = dbDatasourceLineData.GetValueAsInteger("U_BOY_FE_TYPE", i);

                    var dataColumns = new List<B1DataTableColumn>
                    {
                        new B1DataTableColumn(DataTable.LinesSource.Column.Key, key),
                        new B1DataTableColumn(DataTable.LinesSource.Column.Data, data),
                        new B1DataTableColumn(DataTable.LinesSource.Column.DataType, datType)
                    };

                    lineData.Add(new B1DataTableRow(dataColumns));
                }

                B1DataTable dt = form.DataTables[DataTable.LinesSource.Uid];
                dt.LoadData(lineData);

                // Formatting runs on every opening, including when the design came from XML.
                FormatGrid(form);

            }
            finally
            {
                form.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            // A design saved earlier under FormType is reused. Only when none exists is the form
            // built here and then saved.
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(LRF.Translation.LineSources, FormType, BoFormBorderStyle.fbs_Sizable, 745, 350, false);

                form.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.CodeReferences, BoDataType.dt_LONG_TEXT);

                B1DataTable dataTable = form.DataTables.Add(DataTable.LinesSource.Uid);
                dataTable.Columns.Add(DataTable.LinesSource.Column.Key, BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.LinesSource.Column.DataType, BoFieldsType.ft_AlphaNumeric, 254);
                dataTable.Columns.Add(DataTable.LinesSource.Column.Data, BoFieldsType.ft_Text, 254);

                B1Button addButton = form.Buttons.Add(Buttons.AddButton, SBO.QuariFen.LRF.SboTranslation.Add);
                B1Button removeButton = form.Buttons.Add(Buttons.RemoveButton, SBO.QuariFen.LRF.SboTranslation.Remove);

                B1Grid grid = form.Grids.Add(Grids.LinesSource, dataTable, 600, 280, BoMatrixSelect.ms_Auto);
                grid.PlaceRelatedButtons(5, addButton, removeButton);
                grid.Move(5,5);

                B1StaticText hint = form.StaticTexts.Add(StaticText.Hint, LRF.Translation.FileExporterHint, 300);
                hint.ForeColorEx = System.Drawing.Color.Maroon;

                form.Buttons.AddOk(Buttons.Ok, SBO.QuariFen.LRF.SboTranslation.Ok);
                form.Buttons.AddCancel();

                hint.PlaceRightTo("2");
                
                form.AddSupportForHebrewLanguage();

                // Saving the built design means later openings take the XML path at the top of
                // this method.
                form.SaveToXML();
            }

            return form;
        }

        #endregion

    }
}
