/*
 * Lets the user edit an ordered list of selection types, each optionally tied to a business
 * partner UDF uid, in a grid backed by one data table. OpenForm builds or reloads the form, fills
 * the data table from ReportSelectionController and formats the two combo columns. EventItem then
 * routes button presses and combo events to handlers that edit the data table directly. Add,
 * confirmed remove and move switch the form from OK to update mode, so a press of item 1 runs
 * ValidateAndUpdate, which saves the order only when every row passes its checks. Closing the form
 * refreshes the selection type combo on the form whose uid was stored at opening.
 */
using System;
using System.Collections.Generic;
using B1Print.Control;
using B1Print.LRF;
using B1Print.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Translation = B1Print.LRF.Translation;

namespace B1Print.View
{
    public class ReportSelectionOrderForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type used both to load the saved form XML and to filter events in EventItem.
        /// </summary>
        public const string FormType = "BOY_85_SEL_ORD_ADM";

        /// <summary>
        /// Uid of the user datasource that keeps the uid of the form this one was opened from.
        /// </summary>
        private struct Userdatasource
        {
            public const string ParentFormUid = "BOY_12";
        }

        private struct Grid
        {
            public const string SelectionOrder = "BOY_5";
        }

        /// <summary>
        /// Uids of the data table and its two columns; every handler reads and writes rows through
        /// these, not through grid cells.
        /// </summary>
        private struct DataTable
        {
            public struct SelectionOrder
            {
                public const string Uid = "BOY_6";

                public struct Columns
                {
                    public const string SelectionType = "BOY_7";
                    public const string UdfUid = "BOY_9";
                }
            }
        }

        private struct Button
        {
            public const string Add = "BOY_1";
            public const string Remove = "BOY_2";
            public const string MoveUp = "BOY_3";
            public const string MoveDown = "BOY_4";
        }

        public ReportSelectionOrderForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Calls the base handler first. For this form type it then acts on the first matching case
        /// and returns, so at most one handler runs per event.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Called on every event, before the form type filter, with this form's type and grid
            // uid passed in.
            pVal.DisableGridColumnSelect(FormType, Grid.SelectionOrder);

            if (pVal.FormTypeEx == FormType)
            {
                // Runs only after a successful close, so a close that did not succeed does not
                // refresh the parent form.
                if (pVal.EventType == BoEventTypes.et_FORM_CLOSE && pVal.ActionSuccess)
                {
                    UpdateParentForm(eventForm);
                    return;
                }

                // Item 1 is the form's standard OK/Update button. Only a press in update mode
                // validates and saves, which is why edits switch the form to update mode.
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE))
                {
                    ValidateAndUpdate(pVal, eventForm);
                    return;
                }

                if (pVal.IsItemPressed(Button.Add))
                {
                    AddLine(eventForm);
                    return;
                }

                if (pVal.IsItemPressed(Button.Remove))
                {
                    RemoveLine(eventForm);
                    return;
                }

                if (pVal.IsItemPressed(Button.MoveDown))
                {
                    MoveDown(eventForm);
                    return;
                }

                if (pVal.IsItemPressed(Button.MoveUp))
                {
                    MoveUp(eventForm);
                    return;
                }

                // After the type combo changes, a row whose new type is not a UDF type gets its
                // UDF uid cleared.
                if (pVal.IsComboSelect(Grid.SelectionOrder, DataTable.SelectionOrder.Columns.SelectionType))
                {
                    ClearUdfUidColumnForNoneUdfTypes(pVal, eventForm);
                    return;
                }

                // A before-action click or combo select on a real row of the UDF uid column is
                // cancelled when that row's type is not a UDF type. Row -1 is excluded.
                if (pVal.ItemUID == Grid.SelectionOrder &&
                    pVal.ColUID == DataTable.SelectionOrder.Columns.UdfUid && pVal.BeforeAction &&
                    pVal.EventType == BoEventTypes.et_CLICK && pVal.Row != -1)
                {
                    BlockUdfUidSelectionIfTypeIsNotUdf(pVal, eventForm);
                    return;
                }

                if (pVal.ItemUID == Grid.SelectionOrder &&
                         pVal.ColUID == DataTable.SelectionOrder.Columns.UdfUid && pVal.BeforeAction &&
                         pVal.EventType == BoEventTypes.et_COMBO_SELECT && pVal.Row != -1)
                {
                    BlockUdfUidSelectionIfTypeIsNotUdf(pVal, eventForm);
                    return;
                }
            }
        }

        /// <summary>
        /// Reads the type of the event row through its data table index. Any type outside UdfUid01
        /// to UdfUid10 shows an error and clears BubbleEvent, so the click or combo selection does
        /// not go through.
        /// </summary>
        private static void BlockUdfUidSelectionIfTypeIsNotUdf(B1ItemEvent pVal, B1Form eventForm)
        {
            var grid = (B1Grid)eventForm.Grids[Grid.SelectionOrder];
            var tableObj = eventForm.DataTables[DataTable.SelectionOrder.Uid];
            int dtRow = grid.GetDataTableRowIndex(pVal.Row);
            var selectionType =
                (SelectionType)tableObj.GetValueAsInteger(DataTable.SelectionOrder.Columns.SelectionType, dtRow);
            switch (selectionType)
            {
                case SelectionType.UdfUid01:
                case SelectionType.UdfUid02:
                case SelectionType.UdfUid03:
                case SelectionType.UdfUid04:
                case SelectionType.UdfUid05:
                case SelectionType.UdfUid06:
                case SelectionType.UdfUid07:
                case SelectionType.UdfUid08:
                case SelectionType.UdfUid09:
                case SelectionType.UdfUid10:
                    break;
                default:
                    Notification.StatusbarError(Translation.YouCannotSelectAUdfUidForATypeThatIsNotUDF);
                    pVal.BubbleEvent = false;
                    break;
            }
        }

        /// <summary>
        /// Uses the same type test as BlockUdfUidSelectionIfTypeIsNotUdf, but writes an empty
        /// string into the UDF uid cell of non-UDF rows. This matches the empty valid value that
        /// FormatGrid adds.
        /// </summary>
        private static void ClearUdfUidColumnForNoneUdfTypes(B1ItemEvent pVal, B1Form eventForm)
        {
            var grid = (B1Grid)eventForm.Grids[Grid.SelectionOrder];
            var tableObj = eventForm.DataTables[DataTable.SelectionOrder.Uid];
            int dtRow = grid.GetDataTableRowIndex(pVal.Row);
            var selectionType =
                (SelectionType)tableObj.GetValueAsInteger(DataTable.SelectionOrder.Columns.SelectionType, dtRow);

            switch (selectionType)
            {
                case SelectionType.UdfUid01:
                case SelectionType.UdfUid02:
                case SelectionType.UdfUid03:
                case SelectionType.UdfUid04:
                case SelectionType.UdfUid05:
                case SelectionType.UdfUid06:
                case SelectionType.UdfUid07:
                case SelectionType.UdfUid08:
                case SelectionType.UdfUid09:
                case SelectionType.UdfUid10:
                    break;
                default:
                    tableObj.SetValue(DataTable.SelectionOrder.Columns.UdfUid, dtRow, string.Empty);
                    break;
            }
        }

        /// <summary>
        /// Reads the parent form uid stored by OpenForm. If that form is open, it takes
        /// B1Form.ActiveForm as the parent and refills and reselects its selection type combo. If
        /// the parent was already closed, nothing happens.
        /// </summary>
        private static void UpdateParentForm(B1Form eventForm)
        {
            string parentFormUid = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;
            if (B1Form.IsFormOpen(parentFormUid, true))
            {
                B1Form parentForm = B1Form.ActiveForm;
                ReportSelectionForm.FillSelectionTypeCombobox(parentForm);
                ReportSelectionForm.SelectFirstselectionType(parentForm);
            }
        }

        /// <summary>
        /// Reads every data table row into a ReportSelectionOrderElement, using its row index as
        /// position. Along the way it checks three rules: each row has a nonzero type, each type
        /// appears once, and each UDF type has a UDF uid. Only if all three hold is the list passed
        /// to ReportSelectionController.UpdateSelectionOrder. Otherwise BubbleEvent is cleared and
        /// one status bar message lists every broken rule.
        /// </summary>
        private static void ValidateAndUpdate(B1ItemEvent pVal, B1Form eventForm)
        {
            var dtSelectionOrder = (B1DataTable)eventForm.DataTables[DataTable.SelectionOrder.Uid];

            bool allLinesHasValidType = true;
            bool allTypesAreOncePerRow = true;
            bool allUdfTypesHasUdfUid = true;
            var allTypesWritten = new List<SelectionType>();
            var selectionOrderFromGrid = new List<ReportSelectionOrderElement>();

            for (int i = 0; i < dtSelectionOrder.Rows.Count; i++)
            {
                var selectionType =
                    (SelectionType)dtSelectionOrder.GetValueAsInteger(DataTable.SelectionOrder.Columns.SelectionType,
                                                                      i);
                string udfUid = dtSelectionOrder.GetValueAsString(DataTable.SelectionOrder.Columns.UdfUid, i);

                selectionOrderFromGrid.Add(new ReportSelectionOrderElement(i, selectionType, udfUid));

                if ((int)selectionType == 0)
                {
                    allLinesHasValidType = false;
                }

                switch (selectionType)
                {
                    case SelectionType.UdfUid01:
                    case SelectionType.UdfUid02:
                    case SelectionType.UdfUid03:
                    case SelectionType.UdfUid04:
                    case SelectionType.UdfUid05:
                    case SelectionType.UdfUid06:
                    case SelectionType.UdfUid07:
                    case SelectionType.UdfUid08:
                    case SelectionType.UdfUid09:
                    case SelectionType.UdfUid10:
                        if (string.IsNullOrEmpty(udfUid))
                        {
                            allUdfTypesHasUdfUid = false;
                        }
                        break;
                    default:
                        break;
                }

                // The second and later rows of the same type flag a duplicate. For example, two
                // rows both at type value 0 flag both a missing type and a duplicate, so the
                // message gets two bracketed parts.
                if (allTypesWritten.Contains(selectionType))
                {
                    allTypesAreOncePerRow = false;
                }
                else
                {
                    allTypesWritten.Add(selectionType);
                }
            }

            //Update:
            if ((allLinesHasValidType == true) && (allTypesAreOncePerRow == true) && (allUdfTypesHasUdfUid == true))
            {
                //Update Data:
                ReportSelectionController.UpdateSelectionOrder(selectionOrderFromGrid);
                return;
            }

            //Notify error:
            pVal.BubbleEvent = false;
            // The message starts with the general error text, then adds one bracketed reason per
            // failed check, each followed by a space.
            string msg = Translation.ErrorUpdatingSelectionOrder + " ";
            if (!allLinesHasValidType)
            {
                msg += "[" + Translation.OneOrMoreRowsAreMissingAType + "] ";
            }
            if (!allTypesAreOncePerRow)
            {
                msg += "[" + Translation.OneOrMoreTypeAreUsedMoreThanOnce + "] ";
            }
            if (!allUdfTypesHasUdfUid)
            {
                msg += "[" + Translation.OneOrMoreUdfTypesAreMissingAnUdfUid + "] ";
            }
            Notification.StatusbarError(msg);
        }

        /// <summary>
        /// Asks for confirmation, then removes only the first selected row in row order, after
        /// mapping its grid index to the data table index.
        /// </summary>
        private static void RemoveLine(B1Form eventForm)
        {
            var grid = (B1Grid)eventForm.Grids[Grid.SelectionOrder];

            //Prompt if a row is selected:
            if (grid.Rows.SelectedRows.Count > 0)
            {
                if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                {
                    int gridRowIndex = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                    int dtRow = grid.GetDataTableRowIndex(gridRowIndex);

                    var dtLines = (B1DataTable)eventForm.DataTables[DataTable.SelectionOrder.Uid];
                    dtLines.Rows.Remove(dtRow);

                    // Switching to update mode makes a later press of item 1 run
                    // ValidateAndUpdate; in other modes the mode is left as it is.
                    if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        eventForm.SwitchToUpdate();
                    }
                }
            }
            else
            {
                Notification.StatusbarError(SboTranslation.NoLineSelected);
            }
        }

        /// <summary>
        /// Swaps the values of the selected row and the one above it rather than moving rows, then
        /// adds index dtRow - 1 to the selection. For example, with row 2 selected, row 1 takes row
        /// 2's type and UDF uid, and row 2 takes row 1's. On row 0 nothing is swapped, but the form
        /// still switches to update mode.
        /// </summary>
        private static void MoveUp(B1Form eventForm)
        {
            var grid = (B1Grid)eventForm.Grids[Grid.SelectionOrder];

            if (grid.Rows.SelectedRows.Count > 0)
            {
                int gridRowIndex = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                int dtRow = grid.GetDataTableRowIndex(gridRowIndex);
                if (dtRow > 0)
                {
                    var dtSelectionOrder = (B1DataTable)eventForm.DataTables[DataTable.SelectionOrder.Uid];

                    ReportSelectionOrderElement elementToMove = GetDatatableRowAsSelectionOrderElement(dtSelectionOrder,
                                                                                                       dtRow - 1);
                    ReportSelectionOrderElement selectedElement = GetDatatableRowAsSelectionOrderElement(dtSelectionOrder,
                                                                                                         dtRow);

                    SetDataTableRowFromSelectionOrderElement(dtSelectionOrder, dtRow - 1, selectedElement);
                    SetDataTableRowFromSelectionOrderElement(dtSelectionOrder, dtRow, elementToMove);

                    grid.Rows.SelectedRows.Add(dtRow - 1);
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

        /// <summary>
        /// Works like MoveUp but toward the end. With 3 rows, dtRow 2 fails dtRow &lt; 2 and
        /// nothing is swapped, while rows 0 and 1 swap with the next row. The mode switch happens
        /// whether or not a swap was made.
        /// </summary>
        private static void MoveDown(B1Form eventForm)
        {
            var grid = (B1Grid)eventForm.Grids[Grid.SelectionOrder];

            if (grid.Rows.SelectedRows.Count > 0)
            {
                int gridRowIndex = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                int dtRow = grid.GetDataTableRowIndex(gridRowIndex);

                var dtSelectionOrder = (B1DataTable)eventForm.DataTables[DataTable.SelectionOrder.Uid];

                if (dtRow < dtSelectionOrder.Rows.Count - 1)
                {
                    ReportSelectionOrderElement elementToMove = GetDatatableRowAsSelectionOrderElement(dtSelectionOrder,
                                                                                                       dtRow + 1);
                    ReportSelectionOrderElement selectedElement = GetDatatableRowAsSelectionOrderElement(dtSelectionOrder,
                                                                                                         dtRow);
                    SetDataTableRowFromSelectionOrderElement(dtSelectionOrder, dtRow + 1, selectedElement);
                    SetDataTableRowFromSelectionOrderElement(dtSelectionOrder, dtRow, elementToMove);

                    grid.Rows.SelectedRows.Add(dtRow + 1);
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

        /// <summary>
        /// Writes the type as its integer value, which is the form GetValueAsInteger reads it back
        /// in.
        /// </summary>
        private static void SetDataTableRowFromSelectionOrderElement(B1DataTable dt, int dtIndex,
                                                                     ReportSelectionOrderElement element)
        {
            dt.SetValue(DataTable.SelectionOrder.Columns.SelectionType, dtIndex, Convert.ToInt32(element.SelectionType));
            dt.SetValue(DataTable.SelectionOrder.Columns.UdfUid, dtIndex, element.UdfUid);
        }

        /// <summary>
        /// The position is set to -1; MoveUp and MoveDown copy only the type and UDF uid back into
        /// the table.
        /// </summary>
        private static ReportSelectionOrderElement GetDatatableRowAsSelectionOrderElement(B1DataTable dt, int dtIndex)
        {
            var selectionType =
                (SelectionType)dt.GetValueAsInteger(DataTable.SelectionOrder.Columns.SelectionType, dtIndex);
            string udfUid = dt.GetValueAsString(DataTable.SelectionOrder.Columns.UdfUid, dtIndex);
            return new ReportSelectionOrderElement(-1, selectionType, udfUid);
        }

        /// <summary>
        /// Appends one row at the end and sets its type to NotDefined; the UDF uid is not set here.
        /// ValidateAndUpdate later rejects rows whose type value is 0.
        /// </summary>
        private static void AddLine(B1Form eventForm)
        {
            //Add new line:
            var dtObj = (B1DataTable)eventForm.DataTables[DataTable.SelectionOrder.Uid];
            dtObj.Rows.Add(1);
            dtObj.SetValue(DataTable.SelectionOrder.Columns.SelectionType, dtObj.Rows.Count - 1,
                           Convert.ToInt32(SelectionType.NotDefined));

            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// Builds or loads the form, then fills and formats it while it is frozen; the finally
        /// block unfreezes it even if filling fails. The parent uid stored here is what
        /// UpdateParentForm reads when this form closes.
        /// </summary>
        public static void OpenForm(string parentFormUid)
        {
            B1Form editorForm = DesignForm();
            try
            {
                editorForm.Freeze();

                editorForm.AddEnviromentInformationToTitle();

                FillGrid(editorForm);

                FormatGrid(editorForm);

                editorForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentFormUid;
            }
            finally
            {
                editorForm.UnFreeze();
            }
        }

        /// <summary>
        /// Adds one data table row per stored element in a single call, then writes each element's
        /// type and UDF uid into the row at the same index, which keeps the stored order.
        /// </summary>
        private static void FillGrid(B1Form eventForm)
        {
            List<ReportSelectionOrderElement> selectionOrderElements =
                ReportSelectionController.GetSelectionOrder();

            var dtObj = (B1DataTable)eventForm.DataTables[DataTable.SelectionOrder.Uid];

            dtObj.Rows.Add(selectionOrderElements.Count);

            for (int i = 0; i < selectionOrderElements.Count; i++)
            {
                dtObj.SetValue(DataTable.SelectionOrder.Columns.SelectionType, i,
                               selectionOrderElements[i].SelectionType);
                dtObj.SetValue(DataTable.SelectionOrder.Columns.UdfUid, i, selectionOrderElements[i].UdfUid);
            }
        }

        /// <summary>
        /// Sets the captions and makes the type combo show descriptions. Valid values are added
        /// only when a column has none, so repeated formatting does not add them twice. The UDF uid
        /// list gets an empty entry in front, so a row can have no UDF uid.
        /// </summary>
        private static void FormatGrid(B1Form eventForm)
        {
            var grid = (B1Grid)eventForm.Grids[Grid.SelectionOrder];
            B1GridColumnComboBox cbSelectionOrder =
                grid.ComboBoxColumns[DataTable.SelectionOrder.Columns.SelectionType];
            cbSelectionOrder.TitleObject.Caption = SboTranslation.Type;
            cbSelectionOrder.DisplayType = BoComboDisplayType.cdt_Description;
            cbSelectionOrder.ExpandType = BoExpandType.et_ValueDescription;
            if (cbSelectionOrder.ValidValues.Count == 0)
            {
                cbSelectionOrder.SetValidValues(ReportSelectionController.GetAllTypesAsValidValues());
            }

            B1GridColumnComboBox cbUdfUid = grid.ComboBoxColumns[DataTable.SelectionOrder.Columns.UdfUid];
            cbUdfUid.TitleObject.Caption = Translation.UdfUid;
            if (cbUdfUid.ValidValues.Count == 0)
            {
                var udfs =
                    ReportSelectionController.GetValidBusinessPartnerUdfs();
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty),
                    ref udfs);
                cbUdfUid.SetValidValues(udfs);
            }

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Returns the form loaded from XML when one exists. Only when none is found is the form
        /// built in code and saved with SaveToXML, so layout changes here take effect only then.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form editorForm = B1Form.GetFromXml(FormType);

            if (editorForm == null)
            {
                editorForm = new B1Form(Translation.ReportSelectionOrderManager, FormType,
                                        BoFormBorderStyle.fbs_Fixed, 600, 270, true);

                // Short text of up to 100 characters that holds the parent form uid.
                editorForm.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 100);

                //*****DataTable:
                B1DataTable dtSelectionOrder = editorForm.DataTables.Add(DataTable.SelectionOrder.Uid);
                // Both columns are alphanumeric: 11 characters for the type, which is read back as
                // an integer, and 20 for the UDF uid.
                dtSelectionOrder.Columns.Add(DataTable.SelectionOrder.Columns.SelectionType,
                                             BoFieldsType.ft_AlphaNumeric, 11);
                dtSelectionOrder.Columns.Add(DataTable.SelectionOrder.Columns.UdfUid,
                                             BoFieldsType.ft_AlphaNumeric, 20);
                
                //*****Grid:
                var gridOrder = (B1Grid)editorForm.Grids.Add(Grid.SelectionOrder, dtSelectionOrder,
                                                             495, 200,
                                                             BoMatrixSelect.ms_Auto);

                //*****Buttons
                B1Button bAdd, bRemove, bMoveUp, bMoveDown;
                bAdd = editorForm.Buttons.Add(Button.Add, SboTranslation.Add);
                bRemove = editorForm.Buttons.Add(Button.Remove, SboTranslation.Remove);
                bMoveDown = editorForm.Buttons.Add(Button.MoveDown, SboTranslation.MoveDown);
                bMoveUp = editorForm.Buttons.Add(Button.MoveUp, SboTranslation.MoveUp);

                //*****Move items to add space for buttons
                gridOrder.Move(5, 5);

                // Runs after the grid is moved to 5, 5, placing the four buttons beside it.
                gridOrder.PlaceRelatedButtons(5,bAdd, bRemove, bMoveUp, bMoveDown);

                //*****
                editorForm.AddSupportForHebrewLanguage();

                //*****Save in memory:
                editorForm.SaveToXML();
            }

            return editorForm;
        }
    }
}
