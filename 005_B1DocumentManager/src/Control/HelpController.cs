/*
 * Opens the add-on's compiled help file at the page that belongs to the current form.
 * ActivateContextSensitiveHelp maps the form's TypeEx to a page name. Only when a page is found
 * does it launch hh.exe on B1DM.chm in the add-on's documentation folder and stop the menu event
 * from bubbling on. Forms without a page leave the event untouched. A missing help file raises
 * HelpNotFoundException.
 */
using System.IO;
using B1DocumentManager.LRF;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;

namespace B1DocumentManager.Control
{
    public static class HelpController
    {
        private const string ChmHelpExecuteable = "hh.exe";
        private const string ChmFilename = @"\B1DM.chm";
        private const string ChmPageSeperator = "::/";

        private static void LaunchHelp(string path, string page)
        {
            path += ChmFilename;
            if (File.Exists(path))
            {
                if (!string.IsNullOrEmpty(page))
                {
                    // For folder Docs and page SearchDocuments.htm the argument becomes
                    // Docs\B1DM.chm::/SearchDocuments.htm, which opens that page inside the help
                    // file.
                    ExternalLauncher.Run(ChmHelpExecuteable, path + ChmPageSeperator + page);
                }
                else
                {
                    ExternalLauncher.Run(ChmHelpExecuteable, path);
                }
            }
            else
            {
                throw new HelpNotFoundException(Translation.HelpNotFound);
            }
        }

        public static void ActivateContextSensitiveHelp(AddonData addonData, B1MenuEvent pVal, B1Form eventForm)
        {
            var page = GetPageFromFormType(eventForm);
            if (page != null)
            {
                LaunchHelp(addonData.GetAddonDocumentationFolder(), page);
                // Set only after LaunchHelp returns, so if it throws, BubbleEvent keeps its
                // previous value.
                pVal.BubbleEvent = false;
            }
        }

        private static string GetPageFromFormType(B1Form eventForm)
        {
            string page = null;

            // Several search form types share one page. An unlisted type leaves page null, and the
            // caller then does nothing.
            switch (eventForm.TypeEx)
            {
                case "BOY_95_DEFAULT":
                    page = "AdministerDefaults.htm";
                    break;
                case "BOY_ATTACH":
                    page = "AttachDocuments.htm";
                    break;
                case "BOY_95_CONFIG":
                    page = "AdministerFoldersConfiguration.htm";
                    break;
                case "BOY_95_KEYS":
                    page = "AdministerKeywordsConfiguration.htm";
                    break;
                case "BOY_95_CCF":
                    page = "AdmiCateConf.htm";
                    break;
                case "BOY_95_SEARCH":
                case "BOY_95_SISFF":
                case "BOY_95_KWF":
                    page = "SearchDocuments.htm";
                    break;
                case "BOY_TEMPL":
                    page = "TemplatesAdministration.htm";
                    break;
            }
            return page;
        }
    }
}
