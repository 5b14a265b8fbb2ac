/*
 * Holds one row of a business document as a flat set of settable properties, with no logic beyond
 * creating an empty list of user defined fields. Every value-type property is nullable, so an
 * unset value stays null and can be told apart from zero or a real date, while codes and flags are
 * carried as free text. Many amounts come as a plain, Fc and Sc variant stored side by side.
 * Nothing here derives one value from another, so whoever fills a line must keep them consistent.
 */
namespace SBO.Businesslogic.DocumentsHandler.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Marked serializable so instances can be copied by binary serialization, which also needs
    /// every type reachable from its fields, including Udf in the Udfs list, to be serializable.
    /// </summary>
    [Serializable]
    public class DocumentLine
    {
        /// <summary>
        /// Specifies the account to which the difference should be posted. For more
        /// information about difference amounts between original document and the
        /// corrective invoice.
        /// </summary>
        public string AccountCode { get; set; }

        /// <summary>
        /// Specifies the new guideline arrival date that the parties involved in the business
        /// transaction agreed on.
        /// </summary>
        public DateTime? ActualDeliveryDate { get; set; }

        /// <summary>
        /// Shipping address for the drop-ship customer
        /// </summary>        
        public string Address { get; set; }

        /// <summary>
        /// Specifies the item's assessable value. The field is size 19 with decimal 6.
        /// </summary>
        public double? AssblValue { get; set; }

        /// <summary>
        /// Back order
        /// </summary>
        public string BackOrder { get; set; }

        /// <summary>
        /// Base card type for reference to documents with a higher level of authorization such as
        /// sales orders and purchase orders. Indicates whether the card is a vendor, a customer
        /// or a lead.
        /// </summary>
        public string BaseAtCard { get; set; }

        /// <summary>
        /// only used for the 10% AP A/R Correction Invoice
        /// the vendor or customer number of the entry on which the distribution is based in the
        /// adjustment invoice
        /// </summary>
        public string BaseCard { get; set; }

        /// <summary>
        /// only used for the 10% AP A/R Correction Invoice
        /// the document number of the entry on which the distribution is based in the adjustment
        /// invoice
        /// </summary>
        public int? BaseDocNum { get; set; }

        /// <summary>
        /// Internal document number of the preliminary document on which the current document
        /// is based.
        /// </summary>
        public int? BaseEntry { get; set; }

        /// <summary>
        /// Number of row in the basic document on which the current document is based.
        /// </summary>
        public int? BaseLine { get; set; }

        /// <summary>
        /// Remaining open quantity of the basic document line
        /// </summary>
        public double? BaseOpenQuantity { get; set; }

        /// <summary>
        /// Defines which list number shall be used as list number
        /// </summary>
        public string BasePrice { get; set; }

        /// <summary>
        /// Stored apart from BaseOpenQuantity and Quantity with no comparison between them, so a
        /// value larger than the base line's open quantity is accepted here.
        /// </summary>
        public double? BaseQty { get; set; }

        /// <summary>
        /// Internal number of the preliminary document on which the current document is based
        /// </summary>
        public string BaseRef { get; set; }

        /// <summary>
        /// Type of the basic document in which number the basic document entry is specified
        /// </summary>
        public int? BaseType { get; set; }

        /// <summary>
        /// Contract numbers or legal labels
        /// </summary>
        public string BlockNum { get; set; }

        /// <summary>
        /// Default Y
        /// Y - this rows will affect COGS in the account balance sheet
        /// N - this rows will not affect COGS
        /// </summary>
        public string CorrectionInvoiceItem { get; set; }

        /// <summary>
        /// Specifyies the CFOP Code
        /// </summary>
        public string CfopCode { get; set; }

        /// <summary>
        /// A string flag like BackOrder and DropShip; the class accepts any text, so only values
        /// the receiving side recognises should be set.
        /// </summary>
        public string ChangeAssemblyBoMWarehouse { get; set; }

        public int? CiOppLineN { get; set; }

        /// <summary>
        /// Bar Code
        /// </summary>
        public string BarCode { get; set; }

        /// <summary>
        /// The COGS account and its five costing codes form a set parallel to CostingCode through
        /// CostingCode5; the two sets are independent and each slot may be left null.
        /// </summary>
        public string CogsAccountCode { get; set; }
        public string CogsCostingCode { get; set; }
        public string CogsCostingCode2 { get; set; }
        public string CogsCostingCode3 { get; set; }
        public string CogsCostingCode4 { get; set; }
        public string CogsCostingCode5 { get; set; }

        /// <summary>
        /// A percentage kept as double? with no limit to 0 to 100, so range checks must happen
        /// wherever lines are filled.
        /// </summary>
        public double? CommissionPercent { get; set; }

        /// <summary>
        /// Specfies the AFS original consumer.
        /// </summary>
        public string ConsumerSalesForecast { get; set; }

        /// <summary>
        /// ISO country code specifying the country in which item was manufactured.
        /// </summary>
        public string CountryOrg { get; set; }
        /// <summary>
        /// The Cst codes are raw strings; null and empty are different values here and neither is
        /// replaced by a default.
        /// </summary>
        public string CstCode { get; set; }
        public string Cstfcofins { get; set; }
        public string Cstfipi { get; set; }
        public string Cstfpis { get; set; }
        public string Currency { get; set; }
        /// <summary>
        /// DedVatSum, DedVatSumF and DedVatSumS are three separate amounts, so setting one leaves
        /// the others null; their suffixes are F and S rather than the Fc and Sc used elsewhere.
        /// </summary>
        public double? DedVatSum { get; set; }
        public double? DedVatSumF { get; set; }
        public double? DedVatSumS { get; set; }
        public string DeferredTax { get; set; }
        /// <summary>
        /// DeliveredQuantity, Quantity and RemainingOpenQuantity are not kept in step; for example
        /// Quantity 10 and DeliveredQuantity 4 do not set RemainingOpenQuantity to 6.
        /// </summary>
        public double? DeliveredQuantity { get; set; }

        /// <summary>
        /// Specifies the work breakdown structure description to which the document line is
        /// assigned.
        /// </summary>
        public string DescOw { get; set; }

        /// <summary>
        /// Specifies the work breakdown structure number to which the document line is assigned.
        /// </summary>
        public string DetailsOw { get; set; }
        /// <summary>
        /// Only the percentage is stored, and Price, PriceAfterVat and LineTotal are not
        /// recalculated when it changes, so a 10 percent discount on Price 50 never yields 45
        /// anywhere in this class.
        /// </summary>
        public double? DiscountPercent { get; set; }

        /// <summary>
        /// Specifies the flag that indicates whether the A/R invoice line items will be
        /// distributed using this document.
        /// </summary>
        public string DistributeExpense { get; set; }

        /// <summary>
        /// Specifies the value of the A/R invoice line item that will be distributed across
        /// different branches using this document.
        /// </summary>
        public double? DistribSum { get; set; }

        /// <summary>
        /// Posting date of the document.
        /// </summary>
        public DateTime? DocDate { get; set; }

        /// <summary>
        /// Internal document number of the current document.
        /// </summary>
        public int? DocEntry { get; set; }

        public string DropShip { get; set; }

        public string ItemDescription { get; set; }

        /// <summary>
        /// The Fc and Sc variants of DistribSum; as with the other triplets, setting DistribSum
        /// does not fill these.
        /// </summary>
        public double? DistribSumFc { get; set; }

        public double? DistribSumSc { get; set; }

        /// <summary>
        /// The percent and the totals are independent, so TotalEqualizationTax is not derived from
        /// EqualizationTaxPercent.
        /// </summary>
        public double? EqualizationTaxPercent { get; set; }

        public double? TotalEqualizationTax { get; set; }

        public double? TotalEqualizationTaxFc { get; set; }

        public double? TotalEqualizationTaxSc { get; set; }

        public string Excisable { get; set; }

        public double? ExciseAmount { get; set; }

        /// <summary>
        /// External Document Line Number
        /// </summary>        
        public string ExLineNo { get; set; }

        /// <summary>
        /// Four separate multipliers, none of which is applied to Quantity by this class; a null
        /// factor means not supplied rather than one.
        /// </summary>
        public double? Factor1 { get; set; }

        public double? Factor2 { get; set; }

        public double? Factor3 { get; set; }

        public double? Factor4 { get; set; }

        public int? FinncPriod { get; set; }

        /// <summary>
        /// A plain int? rather than an enum, so any integer is accepted unchanged.
        /// </summary>
        public int? Flags { get; set; }

        public string FreeTxt { get; set; }

        public double? GrossProfitTotalBasePrice { get; set; }

        /// <summary>
        /// Base Type For Gross Profit
        /// 13 = A/R Invoice
        /// 14 = Credit Note
        /// </summary>        
        public int? GrossBase { get; set; }

        public double? GrossBuyPrice { get; set; }

        public double? GrossProfit { get; set; }

        public double? GrossProfitFc { get; set; }

        public double? GrossProfitSc { get; set; }

        /// <summary>
        /// GTotal and its Fc and Sc variants are stored amounts; none is summed from LineTotal and
        /// TaxTotal here.
        /// </summary>
        public double? GTotal { get; set; }

        public double? GTotalFc { get; set; }

        public double? GTotalSc { get; set; }

        /// <summary>
        /// Each dimension pairs a value with a separate int? unit code, and the value is not
        /// converted when the unit changes, so Height1 2 is stored the same whatever Height1Unit
        /// holds.
        /// </summary>
        public double? Height1 { get; set; }

        public double? Height2 { get; set; }

        public int? Height1Unit { get; set; }

        public int? Height2Unit { get; set; }

        public string ImportLog { get; set; }

        public double? InmPrice { get; set; }

        public string InvntSttus { get; set; }

        public string IsAqcuistn { get; set; }

        /// <summary>
        /// Flag that indicates whether the related line was automatically added by the system
        /// through the A/R invoice UI, from within a service call.
        /// </summary>
        public string IsSrvCall { get; set; }

        /// <summary>
        /// Not required by the class; a line with a null ItemCode can be created and serialized
        /// like any other.
        /// </summary>
        public string ItemCode { get; set; }

        public string ItemDetails { get; set; }

        /// <summary>
        /// specifies a dimension for the item or service in the invoice
        /// </summary>        
        public double? Length1 { get; set; }

        public int? Length1Unit { get; set; }

        public double? Length2 { get; set; }

        public int? Length2Unit { get; set; }

        /// <summary>
        /// LineNum and VisualOrder are separate numbers that the class does not keep equal or
        /// unique across the lines of a document.
        /// </summary>
        public int? LineNum { get; set; }

        public string LineStatus { get; set; }

        /// <summary>
        /// Not computed from Quantity and Price; with Quantity 3 and Price 20 it stays null until
        /// set, rather than becoming 60.
        /// </summary>
        public double? LineTotal { get; set; }

        public string LineType { get; set; }

        public double? NetTaxAmount { get; set; }

        public double? NetTaxAmountFc { get; set; }

        public double? NetTaxAmountSc { get; set; }

        public string LnExcised { get; set; }

        public int? LocationCode { get; set; }

        public int? LogInstanc { get; set; }

        public double? LastBuyInmPrice { get; set; }

        public double? LastBuyDistributeSumFc { get; set; }

        public double? LastBuyDistributeSumSc { get; set; }

        public double? LastBuyDistributeSum { get; set; }

        /// <summary>
        /// Unit of measure
        /// </summary>        
        public double? UnitOfMessure { get; set; }

        /// <summary>
        /// based on UoM group for item
        /// Contain UoM name of second unit of measurement defined for the item.
        /// </summary>        
        public double? UnitOfMessure2 { get; set; }

        /// <summary>
        /// A string, unlike the int? BaseType and TargetType, so a numeric object type must be
        /// converted to text before it is stored here.
        /// </summary>
        public string ObjType { get; set; }

        /// <summary>
        /// Costing code which is automatically determined by the A/R Invoice. However it can be
        /// changed by the user.
        /// </summary>
        public string CostingCode { get; set; }
        /// <summary>
        /// Slots 2 to 5 continue CostingCode above; each slot is independent, so CostingCode3 can
        /// be set while CostingCode2 is null.
        /// </summary>
        public string CostingCode2 { get; set; }
        public string CostingCode3 { get; set; }
        public string CostingCode4 { get; set; }
        public string CostingCode5 { get; set; }

        public double? OpenCreQty { get; set; }

        public double? RemainingOpenQuantity { get; set; }

        public double? OpenAmount { get; set; }

        public double? OpenAmountFc { get; set; }

        public double? OpenAmountSc { get; set; }

        public double? OrderedQty { get; set; }

        public string OriginalItem { get; set; }

        public int? OwnerCode { get; set; }

        public double? PackageQuantity { get; set; }

        public int? PickListIdNumber { get; set; }

        public double? PickQuantity { get; set; }

        public string PickStatus { get; set; }

        /// <summary>
        /// PoTargetEntry is a string while PoTargetNum and PoTargetRowNum are int?, so values
        /// copied between these fields must be converted.
        /// </summary>
        public int? PoTargetRowNum { get; set; }

        public string PostTax { get; set; }

        /// <summary>
        /// Internal document number of the draft to which the sales order must be copied.
        /// </summary>        
        public string PoTargetEntry { get; set; }

        public int? PoTargetNum { get; set; }

        /// <summary>
        /// Unit price of one unit of the item (service).
        /// </summary>        
        public double? Price { get; set; }

        /// <summary>
        /// Price, PriceAfterVat and UnitPrice are three independent values; none is derived from
        /// another or from Rate.
        /// </summary>
        public double? PriceAfterVat { get; set; }

        public double? UnitPrice { get; set; }

        public string ProjectCode { get; set; }

        public double? QtyToShip { get; set; }

        /// <summary>
        /// Nullable, so an explicit quantity of 0 differs from a quantity that was never supplied.
        /// </summary>
        public double? Quantity { get; set; }

        /// <summary>
        /// Defines the currency exchange rate.
        /// </summary>        
        public double? Rate { get; set; }

        public double? ReleasQtty { get; set; }

        /// <summary>
        /// The four Rg23 parts are separate int? values stored exactly as given.
        /// </summary>
        public int? Rg23APart1 { get; set; }

        public int? Rg23APart2 { get; set; }

        public int? Rg23CPart1 { get; set; }

        public int? Rg23CPart2 { get; set; }

        public string SerialNum { get; set; }

        /// <summary>
        /// ShipDate, like DocDate and ActualDeliveryDate, is a nullable DateTime, so a missing date
        /// is null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? ShipDate { get; set; }

        public string ShipToCode { get; set; }

        public string ShipToDesc { get; set; }

        /// <summary>
        /// SalesPersonCode and OwnerCode are int? codes kept as given; the class does not look them
        /// up.
        /// </summary>
        public int? SalesPersonCode { get; set; }

        public string SpecPrice { get; set; }

        public double? StckAppD { get; set; }

        public double? StckAppDFc { get; set; }

        public double? StckAppDSc { get; set; }

        public double? StckAppFc { get; set; }

        public double? StckAppSc { get; set; }

        /// <summary>
        /// Total sum in foreign currency distributed by item in case of reevaluation of price
        /// difference.
        /// </summary>
        public double? StockDistributesumForeign { get; set; }

        /// <summary>
        /// Total sum in system currency distributed by item in case of reevaluation of price
        /// difference.
        /// </summary>
        public double? StockDistributesumSystem { get; set; }

        /// <summary>
        /// Total sum in local currency distributed by item in case of reevaluation of price
        /// difference.
        /// </summary>
        public double? StockDistributesum { get; set; }

        /// <summary>
        /// gross price in local currency of one unit of the IMm.
        /// </summary>
        public double? StockInmPrice { get; set; }

        /// <summary>
        /// The document total in local currency in which difference is posted along with tax.
        /// </summary>        
        public double? StckSumApp { get; set; }

        /// <summary>
        /// specifies the item price in local currency
        /// </summary>        
        public double? StockPrice { get; set; }

        public double? StockSum { get; set; }

        public double? StockSumFc { get; set; }

        public double? StockSumSc { get; set; }

        public string SupplierCatNum { get; set; }

        public string Sww { get; set; }

        /// <summary>
        /// Target document type
        /// </summary>        
        public int? TargetType { get; set; }

        public string TaxCode { get; set; }

        public double? TaxDistSFc { get; set; }

        public double? TaxDistSSc { get; set; }

        public double? TaxDistSum { get; set; }

        public string TaxOnly { get; set; }

        /// <summary>
        /// Not multiplied by Quantity here; TaxTotal is a separate field and is not derived from
        /// TaxPerUnit.
        /// </summary>
        public double? TaxPerUnit { get; set; }

        public string TaxStatus { get; set; }

        public string TaxType { get; set; }

        public double? CorrInvAmountToDiffAcct { get; set; }

        public double? CorrInvAmountToStock { get; set; }

        /// <summary>
        /// Document row total of the foreign exchange rates
        /// </summary>        
        public double? RowTotalFc { get; set; }

        /// <summary>
        /// Document row total of the local currency
        /// </summary>        
        public double? RowTotalSc { get; set; }

        public double? TotalInclTax { get; set; }

        public string TransactionType { get; set; }

        public string TreeType { get; set; }

        /// <summary>
        /// Target sales order internal number
        /// </summary>        
        public int? TargetEntry { get; set; }

        /// <summary>
        /// Shipping type identifies the carrier used to deliver the sales order.
        /// </summary>        
        public int? ShippingMethod { get; set; }

        /// <summary>
        /// Unit of measure
        /// </summary>

        public string MessureUnit { get; set; }

        /// <summary>
        /// base on UoM group for item
        /// Contain UoM name of second unit of measurement defined for the item
        /// </summary>

        public string MessureUnit2 { get; set; }

        /// <summary>
        /// Inventory movement status
        /// </summary>

        public string UpdInvntry { get; set; }

        /// <summary>
        /// Usage number
        /// </summary>

        public int? Usage { get; set; }

        /// <summary>
        /// indicates if the quantity will be multiplied by the number of units per meassure
        /// </summary>

        public string UseBaseUnits { get; set; }

        public double? AppliedTax { get; set; }

        public double? AppliedTaxFc { get; set; }

        public double? AppliedTaxSc { get; set; }

        public double? VatDscntPr { get; set; }

        /// <summary>
        /// Tax type code
        /// </summary>

        public string VatGroup { get; set; }

        /// <summary>
        /// Kept apart from TaxTotal; with LineTotal 100 and 20 percent, the class does not produce
        /// a TaxTotal of 20.
        /// </summary>
        public double? TaxPercentagePerRow { get; set; }

        public double? TaxTotal { get; set; }

        public double? TaxTotalFc { get; set; }

        public double? TaxTotalSc { get; set; }

        public double? TaxBeforeDpm { get; set; }

        public double? TaxBeforeDpmFc { get; set; }

        public double? TaxBeforeDpmSc { get; set; }

        /// <summary>
        /// Supplier reference number
        /// </summary>

        public string VendorNum { get; set; }

        public int? VisualOrder { get; set; }

        public double? Volume { get; set; }

        public int? VolumeUnit { get; set; }

        /// <summary>
        /// Weight1 and Weight2, like the width, length and height pairs, each have their own unit
        /// code; the two values are independent and neither is converted into the other.
        /// </summary>
        public double? Weight1 { get; set; }

        public int? Weight1Unit { get; set; }

        public double? Weight2 { get; set; }

        public int? Weight2Unit { get; set; }

        public double? Width1 { get; set; }

        public int? Width1Unit { get; set; }

        public double? Width2 { get; set; }

        public int? Width2Unit { get; set; }

        /// <summary>
        /// Number or ID of the warehouse in which this item shall be stocked
        /// </summary>
        public string WarehouseCode { get; set; }

        /// <summary>
        /// Whether or not Withholding Tax should be calculated for this row.
        /// Possible values include:
        /// Y = (Default) yes
        /// N = no
        /// </summary>        
        public string WtCalced { get; set; }


        /// <summary>
        /// If this row is liable to withholding tax, then this should be set to Y (yes). Otherwise
        /// this should be set to N (no).
        /// </summary>        
        public string WtLiable { get; set; }

        /// <summary>
        /// User Defined Fields
        /// </summary>        
        public List<Udf> Udfs { get; set; }

        /// <summary>
        /// Starts Udfs as an empty list so fields can be added without a null check; the public
        /// setter still allows replacing it with null, after which callers must check.
        /// </summary>
        public DocumentLine()
        {
            Udfs = new List<Udf>();
        }
    }
}
