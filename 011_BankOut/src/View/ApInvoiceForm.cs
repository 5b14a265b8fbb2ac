using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
namespace BankOut.View
{
    /// <summary>
    /// Hooks the purchase invoice form so that a saved invoice is validated after the core add or
    /// update has run.
    /// </summary>
    public class ApInvoiceForm : ModuleFormAdapter
    {
        private const string FormType = "141";

        public ApInvoiceForm(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Fires before item "1" saves while the form is in add or update mode (a "no" to the
            // validator's question cancels the save), so pressing it in find or OK mode validates nothing.
            if (pVal.FormTypeEx == FormType && pVal.IsItemPressed("1", EventState.Before) && (eventForm.Mode == SAPbouiCOM.BoFormMode.fm_ADD_MODE || eventForm.Mode == SAPbouiCOM.BoFormMode.fm_UPDATE_MODE))
            {
                Control.ValidatorController.ValidatePurchaseInvoice(pVal, eventForm);
            }
        
        }


    }
}
