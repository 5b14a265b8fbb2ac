/*
 * Shows the old-to-new code mappings produced by an import in a read-only grid, and lets the user
 * open a mapped entry from it. OpenForm obtains the form from saved XML or builds it, then fills
 * its data table row by row from the import result's NewCodeMappings and sets up both columns.
 * Pressing the link arrow in the new-code column opens MultiButtonForm for that code in place of
 * the default link action.
 */
namespace FunctionButtons.View
{
    #region Using Directives

    using System;

    using FunctionButtons.Control;
    using FunctionButtons.LRF;
    using FunctionButtons.View;

    using SAPbouiCOM;

    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    #endregion

    internal class ImportResultForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used both to find the saved XML layout and to filter item events to this form.
        /// </summary>
        public const string FormType = "BOY_99_IRF";

        private struct DataTable
        {
            public const string Uid = "BOY_3";

            public struct Columns
            {
                public const string OldCode = "BOY_3a";

                public const string NewCode = "BOY_3b";
            }
        }

        private struct Grid
        {
            public const string Mapping = "BOY_2";
        }

        public ImportResultForm(AddonData addonData) : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType && pVal.IsColumnLinkedButtonPressed(Grid.Mapping, DataTable.Columns.NewCode))
            {
                GoToNewMb(pVal, eventForm);
            }
        }

        private static void GoToNewMb(B1ItemEvent pVal, B1Form eventForm)
        {
            // Setting BubbleEvent to false stops the default link action, so only MultiButtonForm
            // opens. The grid row is converted to its data-table row before the code is read.
            pVal.BubbleEvent = false;

            var grid = eventForm.Grids[Grid.Mapping];
            int dataTableRowIndex = grid.GetDataTableRowIndex(pVal.Row);
            var newCode = grid.DataTable.GetValueAsString(DataTable.Columns.NewCode, dataTableRowIndex);

            MultiButtonForm.OpenForm(newCode);
        }

        public static void OpenForm(ImportResult importResult)
        {
            var form = DesignForm();
            try
            {
                form.Freeze();

                var dataTable = form.DataTables[DataTable.Uid];
                // Rows are added up front, one per mapping, then filled by index in enumeration
                // order; two mappings fill rows 0 and 1.
                dataTable.Rows.Add(importResult.NewCodeMappings.Count);
                int rowIndex = 0;
                foreach (var codeMapping in importResult.NewCodeMappings)
                {
                    dataTable.SetValue(DataTable.Columns.OldCode, rowIndex, codeMapping.Key);
                    dataTable.SetValue(DataTable.Columns.NewCode, rowIndex, codeMapping.Value);
                    rowIndex++;
                }

                var grid = form.Grids[Grid.Mapping];

                grid.Columns[DataTable.Columns.OldCode].SetInfo(editable: false, width: 100, title: Translation.CodeFromImportFile);

                var newCodeColumn = grid.EditTextColumns[DataTable.Columns.NewCode];
                // Setting a linked object type gives the column the link arrow whose press
                // EventItem intercepts.
                newCodeColumn.LinkedObjectType = "143";
                newCodeColumn.SetInfo(editable: false, width: 100, title: Translation.CodeAssignedDuringImport);

                grid.AutoResizeColumns();
            }
            finally
            {
                // In finally, so the form is unfrozen even when filling fails.
                form.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            // The build branch runs only when GetFromXml(FormType) returns null. Once built, the
            // layout is stored with SaveToXML under the same type.
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(
                    Translation.ImportContainedMbCodeMappings,
                    FormType,
                    BoFormBorderStyle.fbs_Fixed,
                    600,
                    400);
                var dataTable = form.DataTables.Add(DataTable.Uid);
                dataTable.Columns.Add(DataTable.Columns.OldCode, BoFieldsType.ft_AlphaNumeric, 8);
                dataTable.Columns.Add(DataTable.Columns.NewCode, BoFieldsType.ft_AlphaNumeric, 8);

                var grid = form.Grids.Add(Grid.Mapping, dataTable, 570, 340, BoMatrixSelect.ms_NotSupported);
                grid.Move(5, 5);

                // The only button uses UID "2" with the translated cancel caption.
                form.Buttons.AddOk("2", SboTranslation.Cancel);

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }

            return form;
        }
    }
}
