/*
 * Shows, for each configuration that was given a new code during import, the code from the file
 * next to the code assigned. OpenForm fills a two-column grid from ImportResult.NewCodeMappings,
 * and pressing the link arrow in the new-code column opens ConfigurationForm for that code in
 * place of the default link navigation.
 */
using Elderix.Utilities;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.FormItems;
using UniversalFunctions.Control;
using UniversalFunctions.LRF;

namespace UniversalFunctions.View
{
    internal class ImportResultForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_41_IRF";

        public ImportResultForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// Only the link arrow of the new-code column in this form's grid is handled; every other
        /// event goes no further than the base handler.
        /// </summary>
        public override void EventItem(SBO.UI.Events.B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsColumnLinkedButtonPressed(Grid.Mapping, DataTable.Columns.NewCode))
                {
                    GoToNewUf(pVal, eventForm);
                }
            }
        }

        private static void GoToNewUf(SBO.UI.Events.B1ItemEvent pVal, B1Form eventForm)
        {
            // Stops the default linked-object handling so only ConfigurationForm opens.
            pVal.BubbleEvent = false;

            B1Grid grid = eventForm.Grids[Grid.Mapping];
            // The clicked grid row is converted with GetDataTableRowIndex before the code is read
            // from the data table.
            int row = grid.GetDataTableRowIndex(pVal.Row);
            string newKey = grid.DataTable.GetValueAsString(DataTable.Columns.NewCode, row);

            ConfigurationForm.OpenForm(newKey);
        }

        public static void OpenForm(ImportResult importResult)
        {
            // 41.00: New uf was made during import.
            B1Form form = DesignForm();

            try
            {
                form.Freeze();

                B1DataTable dataTable = form.DataTables[DataTable.Uid];
                // Rows are added in one call and filled in the enumeration order of the mappings,
                // with the row counter advancing per entry.
                dataTable.Rows.Add(importResult.NewCodeMappings.Count);
                int row = 0;

                foreach (var mapping in importResult.NewCodeMappings)
                {
                    dataTable.SetValue(DataTable.Columns.OldCode, row, mapping.Key);
                    dataTable.SetValue(DataTable.Columns.NewCode, row, mapping.Value);
                    row++;
                }

                B1Grid grid = form.Grids[Grid.Mapping];
                grid.Columns[DataTable.Columns.OldCode].SetInfo(false, 100, Translation.CodeFromImportFile);

                B1GridColumnEditText column = grid.EditTextColumns[DataTable.Columns.NewCode];
                // Setting a linked object type gives the column the link arrow whose press
                // EventItem intercepts.
                column.LinkedObjectType = "143";
                column.SetInfo(false, 100, Translation.CodeAssignedDuringImport);

                grid.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            //41.00
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.ImportContainedNewUfCodeMappings, FormType, BoFormBorderStyle.fbs_Fixed, 600, 400);

                B1DataTable dataTable = form.DataTables.Add(DataTable.Uid);
                dataTable.Columns.Add(DataTable.Columns.OldCode, BoFieldsType.ft_AlphaNumeric, 8);
                dataTable.Columns.Add(DataTable.Columns.NewCode, BoFieldsType.ft_AlphaNumeric, 8);

                B1Grid grid = form.Grids.Add(Grid.Mapping, dataTable, 570, 340, BoMatrixSelect.ms_NotSupported);
                grid.Move(5, 5);

                // UID "2" is the standard cancel item of SAP Business One, so this button closes
                // the form.
                form.Buttons.AddOk("2", SboTranslation.Cancel);

                form.AddSupportForHebrewLanguage(); //41.00

                form.SaveToXML();
            }

            return form;
        }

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
    }
}
