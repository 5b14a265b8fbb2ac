using System.Collections.Generic;
using System.Linq;
using Config.LRF;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.DataAccess;

namespace Config.Controller
{
    /// <summary>
    /// Registers the add-on's permission tree in the company database and grants default access to
    /// ordinary users.
    /// </summary>
    public static class PermissionTreeController
    {
        /// <summary>
        /// Collects only entries that were newly added and flagged for default full access; rebuilt
        /// on every run.
        /// </summary>
        private static List<string> _permissionIdList;

        /// <summary>
        /// Parents must be added before their children, so the order of the calls below matters:
        /// moving a child above its parent would pass an unknown parent id.
        /// </summary>
        public static void CreatePermissionTree()
        {
            _permissionIdList = new List<string>();

            //B1 Usability Package
            Add("BOY_B1UP", Translation.B1UsabilityPackage, null, true);

            //B1 Usability Package -> Main Configuration
            Add("BOY_B1UP_MC", Translation.MainConfiguration, "BOY_B1UP", true, "BOY_B1UP_CONFIG");

            //B1 Usability Package -> Main Configuration Search
            Add("BOY_B1UP_MCW", Translation.MainConfiguration + " " + SboTranslation.Wizard, "BOY_B1UP", true, "BOY_B1UP_SWIZARD");

            //B1 Usability Package -> Account Balance
            Add("BOY_B1UP_AB", Translation.AccountBalance, "BOY_B1UP", true);

            //B1 Usability Package -> Account Balance -> Configuration
            Add("BOY_B1UP_AB_CONFIG", SboTranslation.Configuration, "BOY_B1UP_AB", true, "BOY_10_KU_CONFIG");

            //B1 Usability Package -> Account Balance -> Report
            Add("BOY_B1UP_AB_REPORT", SboTranslation.Report, "BOY_B1UP_AB", true, "BOY_10_KONTOUDTOG");

            //B1 Usability Package -> Add And Edit Menus
            Add("BOY_B1UP_AEM", Translation.AddAndEditMenus, "BOY_B1UP", true);

            //B1 Usability Package -> Add And Edit Menus -> Configuration
            Add("BOY_B1UP_AEM_CONFIG", SboTranslation.Configuration, "BOY_B1UP_AEM", true, "BOY_60_AEM");

            //B1 Usability Package -> Bank In
            Add("BOY_B1UP_BI", Translation.BankIn, "BOY_B1UP", true);

            //B1 Usability Package -> Bank In -> Configuration
            Add("BOY_B1UP_BI_CONFIG", SboTranslation.Configuration, "BOY_B1UP_BI", true, "BOY_BANK_IN");

            //B1 Usability Package -> Bank In -> Window
            Add("BOY_B1UP_BI_WIN", Translation.Window, "BOY_B1UP_BI", true, "BOY_BANK_IN");

            //B1 Usability Package -> Bank Out
            Add("BOY_B1UP_BO", Translation.BankOut, "BOY_B1UP", true);

            //B1 Usability Package -> Bank Out -> Configuration
            Add("BOY_B1UP_BO_CONFIG", SboTranslation.Configuration, "BOY_B1UP_BO", true, "BOY_BANKOUT_CONFIG");

            //B1 Usability Package -> Bank Out -> Window
            Add("BOY_B1UP_BO_WIN", Translation.Window, "BOY_B1UP_BO", true, "BOY_BANKOUT_CONFIG");

            //B1Up -> B1 Search
            Add("BOY_B1UP_B1S", Translation.B1Search, "BOY_B1UP", true);

            //B1Up -> B1 Search -> Result
            Add("BOY_B1UP_B1S_RS", Translation.Result, "BOY_B1UP_B1S", true, "BOY_63_02");

            //B1Up -> B1 Search -> Configuration
            Add("BOY_B1UP_B1S_CC", SboTranslation.Configuration, "BOY_B1UP_B1S", true, "BOY_63_03");

            //B1Up -> B1 Search -> Customization
            Add("BOY_B1UP_B1S_CUS", SboTranslation.Customization, "BOY_B1UP_B1S", true, "BOY_63_SC");

            //B1 Usability Package -> Default Data
            Add("BOY_B1UP_DD", Translation.DefaultData, "BOY_B1UP", true);

            //B1 Usability Package -> Default Data -> Configuration
            Add("BOY_B1UP_DD_CONFIG", SboTranslation.Configuration, "BOY_B1UP_DD", true, "BOY_DEFAULT_CONFIG");

            //B1 Usability Package -> Exchange Rates
            Add("BOY_B1UP_EX", Translation.ExchangeRates, "BOY_B1UP", true);

            //B1 Usability Package -> Exchange Rates -> Configuration
            Add("BOY_B1UP_EX_CONFIG", SboTranslation.Configuration, "BOY_B1UP_EX", true, "BOY_EXCHANGE_CONFIG");

            //B1 Usability Package -> Function Buttons
            Add("BOY_B1UP_FB", Translation.FunctionButtons, "BOY_B1UP", true);

            //B1 Usability Package -> Function Buttons -> Configuration
            Add("BOY_B1UP_FB_CONFIG", SboTranslation.Configuration, "BOY_B1UP_FB", true, "BOY_BUTTON_CONFIG");

            //B1 Usability Package -> Function Buttons -> Multi Button Configuration
            Add("BOY_B1UP_FB_MB", Translation.MultiButtonConfiguration, "BOY_B1UP_FB", true, "BOY_99_MBC");

            //B1 Usability Package -> Function Buttons -> Datalauncher
            Add("BOY_B1UP_FB_DL", Translation.Datalauncher, "BOY_B1UP_FB", true, "BOY_BUTTON_DL");

            //B1 Usability Package -> Item Placement Tool
            Add("BOY_B1UP_IPT", Translation.ItemPlacementTool, "BOY_B1UP", true);

            //B1 Usability Package -> Item Placement Tool -> Configuration
            Add("BOY_B1UP_IPT_CONFIG", SboTranslation.Configuration, "BOY_B1UP_IPT", true, "BOY_IPT_CONFIG");

            //B1 Usability Package -> KRAK integration
            Add("BOY_B1UP_KR", Translation.KrakIntegration, "BOY_B1UP", true);

            //B1 Usability Package -> KRAK integration -> Configuration
            Add("BOY_B1UP_KR_CONFIG", SboTranslation.Configuration, "BOY_B1UP_KR", true, "BOY_24_02");

            //B1 Usability Package -> Letter Merge
            Add("BOY_B1UP_LM", Translation.LetterMerge, "BOY_B1UP", true);

            //B1 Usability Package -> Letter Merge -> Configuration
            Add("BOY_B1UP_LM_C", SboTranslation.Configuration, "BOY_B1UP_LM", true, "BOY_20_LMC");

            //B1 Usability Package -> Letter Merge -> Merge
            Add("BOY_B1UP_LM_M", Translation.Merge, "BOY_B1UP_LM", true, "BOY_20_LM");

            //B1 Usability Package -> Letter Merge -> Mass merge
            Add("BOY_B1UP_LM_MM", Translation.MassMerge, "BOY_B1UP_LM", true, "BOY_20_MLM");

            //B1 Usability Package -> Letter Merge -> BP selection
            Add("BOY_B1UP_LM_BPS", Translation.BpSelection, "BOY_B1UP_LM", true, "BOY_20_FSK");

            //B1 Usability Package -> Mandatory Fields
            Add("BOY_B1UP_MF", Translation.MandatoryFields, "BOY_B1UP", true);

            //B1 Usability Package -> Mandatory Fields -> Configuration
            Add("BOY_B1UP_MF_CONFIG", SboTranslation.Configuration, "BOY_B1UP_MF", true, "BOY_MANDATORY_CONFIG");

            //B1 Usability Package -> QuickCreate
            Add("BOY_B1UP_QC", Translation.QuickCreate, "BOY_B1UP", true);

            //B1 Usability Package -> QuickCreate -> Configuration
            Add("BOY_B1UP_QC_CONFIG", SboTranslation.Configuration, "BOY_B1UP_QC", true, "BOY_23_QCC");

            //B1 Usability Package -> QuickCreate -> BP
            Add("BOY_B1UP_QC_BP", Translation.QuickCreateBusinessPartner, "BOY_B1UP_QC", true, "BOY_23_01");

            //B1 Usability Package -> QuickCreate -> Item
            Add("BOY_B1UP_QC_ITM", Translation.QuickCreateItem, "BOY_B1UP_QC", true, "BOY_23_02");

            //B1 Usability Package -> Recurring Invoices
            Add("BOY_B1UP_RI", Translation.RecurringInvoices, "BOY_B1UP", true);

            //B1 Usability Package -> Recurring Invoices -> Configuration
            Add("BOY_B1UP_RI_CONFIG", SboTranslation.Configuration, "BOY_B1UP_RI", true, "BOY_ABON_CONFIG");

            //B1 Usability Package -> Recurring Invoices -> Template
            Add("BOY_B1UP_RI_T", SboTranslation.Template, "BOY_B1UP_RI", true, "BOY_ABON_MAIN");

            //B1 Usability Package -> Recurring Invoices -> Wizard
            Add("BOY_B1UP_RI_W", SboTranslation.Wizard, "BOY_B1UP_RI", true, "BOY_ABON_FAK");

            //B1 Usability Package -> Recurring Invoices -> Report
            Add("BOY_B1UP_RI_R", SboTranslation.Report, "BOY_B1UP_RI", true, "BOY_ABON_HISTORY", "BOY_ABON_LISTE");

            //B1 Usability Package -> TemplateSystem
            Add("BOY_B1UP_TEM", Translation.TemplateSystem, "BOY_B1UP", true);

            //B1 Usability Package -> TemplateSystem -> Create
            Add("BOY_B1UP_TEM_CR", SboTranslation.Create, "BOY_B1UP_TEM", true, "BOY_TEMP_SAVE");

            //B1 Usability Package -> TemplateSystem -> Get Template
            Add("BOY_B1UP_TEM_GET", Translation.Get, "BOY_B1UP_TEM", true, "BOY_TEMP_LOAD");

            //B1 Usability Package -> Toolbox
            Add("BOY_B1UP_TB", Translation.Toolbox, "BOY_B1UP", true);

            //B1 Usability Package -> Toolbox -> Configuration
            Add("BOY_B1UP_TB_CONFIG", SboTranslation.Configuration, "BOY_B1UP_TB", true, "BOY_TOOLBOX_CONFIG");

            //B1 Usability Package -> Universal Functions
            Add("BOY_B1UP_UF", Translation.UniversalFunctions, "BOY_B1UP", true);

            //B1 Usability Package -> Universal Functions -> Configuration
            Add("BOY_B1UP_UF_CONFIG", SboTranslation.Configuration, "BOY_B1UP_UF", true, "BOY_41_Config");

            //B1 Usability Package -> Universal Functions -> Scheduler
            Add("BOY_B1UP_UF_SCHE", Translation.Scheduler, "BOY_B1UP_UF", true, "BOY_41_Config");

            //B1 Usability Package -> Validation System
            Add("BOY_B1UP_VAL", Translation.ValidationSystem, "BOY_B1UP", true);

            //B1 Usability Package -> Validation System -> Configuration
            Add("BOY_B1UP_VAL_CONFIG", SboTranslation.Configuration, "BOY_B1UP_VAL", true, "BOY_40_CONFIG");

            //B1 Usability Package -> Validation System -> Add Tab Wizard
            Add("BOY_B1UP_VAL_ADDTAB", Translation.AddTabWizard, "BOY_B1UP_VAL", true, "BOY_40_ADDTAB");

            //B1 Usability Package -> Master Data Manager
            Add("BOY_B1UP_MDM", Translation.MasterDataManager, "BOY_B1UP", false);

            //B1 Usability Package -> Master Data Manager -> Business Partner Master Data Manager
            Add("BOY_B1UP_MDM_BP", Translation.BusinessPartnerMasterDataManager, "BOY_B1UP_MDM", false, "BOY_81_BPMDM");

            //B1 Usability Package -> Master Data Manager -> Item Master Data Manager
            Add("BOY_B1UP_MDM_ITM", Translation.ItemMasterDataManager, "BOY_B1UP_MDM", false, "BOY_81_ITMMDM");

            //B1 Usability Package -> Master Data Manager -> Formsettings
            Add("BOY_B1UP_MDM_FS", Translation.FormsettingsManager, "BOY_B1UP_MDM", false, "BOY_81_FSM");

            //B1 Usability Package -> Master Data Manager -> Authorization Manager
            Add("BOY_B1UP_MDM_AU", Translation.AuthorizationManager, "BOY_B1UP_MDM", false, "BOY_81_AM");

            //B1 Usability Package -> Master Data Manager -> Meta Data Manager
            Add("BOY_B1UP_MDM_MDM", Translation.MetaDataManager, "BOY_B1UP_MDM", false, "BOY_81_MDMFE", "BOY_81_MDMFI");

            //B1 Usability Package -> Make Items Read-Only
            Add("BOY_B1UP_MIRO", Translation.MakeItemsReadOnly, "BOY_B1UP", true);

            //B1 Usability Package -> Make Items Read-Only -> Configuration
            Add("BOY_B1UP_MIRO_CONFIG", SboTranslation.Configuration, "BOY_B1UP_MIRO", false, "BOY_A2_CONF");

            //B1 Usability Package -> Category
            Add("BOY_B1UP_CATSYSTEM", SboTranslation.Category, "BOY_B1UP", true, "BOY_B1UP_CONFIGCATE");

            //B1 Usability Package -> Category -> Category Configuration
            Add(Model.PermissionTreeStructure.B1Up.Sub.Category.Sub.CategoryConfiguration, Translation.CategoryConfiguration, "BOY_B1UP_CATSYSTEM", true, "BOY_B1UP_CONFIGCATE");

            //B1 Usability Package -> Category -> Category Overview
            Add(Model.PermissionTreeStructure.B1Up.Sub.Category.Sub.CategoryOverview, Translation.CategoryOverview, "BOY_B1UP_CATSYSTEM", true, "BOY_B1UP_CONFIGOVER");

            //B1 Usability Package -> User group administration
            Add("BOY_B1UP_UG", Translation.UserGroupAdministration, "BOY_B1UP", true, "BOY_B1UP_USERGROUP");

            //B1 Usability Package -> .NET code configuration
            Add("BOY_B1UP_DOTNETCODE", Translation.DotNetSnippetConfiguration, "BOY_B1UP", true, "BOY_B1UP_DOTNET");

            //set default permissions
            if (_permissionIdList.Count != 0)
            {
                // Excludes the manager account and group 99, so those users are never granted
                // permissions by this step.
                var records = DataLayer.GetRecords("SELECT INTERNAL_K FROM OUSR WHERE USER_CODE != 'manager' AND GROUPS != '99'");
                try
                {
                    // Users are read into a list before the grant so the recordset can be closed
                    // afterwards in all cases.
                    var userIds = records.Rows.Select(row => row.GetValueAsInteger("INTERNAL_K")).ToList();

                    // Grants full access only for ids added in this run; already existing entries
                    // returned a non-zero result and are left as they are, so rerunning never
                    // overwrites permissions changed by an administrator.
                    B1PermissionTree.SetPermissionsForUsers(userIds, _permissionIdList, SAPbobsCOM.BoPermission.boper_Full);
                }
                finally
                {
                    // Closing in finally releases the recordset even when the grant throws.
                    records.Close();
                }
            }
        }

        /// <summary>
        /// Form types tie screens to this permission; several screens may share one entry, and one
        /// screen may appear under several entries.
        /// </summary>
        private static void Add(string permissionId, string name, string parent, bool defaultFullAccess, params string[] formTypes)
        {
            int operationResult = B1PermissionTree.AddUserPermission(permissionId, name, parent, formTypes);

            // A non-zero result, for example when the id already exists, means the entry is not
            // granted by default. Entries with defaultFullAccess false, such as Master Data
            // Manager, are created but left without a default grant.
            if(operationResult == 0 && defaultFullAccess)
                _permissionIdList.Add(permissionId);
        }
    }
}
