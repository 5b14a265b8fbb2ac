/*
 * Holds string identifiers as compile-time constants, grouped in nested structs so callers write
 * paths such as Tables.Toolbox.Fields.UseAutoBpNumber. MenuItems gathers menu identifiers, while
 * Tables puts table identifiers under Uid and field identifiers under nested Fields structs. No
 * struct holds instance state, so nothing needs creating and no call order applies. Every value is
 * const, so C# copies it into each referencing assembly at compile time, and editing a value means
 * rebuilding those assemblies too.
 */
namespace Toolbox
{
  /// <summary>
  /// Every value here shares one prefix, and Configuration equals Tables.Toolbox.Uid, so both names
  /// resolve to the same string.
  /// </summary>
  public struct MenuItems
  {
    public const string Configuration = "BOY_TOOLBOX_CONFIG";
		public const string AddressCopySystemImport = "BOY_TOOLBOX_ADSI";
    public const string AddressCopySystemExport = "BOY_TOOLBOX_ADSE";
    public const string ConfigurationBp = "BOY_TOOLBOX_CONFIG_BP";
    public const string ConfigurationItem = "BOY_TOOLBOX_CONFIG_ITM";
    public const string ConfigurationDocument = "BOY_TOOLBOX_CONFIG_DOC";
    public const string ConfigurationPayments = "BOY_TOOLBOX_CONFIG_PAY";
    public const string ConfigurationEmployee = "BOY_TOOLBOX_CONFIG_EMP";
    public const string ConfigurationFinancials = "BOY_TOOLBOX_CONFIG_FI";
  }

  /// <summary>
  /// Entries with a Uid carry a table identifier beside their Fields, while BusinessPartner,
  /// Employees, Items and SalesEmployees carry Fields only.
  /// </summary>
  public struct Tables
  {
    public struct AutoCodeBpConfiguration
    {
      public const string Uid = "BOY_TOOLBOX_ACBC";

      public struct Fields
      {
        /// <summary>
        /// Same string as AutoCodeImdConfiguration.Fields.Ignore, so which table it belongs to
        /// comes only from the enclosing struct's Uid.
        /// </summary>
        public const string Ignore = "BOY_IGNORE";
      }
    }

    public struct AutoCodeImdConfiguration
    {
      public const string Uid = "BOY_TOOLBOX_ACIC";

      public struct Fields
      {
				public const string Ignore = "BOY_IGNORE";
      }
    }

    public struct BusinessPartner
    {
      public struct Fields
      {
        /// <summary>
        /// The identical value is repeated under Employees and Items, so a change here has to be
        /// made in all three to keep them matching.
        /// </summary>
        public const string HideFromLists = "BOY_TB_0";
      }
    }

		public struct Employees
		{
			public struct Fields
			{
        public const string HideFromLists = "BOY_TB_0";
			}
		}

    public struct Items
    {
      public struct Fields
      {
        public const string HideFromLists = "BOY_TB_0";
      }
    }

		public struct SalesEmployees
		{
			public struct Fields
			{
				public const string B1Username = "BOY_50_BRKO";
			}
		}

    public struct Toolbox
    {
      /// <summary>
      /// Same string as MenuItems.Configuration, so the configuration menu entry and this table
      /// share one identifier.
      /// </summary>
      public const string Uid = "BOY_TOOLBOX_CONFIG";

      public struct Fields
      {
        /// <summary>
        /// Values in this struct are distinct strings; adding one with a duplicate value would
        /// still compile but make two names refer to the same field.
        /// </summary>
        public const string UseUpdateOpenItems = "BOY_OPEN";
        public const string UsePaymentMeansInConfig = "BOY_BETM";
        public const string UsePaymentMeansOutConfig = "BOY_UBET";
				public const string PaymMeansInDefaultTab = "BOY_BTAB";
				public const string PaymMeansOutDefaultTab = "BOY_UTAB";
				public const string PaymentMeansInAccount = "BOY_BACT";
				public const string PaymentMeansOutAccount = "BOY_OACT";
        public const string UseGoToNewItem = "BOY_GTA";
				public const string GoToNewCtrlItemTrigger = "BOY_GTAC";
        public const string UseGoToNewBp = "BOY_GTF";
				public const string GoToNewCtrlBpTrigger = "BOY_GTFC";
        public const string UseGoToNewEmployee = "BOY_GTE";
				public const string GoToNewCtrlEmpTrigger = "BOY_GTEC";
        public const string UseOpenWebsite = "BOY_WEB";
        public const string UseAutoZipCodes = "BOY_ZIP";
        public const string UseAutoBpNumber = "BOY_AFP";
        public const string UseAutoItemNumber = "BOY_AART";
        public const string UseSaleToPurchase = "BOY_STP";
        public const string UsePasswordGenerator = "BOY_PW";
        public const string UseAltEnterDoc = "BOY_ENT";	      
        public const string UseAltEnterJournal = "BOY_ENTJ";
        
        public const string ShowPasswordGeneratorBtn = "BOY_PWB";
        public const string PasswordLenght = "BOY_PWL";
        public const string ShowWebsiteButton = "BOY_WEBB";
        public const string UseLineSearch = "BOY_LINE";
        public const string UseAdvancedEditor = "BOY_UAE";
				public const string UseDefaultJournalSeries = "BOY_DJES";
				public const string UseJournalSeries = "BOY_JES";
				public const string DefaultMainmenuFolder = "BOY_DMF";
				public const string DefaultFormsettingFolder = "BOY_DFF";
				public const string UseBpFlags = "BOY_BPFL";
				public const string UseDocumentFlags = "BOY_DOFL";
        public const string UseJournalRemark = "BOY_JR";
        public const string JournalRemarkTemplate = "BOY_JRS";
        public const string AddressCopySystem = "BOY_AD";
        public const string ChartOfAccountPrint = "BOY_COAP";
        public const string EmailButton = "BOY_EMB";
				public const string UpdateSoPaymentTerms = "BOY_UPT";
				public const string ValidFederalTaxIdCheck = "BOY_VFC";
        public const string StartInNameBp = "BOY_SINB";
        public const string StartInDescriptionItem = "BOY_SIDI";
        public const string StartInNameDocs = "BOY_SIND";
        public const string StartInNameBank = "BOY_SINK";
        public const string UseAutomaticSumIn = "BOY_ATSI";
        public const string UseAutomaticSumOut = "BOY_ATSO";
				public const string HideFromListsBp = "BOY_HIDB";
				public const string ShowOnlyCurrentUserBPs = "BOY_SOBP";
				public const string HideFromListsItems = "BOY_HIDI";
				public const string HideFromListsEmployee = "BOY_HIDE";
				public const string UseGoToNewPurchase = "BOY_GTNP";
				public const string UseGoToNewSales = "BOY_GTNS";
				public const string UseQueryEnchancer = "BOY_UQE";
				/// <summary>
				/// These values add an S to those of UseGoToNewSales and UseGoToNewPurchase, so
				/// keep both pairs distinct when editing either.
				/// </summary>
				public const string GoToNewSalesFormTypes = "BOY_GTNSS";
				public const string GoToNewPurchaseFormTypes = "BOY_GTNPS";
				/// <summary>
				/// Mandatory settings come in pairs, a Use flag and a matching Type field, for
				/// contact person, bill-to and ship-to.
				/// </summary>
				public const string UseMandatoryContactPerson = "BOY_UMCP";
				public const string MandatoryContactPersonType = "BOY_MCPT";
				public const string UseMandatoryBillTo = "BOY_UMBT";
				public const string MandatoryBillToType = "BOY_MBTT";
				public const string UseMandatoryShipTo = "BOY_UMST";
				public const string MandatoryShipToType = "BOY_MBST";
				public const string UseOpenCloseRemarks = "BOY_UOCR";
				/// <summary>
				/// BpLeadSql, BpCustomerSql and BpSupplierSql share the BOY_SBP stem and differ
				/// only in their final letter.
				/// </summary>
				public const string BpLeadSql = "BOY_SBPL";
				public const string BpCustomerSql = "BOY_SBPC";
				public const string BpSupplierSql = "BOY_SBPS";
				public const string ItemSql = "BOY_SIM";
      }
    }
  }
}
