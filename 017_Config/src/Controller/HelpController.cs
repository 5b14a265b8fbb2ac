/*
 * Opens the add-on's compiled HTML help file in the Windows help viewer, either at its start page
 * or at a page chosen for the form the user is on. ActivateHelp opens the general file.
 * ActivateContextSensitiveHelp first maps the form's TypeEx, and for tabbed forms its PaneLevel,
 * to a page name through GetPageFromFormType. It calls LaunchHelp only when a page was found, and
 * then marks the menu event as handled. LaunchHelp builds the path from the documentation folder,
 * counts the request and starts the viewer. It throws when the file is absent, so callers of both
 * public methods must expect that exception.
 */
using System.IO;
using Config.LRF;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;

namespace Config.Controller
{
    public static class HelpController
    {
        /// <summary>
        /// Launched through ExternalLauncher with the help file path, optionally extended with a
        /// page, as its single argument.
        /// </summary>
        private const string ChmHelpExecuteable = "hh.exe";
        /// <summary>
        /// Starts with a backslash, so the folder passed to LaunchHelp is expected without a
        /// trailing separator; "C:\Docs" becomes "C:\Docs\B1UP.chm".
        /// </summary>
        private const string ChmFilename = @"\B1UP.chm";
        /// <summary>
        /// Standard separator between a compiled help file and a page inside it, giving
        /// "C:\Docs\B1UP.chm::/Export.htm" for page "Export.htm".
        /// </summary>
        private const string ChmPageSeperator = "::/";

        /// <summary>
        /// Shared by both public entry points; path is the documentation folder and page is a topic
        /// file name, or null to open the help at its default start page.
        /// </summary>
        private static void LaunchHelp(string path, string page)
        {
            // Counted before the existence check, so a request whose file is missing still
            // increments the counter before the exception is thrown.
            Module.FeedbackHelpCount++;
            path += ChmFilename;

            if (File.Exists(path))
            {
                // Both null and empty page fall through to opening the file without a topic.
                if (!string.IsNullOrEmpty(page))
                {
                    ExternalLauncher.Run(ChmHelpExecuteable, path + ChmPageSeperator + page);
                }
                else
                {
                    ExternalLauncher.Run(ChmHelpExecuteable, path);
                }
            }
            else
            {
                // Thrown instead of launching the viewer, so the menu event in
                // ActivateContextSensitiveHelp keeps its BubbleEvent value when the file is
                // missing.
                throw new HelpNotFoundException(Translation.HelpFileNotFound);
            }
        }

        /// <summary>
        /// Opens the help file at its default page regardless of which form is active; no event
        /// state is changed.
        /// </summary>
        public static void ActivateHelp(AddonData addonData)
        {
            LaunchHelp(addonData.GetAddonDocumentationFolder(), null);
        }

        /// <summary>
        /// Only forms known to GetPageFromFormType get help here; for any other form, or a tab
        /// without a mapping, nothing is launched and pVal is left untouched so the event continues
        /// to other handlers.
        /// </summary>
        public static void ActivateContextSensitiveHelp(AddonData addonData, B1MenuEvent pVal, B1Form eventForm)
        {
            var page = GetPageFromFormType(eventForm);

            if (page != null)
            {
                LaunchHelp(addonData.GetAddonDocumentationFolder(), page);
                // Set only after LaunchHelp returned without throwing, marking the event as
                // handled so it does not bubble on to further processing.
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Returns the topic file for the form, or null when none applies; callers treat null as
        /// "no context help". The match on TypeEx is an exact, case-sensitive string comparison, so
        /// "BOY_41_Config" must keep its mixed case.
        /// </summary>
        private static string GetPageFromFormType(B1Form eventForm)
        {
            string page = null;

            switch (eventForm.TypeEx)
            {
                // These import and export forms share two topics chosen by the active tab; for
                // example TypeEx "BOY_99_IE" on PaneLevel 2 gives "Export.htm".
                case "BOY_MANDATORY_IE":
                case "BOY_IPT_IE":
                case "BOY_99_IE":
                case "BOY_99_MBIE":
                case "BOY_41_IE":
                case "BOY_40_IE":
                    // No default branch, so any pane other than 1 or 2 leaves page null and no
                    // help is opened.
                    switch (eventForm.PaneLevel)
                    {
                        case 2:
                            page = "Export.htm";
                            break;
                        case 1:
                            page = "Import.htm";
                            break;
                    }
                    break;
                case "BOY_B1UP_SWIZARD":
                    page = "ConfiguringTheAddOn.htm";
                    break;
                case "BOY_SBO_SELECTUSERS":
                    page = "UsersSelection.htm";
                    break;
                case "BOY_B1UP_USERGROUP":
                    page = "UserGroups.htm";
                    break;
                case "BOY_10_KU_CONFIG":
                    page = "AccountBalanceConfiguration.htm";
                    break;
                case "BOY_10_KONTOUDTOG":
                    page = "AccountBalanceDailyUse.htm";
                    break;
                case "BOY_BANK_CONFIG":
                case "BOY_BANK_CONFIG_TEST":
                    page = "BankInKonfiguration.htm";
                    break;
                case "BOY_BANK_IN":
                case "BOY_BANK_FEJL":
                    page = "BankInBrugAfModul.htm";
                    break;
                // Each tab of this configuration form has its own topic; pane 3 and any pane above
                // 4 are not mapped and yield null.
                case "BOY_B1UP_CONFIG":
                    switch (eventForm.PaneLevel)
                    {
                        case 1:
                            page = "B1UsabilityPackageTabPage.htm";
                            break;
                        case 2:
                            page = "B1ProductivityPackageTabPage.htm";
                            break;
                        // Pane levels are matched exactly, so the gap at 3 is not filled by the
                        // neighbouring cases.
                        case 4:
                            page = "OtherOptions.htm";
                            break;
                    }
                    break;
                case "BOY_63_03":
                    page = "B1SearchConfiguration.htm";
                    break;
                case "BOY_63_SC":
                case "BOY_63_IEF":
                    page = "B1SearchCustomization.htm";
                    break;
                case "BOY_DEFAULT_CONFIG":
                    page = "DefaultDataConfiguration.htm";
                    break;
                case "BOY_99_MBC":
                    page = "MultiButtonConfiguration.htm";
                    break;
                case "BOY_BUTTON_DL":
                    page = "DataLauncherMainWindow.htm";
                    break;
                case "BOY_BUTTON_DLADD":
                    page = "DataLauncherAddEditLines.htm";
                    break;
                case "BOY_BUTTON_DLF":
                    page = "DataLaunFuncConf.htm";
                    break;
                case "BOY_BUTTON_CONFIG":
                    page = "FunctionButtonsConfiguration.htm";
                    break;
                case "BOY_IPT_CONFIG":
                    page = "ItemPlacementToolConfiguration.htm";
                    break;
                case "BOY_24_02":
                    page = "KrakIntegrationKonfiguration.htm";
                    break;
                case "BOY_24_03":
                case "BOY_24_01":
                case "BOY_24_04":
                    page = "KrakIntegrationBrugAfModul.htm";
                    break;
                case "BOY_20_LM":
                case "BOY_20_MLM":
                case "BOY_20_FSK":
                    page = "LetterMergeDailyUse.htm";
                    break;
                case "BOY_20_LMC":
                    page = "LetterMergeConfiguration.htm";
                    break;
                case "BOY_MANDATORY_CONFIG":
                    page = "MandatoryFieldsConfiguration.htm";
                    break;
                case "BOY_23_01":
                case "BOY_23_02":
                    page = "QuickCreateDailyUse.htm";
                    break;
                case "BOY_23_BPCF":
                case "BOY_23_QCC":
                    page = "QuickCreateConfiguration.htm";
                    break;
                case "BOY_ABON_FAK":
                case "BOY_FAK_FEJL":
                case "BOY_ABON_CONFIG":
                    page = "RecurringInvoicesWizard.htm";
                    break;
                case "BOY_ABON_MAIN":
                    page = "RecurringInvoicesTemplates.htm";
                    break;
                case "BOY_ABON_HISTORY":
                case "BOY_ABON_LISTE":
                    page = "RecurringInvoicesReporting.htm";
                    break;
                case "BOY_TEMP_LOAD":
                case "BOY_TEMP_SAVE":
                    page = "TemplateSystemUseTemplates.htm";
                    break;
                case "BOY_TOOLBOX_CONFIG":
                    // Unlike the configuration form above, every pane gets a topic here: a mapped
                    // tab such as 3 gives "ToolboxDocumentsTab.htm", while an unmapped one such as
                    // 9 falls back to the general "Toolbox.htm".
                    switch (eventForm.PaneLevel)
                    {
                        case 5:
                            page = "ToolboxBankingTab.htm";
                            break;
                        case 1:
                            page = "ToolboxBusinessPartnersTab.htm";
                            break;
                        case 3:
                            page = "ToolboxDocumentsTab.htm";
                            break;
                        case 4:
                            page = "ToolboxFinancialsTab.htm";
                            break;
                        case 6:
                            page = "ToolboxHumanResourcesTab.htm";
                            break;
                        case 2:
                            page = "ToolboxItemMasterDataTab.htm";
                            break;
                        case 7:
                            page = "ToolboxUsabilityTab.htm";
                            break;
                        // Catches pane 0 and every level above 7.
                        default:
                            page = "Toolbox.htm";
                            break;
                    }
                    break;
                case "BOY_ACCF":
                    page = "AutomaticNumbers.htm";
                    break;
                case "BOY_TOOLBOX_GOTOC":
                    page = "UseGoToNewSalesDocuments.htm";
                    break;
                case "BOY_BANK_UD":
                case "BOY_BANKOUT_ERROR":
                    page = "BankOutBrugAfModul.htm";
                    break;
                case "BOY_BANKOUT_CONFIG":
                    page = "BankOutKonfiguration.htm";
                    break;
                case "BOY_40_VAL_OVR":
                case "BOY_40_CONFIG":
                    page = "B1ValidationSystem.htm";
                    break;
                case "BOY_40_ADDTAB":
                    page = "TabWizard.htm";
                    break;
                case "BOY_41_UFSCHEDULE":
                    page = "UniversalFunctionSchedules.htm";
                    break;
                case "BOY_41_FE_DFF":
                case "BOY_41_FE_LSDF":
                case "BOY_41_FE_SDF":
                    page = "UnivFuncFileExpoUFFE.htm";
                    break;
                // Panes 1 to 11 select the topic for one function kind, and any other pane falls
                // back to the general universal functions page.
                case "BOY_41_Config":
                    switch (eventForm.PaneLevel)
                    {
                        case 1:
                            page = "MustHaveSpecificValueFunction.htm";
                            break;
                        case 2:
                            page = "MessageFunction.htm";
                            break;
                        case 3:
                            page = "SQLReportFunction.htm";
                            break;
                        case 4:
                            page = "ContentCreator.htm";
                            break;
                        case 5:
                            page = "ExternalLauncherFunction.htm";
                            break;
                        case 6:
                            page = "Macro.htm";
                            break;
                        case 7:
                            page = "CrystalReport.htm";
                            break;
                        case 8:
                            page = "DynamicCodeNETSDK.htm";
                            break;
                        case 9:
                            page = "LineLoop.htm";
                            break;
                        case 10:
                            // Same topic the file export forms further up are mapped to, so both
                            // routes lead to one page.
                            page = "UnivFuncFileExpoUFFE.htm";
                            break;
                        case 11:
                            page = "UnivFuncFileImpoUFFI.htm";
                            break;
                        default:
                            page = "UniversalFunctions.htm";
                            break;
                    }
                    break;
                case "BOY_41_MAC_WIZ":
                    page = "Macro.htm";
                    break;
                // Several form types can point to one topic, so a topic rename must be applied to
                // every case that uses it.
                case "BOY_41_SQLREPORT":
                case "BOY_41_SQLREPORTVAR":
                    page = "SQLReportFunction.htm";
                    break;
                case "BOY_41_PRINTER":
                    page = "CrystalReport.htm";
                    break;
                case "BOY_EXCHANGE_CONFIG":
                    page = "ExchangeRatesConfiguration.htm";
                    break;
                case "BOY_60_AEM":
                    page = "AddAndEditMenus.htm";
                    break;
                case "BOY_63_02":
                case "BOY_63_01":
                    page = "B1Search.htm";
                    break;
                case "BOY_81_AM":
                    page = "AuthorizationManager.htm";
                    break;
                case "BOY_81_BPMDM":
                case "BOY_81_ITMMDM":
                    page = "BusiPartMastDataManaItemMastData.htm";
                    break;
                case "BOY_81_FSM":
                    page = "FormSettingsManager.htm";
                    break;
                case "BOY_81_MDMFE":
                case "BOY_81_MDMFI":
                case "BOY_81_MDMFIR":
                    page = "MetadataManager.htm";
                    break;

                case "BOY_A2_CONF":
                    page = "MakeItemsReadOnly.htm";
                    break;
                case "BOY_B1UP_HANDT":
                    page = "TroubleShootingAndHelp.htm";
                    break;
                case "BOY_B1UP_CONFIGCATE":
                case "BOY_B1UP_CONFIGOVER":
                    page = "ConfigurationCategories.htm";
                    break;
                case "BOY_B1UP_DOTNET":
                    page = "NETSnippet.htm";
                    break;
                // Unknown form types leave page at its initial null.
                default:
                    break;
            }

            // Null here makes ActivateContextSensitiveHelp skip launching and leave the menu event
            // to bubble.
            return page;
        }
    }
}
