/*
 * Lists the header fields of a document as enum members, each tagged with a
 * B1BusinessObjectPropertyInformation attribute. The attribute holds a property name, a column
 * name, a value type, a length, and optional link, read-only and empty-value settings. The first
 * string often matches the member name, but several members differ from it, so the member name
 * cannot stand in for the attribute's property or column name. The last four members carry no
 * attribute at all.
 */
using System;
using SBO.DI.BusinessObjectGenerators.Common;

namespace SBO.DI.BusinessObjectGenerators.Documents.PropertyTypes
{
    /// <summary>
    /// Members get implicit values from 0 upward in declaration order, so inserting or reordering a
    /// member changes the number of every member after it.
    /// </summary>
    public enum B1DocumentPropertyType
    {
        /// <summary>
        /// The positional arguments run property name, column name, value type, length, two
        /// booleans (false on every entry here) and two strings. Here both names are CardCode and
        /// the length is 15, and LinkedTable and LinkedField name the CardCode field of OCRD as
        /// this value's link.
        /// </summary>
        [B1BusinessObjectPropertyInformation("CardCode", "CardCode", B1BusinessObjectPropertyValueType.String, 15, false, false, "", "", LinkedTable = "OCRD", LinkedField = "CardCode")] CardCode,
        [B1BusinessObjectPropertyInformation("CardName", "CardName", B1BusinessObjectPropertyValueType.String, 100, false, false, "", "")]	CardName,
        /// <summary>
        /// ClosingRemarks is stored under the column Footer. It and OpeningRemarks (column Header)
        /// share the largest length in the enum, 64000.
        /// </summary>
        [B1BusinessObjectPropertyInformation("ClosingRemarks", "Footer", B1BusinessObjectPropertyValueType.String, 64000, false, false, "", "")]	ClosingRemarks,
        [B1BusinessObjectPropertyInformation("Comments", "Comments", B1BusinessObjectPropertyValueType.String, 254, false, false, "", "")]	Comments,
        /// <summary>
        /// The member Approved carries the property name Confirmed. YesNoEnum entries take length
        /// 1, as do the other single-character enum types here.
        /// </summary>
        [B1BusinessObjectPropertyInformation("Confirmed", "Confirmed", B1BusinessObjectPropertyValueType.YesNoEnum, 1, false, false, "", "")]	Approved,
        /// <summary>
        /// Length -1 appears on every Integer, Double and DateTime entry, while every String entry
        /// gives a positive maximum.
        /// </summary>
        [B1BusinessObjectPropertyInformation("ContactPersonCode", "CntctCode", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "", LinkedTable = "OCPR", LinkedField = "CntctCode")]	ContactPersonCode,
        [B1BusinessObjectPropertyInformation("DiscountPercent", "Discount", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "")]	DiscountPercent,
        /// <summary>
        /// DocCurrency is the only entry in this enum that sets IgnoreEmptyValues. It also caps the
        /// value at 3 characters and links it to CurrCode in OCRN.
        /// </summary>
        [B1BusinessObjectPropertyInformation("DocCurrency", "DocCur", B1BusinessObjectPropertyValueType.String, 3, false, false, "", "", IgnoreEmptyValues = true, LinkedTable = "OCRN", LinkedField = "CurrCode")]	DocCurrency,
        [B1BusinessObjectPropertyInformation("DocDate", "DocDate", B1BusinessObjectPropertyValueType.DateTime, -1, false, false, "", "")]	DocDate,
        [B1BusinessObjectPropertyInformation("DocDueDate", "DocDueDate", B1BusinessObjectPropertyValueType.DateTime, -1, false, false, "", "")]	DocDueDate,
        /// <summary>
        /// DocEntry is the only entry here marked ReadOnly; DocNum below is left writable.
        /// </summary>
        [B1BusinessObjectPropertyInformation("DocEntry", "DocEntry", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "", ReadOnly = true)]	DocEntry,
        [B1BusinessObjectPropertyInformation("DocNum", "DocNum", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "")]	DocNum,
        [B1BusinessObjectPropertyInformation("DocRate", "DocRate", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "")]	DocRate,

        /// <summary>
        /// DocType is the only entry typed BoDocumentTypes.
        /// </summary>
        [B1BusinessObjectPropertyInformation("DocType", "DocType", B1BusinessObjectPropertyValueType.BoDocumentTypes, 1, false, false, "", "")]	DocType,
        /// <summary>
        /// The member HandWrittem maps to the property and column HandWritten, so reading by member
        /// name and by attribute gives different spellings.
        /// </summary>
        [B1BusinessObjectPropertyInformation("HandWritten", "HandWritten", B1BusinessObjectPropertyValueType.YesNoEnum, 1, false, false, "", "")]	HandWrittem,
        // LanguageCode => Doc Lang
        [B1BusinessObjectPropertyInformation("LanguageCode", "LangCode", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "", LinkedTable = "OLNG", LinkedField = "Code")]	LanguageCode,
        // TransportationCode => Delivery
        [B1BusinessObjectPropertyInformation("TransportationCode", "TrnspCode", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "", LinkedTable = "OSHP", LinkedField = "TrnspCode")]	TransportationCode,
        [B1BusinessObjectPropertyInformation("NumAtCard", "NumAtCard", B1BusinessObjectPropertyValueType.String, 100, false, false, "", "")]	NumAtCard,
        [B1BusinessObjectPropertyInformation("OpeningRemarks", "Header", B1BusinessObjectPropertyValueType.String, 64000, false, false, "", "")]	OpeningRemarks,
        [B1BusinessObjectPropertyInformation("Project", "Project", B1BusinessObjectPropertyValueType.String, 8, false, false, "", "", LinkedTable = "OPRJ", LinkedField = "PrjCode")]	Project,
        [B1BusinessObjectPropertyInformation("SalesPersonCode", "SlpCode", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "", LinkedTable = "OSLP", LinkedField = "SlpCode")]	SalesPersonCode,
        [B1BusinessObjectPropertyInformation("Series", "Series", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "", LinkedTable = "NNM1", LinkedField = "Series")]	Series,
        
        //bustoaddresstype
        [B1BusinessObjectPropertyInformation("BillToAddressType", "AddrTypeB", B1BusinessObjectPropertyValueType.String, 100, false, false, "", "")]	BillToAddressType,
        /// <summary>
        /// Bill-to columns end in B, so BillToCity maps to CityB. The ship-to block below mirrors
        /// it with the suffix S and the same lengths and links.
        /// </summary>
        [B1BusinessObjectPropertyInformation("BillToBlock", "BlockB", B1BusinessObjectPropertyValueType.String, 100, false, false, "", "")]	BillToBlock,
        [B1BusinessObjectPropertyInformation("BillToBuilding", "BuildingB", B1BusinessObjectPropertyValueType.String, 100, false, false, "", "")]	BillToBuilding,
        [B1BusinessObjectPropertyInformation("BillToCity", "CityB", B1BusinessObjectPropertyValueType.String, 100, false, false, "", "")]	BillToCity,
        /// <summary>
        /// Country and state codes are capped at 3 characters and linked to OCRY and OCST. County
        /// is capped at 7, zip code at 20 and the other address parts at 100.
        /// </summary>
        [B1BusinessObjectPropertyInformation("BillToCountry", "CountryB", B1BusinessObjectPropertyValueType.String, 3, false, false, "", "", LinkedTable = "OCRY", LinkedField = "Code")]	BillToCountry,
        [B1BusinessObjectPropertyInformation("BillToCounty", "CountyB", B1BusinessObjectPropertyValueType.String, 7, false, false, "", "")]	BillToCounty,
        [B1BusinessObjectPropertyInformation("BillToState", "StateB", B1BusinessObjectPropertyValueType.String, 3, false, false, "", "", LinkedTable = "OCST", LinkedField = "Code")]	BillToState,
        [B1BusinessObjectPropertyInformation("BillToStreet", "StreetB", B1BusinessObjectPropertyValueType.String, 100, false, false, "", "")]	BillToStreet,
        [B1BusinessObjectPropertyInformation("BillToStreetNo", "StreetNoB", B1BusinessObjectPropertyValueType.String, 100, false, false, "", "")]	BillToStreetNo,
        [B1BusinessObjectPropertyInformation("BillToZipCode", "ZipCodeB", B1BusinessObjectPropertyValueType.String, 20, false, false, "", "")]	BillToZipCode,
        
        //shiptoaddresstype
        [B1BusinessObjectPropertyInformation("ShipToAddressType", "AddrTypeS", B1BusinessObjectPropertyValueType.String, 100, false, false, "", "")]	ShipToAddressType,
        [B1BusinessObjectPropertyInformation("ShipToBlock", "BlockS", B1BusinessObjectPropertyValueType.String, 100, false, false, "", "")]	ShipToBlock,
        [B1BusinessObjectPropertyInformation("ShipToBuilding", "BuildingS", B1BusinessObjectPropertyValueType.String, 100, false, false, "", "")]	ShipToBuilding,
        [B1BusinessObjectPropertyInformation("ShipToCity", "CityS", B1BusinessObjectPropertyValueType.String, 100, false, false, "", "")]	ShipToCity,
        [B1BusinessObjectPropertyInformation("ShipToCountry", "CountryS", B1BusinessObjectPropertyValueType.String, 3, false, false, "", "", LinkedTable = "OCRY", LinkedField = "Code")]	ShipToCountry,
        [B1BusinessObjectPropertyInformation("ShipToCounty", "CountyS", B1BusinessObjectPropertyValueType.String, 7, false, false, "", "")]	ShipToCounty,
        [B1BusinessObjectPropertyInformation("ShipToState", "StateS", B1BusinessObjectPropertyValueType.String, 3, false, false, "", "", LinkedTable = "OCST", LinkedField = "Code")]	ShipToState,
        [B1BusinessObjectPropertyInformation("ShipToStreet", "StreetS", B1BusinessObjectPropertyValueType.String, 100, false, false, "", "")]	ShipToStreet,
        [B1BusinessObjectPropertyInformation("ShipToStreetNo", "StreetNoS", B1BusinessObjectPropertyValueType.String, 100, false, false, "", "")]	ShipToStreetNo,
        [B1BusinessObjectPropertyInformation("ShipToZipCode", "ZipCodeS", B1BusinessObjectPropertyValueType.String, 20, false, false, "", "")]	ShipToZipCode,
        /// <summary>
        /// BillToCode takes the property and column name PayToCode, so the bill-to prefix does not
        /// carry through to the attribute.
        /// </summary>
        [B1BusinessObjectPropertyInformation("PayToCode", "PayToCode", B1BusinessObjectPropertyValueType.String, 50, false, false, "", "")]	BillToCode,
        [B1BusinessObjectPropertyInformation("ShipToCode", "ShipToCode", B1BusinessObjectPropertyValueType.String, 50, false, false, "", "")]	ShipToCode,
        /// <summary>
        /// BillToAddress and ShipToAddress map to Address and Address2, which allow 254 characters,
        /// more than any single address part.
        /// </summary>
        [B1BusinessObjectPropertyInformation("Address", "Address", B1BusinessObjectPropertyValueType.String, 254, false, false, "", "")]	BillToAddress,
        [B1BusinessObjectPropertyInformation("Address2", "Address2", B1BusinessObjectPropertyValueType.String, 254, false, false, "", "")]	ShipToAddress,

        /// <summary>
        /// DocTotal and DocTotalFc are unlinked Doubles. Only the column of DocTotalFc differs from
        /// its property name, in the upper-case FC.
        /// </summary>
        [B1BusinessObjectPropertyInformation("DocTotal", "DocTotal", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "")]	DocTotal,
        [B1BusinessObjectPropertyInformation("DocTotalFc", "DocTotalFC", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "")]	DocTotalFc,
        [B1BusinessObjectPropertyInformation("JournalMemo", "JrnlMemo", B1BusinessObjectPropertyValueType.String, 50, false, false, "", "")]	JournalMemo,
        
        /// <summary>
        /// Lines, AdditionExpenses, SpecialLines and UserDefinedField carry no attribute, so
        /// reading B1BusinessObjectPropertyInformation on them gets nothing. As the last members,
        /// they hold the highest values.
        /// </summary>
        Lines,
        AdditionExpenses,
        SpecialLines,
        UserDefinedField
    }

}
