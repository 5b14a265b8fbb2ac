// Stand-in for the enumerations of the ERP client's DI API (SAPbobsCOM): only the members the add-on uses.
// Values that reach the database (object type codes, field types and sub types, card types) are the
// codes stored in the client's tables.
namespace SAPbobsCOM
{
    public enum BoObjectTypes
    {
        oChartOfAccounts = 1, oBusinessPartners = 2, oBanks = 3, oItems = 4, oVatGroups = 5, oPriceLists = 6,
        oSpecialPrices = 7, oItemProperties = 8, oUsers = 12, oInvoices = 13, oCreditNotes = 14,
        oDeliveryNotes = 15, oReturns = 16, oOrders = 17, oPurchaseInvoices = 18, oPurchaseCreditNotes = 19,
        oPurchaseDeliveryNotes = 20, oPurchaseReturns = 21, oPurchaseOrders = 22, oQuotations = 23,
        oIncomingPayments = 24, oJournalVouchers = 28, oJournalEntries = 30, oStockTaking = 31, oContacts = 33,
        oCreditCards = 36, oCurrencies = 37, oPaymentTermsTypes = 40, oBankPages = 42, oManufacturers = 43,
        oVendorPayments = 46, oLandedCostsCodes = 48, oShippingTypes = 49, oLengthMeasures = 50,
        oWeightMeasures = 51, oItemGroups = 52, oSalesPersons = 53, oCustomsGroups = 56, oChecksforPayment = 57,
        oInventoryGenEntry = 59, oInventoryGenExit = 60, oWarehouses = 64, oCommissionGroups = 65,
        oProductTrees = 66, oStockTransfer = 67, oWorkOrders = 68, oCreditPaymentMethods = 70,
        oCreditCardPayments = 71, oAlternateCatNum = 73, oBudget = 77, oBudgetDistribution = 78, oMessages = 81,
        oBudgetScenarios = 91, oUserDefaultGroups = 93, oSalesOpportunities = 97, oSalesStages = 101,
        oActivityTypes = 103, oActivityLocations = 104, oDrafts = 112, oDeductionTaxHierarchies = 116,
        oDeductionTaxGroups = 117, oAdditionalExpenses = 125, oSalesTaxAuthorities = 126,
        oSalesTaxAuthoritiesTypes = 127, oSalesTaxCodes = 128, oQueryCategories = 134,
        oFactoringIndicators = 138, oPaymentsDrafts = 140, oAccountSegmentations = 142,
        oAccountSegmentationCategories = 143, oWarehouseLocations = 144, oForms1099 = 145,
        oInventoryCycles = 146, oWizardPaymentMethods = 147, oBPPriorities = 150, oDunningLetters = 151,
        oUserFields = 152, oUserTables = 153, oPickLists = 156, oPaymentRunExport = 158, oUserQueries = 160,
        oMaterialRevaluation = 162, oCorrectionPurchaseInvoice = 163, oCorrectionPurchaseInvoiceReversal = 164,
        oCorrectionInvoice = 165, oCorrectionInvoiceReversal = 166, oContractTemplates = 170,
        oEmployeesInfo = 171, oCustomerEquipmentCards = 176, oWithholdingTaxCodes = 178,
        oBillOfExchangeTransactions = 182, oKnowledgeBaseSolutions = 189, oServiceContracts = 190,
        oServiceCalls = 191, oUserKeys = 193, oQueue = 194, oSalesForecast = 198, oTerritories = 200,
        oIndustries = 201, oProductionOrders = 202, oDownPayments = 203, oPurchaseDownPayments = 204,
        oPackagesTypes = 205, oUserObjectsMD = 206, oTeams = 211, oRelationships = 212,
        oUserPermissionTree = 214, oActivityStatus = 217, oChooseFromList = 218, oFormattedSearches = 219,
        oAttachments2 = 221, oUserLanguages = 223, oMultiLanguageTranslations = 224,
        oDynamicSystemStrings = 229, oHouseBankAccounts = 231, oBusinessPlaces = 247, oLocalEra = 250,
        oNotaFiscalCFOP = 258, oNotaFiscalCST = 259, oNotaFiscalUsage = 260, oClosingDateProcedure = 261,
        oBARCodes = 1470000062, oPurchaseQuotations = 540000006, oSalesTaxInvoice = 280, oPurchaseTaxInvoice = 281,
        BoRecordset = 300, BoBridge = 305
    }

    public enum BoSuppLangs
    {
        ln_English = 3, ln_Spanish = 4, ln_German = 9, ln_Danish = 11, ln_Norwegian = 12, ln_French = 22,
        ln_Swedish = 5
    }


    public enum BoFieldTypes { db_Alpha = 0, db_Memo = 1, db_Numeric = 2, db_Date = 3, db_Float = 4 }

    /// <summary>Sub types are stored in CUFD.EditType as their character code.</summary>
    public enum BoFldSubTypes
    {
        st_None = 0, st_Address = 63, st_Phone = 35, st_Time = 84, st_Rate = 82, st_Sum = 83, st_Price = 80,
        st_Quantity = 81, st_Percentage = 37, st_Measurement = 77, st_Link = 66, st_Image = 73
    }

    public enum BoYesNoEnum { tNO = 0, tYES = 1 }

    public enum BoUTBTableType
    {
        bott_NoObject = 0, bott_MasterData = 1, bott_MasterDataLines = 2, bott_Document = 3,
        bott_DocumentLines = 4, bott_NoObjectAutoIncrement = 5
    }

    public enum BoUDOObjType { boud_MasterData = 1, boud_Document = 3 }

    /// <summary>Stored in OCRD.CardType as 'C', 'S' or 'L' (CardTypes).</summary>
    public enum BoCardTypes { cCustomer = 0, cSupplier = 1, cLid = 2 }

    public enum BoWfTransOpt { wf_RollBack = 0, wf_Commit = 1 }

    public enum BoPermission
    {
        boper_Full = 0, boper_ReadOnly = 1, boper_None = 2, boper_Read = 3, boper_ReadAndAdd = 4,
        boper_FullWrite = boper_Full, boper_Write = 6, boper_NA = 7, boper_Ok_Cancel = 8
    }

    public enum BoUPTOptions { bou_FullReadNone = 0, bou_FullNone = 1 }

    public enum BoDataServerTypes
    {
        dst_MSSQL = 1, dst_DB_2 = 2, dst_SYBASE = 3, dst_MSSQL2005 = 4, dst_MAXDB = 5, dst_MSSQL2008 = 6,
        dst_MSSQL2012 = 7, dst_MSSQL2014 = 8, dst_HANADB = 9
    }

    public enum BoActivities { cn_Conversation = 0, cn_Meeting = 1, cn_Task = 2, cn_Note = 3, cn_Other = 4 }

    public enum BoDurations { du_Seconds = 0, du_Minuts = 1, du_Hours = 2, du_Days = 3 }

    public enum BoVatStatus { vLiable = 'Y', vExempted = 'N', vEC = 'E' }

    public enum RecordsetXMLModeEnum { rxmData = 0, rxmSchema = 1 }

    public enum SeriesServiceDataInterfaces { ssdiDocumentTypeParams = 0, ssdiSeries = 1 }

    // Enums stored as a one-letter code in their column carry that letter's character code as value.
    public enum BoStatus { bost_Open = 'O', bost_Close = 'C', bost_Paid = 'P', bost_Delivered = 'D' }
    /// <summary>
    /// The DI API itself numbers BoDocumentTypes from zero (dDocument_Items 0, dDocument_Service 1)
    /// and BoStatus the same way (bost_Open 0 through bost_Delivered 3). In this stub these enums
    /// hold character codes instead, so casting one of them to int gives a different number here
    /// than in the library.
    /// </summary>
    public enum BoDocumentTypes { dDocument_Items = 'I', dDocument_Service = 'S' }
    public enum BoDocSpecialLineType { dslt_Text = 'T', dslt_Subtotal = 'S' }
    public enum BoDocSummaryTypes { dst_NoSummary = 'N', dst_ByItems = 'I', dst_ByDocuments = 'D' }
    public enum BoTaxTypes { tt_Yes = 'Y', tt_No = 'N', tt_UseTax = 'U' }
    public enum BoDocLineType { dlt_Regular = 'R', dlt_Alternative = 'A' }
    public enum PrintStatusEnum { psNo = 'N', psYes = 'Y', psNo_FinancialImpact = 'F' }
    public enum DownPaymentTypeEnum { dptRequest = 'R', dptInvoice = 'I' }
    public enum BoCorInvItemStatus { ciis_Was = 'W', ciis_ShouldBe = 'S' }
    public enum BoTransactionTypeEnum { botrntComplete = 'C', botrntReject = 'R' }
    public enum BoItemTreeTypes { iNotATree = 'N', iAssemblyTree = 'A', iSalesTree = 'S', iProductionTree = 'P', iTemplateTree = 'T', iIngredient = 'I' }
    public enum BoFatherCardTypes { cPayments_sum = 'P', cDelivery_sum = 'D' }
    public enum BoAddressType { bo_ShipTo = 'S', bo_BillTo = 'B' }
    public enum BoGenderTypes { gt_Female = 'F', gt_Male = 'M', gt_Undefined = 'E' }
    public enum BoInventorySystem { bis_MovingAverage = 'A', bis_Standard = 'S', bis_FIFO = 'F' }
    public enum BoGLMethods { glm_WH = 'W', glm_ItemClass = 'C', glm_ItemLevel = 'L' }
    public enum BoIssueMethod { im_Backflush = 'B', im_Manual = 'M' }
    public enum BoPlanningSystem { bop_MRP = 'M', bop_None = 'N' }
    public enum BoProcurementMethod { bom_Buy = 'B', bom_Make = 'M' }
    public enum BoManageMethod { bomm_OnEveryTransaction = 'A', bomm_OnReleaseOnly = 'R' }
    public enum BoBpAccountTypes
    {
        aAccountBalance = 'A', aDownpayment = 'D', aBillOfexchangeReceivable = 'B', aDiscountedBills = 'S', aUnpaidBills = 'U',
        aCollection = 'C', aDirectCollection = 'R', aAsset = 'T', aBadDebits = 'X', aBillOfExchangePayable = 'P', aForegin = 'F',
        aLocal = 'L', aPaymentBlock = 'K'
    }
    /// <summary>The object type of the document a payment pays, as RCT2.InvType stores it.</summary>
    public enum BoRcptInvTypes { it_AllTransactions = -1, it_Invoice = 13, it_CredItnote = 14, it_JournalEntry = 30, it_DownPayment = 203 }
}
