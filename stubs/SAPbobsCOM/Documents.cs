// Stand-in for the DI API's marketing documents (Documents with Lines, SpecialLines, Expenses and
// AddressExtension): a document is a header row in its table (OINV, ORDR, …) with line rows (INV1, …).
// Property to column names follow the add-on's own document readers and property maps. Add fills what the
// client fills (an open item document with open regular lines, prices from the partner's price list, totals);
// the client stand-in's document windows save by the same rule.
using System;
using System.Collections.Generic;

namespace SAPbobsCOM
{
    public interface IDocuments
    {
        string Address { get; set; }
        string Address2 { get; set; }
        string AgentCode { get; set; }
        BoYesNoEnum ApplyTaxOnFirstInstallment { get; set; }
        BoYesNoEnum ArchiveNonremovableSalesQuotation { get; set; }
        string BPChannelCode { get; set; }
        int BPChannelContact { get; set; }
        int BPL_IDAssignedToInvoice { get; set; }
        BoYesNoEnum BlockDunning { get; set; }
        string Box1099 { get; set; }
        DateTime CancelDate { get; set; }
        BoYesNoEnum Cancelled { get; }
        string CardCode { get; set; }
        string CardName { get; set; }
        string CentralBankIndicator { get; set; }
        DateTime ClosingDate { get; set; }
        string ClosingRemarks { get; set; }
        string Comments { get; set; }
        BoYesNoEnum Confirmed { get; set; }
        int ContactPersonCode { get; set; }
        string ControlAccount { get; set; }
        BoYesNoEnum DeferredTax { get; set; }
        double DiscountPercent { get; set; }
        string DocCurrency { get; set; }
        DateTime DocDate { get; set; }
        DateTime DocDueDate { get; set; }
        int DocEntry { get; }
        int DocNum { get; set; }
        string DocObjectCodeEx { get; set; }
        double DocRate { get; set; }
        DateTime DocTime { get; set; }
        double DocTotal { get; set; }
        double DocTotalFc { get; set; }
        BoDocumentTypes DocType { get; set; }
        BoStatus DocumentStatus { get; }
        int DocumentsOwner { get; set; }
        double DownPaymentAmount { get; set; }
        double DownPaymentAmountFC { get; set; }
        double DownPaymentAmountSC { get; set; }
        double DownPaymentPercentage { get; set; }
        DownPaymentTypeEnum DownPaymentType { get; set; }
        DateTime ExemptionValidityDateFrom { get; set; }
        DateTime ExemptionValidityDateTo { get; set; }
        string ExternalCorrectedDocNum { get; set; }
        string FederalTaxID { get; set; }
        int FolioNumber { get; set; }
        string FolioPrefixString { get; set; }
        int Form1099 { get; set; }
        int GTSChecker { get; set; }
        int GTSPayee { get; set; }
        BoYesNoEnum HandWritten { get; set; }
        int ImportFileNum { get; set; }
        string Indicator { get; set; }
        BoYesNoEnum InsuranceOperation347 { get; set; }
        BoYesNoEnum IsPayToBank { get; set; }
        string JournalMemo { get; set; }
        int LanguageCode { get; set; }
        string ManualNumber { get; set; }
        BoYesNoEnum MaximumCashDiscount { get; set; }
        string NumAtCard { get; set; }
        int NumberOfInstallments { get; set; }
        string OpeningRemarks { get; set; }
        BoYesNoEnum PartialSupply { get; set; }
        string PayToBankAccountNo { get; set; }
        string PayToBankBranch { get; set; }
        string PayToBankCode { get; set; }
        string PayToBankCountry { get; set; }
        string PayToCode { get; set; }
        BoYesNoEnum PaymentBlock { get; set; }
        int PaymentBlockEntry { get; set; }
        int PaymentGroupCode { get; set; }
        string PaymentMethod { get; set; }
        string PaymentReference { get; set; }
        BoYesNoEnum Pick { get; set; }
        string PickRemark { get; set; }
        PrintStatusEnum Printed { get; set; }
        string Project { get; set; }
        string Reference1 { get; set; }
        string Reference2 { get; set; }
        DateTime RequriedDate { get; set; }
        BoYesNoEnum ReserveInvoice { get; set; }
        BoYesNoEnum RevisionPo { get; set; }
        BoYesNoEnum Rounding { get; set; }
        double RoundingDiffAmount { get; set; }
        int SalesPersonCode { get; set; }
        int SequenceCode { get; set; }
        string SequenceModel { get; set; }
        int SequenceSerial { get; set; }
        int Series { get; set; }
        string SeriesString { get; set; }
        double ServiceGrossProfitPercent { get; set; }
        string ShipToCode { get; set; }
        BoYesNoEnum ShowSCN { get; set; }
        string SubSeriesString { get; set; }
        BoDocSummaryTypes SummeryType { get; set; }
        DateTime TaxDate { get; set; }
        string TaxExemptionLetterNum { get; set; }
        string TrackingNumber { get; set; }
        int TransportationCode { get; set; }
        BoYesNoEnum UseCorrectionVATGroup { get; set; }
        BoYesNoEnum UseShpdGoodsAct { get; set; }
        DateTime VatDate { get; set; }
        double VatPercent { get; set; }
        BoObjectTypes DocObjectCode { get; set; }
        Document_Lines Lines { get; }
        Document_SpecialLines SpecialLines { get; }
        DocumentsAdditionalExpenses Expenses { get; }
        AddressExtension AddressExtension { get; }
        UserFields UserFields { get; }
        int Add();
        int Update();
        int Remove();
        int Cancel();
        int Close();
        bool GetByKey(int DocEntry);
        string GetAsXML();
    }

    public interface Documents : IDocuments { }

    public interface IDocument_Lines
    {
        string AccountCode { get; set; }
        DateTime ActualDeliveryDate { get; set; }
        string Address { get; set; }
        BoYesNoEnum BackOrder { get; set; }
        string BarCode { get; set; }
        int BaseEntry { get; set; }
        int BaseLine { get; set; }
        int BaseType { get; set; }
        string CFOPCode { get; set; }
        string COGSAccountCode { get; set; }
        string COGSCostingCode { get; set; }
        string CSTCode { get; set; }
        string ChangeAssemlyBoMWarehouse { get; set; }
        double CommisionPercent { get; set; }
        BoYesNoEnum ConsumerSalesForecast { get; set; }
        double CorrInvAmountToDiffAcct { get; set; }
        double CorrInvAmountToStock { get; set; }
        BoCorInvItemStatus CorrectionInvoiceItem { get; set; }
        string CostingCode { get; set; }
        string CostingCode2 { get; set; }
        string CostingCode3 { get; set; }
        string CostingCode4 { get; set; }
        string CostingCode5 { get; set; }
        string CountryOrg { get; set; }
        string Currency { get; set; }
        BoYesNoEnum DeferredTax { get; set; }
        double DiscountPercent { get; set; }
        BoYesNoEnum DistributeExpense { get; set; }
        string ExLineNo { get; set; }
        double ExciseAmount { get; set; }
        double Factor1 { get; set; }
        double Factor2 { get; set; }
        double Factor3 { get; set; }
        double Factor4 { get; set; }
        string FreeText { get; set; }
        int GrossBase { get; set; }
        double GrossBuyPrice { get; set; }
        double GrossProfitTotalBasePrice { get; set; }
        double Height1 { get; set; }
        double Height2 { get; set; }
        int Height2Unit { get; set; }
        int Hight1Unit { get; set; }
        string ItemCode { get; set; }
        string ItemDescription { get; set; }
        string ItemDetails { get; set; }
        double Lengh1 { get; set; }
        int Lengh1Unit { get; set; }
        double Lengh2 { get; set; }
        int Lengh2Unit { get; set; }
        int LineNum { get; set; }
        BoStatus LineStatus { get; set; }
        double LineTotal { get; set; }
        BoDocLineType LineType { get; set; }
        int LocationCode { get; set; }
        string MeasureUnit { get; set; }
        double Price { get; set; }
        double PriceAfterVAT { get; set; }
        string ProjectCode { get; set; }
        double Quantity { get; set; }
        double Rate { get; set; }
        double RowTotalFC { get; set; }
        string SWW { get; set; }
        int SalesPersonCode { get; set; }
        string SerialNum { get; set; }
        DateTime ShipDate { get; set; }
        string ShipToCode { get; set; }
        int ShippingMethod { get; set; }
        string SupplierCatNum { get; set; }
        string TaxCode { get; set; }
        BoYesNoEnum TaxLiable { get; set; }
        BoYesNoEnum TaxOnly { get; set; }
        double TaxPercentagePerRow { get; set; }
        BoTaxTypes TaxType { get; set; }
        string Text { get; set; }
        BoTransactionTypeEnum TransactionType { get; set; }
        BoItemTreeTypes TreeType { get; set; }
        double UnitPrice { get; set; }
        double UnitsOfMeasurment { get; set; }
        string Usage { get; set; }
        BoYesNoEnum UseBaseUnits { get; set; }
        string VatGroup { get; set; }
        string VendorNum { get; set; }
        int VisualOrder { get; set; }
        double Volume { get; set; }
        int VolumeUnit { get; set; }
        BoYesNoEnum WTLiable { get; set; }
        string WarehouseCode { get; set; }
        double Weight1 { get; set; }
        int Weight1Unit { get; set; }
        double Weight2 { get; set; }
        int Weight2Unit { get; set; }
        double Width1 { get; set; }
        int Width1Unit { get; set; }
        double Width2 { get; set; }
        int Width2Unit { get; set; }
        int Count { get; }
        UserFields UserFields { get; }
        void Add();
        void Delete();
        void SetCurrentLine(int LineNum);
    }

    public interface Document_Lines : IDocument_Lines { }

    public interface IDocument_SpecialLines
    {
        int AfterLineNumber { get; set; }
        string LineText { get; set; }
        BoDocSpecialLineType LineType { get; set; }
        int Count { get; }
        void Add();
        void SetCurrentLine(int LineNum);
    }

    public interface Document_SpecialLines : IDocument_SpecialLines { }

    public interface IDocumentsAdditionalExpenses
    {
        int BaseDocEntry { get; set; }
        int BaseDocLine { get; set; }
        int BaseDocType { get; set; }
        string DistributionRule { get; set; }
        string DistributionRule2 { get; set; }
        string DistributionRule3 { get; set; }
        string DistributionRule4 { get; set; }
        string DistributionRule5 { get; set; }
        int ExpenseCode { get; set; }
        int LineNum { get; }
        double LineTotal { get; set; }
        string Project { get; set; }
        string Remarks { get; set; }
        BoStatus Status { get; set; }
        string TaxCode { get; set; }
        string VatGroup { get; set; }
        int Count { get; }
        UserFields UserFields { get; }
        void Add();
        void SetCurrentLine(int LineNum);
    }

    public interface DocumentsAdditionalExpenses : IDocumentsAdditionalExpenses { }

    public interface IAddressExtension
    {
        string BillToAddressType { get; set; }
        string BillToBlock { get; set; }
        string BillToBuilding { get; set; }
        string BillToCity { get; set; }
        string BillToCountry { get; set; }
        string BillToCounty { get; set; }
        string BillToState { get; set; }
        string BillToStreet { get; set; }
        string BillToStreetNo { get; set; }
        string BillToZipCode { get; set; }
        string ShipToAddressType { get; set; }
        string ShipToBlock { get; set; }
        string ShipToBuilding { get; set; }
        string ShipToCity { get; set; }
        string ShipToCountry { get; set; }
        string ShipToCounty { get; set; }
        string ShipToState { get; set; }
        string ShipToStreet { get; set; }
        string ShipToStreetNo { get; set; }
        string ShipToZipCode { get; set; }
    }

    public interface AddressExtension : IAddressExtension { }

    /// <summary>A document of one object type over its header table and line tables.</summary>
    internal class DocumentObject : BusinessObject, Documents, AddressExtension
    {
        readonly DocumentLines _lines;
        readonly SpecialLines _special;
        readonly ExpenseLines _expenses;
        readonly BoObjectTypes _type;

        public DocumentObject(CompanyClass company, BoObjectTypes type, string table, string lines) : base(company, table, "DocEntry")
        {
            _type = type;
            AutoKey = "DocEntry";
            _lines = new DocumentLines(this, lines);
            _special = new SpecialLines(this, lines.Substring(0, 3) + "10");
            _expenses = new ExpenseLines(this, lines.Substring(0, 3) + "3");
            LineSets.Add(_lines);
            LineSets.Add(_special);
            LineSets.Add(_expenses);
        }

        public string Address { get { return S("Address"); } set { Set("Address", value); } }
        public string Address2 { get { return S("Address2"); } set { Set("Address2", value); } }
        public string AgentCode { get { return S("AgentCode"); } set { Set("AgentCode", value); } }
        public BoYesNoEnum ApplyTaxOnFirstInstallment { get { return YN("VATFirst"); } set { Set("VATFirst", value); } }
        public BoYesNoEnum ArchiveNonremovableSalesQuotation { get { return YN("IgnRelDoc"); } set { Set("IgnRelDoc", value); } }
        public string BPChannelCode { get { return S("BPChCode"); } set { Set("BPChCode", value); } }
        public int BPChannelContact { get { return I("BPChCntc"); } set { Set("BPChCntc", value); } }
        public int BPL_IDAssignedToInvoice { get { return I("BPLId"); } set { Set("BPLId", value); } }
        public BoYesNoEnum BlockDunning { get { return YN("BlockDunn"); } set { Set("BlockDunn", value); } }
        public string Box1099 { get { return S("Box1099"); } set { Set("Box1099", value); } }
        public DateTime CancelDate { get { return Dt("CancelDate"); } set { Set("CancelDate", value); } }
        public BoYesNoEnum Cancelled { get { return YN("CANCELED"); } }
        public string CardCode { get { return S("CardCode"); } set { Set("CardCode", value); } }
        public string CardName { get { return S("CardName"); } set { Set("CardName", value); } }
        public string CentralBankIndicator { get { return S("CntrlBnk"); } set { Set("CntrlBnk", value); } }
        public DateTime ClosingDate { get { return Dt("ClsDate"); } set { Set("ClsDate", value); } }
        public string ClosingRemarks { get { return S("Footer"); } set { Set("Footer", value); } }
        public string Comments { get { return S("Comments"); } set { Set("Comments", value); } }
        public BoYesNoEnum Confirmed { get { return YN("Confirmed"); } set { Set("Confirmed", value); } }
        public int ContactPersonCode { get { return I("CntctCode"); } set { Set("CntctCode", value); } }
        public string ControlAccount { get { return S("CtlAccount"); } set { Set("CtlAccount", value); } }
        public BoYesNoEnum DeferredTax { get { return YN("DeferrTax"); } set { Set("DeferrTax", value); } }
        public double DiscountPercent { get { return D("DiscPrcnt"); } set { Set("DiscPrcnt", value); } }
        public string DocCurrency { get { return S("DocCur"); } set { Set("DocCur", value); } }
        public DateTime DocDate { get { return Dt("DocDate"); } set { Set("DocDate", value); } }
        public DateTime DocDueDate { get { return Dt("DocDueDate"); } set { Set("DocDueDate", value); } }
        public int DocEntry { get { return I("DocEntry"); } }
        public int DocNum { get { return I("DocNum"); } set { Set("DocNum", value); } }
        public string DocObjectCodeEx { get { return S("ObjType"); } set { Set("ObjType", value); } }
        public double DocRate { get { return D("DocRate"); } set { Set("DocRate", value); } }
        public DateTime DocTime { get { return Dt("DocTime"); } set { Set("DocTime", value); } }
        public double DocTotal { get { return D("DocTotal"); } set { Set("DocTotal", value); } }
        public double DocTotalFc { get { return D("DocTotalFC"); } set { Set("DocTotalFC", value); } }
        public BoDocumentTypes DocType { get { return C<BoDocumentTypes>("DocType"); } set { SetChar("DocType", value); } }
        public BoStatus DocumentStatus { get { return C<BoStatus>("DocStatus"); } }
        public int DocumentsOwner { get { return I("OwnerCode"); } set { Set("OwnerCode", value); } }
        public double DownPaymentAmount { get { return D("DpmAmnt"); } set { Set("DpmAmnt", value); } }
        public double DownPaymentAmountFC { get { return D("DpmAmntFC"); } set { Set("DpmAmntFC", value); } }
        public double DownPaymentAmountSC { get { return D("DpmAmntSC"); } set { Set("DpmAmntSC", value); } }
        public double DownPaymentPercentage { get { return D("DpmPrcnt"); } set { Set("DpmPrcnt", value); } }
        public DownPaymentTypeEnum DownPaymentType { get { return C<DownPaymentTypeEnum>("Posted"); } set { SetChar("Posted", value); } }
        public DateTime ExemptionValidityDateFrom { get { return Dt("FromDate"); } set { Set("FromDate", value); } }
        public DateTime ExemptionValidityDateTo { get { return Dt("ToDate"); } set { Set("ToDate", value); } }
        public string ExternalCorrectedDocNum { get { return S("CorrExt"); } set { Set("CorrExt", value); } }
        public string FederalTaxID { get { return S("LicTradNum"); } set { Set("LicTradNum", value); } }
        public int FolioNumber { get { return I("FolioNum"); } set { Set("FolioNum", value); } }
        public string FolioPrefixString { get { return S("FolioPref"); } set { Set("FolioPref", value); } }
        public int Form1099 { get { return I("Form1099"); } set { Set("Form1099", value); } }
        public int GTSChecker { get { return I("Checker"); } set { Set("Checker", value); } }
        public int GTSPayee { get { return I("Payee"); } set { Set("Payee", value); } }
        public BoYesNoEnum HandWritten { get { return YN("HandWritten"); } set { Set("HandWritten", value); } }
        public int ImportFileNum { get { return I("LndCstNum"); } set { Set("LndCstNum", value); } }
        public string Indicator { get { return S("Indicator"); } set { Set("Indicator", value); } }
        public BoYesNoEnum InsuranceOperation347 { get { return YN("InsurOp347"); } set { Set("InsurOp347", value); } }
        public BoYesNoEnum IsPayToBank { get { return YN("IsPaytoBnk"); } set { Set("IsPaytoBnk", value); } }
        public string JournalMemo { get { return S("JrnlMemo"); } set { Set("JrnlMemo", value); } }
        public int LanguageCode { get { return I("LangCode"); } set { Set("LangCode", value); } }
        public string ManualNumber { get { return S("ManualNum"); } set { Set("ManualNum", value); } }
        public BoYesNoEnum MaximumCashDiscount { get { return YN("MaxDscn"); } set { Set("MaxDscn", value); } }
        public string NumAtCard { get { return S("NumAtCard"); } set { Set("NumAtCard", value); } }
        public int NumberOfInstallments { get { return I("Installmnt"); } set { Set("Installmnt", value); } }
        public string OpeningRemarks { get { return S("Header"); } set { Set("Header", value); } }
        public BoYesNoEnum PartialSupply { get { return YN("PartSupply"); } set { Set("PartSupply", value); } }
        public string PayToBankAccountNo { get { return S("BnkAccount"); } set { Set("BnkAccount", value); } }
        public string PayToBankBranch { get { return S("BnkBranch"); } set { Set("BnkBranch", value); } }
        public string PayToBankCode { get { return S("BankCode"); } set { Set("BankCode", value); } }
        public string PayToBankCountry { get { return S("BnkCntry"); } set { Set("BnkCntry", value); } }
        public string PayToCode { get { return S("PayToCode"); } set { Set("PayToCode", value); } }
        public BoYesNoEnum PaymentBlock { get { return YN("PayBlock"); } set { Set("PayBlock", value); } }
        public int PaymentBlockEntry { get { return I("PayBlckRef"); } set { Set("PayBlckRef", value); } }
        public int PaymentGroupCode { get { return I("GroupNum"); } set { Set("GroupNum", value); } }
        public string PaymentMethod { get { return S("PeyMethod"); } set { Set("PeyMethod", value); } }
        public string PaymentReference { get { return S("PaymentRef"); } set { Set("PaymentRef", value); } }
        public BoYesNoEnum Pick { get { return YN("Pick"); } set { Set("Pick", value); } }
        public string PickRemark { get { return S("PickRmrk"); } set { Set("PickRmrk", value); } }
        public PrintStatusEnum Printed { get { return C<PrintStatusEnum>("Printed"); } set { SetChar("Printed", value); } }
        public string Project { get { return S("Project"); } set { Set("Project", value); } }
        public string Reference1 { get { return S("Ref1"); } set { Set("Ref1", value); } }
        public string Reference2 { get { return S("Ref2"); } set { Set("Ref2", value); } }
        public DateTime RequriedDate { get { return Dt("ReqDate"); } set { Set("ReqDate", value); } }
        public BoYesNoEnum ReserveInvoice { get { return YN("isIns"); } set { Set("isIns", value); } }
        public BoYesNoEnum RevisionPo { get { return YN("RevisionPo"); } set { Set("RevisionPo", value); } }
        public BoYesNoEnum Rounding { get { return YN("Rounding"); } set { Set("Rounding", value); } }
        public double RoundingDiffAmount { get { return D("RoundDif"); } set { Set("RoundDif", value); } }
        public int SalesPersonCode { get { return I("SlpCode"); } set { Set("SlpCode", value); } }
        public int SequenceCode { get { return I("SeqCode"); } set { Set("SeqCode", value); } }
        public string SequenceModel { get { return S("Model"); } set { Set("Model", value); } }
        public int SequenceSerial { get { return I("Serial"); } set { Set("Serial", value); } }
        public int Series { get { return I("Series"); } set { Set("Series", value); } }
        public string SeriesString { get { return S("SeriesStr"); } set { Set("SeriesStr", value); } }
        public double ServiceGrossProfitPercent { get { return D("SrvGpPrcnt"); } set { Set("SrvGpPrcnt", value); } }
        public string ShipToCode { get { return S("ShipToCode"); } set { Set("ShipToCode", value); } }
        public BoYesNoEnum ShowSCN { get { return YN("ShowSCN"); } set { Set("ShowSCN", value); } }
        public string SubSeriesString { get { return S("SubStr"); } set { Set("SubStr", value); } }
        public BoDocSummaryTypes SummeryType { get { return C<BoDocSummaryTypes>("SummryType"); } set { SetChar("SummryType", value); } }
        public DateTime TaxDate { get { return Dt("TaxDate"); } set { Set("TaxDate", value); } }
        public string TaxExemptionLetterNum { get { return S("LetterNum"); } set { Set("LetterNum", value); } }
        public string TrackingNumber { get { return S("TrackNo"); } set { Set("TrackNo", value); } }
        public int TransportationCode { get { return I("TrnspCode"); } set { Set("TrnspCode", value); } }
        public BoYesNoEnum UseCorrectionVATGroup { get { return YN("UseCorrVat"); } set { Set("UseCorrVat", value); } }
        public BoYesNoEnum UseShpdGoodsAct { get { return YN("UseShpdGd"); } set { Set("UseShpdGd", value); } }
        public DateTime VatDate { get { return Dt("VatDate"); } set { Set("VatDate", value); } }
        public double VatPercent { get { return D("VatPercent"); } set { Set("VatPercent", value); } }
        /// <summary>
        /// The AddressExtension parts are kept as columns of the document's header row here, while
        /// the client stores them in the document's own address extension table (INV12 beside OINV,
        /// and so on).
        /// </summary>
        public string BillToAddressType { get { return S("AddrTypeB"); } set { Set("AddrTypeB", value); } }
        public string BillToBlock { get { return S("BlockB"); } set { Set("BlockB", value); } }
        public string BillToBuilding { get { return S("BuildingB"); } set { Set("BuildingB", value); } }
        public string BillToCity { get { return S("CityB"); } set { Set("CityB", value); } }
        public string BillToCountry { get { return S("CountryB"); } set { Set("CountryB", value); } }
        public string BillToCounty { get { return S("CountyB"); } set { Set("CountyB", value); } }
        public string BillToState { get { return S("StateB"); } set { Set("StateB", value); } }
        public string BillToStreet { get { return S("StreetB"); } set { Set("StreetB", value); } }
        public string BillToStreetNo { get { return S("StreetNoB"); } set { Set("StreetNoB", value); } }
        public string BillToZipCode { get { return S("ZipCodeB"); } set { Set("ZipCodeB", value); } }
        public string ShipToAddressType { get { return S("AddrTypeS"); } set { Set("AddrTypeS", value); } }
        public string ShipToBlock { get { return S("BlockS"); } set { Set("BlockS", value); } }
        public string ShipToBuilding { get { return S("BuildingS"); } set { Set("BuildingS", value); } }
        public string ShipToCity { get { return S("CityS"); } set { Set("CityS", value); } }
        public string ShipToCountry { get { return S("CountryS"); } set { Set("CountryS", value); } }
        public string ShipToCounty { get { return S("CountyS"); } set { Set("CountyS", value); } }
        public string ShipToState { get { return S("StateS"); } set { Set("StateS", value); } }
        public string ShipToStreet { get { return S("StreetS"); } set { Set("StreetS", value); } }
        public string ShipToStreetNo { get { return S("StreetNoS"); } set { Set("StreetNoS", value); } }
        public string ShipToZipCode { get { return S("ZipCodeS"); } set { Set("ZipCodeS", value); } }

        public BoObjectTypes DocObjectCode { get { return S("ObjType") == "" ? _type : (BoObjectTypes)I("ObjType"); } set { Set("ObjType", ((int)value).ToString()); } }
        public Document_Lines Lines { get { return _lines; } }
        public Document_SpecialLines SpecialLines { get { return _special; } }
        public DocumentsAdditionalExpenses Expenses { get { return _expenses; } }
        public AddressExtension AddressExtension { get { return this; } }

        public bool GetByKey(int DocEntry) { return Load(DocEntry); }

        /// <summary>Numbers the document and fills the dates, totals and status the client fills.</summary>
        protected override void BeforeAdd()
        {
            if (I("DocNum") == 0) Set("DocNum", Schema.NextNumber(Company, Table, "DocNum"));
            if (S("ObjType") == "") Set("ObjType", ((int)_type).ToString());
            Fill(Company, this, _lines.Rows);
        }

        /// <summary>What the DI API and the client's document windows fill in a document they add, where it has none: an open
        /// item document, not cancelled, posted today, with the partner's payment terms and due by them, with no header discount;
        /// open regular lines in the document's currency, dated the document's posting date, their prices and totals; the
        /// document's total.</summary>
        internal static void Fill(CompanyClass company, RowAccess header, IEnumerable<Row> lines)
        {
            if (header.Get("DocDate") == null) header.Set("DocDate", DateTime.Today);
            if (header.Get("GroupNum") == null) header.Set("GroupNum", company.Scalar("SELECT GroupNum FROM OCRD WHERE CardCode = @p0", header.S("CardCode")));
            if (header.Get("DocDueDate") == null) header.Set("DocDueDate", SBObobObject.DueDate(company, header.S("CardCode"), header.Dt("DocDate")));
            if (header.Get("DiscPrcnt") == null) header.Set("DiscPrcnt", 0.0);
            if (header.S("DocType") == "") header.Set("DocType", "I");
            if (header.S("DocStatus") == "") header.Set("DocStatus", "O");
            if (header.S("CANCELED") == "") header.Set("CANCELED", "N");
            var line = new RowAccess();
            double total = 0;
            foreach (var row in lines)
            {
                if (row.Count == 0) continue;
                line.Current = row;
                // A line with an item but no price, total or base document gets the price of the partner's price list
                if (!row.ContainsKey("Price") && !row.ContainsKey("PriceBefDi") && !row.ContainsKey("LineTotal") && !row.ContainsKey("BaseEntry"))
                {
                    // Only the partner's price list is looked up in this stub. The DI API's price
                    // determination also applies the partner's special prices and period and
                    // volume discounts.
                    var listPrice = company.Scalar("SELECT Price FROM ITM1 WHERE ItemCode = @p0 AND PriceList = (SELECT ListNum FROM OCRD WHERE CardCode = @p1)", line.S("ItemCode"), header.S("CardCode"));
                    if (listPrice != null) row["PriceBefDi"] = listPrice;
                }
                // Price is the unit price (PriceBefDi) less the line's discount; the line total is quantity times price
                double discount = line.D("DiscPrcnt");
                if (!row.ContainsKey("Price") && row.ContainsKey("PriceBefDi")) row["Price"] = line.D("PriceBefDi") * (1 - discount / 100);
                if (!row.ContainsKey("PriceBefDi") && row.ContainsKey("Price") && discount < 100) row["PriceBefDi"] = line.D("Price") / (1 - discount / 100);
                // LineTotal here is Quantity times Price as it stands, with no DocRate conversion.
                // The DI API keeps LineTotal in local currency and the document-currency amount in
                // TotalFrgn, so the two differ for a foreign-currency document.
                if (!row.ContainsKey("LineTotal")) row["LineTotal"] = line.D("Quantity") * line.D("Price");
                if (!row.ContainsKey("LineStatus")) row["LineStatus"] = "O";
                if (!row.ContainsKey("LineType")) row["LineType"] = "R";
                if (!row.ContainsKey("Currency") && header.S("DocCur") != "") row["Currency"] = header.S("DocCur");
                if (!row.ContainsKey("DocDate")) row["DocDate"] = header.Get("DocDate");
                row["ObjType"] = header.S("ObjType");
                total += line.D("LineTotal");
            }
            // This total counts no tax, rounding or additional expenses, while the DI API's
            // DocTotal includes the document's tax and expenses.
            if (header.Get("DocTotal") == null) header.Set("DocTotal", total * (1 - header.D("DiscPrcnt") / 100));
        }

        /// <summary>A document's business partner must exist; it names the document's partner.</summary>
        public override int Add()
        {
            if (!PartnerName()) return Company.SetError(-10, "Invalid BP code '" + S("CardCode") + "'");
            return base.Add();
        }

        /// <summary>
        /// Cancel only marks the header row CANCELED = Y and leaves DocStatus and the lines as they
        /// were. In the DI API a cancelled document is closed as well.
        /// </summary>
        public int Cancel() { return SetStatus("CANCELED", "Y"); }

        /// <summary>
        /// Close only sets the header's DocStatus, and the lines keep their LineStatus. Closing a
        /// document through the DI API closes its open lines too.
        /// </summary>
        public int Close() { return SetStatus("DocStatus", "C"); }

        int SetStatus(string column, string value)
        {
            if (Company.Execute("UPDATE [" + Table + "] SET [" + column + "] = @p0 WHERE DocEntry = @p1", value, I("DocEntry")) == 0)
                return Company.SetError(-2028, "No matching records found");
            Set(column, value);
            return Company.SetError(0, "");
        }
    }

    internal class DocumentLines : LineSet, Document_Lines
    {
        public DocumentLines(BusinessObject owner, string table) : base(owner, table) { }

        public string AccountCode { get { return S("AcctCode"); } set { Set("AcctCode", value); } }
        public DateTime ActualDeliveryDate { get { return Dt("ActDelDate"); } set { Set("ActDelDate", value); } }
        public string Address { get { return S("Address"); } set { Set("Address", value); } }
        public BoYesNoEnum BackOrder { get { return YN("BackOrdr"); } set { Set("BackOrdr", value); } }
        public string BarCode { get { return S("CodeBars"); } set { Set("CodeBars", value); } }
        public int BaseEntry { get { return I("BaseEntry"); } set { Set("BaseEntry", value); } }
        public int BaseLine { get { return I("BaseLine"); } set { Set("BaseLine", value); } }
        public int BaseType { get { return I("BaseType"); } set { Set("BaseType", value); } }
        public string CFOPCode { get { return S("CFOPCode"); } set { Set("CFOPCode", value); } }
        public string COGSAccountCode { get { return S("CogsAcct"); } set { Set("CogsAcct", value); } }
        public string COGSCostingCode { get { return S("CogsOcrCod"); } set { Set("CogsOcrCod", value); } }
        public string CSTCode { get { return S("CSTCode"); } set { Set("CSTCode", value); } }
        public string ChangeAssemlyBoMWarehouse { get { return S("ChgAsmBoMW"); } set { Set("ChgAsmBoMW", value); } }
        public double CommisionPercent { get { return D("Commission"); } set { Set("Commission", value); } }
        public BoYesNoEnum ConsumerSalesForecast { get { return YN("ConsumeFCT"); } set { Set("ConsumeFCT", value); } }
        public double CorrInvAmountToDiffAcct { get { return D("CorrInvAmountToDiffAcct"); } set { Set("CorrInvAmountToDiffAcct", value); } }
        public double CorrInvAmountToStock { get { return D("CorrInvAmountToStock"); } set { Set("CorrInvAmountToStock", value); } }
        public BoCorInvItemStatus CorrectionInvoiceItem { get { return C<BoCorInvItemStatus>("CorrectionInvoiceItem"); } set { SetChar("CorrectionInvoiceItem", value); } }
        public string CostingCode { get { return S("OcrCode"); } set { Set("OcrCode", value); } }
        public string CostingCode2 { get { return S("OcrCode2"); } set { Set("OcrCode2", value); } }
        public string CostingCode3 { get { return S("OcrCode3"); } set { Set("OcrCode3", value); } }
        public string CostingCode4 { get { return S("OcrCode4"); } set { Set("OcrCode4", value); } }
        public string CostingCode5 { get { return S("OcrCode5"); } set { Set("OcrCode5", value); } }
        public string CountryOrg { get { return S("CountryOrg"); } set { Set("CountryOrg", value); } }
        public string Currency { get { return S("Currency"); } set { Set("Currency", value); } }
        public BoYesNoEnum DeferredTax { get { return YN("DeferrTax"); } set { Set("DeferrTax", value); } }
        public double DiscountPercent { get { return D("DiscPrcnt"); } set { Set("DiscPrcnt", value); } }
        public BoYesNoEnum DistributeExpense { get { return YN("DistribExp"); } set { Set("DistribExp", value); } }
        public string ExLineNo { get { return S("ExLineNo"); } set { Set("ExLineNo", value); } }
        public double ExciseAmount { get { return D("ExciseAmt"); } set { Set("ExciseAmt", value); } }
        public double Factor1 { get { return D("Factor1"); } set { Set("Factor1", value); } }
        public double Factor2 { get { return D("Factor2"); } set { Set("Factor2", value); } }
        public double Factor3 { get { return D("Factor3"); } set { Set("Factor3", value); } }
        public double Factor4 { get { return D("Factor4"); } set { Set("Factor4", value); } }
        public string FreeText { get { return S("FreeTxt"); } set { Set("FreeTxt", value); } }
        public int GrossBase { get { return I("GrossBase"); } set { Set("GrossBase", value); } }
        public double GrossBuyPrice { get { return D("GrossBuyPr"); } set { Set("GrossBuyPr", value); } }
        public double GrossProfitTotalBasePrice { get { return D("GPTtlBasPr"); } set { Set("GPTtlBasPr", value); } }
        public double Height1 { get { return D("Height1"); } set { Set("Height1", value); } }
        public double Height2 { get { return D("Height2"); } set { Set("Height2", value); } }
        public int Height2Unit { get { return I("Hght2Unit"); } set { Set("Hght2Unit", value); } }
        public int Hight1Unit { get { return I("Hght1Unit"); } set { Set("Hght1Unit", value); } }
        public string ItemCode { get { return S("ItemCode"); } set { Set("ItemCode", value); } }
        public string ItemDescription { get { return S("Dscription"); } set { Set("Dscription", value); } }
        public string ItemDetails { get { return S("Text"); } set { Set("Text", value); } }
        public double Lengh1 { get { return D("Length1"); } set { Set("Length1", value); } }
        public int Lengh1Unit { get { return I("Len1Unit"); } set { Set("Len1Unit", value); } }
        public double Lengh2 { get { return D("Length2"); } set { Set("Length2", value); } }
        public int Lengh2Unit { get { return I("Len2Unit"); } set { Set("Len2Unit", value); } }
        public int LineNum { get { return I("LineNum"); } set { Set("LineNum", value); } }
        public BoStatus LineStatus { get { return C<BoStatus>("LineStatus"); } set { SetChar("LineStatus", value); } }
        public double LineTotal { get { return D("LineTotal"); } set { Set("LineTotal", value); } }
        public BoDocLineType LineType { get { return C<BoDocLineType>("LineType"); } set { SetChar("LineType", value); } }
        public int LocationCode { get { return I("LocCode"); } set { Set("LocCode", value); } }
        public string MeasureUnit { get { return S("unitMsr"); } set { Set("unitMsr", value); } }
        public double Price { get { return D("Price"); } set { Set("Price", value); } }
        public double PriceAfterVAT { get { return D("PriceAfVAT"); } set { Set("PriceAfVAT", value); } }
        public string ProjectCode { get { return S("Project"); } set { Set("Project", value); } }
        public double Quantity { get { return D("Quantity"); } set { Set("Quantity", value); } }
        public double Rate { get { return D("Rate"); } set { Set("Rate", value); } }
        public double RowTotalFC { get { return D("TotalFrgn"); } set { Set("TotalFrgn", value); } }
        public string SWW { get { return S("SWW"); } set { Set("SWW", value); } }
        public int SalesPersonCode { get { return I("SlpCode"); } set { Set("SlpCode", value); } }
        public string SerialNum { get { return S("SerialNum"); } set { Set("SerialNum", value); } }
        public DateTime ShipDate { get { return Dt("ShipDate"); } set { Set("ShipDate", value); } }
        public string ShipToCode { get { return S("ShipToCode"); } set { Set("ShipToCode", value); } }
        public int ShippingMethod { get { return I("TrnsCode"); } set { Set("TrnsCode", value); } }
        public string SupplierCatNum { get { return S("SubCatNum"); } set { Set("SubCatNum", value); } }
        public string TaxCode { get { return S("TaxCode"); } set { Set("TaxCode", value); } }
        public BoYesNoEnum TaxLiable { get { return YN("TaxStatus"); } set { Set("TaxStatus", value); } }
        public BoYesNoEnum TaxOnly { get { return YN("TaxOnly"); } set { Set("TaxOnly", value); } }
        public double TaxPercentagePerRow { get { return D("VatPrcnt"); } set { Set("VatPrcnt", value); } }
        public BoTaxTypes TaxType { get { return C<BoTaxTypes>("TaxType"); } set { SetChar("TaxType", value); } }
        public string Text { get { return S("text"); } set { Set("text", value); } }
        public BoTransactionTypeEnum TransactionType { get { return C<BoTransactionTypeEnum>("TranType"); } set { SetChar("TranType", value); } }
        public BoItemTreeTypes TreeType { get { return C<BoItemTreeTypes>("TreeType"); } set { SetChar("TreeType", value); } }
        public double UnitPrice { get { return D("PriceBefDi"); } set { Set("PriceBefDi", value); } }
        public double UnitsOfMeasurment { get { return D("NumPerMsr"); } set { Set("NumPerMsr", value); } }
        public string Usage { get { return S("Usage"); } set { Set("Usage", value); } }
        public BoYesNoEnum UseBaseUnits { get { return YN("UseBaseUn"); } set { Set("UseBaseUn", value); } }
        public string VatGroup { get { return S("VatGroup"); } set { Set("VatGroup", value); } }
        public string VendorNum { get { return S("VendorNum"); } set { Set("VendorNum", value); } }
        public int VisualOrder { get { return I("VisOrder"); } set { Set("VisOrder", value); } }
        public double Volume { get { return D("Volume"); } set { Set("Volume", value); } }
        public int VolumeUnit { get { return I("VolUnit"); } set { Set("VolUnit", value); } }
        public BoYesNoEnum WTLiable { get { return YN("WtLiable"); } set { Set("WtLiable", value); } }
        public string WarehouseCode { get { return S("WhsCode"); } set { Set("WhsCode", value); } }
        public double Weight1 { get { return D("Weight1"); } set { Set("Weight1", value); } }
        public int Weight1Unit { get { return I("Wght1Unit"); } set { Set("Wght1Unit", value); } }
        public double Weight2 { get { return D("Weight2"); } set { Set("Weight2", value); } }
        public int Weight2Unit { get { return I("Wght2Unit"); } set { Set("Wght2Unit", value); } }
        public double Width1 { get { return D("Width1"); } set { Set("Width1", value); } }
        public int Width1Unit { get { return I("Wdth1Unit"); } set { Set("Wdth1Unit", value); } }
        public double Width2 { get { return D("Width2"); } set { Set("Width2", value); } }
        public int Width2Unit { get { return I("Wdth2Unit"); } set { Set("Wdth2Unit", value); } }
    }

    internal class SpecialLines : LineSet, Document_SpecialLines
    {
        public SpecialLines(BusinessObject owner, string table) : base(owner, table) { }

        public int AfterLineNumber { get { return I("AftLineNum"); } set { Set("AftLineNum", value); } }
        public string LineText { get { return S("LineText"); } set { Set("LineText", value); } }
        public BoDocSpecialLineType LineType { get { return C<BoDocSpecialLineType>("LineType"); } set { SetChar("LineType", value); } }
    }

    internal class ExpenseLines : LineSet, DocumentsAdditionalExpenses
    {
        public ExpenseLines(BusinessObject owner, string table) : base(owner, table) { }

        public int BaseDocEntry { get { return I("BaseAbsEnt"); } set { Set("BaseAbsEnt", value); } }
        public int BaseDocLine { get { return I("BaseLnNum"); } set { Set("BaseLnNum", value); } }
        public int BaseDocType { get { return I("BaseType"); } set { Set("BaseType", value); } }
        public string DistributionRule { get { return S("OcrCode"); } set { Set("OcrCode", value); } }
        public string DistributionRule2 { get { return S("OcrCode2"); } set { Set("OcrCode2", value); } }
        public string DistributionRule3 { get { return S("OcrCode3"); } set { Set("OcrCode3", value); } }
        public string DistributionRule4 { get { return S("OcrCode4"); } set { Set("OcrCode4", value); } }
        public string DistributionRule5 { get { return S("OcrCode5"); } set { Set("OcrCode5", value); } }
        public int ExpenseCode { get { return I("ExpnsCode"); } set { Set("ExpnsCode", value); } }
        public int LineNum { get { return I("LineNum"); } }
        public double LineTotal { get { return D("LineTotal"); } set { Set("LineTotal", value); } }
        public string Project { get { return S("Project"); } set { Set("Project", value); } }
        public string Remarks { get { return S("Comments"); } set { Set("Comments", value); } }
        public BoStatus Status { get { return C<BoStatus>("Status"); } set { SetChar("Status", value); } }
        public string TaxCode { get { return S("TaxCode"); } set { Set("TaxCode", value); } }
        public string VatGroup { get { return S("VatGroup"); } set { Set("VatGroup", value); } }
    }
}
