/*
 * Base class for add-on modules. It forwards each UI and application event it receives to every
 * form handler held in ModuleForms, and it supplies empty defaults for the startup, upgrade,
 * license and shutdown hooks, so a module overrides only what it needs. Subclasses must implement
 * SetupEventFilter. Before forwarding an item, menu, print, report-data, external or form-data
 * event, the base class sets each handler's CurrentForm to the event's form. Handlers are called
 * one after another in the collection's enumeration order, and an exception from one handler stops
 * delivery to the handlers after it.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.QuariFen.Model;
using SBO.Feedback.Control;
using SBO.UI;
using SBO.UI.Events;

namespace SBO.QuariFen
{
    public abstract class ModuleAdapter : IModule
    {
        #region EventDelegation
        public virtual void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            foreach (IModuleForm moduleForm in ModuleForms)
            {
                // CurrentForm is set before the call so the handler's event code can use it, and
                // it stays set after the event returns.
                moduleForm.CurrentForm = eventForm;
                moduleForm.EventItem(pVal, eventForm);
            }
        }

        public virtual void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            foreach (IModuleForm moduleForm in ModuleForms)
            {
                moduleForm.CurrentForm = eventForm;
                moduleForm.EventMenu(pVal, eventForm);
            }
        }

        public virtual void EventPrint(B1PrintEvent pVal, B1Form eventForm)
        {
            foreach (IModuleForm moduleForm in ModuleForms)
            {
                moduleForm.CurrentForm = eventForm;
                moduleForm.EventPrint(pVal, eventForm);
            }
        }

        /// <summary>
        /// Progress bar events carry no form, so CurrentForm keeps whatever form the last
        /// form-bearing event assigned.
        /// </summary>
        public virtual void EventProgressBar(B1ProgressBarEvent pVal)
        {
            foreach (IModuleForm moduleForm in ModuleForms)
            {
                moduleForm.EventProgressBar(pVal);
            }
        }

        public virtual void EventReportData(B1ReportDataEvent pVal, B1Form eventForm)
        {
            foreach (IModuleForm moduleForm in ModuleForms)
            {
                moduleForm.CurrentForm = eventForm;
                moduleForm.EventReportData(pVal, eventForm);
            }
        }

        public virtual void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            // Here the form is passed only as an argument and CurrentForm is not updated, so it
            // still holds the form from the last event that assigned it.
            foreach (IModuleForm moduleForm in ModuleForms)
            {
                moduleForm.EventRightClick(pVal, eventForm);
            }
        }

        /// <summary>
        /// The text and message type are passed through unchanged to each handler.
        /// </summary>
        public virtual void EventStatusBar(String text, BoStatusBarMessageType messageType)
        {
            foreach (IModuleForm moduleForm in ModuleForms)
            {
                moduleForm.EventStatusBar(text, messageType);
            }
        }

        public virtual void EventExternal(ExternalEvent pVal, B1Form eventForm)
        {
            foreach (IModuleForm moduleForm in ModuleForms)
            {
                moduleForm.CurrentForm = eventForm;
                moduleForm.EventExternal(pVal, eventForm);
            }
        }

        public virtual void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            foreach (IModuleForm moduleForm in ModuleForms)
            {
                moduleForm.CurrentForm = eventForm;
                moduleForm.EventFormData(pVal, eventForm);
            }
        }
        #endregion

        #region Startup
        /// <summary>
        /// The only abstract member: each module must build its own filter, and the EventFilter set
        /// by the constructor is just an empty default.
        /// </summary>
        public abstract AddonEventFilter SetupEventFilter();

        public virtual void SetupData() { }
        public virtual void PostStartup() { }

        /// <summary>
        /// Hooks that take ref metadataChanges let an override report that it altered database
        /// metadata by setting the flag; the defaults leave the flag untouched.
        /// </summary>
        public virtual void SetupFields(ref Boolean metadataChanges) { }
        /// <summary>
        /// Not virtual. It hands the module passed in, which need not be this instance, to the
        /// language controller.
        /// </summary>
        public void SetupLanguageAutomatically(IModule callingModule)
        {
          QuariFen.Control.ModuleAdapterController.FindAndApplyLanguages(callingModule);
        }
        public virtual void SetupLanguage() { }
        public virtual void SetupMenuItems() { }
        public virtual void SetupUDO(ref Boolean metadataChanges) { }
        public virtual void SetupTables(ref Boolean metadataChanges) { }
        public virtual void SetupKeys(ref Boolean metadataChanges) { }

        #endregion

        #region Shutdown
        /// <summary>
        /// Is called before SBOFunctions.Shutdown();
        /// </summary>
        /// <remarks>Not for module-implementors usage</remarks>
        public virtual void RemoveMenuItems() { }
        #endregion

        /// <summary>
        /// Sets the defaults, so a new module has an empty filter, no form handlers, license
        /// checking off and an empty product identifier until a subclass changes them.
        /// </summary>
        protected ModuleAdapter(AddonData addonData)
        {
            AddonData = addonData;
            EventFilter = new AddonEventFilter();

            ModuleForms = new ModuleFormCollection();
            ModuleLicenseCheck = false;
            ModuleProductIdentifier = String.Empty;
        }

        /// <summary>
        /// The private setter means only the constructor assigns the collection; subclasses can use
        /// it but cannot replace it.
        /// </summary>
        protected ModuleFormCollection ModuleForms { get; private set; }


        public AddonData AddonData { get; protected set; }
        public String ModuleProductIdentifier { get; set; }
        public AddonEventFilter EventFilter { get; protected set; }
        public Boolean ModuleLicenseCheck { get; set; }

        public virtual void SetupUserPermissionTree() { }
        /// <summary>
        /// Returns a new empty list on each call.
        /// </summary>
        public virtual List<HelpButtonEntry> SetupHelpButtons() { return new List<HelpButtonEntry>(); }
        /// <summary>
        /// Returns null by default, so callers must handle a module that reports no feedback.
        /// </summary>
        public virtual FeedbackModule ReportFeedback() { return null; }
        public virtual void RegisterModuleFormsAutomatically(IModule callingModule)
        {
          // Hands over the same ModuleForms instance the event methods loop over, so whatever the
          // controller registers there starts receiving events.
          QuariFen.Control.ModuleFormAdapterController.FindAndRegisterIModuleForms(callingModule, ModuleForms, AddonData);
        }
        public virtual void EventUpgrade(Version previousVersion, Version runningVersion, ref Boolean metadataChanges) { }
        public virtual void PostLicenseCheck(Status licenseStatus) { }
        public virtual void EventShutdown(Boolean fullShutdown) { }
    }
}
