/*
 * Shows a read-only grid of per-record update results, with a success flag, code, name and note,
 * for business partners (type "2") or items (type "4"). OpenForm gets the form from DesignForm,
 * which loads a saved XML layout by form type or, when none is found, builds the form, its data
 * table and grid and saves the layout. OpenForm then fills one data table row per result and sets
 * column captions, sort and read-only state. The form is frozen while it is filled and unfrozen in
 * a finally block, so an exception does not leave it frozen.
 */
using System;
using MasterDataManager.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.FormItems;
using UpdateResult = MasterDataManager.LRF.Translation;
using B1Form = SBO.UI.B1Form;
using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;
using BoMatrixSelect = SAPbouiCOM.BoMatrixSelect;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace MasterDataManager.View
{
    public class UpdateResultForm : ModuleFormAdapter
    {
        private const string Formtype = "BOY_81_UR";

        public UpdateResultForm(AddonData addonData) : base(addonData)
        {
        }

        public static void OpenForm(ResultEntryCollection results, string objectType)
        {
            var form = DesignForm();
            try
            {
                form.Freeze();
                form.AddEnviromentInformationToTitle();

                var dt = form.DataTables[Datatable.Result.Uid];
                // Adds the needed rows in one call and then fills them by index, so row i holds
                // results[i].
                dt.Rows.Add(results.Count);
                for (var index = 0; index < results.Count; index++)
                {
                    // Stores "Y" or "N", fitting the one-character column that backs the checkbox.
                    dt.SetValue(Datatable.Result.Columns.Success, index, (results[index].Success) ? "Y" : "N");
                    dt.SetValue(Datatable.Result.Columns.Code, index, results[index].Code);
                    dt.SetValue(Datatable.Result.Columns.Name, index, results[index].Name);
                    dt.SetValue(Datatable.Result.Columns.Note, index, results[index].Note);
                }

                var grid = form.Grids[Grid.Result];
                var success = grid.CheckBoxColumns[Datatable.Result.Columns.Success];
                success.TitleObject.Caption = UpdateResult.Success;
                success.Editable = false;
                success.TitleObject.Sortable = true;

                var code = grid.EditTextColumns[Datatable.Result.Columns.Code];
                // Only "2" and "4" are accepted; any other type throws here, after the rows are
                // filled, and the finally still unfreezes the form.
                switch (objectType.ToUpperInvariant())
                {
                    case "2":
                        code.TitleObject.Caption = SboTranslation.BpCode;
                        break;
                    case "4":
                        code.TitleObject.Caption = SboTranslation.ItemCode;
                        break;
                    default:
                        throw new ArgumentException(String.Format("ObjectType: {0} is not supported", objectType));
                }
                // Linking the code column to the object type lets the user open the business
                // partner or item from the grid.
                code.LinkedObjectType = objectType;
                code.Editable = false;
                code.TitleObject.Sortable = true;

                var name = grid.EditTextColumns[Datatable.Result.Columns.Name];
                switch (objectType.ToUpperInvariant())
                {
                    case "2":
                        name.TitleObject.Caption = SboTranslation.BpName;
                        break;
                    case "4":
                        name.TitleObject.Caption = SboTranslation.ItemName;
                        break;
                    default:
                        throw new ArgumentException(String.Format("ObjectType: {0} is not supported", objectType));
                }

                name.Editable = false;
                name.TitleObject.Sortable = true;

                var note = grid.EditTextColumns[Datatable.Result.Columns.Note];
                note.TitleObject.Caption = UpdateResult.ResultNotes;
                note.Editable = false;
                note.TitleObject.Sortable = true;

                // Sizes columns to their content once captions and data are in place.
                grid.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        #region DESIGN

        /// <summary>
        /// Returns the saved layout if GetFromXml finds one; otherwise it builds a fixed 610 by 500
        /// form with a title, a four-column data table and a 580 by 400 grid bound to it, places
        /// the grid 10 below the title and saves the layout, so later calls skip the build.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(Formtype);
            if (form == null)
            {
                form = new B1Form(UpdateResult.UpdateResult,
                              Formtype,
                              BoFormBorderStyle.fbs_Fixed, 
                              610, 500, false);

                var staticTitle = form.StaticTexts.Add(Statictext.Title, UpdateResult.ResultOfUpdate);

                var dt = form.DataTables.Add(Datatable.Result.Uid);
                dt.Columns.Add(Datatable.Result.Columns.Success, BoFieldsType.ft_AlphaNumeric, 1);
                dt.Columns.Add(Datatable.Result.Columns.Code,    BoFieldsType.ft_AlphaNumeric, 20);
                dt.Columns.Add(Datatable.Result.Columns.Name,    BoFieldsType.ft_AlphaNumeric, 100);
                // Column sizes: 1 for the Y/N flag, 20 for codes and 100 for names; the note uses
                // a text type with size 254.
                dt.Columns.Add(Datatable.Result.Columns.Note,    BoFieldsType.ft_Text, 254);

                var grid = form.Grids.Add(Grid.Result, dt, 580, 400, BoMatrixSelect.ms_None);

                staticTitle.Move(5, 5);
                grid.PlaceBelow(staticTitle, 10);

                form.Buttons.AddOk("2", SboTranslation.Cancel);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }
            return form;
        }

        /// <summary>
        /// DesignForm and OpenForm read the same id constants, so the saved layout and the code
        /// that fills it refer to the same items and columns.
        /// </summary>
        private struct Statictext
        {
            public const string Title = "BOY_1";
        }

        private struct Datatable
        {
            public struct Result
            {
                public const string Uid = "BOY_3";
                public struct Columns
                {
                    public const string Success = "BOY_3a";
                    public const string Code = "BOY_3b";
                    public const string Name = "BOY_3c";
                    public const string Note = "BOY_3d";
                }
            }
        }

        private struct Grid
        {
            public const string Result = "BOY_2";
        }

        #endregion
    }
}
