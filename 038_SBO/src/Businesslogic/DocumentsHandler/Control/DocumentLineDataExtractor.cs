/*
 * Loads all rows of one document from a document rows table, such as INV1, and returns them as
 * DocumentLine objects. The table name is checked first, because it goes straight into the SQL
 * text. The table's user-defined fields are then listed once, and a single SELECT * query fetches
 * the rows ordered by LineNum. Each row is mapped column by column into a DocumentLine, and its
 * user-field values are read from the same row before the recordset moves on. A garbage collection
 * is forced before the list is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SBO.Businesslogic.DocumentsHandler.Model;
using SBO.DI;

namespace SBO.Businesslogic.DocumentsHandler.Control
{
    /// <summary>
    /// This class extracts the lines of a document directly from the database layer, the
    /// counterpart of DocumentHeaderDataExtractor for the rows table.
    /// </summary>
    public static class DocumentLineDataExtractor
    {
        #region Members

        /// <summary>
        /// Reads every line of the document with this DocEntry from the rows table (for example
        /// INV1), in line number order, with the line fields that a document is created from and
        /// the table's user-defined fields.
        /// </summary>
        public static List<DocumentLine> GetDocumentLineData(string table, int docEntry)
        {
            // The table name is joined straight into the SQL text, so it is checked the same way
            // as in DocumentHeaderDataExtractor.
            if (!string.IsNullOrEmpty(table) && !Regex.IsMatch(table, "^[A-Za-z0-9_@]+$"))
            {
                // Only letters, digits, underscore and @ pass, so "INV1" and a user table such as
                // "@MYROWS" are accepted, while "INV1 WHERE 1=1" throws because of its spaces and
                // the equals sign.
                throw new ArgumentException("Invalid table name.", "table");
            }

            // A DocEntry with no rows in the table returns this list empty rather than null.
            var lines = new List<DocumentLine>();
            // The alias list is fetched once and reused for every row. Each alias is read back as
            // column "U_" plus the alias, so it relies on SELECT * below returning those columns.
            var udfs = UdfHelper.GetUdfsFromTable(table);
            // The docEntry is an int, so only digits and a sign can reach the SQL text. ORDER BY
            // LineNum sets the order of the returned list; VisOrder is only copied into
            // VisualOrder and does not affect the order.
            var rs = new B1Recordset("SELECT * FROM " + table + " WHERE DocEntry = " + docEntry + " ORDER BY LineNum");

            // Loops until the recordset reports no current row. The MoveNext call at the end of
            // the body is what advances it, so each pass must reach that call or the loop never
            // ends.
            while (!rs.EoF)
            {
                // Each property takes one column, and many column names differ from the property
                // names, for example Dscription to ItemDescription, Text to ItemDetails,
                // PriceBefDi to UnitPrice and NumPerMsr to UnitOfMessure. The getter chosen for a
                // column (string, integer, double or date) decides the property's type, so
                // renaming or retyping a column means changing both the name string and the getter
                // here.
                var line = new DocumentLine
                {
                    AccountCode = rs.GetValueAsString("AcctCode"),
                    ActualDeliveryDate = rs.GetValueAsDateTimeEx("ActDelDate"),
                    Address = rs.GetValueAsString("Address"),
                    BackOrder = rs.GetValueAsString("BackOrdr"),
                    BarCode = rs.GetValueAsString("CodeBars"),
                    BaseEntry = rs.GetValueAsInteger("BaseEntry"),
                    BaseLine = rs.GetValueAsInteger("BaseLine"),
                    BaseRef = rs.GetValueAsString("BaseRef"),
                    BaseType = rs.GetValueAsInteger("BaseType"),
                    CfopCode = rs.GetValueAsString("CFOPCode"),
                    ChangeAssemblyBoMWarehouse = rs.GetValueAsString("ChgAsmBoMW"),
                    CogsAccountCode = rs.GetValueAsString("CogsAcct"),
                    CogsCostingCode = rs.GetValueAsString("CogsOcrCod"),
                    CommissionPercent = rs.GetValueAsDouble("Commission"),
                    ConsumerSalesForecast = rs.GetValueAsString("ConsumeFCT"),
                    CostingCode = rs.GetValueAsString("OcrCode"),
                    CostingCode2 = rs.GetValueAsString("OcrCode2"),
                    CostingCode3 = rs.GetValueAsString("OcrCode3"),
                    CostingCode4 = rs.GetValueAsString("OcrCode4"),
                    CostingCode5 = rs.GetValueAsString("OcrCode5"),
                    CountryOrg = rs.GetValueAsString("CountryOrg"),
                    CstCode = rs.GetValueAsString("CSTCode"),
                    Currency = rs.GetValueAsString("Currency"),
                    DeferredTax = rs.GetValueAsString("DeferrTax"),
                    DiscountPercent = rs.GetValueAsDouble("DiscPrcnt"),
                    DistributeExpense = rs.GetValueAsString("DistribExp"),
                    DocEntry = rs.GetValueAsInteger("DocEntry"),
                    ExciseAmount = rs.GetValueAsDouble("ExciseAmt"),
                    ExLineNo = rs.GetValueAsString("ExLineNo"),
                    Factor1 = rs.GetValueAsDouble("Factor1"),
                    Factor2 = rs.GetValueAsDouble("Factor2"),
                    Factor3 = rs.GetValueAsDouble("Factor3"),
                    Factor4 = rs.GetValueAsDouble("Factor4"),
                    FreeTxt = rs.GetValueAsString("FreeTxt"),
                    GrossBase = rs.GetValueAsInteger("GrossBase"),
                    GrossBuyPrice = rs.GetValueAsDouble("GrossBuyPr"),
                    GrossProfitTotalBasePrice = rs.GetValueAsDouble("GPTtlBasPr"),
                    Height1 = rs.GetValueAsDouble("Height1"),
                    Height1Unit = rs.GetValueAsInteger("Hght1Unit"),
                    Height2 = rs.GetValueAsDouble("Height2"),
                    Height2Unit = rs.GetValueAsInteger("Hght2Unit"),
                    ItemCode = rs.GetValueAsString("ItemCode"),
                    ItemDescription = rs.GetValueAsString("Dscription"),
                    ItemDetails = rs.GetValueAsString("Text"),
                    Length1 = rs.GetValueAsDouble("Length1"),
                    Length1Unit = rs.GetValueAsInteger("Len1Unit"),
                    Length2 = rs.GetValueAsDouble("Length2"),
                    Length2Unit = rs.GetValueAsInteger("Len2Unit"),
                    LineNum = rs.GetValueAsInteger("LineNum"),
                    LineStatus = rs.GetValueAsString("LineStatus"),
                    LineTotal = rs.GetValueAsDouble("LineTotal"),
                    LineType = rs.GetValueAsString("LineType"),
                    LocationCode = rs.GetValueAsInteger("LocCode"),
                    MessureUnit = rs.GetValueAsString("unitMsr"),
                    ObjType = rs.GetValueAsString("ObjType"),
                    Price = rs.GetValueAsDouble("Price"),
                    PriceAfterVat = rs.GetValueAsDouble("PriceAfVAT"),
                    ProjectCode = rs.GetValueAsString("Project"),
                    Quantity = rs.GetValueAsDouble("Quantity"),
                    Rate = rs.GetValueAsDouble("Rate"),
                    RowTotalFc = rs.GetValueAsDouble("TotalFrgn"),
                    SalesPersonCode = rs.GetValueAsInteger("SlpCode"),
                    SerialNum = rs.GetValueAsString("SerialNum"),
                    ShipDate = rs.GetValueAsDateTimeEx("ShipDate"),
                    ShippingMethod = rs.GetValueAsInteger("TrnsCode"),
                    ShipToCode = rs.GetValueAsString("ShipToCode"),
                    SupplierCatNum = rs.GetValueAsString("SubCatNum"),
                    Sww = rs.GetValueAsString("SWW"),
                    TaxCode = rs.GetValueAsString("TaxCode"),
                    TaxOnly = rs.GetValueAsString("TaxOnly"),
                    TaxPercentagePerRow = rs.GetValueAsDouble("VatPrcnt"),
                    TaxStatus = rs.GetValueAsString("TaxStatus"),
                    TaxType = rs.GetValueAsString("TaxType"),
                    TransactionType = rs.GetValueAsString("TranType"),
                    UnitOfMessure = rs.GetValueAsDouble("NumPerMsr"),
                    UnitPrice = rs.GetValueAsDouble("PriceBefDi"),
                    Usage = rs.GetValueAsInteger("Usage"),
                    UseBaseUnits = rs.GetValueAsString("UseBaseUn"),
                    VatGroup = rs.GetValueAsString("VatGroup"),
                    VendorNum = rs.GetValueAsString("VendorNum"),
                    VisualOrder = rs.GetValueAsInteger("VisOrder"),
                    Volume = rs.GetValueAsDouble("Volume"),
                    VolumeUnit = rs.GetValueAsInteger("VolUnit"),
                    WarehouseCode = rs.GetValueAsString("WhsCode"),
                    Weight1 = rs.GetValueAsDouble("Weight1"),
                    Weight1Unit = rs.GetValueAsInteger("Wght1Unit"),
                    Weight2 = rs.GetValueAsDouble("Weight2"),
                    Weight2Unit = rs.GetValueAsInteger("Wght2Unit"),
                    Width1 = rs.GetValueAsDouble("Width1"),
                    Width1Unit = rs.GetValueAsInteger("Wdth1Unit"),
                    Width2 = rs.GetValueAsDouble("Width2"),
                    Width2Unit = rs.GetValueAsInteger("Wdth2Unit"),
                    WtLiable = rs.GetValueAsString("WtLiable")
                };

                // The user fields are read from the same row; the column and the stored Id are the
                // alias with "U_" in front, as for the header.
                foreach (var item in udfs.Select(sboFunctionsUdf => new Udf
                {
                    Id = "U_" + sboFunctionsUdf.Alias,
                    Value = new UdfValue(rs.GetValueAsObject("U_" + sboFunctionsUdf.Alias))
                }))
                {
                    // User fields are added in the order UdfHelper returned them, each with its
                    // raw column value wrapped in a UdfValue. A line therefore carries one entry
                    // per user field of the table, even when the value is empty.
                    line.Udfs.Add(item);
                }

                // The line is added only after its user fields are filled, so every line in the
                // list is complete.
                lines.Add(line);
                // This advances to the next row. Dropping or moving this call ahead of the reads
                // would repeat or skip rows.
                rs.MoveNext();
            }

            // A full collection runs once after the last row, as DiscountGroupController also does
            // after its recordset loop. It runs once per call, not once per row.
            System.GC.Collect();
            // The caller receives a newly built list that no other code holds, in LineNum order.
            return lines;
        }

        #endregion
    }
}
