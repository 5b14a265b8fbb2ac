using System;
using System.IO;
using B1MailChimp.LRF; // DO NOT CHANGE
using B1MailChimp.View;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;

namespace B1MailChimp.Control {

    /// <summary>
    /// Control Class for the Helpfile
    /// </summary>
    public static class HelpController {
        #region Consts

        /// <summary>
        /// Seperator to access pages in the chm file
        /// </summary>
        private const string ChmPageSeperator = "::/";

        /// <summary>
        /// ExeName for helping
        /// </summary>
        private const string ChmHelpExecuteable = "hh.exe";

        /// <summary>
        /// Chmfilename
        /// </summary>
        private const string ChmFilename = @"\B1MAILCHIMP.chm";

        #endregion
        #region Methods

        /// <summary>
        /// Launches Help
        /// </summary>
        /// <param name="path">Path to look for the chm file, without filename!</param>
        /// <param name="page">Page to look for in the chm file</param>
        private static void LaunchHelp(string path, string page) {
            // The path must end without a separator, because the filename constant begins with a
            // backslash.
            path += ChmFilename;
            if (File.Exists(path)) {
                if (!string.IsNullOrEmpty(page)) {
                    // The "::/" separator tells hh.exe to open that page inside the chm file, for
                    // example "…\B1MAILCHIMP.chm::/Configuration.htm".
                    ExternalLauncher.Run(ChmHelpExecuteable, path + ChmPageSeperator + page);
                } else {
                    ExternalLauncher.Run(ChmHelpExecuteable, path);
                }
            } else {
                throw new HelpNotFoundException(Translation.HelpNotFound);
            }
        }

        /// <summary>
        /// Launches context sensitve help
        /// </summary>
        /// <param name="addonData">Addondata</param>
        /// <param name="pVal">BusinessOne MenuEvent Object</param>
        /// <param name="eventForm">Form which loads the event</param>
        public static void ActivateContextSensitiveHelp(AddonData addonData, B1MenuEvent pVal, B1Form eventForm) {
            string page = GetPageFromFormType(eventForm);
            if (page != null) {
                LaunchHelp(addonData.GetAddonDocumentationFolder(), page);
                // Default help is suppressed only when a page for this form type is known; other
                // forms fall through to the standard help.
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Gets the Page from the FormType
        /// </summary>
        /// <param name="eventForm">EventForm</param>
        /// <returns>Page to open</returns>
        private static string GetPageFromFormType(B1Form eventForm) {
            string page = null;

            // Form types without a case here return null, and then no add-on help is opened.
            switch (eventForm.TypeEx) {
                case ConfigurationForm.FormType:
                    page = "Configuration.htm";
                    break;
                case "BOY_18_ADDSUB":
                    page = "MassAdd.htm";
                    break;
                case "BOY_18_PROF":
                    page = "SingleAdd.htm";
                    break;
                case "BOY_18_REPORT":
                    page = "Reports.htm";
                    break;
            }

            return page;
        }

        #endregion
    }
}
