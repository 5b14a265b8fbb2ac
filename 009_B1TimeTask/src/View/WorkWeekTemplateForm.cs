/*
 * Maintains work-week templates through a form bound to the @BOY_38_WWT table and the
 * BOY_38_WORKWEEKTMPL user object. Each template holds a number, a name, a description and hours
 * for each weekday and for holidays. The BOY_38_WWT menu opens the form blank. The standard Remove
 * menu goes ahead only when WorkWeekTemplateController finds no employee using the template and
 * the user confirms. Validating the Monday to Sunday fields rejects negative hours. DesignForm
 * builds the layout once and saves it as XML, and OpenForm reuses it, optionally in find mode on a
 * given number.
 */
#region

using B1TimeTask.Control;
using B1TimeTask.LRF;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using BoDataType = SAPbouiCOM.BoDataType;

#endregion

namespace B1TimeTask.View
{
    public class WorkWeekTemplateForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_WORKWEEK";

        public WorkWeekTemplateForm(AddonData addonData) : base(addonData) {}

        private struct EditText
        {
            public const string DocNum = "BOY_12";
            public const string Name = "BOY_13";
            public const string Description = "BOY_14";
            public const string Monday = "BOY_15";
            public const string Tuesday = "BOY_16";
            public const string Wednesday = "BOY_17";
            public const string Thursday = "BOY_18";
            public const string Friday = "BOY_19";
            public const string Saturday = "BOY_20";
            public const string Sunday = "BOY_21";
            public const string Holiday = "BOY_22";
        }

        private struct StaticText
        {
            public const string DocEntry = "BOY_1";
            public const string Name = "BOY_2";
            public const string Description = "BOY_3";
            public const string Monday = "BOY_4";
            public const string Tuesday = "BOY_5";
            public const string Wednesday = "BOY_6";
            public const string Thursday = "BOY_7";
            public const string Friday = "BOY_8";
            public const string Saturday = "BOY_9";
            public const string Sunday = "BOY_10";
            public const string Holiday = "BOY_11";
        }

        #region Events

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            pVal.SetupAutoNumberControl(eventForm, FormType, "BOY_13");

            switch (pVal.MenuUID)
            {
                case "BOY_38_WWT":
                    if (pVal.BeforeAction)
                    {
                        // -1 asks OpenForm for a blank form rather than a lookup.
                        OpenForm(-1);
                    }
                    break;
                // "1283" is the standard Remove menu. Acting before the action lets BubbleEvent =
                // false cancel the removal.
                case "1283":
                    if (pVal.BeforeAction && eventForm.TypeEx == FormType)
                    {
                        // The shown DocNum is the value IsTemplateInUse compares with each
                        // employee's U_BOY_38_WWT field.
                        int docNum = eventForm.EditTexts[EditText.DocNum].ValueAsInteger;
                        // The in-use check comes first, so the user is never asked to confirm a
                        // removal that would be refused anyway.
                        if (WorkWeekTemplateController.IsTemplateInUse(docNum))
                        {
                            Notification.StatusbarError(Translation.CannotRemoveTemplateAsItIsInUse);
                            pVal.BubbleEvent = false;
                        }
                        else if (!Notification.Prompt(Translation.AreYouSureYouWantToRemovedSelectedTemplate))
                        {
                            pVal.BubbleEvent = false;
                        }
                    }
                    break;
            }
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            pVal.SetNextAutoNumberOnActionSucess(FormType, "BOY_13");

            if (pVal.FormTypeEx == FormType)
            {
                // One validate event concerns a single item, so at most one of these branches runs
                // and their order does not matter.
                if (pVal.IsValidate(EditText.Monday))
                {
                    CheckForNegativeValue(eventForm, pVal);
                }
                else if (pVal.IsValidate(EditText.Tuesday))
                {
                    CheckForNegativeValue(eventForm, pVal);
                }
                else if (pVal.IsValidate(EditText.Wednesday))
                {
                    CheckForNegativeValue(eventForm, pVal);
                }
                else if (pVal.IsValidate(EditText.Thursday))
                {
                    CheckForNegativeValue(eventForm, pVal);
                }
                else if (pVal.IsValidate(EditText.Friday))
                {
                    CheckForNegativeValue(eventForm, pVal);
                }
                else if (pVal.IsValidate(EditText.Saturday))
                {
                    CheckForNegativeValue(eventForm, pVal);
                }
                else if (pVal.IsValidate(EditText.Sunday))
                {
                    CheckForNegativeValue(eventForm, pVal);
                }
            }
        }

        private static void CheckForNegativeValue(B1Form eventForm, B1ItemEvent pVal)
        {
            // pVal.ItemUID names the field being validated, which lets one helper serve every day
            // listed in EventItem. For example, -0.5 is rejected and 0 is accepted.
            double value = eventForm.EditTexts[pVal.ItemUID].ValueAsDouble;
            if (value < 0)
            {
                Notification.StatusbarError(Translation.NotAllowToHaveANegativeValue);
                pVal.BubbleEvent = false;
            }
        }

        #endregion

        /// <summary>
        /// A docNum of -1 opens the form as designed. Any other value opens it in find mode, filled
        /// with that number.
        /// </summary>
        public static void OpenForm(int docNum)
        {
            B1Form b1Form = DesignForm();
            b1Form.SetNextAutoNumber("BOY_13");
            // DocNum is first disabled in every mode, then enabled again in find mode together
            // with Name and Description, so in find mode those three fields can be edited.
            b1Form.MassSetEnabledStatus(BoAutoFormMode.afm_All, false, EditText.DocNum);
            b1Form.MassSetEnabledStatus(BoAutoFormMode.afm_Find, true, EditText.DocNum, EditText.Description, EditText.Name);
            if (docNum != -1)
            {
                b1Form.Mode = BoFormMode.fm_FIND_MODE;
                b1Form.EditTexts[EditText.DocNum].ValueAsInteger = docNum;
                // In find mode button "1" runs the search, so the focus is placed on it ready for
                // the lookup.
                b1Form.Buttons["1"].Focus();
            }
            // Update applies the mode and value changes to the shown form.
            b1Form.Update();
        }

        private static B1Form DesignForm()
        {
            B1Form b1Form = B1Form.GetFromXml(FormType);
            if (b1Form == null)
            {
                // The form is tied to the same user object name that WorkWeekTemplateController
                // uses to add templates.
                b1Form = new B1Form(Translation.WorkWeekSetup, FormType, BoFormBorderStyle.fbs_Sizable, 300, 260, "BOY_38_WORKWEEKTMPL", true);
                // Row 1
                var lblDocEntry = b1Form.StaticTexts.Add(StaticText.DocEntry, SboTranslation.Number, 75);
                // Row 2
                b1Form.StaticTexts.Add(StaticText.Name, SboTranslation.Name, 75);
                // Row 3
                b1Form.StaticTexts.Add(StaticText.Description, SboTranslation.Description, 75);
                // Row 4
                var lblMonday = b1Form.StaticTexts.Add(StaticText.Monday, Translation.Monday, 75);
                b1Form.StaticTexts.Add(StaticText.Tuesday, Translation.Tuesday, 75);
                b1Form.StaticTexts.Add(StaticText.Wednesday, Translation.Wednesday, 75);
                b1Form.StaticTexts.Add(StaticText.Thursday, Translation.Thursday, 75);
                b1Form.StaticTexts.Add(StaticText.Friday, Translation.Friday, 75);
                b1Form.StaticTexts.Add(StaticText.Saturday, Translation.Saturday, 75);
                b1Form.StaticTexts.Add(StaticText.Sunday, Translation.Sunday, 75);
                b1Form.StaticTexts.Add(StaticText.Holiday, Translation.Holiday, 75);

                // Row 1
                b1Form.EditTexts.Add(EditText.DocNum, Translation.RegistrationNumber, "@BOY_38_WWT", "DocNum", 150);
                // Row 2
                b1Form.EditTexts.Add(EditText.Name, SboTranslation.Name, "@BOY_38_WWT", "U_BOY_NAME", 150);
                // Row 3
                b1Form.EditTexts.Add(EditText.Description, SboTranslation.Description, "@BOY_38_WWT", "U_BOY_DESCR", 150);
                // Row 4
                b1Form.EditTexts.Add(EditText.Monday, Translation.Monday, "@BOY_38_WWT", "U_BOY_ST_MON", 75);
                b1Form.EditTexts.Add(EditText.Tuesday, Translation.Tuesday, "@BOY_38_WWT", "U_BOY_ST_TUE", 75);
                b1Form.EditTexts.Add(EditText.Wednesday, Translation.Wednesday, "@BOY_38_WWT", "U_BOY_ST_WED", 75);
                b1Form.EditTexts.Add(EditText.Thursday, Translation.Thursday, "@BOY_38_WWT", "U_BOY_ST_THU", 75);
                b1Form.EditTexts.Add(EditText.Friday, Translation.Friday, "@BOY_38_WWT", "U_BOY_ST_FRI", 75);
                b1Form.EditTexts.Add(EditText.Saturday, Translation.Saturday, "@BOY_38_WWT", "U_BOY_ST_SAT", 75);
                b1Form.EditTexts.Add(EditText.Sunday, Translation.Sunday, "@BOY_38_WWT", "U_BOY_ST_SUN", 75);
                b1Form.EditTexts.Add(EditText.Holiday, Translation.Holiday, "@BOY_38_WWT", "U_BOY_ST_HOL", 75);

                // Only the first label gets a fixed position. PlaceItems receives the rest as
                // label and field pairs in display order.
                lblDocEntry.Move(5, 5);
                b1Form.PlaceItems(2, true, StaticText.DocEntry, EditText.DocNum, StaticText.Name, EditText.Name, StaticText.Description, EditText.Description);
                // The day block starts 15 below the description label, set apart from the header
                // rows.
                lblMonday.PlaceBelow(StaticText.Description, 15);
                b1Form.PlaceItems(
                    2,
                    true,
                    StaticText.Monday,
                    EditText.Monday,
                    StaticText.Tuesday,
                    EditText.Tuesday,
                    StaticText.Wednesday,
                    EditText.Wednesday,
                    StaticText.Thursday,
                    EditText.Thursday,
                    StaticText.Friday,
                    EditText.Friday,
                    StaticText.Saturday,
                    EditText.Saturday,
                    StaticText.Sunday,
                    EditText.Sunday,
                    StaticText.Holiday,
                    EditText.Holiday);

                // Browsing between records is keyed on DocNum.
                b1Form.BrowseBy = EditText.DocNum;
                b1Form.AddSupportForHebrewLanguage();
                b1Form.SaveToXML();
            }

            return b1Form;
        }
    }
}
