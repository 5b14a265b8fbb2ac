/*
 * Edits the format text held in one field of a parent form's functions-table data source, using a
 * wizard grid with 50 rows, one for each report column. OpenForm loads or designs the form and
 * stores the parent form's UID in a user data source. It then parses the parent's text into
 * FormatEntry objects, fills the 50 rows and sets up the grid columns. EventItem then routes the
 * user's actions. Choose-from-list, linked-arrow, combo and checkbox edits update a single row,
 * the move buttons swap the contents of two neighbouring rows, and pressing item "1" in update
 * mode rebuilds the text from the used rows and writes it back into the parent before closing. The
 * grid's data table is the shared state, and every handler that acts on one row first maps the
 * grid row to its data table row with GetDataTableRowIndex.
 */
namespace UniversalFunctions.Functions.SqlReport.View
{
    using System.Linq;
    using SAPbouiCOM;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    using UniversalFunctions;
    using UniversalFunctions.Functions.SqlReport.Control;
    using UniversalFunctions.Functions.SqlReport.Model;
    using UniversalFunctions.LRF;
    using UniversalFunctions.View;

    public class SqlReportFormatWizardForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type used by DesignForm to create the form and by EventItem to pick out events that
        /// belong to this wizard.
        /// </summary>
        public const string FormType = "BOY_41_SQLFORWIZ";

        /// <summary>
        /// Data source on the parent form whose FormatField value is read when the wizard opens and
        /// overwritten when the user confirms.
        /// </summary>
        private const string FunctionsTableName = "@BOY_41_FUNCTIONS";
        /// <summary>
        /// Object type bound to the choose-from-list and to the linked arrow of the universal
        /// function column, so both list and open records of this object.
        /// </summary>
        private const string FunctionsObjectType = "BOY_41_FUNCTIONS";
        /// <summary>
        /// Field that holds the whole format text as one string.
        /// </summary>
        private const string FormatField = "U_BOY_FOREX";

        public SqlReportFormatWizardForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// Each branch below is tested in order and only the first match runs. The checks after the
        /// first one run only when the event is not an update-mode press of item "1".
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Called for every event before the form type check, and passes FormType so it applies
            // only to this wizard's grid.
            pVal.DisableGridColumnSelect(FormType, Grid.Formats);

            if (pVal.FormTypeEx == FormType)
            {
                // Handled in the Before phase so that UpdateFormat can cancel the press by setting
                // BubbleEvent to false when a used row has no universal function.
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before))
                {
                    UpdateFormat(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(Grid.Formats, DataTable.Formats.Columns.GoldenArrowUniversalFunction, ChooseFromList.UniversalFunction))
                {
                    ChooseUniversalFunction(pVal, eventForm);
                }
                else if (pVal.IsColumnLinkedButtonPressed(Grid.Formats, DataTable.Formats.Columns.GoldenArrowUniversalFunction))
                {
                    GoToUniversalFunction(pVal, eventForm);
                }
                else if (pVal.IsComboSelect(Grid.Formats, DataTable.Formats.Columns.GoldenArrowType)
                    && pVal.Row != -1)
                {
                    UpdateColumnDescriptionColumn(eventForm, pVal.Row);
                }
                else if (pVal.IsValidate(Grid.Formats, DataTable.Formats.Columns.GoldenArrowUniversalFunction) && pVal.Row != -1)
                {
                    UpdateColumnDescriptionColumn(eventForm, pVal.Row);
                }
                else if (pVal.IsValidate(Grid.Formats, DataTable.Formats.Columns.Caption) && pVal.Row != -1)
                {
                    UpdateColumnDescriptionColumn(eventForm, pVal.Row);
                }
                else if (pVal.IsItemPressed(Grid.Formats, DataTable.Formats.Columns.Editable)
                         || pVal.IsItemPressed(Grid.Formats, DataTable.Formats.Columns.Sum)
                         || pVal.IsItemPressed(Grid.Formats, DataTable.Formats.Columns.RightJustified))
                {
                    if (pVal.Row != -1)
                    {
                        UpdateColumnDescriptionColumn(eventForm, pVal.Row);
                    }
                }
                else if (pVal.IsItemPressed(Button.MoveUp))
                {
                    MoveEntryUp(eventForm);
                }
                else if (pVal.IsItemPressed(Button.MoveDown))
                {
                    MoveEntryDown(eventForm);
                }
            }
        }

        /// <summary>
        /// Moving up needs a selected row that is not the first grid row, so MoveUpOrDown always
        /// gets a target row that exists.
        /// </summary>
        private static void MoveEntryUp(B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.Formats];
            // Only the first selected row is moved, even if more rows are selected.
            var selectedRow = grid.Rows.SelectedRows.FirstOrDefault();
            if (selectedRow == null)
            {
                Notification.StatusbarWarning(SboTranslation.NoLineSelected);
                return;
            }

            if (selectedRow.GridRowIndex == 0)
            {
                Notification.StatusbarWarning(Translation.RowIsAlreadyTheFirst);
                return;
            }

            MoveUpOrDown(eventForm, grid, selectedRow, -1);
        }

        /// <summary>
        /// Mirrors MoveEntryUp. The last grid row is rejected here, so a delta of +1 never points
        /// past the end of the grid.
        /// </summary>
        private static void MoveEntryDown(B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.Formats];
            var selectedRow = grid.Rows.SelectedRows.FirstOrDefault();
            if (selectedRow == null)
            {
                Notification.StatusbarWarning(SboTranslation.NoLineSelected);
                return;
            }

            if (selectedRow.GridRowIndex == grid.Rows.Count - 1)
            {
                Notification.StatusbarWarning(Translation.RowIsAlreadyTheLast);
                return;
            }

            MoveUpOrDown(eventForm, grid, selectedRow, 1);
        }

        /// <summary>
        /// Swaps the contents of two neighbouring rows while each row keeps its ColumnNo cell, so
        /// the content moves to another report column number. For example, moving grid row 3 up
        /// with delta -1 writes row 3's settings into row 2 and row 2's settings into row 3. The
        /// ColumnNo cells are never written, so the rows themselves keep numbers 3 and 2.
        /// </summary>
        private static void MoveUpOrDown(B1Form eventForm, B1Grid grid, B1GridRow selectedRow, int delta)
        {
            try
            {
                // The form stays frozen during the fourteen cell writes so the grid redraws once,
                // and the finally block unfreezes it even if a write throws.
                eventForm.Freeze();
                var gridTable = eventForm.DataTables[DataTable.Formats.Uid];
                // Grid indices are turned into data table indices because the two can differ. All
                // reads and writes below use the data table indices.
                var targetIndex = grid.GetDataTableRowIndex(selectedRow.GridRowIndex + delta);
                var index = grid.GetDataTableRowIndex(selectedRow.GridRowIndex);

                // Both records are read before any cell is written, so the second group of writes
                // still sees the target row's original values.
                var targetFormatEntry = B1DataTable.ObjectGenerator<FormatEntry>.GetRecord(gridTable, targetIndex);
                var formatEntry = B1DataTable.ObjectGenerator<FormatEntry>.GetRecord(gridTable, index);
                // ColumnNo values are swapped on the two objects before their ColumnNoDescription
                // values are read into the opposite rows.
                var colNo = targetFormatEntry.ColumnNo;
                targetFormatEntry.ColumnNo = formatEntry.ColumnNo;
                formatEntry.ColumnNo = colNo;
                gridTable.SetValue(DataTable.Formats.Columns.ColumnNoDescription, targetIndex, formatEntry.ColumnNoDescription);
                gridTable.SetValue(DataTable.Formats.Columns.Editable, targetIndex, formatEntry.Editable);
                gridTable.SetValue(DataTable.Formats.Columns.GoldenArrowType, targetIndex, formatEntry.GoldenArrowType);
                gridTable.SetValue(DataTable.Formats.Columns.GoldenArrowUniversalFunction, targetIndex, formatEntry.GoldenArrowUniversalFunction);
                gridTable.SetValue(DataTable.Formats.Columns.RightJustified, targetIndex, formatEntry.RightJustified);
                gridTable.SetValue(DataTable.Formats.Columns.Sum, targetIndex, formatEntry.Sum);
                gridTable.SetValue(DataTable.Formats.Columns.Caption, targetIndex, formatEntry.Caption);

                gridTable.SetValue(DataTable.Formats.Columns.ColumnNoDescription, index, targetFormatEntry.ColumnNoDescription);
                gridTable.SetValue(DataTable.Formats.Columns.Editable, index, targetFormatEntry.Editable);
                gridTable.SetValue(DataTable.Formats.Columns.GoldenArrowType, index, targetFormatEntry.GoldenArrowType);
                gridTable.SetValue(DataTable.Formats.Columns.GoldenArrowUniversalFunction, index, targetFormatEntry.GoldenArrowUniversalFunction);
                gridTable.SetValue(DataTable.Formats.Columns.RightJustified, index, targetFormatEntry.RightJustified);
                gridTable.SetValue(DataTable.Formats.Columns.Sum, index, targetFormatEntry.Sum);
                gridTable.SetValue(DataTable.Formats.Columns.Caption, index, targetFormatEntry.Caption);
                // Selects by the data table index of the target row.
                grid.Rows.SelectedRows.Add(targetIndex);
                // The parent switches to update mode so that item "1" takes the UpdateFormat path.
                eventForm.SwitchToUpdate();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Reloads one row as a FormatEntry and writes back only its ColumnNoDescription. This
        /// keeps the read-only "Column #" text in step with the row's other cells after any of them
        /// changes.
        /// </summary>
        private static void UpdateColumnDescriptionColumn(B1Form eventForm, int row)
        {
            try
            {
                eventForm.Freeze();
                var gridTable = eventForm.DataTables[DataTable.Formats.Uid];
                var index = eventForm.Grids[Grid.Formats].GetDataTableRowIndex(row);
                var formatEntry = B1DataTable.ObjectGenerator<FormatEntry>.GetRecord(gridTable, index);
                gridTable.SetValue(DataTable.Formats.Columns.ColumnNoDescription, index, formatEntry.ColumnNoDescription);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Opens the configuration form for the universal function code stored in the clicked row.
        /// Handles the press of the arrow enabled by LinkedObjectType in FormatGrid.
        /// </summary>
        private static void GoToUniversalFunction(B1ItemEvent pVal, B1Form eventForm)
        {
            var gridTable = eventForm.DataTables[DataTable.Formats.Uid];
            var index = eventForm.Grids[Grid.Formats].GetDataTableRowIndex(pVal.Row);
            var code = gridTable.GetValueAsString(DataTable.Formats.Columns.GoldenArrowUniversalFunction, index);
            ConfigurationForm.OpenForm(code);
        }

        /// <summary>
        /// Takes the Code of the first chosen object, matching the "Code" alias that FormatGrid
        /// binds to the choose-from-list.
        /// </summary>
        private static void ChooseUniversalFunction(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                var gridTable = eventForm.DataTables[DataTable.Formats.Uid];
                var index = eventForm.Grids[Grid.Formats].GetDataTableRowIndex(pVal.Row);
                gridTable.SetValue(DataTable.Formats.Columns.GoldenArrowUniversalFunction, index, pVal.SelectedObjects.GetValueAsString("Code", 0));
                // "LB:" is the combo key that FormatGrid shows as the universal function type, so
                // choosing a function also sets the row's type.
                gridTable.SetValue(DataTable.Formats.Columns.GoldenArrowType, index, "LB:");
                var colNo = gridTable.GetValueAsInteger(DataTable.Formats.Columns.ColumnNo, index);
                // Marks the row as formatted, with the same "n (Formatted)" text that ShowRows
                // uses for rows loaded from existing entries. Row ColumnNo 7 shows "7
                // (Formatted)".
                gridTable.SetValue(DataTable.Formats.Columns.ColumnNoDescription, index, colNo + " (" + Translation.Formatted + ")");
                eventForm.SwitchToUpdate();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Reads every grid row as a FormatEntry and keeps only those whose IsUsed returns true. It
        /// refuses to save while any kept row has no universal function. Otherwise it concatenates
        /// the kept entries into the parent's format field.
        /// </summary>
        private static void UpdateFormat(B1ItemEvent pVal, B1Form eventForm)
        {
            var format = new System.Text.StringBuilder();
            var entries = B1DataTable.ObjectGenerator<FormatEntry>.GetRecords(eventForm);
            var usedEntries = entries.Where(x => x.IsUsed());
            if (usedEntries.Any(x => x.IsUniversalFunctionMissing()))
            {
                Notification.StatusbarError(Translation.MissingFormatUf);
                // Cancels the press of item "1", so the wizard stays open for the user to correct
                // the rows.
                pVal.BubbleEvent = false;
                return;
            }

            // The parent UID was stored by OpenForm. The parent may have been closed while the
            // wizard was open, so it is checked before any write.
            var parentFormUid = eventForm.UserDatasources[UserDataSource.ParentFormUid].ValueAsString;
            if (B1Form.IsFormOpen(parentFormUid, true))
            {
                var parentForm = B1Form.GetForm(parentFormUid);
                foreach (var entry in usedEntries)
                {
                    // Each entry appends its own string form, in the order GetRecords returns the
                    // rows.
                    format.Append(entry);
                }

                // The whole field is replaced, not merged, so any old text that was not parsed
                // into a grid row is lost here.
                parentForm.DBDatasources[FunctionsTableName].SetValue(FormatField, format.ToString());
                // Putting an unchanged parent into update mode makes its own save button persist
                // the new text. A parent already in another mode is left as it is.
                if (parentForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    parentForm.SwitchToUpdate();
                }

                eventForm.Close();
            }
            else
            {
                // The wizard is not closed on this path, and nothing is written anywhere.
                Notification.StatusbarWarning(SboTranslation.ParentFormWasClosedSoCouldNotSelectDataBack);
            }
        }

        /// <summary>
        /// Opens the wizard for the given parent form. The design step runs outside the try block,
        /// so only the filling steps are covered by the freeze/unfreeze pair.
        /// </summary>
        public static void OpenForm(B1Form parentForm)
        {
            var form = DesignForm();
            try
            {
                form.Freeze();
                form.AddEnviromentInformationToTitle();
                // This UID is the only link from the wizard back to its parent. UpdateFormat reads
                // it to find where to write.
                form.UserDatasources[UserDataSource.ParentFormUid].ValueAsString = parentForm.UniqueID;
                var originalTextFormat = parentForm.DBDatasources[FunctionsTableName].GetValueAsString(FormatField);
                var existingFormatEntry = new System.Collections.Generic.List<FormatEntry>();
                try
                {
                    // An empty list is the fallback when parsing throws. If the user chooses to
                    // continue, all 50 rows start blank, and saving then replaces the parent's
                    // text with only what is entered afresh.
                    existingFormatEntry = FormatParser.GetEntriesFromFormat(originalTextFormat);
                }
                catch (System.Exception)
                {
                    if (!Notification.Prompt(Translation.SqlReportFormatParserError))
                    {
                        // Don't continue, for we don't want to loose any information in the parent form's text format due to a human mistake or an add-on mistake
                        form.Close();
                        return;
                    }
                }
                // Rows are filled before the grid columns are set up. FormatGrid only changes how
                // columns look and their valid values, not the data.
                ShowRows(form, existingFormatEntry);
                FormatGrid(form);
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Sets titles and edit rules for the grid columns. ColumnNo is hidden and read-only, and
        /// the read-only ColumnNoDescription column is shown in its place with the same "Column #"
        /// title.
        /// </summary>
        private static void FormatGrid(B1Form f)
        {
            var grid = f.Grids[Grid.Formats];
            var columnNo = grid.EditTextColumns[DataTable.Formats.Columns.ColumnNo];
            columnNo.Visible = false;
            columnNo.Editable = false;
            columnNo.TitleObject.Caption = SboTranslation.Column + " #";

            var editable = grid.CheckBoxColumns[DataTable.Formats.Columns.Editable];
            editable.TitleObject.Caption = SboTranslation.Editable;

            var caption = grid.EditTextColumns[DataTable.Formats.Columns.Caption];
            caption.TitleObject.Caption = Translation.ColumnTitle;

            var columnNoDesc = grid.EditTextColumns[DataTable.Formats.Columns.ColumnNoDescription];
            columnNoDesc.Editable = false;
            columnNoDesc.TitleObject.Caption = SboTranslation.Column + " #";

            var glArrowType = grid.ComboBoxColumns[DataTable.Formats.Columns.GoldenArrowType];
            glArrowType.TitleObject.Caption = Translation.GoldenArrowType;
            // cdt_both shows each combo entry's stored key together with its translated caption.
            glArrowType.DisplayType = BoComboDisplayType.cdt_both;

            // Valid values are added only when the combo has none, which avoids adding the list a
            // second time to a combo that already holds it.
            if (glArrowType.ValidValues.Count == 0)
            {
                // Keys are the values stored in the type cell and carried into the format text.
                // The "_DRAFT" and "_ENTRY" keys reuse the base caption with a suffix, and "LB:"
                // is the key that ChooseUniversalFunction writes. The empty first pair allows a
                // row to have no type.
                var arrowValidValues = new System.Collections.Generic.Dictionary<string, string>
                {
                    { string.Empty, string.Empty },
                    { "OCRD", SboTranslation.BusinessPartner },
                    { "OCPR", SboTranslation.ContactPerson },
                    { "OITM", SboTranslation.Item },
                    { "OACT", SboTranslation.GlAccount },
                    { "OOPR", SboTranslation.SalesOpportunity },
                    { "OCLG", SboTranslation.Activity },
                    { "OPKL", SboTranslation.PickList },
                    { "OHEM", SboTranslation.Employee },
                    { "OINS", SboTranslation.CustomerEquipmentCard },
                    { "OSCL", SboTranslation.ServiceCall },
                    { "OCTR", SboTranslation.ServiceContract },
                    { "OSLT", SboTranslation.SolutionKnowledgebase },
                    { "OJDT", SboTranslation.JournalEntry },
                    { "OQUT", SboTranslation.SalesQuotation },
                    { "ORDR", SboTranslation.SalesOrder },
                    { "ODLN", SboTranslation.Delivery },
                    { "ORDN", SboTranslation.Return },
                    { "OINV", SboTranslation.ArInvoice },
                    { "ORIN", SboTranslation.ArCreditMemo },
                    { "ODPI", SboTranslation.ArDownPayment },
                    { "OQUT_DRAFT", SboTranslation.SalesQuotation + " (" + SboTranslation.Draft + ")" },
                    { "ORDR_DRAFT", SboTranslation.SalesOrder + " (" + SboTranslation.Draft + ")" },
                    { "ODLN_DRAFT", SboTranslation.Delivery + " (" + SboTranslation.Draft + ")" },
                    { "ORDN_DRAFT", SboTranslation.Return + " (" + SboTranslation.Draft + ")" },
                    { "OINV_DRAFT", SboTranslation.ArInvoice + " (" + SboTranslation.Draft + ")" },
                    { "ORIN_DRAFT", SboTranslation.ArCreditMemo + " (" + SboTranslation.Draft + ")" },
                    { "ODPI_DRAFT", SboTranslation.ArDownPayment + " (" + SboTranslation.Draft + ")" },
                    { "OQUT_ENTRY", SboTranslation.SalesQuotation + " (DocEntry)" },
                    { "ORDR_ENTRY", SboTranslation.SalesOrder + " (DocEntry)" },
                    { "ODLN_ENTRY", SboTranslation.Delivery + " (DocEntry)" },
                    { "ORDN_ENTRY", SboTranslation.Return + " (DocEntry)" },
                    { "OINV_ENTRY", SboTranslation.ArInvoice + " (DocEntry)" },
                    { "ORIN_ENTRY", SboTranslation.ArCreditMemo + " (DocEntry)" },
                    { "ODPI_ENTRY", SboTranslation.ArDownPayment + " (DocEntry)" },
                    { "OALC", SboTranslation.LandedCosts },
                    { "OPQT", SboTranslation.PurchaseQuotation },
                    { "OPOR", SboTranslation.PurchaseOrder },
                    { "OPDN", SboTranslation.GoodsReceiptPo },
                    { "ORPD", SboTranslation.GoodsReturns },
                    { "OPCH", SboTranslation.ApInvoice },
                    { "ORPC", SboTranslation.ApCreditMemo },
                    { "ODPO", SboTranslation.ApDownPayment },
                    { "OPQT_DRAFT", SboTranslation.PurchaseQuotation + " (" + SboTranslation.Draft + ")" },
                    { "OPOR_DRAFT", SboTranslation.PurchaseOrder + " (" + SboTranslation.Draft + ")" },
                    { "OPDN_DRAFT", SboTranslation.GoodsReceiptPo + " (" + SboTranslation.Draft + ")" },
                    { "ORPD_DRAFT", SboTranslation.GoodsReturns + " (" + SboTranslation.Draft + ")" },
                    { "OPCH_DRAFT", SboTranslation.ApInvoice + " (" + SboTranslation.Draft + ")" },
                    { "ORPC_DRAFT", SboTranslation.ApCreditMemo + " (" + SboTranslation.Draft + ")" },
                    { "ODPO_DRAFT", SboTranslation.ApDownPayment + " (" + SboTranslation.Draft + ")" },
                    { "OPQT_ENTRY", SboTranslation.PurchaseQuotation + " (DocEntry)" },
                    { "OPOR_ENTRY", SboTranslation.PurchaseOrder + " (DocEntry)" },
                    { "OPDN_ENTRY", SboTranslation.GoodsReceiptPo + " (DocEntry)" },
                    { "ORPD_ENTRY", SboTranslation.GoodsReturns + " (DocEntry)" },
                    { "OPCH_ENTRY", SboTranslation.ApInvoice + " (DocEntry)" },
                    { "ORPC_ENTRY", SboTranslation.ApCreditMemo + " (DocEntry)" },
                    { "ODPO_ENTRY", SboTranslation.ApDownPayment + " (DocEntry)" },
                    { "ORCT", SboTranslation.IncomingPayment },
                    { "OVPM", SboTranslation.OutgoingPayment },
                    { "OIGN", SboTranslation.GoodsReceipt },
                    { "OIGE", SboTranslation.GoodsIssue },
                    { "OWOR", SboTranslation.ProductionOrder },
                    { "OFCT", SboTranslation.SalesForecast },
                    { "DRAFT_ENTRY", SboTranslation.Draft },
                    { "LB:", Translation.UniversalFunction }
                };

                glArrowType.SetValidValues(arrowValidValues);
            }
            var glArrowUf = grid.EditTextColumns[DataTable.Formats.Columns.GoldenArrowUniversalFunction];
            glArrowUf.TitleObject.Caption = Translation.GoldenArrowUf;
            // Setting the linked object type shows the link arrow whose press EventItem routes to
            // GoToUniversalFunction.
            glArrowUf.LinkedObjectType = FunctionsObjectType;
            // Binds the column to the choose-from-list created in DesignForm, returning each
            // chosen object's Code into the cell.
            glArrowUf.SetChooseFromList(ChooseFromList.UniversalFunction, "Code");

            var rightJustified = grid.CheckBoxColumns[DataTable.Formats.Columns.RightJustified];
            rightJustified.TitleObject.Caption = SboTranslation.RightJustified;

            var sum = grid.CheckBoxColumns[DataTable.Formats.Columns.Sum];
            sum.TitleObject.Caption = Translation.SumColumn;

            // Adjust Automatically
            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Always adds 50 rows, with ColumnNo 1 to 50, and fills each from the first parsed entry
        /// with the same ColumnNo. Entries numbered outside 1–50 are not shown, and a repeated
        /// number shows only its first entry. An entry with ColumnNo 3, for example, lands on data
        /// table row 2 as "3 (Formatted)".
        /// </summary>
        private static void ShowRows(B1Form f, System.Collections.Generic.IEnumerable<FormatEntry> existingFormatEntry)
        {
            var gridTable = f.DataTables[DataTable.Formats.Uid];
            gridTable.Rows.Add(50);
            for (var i = 0; i < 50; i++)
            {
                var colNo = i + 1;
                gridTable.SetValue(DataTable.Formats.Columns.ColumnNo, i, colNo);
                var formatEntry = existingFormatEntry.FirstOrDefault(x => x.ColumnNo == colNo);
                // Rows without an entry get explicit blank and false values, so every cell holds a
                // value of its column's kind.
                if (formatEntry == null)
                {
                    gridTable.SetValue(DataTable.Formats.Columns.ColumnNoDescription, i, colNo.ToString());
                    gridTable.SetValue(DataTable.Formats.Columns.Editable, i, false);
                    gridTable.SetValue(DataTable.Formats.Columns.GoldenArrowType, i, string.Empty);
                    gridTable.SetValue(DataTable.Formats.Columns.GoldenArrowUniversalFunction, i, string.Empty);
                    gridTable.SetValue(DataTable.Formats.Columns.RightJustified, i, false);
                    gridTable.SetValue(DataTable.Formats.Columns.Sum, i, false);
                    gridTable.SetValue(DataTable.Formats.Columns.Caption, i, string.Empty);
                }
                else
                {
                    gridTable.SetValue(DataTable.Formats.Columns.ColumnNoDescription, i, colNo + " (" + Translation.Formatted + ")");
                    gridTable.SetValue(DataTable.Formats.Columns.Editable, i, formatEntry.Editable);
                    gridTable.SetValue(DataTable.Formats.Columns.GoldenArrowType, i, formatEntry.GoldenArrowType);
                    gridTable.SetValue(DataTable.Formats.Columns.GoldenArrowUniversalFunction, i, formatEntry.GoldenArrowUniversalFunction);
                    gridTable.SetValue(DataTable.Formats.Columns.RightJustified, i, formatEntry.RightJustified);
                    gridTable.SetValue(DataTable.Formats.Columns.Sum, i, formatEntry.Sum);
                    gridTable.SetValue(DataTable.Formats.Columns.Caption, i, formatEntry.Caption);
                }
            }
        }

        /// <summary>
        /// Returns the form from GetFromXml when that call gives one, and then none of the steps
        /// below run. Any item added here must therefore also be present in that form.
        /// </summary>
        private static B1Form DesignForm()
        {
            var formFromXml = B1Form.GetFromXml(FormType);
            if (formFromXml != null)
            {
                return formFromXml;
            }

            // Fixed border at 900 by 300.
            var form = new B1Form(Translation.SqlReportColumnFormattingWizard, FormType, BoFormBorderStyle.fbs_Fixed, 900, 300, true);
            // User Data Source
            form.UserDatasources.Add(UserDataSource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);

            // Choose From List
            form.ChooseFromLists.Add(ChooseFromList.UniversalFunction, FunctionsObjectType);

            // Data Tables
            var gridTable = form.DataTables.Add(DataTable.Formats.Uid);
            gridTable.Columns.Add(DataTable.Formats.Columns.ColumnNoDescription, BoFieldsType.ft_AlphaNumeric, 100);
            gridTable.Columns.Add(DataTable.Formats.Columns.ColumnNo, BoFieldsType.ft_Integer, 11);
            gridTable.Columns.Add(DataTable.Formats.Columns.Caption, BoFieldsType.ft_AlphaNumeric, 100);
            gridTable.Columns.Add(DataTable.Formats.Columns.GoldenArrowType, BoFieldsType.ft_AlphaNumeric, 30);
            // The three checkbox columns are stored as one-character alphanumeric fields, the
            // storage that FormatGrid later reads as checkbox columns.
            gridTable.Columns.Add(DataTable.Formats.Columns.RightJustified, BoFieldsType.ft_AlphaNumeric, 1);
            gridTable.Columns.Add(DataTable.Formats.Columns.Sum, BoFieldsType.ft_AlphaNumeric, 1);
            gridTable.Columns.Add(DataTable.Formats.Columns.Editable, BoFieldsType.ft_AlphaNumeric, 1);
            gridTable.Columns.Add(DataTable.Formats.Columns.GoldenArrowUniversalFunction, BoFieldsType.ft_AlphaNumeric, 30);

            // Grids
            var gridFormats = form.Grids.Add(Grid.Formats, gridTable, 780, 220, BoMatrixSelect.ms_Auto);

            // Buttons
            var btMoveUp = form.Buttons.Add(Button.MoveUp, Translation.MoveUp, 60);
            var btMoveDown = form.Buttons.Add(Button.MoveDown, Translation.MoveDown, 60);
            gridFormats.Move(5, 5);
            // The move buttons are placed relative to the grid after it is moved to its final
            // position.
            gridFormats.PlaceRelatedButtons(5, btMoveUp, btMoveDown);

            form.AddSupportForHebrewLanguage();
            // Saves the designed form with SaveToXML.
            form.SaveToXML();

            return form;
        }

        /// <summary>
        /// Item UIDs of the two move buttons, which EventItem compares against pressed items.
        /// </summary>
        private struct Button
        {
            public const string MoveUp = "BOY_B1";
            public const string MoveDown = "BOY_B2";
        }

        /// <summary>
        /// UID of the choose-from-list that DesignForm creates, FormatGrid binds to the function
        /// column and EventItem recognises.
        /// </summary>
        private struct ChooseFromList
        {
            public const string UniversalFunction = "BOY_CFL1";
        }

        /// <summary>
        /// Internal, unlike the other UID holders, so code outside this class in the same assembly
        /// can name the data table and its columns.
        /// </summary>
        internal struct DataTable
        {
            public struct Formats
            {
                public const string Uid = "BOY_DT1";

                /// <summary>
                /// Each constant is both the data table column UID and the grid column UID, since
                /// the grid shows the table directly.
                /// </summary>
                public struct Columns
                {
                    public const string ColumnNo = "BOY_DT1a";
                    public const string GoldenArrowType = "BOY_DT1b";
                    public const string GoldenArrowUniversalFunction = "BOY_DT1c";
                    public const string Sum = "BOY_DT1d";
                    public const string Editable = "BOY_DT1e";
                    public const string RightJustified = "BOY_DT1f";
                    public const string ColumnNoDescription = "BOY_DT1g";
                    public const string Caption = "BOY_DT1h";
                }
            }
        }

        /// <summary>
        /// UID of the single grid, used for item lookups and event matching.
        /// </summary>
        private struct Grid
        {
            public const string Formats = "BOY_G1";
        }

        /// <summary>
        /// UID of the user data source that carries the parent form UID from OpenForm to
        /// UpdateFormat.
        /// </summary>
        private struct UserDataSource
        {
            public const string ParentFormUid = "BOY_U1";
        }
    }
}
