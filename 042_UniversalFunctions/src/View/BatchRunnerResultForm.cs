/*
 * Shows the outcome of a batch of universal-function generations in a fixed-size form. The form
 * has a summary line and two single-column grids, one listing successes and one listing failures.
 * OpenForm logs every failure, gets the form from DesignForm, and fills it while the form is
 * frozen. DesignForm loads the layout saved under FormType, or builds and saves that layout on
 * first use. The nested structs hold the item ids that both methods rely on, so the saved layout
 * and the filling code must agree on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Logging;
using SBO.UI;
using SBO.UI.FormItems;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;

namespace UniversalFunctions.View
{
    // ReSharper disable UnassignedField.Compiler
    // ReSharper disable once ClassNeverInstantiated.Compiler
    // ReSharper restore UnassignedField.Compiler
    internal class BatchRunnerResultForm : ModuleFormAdapter
    {
        #region Static Fields

        /// <summary>
        /// Key passed to GetFromXml when loading the saved layout; a different value makes
        /// DesignForm build and save a new layout.
        /// </summary>
        private const string FormType = "BOY_41_BATCHRSERFROM";

        #endregion

        #region Constructors

        public BatchRunnerResultForm(AddonData addonData)
            : base(addonData)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// The static open form.
        /// </summary>
        /// <param name="result"> The result. </param>
        public static void OpenForm(List<UniversalFunctionGenerationStatus> result)
        {
            // Each failed status is written to the default log as an error before any UI work, so
            // failures are recorded even if opening the form throws.
            foreach (var error in result.Where(x => !x.Success))
            {
                Log.WriteDefaultLogEntry(error.ToString(), LogEntryType.Error);
            }

            //Show the form from xml
            B1Form form = DesignForm();

            //Try to set the values
            try
            {
                //Freeze the form
                form.Freeze();

                form.AddEnviromentInformationToTitle();

                // The summary format takes the total, success and failure counts in that order, so
                // 5 results with 3 successes fill {0}=5, {1}=3 and {2}=2.
                form.StaticTexts[StaticText.Note].Caption = string.Format(Translation.ResultStaus, result.Count,
                                                                          result.Count(x => x.Success),
                                                                          result.Count(x => !x.Success));

                List<UniversalFunctionGenerationStatus> successResult = result.Where(x => x.Success).ToList();
                B1DataTable dataTable = form.DataTables[DataTable.SucessResult.Uid];
                // Rows.Add creates one row per successful status in a single call. SetValue then
                // fills rows 0 to count - 1 with each status's ToString text.
                dataTable.Rows.Add(successResult.Count);
                for (int index = 0; index < successResult.Count; index++)
                {
                    dataTable.SetValue(DataTable.SucessResult.Columns.Success, index, successResult[index].ToString());
                }
                B1Grid batchGridSuccess = form.Grids[Grid.ResultSuccess];

                //Format grid
                var resultGridColumn = batchGridSuccess.Columns[DataTable.SucessResult.Columns.Success];
                // Column and row-header widths are set on every opening, not only when the layout
                // is first designed.
                resultGridColumn.Width = 775;
                resultGridColumn.TitleObject.Caption = Translation.Success;
                batchGridSuccess.RowHeaders.Width = 25;


                //Only failing batchs
                var failing = result.Where(x => !x.Success).ToList();
                // The failed statuses are filled the same way into the ErrorResult table, which
                // DesignForm binds to the ResultError grid.
                B1DataTable errorDataTable = form.DataTables[DataTable.ErrorResult.Uid];
                errorDataTable.Rows.Add(failing.Count);
                for (int index = 0; index < failing.Count; index++)
                {
                    errorDataTable.SetValue(DataTable.ErrorResult.Columns.Error, index, failing[index].ToString());
                }
                B1Grid batchGridFails = form.Grids[Grid.ResultError];

                //Format grid
                var grideResultError = batchGridFails.Columns[DataTable.ErrorResult.Columns.Error];
                grideResultError.TitleObject.Caption = Translation.ErrorDuringExecution;
                grideResultError.Width = 775;
                batchGridFails.RowHeaders.Width = 25;
            }
            catch (Exception ex)
            {
                // The exception is logged with its full text and rethrown; the finally block still
                // unfreezes the form either way.
                Log.WriteDefaultLogEntry("Error opening form: " + ex, LogEntryType.Error);
                throw;
            }
            finally
            {
                //Release the screen
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Designs the form.
        /// </summary>
        /// <returns>
        /// The <see cref="B1Form"/>.
        /// </returns>
        private static B1Form DesignForm()
        {
            //Get the form
            B1Form form = B1Form.GetFromXml(FormType);

            // A null result means no saved layout exists yet, so the form is built at 810 by 600
            // and saved, and later calls skip this block.
            if (form == null)
            {
                //Setup form
                form = new B1Form(Translation.Result, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 810, 600);

                //Add status

                B1StaticText note = form.StaticTexts.Add(StaticText.Note, Translation.Result, 700);

                //Add grid
                B1DataTable dataTableError = form.DataTables.Add(DataTable.SucessResult.Uid);
                // dataTableError holds the SucessResult table and backs the success grid, while
                // datatableResult holds the ErrorResult table and backs the error grid. Each has a
                // single text column.
                dataTableError.Columns.Add(DataTable.SucessResult.Columns.Success, SAPbouiCOM.BoFieldsType.ft_Text, -1);

                B1DataTable datatableResult = form.DataTables.Add(DataTable.ErrorResult.Uid);
                datatableResult.Columns.Add(DataTable.ErrorResult.Columns.Error, SAPbouiCOM.BoFieldsType.ft_Text, -1);

                B1Grid batchGridSucces = form.Grids.Add(Grid.ResultSuccess, dataTableError, 790, 250);
                B1Grid batchGridFails = form.Grids.Add(Grid.ResultError, datatableResult, 790, 250);

                //Add buttons
                form.Buttons.AddOk("2", SboTranslation.Cancel);

                // Placement is relative: the note sits at 5,5 and each grid is placed 10 below the
                // item above it, so the grids follow the note's position.
                note.Move(5, 5);
                batchGridSucces.PlaceBelow(note, 10);
                batchGridFails.PlaceBelow(batchGridSucces, 10);

                //Add support for hebrew Language, when run on hebrew languages PC's
                form.AddSupportForHebrewLanguage();

                //Save form
                form.SaveToXML();
            }

            return form;
        }

        #endregion

        // ReSharper disable UnusedMember.Local
        private struct DataTable
        {
            #region

            /// <summary>
            /// OpenForm looks up these table and column ids in what DesignForm created or saved, so
            /// they must stay the same for both methods.
            /// </summary>
            public struct ErrorResult
            {
                #region Constants

                public const string Uid = "BOY_2";

                #endregion

                public struct Columns
                {
                    #region Constants

                    public const string Error = "BOY_3";

                    #endregion
                }
            }

            public struct SucessResult
            {
                #region Constants

                public const string Uid = "BOY_5";

                #endregion

                public struct Columns
                {
                    #region Constants

                    public const string Success = "BOY_6";

                    #endregion
                }
            }

            #endregion
        }

        /// <summary>
        /// ResultSuccess is bound to the SucessResult table and ResultError to the ErrorResult
        /// table when the layout is designed.
        /// </summary>
        private struct Grid
        {
            #region Constants

            public const string ResultSuccess = "BOY_4";
            public const string ResultError = "BOY_7";

            #endregion
        }

        private struct StaticText
        {
            #region Constants

            public const string Note = "BOY_1";

            #endregion
        }

        // ReSharper restore UnusedMember.Local
    }
}
