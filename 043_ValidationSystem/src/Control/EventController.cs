/*
 * Builds the list of events a validation rule can be attached to, as pairs of a key and a display
 * label. Each key is the integer value of a BoEventTypes member, written as a decimal string, so
 * selections are stored and compared as text. One extra key, "999", takes its label from
 * LRF.Translation and has no BoEventTypes member behind it.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;

namespace ValidationSystem.Control
{
    public static class EventController
    {
        /// <summary>
        /// A new dictionary is built on every call, so a caller can change the one it receives
        /// without affecting later calls.
        /// </summary>
        public static Dictionary<string, string> GetEventsAsValidValues()
        {
            // The collection initializer calls Add for each pair, so two entries with the same key
            // would throw ArgumentException on every call; keep keys unique when adding events.
            // All labels are fixed English text except the last, which comes from the translation
            // lookup.
            Dictionary<string, string> retVal = new Dictionary<string, string>
                                                    {
                                                        {Convert.ToInt32(BoEventTypes.et_CLICK).ToString(), "Click"},
                                                        {Convert.ToInt32(BoEventTypes.et_COMBO_SELECT).ToString(), "Combobox Select"},
                                                        {Convert.ToInt32(BoEventTypes.et_DOUBLE_CLICK).ToString(), "Double Click"},
                                                        {Convert.ToInt32(BoEventTypes.et_FORM_LOAD).ToString(), "Form Load"},
                                                        {Convert.ToInt32(BoEventTypes.et_FORM_CLOSE).ToString(), "Form Closing"},
                                                        {Convert.ToInt32(BoEventTypes.et_FORM_UNLOAD).ToString(), "Form Closed (Form Unload)"},
                                                        {Convert.ToInt32(BoEventTypes.et_GOT_FOCUS).ToString(), "Got Focus"},
                                                        {Convert.ToInt32(BoEventTypes.et_ITEM_PRESSED).ToString(), "Item Pressed"},
                                                        {Convert.ToInt32(BoEventTypes.et_KEY_DOWN).ToString(), "Key Down"},
                                                        {Convert.ToInt32(BoEventTypes.et_LOST_FOCUS).ToString(), "Lost Focus"},
                                                        {Convert.ToInt32(BoEventTypes.et_VALIDATE).ToString(), "Validate"},
                                                        {Convert.ToInt32(BoEventTypes.et_MENU_CLICK).ToString(), "Menu Click"},
                                                        {Convert.ToInt32(BoEventTypes.et_FORM_DATA_LOAD).ToString(), "Data Load"},
                                                        {Convert.ToInt32(BoEventTypes.et_FORM_DATA_ADD).ToString(), "Data Add"},
                                                        {Convert.ToInt32(BoEventTypes.et_FORM_DATA_UPDATE).ToString(), "Data Update"},
                                                        {Convert.ToInt32(BoEventTypes.et_FORM_DATA_DELETE).ToString(), "Data Delete"},
                                                        {Convert.ToInt32(BoEventTypes.et_MATRIX_LINK_PRESSED).ToString(), "Column Link Pressed"},
                                                        {Convert.ToInt32(BoEventTypes.et_PICKER_CLICKED).ToString(), "Column Picker Pressed"},
                                                        {Convert.ToInt32(BoEventTypes.et_CHOOSE_FROM_LIST).ToString(), "Choose From List"},
                                                        {Convert.ToInt32(BoEventTypes.et_FORM_KEY_DOWN).ToString(), "Form Key Down"},
                                                        {"999", LRF.Translation.WhenB1upIsFinishedLoading}
                                                    };

            return retVal;
        }
    }
}
