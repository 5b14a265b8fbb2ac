/*
 * Plain data holder for one document header, its lines and its user-defined field entries, with no
 * logic beyond creating the two empty lists. Every value is an auto-property with a public setter,
 * so any code can change any field and nothing is checked on assignment. Value-type fields are
 * nullable so an unset value stays distinguishable from zero or a default date, and many flag-like
 * values are kept as strings rather than bools.
 */
using System;
using System.Collections.Generic;

namespace SBO.Businesslogic.DocumentsHandler.Model
{
    /// <summary>
    /// Marks the type for runtime binary serialization, which writes every instance field,
    /// including the compiler-generated backing fields of these auto-properties. Serializing a
    /// Document that holds entries therefore also requires DocumentLine and Udf to be serializable,
    /// and the binary formatter restores the lists from the stream without running the constructor.
    /// </summary>
    [Serializable]
    public class Document
    {
        /// <summary>
        /// String properties default to null, so in a freshly constructed document every text field
        /// is unset rather than empty, and callers that compare or trim them have to handle null.
        /// </summary>
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string AgentCode { get; set; }
        /// <summary>
        /// Amounts come in groups of three sharing a base name: one without a suffix, one ending in
        /// Fc and one ending in Sc. The class keeps them independent, so setting one never updates
        /// the others.
        /// </summary>
        public Double? AqcsTax { get; set; }
        public Double? AqcsTaxFc { get; set; }
        public Double? AqcsTaxSc { get; set; }
        public string AutoCrtFlw { get; set; }
        public string PayToBankCode { get; set; }
        public Double? BaseAmount { get; set; }
        public Double? BaseAmountFc { get; set; }
        public Double? BaseAmountSc { get; set; }
        public Double? BaseVtAt { get; set; }
        public Double? BaseVtAtFc { get; set; }
        public Double? BaseVtAtSc { get; set; }
        public string BillToOw { get; set; }
        public string BlkCredMmo { get; set; }
        public string BlockDunning { get; set; }
        public string PayToBankAccountNo { get; set; }
        public string PayToBankBranch { get; set; }
        public string PayToBankCountry { get; set; }
        public string BillOfExchangeReserved { get; set; }
        public string Box1099 { get; set; }
        /// <summary>
        /// Integer fields are int?, so null means no value was supplied while zero is a real value;
        /// reading .Value on an unset one throws InvalidOperationException.
        /// </summary>
        public int? BpChannelContact { get; set; }
        public string BpChannelCode { get; set; }
        public int? BpLIdAssignedToInvoice { get; set; }
        public string BpLName { get; set; }
        public string BpNameOw { get; set; }
        public string BuildDesc { get; set; }

        /// <summary>
        /// Dates are DateTime? with no kind or time-zone handling in this class, so whatever
        /// DateTime the caller assigns is stored as given.
        /// </summary>
        public DateTime? CancelDate { get; set; }
        /// <summary>
        /// Canceled, like Confirmed, Printed and the other flag-like fields, is a string, so its
        /// allowed values are decided by the code that fills it, not by this type.
        /// </summary>
        public string Canceled { get; set; }
        public string CardCode { get; set; }
        public string CardName { get; set; }
        public Double? CashDiscFc { get; set; }
        public Double? CashDiscNt { get; set; }
        public Double? CashDiscPr { get; set; }
        public Double? CashDiscSc { get; set; }
        public int? CdcOffset { get; set; }
        public string CeecFlag { get; set; }
        public string CertNum { get; set; }
        public string CheckDigit { get; set; }
        public int? GtsChecker { get; set; }
        public DateTime? ClosingDate { get; set; }
        public int? ContactPersonCode { get; set; }
        public string CentralBankIndicator { get; set; }
        public string Comments { get; set; }
        public string Confirmed { get; set; }
        public int? CopyNumber { get; set; }
        public string ExternalCorrectedDocNum { get; set; }
        public int? CorrInv { get; set; }
        public DateTime? CreationDate { get; set; }
        public string CreateTran { get; set; }
        public string ControlAccount { get; set; }
        public string CurSource { get; set; }
        public string DataSource { get; set; }
        public string DeferredTax { get; set; }
        public int? DepositNum { get; set; }
        /// <summary>
        /// DiscountPercent and TotalDiscount are stored independently; nothing here derives one
        /// from the other or from DocTotal.
        /// </summary>
        public Double? DiscountPercent { get; set; }
        public Double? TotalDiscount { get; set; }
        public Double? DiscSumFc { get; set; }
        public Double? DiscSumSc { get; set; }
        public string DocCurrency { get; set; }
        public DateTime? DocDate { get; set; }
        public DateTime? DocDueDate { get; set; }
        /// <summary>
        /// DocEntry and DocNum are separate nullable integers; nothing here links them or requires
        /// either to be set.
        /// </summary>
        public int? DocEntry { get; set; }
        public int? DocNum { get; set; }
        public Double? DocRate { get; set; }
        public string DocumentStatus { get; set; }
        public string DocumentSubType { get; set; }
        /// <summary>
        /// DocTime is an int?, not a TimeSpan or DateTime, so any time of day it carries is encoded
        /// as a number by whoever assigns it.
        /// </summary>
        public int? DocTime { get; set; }
        public Double? DocTotal { get; set; }
        public Double? DocTotalFc { get; set; }
        public Double? DocTotalSc { get; set; }
        public string DocType { get; set; }
        public Double? DownPaymentAmount { get; set; }
        public Double? DownpaymentAmountFc { get; set; }
        public Double? DownpaymentAmountSc { get; set; }
        public Double? DpmAppl { get; set; }
        public Double? DpmApplFc { get; set; }
        public Double? DpmApplSc { get; set; }
        public Double? DpmAppVat { get; set; }
        public Double? DpmAppVatF { get; set; }
        public Double? DpmAppVatS { get; set; }
        public string DpmDrawn { get; set; }
        /// <summary>
        /// DownPaymentPercentage and DownPaymentAmount are likewise independent, and no range is
        /// enforced, so a percentage outside 0 to 100 is accepted.
        /// </summary>
        public Double? DownPaymentPercentage { get; set; }
        public string DpmStatus { get; set; }
        public Double? DpmVat { get; set; }
        public Double? DpmVatFc { get; set; }
        public Double? DpmVatSc { get; set; }
        public int? DraftKey { get; set; }
        public int? DunnLevel { get; set; }
        public string DutyStatus { get; set; }

        public Double? TotalEqualizationTax { get; set; }
        public Double? TotalEqualizationTaxFc { get; set; }
        public Double? TotalEqualizationTaxSc { get; set; }

        public string Excised { get; set; }
        public DateTime? ExcRefDate { get; set; }
        public string ExcRmvTime { get; set; }
        public Double? WtExemptedAmount { get; set; }
        public Double? WtExemptedAmountFc { get; set; }
        public Double? WtExemptedAmountSc { get; set; }
        public Double? ExpAn { get; set; }
        public Double? ExpAnFc { get; set; }
        public Double? ExpAnSc { get; set; }
        public Double? ExpAppl { get; set; }
        public Double? ExpApplFc { get; set; }
        public Double? ExpApplSc { get; set; }
        public string Exported { get; set; }
        public Double? ExptVat { get; set; }
        public Double? ExptVatFc { get; set; }
        public Double? ExptVatSc { get; set; }
        public int? ExtraDays { get; set; }
        public int? ExtraMonth { get; set; }
        public string FatherCard { get; set; }
        public string FatherType { get; set; }
        public string Filler { get; set; }
        public int? FinancialPeriod { get; set; }
        public int? Flags { get; set; }
        public DateTime? FlwRefDate { get; set; }
        public string FlwRefNum { get; set; }
        public int? FolioNumber { get; set; }
        public string FolioPrefixString { get; set; }
        public string ClosingRemarks { get; set; }
        public int? Form1099 { get; set; }
        public DateTime? ExemptionValidityDateFrom { get; set; }
        public Double? GrossProfit { get; set; }
        public Double? GrossProfitFc { get; set; }
        public Double? GrossProfSy { get; set; }
        public int? GrossBase { get; set; }
        public int? PaymentGroupCode { get; set; }
        public string HandWritten { get; set; }
        public string OpeningRemarks { get; set; }
        public string ArchiveNonremovableSalesQuotation { get; set; }
        public int? ImportEnt { get; set; }
        public string Indicator { get; set; }
        /// <summary>
        /// NumberOfInstallments accepts any int, including zero or a negative value; no check is
        /// made here.
        /// </summary>
        public int? NumberOfInstallments { get; set; }
        public int? Instance { get; set; }
        public string InsuranceOperation347 { get; set; }
        public string InvntDirec { get; set; }
        public string WarehouseUpdateType { get; set; }
        public string IsCrin { get; set; }
        public string IsIct { get; set; }
        public string ReserveInvoice { get; set; }
        public string IsPayToBank { get; set; }
        public string IsrCodLine { get; set; }
        public string JournalMemo { get; set; }
        public string KvVatCode { get; set; }
        public int? LanguageCode { get; set; }
        public string LastPmnTyp { get; set; }
        public string TaxExemptionLetterNum { get; set; }
        /// <summary>
        /// FederalTaxId is only stored here. FederalTaxIdController.CheckIfFederalTaxIdIsValid
        /// accepts such a value when it starts with a cached country code and the rest has that
        /// country's digit count. It throws on null, so an unset id must be checked before calling
        /// it.
        /// </summary>
        public string FederalTaxId { get; set; }
        public int? ImportFileNum { get; set; }
        public int? LogInstanc { get; set; }
        public int? LpgFolioN { get; set; }
        public Double? LyPmtAt { get; set; }
        public Double? LyPmtAtFc { get; set; }
        public Double? LyPmtAtSc { get; set; }
        public string ManualNumber { get; set; }
        public Double? Max1099 { get; set; }
        public string MaximumCashDiscount { get; set; }
        public DateTime? MInvDate { get; set; }
        public int? MInvNum { get; set; }
        public string SequenceModel { get; set; }
        public Double? WtNonSubjectAmountFc { get; set; }
        public Double? NbSbVatFc { get; set; }
        public int? NCorrInv { get; set; }
        public string NetProcedure { get; set; }
        public Double? WtNonSubjectAmount { get; set; }
        public Double? WtNonSubjectAmountSc { get; set; }
        public Double? NnSbVat { get; set; }
        public Double? NnSbVatSc { get; set; }
        public string NtsApprNo { get; set; }
        public string NtsApprov { get; set; }
        public string NtseTaxNo { get; set; }
        public int? NtsWebSite { get; set; }
        public string NumAtCard { get; set; }
        public string ObjectType { get; set; }
        public string OpenForLaC { get; set; }
        public int? DocumentsOwner { get; set; }
        public Double? PaidSum { get; set; }
        public Double? PaidSumFc { get; set; }
        public Double? PaidSumSc { get; set; }
        public Double? PaidToDate { get; set; }
        public Double? PaidToDateFc { get; set; }
        public Double? PaidToDateSc { get; set; }
        public string PartialSupply { get; set; }
        public int? PaymentBlockEntry { get; set; }
        public string PaymentBlock { get; set; }
        public string PayDuMonth { get; set; }
        public int? GtsPayee { get; set; }
        public string PaymentReference { get; set; }
        public string PayToCode { get; set; }
        public string PaymentMethod { get; set; }
        public string Pick { get; set; }
        public string PickRemark { get; set; }
        public string PickStatus { get; set; }
        public string PeriodIndicator { get; set; }
        public string PoPrss { get; set; }
        public string DownPaymentType { get; set; }
        public string Printed { get; set; }
        public string Project { get; set; }
        public int? ReceiptNum { get; set; }
        public string Reference1 { get; set; }
        public string Reference2 { get; set; }
        /// <summary>
        /// RequriedDate keeps this spelling, and serializers and reflection-based mappers use the
        /// property name, so renaming it changes the serialized member name.
        /// </summary>
        public DateTime? RequriedDate { get; set; }
        public string Reserve { get; set; }
        public string ResidenNum { get; set; }
        public string RetInvoice { get; set; }
        public string RevisionPo { get; set; }
        /// <summary>
        /// Rounding is a string while the RoundingDiffAmount group holds numeric values; the class
        /// does not keep the two consistent.
        /// </summary>
        public Double? RoundingDiffAmount { get; set; }
        public Double? RoundingDiffAmountFc { get; set; }
        public Double? RoundingDiffAmountSc { get; set; }
        public string Rounding { get; set; }
        public int? Segment { get; set; }
        public string SelfInv { get; set; }
        public int? SequenceCode { get; set; }
        public int? SequenceSerial { get; set; }
        public int? Series { get; set; }
        public string SeriesString { get; set; }
        public string ShipToCode { get; set; }
        public string ShipToOw { get; set; }
        public string ShowScn { get; set; }
        public int? SalesPersonCode { get; set; }
        public Double? ServiceGrossProfitPercent { get; set; }
        public string StampNum { get; set; }
        public int? StationId { get; set; }
        public string Submitted { get; set; }
        public string SubSeriesString { get; set; }
        public int? SumAbsId { get; set; }
        public string SummeryType { get; set; }
        public DateTime? SumRptDate { get; set; }
        /// <summary>
        /// SysRate and DocRate are separate doubles, and this class does no conversion between the
        /// amount groups with them.
        /// </summary>
        public Double? SysRate { get; set; }
        public DateTime? TaxDate { get; set; }
        public Double? TaxOnExAp { get; set; }
        public Double? TaxOnExApF { get; set; }
        public Double? TaxOnExApS { get; set; }
        public Double? TaxOnExp { get; set; }
        public Double? TaxOnExpFc { get; set; }
        public Double? TaxOnExpSc { get; set; }
        public DateTime? ExemptionValidityDateTo { get; set; }
        public Double? TotalExpFc { get; set; }
        public Double? TotalExpns { get; set; }
        public Double? TotalExpSc { get; set; }
        public string TrackingNumber { get; set; }
        public string Transfered { get; set; }
        public int? TransNum { get; set; }
        public int? TransportationsCode { get; set; }
        public DateTime? TxInvRptDt { get; set; }
        public string TxInvRptNo { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string UpdCardBal { get; set; }
        public string UpdInvnt { get; set; }
        public string UseCorrectionVatGroup { get; set; }
        /// <summary>
        /// UserSign and UserSign2 are two independent nullable integers, with no relation enforced
        /// between them.
        /// </summary>
        public int? UserSign { get; set; }
        public int? UserSign2 { get; set; }
        public string UseShpdGoodsAct { get; set; }
        public DateTime? VatDate { get; set; }
        public string ApplyTaxOnFirstInstallment { get; set; }
        public int? VatJeNum { get; set; }
        public Double? VatPaid { get; set; }
        public Double? VatPaidFc { get; set; }
        public Double? VatPaidSc { get; set; }
        public Double? VatPercent { get; set; }
        public string VatRegNum { get; set; }
        public Double? VatSum { get; set; }
        public Double? VatSumFc { get; set; }
        public Double? VatSumSys { get; set; }
        /// <summary>
        /// VersionNum is a string, so version values compare as text, where "10" sorts before "9".
        /// </summary>
        public string VersionNum { get; set; }
        /// <summary>
        /// Volume and Weight are paired with integer unit codes in VolumeUnit and WeightUnit, each
        /// kept apart from its unit, so a value alone cannot be compared across documents.
        /// </summary>
        public Double? Volume { get; set; }
        public int? VolumeUnit { get; set; }
        public string WddStatus { get; set; }
        public Double? Weight { get; set; }
        public int? WeightUnit { get; set; }
        public Double? WtApplied { get; set; }
        public Double? WtAppliedFc { get; set; }
        public Double? WtAppliedSc { get; set; }
        public string WtDetails { get; set; }
        public Double? WtAmount { get; set; }
        public Double? WtAmountFc { get; set; }
        public Double? WtAmountSc { get; set; }

        /// <summary>
        /// Lines holds the document's rows. The constructor creates it empty, but the public setter
        /// lets callers replace it, including with null.
        /// </summary>
        public List<DocumentLine> Lines { get; set; }

        /// <summary>
        /// Udfs holds the document's user-defined field entries, created empty by the constructor
        /// and replaceable through the setter in the same way as Lines.
        /// </summary>
        public List<Udf> Udfs { get; set; }

        /// <summary>
        /// The public parameterless constructor is also what XML serialization requires. It only
        /// creates the two lists, so code can call Add on Lines and Udfs right away without a null
        /// check.
        /// </summary>
        public Document()
        {
            Lines = new List<DocumentLine>();
            Udfs = new List<Udf>();
        }
    }
}
