/*
 * Shows a fixed-size dialog listing the printers installed on the machine and writes the chosen
 * name into an edit text on another open form. OpenForm stores the calling form's uid and edit
 * text uid in two user data sources and fills the grid. EventItem later routes the Choose button
 * and double-clicks to SelectPrinter, which reads both uids back to find its target and then
 * closes the dialog.
 */
using System;
using System.Linq;
using SBO.QuariFen;
using SAPbouiCOM;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.UI.Events;
using SBO.QuariFen.LRF;

namespace UniversalFunctions.Functions.CrystalReport.View {
    public class ChoosePrinterForm : ModuleFormAdapter {

        /// <summary>
        /// Item and column uids are kept as constants in nested structs, so the design code and the
        /// event code use the same identifiers.
        /// </summary>
        private struct UserDatasource {
            public const string ParentForm = "BOY_1";
            public const string ParentItemUid = "BOY_5";
        }

        private struct Grid {
            public const string Printers = "BOY_3";
        }

        private struct Datatable {
            public struct Printers {
                public const string  Uid = "BOY_2";
                public struct Columns {
                    public const string Printer = "BOY_2a";
                }
            }
        }

        private struct Buttons {
            public const string Choose = "BOY_4";
        }

        public const string FormType = "BOY_41_PRINTER";

        public ChoosePrinterForm(AddonData addonData)
            : base(addonData) {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm) {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType) {
                // A click on a grid row adds that row to the selection, and a double-click on a
                // row chooses at once; row -1 is excluded in both cases.
                if (pVal.IsItemPressed(Buttons.Choose))
                    SelectPrinter(eventForm);
                else if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && !pVal.BeforeAction && pVal.ItemUID == Grid.Printers && pVal.Row != -1)
                    eventForm.Grids[Grid.Printers].Rows.SelectedRows.Add(pVal.Row);
                else if (pVal.EventType == BoEventTypes.et_DOUBLE_CLICK && !pVal.BeforeAction && pVal.ItemUID == Grid.Printers && pVal.Row != -1)
                    SelectPrinter(eventForm);
            }
        }

        /// <summary>
        /// With no row selected nothing happens and the dialog stays open.
        /// </summary>
        private static void SelectPrinter(B1Form eventForm) {
            string parentFormUid = eventForm.UserDatasources[UserDatasource.ParentForm].ValueAsString;
            string parentItemUid = eventForm.UserDatasources[UserDatasource.ParentItemUid].ValueAsString;
            B1Grid grid = eventForm.Grids[Grid.Printers];
            B1DataTable dataTable = eventForm.DataTables[Datatable.Printers.Uid];
            if (grid.Rows.SelectedRows.Count != 0) {
                // The first selected row in row order is taken, and its grid index is translated
                // to the data table's row index before the name is read.
                int selectedRow = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                string printer = dataTable.GetValueAsString(Datatable.Printers.Columns.Printer, grid.GetDataTableRowIndex(selectedRow));
                try {
                    try {
                        B1Form parentForm = B1Form.GetForm(parentFormUid);
                        parentForm.EditTexts[parentItemUid].SetDatasourceValue(printer);
                        if (parentForm.Mode == BoFormMode.fm_OK_MODE)
                            parentForm.SwitchToUpdate();
                    }
                    catch (Exception ex) {
                        // A failure to reach the parent form or its edit text goes to the status
                        // bar instead of being thrown.
                        Notification.StatusbarError(UniversalFunctions.LRF.Translation.CouldNotFindTheWindow + " (" + ex.Message + ")");
                    }
                }
                finally {
                    // The dialog closes even when writing to the parent failed.
                    eventForm.Close();
                }
            }
        }

        /// <summary>
        /// The form stays frozen while it is filled and is unfrozen in finally, even if filling
        /// throws.
        /// </summary>
        public static void OpenForm(string parentFormUid, string parentItemUid) {
            B1Form eventForm = DesignForm();
            try {
                eventForm.Freeze();
                eventForm.UserDatasources[UserDatasource.ParentForm].ValueAsString = parentFormUid;
                eventForm.UserDatasources[UserDatasource.ParentItemUid].ValueAsString = parentItemUid;

                AddPrintersToChooseFrom(eventForm);
            }
            finally {
                eventForm.UnFreeze();
            }
        }

        private static B1Form DesignForm() {
            B1Form eventForm = B1Form.GetFromXml(FormType);
            // The layout is built in code and saved only when GetFromXml returns null. The data
            // sources hold up to 100 characters for the form uid and 10 for the item uid.
            if (eventForm == null) {
                eventForm = new B1Form(SboTranslation.ChoosePrinter, FormType, BoFormBorderStyle.fbs_Fixed, 500, 400, false);
                eventForm.UserDatasources.Add(UserDatasource.ParentForm, BoDataType.dt_SHORT_TEXT, 100);
                eventForm.UserDatasources.Add(UserDatasource.ParentItemUid, BoDataType.dt_SHORT_TEXT, 10);
                B1DataTable dataTable = eventForm.DataTables.Add(Datatable.Printers.Uid);
                dataTable.Columns.Add(Datatable.Printers.Columns.Printer, BoFieldsType.ft_AlphaNumeric, 100);
                B1Grid grid = eventForm.Grids.Add(Grid.Printers, dataTable, 470, 330, BoMatrixSelect.ms_Extended);
                grid.Move(5, 5);
                eventForm.Buttons.AddOk(Buttons.Choose, SboTranslation.Choose);
                eventForm.Buttons.AddCancel();
                eventForm.AddSupportForHebrewLanguage();
                eventForm.SaveToXML();
            }
            return eventForm;
        }

        /// <summary>
        /// Column settings are applied on every open, also for a layout loaded from XML. One data
        /// table row is added per printer, and row i gets the i-th name from InstalledPrinters.
        /// </summary>
        private static void AddPrintersToChooseFrom(B1Form eventForm) {
            B1Grid grid = eventForm.Grids[Grid.Printers];
            grid.RowHeaders.Width = 20;
            B1GridColumn colPrinter = grid.Columns[Datatable.Printers.Columns.Printer];
            colPrinter.Editable = false;
            colPrinter.TitleObject.Caption = SboTranslation.Printer;
            System.Drawing.Printing.PrinterSettings.StringCollection allPrinters = System.Drawing.Printing.PrinterSettings.InstalledPrinters;
            B1DataTable dataTable = eventForm.DataTables[Datatable.Printers.Uid];
            dataTable.Rows.Add(allPrinters.Count);
            for (int i = 0; i < allPrinters.Count; i++) {
                string printer = allPrinters[i];
                dataTable.SetValue(Datatable.Printers.Columns.Printer, i, printer);
            }
            grid.AutoResizeColumns();
        }
    }
}
