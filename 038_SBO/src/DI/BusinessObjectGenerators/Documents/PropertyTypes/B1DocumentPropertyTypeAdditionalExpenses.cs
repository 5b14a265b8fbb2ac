/*
 * Lists the fields of an additional-expense row as enum members, tagged with the same
 * B1BusinessObjectPropertyInformation attribute as the document header fields. Each attribute
 * gives a property name, a column name, a value type, a length, and optional link or read-only
 * settings. Only UserDefinedField has no attribute, and it sits before VatGroup rather than at the
 * end.
 */
using System;
using SBO.DI.BusinessObjectGenerators.Common;

namespace SBO.DI.BusinessObjectGenerators.Documents.PropertyTypes
{
    /// <summary>
    /// Values follow declaration order from 0, so VatGroup, placed after UserDefinedField, holds
    /// the highest number; moving either member changes both numbers.
    /// </summary>
    public enum B1DocumentPropertyTypeAdditionalExpenses
    {
        /// <summary>
        /// The property is BaseDocEntry; its column is BaseAbsEnt, not the row's own DocEntry key.
        /// </summary>
        [B1BusinessObjectPropertyInformation("BaseDocEntry", "BaseAbsEnt", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "")]	BaseDocEntry,
        [B1BusinessObjectPropertyInformation("BaseDocLine", "BaseLnNum", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "")]	BaseDocLine,
        [B1BusinessObjectPropertyInformation("BaseDocType", "BaseType", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "")]	BaseDocType,
        /// <summary>
        /// The five distribution rules map to columns OcrCode through OcrCode5. Each is capped at 8
        /// characters, and all of them link to the same OcrCode field of OOCR.
        /// </summary>
        [B1BusinessObjectPropertyInformation("DistributionRule", "OcrCode", B1BusinessObjectPropertyValueType.String, 8, false, false, "", "", LinkedTable = "OOCR", LinkedField = "OcrCode")]	DistributionRule,
        [B1BusinessObjectPropertyInformation("DistributionRule2", "OcrCode2", B1BusinessObjectPropertyValueType.String, 8, false, false, "", "", LinkedTable = "OOCR", LinkedField = "OcrCode")]	DistributionRule2,
        [B1BusinessObjectPropertyInformation("DistributionRule3", "OcrCode3", B1BusinessObjectPropertyValueType.String, 8, false, false, "", "", LinkedTable = "OOCR", LinkedField = "OcrCode")]	DistributionRule3,
        [B1BusinessObjectPropertyInformation("DistributionRule4", "OcrCode4", B1BusinessObjectPropertyValueType.String, 8, false, false, "", "", LinkedTable = "OOCR", LinkedField = "OcrCode")]	DistributionRule4,
        [B1BusinessObjectPropertyInformation("DistributionRule5", "OcrCode5", B1BusinessObjectPropertyValueType.String, 8, false, false, "", "", LinkedTable = "OOCR", LinkedField = "OcrCode")]	DistributionRule5,
        [B1BusinessObjectPropertyInformation("ExpenseCode", "ExpnsCode", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "", LinkedTable = "OEXD", LinkedField = "ExpnsCode")]	ExpenseCode,
        /// <summary>
        /// LineNum is the only ReadOnly entry in this enum.
        /// </summary>
        [B1BusinessObjectPropertyInformation("LineNum", "LineNum", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "", ReadOnly = true)]	LineNum,
        [B1BusinessObjectPropertyInformation("LineTotal", "LineTotal", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "")]	LineTotal,
        [B1BusinessObjectPropertyInformation("Project", "Project", B1BusinessObjectPropertyValueType.String, 8, false, false, "", "", LinkedTable = "OPRJ", LinkedField = "PrjCode")]	Project,
        /// <summary>
        /// Remarks is stored in the column Comments, while its property name stays Remarks.
        /// </summary>
        [B1BusinessObjectPropertyInformation("Remarks", "Comments", B1BusinessObjectPropertyValueType.String, 100, false, false, "", "")]	Remarks,
        /// <summary>
        /// Status is the only BoStatus entry, with length 1 like the enum-typed header fields.
        /// </summary>
        [B1BusinessObjectPropertyInformation("Status", "Status", B1BusinessObjectPropertyValueType.BoStatus, 1, false, false, "", "")]	Status,
        [B1BusinessObjectPropertyInformation("TaxCode", "TaxCode", B1BusinessObjectPropertyValueType.String, 8, false, false, "", "", LinkedTable = "OSTC", LinkedField = "Code")]	TaxCode,
        /// <summary>
        /// UserDefinedField carries no attribute, so reading B1BusinessObjectPropertyInformation on
        /// it gets nothing.
        /// </summary>
        UserDefinedField,
        [B1BusinessObjectPropertyInformation("VatGroup", "VatGroup", B1BusinessObjectPropertyValueType.String, 8, false, false, "", "", LinkedTable = "OVTG", LinkedField = "Code")]	VatGroup
    }
}
