/*
 * Lets the user edit one of three text templates (header, body or footer) of a parent form in a
 * separate resizable form, then copies the edited text back into the parent. OpenForm builds or
 * reloads the form and records two things in user datasources: the parent's UniqueID and which
 * template is being edited. It then loads that template's column from the parent's
 * @BOY_41_FUNCTIONS datasource into a long-text area. When OK is pressed, EventItem calls
 * AddDataBack, which reads the same user datasources to find the parent and the target column,
 * writes the text there and closes the template form. The three column names must match in both
 * methods.
 */
using System;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.LRF;
using BoDataType = SAPbouiCOM.BoDataType;
using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;

namespace UniversalFunctions.Functions.FileExporter.View
{
    internal class TemplateSourceForm : ModuleFormAdapter
    {
        private const int EditDefaultWidth = 713;
        private const int EditDefaultHeight = 365;
        /// <summary>
        /// Used both as the key for the XML form cache in DesignForm and as the filter in
        /// EventItem, so item events of other forms are not handled here.
        /// </summary>
        public const string FormType = "BOY_41_FE_TSF"; 

        /// <summary>
        /// Stored as an integer in a short-number user datasource, so the numeric values must stay
        /// the same between OpenForm and AddDataBack; each value maps to one template column of the
        /// parent.
        /// </summary>
        public enum SourceDataType
        {
            Header = 1,
            Body = 2,
            Footer = 3,
        }

        public TemplateSourceForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Only the OK button of this form type is handled; other items get no extra handling here.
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

        public static void AddDataBack(B1Form eventForm)
        {
            var parentFormUid = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;
            var sourceDataType = (SourceDataType)eventForm.UserDatasources[Userdatasource.SourceDataType].ValueAsInteger;

            // If the parent form was closed while the template form was open, nothing is written
            // and the template form stays open.
            if (B1Form.IsFormOpen(parentFormUid, false))
            {
                eventForm.Freeze();
                var form = B1Form.GetForm(parentFormUid);
                form.Freeze();
                var dbds = form.DBDatasources["@BOY_41_FUNCTIONS"];
                var text = eventForm.UserDatasources[Userdatasource.Template].ValueAsString;

                // A stored integer outside 1 to 3 reaches the default branch and throws before any
                // column is written.
                switch (sourceDataType)
                {
                    case SourceDataType.Header:
                    dbds.SetValue("U_BOY_FE_HTEMPLATE", text);
                    break;

                    case SourceDataType.Body:
                    dbds.SetValue("U_BOY_FE_BTEMPLATE", text);
                    break;

                    case SourceDataType.Footer:
                    dbds.SetValue("U_BOY_FE_FTEMPLATE", text);
                    break;

                    default:
                    throw new ArgumentOutOfRangeException();
                }

                // A parent in OK mode is switched to update mode so the new template text counts
                // as a change to the record; a parent already in add or update mode keeps its
                // mode.
                if (form.Mode == BoFormMode.fm_OK_MODE)
                {
                    form.SwitchToUpdate();
                }
                form.UnFreeze();
                eventForm.UnFreeze();
                eventForm.Close();
            }
        }

        public static void OpenForm(B1Form parentForm, SourceDataType sourceDataType)
        {
            var form = DesignForm();

            try
            {
                form.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentForm.UniqueID;
                form.UserDatasources[Userdatasource.SourceDataType].ValueAsInteger = Convert.ToInt32(sourceDataType);

                var dbds = parentForm.DBDatasources["@BOY_41_FUNCTIONS"];
                string value;
                switch (sourceDataType)
                {
                    case SourceDataType.Header:
                    value = dbds.GetValueAsString("U_BOY_FE_HTEMPLATE");
                    break;

                    case SourceDataType.Body:
                    value = dbds.GetValueAsString("U_BOY_FE_BTEMPLATE");
                    break;

                    case SourceDataType.Footer:
                    value = dbds.GetValueAsString("U_BOY_FE_FTEMPLATE");
                    break;

                    default:
                    throw new ArgumentOutOfRangeException("sourceDataType");
                }

                form.UserDatasources[Userdatasource.Template].ValueAsString = value;
            }
            finally
            {
                // Runs whether or not filling the form throws, so the form is not left frozen.
                form.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            // GetFromXml gives null until the form has been saved once; the form is then built
            // here and saved with SaveToXML so later calls load it from XML.
            if (form == null)
            {
                form = new B1Form(Translation.Template, FormType, BoFormBorderStyle.bofmd_Resizable, 745, 450);
                form.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                // Long text, so template contents are not cut to the short-text length used for
                // the parent UID.
                form.UserDatasources.Add(Userdatasource.Template, BoDataType.dt_LONG_TEXT);
                form.UserDatasources.Add(Userdatasource.SourceDataType, BoDataType.dt_SHORT_NUMBER);

                var editText = form.EditTexts.AddTextArea(EditText.Template, Translation.Template, Userdatasource.Template, 
                                                            EditDefaultWidth, EditDefaultHeight, true);
                editText.Move(5, 5);

                form.Buttons.AddOk(Buttons.Ok, SboTranslation.Ok);
                form.Buttons.AddCancel();

                form.AddSupportForHebrewLanguage();

                form.SaveToXML(); 
            } 
            return form;
        }

        private struct EditText
        {
            public const string Template = "BOY_5";
        }

        private struct Userdatasource
        {
            public const string ParentFormUid = "BOY_1";
            public const string SourceDataType = "BOY_9";
            public const string Template = "BOY_2";
        }

        private struct Buttons
        {
            public const string Ok = "BOY_10";
        }
    }
}
