/*
 * Dialog for editing four default formatting values (group separator, decimal separator, decimal
 * digits, date/time format) stored in a parent form's @BOY_41_FUNCTIONS header datasource.
 * OpenForm builds or loads the layout, records the parent's UniqueID and copies the four columns
 * into user datasources. The user edits them through bound edit texts. Pressing OK runs
 * AddDataBack, which writes the values back into the parent, puts it into update mode if needed,
 * and closes the dialog. The parent UniqueID in a user datasource is the only link between the two
 * forms.
 */
#region Using Directives

using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.LRF;
using Convert = System.Convert;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

#endregion
namespace UniversalFunctions.Functions.FileExporter.View
{
    public class DefaultFormattingForm : ModuleFormAdapter
    {
        #region Constants
        private struct Buttons
        {
            public const string Ok = "BOY_1";
            public const string BlankNumberGroupSeparator = "BOY_B1";
            public const string BlankNumberDecimalSeparator = "BOY_B2";
        }

        /// <summary>
        /// Dialog state: the parent form's UniqueID plus the four values being edited, which the
        /// edit texts are bound to.
        /// </summary>
        private struct Userdatasource
        {
            public const string ParentFormUid = "BOY_2";
            public const string NumberGroupSeparator = "BOY_3";
            public const string NumberDecimalSeparator = "BOY_4";
            public const string NumberDecimalDigits = "BOY_5";
            public const string DateTimeFormat = "BOY_6";
        }

        private struct EditTexts
        {
            public const string NumberGroupSeparator = "BOY_7";
            public const string NumberDecimalSeparator = "BOY_8";
            public const string NumberDecimalDigits = "BOY_9";
            public const string DateTimeFormat = "BOY_10";
        }

        private struct StaticTexts
        {
            public const string NumberGroupSeparator = "BOY_11";
            public const string NumberDecimalSeparator = "BOY_12";
            public const string NumberDecimalDigits = "BOY_13";
            public const string DateTimeFormat = "BOY_14";
        }

        /// <summary>
        /// Header columns in the parent's datasource that supply the initial values and receive the
        /// edited ones.
        /// </summary>
        private struct HeaderColumns
        {
            public const string NumberGroupSeparator = "U_BOY_FE_FORNGS";
            public const string NumberDecimalSeparator = "U_BOY_FE_FORNDS";
            public const string NumberDecimalDigits = "U_BOY_FE_FORNDD";
            public const string DateTimeFormat = "U_BOY_FE_FORDTF";
        }

        private const string FunctionsTable = "@BOY_41_FUNCTIONS";

        /// <summary>
        /// Marker text the Blank buttons put into a separator field in place of a typed character.
        /// </summary>
        private const string Blank = "BLANK";

        public const string FormType = "BOY_41_FE_DFF";

        #endregion

        public DefaultFormattingForm(AddonData addonData)
            : base(addonData)
        {

        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Base handling runs first for every event; only this dialog's own form type is
            // handled here.
            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Buttons.Ok))
                {
                    AddDataBack(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.BlankNumberGroupSeparator))
                {
                    // Blank replaces the field content with the marker text. OK later copies it
                    // into the header column like any other value.
                    eventForm.UserDatasources[Userdatasource.NumberGroupSeparator].ValueAsString = Blank;
                }
                else if (pVal.IsItemPressed(Buttons.BlankNumberDecimalSeparator))
                {
                    eventForm.UserDatasources[Userdatasource.NumberDecimalSeparator].ValueAsString = Blank;
                }
            }
        }

        /// <summary>
        /// Reads the edited values from the dialog's user datasources and writes them into the
        /// parent's header row. It is public and static, so code other than the OK button can call
        /// it.
        /// </summary>
        public static void AddDataBack(B1Form eventForm)
        {
            var uid = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;
            // If the parent has been closed, nothing is written and the dialog stays open.
            if (B1Form.IsFormOpen(uid))
            {
                // Both forms stay frozen while the four columns are written, and both are unfrozen
                // before the dialog is closed.
                eventForm.Freeze();
                var parentForm = B1Form.GetForm(uid);
                parentForm.Freeze();

                var numberGroupSeparator = eventForm.UserDatasources[Userdatasource.NumberGroupSeparator].ValueAsString;
                var numberDecimlaSeparator = eventForm.UserDatasources[Userdatasource.NumberDecimalSeparator].ValueAsString;
                var numberDecimalDigits = eventForm.UserDatasources[Userdatasource.NumberDecimalDigits].ValueAsInteger;
                var dataTimeFormat = eventForm.UserDatasources[Userdatasource.DateTimeFormat].ValueAsString;

                var dbds = parentForm.DBDatasources[FunctionsTable];

                dbds.SetValue(HeaderColumns.NumberGroupSeparator, numberGroupSeparator);
                dbds.SetValue(HeaderColumns.NumberDecimalSeparator, numberDecimlaSeparator);
                dbds.SetValue(HeaderColumns.NumberDecimalDigits, Convert.ToInt32(numberDecimalDigits));
                dbds.SetValue(HeaderColumns.DateTimeFormat, dataTimeFormat);
                // A parent in OK mode is switched to update mode, so the written values are
                // treated as pending changes rather than staying unnoticed.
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
        /// Fills a freshly designed or loaded dialog from the parent's current header values.
        /// </summary>
        public static void OpenForm(B1Form parentForm)
        {
            B1Form form = DesignForm();
            try
            {
                // The parent UniqueID stored here is how AddDataBack later finds the parent again.
                form.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentForm.UniqueID;
                B1DBDatasource dbds = parentForm.DBDatasources[FunctionsTable];
                form.UserDatasources[Userdatasource.NumberGroupSeparator].ValueAsString = dbds.GetValueAsString(HeaderColumns.NumberGroupSeparator);
                form.UserDatasources[Userdatasource.NumberDecimalSeparator].ValueAsString = dbds.GetValueAsString(HeaderColumns.NumberDecimalSeparator);
                form.UserDatasources[Userdatasource.NumberDecimalDigits].ValueAsInteger = dbds.GetValueAsInteger(HeaderColumns.NumberDecimalDigits);
                form.UserDatasources[Userdatasource.DateTimeFormat].ValueAsString = dbds.GetValueAsString(HeaderColumns.DateTimeFormat);
            }
            finally
            {
                // The finally unfreezes the dialog even when copying a value throws.
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Builds the layout only when GetFromXml returns null, then saves it with SaveToXML so
        /// later calls can load it.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.DefaultFormatting, FormType, BoFormBorderStyle.fbs_Floating, 300, 135, false);

                //User datasources
                form.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                // Separators hold up to 30 characters and the date format up to 50; decimal digits
                // is a number field.
                form.UserDatasources.Add(Userdatasource.NumberGroupSeparator, BoDataType.dt_SHORT_TEXT, 30);
                form.UserDatasources.Add(Userdatasource.NumberDecimalSeparator, BoDataType.dt_SHORT_TEXT, 30);
                form.UserDatasources.Add(Userdatasource.DateTimeFormat, BoDataType.dt_SHORT_TEXT, 50);
                form.UserDatasources.Add(Userdatasource.NumberDecimalDigits, BoDataType.dt_LONG_NUMBER);

                var lblDecSep = form.StaticTexts.Add(StaticTexts.NumberDecimalSeparator, Translation.DecimalSeparator, 120);
                var lblGroupSep = form.StaticTexts.Add(StaticTexts.NumberGroupSeparator, Translation.GroupSeparator, 120);
                var lblDigits = form.StaticTexts.Add(StaticTexts.NumberDecimalDigits, Translation.DecimalDigits, 120);
                var lblDate = form.StaticTexts.Add(StaticTexts.DateTimeFormat, Translation.DateFormat, 120);


                // Each edit text is bound to its user datasource, so typed values are the ones
                // AddDataBack reads.
                var editDecSep = form.EditTexts.Add(EditTexts.NumberDecimalSeparator, Translation.DecimalSeparator, Userdatasource.NumberDecimalSeparator, 99);
                var editGroupSep = form.EditTexts.Add(EditTexts.NumberGroupSeparator, Translation.GroupSeparator, Userdatasource.NumberGroupSeparator, 99);
                var editDigits = form.EditTexts.Add(EditTexts.NumberDecimalDigits, Translation.DecimalDigits, Userdatasource.NumberDecimalDigits, 140);
                var editDate = form.EditTexts.Add(EditTexts.DateTimeFormat, Translation.DateFormat, Userdatasource.DateTimeFormat, 140);
                var blankDecSep = form.Buttons.Add(Buttons.BlankNumberDecimalSeparator, Translation.Blank, 40, 14);
                var blankGroupSep = form.Buttons.Add(Buttons.BlankNumberGroupSeparator, Translation.Blank, 40, 14);

                //Place items
                lblDecSep.Move(5, 5);
                // The first label is placed at (5, 5); PlaceItems then lays out the label/edit
                // pairs from it.
                form.PlaceItems(2, true, lblDecSep, editDecSep, lblGroupSep, editGroupSep, lblDigits, editDigits, lblDate, editDate);
                // Each Blank button sits to the right of the separator field it fills.
                blankDecSep.PlaceRightTo(editDecSep);
                blankGroupSep.PlaceRightTo(editGroupSep);

                form.Buttons.AddOk(Buttons.Ok, SboTranslation.Ok);
                form.Buttons.AddCancel();
                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }
            return form;
        }
    }
}
