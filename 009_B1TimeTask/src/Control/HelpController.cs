using System.IO;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;

namespace B1TimeTask.Control
{
    /// <summary>
    /// Help controller
    /// </summary>
    public static class HelpController
    {
        /// <summary>
        /// Help launching executable name
        /// </summary>
        private const string ChmHelpExecuteable = "hh.exe";

        /// <summary>
        /// Filename of the chm file
        /// </summary>
        private const string ChmFilename = @"\B1TT.chm";

        /// <summary>
        /// Seperator between the chmFile
        /// </summary>
        private const string ChmPageSeperator = "::/";

        /// <summary>
        /// Launches the add-ons chm help file
        /// </summary>
        /// <param name="path">Path to the help file</param>
        /// <param name="page">Specific page in the help file</param>
        private static void LaunchHelp(string path, string page)
        {
            // ChmFilename starts with a backslash, so path must be a folder without a trailing
            // separator; a trailing one gives a doubled separator.
            path += ChmFilename;

            // Only checks that the file exists; failure to start the viewer is not handled here.
            if (File.Exists(path))
            {
                //Start help
                if (!string.IsNullOrEmpty(page))
                {
                    // The "::/" separator addresses a page inside the compiled help file, for
                    // example "C:\Docs\B1TT.chm::/Task.htm".
                    ExternalLauncher.Run(ChmHelpExecuteable, path + ChmPageSeperator + page);
                }
                else
                {
                    // With no page the help file opens at its default page.
                    ExternalLauncher.Run(ChmHelpExecuteable, path);
                }
            }
            else
            {
                //A file has been deleted or moved
                throw new HelpNotFoundException(LRF.Translation.HelpNotFound);
            }
        }

        /// <summary>
        /// Activates the context sensitive help depending on the UI stream
        /// </summary>
        /// <param name="addonData">AddOn data</param>
        /// <param name="pVal">MenuEvent</param>
        /// <param name="eventForm">Help requested for this form</param>
        public static void ActivateContextSensitiveHelp(AddonData addonData, B1MenuEvent pVal, B1Form eventForm)
        {
            //Matches a help page for the form - null if none matches
            string pageToOpen = GetPageFromFormType(eventForm);

            // Forms without a mapped page leave the event bubbling, so the standard help still
            // handles them.
            if (pageToOpen != null)
            {
                // Throws HelpNotFoundException when the help file is missing; that happens before
                // BubbleEvent is set, so the event is still bubbling when the exception
                // propagates.
                LaunchHelp(addonData.GetAddonDocumentationFolder(), pageToOpen);

                //No other help forms may be opened
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Gets the specific help page available for a specific form type
        /// </summary>
        /// <param name="eventForm">B1 Form</param>
        /// <returns>Name and extension of help page available as chm help, null if none is found</returns>
        private static string GetPageFromFormType(B1Form eventForm)
        {
            string pageToOpen = null;

            // Matching on TypeEx is exact and case sensitive; an unlisted form type returns null.
            switch (eventForm.TypeEx)
            {
                case "BOY_38_BILL_WIZ":
                    {
                        //Billing wizard
                        pageToOpen = ("BillingWizard.htm");

                        break;
                    }
                case "BOY_38_CONFIG":
                    {
                        //Configuration menu
                        pageToOpen = "Configuration.htm";

                        break;
                    }
                case "BOY_TIME_CHOOSE":
                    {
                        //Overview menu
                        pageToOpen = ("GridOverview.htm");

                        break;
                    }
                // Both overview forms share the same help page.
                case "BOY_TASK_CHOOSE":
                    {
                        //Overview menu
                        pageToOpen = ("GridOverview.htm");

                        break;
                    }
                case "BOY_38_TASK":
                    {
                        //New task
                        pageToOpen = ("Task.htm");

                        break;
                    }
                case "BOY_38_TT_CONF":
                    {
                        //task type setup menu
                        pageToOpen = "TaskTypeSetup.htm";

                        break;
                    }
                // The task wizard shares the help page of the task form.
                case "BOY_38_TASK_WIZ":
                    {
                        //New task
                        pageToOpen = ("Task.htm");

                        break;
                    }
                case "BOY_38_TIMEREG":
                    {
                        //New time registration
                        pageToOpen = ("TimeRegistration.htm");

                        break;
                    }
                case "BOY_38_WEEK":
                    {
                        //Worksheet week
                        pageToOpen = ("WorksheetWeek.htm");

                        break;
                    }
                case "BOY_WORKWEEK":
                    {
                        //Standard work week
                        pageToOpen = ("SetupStandardWorkHours.htm");

                        break;
                    }
            }

            return pageToOpen;
        }
    }
}
