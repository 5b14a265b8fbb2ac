/*
 * Opens the compiled HTML help at the page for the form the user is on. GetPageFromFormType maps
 * the form's type to a page name. LaunchHelp then runs hh.exe on B1PRINT.chm in the add-on
 * documentation folder, pointing at that page. ActivateContextSensitiveHelp ties the two together
 * and stops the menu event only when a page was found. A form with no mapped page gets no help
 * here, and the event keeps bubbling.
 */
using System.IO;
using System.Windows.Forms;
using B1Print.Model;
using B1Print.View;
using Elderix.Utilities;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;

namespace B1Print.Control
{
    public static class HelpController
    {
        private const string ChmHelpExecuteable = "hh.exe";
        private const string ChmFilename = @"\B1PRINT.chm";
        private const string ChmPageSeperator = "::/";

        /// <summary>
        /// ChmFilename starts with a backslash, so path is expected to be the folder name without a
        /// trailing separator.
        /// </summary>
        private static void LaunchHelp(string path, string page)
        {
            path += ChmFilename;

            if (File.Exists(path))
            {
                // With a page, the argument becomes file::/page, for example
                // ...\B1PRINT.chm::/PrintAction.htm. Without one, only the file is passed.
                if (!string.IsNullOrEmpty(page))
                    ExternalLauncher.Run(ChmHelpExecuteable, path + ChmPageSeperator + page);
                else
                    ExternalLauncher.Run(ChmHelpExecuteable, path);
            }
            else
            {
                // A missing file raises HelpNotFoundException instead of launching anything.
                throw new HelpNotFoundException(LRF.Translation.HelpNotFound);
            }
        }

        public static void ActivateContextSensitiveHelp(AddonData addonData, B1MenuEvent pVal, B1Form eventForm)
        {
            string helpPage = GetPageFromFormType(eventForm);
            if (helpPage != null)
            {
                LaunchHelp(addonData.GetAddonDocumentationFolder(), helpPage);
                // Set only after a successful launch; if LaunchHelp throws, BubbleEvent is left
                // unchanged.
                pVal.BubbleEvent = false;
            }
        }

        private static string GetPageFromFormType(B1Form eventForm)
        {
            string retVal = null;

            // Unlisted form types fall through and return null, which tells the caller there is no
            // help page.
            switch (eventForm.TypeEx)
            {
                case "BOY_85_SWIZARD":
                    retVal = "StartupWizard.htm";
                    break;
                case "BOY_85_ACCTBAL":
                case "SBO_85_PROP":
                case "BOY_95_ABPRE":
                    retVal = "BPAccountBalancePrinting.htm";
                    break;
                case "BOY_85_REPORT_ACTION":
                    // The form's pane level is cast to ReportActionType to pick the page, and a
                    // value with no case falls back to ReportActions.htm.
                    var reportActionType = (ReportActionType) eventForm.PaneLevel;
                    switch (reportActionType)
                    {
                        case ReportActionType.ShowReport:
                            retVal = "ShowAction.htm";
                            break;
                        case ReportActionType.PrintReport:
                            retVal = "PrintAction.htm";
                            break;
                        case ReportActionType.SaveReport:
                            retVal = "SaveAction.htm";
                            break;
                        case ReportActionType.EmailReport:
                            retVal = "EmailAction.htm";
                            break;
                        case ReportActionType.MultipleActions:
                            retVal = "MultipleAction.htm";
                            break;
                        case ReportActionType.SqlAction:
                            retVal = "SqlAction.htm";
                            break;
                        default:
                            retVal = "ReportActions.htm";
                            break;
                    }
                    break;
                case "BOY_85_STMPMANAGER":
                case "BOY_85_EXCHANGECONFIG":
                    retVal = "EmailAction.htm";
                    break;
                case "BOY_85_REP_CONFIG":
                    retVal = "ReportConfiguration.htm";
                    break;
                case "BOY_85_REP_DEF":
                    retVal = "ReportDefinitions.htm";
                    break;
                case "BOY_85_REP_SEL":
                case "BOY_85_SEL_ORD_ADM":
                    retVal = "MakingBPSelections.htm";
                    break;
                case "BOY_85_SEL_PRINTER":
                    retVal = "PrintAction.htm";
                    break;
                case "BOY_85_DEL_LOG":
                    retVal = "DeliveryLog.htm";
                    break;
                case "BOY_85_CDPC":
                    retVal = "MassDeliveryConfiguration.htm";
                    break;
                case "BOY_85_CDPRINT":
                case "BOY_85_CDPPF":
                    retVal = "MassDelivery.htm";
                    break;
                case "BOY_85_SFPRINT":
                    retVal = "ScheduleConfiguration.htm";
                    break;
            }

            return retVal;
        }
    }
}
