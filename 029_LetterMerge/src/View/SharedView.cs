/*
 * Helpers shared by the letter merge forms. Two methods apply one visibility or enabled value to
 * each listed item of a form, and two build key-to-label dictionaries for choice lists.
 */
using System;
using System.Collections.Generic;
using LetterMerge.IXVONIX;
using SAPbobsCOM;
using SBO.QuariFen.LRF;
using SBO.UI;

namespace LetterMerge.View
{
    public static class SharedView
    {
        public static void MassSetVisibility(B1Form eventForm, bool visible, params string[] itemUids)
        {
            foreach (var id in itemUids)
            {
                // An unknown item id fails on the first bad entry, so items listed before it have
                // already been changed.
                eventForm.Items[id].Visible = visible;
            }
        }

        public static void MassSetEnabled(B1Form eventForm, bool enabled, params string[] itemUids)
        {
            foreach (var id in itemUids)
            {
                eventForm.Items[id].Enabled = enabled;
            }
        }
        
        public const int ActivityTypeGeneral = -1;
        public const string TemplateOptionTemplate = "1";

        public static Dictionary<string, string> GetDurationTypeValidValues()
        {
            // The keys are the integer values of the DI duration enum written as text, so a chosen
            // key converts back to a BoDurations value.
            var validValues = new Dictionary<string, string>
            {
                { Convert.ToInt32(BoDurations.du_Minuts).ToString(), Translation.Minutes },
                { Convert.ToInt32(BoDurations.du_Hours).ToString(), Translation.Hours }
            };

            return validValues;
        }

        public static Dictionary<string, string> GetActivityValidValues()
        {
            // These letters are exactly the activity types ActivityController.AddActivity accepts;
            // any other key would make it throw.
            var validValues = new Dictionary<string, string>
            {
                { "C", Translation.PhoneCall },
                { "M", Translation.Meeting },
                { "T", Translation.Task },
                { "E", Translation.Note },
                { "N", SboTranslation.Other }
            };

            return validValues;
        }
    }
}
