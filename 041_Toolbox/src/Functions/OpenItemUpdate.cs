using System;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Enviroment;
using Toolbox.LRF;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.UI;

namespace Toolbox.Functions {
    #region Uisng

    using Model;

    #endregion

    /// <summary>
    /// This class is responsible for adding a upadte buttom next to the general
    /// settings combobox
    /// </summary>
    public class OpenItemUpdate : IFunction, IFunctionItemEvent {
        #region Constants

        /// <summary>
        /// Struct containing the ID for all the used buttons
        /// </summary>
        private struct Button {

            /// <summary>
            /// ID for the update button
            /// </summary>
            public const string OpdaterKnap = "BOY_UP_1";
        }

        #endregion

        #region Inherited methodes

        /// <summary>
        /// Check the item event to see if the update button is pressed
        /// </summary>
        /// <param name="pVal">The information given by SAP B1</param>
        /// <param name="eventForm">The form in context</param>
        /// <param name="addonData">Addon data</param>
        /// <param name="config">The config for the idd</param>
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config) {
            // Nothing happens unless the open-items update option is on; SetupEventFilter uses the
            // same check, so no events arrive when it is off.
            if (config.Documents.UseUpdateOpenItems) {
                if (pVal.FormTypeEx == "152") {
                    #region On load

                    // The button is added once, after the form has loaded, and only when combobox
                    // "3" is visible.
                    if (pVal.EventType == BoEventTypes.et_FORM_LOAD && !pVal.BeforeAction) {
                        // Button will only be added if the button should be added
                        B1ComboBox comboBox = eventForm.ComboBoxes["3"];
                        if (comboBox.Visible) {
                            int width = 65;
                            int height = 19;
                            int fontSize = ClientConfiguration.CurrentConfiguration.FontSize;
                            if (10 != fontSize) {
                                // Taking zoom factor into count
                                double increase = Convert.ToDouble(fontSize)/Convert.ToDouble(10);
                                width = Convert.ToInt32(width*increase);
                                height = Convert.ToInt32(height*increase);
                            }
                            // Figure out if the language is hebrew
                            if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew) {
                                // For left-to-right languages the combobox moves left by the
                                // button width, which leaves room for the button to its right.
                                comboBox.Move(-width, 0);
                                SboVersionMajor version = SboVersion.Major;
                                // Static text "10000041" is moved only on versions other than
                                // 2007A and 2007B.
                                if (version != SboVersionMajor.Sbo2007A && version != SboVersionMajor.Sbo2007B) {
                                    // Static text moves to
                                    eventForm.StaticTexts["10000041"].Move(-width, 0);
                                }
                                // Adds the new button
                                eventForm.Buttons.Add(Button.OpdaterKnap, Translation.Update, width, height);
                                eventForm.Buttons[Button.OpdaterKnap].PlaceRightTo("3", 5);
                            }
                            else {
                                // Comboboxen flyttes med lidt
                                eventForm.ComboBoxes["3"].Move(width, 0);
                                SboVersionMajor version = SboVersion.Major;
                                if (version != SboVersionMajor.Sbo2007A && version != SboVersionMajor.Sbo2007B) {
                                    eventForm.StaticTexts["10000041"].Move(width, 0);
                                }
                                // Adds the new button
                                eventForm.Buttons.Add(Button.OpdaterKnap, Translation.Update, width, height);
                                eventForm.Buttons[Button.OpdaterKnap].PlaceLeftTo("3", 5);
                            }
                        }
                    }

                    #endregion

                    // Update works by selecting another report type and then the original one
                    // again, which makes the client reload the report.
                    if (pVal.IsItemPressed(Button.OpdaterKnap)) {
                        string selectedValue = eventForm.ComboBoxes["3"].SelectedValue;
                        // When the current value is already "11", "4" is used as the other value,
                        // because selecting the same value again would not reload anything.
                        if (selectedValue != "11") {
                            eventForm.Freeze();
                            eventForm.ComboBoxes["3"].SelectByValue("11");
                            eventForm.ComboBoxes["3"].SelectByValue(selectedValue);
                            eventForm.UnFreeze();
                            // The status bar is cleared to remove the messages left by the
                            // temporary switch.
                            Notification.StatusbarClear();
                        }
                        else {
                            eventForm.Freeze();
                            eventForm.ComboBoxes["3"].SelectByValue("4");
                            eventForm.ComboBoxes["3"].SelectByValue(selectedValue);
                            eventForm.UnFreeze();
                            Notification.StatusbarClear();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Setupe an eventfilter so the id only handles the events needed
        /// </summary>
        /// <param name="eventFilter">Addnon event filter</param>
        /// <param name="config">The config for the AddOn</param>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config) {
            if (config.Documents.UseUpdateOpenItems) {
                // Both form load, to add the button, and item pressed, to handle clicks, are
                // needed for form "152".
                eventFilter.Add(BoEventTypes.et_FORM_LOAD, "152");
                eventFilter.Add(BoEventTypes.et_ITEM_PRESSED, "152");
            }
        }

        #endregion
    }
}
