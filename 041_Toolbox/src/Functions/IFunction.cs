using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Toolbox.Model;

namespace Toolbox.Functions
{
    /// <summary>
    /// One toolbox function: Module asks each function for the events it needs, from the current
    /// configuration, when it builds the event filter.
    /// </summary>
    public interface IFunction
    {
        void SetupEventFilter(AddonEventFilter eventFilter, Config config);
    }

    /// <summary>
    /// A function that Module hands every item event, with the configuration of that event.
    /// </summary>
    public interface IFunctionItemEvent
    {
        void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config);
    }

    public interface IFunctionMenuEvent
    {
        void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, AddonData addonData, Config config);
    }

    public interface IFunctionFormDataEvent
    {
        void HandleFormDataEvent(B1FormDataEvent pVal, B1Form eventForm, AddonData addonData, Config config);
    }

    public interface IFunctionRightClick
    {
        void HandleRightClick(B1RightClickEvent pVal, B1Form eventForm, AddonData addonData, Config config);
    }
}
