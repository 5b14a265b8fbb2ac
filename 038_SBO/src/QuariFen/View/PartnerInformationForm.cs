/*
 * Shows a small fixed-size form with one edit box for the partner e-mail, bound to the user table
 * @BOY_SBO_PARTNER. OpenForm builds or reloads the form design, then queries the data source to
 * fill it. When the user presses item "1" in update mode, EventItem reads the current record from
 * the form and passes it to PartnerInformationController before the update proceeds.
 */
using SAPbouiCOM;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

// ReSharper disable once CheckNamespace

namespace SBO.QuariFen.View
{
    public class PartnerInformationForm : ModuleFormAdapter
    {
        #region Constructors and Destructors

        public PartnerInformationForm(AddonData addonData) : base(addonData)
        {
        }

        #endregion

        #region Members

        /// <summary>
        /// Form type id shared by the XML design lookup, form creation and the event filter in
        /// EventItem.
        /// </summary>
        public const string FormType = "BOY_B1UP_PARTNER";

        #endregion

        #region Events and Delegates

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Acts only on this form type and only before the action, so the configuration is
            // written before the form's own update is processed.
            if (pVal.FormTypeEx == FormType && pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE,
                                                                  EventState.BeforeAction))
            {
                UpdateConfiguration(eventForm);
            }
        }

        #endregion

        #region Functions and subs

        private static void UpdateConfiguration(B1Form eventForm)
        {
            // Builds a PartnerInformation object from the current record of the form's DB data
            // sources.
            var pI = B1DBDatasource.ObjectGenerator<PartnerInformation>.GetCurrentRecord(eventForm);

            PartnerInformationController.UpdatePartnerInformation(pI);
        }

        public static void OpenForm()
        {
            // Runs before the form and its data source are created.
            PartnerInformationController.GetPartnerInformation();

            var form = DesignForm();

            try
            {
                // The form is frozen while the data source loads, and the finally block unfreezes
                // it even if Query throws.
                form.Freeze();

                form.DBDatasources["@BOY_SBO_PARTNER"].Query();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        #endregion

        #region Form Setup

        // ReSharper disable once FunctionComplexityOverflow
        private static B1Form DesignForm()
        {
            // Reuses a design saved as XML when one exists. Only when none exists is the form
            // built item by item and then saved, so later opens skip the build.
            B1Form b1Form = B1Form.GetFromXml(FormType);

            if (b1Form == null)
            {
                b1Form = new B1Form(SboTranslation.PartnerInformation, FormType, BoFormBorderStyle.fbs_Fixed, 300, 100, true);

                b1Form.DBDatasources.Add("@BOY_SBO_PARTNER");

                //setup the items
                B1StaticText st1 = b1Form.StaticTexts.Add(StaticText.PartnerEmail, SboTranslation.PartnerEmail);
                // Edit box bound to field U_BOY_EMAIL of @BOY_SBO_PARTNER, 175 wide. The label is
                // placed at 5,5 and the box directly to its right.
                B1EditText et1 = b1Form.EditTexts.Add(EditText.PartnerEmail, SboTranslation.PartnerEmail, "@BOY_SBO_PARTNER", "U_BOY_EMAIL", 175);
                st1.Move(5, 5);
                et1.PlaceRightTo(st1);

                b1Form.AddSupportForHebrewLanguage();

                b1Form.SaveToXML();
            }

            return b1Form;
        }

        /// <summary>
        /// Item UIDs kept as constants so creation code and any later lookups use the same ids.
        /// </summary>
        private struct EditText
        {
            public const string PartnerEmail = "BOY_1";
        }

        private struct StaticText
        {
            public const string PartnerEmail = "BOY_2";
        }
        #endregion
    }
}
