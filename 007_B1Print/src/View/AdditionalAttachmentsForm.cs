/*
 * Dialog for editing a semicolon-separated list of extra attachment file paths belonging to a
 * parent report-action form. OpenForm builds or loads the layout, stores the parent form's UID in
 * a user data source and splits the incoming string into grid rows. EventItem then routes Add,
 * Remove, OK and double-clicks on the path column to the private handlers. On OK the rows are
 * joined back into one string, handed to ReportActionForm.UpdateAdditionalAttachments, and the
 * dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using B1Print.LRF;
using B1Print.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.DI;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.Dialogs;
using SBO.UI.FormItems;

namespace B1Print.View
{
    public class AdditionalAttachmentsForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_85_ADDAFORM";
        
        public AdditionalAttachmentsForm(AddonData addonData) : base(addonData)
        {
        }

        #region Override Methods
        /// <summary>
        /// Each matched button handler returns at once, so one event triggers at most one handler;
        /// events from other form types only get the base handling and the column-select call.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            pVal.DisableGridColumnSelect(FormType, Grid.AdditionalAttachments);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Buttons.Add))
                {
                    AddLine(eventForm);
                    return;
                }

                if (pVal.IsItemPressed(Buttons.Remove))
                {
                    RemoveLine(eventForm);
                    return;
                }

                if (pVal.IsItemPressed(Buttons.Ok))
                {
                    UpdateParentForm(eventForm);
                    return;
                }

                // A double-click on a FilePath cell opens the file chooser for that row.
                if (pVal.IsDoubleClick(Grid.AdditionalAttachments, DataTable.AdditionalAttachments.Columns.FilePath))
                {
                    SelectFile(pVal, eventForm);
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Writes the chosen path into the double-clicked row; a null or empty result leaves the
        /// cell unchanged. UnFreeze runs in finally, so the form is unfrozen even if the dialog
        /// throws.
        /// </summary>
        private static void SelectFile(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                var filePath = OpenFileDialog.ChooseFile();

                if (!string.IsNullOrEmpty(filePath))
                    eventForm.Grids[Grid.AdditionalAttachments].DataTable.SetValue(DataTable.AdditionalAttachments.Columns.FilePath, pVal.Row, filePath);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        private static void AddLine(B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.AdditionalAttachments];
            var dataTable = grid.DataTable;

            // Appends one empty row, then clicks its FilePath cell at index Count - 1, which is
            // the new last row.
            dataTable.Rows.Add(1);
            grid.Columns[DataTable.AdditionalAttachments.Columns.FilePath].Click(dataTable.Rows.Count - 1, false, -1);
        }

        /// <summary>
        /// Removes only the first selected row in row order, and only after the user confirms; with
        /// nothing selected a status-bar error is shown instead.
        /// </summary>
        private void RemoveLine(B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.AdditionalAttachments];

            if (grid.Rows.SelectedRows.Count > 0)
            {
                if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                {
                    var selectedGridRow = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                    // The grid row is converted to its data table row index before removal,
                    // because the row is removed from the data table, not the grid.
                    var rowIndex = grid.GetDataTableRowIndex(selectedGridRow);
                    var dataTable = eventForm.DataTables[DataTable.AdditionalAttachments.Uid];
                    dataTable.Rows.Remove(rowIndex);
                }
            }
            else
            {
                Notification.StatusbarError(SboTranslation.NoLineSelected);
            }
        }

        /// <summary>
        /// Collects non-empty paths, each followed by ';'. For example, rows 'a.pdf', '' and
        /// 'b.pdf' give 'a.pdf;b.pdf;'. The trailing separator produces no extra row on reopening,
        /// because OpenForm splits with RemoveEmptyEntries.
        /// </summary>
        private static void UpdateParentForm(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                var parentFormUid = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;
                var additionalAttachmentsString = string.Empty;
                var dataTable = eventForm.DataTables[DataTable.AdditionalAttachments.Uid];

                foreach (var dataRow in dataTable.Rows)
                {
                    var additionalAttachment = dataRow.GetValueAsString(DataTable.AdditionalAttachments.Columns.FilePath);

                    if (!string.IsNullOrEmpty(additionalAttachment))
                        additionalAttachmentsString += additionalAttachment + ";";
                }

                // If the parent form cannot be found or updated, the exception is swallowed and
                // the dialog still closes.
                try
                {
                    var reportActionForm = B1Form.GetForm(parentFormUid);
                    ReportActionForm.UpdateAdditionalAttachments(reportActionForm, additionalAttachmentsString);
                }
                catch
                {
                    //Losses Parent Form
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }

            // Close sits after the try/finally, so it runs even when the parent update failed and
            // was swallowed.
            eventForm.Close();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Stores the parent UID on the form so UpdateParentForm can find the parent later, then
        /// loads the given paths into the grid.
        /// </summary>
        public static void OpenForm(string parentFormUid, string additionalAttachmentsString)
        {
            var f = DesignForm();
            
            try
            {
                f.Freeze();
                f.AddEnviromentInformationToTitle();

                f.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentFormUid;

                if (!string.IsNullOrEmpty(additionalAttachmentsString))
                {
                    // For example, 'a.pdf;;b.pdf;' splits into two entries, so two rows are added
                    // in one call and filled at indexes 0 and 1.
                    var additionalAttachments = additionalAttachmentsString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    var dataTable = f.DataTables[DataTable.AdditionalAttachments.Uid];

                    dataTable.Rows.Add(additionalAttachments.Length);

                    for (int i = 0; i < additionalAttachments.Length; i++)
                    {
                        dataTable.SetValue(DataTable.AdditionalAttachments.Columns.FilePath, i, additionalAttachments[i]);
                    }
                }

                // Caption and widths are applied on every open, after the rows are loaded.
                FormatGrid(f);
            }
            finally
            {
                f.UnFreeze();
            }
        }

        private static void FormatGrid(B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.AdditionalAttachments];
            var column = grid.EditTextColumns[DataTable.AdditionalAttachments.Columns.FilePath];
            column.TitleObject.Caption = Translation.PathToFile;
            column.Width = 435;
            grid.RowHeaders.Width = 25;
        }
        #endregion

        #region UI Designers
        /// <summary>
        /// Reuses a layout previously saved with SaveToXML when GetFromXml returns one. Otherwise
        /// it builds the fixed 600 by 370 dialog and saves it, so the build branch runs only when
        /// no saved layout is found.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form f = B1Form.GetFromXml(FormType);

            if (f == null)
            {
                f = new B1Form(Translation.AdditionalAttachments, FormType, BoFormBorderStyle.fbs_Fixed, 600, 370, false);

                //UserDatasources
                f.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);

                //DataTables
                var dataTable = f.DataTables.Add(DataTable.AdditionalAttachments.Uid);
                // The path column is declared with size 254, the same as the parent UID data
                // source.
                dataTable.Columns.Add(DataTable.AdditionalAttachments.Columns.FilePath, BoFieldsType.ft_Text, 254);
                
                //StaticTexts
                var staticText = f.StaticTexts.Add(StaticText.Tip, Translation.DoubleClickACellToSelectAFile, 200);
                staticText.ForeColorEx = Color.Maroon;

                //Grids
                var grid = f.Grids.Add(Grid.AdditionalAttachments, dataTable, 480, 300, BoMatrixSelect.ms_Auto);

                //Buttons
                var btnAdd = f.Buttons.Add(Buttons.Add, SboTranslation.Add);
                var btnRemove = f.Buttons.Add(Buttons.Remove, SboTranslation.Remove);

                grid.Move(5, 5);
                grid.PlaceRelatedButtons(btnAdd, btnRemove);
                f.Buttons.AddOk(Buttons.Ok, SboTranslation.Ok);
                f.Buttons.AddCancel();

                staticText.PlaceRightTo("2", 10);

                f.AddSupportForHebrewLanguage();
                f.SaveToXML();
            }

            return f;
        }
        #endregion

        #region Struct
        /// <summary>
        /// Item UIDs shared by the designer and the event handlers; EventItem recognises the
        /// buttons, the grid and its column only by these values.
        /// </summary>
        private struct Buttons
        {
            public const string Ok = "BOY_1";
            public const string Add = "BOY_5";
            public const string Remove = "BOY_6";
        }

        private struct Userdatasource
        {
            public const string ParentFormUid = "BOY_2";
        }

        private struct DataTable
        {
            public struct AdditionalAttachments
            {
                public const string Uid = "BOY_3";

                public struct Columns
                {
                    /// <summary>
                    /// Used both as the data table column name and as the grid column key in
                    /// FormatGrid, AddLine and the double-click check.
                    /// </summary>
                    public const string FilePath = "a";
                }
            }
        }

        private struct Grid
        {
            public const string AdditionalAttachments = "BOY_4";
        }
        
        private struct StaticText
        {
            public const string Tip = "BOY_7";
        }
        #endregion
    }
}
