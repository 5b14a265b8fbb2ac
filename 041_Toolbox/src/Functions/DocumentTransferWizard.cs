using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Toolbox.Model;

namespace Toolbox.Functions
{
    /// <summary>
    /// Module hands it every item event, but the toolbox has no setting, field, text or form for a
    /// document transfer wizard: it asks for no events and does nothing.
    /// </summary>
    public class DocumentTransferWizard : IFunction, IFunctionItemEvent
    {
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
        }

        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
        }
    }
}
