using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Toolbox.Model;

namespace Toolbox.Functions
{
    public class MessageBoxEnhancement : IFunction, IFunctionItemEvent
    {
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (pVal.FormTypeEx == "0") //SAP Message box
            {
                // 37 is the left arrow key and 39 the right arrow key. Each check acts only on
                // key-down before the action and moves the default button only when it is
                // currently the other one.
                if (pVal.CharPressed == 37 && eventForm.DefButton == "2" && pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_KEY_DOWN && pVal.BeforeAction) //Key Left and default button is Cancel
                {
                    eventForm.DefButton = "1"; //Make OK the default button
                }
                if (pVal.CharPressed == 39 && eventForm.DefButton == "1" && pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_KEY_DOWN && pVal.BeforeAction) //Key Right and default button is OK
                {
                    eventForm.DefButton = "2"; //Make Cancel the default button
                }
            }
        }

        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            // Registers for every message box form, whatever the configuration says.
            eventFilter.Add(SAPbouiCOM.BoEventTypes.et_FORM_KEY_DOWN, "0");
        }
    }
}
