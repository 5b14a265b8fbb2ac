/*
 * Shows the installed printers in a grid and writes the chosen printer name into an edit text on
 * another form. OpenForm saves the parent form's and edit text's ids in user datasources and fills
 * the grid. Later item events read those ids back when the Choose button is pressed or a row is
 * double-clicked. The form design is loaded from saved XML, or built and saved once.
 */
namespace B1Print.View
{
    #region using

    using System;
    using System.Drawing.Printing;

    using B1Print.LRF;

    using SAPbouiCOM;

    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    #endregion

    public class SelectPrinterForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_85_SEL_PRINTER";

        #region Constructors and Destructors

        public SelectPrinterForm(AddonData addonData)
            : base(addonData)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The parent ids must be stored before any choice is made, because SelectPrinter finds the
        /// target edit text only through them.
        /// </summary>
        public static void OpenForm(string parentFormUid, string parentEditTextUid) 
        {
            B1Form form = DesignForm();

            try
            {
                // Freezing during setup means the window is redrawn once, after UnFreeze in the
                // finally block, even if filling fails.
                form.Freeze();
                form.AddEnviromentInformationToTitle();

                form.UserDatasources[UserDatasource.ParentForm].ValueAsString = parentFormUid;
                form.UserDatasources[UserDatasource.ParentEditText].ValueAsString = parentEditTextUid;
                AddPrintersToChooseFrom(form);
            }
            finally
            {
                form.UnFreeze();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A saved design is loaded when there is one; otherwise the form, datasources, table, grid
        /// and buttons are built and saved to XML, so later openings take the first path.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.SelectPrinter, FormType, BoFormBorderStyle.fbs_Fixed, 500, 400, false);
                form.UserDatasources.Add(UserDatasource.ParentForm, BoDataType.dt_SHORT_TEXT, 100);
                form.UserDatasources.Add(UserDatasource.ParentEditText, BoDataType.dt_SHORT_TEXT, 100);
                B1DataTable data = form.DataTables.Add(Datatable.Printers.Uid);
                data.Columns.Add(Datatable.Printers.Columns.Printer, BoFieldsType.ft_AlphaNumeric, 100);

                B1Grid grid = form.Grids.Add(Grid.Printers, data, 470, 330, BoMatrixSelect.ms_Auto);
                grid.Move(5, 5);
                
                form.Buttons.AddOk(Buttons.Choose, SboTranslation.Select);
                form.Buttons.AddCancel();
                
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// The base handling runs first. A single click on a grid row selects it, while a
        /// double-click or the Choose button chooses it; events before the action, or with row -1,
        /// are ignored.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            pVal.DisableGridColumnSelect(FormType, Grid.Printers);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Buttons.Choose))
                {
                    SelectPrinter(eventForm);
                }
                else if ((pVal.EventType == BoEventTypes.et_ITEM_PRESSED) && 
                         (!pVal.BeforeAction) && 
                         (pVal.ItemUID == Grid.Printers) &&
                         (pVal.Row != -1))
                {
                    eventForm.Grids[Grid.Printers].Rows.SelectedRows.Add(pVal.Row);
                }
                else if ((pVal.EventType == BoEventTypes.et_DOUBLE_CLICK) &&
                         (!pVal.BeforeAction) &&
                         (pVal.ItemUID == Grid.Printers) &&
                         (pVal.Row != -1))
                {
                    SelectPrinter(eventForm);
                }
            }
        }

        /// <summary>
        /// With no selected row nothing happens and the form stays open.
        /// </summary>
        private static void SelectPrinter(B1Form eventForm)
        {
            var parentFormUid = eventForm.UserDatasources[UserDatasource.ParentForm].ValueAsString;
            var parentEditTextUid = eventForm.UserDatasources[UserDatasource.ParentEditText].ValueAsString;

            B1Grid grid = eventForm.Grids[Grid.Printers];
            B1DataTable data = eventForm.DataTables[Datatable.Printers.Uid];

            if (grid.Rows.SelectedRows.Count != 0)
            {
                // The first selected row in row order is used, and it is mapped to its data table
                // row because grid order and table order can differ.
                int row = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                string printer = data.GetValueAsString(Datatable.Printers.Columns.Printer, grid.GetDataTableRowIndex(row));

                try
                {
                    B1Form form = B1Form.GetForm(parentFormUid);
                    form.EditTexts[parentEditTextUid].SetDatasourceValue(printer);
                    // The parent is switched to update mode only from OK mode, so the changed
                    // value is treated as an edit.
                    if (form.Mode == BoFormMode.fm_OK_MODE)
                    {
                        form.SwitchToUpdate();
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while writing to the parent, such as a closed parent form, is
                    // shown on the status bar; the finally block still closes this form.
                    Notification.StatusbarError(Translation.ParentWindowWasClosed + " (" + ex.Message + ")");
                }
                finally
                {
                    eventForm.Close();
                }
            }
        }

        private static void AddPrintersToChooseFrom(B1Form eventForm)
        {
            B1Grid grid = eventForm.Grids[Grid.Printers];
            grid.RowHeaders.Width = 20;

            B1GridColumn columnPrinter = grid.Columns[Datatable.Printers.Columns.Printer];
            columnPrinter.Editable = false;
            columnPrinter.TitleObject.Caption = SboTranslation.Printer;

            PrinterSettings.StringCollection printers = PrinterSettings.InstalledPrinters;

            B1DataTable data = eventForm.DataTables[Datatable.Printers.Uid];
            // One row is added, then one per printer, and names are written to rows 1 to Count,
            // leaving row 0 unset; with three printers the names go to rows 1, 2 and 3.
            data.Rows.Add(1);
            data.Rows.Add(printers.Count);
            for (int i = 0; i < printers.Count; i++)
            {
                string printer = printers[i];
                data.SetValue(Datatable.Printers.Columns.Printer, i + 1, printer);
            }

            grid.AutoResizeColumns();
        }

        #endregion

        #region Nested

        /// <summary>
        /// These nested structs hold only the item and datasource ids used by the form; the printer
        /// column's id is the table id followed by "a".
        /// </summary>
        private struct Buttons
        {
            #region Constants

            public const string Choose = "BOY_4";

            #endregion
        }

        private struct Datatable
        {
            #region Nested

            public struct Printers
            {
                #region Constants

                public const string Uid = "BOY_2";

                #endregion

                #region Nested

                public struct Columns
                {
                    #region Constants

                    public const string Printer = Uid + "a";

                    #endregion
                }

                #endregion
            }

            #endregion
        }

        private struct Grid
        {
            #region Constants

            public const string Printers = "BOY_3";

            #endregion
        }

        private struct UserDatasource
        {
            #region Constants
            
            public const string ParentEditText = "BOY_5";
            public const string ParentForm = "BOY_1";

            #endregion
        }

        #endregion
    }
}
