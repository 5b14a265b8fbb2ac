/*
 * Lets the user pick a folder, imports user tables, fields, objects and keys from it, and shows
 * one grid row per import result. The Import button and OpenForm both run Import, which browses
 * for a folder, checks it and loads the four sets through MetadataImportExportController. Import
 * then passes the results to ShowResult. ShowResult gets the form from DesignForm, which reuses a
 * saved XML design or builds and saves one, then fills the data table and formats the grid. The
 * nested structs hold the item and column UIDs that tie these steps together.
 */
using System.Collections.Generic;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using MasterDataManager.LRF;
using MasterDataManager.Control;
using SBO.UI.Dialogs;
using MasterDataManager.Model;
using System;
using System.Linq.Expressions;

namespace MasterDataManager.View
{
    public class MetadataManagerImportResultForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used both to pick this form's events out in EventItem and as the key for the saved XML
        /// design.
        /// </summary>
        public const string FormType = "BOY_81_MDMFIR";

        private struct Button
        {
            public const string Import = "BOY_18_01";
        }

        /// <summary>
        /// These column UIDs must match across DesignForm, which creates the columns, ShowResult,
        /// which fills them, and FormatUdtGrid, which styles them.
        /// </summary>
        private struct DataTable
        {
            public struct Result
            {
                public const string Uid = "BOY_18_02";
                public struct Columns
                {
                    public const string Sucess = "BOY_18_02a";
                    public const string Type = "BOY_18_02b";
                    public const string Description = "BOY_18_02c";
                    public const string ErrorMessage = "BOY_18_02d";
                }
            }
        }

        private struct Grid
        {
            public const string Result = "BOY_18_03";
        }

        public MetadataManagerImportResultForm(AddonData addonData)
            : base(addonData)
        {
            
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base adapter handles the event first; this form then acts only on its own form
            // type.
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Import))
                {
                    Import();
                }
            }
        }

        private static void Import()
        {
            // Browse returns an empty string on cancel, so the next check covers both a cancel and
            // no selection.
            string path = Browse();

            if (!string.IsNullOrEmpty(path))
            {
                if (MetadataImportExportController.ValidateImportFolder(path))
                {
                    try
                    {
                        IEnumerable<UdfTable> udfTables = MetadataImportExportController.LoadUdfTables(path);
                        IEnumerable<UdfField> udfFields = MetadataImportExportController.LoadUdfFields(path);
                        IEnumerable<Udo> udos = MetadataImportExportController.LoadUdos(path);
                        // All four sets are read before anything is written, so a load failure
                        // stops the run before any change is made.
                        IEnumerable<UdfKeys> udfKeys = MetadataImportExportController.ImportUdfKeys(path);

                        var results = MetadataImportExportController.Import(udfTables, udfFields, udos, udfKeys);
                        //Feedback
                        Module.FeedbackUsageOfMetadataImport++;
                        ShowResult(results);
                    }
                    catch (Exception ex)
                    {
                        // The error is shown in the status bar and then rethrown, so the caller
                        // still gets the exception.
                        Notification.StatusbarError("Error when importing metadata: " + ex);
                        throw;
                    }

                }
                else
                {
                    Notification.StatusbarError("Could not find all the files needed to import metadata. Make sure that files UdfTables.xml, UdfFields.xml, Udos.xml and UdfKeys.xml exist in the folder");
                    return;
                }
            }
            else
            {
                Notification.StatusbarError("Please select a folder to import from");
            }
        }

        private static string Browse()
        {
            string path = FolderBrowserDialog.ChooseFolder(SboTranslation.ChooseFolder);

            if (!string.IsNullOrEmpty(path))
            {
                return path;
            }

            return string.Empty;
        }

        /// <summary>
        /// No form is shown until an import finishes; opening goes straight to the folder dialog.
        /// </summary>
        public static void OpenForm()
        {
            Import();
        }

        public static void ShowResult(ICollection<MetadataImportResult> results)
        {
            B1Form form = DesignForm();
            try
            {
                form.Freeze();
                //Header
                form.AddEnviromentInformationToTitle();
                //Grid
                B1DataTable dt = form.DataTables[DataTable.Result.Uid];

                // All rows are added in one call and then filled by index, e.g. three results fill
                // rows 0, 1 and 2.
                dt.Rows.Add(results.Count);

                int rowCounter = 0;

                foreach (MetadataImportResult result in results)
                {
                    // A row is marked successful only when ImportResult is Ok; any other outcome
                    // leaves the checkbox unchecked.
                    dt.SetValue(DataTable.Result.Columns.Sucess, rowCounter, (result.ImportResult == ImportResult.Ok));
                    dt.SetValue(DataTable.Result.Columns.Type, rowCounter, result.Type);
                    dt.SetValue(DataTable.Result.Columns.Description, rowCounter, result.Description);
                    dt.SetValue(DataTable.Result.Columns.ErrorMessage, rowCounter, result.ErrorMessage);
                    rowCounter++;
                }

                // FormatUdtGrid freezes the form again while this method's freeze is still held;
                // the two finally blocks unfreeze in reverse order.
                FormatUdtGrid(form);
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Sets the captions, makes every column read-only, then sizes the columns to their
        /// content.
        /// </summary>
        private static void FormatUdtGrid(B1Form form)
        {
            try
            {
                form.Freeze();

                B1Grid grid = form.Grids[Grid.Result];

                B1GridColumnCheckBox sucess = grid.CheckBoxColumns[DataTable.Result.Columns.Sucess];
                sucess.TitleObject.Caption = Translation.Sucess;
                sucess.Editable = false;

                B1GridColumnEditText type = grid.EditTextColumns[DataTable.Result.Columns.Type];
                type.TitleObject.Caption = SboTranslation.Type;
                type.Editable = false;

                B1GridColumnEditText description = grid.EditTextColumns[DataTable.Result.Columns.Description];
                description.TitleObject.Caption = SboTranslation.Description;
                description.Editable = false;

                B1GridColumnEditText errorMessage = grid.EditTextColumns[DataTable.Result.Columns.ErrorMessage];
                errorMessage.TitleObject.Caption = Translation.ErrorMessage;
                errorMessage.Editable = false;

                grid.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }

        }

        private static B1Form DesignForm()
        {
            // A null result means no saved design exists for this form type, and the design is
            // then built below.
            B1Form form = B1Form.GetFromXml(FormType);

            //Design the form if it does not exist
            if (form == null)
            {
                form = new B1Form(Translation.MetadataManagerImport, FormType,
                    SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 580, 600, true);

                B1DataTable dt = form.DataTables.Add(DataTable.Result.Uid);
                // One character is enough for the success column, which the grid shows as a
                // checkbox.
                dt.Columns.Add(DataTable.Result.Columns.Sucess, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);
                dt.Columns.Add(DataTable.Result.Columns.Type, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 50);
                dt.Columns.Add(DataTable.Result.Columns.Description, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                dt.Columns.Add(DataTable.Result.Columns.ErrorMessage, SAPbouiCOM.BoFieldsType.ft_Text, 254);

                // The 540 by 530 grid, moved to (5, 5), fits inside the 580 by 600 form.
                B1Grid grid = form.Grids.Add(Grid.Result, dt, 540, 530, SAPbouiCOM.BoMatrixSelect.ms_NotSupported);

                grid.Move(5, 5);
               
                form.AddSupportForHebrewLanguage();

                // Once the design is saved, later calls load it through GetFromXml instead of
                // building it again.
                form.SaveToXML();
            }

            return form;
        }
    }
}
