/*
 * Contract for an add-on module. A module exposes its add-on data and event filter, receives each
 * kind of UI event, and takes part in the setup, upgrade and shutdown steps. Several setup methods
 * and EventUpgrade take a ref flag, so an implementation can tell the caller that metadata
 * changed.
 */
using System;
using System.Collections.Generic;
using SBO.QuariFen.Model;
using SBO.Feedback.Control;
using SBO.UI;
using SBO.UI.Events;
using B1Form = SBO.UI.B1Form;

namespace SBO.QuariFen
{
    public interface IModule
    {
        AddonData AddonData { get; }

        AddonEventFilter EventFilter { get; }

        bool ModuleLicenseCheck { get; set; }

        string ModuleProductIdentifier { get; set; }

        /// <summary>
        /// Receives the outcome of the license check as a Status value.
        /// </summary>
        void PostLicenseCheck(Status licenseStatus);
        void EventItem(B1ItemEvent pVal, B1Form eventForm);
        void EventMenu(B1MenuEvent pVal, B1Form eventForm);
        void EventPrint(B1PrintEvent pVal, B1Form eventForm);
        /// <summary>
        /// Progress bar events, like status bar events below, are passed without a form.
        /// </summary>
        void EventProgressBar(B1ProgressBarEvent pVal);
        void EventReportData(B1ReportDataEvent pVal, B1Form eventForm);
        void EventFormData(B1FormDataEvent pVal, B1Form eventForm);
        void EventRightClick(B1RightClickEvent pVal, B1Form eventForm);
        /// <summary>
        /// Status bar events carry only the text and the SAPbouiCOM message type.
        /// </summary>
        void EventStatusBar(string text, SAPbouiCOM.BoStatusBarMessageType messageType);
        void EventExternal(ExternalEvent pVal, B1Form eventForm);

        void SetupData();
        void PostStartup();
        
        void SetupFields(ref bool metadataChanges);
        void SetupUDO(ref bool metadataChanges);
        void SetupLanguageAutomatically(IModule callingModule);
        void SetupLanguage();
        void SetupMenuItems();
        void SetupTables(ref bool metadataChanges);
        void SetupKeys(ref bool metadataChanges);
        void RemoveMenuItems();
        AddonEventFilter SetupEventFilter();
        void SetupUserPermissionTree();
        List<HelpButtonEntry> SetupHelpButtons();
        FeedbackModule ReportFeedback();
        void RegisterModuleFormsAutomatically(IModule callingModule);
        /// <summary>
        /// Receives both the previous version and the running version, so an implementation can act
        /// on the step between them.
        /// </summary>
        void EventUpgrade(Version previousVersion, Version runningVersion, ref bool metadataChanges);
        void EventShutdown(bool fullShutdown);
    }
}
