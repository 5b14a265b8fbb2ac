/*
 * Describes each field of a document line as an enum member. Its
 * B1BusinessObjectPropertyInformation attribute gives a first name, a second name, a value type
 * and a number, then two false flags and two empty strings. Some members add a LinkedTable and
 * LinkedField pair or set ReadOnly. In this enum every String entry carries a positive number,
 * from 3 for Currency up to 64000 for Text. Every Integer, Double and DateTime entry carries -1,
 * and each enum-typed entry carries 1. The members declare no explicit values, so each gets its
 * number from its position.
 */
using SBO.DI.BusinessObjectGenerators.Common;

namespace SBO.DI.BusinessObjectGenerators.Documents.PropertyTypes
{
    /// <summary>
    /// Members are numbered from 0 by position: ItemCode is 0, UnitPrice 38, UserDefinedField 39
    /// and Weight1Unit 45. Inserting or reordering a member changes the number of every member
    /// after it, so an int saved under the earlier order would then name a different field.
    /// </summary>
    public enum B1DocumentPropertyTypeLines
    {
        /// <summary>
        /// ItemCode names a LinkedTable and LinkedField, pairing the value with a column of another
        /// table; entries without them leave both properties unset.
        /// </summary>
        [B1BusinessObjectPropertyInformation("ItemCode", "ItemCode", B1BusinessObjectPropertyValueType.String, 20, false, false, "", "", LinkedTable = "OITM", LinkedField = "ItemCode")]
        ItemCode,
        [B1BusinessObjectPropertyInformation("ItemDescription", "Dscription", B1BusinessObjectPropertyValueType.String, 100, false, false, "", "")]
        ItemDescription,
        [B1BusinessObjectPropertyInformation("AccountCode", "AcctCode", B1BusinessObjectPropertyValueType.String, 15, false, false, "", "", LinkedTable = "OACT", LinkedField = "AcctCode")]
        AccountCode,
        [B1BusinessObjectPropertyInformation("Address", "Address", B1BusinessObjectPropertyValueType.String, 254, false, false, "", "")]
        Address,
        /// <summary>
        /// BackOrder, LineStatus and TreeType take enum value types (YesNoEnum, BoStatus,
        /// BoItemTreeTypes) rather than primitive ones, each with number 1.
        /// </summary>
        [B1BusinessObjectPropertyInformation("BackOrder", "BackOrdr", B1BusinessObjectPropertyValueType.YesNoEnum, 1, false, false, "", "")]
        BackOrder,
        [B1BusinessObjectPropertyInformation("BarCode", "CodeBars", B1BusinessObjectPropertyValueType.String, 16, false, false, "", "")]
        BarCode,
        [B1BusinessObjectPropertyInformation("BaseEntry", "BaseEntry", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "")]
        BaseEntry,
        [B1BusinessObjectPropertyInformation("BaseLine", "BaseLine", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "")]
        BaseLine,
        [B1BusinessObjectPropertyInformation("BaseType", "BaseType", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "")]
        BaseType,
        /// <summary>
        /// CostingCode through CostingCode5 use second names OcrCode to OcrCode5, yet all five link
        /// to the same LinkedField OcrCode of OOCR, so five different columns point at one linked
        /// column.
        /// </summary>
        [B1BusinessObjectPropertyInformation("CostingCode", "OcrCode", B1BusinessObjectPropertyValueType.String, 8, false, false, "", "", LinkedTable = "OOCR", LinkedField = "OcrCode")]
        CostingCode,
        [B1BusinessObjectPropertyInformation("CostingCode2", "OcrCode2", B1BusinessObjectPropertyValueType.String, 8, false, false, "", "", LinkedTable = "OOCR", LinkedField = "OcrCode")]
        CostingCode2,
        [B1BusinessObjectPropertyInformation("CostingCode3", "OcrCode3", B1BusinessObjectPropertyValueType.String, 8, false, false, "", "", LinkedTable = "OOCR", LinkedField = "OcrCode")]
        CostingCode3,
        [B1BusinessObjectPropertyInformation("CostingCode4", "OcrCode4", B1BusinessObjectPropertyValueType.String, 8, false, false, "", "", LinkedTable = "OOCR", LinkedField = "OcrCode")]
        CostingCode4,
        [B1BusinessObjectPropertyInformation("CostingCode5", "OcrCode5", B1BusinessObjectPropertyValueType.String, 8, false, false, "", "", LinkedTable = "OOCR", LinkedField = "OcrCode")]
        CostingCode5,
        [B1BusinessObjectPropertyInformation("Currency", "Currency", B1BusinessObjectPropertyValueType.String, 3, false, false, "", "", LinkedTable = "OCRN", LinkedField = "CurrCode")]
        Currency,
        [B1BusinessObjectPropertyInformation("DiscountPercent", "Discount", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "")]
        DiscountPercent,
        [B1BusinessObjectPropertyInformation("Factor1", "Factor1", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "")]
        Factor1,
        [B1BusinessObjectPropertyInformation("Factor2", "Factor2", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "")]
        Factor2,
        [B1BusinessObjectPropertyInformation("Factor3", "Factor3", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "")]
        Factor3,
        [B1BusinessObjectPropertyInformation("Factor4", "Factor4", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "")]
        Factor4,
        [B1BusinessObjectPropertyInformation("FreeText", "FreeTxt", B1BusinessObjectPropertyValueType.String, 100, false, false, "", "")]
        FreeText,
        /// <summary>
        /// LineNum, LineTotal and VisualOrder are the only entries here that set ReadOnly = true;
        /// every other entry takes the attribute's default for that property.
        /// </summary>
        [B1BusinessObjectPropertyInformation("LineNum", "LineNum", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "", ReadOnly = true)]
        LineNum,
        [B1BusinessObjectPropertyInformation("LineStatus", "LineStatus", B1BusinessObjectPropertyValueType.BoStatus, 1, false, false, "", "")]
        LineStatus,
        [B1BusinessObjectPropertyInformation("LineTotal", "LineTotal", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "", ReadOnly = true)]
        LineTotal,
        [B1BusinessObjectPropertyInformation("MeasureUnit", "unitMsr", B1BusinessObjectPropertyValueType.String, 20, false, false, "", "")]
        MeasureUnit,
        [B1BusinessObjectPropertyInformation("Price", "Price", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "")]
        Price,
        /// <summary>
        /// The first name is spelled PriceAfterVAT while the member is PriceAfterVat, and likewise
        /// SWW against Sww, so a case-sensitive match between a member's name and its first string
        /// fails for these two.
        /// </summary>
        [B1BusinessObjectPropertyInformation("PriceAfterVAT", "PriceAfVAT", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "")]
        PriceAfterVat,
        [B1BusinessObjectPropertyInformation("ProjectCode", "Project", B1BusinessObjectPropertyValueType.String, 8, false, false, "", "", LinkedTable = "OPRJ", LinkedField = "PrjCode")]
        ProjectCode,
        [B1BusinessObjectPropertyInformation("Quantity", "Quantity", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "")]
        Quantity,
        [B1BusinessObjectPropertyInformation("Rate", "Rate", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "")]
        Rate,
        /// <summary>
        /// SalesPersonCode and Weight1Unit are Integer entries that carry a link, so a LinkedTable
        /// is not tied to the String type.
        /// </summary>
        [B1BusinessObjectPropertyInformation("SalesPersonCode", "SlpCode", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "", LinkedTable = "OSLP", LinkedField = "SlpCode")]
        SalesPersonCode,
        [B1BusinessObjectPropertyInformation("SerialNum", "SerialNum", B1BusinessObjectPropertyValueType.String, 17, false, false, "", "")]
        SerialNum,
        /// <summary>
        /// ShipDate maps to column ShipDate with value type DateTime, as declared; changing
        /// either side alters which column a date is read from or written to.
        /// </summary>
        [B1BusinessObjectPropertyInformation("ShipDate", "ShipDate", B1BusinessObjectPropertyValueType.DateTime, -1, false, false, "", "")]
        ShipDate,
        [B1BusinessObjectPropertyInformation("SupplierCatNum", "SubCatNum", B1BusinessObjectPropertyValueType.String, 14, false, false, "", "")]
        SupplierCatNum,
        [B1BusinessObjectPropertyInformation("SWW", "SWW", B1BusinessObjectPropertyValueType.String, 16, false, false, "", "")]
        Sww,
        /// <summary>
        /// TaxCode links to column Code of OSTC and VatGroup to column Code of OVTG, so the two
        /// share a linked field name but not a table.
        /// </summary>
        [B1BusinessObjectPropertyInformation("TaxCode", "TaxCode", B1BusinessObjectPropertyValueType.String, 8, false, false, "", "", LinkedTable = "OSTC", LinkedField = "Code")]
        TaxCode,
        /// <summary>
        /// Text carries 64000, the largest number in this enum, against 100 for FreeText, and its
        /// second name is the lowercase text.
        /// </summary>
        [B1BusinessObjectPropertyInformation("Text", "text", B1BusinessObjectPropertyValueType.String, 64000, false, false, "", "")]
        Text,
        [B1BusinessObjectPropertyInformation("TreeType", "TreeType", B1BusinessObjectPropertyValueType.BoItemTreeTypes, 1, false, false, "", "")]
        TreeType,
        [B1BusinessObjectPropertyInformation("UnitPrice", "UnitPrice", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "")]
        UnitPrice,
        /// <summary>
        /// UserDefinedField is the only member here with no attribute, so a lookup of
        /// B1BusinessObjectPropertyInformation on it finds none.
        /// </summary>
        UserDefinedField,
        [B1BusinessObjectPropertyInformation("VatGroup", "VatGroup", B1BusinessObjectPropertyValueType.String, 8, false, false, "", "", LinkedTable = "OVTG", LinkedField = "Code")]
        VatGroup,
        [B1BusinessObjectPropertyInformation("VendorNum", "VendorNum", B1BusinessObjectPropertyValueType.String, 17, false, false, "", "")]
        VendorNum,
        [B1BusinessObjectPropertyInformation("VisualOrder", "VisOrder", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "", ReadOnly = true)]
        VisualOrder,
        [B1BusinessObjectPropertyInformation("WarehouseCode", "WhsCode", B1BusinessObjectPropertyValueType.String, 8, false, false, "", "", LinkedTable = "OWHS", LinkedField = "WhsCode")]
        WarehouseCode,
        [B1BusinessObjectPropertyInformation("Weight1", "Weight1", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "")]
        Weight1,
        [B1BusinessObjectPropertyInformation("Weight1Unit", "Wght1Unit", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "", LinkedTable = "OWGT", LinkedField = "UnitCode")]
        Weight1Unit,
    }
}
