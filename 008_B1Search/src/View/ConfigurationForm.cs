/*
 * Drives a settings form with one edit field for a search result limit and a button that opens the
 * search customization form. The form opens from two menu entries. Its layout is loaded from saved
 * XML, or built and saved on first use, and it is bound to the @BOY_63_CONFIG record with Code
 * "Setup". Pressing item "1" in update mode checks the limit before the action proceeds, cancels
 * the event on invalid input, and otherwise passes the value to
 * ConfigurationController.UpdateConfiguration.
 */
using System;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.UI.Events;

namespace B1Search.View
{
    public class ConfigurationForm : ModuleFormAdapter
    {
        #region Fields

        public const string FormType = "BOY_63_03";

        /// <summary>
        /// These nested structs only group the form item IDs, keeping the lookups in the event
        /// handlers and in DesignForm on the same strings.
        /// </summary>
        private struct EditTexts
        {
            public const string SearchResultLimit = "BOY_0";
        }
        private struct StaticTexts
        {
            public const string SearchResultLimit = "BOY_1";
        }
        private struct Button
        {
            public const string SearchCustomization = "BOY_2";
        }
        
        #endregion

        public ConfigurationForm(AddonData addonData) : base(addonData) { }

        #region Events

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // The base handler runs first, and this form reacts only to events whose FormTypeEx is
            // its own.
            if (pVal.FormTypeEx == ConfigurationForm.FormType)
            {
                // Handles item "1" only in update mode and before the action runs, so that
                // validation can still cancel the update by clearing BubbleEvent.
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.BeforeAction))
                {
                    UpdateConfiguration(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(ConfigurationForm.Button.SearchCustomization))
                {
                    // Opens the search customization form, passing an empty string.
                    SearchCustomizationForm.OpenForm(String.Empty);
                }
            }
        }

        private static void UpdateConfiguration(B1ItemEvent pVal, B1Form eventForm)
        {
            // The empty check comes before the numeric check. An empty field gets its own message,
            // and "0" or a negative number fails the second check instead. Each failure shows a
            // status bar error and sets BubbleEvent to false.
            if (String.IsNullOrEmpty(eventForm.EditTexts[ConfigurationForm.EditTexts.SearchResultLimit].ValueAsString))
            {
                Notification.StatusbarError(LRF.Translation.SearchResultLimitShouldHaveAValue);
                pVal.BubbleEvent = false;
                return;
            }

            if (eventForm.EditTexts[ConfigurationForm.EditTexts.SearchResultLimit].ValueAsInteger <= 0)
            {
                Notification.StatusbarError(LRF.Translation.SearchResultLimitShouldBeBiggerThanZero);
                pVal.BubbleEvent = false;
                return;
            }

            // Reached only for a limit of at least 1, which becomes the single value of the new
            // Config.
            Model.Config config = new Model.Config(eventForm.EditTexts[ConfigurationForm.EditTexts.SearchResultLimit].ValueAsInteger);
            Control.ConfigurationController.UpdateConfiguration(config);
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
                // Both menu IDs open the same form. It is opened only in the before-action pass,
                // so it does not open a second time after the action.
                case "BOY_63_CONFIG":
                case "BOY_63_CONFIGR":
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
            }
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// ConfigurationController.GetConfiguration is called before the form is built and filled.
        /// </summary>
        private static void OpenForm()
        {
            Control.ConfigurationController.GetConfiguration();

            B1Form form = DesignForm();
            try
            {
                // The form stays frozen while the title is set and the data source is loaded.
                // UnFreeze runs in the finally block so the form is unfrozen even if the query or
                // Update throws.
                form.Freeze();
                form.AddEnviromentInformationToTitle();
                // Loads the one record whose Code is "Setup" into the data source that the limit
                // field is bound to.
                form.DBDatasources["@BOY_63_CONFIG"].Query(new B1Conditions("Code", "Setup"));
                form.Update();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        private static B1Form DesignForm()
        {
            // GetFromXml returns null when no saved layout exists. The form is then built in code
            // and saved with SaveToXML, so later opens take the XML path.
            B1Form form = B1Form.GetFromXml(ConfigurationForm.FormType);
            if (form == null)
            {
                form = new B1Form(LRF.Translation.B1SearchConfiguration, ConfigurationForm.FormType, BoFormBorderStyle.fbs_Fixed, 200, 130, true);
                form.DBDatasources.Add("@BOY_63_CONFIG");
                B1EditText etResultsLimit = form.EditTexts.Add(EditTexts.SearchResultLimit, LRF.Translation.SearchResultLimit, "@BOY_63_CONFIG", "U_BOY_63_SRL");
                B1StaticText stResultsLimit = form.StaticTexts.Add(StaticTexts.SearchResultLimit, LRF.Translation.SearchResultLimit);
                B1Button btSearchCustomization = form.Buttons.Add(Button.SearchCustomization, LRF.Translation.SearchCustomization, 175);

                // The label is placed first at (5, 5), and the edit field and button are
                // positioned relative to it, so moving the label moves the whole layout.
                stResultsLimit.Move(5, 5);
                etResultsLimit.PlaceRightTo(stResultsLimit);

                btSearchCustomization.PlaceBelow(stResultsLimit, 10);

                form.AddSupportForHebrewLanguage();
                
                form.SaveToXML();
            }

            return form;
        }

        #endregion
    }
}
