/*
 * Groups permission UID strings into nested structs, so that a path such as
 * PermissionTreeStructure.B1Up.Sub.AccountBalance.Sub.Config reads as a position in a tree. Each
 * module struct holds its own Uid and usually a nested Sub struct with its child permissions. The
 * structs have no instance members, so they serve only as named containers reached through the
 * type name. Every value starts with the root B1Up.Uid, and no two values in the file are equal.
 */
namespace Config.Model
{
  public struct PermissionTreeStructure
  {
    /// <summary>
    /// B1Up.Uid is the root. Each module UID below starts with this value plus an underscore.
    /// </summary>
    public struct B1Up
    {
      public const string Uid = "BOY_B1UP";
      public struct Sub
      {
        public struct Category
        {
          /// <summary>
          /// Here the child UIDs do not start with the parent Uid: CATSYSTEM is the parent and
          /// CATCONFIG and CATOVERVIEW are the children, all directly under the root prefix.
          /// </summary>
          public const string Uid = "BOY_B1UP_CATSYSTEM";
          public struct Sub
          {
            /// <summary>
            /// These two are static string fields rather than const. They can be reassigned at run
            /// time, and C# does not allow them in case labels or attribute arguments, unlike every
            /// other value here.
            /// </summary>
            public static string CategoryConfiguration = "BOY_B1UP_CATCONFIG";
            public static string CategoryOverview = "BOY_B1UP_CATOVERVIEW";
          }
        }

        public struct AccountBalance
        {
          /// <summary>
          /// The usual pattern is the module Uid plus a suffix. For example, BOY_B1UP_AB becomes
          /// BOY_B1UP_AB_CONFIG and BOY_B1UP_AB_REPORT.
          /// </summary>
          public const string Uid = "BOY_B1UP_AB";
          public struct Sub
          {
            public const string Config = "BOY_B1UP_AB_CONFIG";
            public const string Report = "BOY_B1UP_AB_REPORT";
          }
        }

        public struct AddAndEditMenus
        {
          public const string Uid = "BOY_B1UP_AEM";
          public struct Sub
          {
            public const string Config = "BOY_B1UP_AEM_CONFIG";
          }
        }
        
        public struct B1Search
        {
          public const string Uid = "BOY_B1UP_B1S";

          public struct Sub
          {
            /// <summary>
            /// The configuration child ends in _CC here, not _CONFIG as in most other modules.
            /// </summary>
            public const string Config = "BOY_B1UP_B1S_CC";
            public const string Customization = "BOY_B1UP_B1S_CUS";
            public const string Result = "BOY_B1UP_B1S_RS";
          }
        }

        public struct BankIn
        {
          public const string Uid = "BOY_B1UP_BI";

          public struct Sub
          {
            public const string Config = "BOY_B1UP_BI_CONFIG";
            public const string Window = "BOY_B1UP_BI_WIN";
          }
        }

        public struct BankOut
        {
          public const string Uid = "BOY_B1UP_BO";

          public struct Sub
          {
            public const string Config = "BOY_B1UP_BO_CONFIG";
            public const string Window = "BOY_B1UP_BO_WIN";
          }
        }
        
        public struct DefaultData
        {
          public const string Uid = "BOY_B1UP_DD";
          public struct Sub
          {
            public const string Config = "BOY_B1UP_DD_CONFIG";
          }
        }

        /// <summary>
        /// DotNetCode defines only its own Uid and no Sub struct with children.
        /// </summary>
        public struct DotNetCode
        {
          public const string Uid = "BOY_B1UP_DOTNETCODE";
        }

        public struct ExchangeRates
        {
          public const string Uid = "BOY_B1UP_EX";
          public struct Sub
          {
            public const string Config = "BOY_B1UP_EX_CONFIG";
          }
        }

        public struct FunctionButtons
        {
          public const string Uid = "BOY_B1UP_FB";

          public struct Sub
          {
            public const string Config = "BOY_B1UP_FB_CONFIG";
            public const string Datalauncher = "BOY_B1UP_FB_DL";
            public const string MultiButton = "BOY_B1UP_FB_MB";
          }
        }

        public struct ItemPlacementTool
        {
          public const string Uid = "BOY_B1UP_IPT";
          public struct Sub
          {
            public const string Config = "BOY_B1UP_IPT_CONFIG";
          }
        }

        public struct KrakIntegration
        {
          public const string Uid = "BOY_B1UP_KR";
          public struct Sub
          {
            public const string Config = "BOY_B1UP_KR_CONFIG";
          }
        }

        public struct LetterMerge
        {
          public const string Uid = "BOY_B1UP_LM";

          public struct Sub
          {
            /// <summary>
            /// LetterMerge shortens its configuration suffix to _C.
            /// </summary>
            public const string Config = "BOY_B1UP_LM_C";
            public const string Merge = "BOY_B1UP_LM_M";
            public const string Massmerge = "BOY_B1UP_LM_MM";
            public const string BPselection = "BOY_B1UP_LM_BPS";
          }
        }

        public struct MainConfiguration
        {
          public const string Uid = "BOY_B1UP_MC";
          /// <summary>
          /// Wizard sits next to Uid instead of inside a Sub struct. Its value is the parent Uid
          /// with W appended directly, with no underscore.
          /// </summary>
          public const string Wizard = "BOY_B1UP_MCW";
        }

        public struct MakeItemsReadOnly
        {
          public const string Uid = "BOY_B1UP_MIRO";

          public struct Sub
          {
            public const string Config = "BOY_B1UP_MIRO_CONFIG";
          }
        }
        
        public struct MandatoryFields
        {
          public const string Uid = "BOY_B1UP_MF";

          public struct Sub
          {
            public const string Config = "BOY_B1UP_MF_CONFIG";
          }
        }

        public struct MasterDataManager
        {
          public const string Uid = "BOY_B1UP_MDM";
          public struct Sub
          {
            public const string BusinessPartnerMasterDataManager = "BOY_B1UP_MDM_BP";
            public const string ItemMasterDataManager = "BOY_B1UP_MDM_ITM";
            public const string FormsettingsManager = "BOY_B1UP_MDM_FS";
            public const string AuthorizationManager = "BOY_B1UP_MDM_AU";
            /// <summary>
            /// The MetaDataManager child repeats the module abbreviation, giving BOY_B1UP_MDM_MDM.
            /// </summary>
            public const string MetaDataManager = "BOY_B1UP_MDM_MDM";
          }
        }

        public struct QuickCreate
        {
          public const string Uid = "BOY_B1UP_QC";
          public struct Sub
          {
            public const string Config = "BOY_B1UP_QC_CONFIG";
            public const string QuickCreateBpWindow = "BOY_B1UP_QC_BP";
            public const string QuickCreateItmWindow = "BOY_B1UP_QC_ITM";
          }
        }

        public struct RecurringInvoices
        {
          public const string Uid = "BOY_B1UP_RI";

          public struct Sub
          {
            /// <summary>
            /// RecurringInvoices uses one-letter suffixes for its three children: _T, _W and _R.
            /// </summary>
            public const string Template = "BOY_B1UP_RI_T";
            public const string Wizard = "BOY_B1UP_RI_W";
            public const string Report = "BOY_B1UP_RI_R";
          }
        }

        public struct TemplateSystem
        {
          public const string Uid = "BOY_B1UP_TEM";
          public struct Sub
          {
            /// <summary>
            /// TemplateSystem has no configuration child; its children are GET and CR.
            /// </summary>
            public const string Get = "BOY_B1UP_TEM_GET";
            public const string Create = "BOY_B1UP_TEM_CR";
          }
        }

        public struct Toolbox
        {
          public const string Uid = "BOY_B1UP_TB";
          public struct Sub
          {
            public const string Config = "BOY_B1UP_TB_CONFIG";
          }
        }

        public struct UniversalFunctions
        {
          public const string Uid = "BOY_B1UP_UF";

          public struct Sub
          {
            public const string Config = "BOY_B1UP_UF_CONFIG";
            public const string Schedule = "BOY_B1UP_UF_SCHE";
          }
        }

        public struct UserGroups
        {
          /// <summary>
          /// UserGroups, like DotNetCode, defines only its Uid.
          /// </summary>
          public const string Uid = "BOY_B1UP_UG";
        }
        
        public struct ValidationSystem
        {
          public const string Uid = "BOY_B1UP_VAL";

          public struct Sub
          {
            /// <summary>
            /// ValidationSystem is the last module. A new module needs a UID that differs from
            /// every value above.
            /// </summary>
            public const string Config = "BOY_B1UP_VAL_CONFIG";
            public const string AddTab = "BOY_B1UP_VAL_ADDTAB";
          }
        }
      }
    }
  }
}
