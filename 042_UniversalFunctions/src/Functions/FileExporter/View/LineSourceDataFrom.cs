/*
 * Dialog for editing the SQL text of one row in a parent form's grid. OpenForm builds or loads the
 * layout and stores the parent's UniqueID, the row index and the text, with line breaks converted
 * for the text area. The user edits the text in a large bound text area. OK runs AddDataBack,
 * which writes the text into the parent grid's data table at the saved row and closes the dialog.
 * The parent and the row are found only through the values held in user datasources.
 */
#region Using Directives

using System;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;
using UniversalFunctions.LRF;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

#endregion
namespace UniversalFunctions.Functions.FileExporter.View
{
    public class LineSourceDataFrom : ModuleFormAdapter
    {
        #region Constants
        private struct Buttons
        {
            public const string Ok = "BOY_10";
        }

        /// <summary>
        /// Dialog state: the parent UniqueID, the SQL text bound to the text area, and the grid row
        /// that receives the result.
        /// </summary>
        private struct Userdatasource
        {
            public const string ParentFormUid = "BOY_1";
            public const string SourceDataType = "BOY_9";
            public const string SqlData = "BOY_2";
            public const string RowIndex = "BOY_11";

        }

        private struct EditText
        {
            public const string Sql = "BOY_5";
        }

        private struct Grids
        {
            public const string Body = "BOY_11";
        }

        private struct GridColumns
        {
            public const string SourceData = "BOY_7";
        }


        /// <summary>
        /// Text area size in pixels, which leaves room for the buttons inside the 745 by 450 form.
        /// </summary>
        private const int EditDefaultWidth = 713;
        private const int EditDefaultHeight = 365;

        public const string FormType = "BOY_41_FE_LSDF";
        #endregion

        public LineSourceDataFrom(AddonData addonData)
            : base(addonData)
        {

        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Buttons.Ok))
                {
                    AddDataBack(eventForm);
                }
            }
        }

        /// <summary>
        /// Writes the edited text into the SourceData column of the parent grid's data table at the
        /// row saved when the dialog opened.
        /// </summary>
        public static void AddDataBack(B1Form eventForm)
        {
            var uid = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;
            // If the parent has been closed, nothing is written and the dialog stays open.
            if (B1Form.IsFormOpen(uid))
            {
                eventForm.Freeze();
                var parentForm = B1Form.GetForm(uid);
                parentForm.Freeze();

                var sql = eventForm.UserDatasources[Userdatasource.SqlData].ValueAsString;
                var rowIndex = eventForm.UserDatasources[Userdatasource.RowIndex].ValueAsInteger;

                // The value goes into the grid's DataTable, not a DB datasource, so only that one
                // cell of the parent changes.
                parentForm.Grids[Grids.Body].DataTable.SetValue(GridColumns.SourceData, rowIndex, sql);

                parentForm.UnFreeze();
                eventForm.UnFreeze();
                eventForm.Close();
            }
        }

        /// <summary>
        /// The row index and text come from the caller; the row is later used unchanged as the
        /// target cell.
        /// </summary>
        public static void OpenForm(B1Form parentForm, int row, string data)
        {
            B1Form form = DesignForm();
            try
            {
                // Bare "\n" breaks become Environment.NewLine so multi-line text shows on separate
                // lines in the text area. A null data throws here, and the finally still unfreezes
                // the form.
                data = data.Replace("\n", Environment.NewLine);

                form.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentForm.UniqueID;
                form.UserDatasources[Userdatasource.RowIndex].ValueAsInteger = row;
                form.UserDatasources[Userdatasource.SqlData].ValueAsString = data;
            }
            finally
            {
                form.UnFreeze();
            }

        }

        /// <summary>
        /// Builds the layout only when GetFromXml returns null and saves it as XML for later calls.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.SourceData, FormType, BoFormBorderStyle.fbs_Floating, 745, 450, false);

                //User datasources
                form.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.SqlData, BoDataType.dt_LONG_TEXT);
                form.UserDatasources.Add(Userdatasource.SourceDataType, BoDataType.dt_LONG_NUMBER);
                form.UserDatasources.Add(Userdatasource.RowIndex, BoDataType.dt_LONG_NUMBER);

                var editSql = form.EditTexts.AddTextArea(EditText.Sql, Translation.SQL, Userdatasource.SqlData, EditDefaultWidth, EditDefaultHeight, true);
                editSql.Move(5, 5);


                form.Buttons.AddOk(Buttons.Ok, SboTranslation.Ok);
                form.Buttons.AddCancel();

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }
            return form;
        }
    }
}
