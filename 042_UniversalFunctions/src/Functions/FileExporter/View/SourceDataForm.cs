/*
 * Provides a pop-up editor for one SQL text field of a file exporter form. OpenForm stores the
 * parent form's unique ID and the chosen SourceDataType in user datasources, then copies the
 * matching @BOY_41_FUNCTIONS field into a memo datasource shown in a text area. When OK is
 * pressed, AddDataBack reads those same datasources, writes the edited text back into the parent's
 * field and closes the pop-up. The layout is built once, saved as XML and reused afterwards.
 */
using System;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using UniversalFunctions.LRF;
using SBO.UI.FormItems;

namespace UniversalFunctions.Functions.FileExporter.View
{
    public class SourceDataForm : ModuleFormAdapter
    {
        private struct Buttons
        {
            public const string Ok = "BOY_10";
        }

        private struct EditText
        {
            public const string Sql = "BOY_5";
        }

        /// <summary>
        /// Selects which parent field is edited. The value travels through the short number
        /// datasource as its integer, so Body is stored as 2 and cast back to Body on OK.
        /// </summary>
        public enum SourceDataType
        {
            Header = 1,
            Body = 2,
            Footer = 3,
            MarkAsHandled = 4
        }

        private struct StaticText
        {
            public const string Sql = "BOY_12";
        }

        private struct Userdatasource
        {
            public const string ParentFormUid = "BOY_1";
            public const string SqlData = "BOY_2";
            public const string SourceDataType = "BOY_9";
        }

        /// <summary>
        /// Text area size inside the 745 by 450 form.
        /// </summary>
        private const int EditDefaultWidth = 715;
        private const int EditDefaultHeight = 365;
        public const string FormType = "BOY_41_FE_SDF";

        public SourceDataForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Only the OK button of this form type triggers the write-back to the parent.
        /// </summary>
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
        /// Writes the edited SQL back to the parent form. If the parent has been closed meanwhile,
        /// nothing is written and the pop-up stays open.
        /// </summary>
        public static void AddDataBack(B1Form eventForm)
        {
            var parentFormUid = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;
            var sourceDataType = (SourceDataType)eventForm.UserDatasources[Userdatasource.SourceDataType].ValueAsInteger;

            if (B1Form.IsFormOpen(parentFormUid, false))
            {
                // Both forms are frozen during the update and unfrozen in reverse order before the
                // pop-up closes.
                eventForm.Freeze();
                var parentForm = B1Form.GetForm(parentFormUid);
                parentForm.Freeze();

                var dbDatasource = parentForm.DBDatasources["@BOY_41_FUNCTIONS"];
                var sqlData = eventForm.UserDatasources[Userdatasource.SqlData].ValueAsString;

                switch (sourceDataType)
                {
                    case SourceDataType.Header:
                        dbDatasource.SetValue("U_BOY_FE_HEADERDATAS", sqlData);
                        break;
                    case SourceDataType.Body:
                        dbDatasource.SetValue("U_BOY_FE_BODYDATAS", sqlData);
                        break;
                    case SourceDataType.Footer:
                        dbDatasource.SetValue("U_BOY_FE_FOOTERDATAS", sqlData);
                        break;
                    case SourceDataType.MarkAsHandled:
                        dbDatasource.SetValue("U_BOY_FE_MAHS", sqlData);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // A parent in OK mode is switched to update mode so the changed field can be
                // saved; a parent already in add or update mode keeps its mode.
                if (parentForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    parentForm.SwitchToUpdate();
                }

                parentForm.UnFreeze();
                eventForm.UnFreeze();
                eventForm.Close();
            }
        }

        /// <summary>
        /// Opens the editor for one field of parentForm. The parent UID and the type are stored
        /// first because AddDataBack uses them to find where the text goes.
        /// </summary>
        public static void OpenForm(B1Form parentForm, SourceDataType sourceDataType)
        {
            var form = DesignForm();

            try
            {
                form.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentForm.UniqueID;
                form.UserDatasources[Userdatasource.SourceDataType].ValueAsInteger = Convert.ToInt32(sourceDataType);

                var dbDatasource = parentForm.DBDatasources["@BOY_41_FUNCTIONS"];
                string sqlData;
                // An undefined SourceDataType throws before any text is loaded, and the finally
                // block still unfreezes the form.
                switch (sourceDataType)
                {
                    case SourceDataType.Header:
                        sqlData = dbDatasource.GetValueAsString("U_BOY_FE_HEADERDATAS");
                        break;
                    case SourceDataType.Body:
                        sqlData = dbDatasource.GetValueAsString("U_BOY_FE_BODYDATAS");
                        break;
                    case SourceDataType.Footer:
                        sqlData = dbDatasource.GetValueAsString("U_BOY_FE_FOOTERDATAS");
                        break;
                    case SourceDataType.MarkAsHandled:
                        sqlData = dbDatasource.GetValueAsString("U_BOY_FE_MAHS");
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("sourceDataType");
                }
                form.UserDatasources[Userdatasource.SqlData].ValueAsString = sqlData;
            }
            finally
            {
                form.UnFreeze();
            }

        }

        /// <summary>
        /// Returns the form from the saved XML layout when one exists. Otherwise it builds the
        /// form, saves it as XML for later calls and returns it.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            //If new forms need to be created
            if (form == null)
            {
                form = new B1Form(Translation.SQLSourceData, FormType, BoFormBorderStyle.fbs_Sizable, 745, 450);
                form.UserDatasources.Add(
                    Userdatasource.ParentFormUid,
                    BoDataType.dt_LONG_TEXT,
                    254);
                form.UserDatasources.Add(
                    Userdatasource.SqlData,
                    BoDataType.dt_MEMO);
                // The type is kept as a short number to match the integer written in OpenForm and
                // read in AddDataBack.
                form.UserDatasources.Add(
                    Userdatasource.SourceDataType,
                    BoDataType.dt_SHORT_NUMBER);


                var sqlStaticText = form.StaticTexts.Add(StaticText.Sql, Translation.SQL, 50);
                var sqlEditText = form.EditTexts.AddTextArea(EditText.Sql, Translation.SQL, Userdatasource.SqlData,
                    EditDefaultWidth, EditDefaultHeight, true);

                sqlStaticText.Move(5, 5);
                sqlEditText.PlaceBelow(sqlStaticText);

                form.Buttons.AddOk(Buttons.Ok, SboTranslation.Ok);
                form.Buttons.AddCancel();
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }
    }
}
