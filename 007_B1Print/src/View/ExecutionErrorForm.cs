/*
 * Logs a list of execution errors and shows them in a fixed form. OpenForm writes each error's
 * description and exception to the default log. It then builds or loads the form, sets a note with
 * the error count and fills one grid row per error. DesignForm builds the layout in code only when
 * no saved XML layout is found.
 */
using System;
using System.Collections.Generic;
using B1Print.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Logging;
using SBO.UI;
using SBO.UI.FormItems;
using B1Print.View;

namespace B1Print.View
{
    public class ExecutionErrorForm : ModuleFormAdapter
    {
        private const string FormType = "BOY_85_EXERROR";

        public ExecutionErrorForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// errors must not be null, because it is enumerated and its Count is read. The exception
        /// text goes only to the log; the grid shows only descriptions.
        /// </summary>
        public static void OpenForm(List<ExecutionError> errors)
        {
            // Write errors to the log
            foreach (var executionError in errors)
            {
                Log.WriteDefaultLogEntry(String.Format("{0} ({1})", executionError.Description, executionError.Exception), LogEntryType.Error);
            }

            var form = DesignForm();

            try
            {
                form.Freeze();
                form.AddEnviromentInformationToTitle();

                // Set value for the note
                form.StaticTexts[StaticText.Note].Caption = String.Format(LRF.Translation.NumberOfErrorsOccured, errors.Count);

                // Add data to the table
                var dataTable = form.DataTables[DataTable.Result.Uid];
                // All rows are added in one call before the loop. Row i holds
                // errors[i].Description, so three errors fill rows 0 to 2.
                dataTable.Rows.Add(errors.Count);
                for (int i = 0; i < errors.Count; i++)
                {
                    dataTable.SetValue(DataTable.Result.Columns.Error, i, errors[i].Description);
                }

                var grid = form.Grids[Grid.Result];
                // The column caption and column widths are set on every open, after the data is
                // filled.
                grid.Columns[DataTable.Result.Columns.Error].TitleObject.Caption = LRF.Translation.ErrorDuringExecution;
                grid.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                // Creates a fixed-border form 810 wide and 600 high, titled with the error
                // caption.
                form = new B1Form(LRF.Translation.ErrorDuringExecution, FormType, BoFormBorderStyle.fbs_Fixed, 810, 600, false);

                var note = form.StaticTexts.Add(StaticText.Note, string.Empty, 700);

                var dataTable = form.DataTables.Add(DataTable.Result.Uid);
                dataTable.Columns.Add(DataTable.Result.Columns.Error, BoFieldsType.ft_Text);

                var result = form.Grids.Add(Grid.Result, dataTable, 780, 505);

                form.Buttons.AddOk("2", SboTranslation.Cancel);

                note.Move(5, 5);
                // The grid is placed 10 below the note, which sits at (5,5).
                result.PlaceBelow(note, 10);

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Nested constants group the data table UID with its column UID, so DesignForm and
        /// OpenForm refer to the same items.
        /// </summary>
        private struct DataTable
        {
            public struct Result
            {
                public const string Uid = "BOY_2";

                public struct Columns
                {
                    public const string Error = "BOY_3";
                }
            }
        }

        private struct Grid
        {
            public const string Result = "BOY_4";
        }

        private struct StaticText
        {
            public const string Note = "BOY_1";
        }
    }
}
