/*
 * Shows an error text in a small fixed-size form with a read-only text area and an instruction
 * below it. The form layout is loaded by form type when a stored layout exists. Otherwise it is
 * built here and then saved. OpenForm works without an instance and just puts the given text into
 * the text area.
 */
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.FormItems;
// ReSharper disable InconsistentNaming

namespace BankOut.View
{
    public class BankOutValidationForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_BANKOUT_ERROR";

        #region Constructor

        public BankOutValidationForm(AddonData addonData)
            : base(addonData)
        {}

        #endregion

        #region Methods

        public static void OpenForm(string fejl)
        {
            var form = DesignForm();

            form.EditTexts[EditText.TextArea].Value = fejl;
        }

        private static B1Form DesignForm()
        {
            // The form is built only when no stored layout is found for FormType, and it is saved
            // once building is finished.
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form("Fejl", FormType, BoFormBorderStyle.fbs_Fixed, 400, 320, true);
                form.EnableMenu("4870", false);
                form.UserDatasources.Add(Userdatasource.TextArea, BoDataType.dt_LONG_TEXT);
                var edit = form.EditTexts.AddTextArea(EditText.TextArea, "Fejl beskrivelse", Userdatasource.TextArea, 350, 220, true);
                var stat = form.StaticTexts.Add(StaticText.Correct, "Ret venligst ovenstående fejl og prøv igen", 350);

                // The text area is disabled so the user can read the errors but not edit them.
                edit.Enabled = false;
                edit.Move(10, 10);
                stat.PlaceBelow(edit, 5);
                form.Centrer();

                form.SaveToXML();
            }
            return form;
        }
        #endregion

        /// <summary>
        /// The item IDs below are the text area, the instruction label and the user datasource
        /// bound to the text area.
        /// </summary>
        private struct EditText
        {
            public const string TextArea = "BOY_03";
        }

        private struct StaticText
        {
            public const string Correct = "BOY_02";
        }

        private struct Userdatasource
        {
            public const string TextArea = "BOY_01";
        }
    }
}
