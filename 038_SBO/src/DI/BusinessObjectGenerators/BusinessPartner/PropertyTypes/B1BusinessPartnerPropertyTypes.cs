/*
 * Describes the fields of a business partner, of its addresses and of its contact persons as three
 * enums, each member tagged with a B1BusinessObjectPropertyInformation attribute. Every attribute
 * gives two name strings, a value kind from B1BusinessObjectPropertyValueType and a number, and
 * some also set LinkedTable and LinkedField or ReadOnly = true. The data sits on the enum fields,
 * so it can only be reached by reflection on a member, and a member with no attribute yields
 * nothing. No member has an explicit value, so each member's number is its position in its enum.
 */
using System;

namespace SBO.DI.BusinessObjectGenerators.BusinessPartner.PropertyTypes
{
    /// <summary>
    /// Partner-level fields: 59 members numbered by position, from AdditionalId = 0 to
    /// UserDefinedField = 58. Inserting a member anywhere but the end shifts every later number by
    /// one, which matters wherever these values are stored or cast to integers.
    /// </summary>
    public enum B1BusinessPartnerPropertyType
    {
        /// <summary>
        /// Neither string need equal the member name: here the member is AdditionalId, the first
        /// string AdditionalID and the second AddID, so code cannot rebuild either string from the
        /// enum name. For String entries the number is positive, 18 here.
        /// </summary>
        [Common.B1BusinessObjectPropertyInformation("AdditionalID", "AddID", Common.B1BusinessObjectPropertyValueType.String, 18)]
        AdditionalId,
        /// <summary>
        /// YesNoEnum entries such as BackOrder pass 1 as the number, as do the Bo-prefixed kinds
        /// such as CardType, FatherType and VatLiable, while Integer, Double and DateTime entries
        /// pass -1.
        /// </summary>
        [Common.B1BusinessObjectPropertyInformation("BackOrder", "BackOrder", Common.B1BusinessObjectPropertyValueType.YesNoEnum, 1)]
        BackOrder,
        [Common.B1BusinessObjectPropertyInformation("BilltoDefault", "BillToDef", Common.B1BusinessObjectPropertyValueType.String, 50)]
        BillToDefault,
        [Common.B1BusinessObjectPropertyInformation("BlockDunning", "BlockDunn", Common.B1BusinessObjectPropertyValueType.YesNoEnum, 1)]
        BlockDunning,
        /// <summary>
        /// CardCode is a String of size 15; ChannelBp and FatherCard are also Strings of size 15
        /// that name CardCode as LinkedField, so changing this size without them would leave the
        /// three disagreeing.
        /// </summary>
        [Common.B1BusinessObjectPropertyInformation("CardCode", "CardCode", Common.B1BusinessObjectPropertyValueType.String, 15)]
        CardCode,
        [Common.B1BusinessObjectPropertyInformation("CardForeignName", "CardFName", Common.B1BusinessObjectPropertyValueType.String, 100)]
        CardForeignName,
        [Common.B1BusinessObjectPropertyInformation("CardName", "CardName", Common.B1BusinessObjectPropertyValueType.String, 100)]
        CardName,
        [Common.B1BusinessObjectPropertyInformation("CardType", "CardType", Common.B1BusinessObjectPropertyValueType.BoCardTypes, 1)]
        CardType,
        [Common.B1BusinessObjectPropertyInformation("Cellular", "Cellular", Common.B1BusinessObjectPropertyValueType.String, 50)]
        Cellular,
        /// <summary>
        /// LinkedTable and LinkedField are named arguments set only on some String and Integer
        /// entries; entries that leave them off carry no link in their metadata.
        /// </summary>
        [Common.B1BusinessObjectPropertyInformation("ChannelBP", "ChannlBP", Common.B1BusinessObjectPropertyValueType.String, 15, LinkedTable = "OCRD", LinkedField = "CardCode")]
        ChannelBp,
        /// <summary>
        /// Integer entries with a link, like this one, still pass -1 as the number; the LinkedField
        /// text GroupCode is the same as GroupCode's own LinkedField but is paired with a different
        /// LinkedTable, so the field name alone does not identify the link.
        /// </summary>
        [Common.B1BusinessObjectPropertyInformation("CommissionGroupCode", "CommGrCode", Common.B1BusinessObjectPropertyValueType.Integer, -1, LinkedTable = "OCOG", LinkedField = "GroupCode")]
        CommissionGroupCode,
        [Common.B1BusinessObjectPropertyInformation("CommissionPercent", "Commission", Common.B1BusinessObjectPropertyValueType.Double, -1)]
        CommissionPercent,
        [Common.B1BusinessObjectPropertyInformation("CreditLimit", "CreditLine", Common.B1BusinessObjectPropertyValueType.Double, -1)]
        CreditLimit,
        [Common.B1BusinessObjectPropertyInformation("Currency", "Currency", Common.B1BusinessObjectPropertyValueType.String, 3)]
        Currency,
        /// <summary>
        /// ReadOnly = true is set on exactly four entries in this enum, CurrentAccountBalance,
        /// OpenDeliveryNotesBalance, OpenOpportunities and OpenOrdersBalance, and on no address or
        /// contact-person entry.
        /// </summary>
        [Common.B1BusinessObjectPropertyInformation("CurrentAccountBalance", "Balance", Common.B1BusinessObjectPropertyValueType.Double, -1, ReadOnly = true)]
        CurrentAccountBalance,
        [Common.B1BusinessObjectPropertyInformation("DefaultTechnician", "DfTcnician", Common.B1BusinessObjectPropertyValueType.Integer, -1, LinkedTable = "OHEM", LinkedField = "EmpId")]
        DefaultTechnician,
        [Common.B1BusinessObjectPropertyInformation("DiscountPercent", "Discount", Common.B1BusinessObjectPropertyValueType.Double, -1)]
        DiscountPercent,
        [Common.B1BusinessObjectPropertyInformation("DunningTerm", "DunTerm", Common.B1BusinessObjectPropertyValueType.String, 25, LinkedTable = "ODUT", LinkedField = "TermCode")]
        DunningTerm,
        [Common.B1BusinessObjectPropertyInformation("EmailAddress", "E_Mail", Common.B1BusinessObjectPropertyValueType.String, 100)]
        EmailAddress,
        [Common.B1BusinessObjectPropertyInformation("FatherCard", "FatherCard", Common.B1BusinessObjectPropertyValueType.String, 15, LinkedTable = "OCRD", LinkedField = "CardCode")]
        FatherCard,
        [Common.B1BusinessObjectPropertyInformation("FatherType", "FatherType", Common.B1BusinessObjectPropertyValueType.BoFatherCardTypes, 1)]
        FatherType,
        [Common.B1BusinessObjectPropertyInformation("Fax", "Fax", Common.B1BusinessObjectPropertyValueType.String, 20)]
        Fax,
        [Common.B1BusinessObjectPropertyInformation("FederalTaxID", "LicTradNum", Common.B1BusinessObjectPropertyValueType.String, 32)]
        FederalTaxId,
        /// <summary>
        /// 64000 is the largest number in the file, shared only with BuildingFloorRoom in the
        /// address enum.
        /// </summary>
        [Common.B1BusinessObjectPropertyInformation("FreeText", "Free_Text", Common.B1BusinessObjectPropertyValueType.String, 64000)]
        FreeText,
        /// <summary>
        /// Frozen, FrozenFrom, FrozenTo and FrozenRemarks form a group that Valid, ValidFrom,
        /// ValidTo and ValidRemarks mirror: a YesNoEnum flag, two DateTime entries with -1, and a
        /// String of size 30.
        /// </summary>
        [Common.B1BusinessObjectPropertyInformation("Frozen", "frozenFor", Common.B1BusinessObjectPropertyValueType.YesNoEnum, 1)]
        Frozen,
        [Common.B1BusinessObjectPropertyInformation("FrozenFrom", "frozenFrom", Common.B1BusinessObjectPropertyValueType.DateTime, -1)]
        FrozenFrom,
        [Common.B1BusinessObjectPropertyInformation("FrozenTo", "frozenTo", Common.B1BusinessObjectPropertyValueType.DateTime, -1)]
        FrozenTo,
        [Common.B1BusinessObjectPropertyInformation("FrozenRemarks", "FrozenComm", Common.B1BusinessObjectPropertyValueType.String, 30)]
        FrozenRemarks,
        [Common.B1BusinessObjectPropertyInformation("GroupCode", "GroupCode", Common.B1BusinessObjectPropertyValueType.Integer, -1, LinkedTable = "OCRG", LinkedField = "GroupCode")]
        GroupCode,
        [Common.B1BusinessObjectPropertyInformation("LanguageCode", "LangCode", Common.B1BusinessObjectPropertyValueType.Integer, -1, LinkedTable = "OLNG", LinkedField = "Code")]
        LanguageCode,
        [Common.B1BusinessObjectPropertyInformation("MaxCommitment", "DebtLine", Common.B1BusinessObjectPropertyValueType.Double, -1)]
        MaxCommitment,
        [Common.B1BusinessObjectPropertyInformation("Notes", "Notes", Common.B1BusinessObjectPropertyValueType.String, 100)]
        Notes,
        [Common.B1BusinessObjectPropertyInformation("OpenDeliveryNotesBalance", "DNotesBal", Common.B1BusinessObjectPropertyValueType.Double, -1, ReadOnly = true)]
        OpenDeliveryNotesBalance,
        [Common.B1BusinessObjectPropertyInformation("OpenOpportunities", "OprCount", Common.B1BusinessObjectPropertyValueType.Integer, -1, ReadOnly = true)]
        OpenOpportunities,
        [Common.B1BusinessObjectPropertyInformation("OpenOrdersBalance", "OrderBalFC", Common.B1BusinessObjectPropertyValueType.Double, -1, ReadOnly = true)]
        OpenOrdersBalance,
        [Common.B1BusinessObjectPropertyInformation("PartialDelivery", "PartDelivr", Common.B1BusinessObjectPropertyValueType.YesNoEnum, 1)]
        PartialDelivery,
        /// <summary>
        /// Password is a String of size 32 here but size 8 in the contact-person enum; sizes are
        /// set per enum, not per member name.
        /// </summary>
        [Common.B1BusinessObjectPropertyInformation("Password", "Password", Common.B1BusinessObjectPropertyValueType.String, 32)]
        Password,
        [Common.B1BusinessObjectPropertyInformation("PayTermsGrpCode", "GroupNum", Common.B1BusinessObjectPropertyValueType.Integer, -1, LinkedTable = "OCTG", LinkedField = "GroupNum")]
        PayTermsGrpCode,
        [Common.B1BusinessObjectPropertyInformation("Phone1", "Phone1", Common.B1BusinessObjectPropertyValueType.String, 20)]
        Phone1,
        [Common.B1BusinessObjectPropertyInformation("Phone2", "Phone2", Common.B1BusinessObjectPropertyValueType.String, 20)]
        Phone2,
        [Common.B1BusinessObjectPropertyInformation("Picture", "Picture", Common.B1BusinessObjectPropertyValueType.String, 200)]
        Picture,
        /// <summary>
        /// Of the Integer entries in this enum, only PriceListNum and OpenOpportunities have no
        /// LinkedTable.
        /// </summary>
        [Common.B1BusinessObjectPropertyInformation("PriceListNum", "ListNum", Common.B1BusinessObjectPropertyValueType.Integer, -1)]
        PriceListNum,
        [Common.B1BusinessObjectPropertyInformation("Priority", "Priority", Common.B1BusinessObjectPropertyValueType.Integer, -1, LinkedTable = "OBPP", LinkedField = "PrioCode")]
        Priority,
        [Common.B1BusinessObjectPropertyInformation("ProjectCode", "ProjectCod", Common.B1BusinessObjectPropertyValueType.String, 8, LinkedTable = "OPRJ", LinkedField = "PrjCode")]
        ProjectCode,
        [Common.B1BusinessObjectPropertyInformation("SalesPersonCode", "SlpCode", Common.B1BusinessObjectPropertyValueType.Integer, -1, LinkedTable = "OSLP", LinkedField = "SlpCode")]
        SalesPersonCode,
        [Common.B1BusinessObjectPropertyInformation("ShippingType", "ShipType", Common.B1BusinessObjectPropertyValueType.Integer, -1, LinkedTable = "OSHP", LinkedField = "TrnspCode")]
        ShippingType,
        [Common.B1BusinessObjectPropertyInformation("ShipToDefault", "ShipToDef", Common.B1BusinessObjectPropertyValueType.String, 50)]
        ShipToDefault,
        [Common.B1BusinessObjectPropertyInformation("Territory", "Territory", Common.B1BusinessObjectPropertyValueType.Integer, -1, LinkedTable = "OTER", LinkedField = "territryID")]
        Territory,
        [Common.B1BusinessObjectPropertyInformation("Valid", "validFor", Common.B1BusinessObjectPropertyValueType.YesNoEnum, 1)]
        Valid,
        [Common.B1BusinessObjectPropertyInformation("ValidFrom", "validFrom", Common.B1BusinessObjectPropertyValueType.DateTime, -1)]
        ValidFrom,
        [Common.B1BusinessObjectPropertyInformation("ValidTo", "ValidTo", Common.B1BusinessObjectPropertyValueType.DateTime, -1)]
        ValidTo,
        [Common.B1BusinessObjectPropertyInformation("ValidRemarks", "ValidComm", Common.B1BusinessObjectPropertyValueType.String, 30)]
        ValidRemarks,
        [Common.B1BusinessObjectPropertyInformation("VatGroup", "ECVatGroup", Common.B1BusinessObjectPropertyValueType.String, 8, LinkedTable = "OVTG", LinkedField = "Code")]
        VatGroup,
        [Common.B1BusinessObjectPropertyInformation("VatLiable", "VatStatus", Common.B1BusinessObjectPropertyValueType.BoVatStatus, 1)]
        VatLiable,
        [Common.B1BusinessObjectPropertyInformation("Website", "IntrntSite", Common.B1BusinessObjectPropertyValueType.String, 100)]
        Website,
        /// <summary>
        /// ContactPersons and Addresses, values 55 and 56, carry no attribute, so reflection on
        /// them finds no names, kind or number to read.
        /// </summary>
        ContactPersons,
        Addresses,
        /// <summary>
        /// Unlike its unattributed neighbours, DefaultContactPerson (value 57) carries full
        /// metadata: a String of size 90.
        /// </summary>
        [Common.B1BusinessObjectPropertyInformation("ContactPerson", "CntctPrsn", Common.B1BusinessObjectPropertyValueType.String, 90)]
        DefaultContactPerson,
        /// <summary>
        /// Each of the three enums ends with an unattributed UserDefinedField; here it is 58, in
        /// the address enum 13 and in the contact-person enum 18.
        /// </summary>
        UserDefinedField
    }

    /// <summary>
    /// Address fields: 14 members, AddressName = 0 through UserDefinedField = 13; only AddressType
    /// uses a Bo-prefixed kind, and Country and State are the only linked entries.
    /// </summary>
    public enum B1BusinessPartnerPropertyTypeAddress
    {
        [Common.B1BusinessObjectPropertyInformation("AddressName", "Address", Common.B1BusinessObjectPropertyValueType.String, 50)]
        AddressName,
        [Common.B1BusinessObjectPropertyInformation("AddressType", "AdresType", Common.B1BusinessObjectPropertyValueType.BoAddressType, 1)]
        AddressType,
        [Common.B1BusinessObjectPropertyInformation("Block", "Block", Common.B1BusinessObjectPropertyValueType.String, 100)]
        Block,
        [Common.B1BusinessObjectPropertyInformation("BuildingFloorRoom", "Building", Common.B1BusinessObjectPropertyValueType.String, 64000)]
        BuildingFloorRoom,
        [Common.B1BusinessObjectPropertyInformation("City", "City", Common.B1BusinessObjectPropertyValueType.String, 100)]
        City,
        /// <summary>
        /// Country is a String of size 3 linked to field Code of OCRY, the same kind, size and link
        /// as PlaceOfBirth in the contact-person enum.
        /// </summary>
        [Common.B1BusinessObjectPropertyInformation("Country", "Country", Common.B1BusinessObjectPropertyValueType.String, 3, LinkedTable = "OCRY", LinkedField = "Code")]
        Country,
        [Common.B1BusinessObjectPropertyInformation("County", "County", Common.B1BusinessObjectPropertyValueType.String, 100)]
        County,
        /// <summary>
        /// FederalTaxId repeats the partner enum's FederalTaxId attribute argument for argument, so
        /// two members of separate enums carry identical metadata.
        /// </summary>
        [Common.B1BusinessObjectPropertyInformation("FederalTaxID", "LicTradNum", Common.B1BusinessObjectPropertyValueType.String, 32)]
        FederalTaxId,
        [Common.B1BusinessObjectPropertyInformation("State", "State", Common.B1BusinessObjectPropertyValueType.String, 3, LinkedTable = "OCST", LinkedField = "Code")]
        State,
        [Common.B1BusinessObjectPropertyInformation("Street", "Street", Common.B1BusinessObjectPropertyValueType.String, 100)]
        Street,
        [Common.B1BusinessObjectPropertyInformation("StreetNo", "StreetNo ", Common.B1BusinessObjectPropertyValueType.String, 100)]
        StreetNo,
        [Common.B1BusinessObjectPropertyInformation("TaxCode", "TaxCode", Common.B1BusinessObjectPropertyValueType.String, 8)]
        TaxCode,
        [Common.B1BusinessObjectPropertyInformation("ZipCode", "ZipCode", Common.B1BusinessObjectPropertyValueType.String, 20)]
        ZipCode,
        UserDefinedField
    }

    /// <summary>
    /// Contact-person fields: 19 members, Address = 0 through UserDefinedField = 18; Gender is the
    /// only Bo-prefixed kind, DateOfBirth the only DateTime and PlaceOfBirth the only linked entry.
    /// </summary>
    public enum B1BusinessPartnerPropertyTypeContactPerson
    {
        [Common.B1BusinessObjectPropertyInformation("Address", "Address", Common.B1BusinessObjectPropertyValueType.String, 100)]
        Address,
        [Common.B1BusinessObjectPropertyInformation("CityOfBirth", "BirthCity", Common.B1BusinessObjectPropertyValueType.String, 100)]
        CityOfBirth,
        [Common.B1BusinessObjectPropertyInformation("DateOfBirth", "BirthDate", Common.B1BusinessObjectPropertyValueType.DateTime, -1)]
        DateOfBirth,
        [Common.B1BusinessObjectPropertyInformation("E_Mail", "E_MailL", Common.B1BusinessObjectPropertyValueType.String, 100)]
        EMail,
        [Common.B1BusinessObjectPropertyInformation("Fax", "Fax", Common.B1BusinessObjectPropertyValueType.String, 20)]
        Fax,
        [Common.B1BusinessObjectPropertyInformation("Gender", "Gender", Common.B1BusinessObjectPropertyValueType.BoGenderTypes, 1)]
        Gender,
        [Common.B1BusinessObjectPropertyInformation("MobilePhone", "Cellolar", Common.B1BusinessObjectPropertyValueType.String, 50)]
        MobilePhone,
        [Common.B1BusinessObjectPropertyInformation("Name", "Name", Common.B1BusinessObjectPropertyValueType.String, 50)]
        Name,
        [Common.B1BusinessObjectPropertyInformation("Pager", "Pager", Common.B1BusinessObjectPropertyValueType.String, 30)]
        Pager,
        [Common.B1BusinessObjectPropertyInformation("Password", "Password", Common.B1BusinessObjectPropertyValueType.String, 8)]
        Password,
        /// <summary>
        /// The second string here is Tel1, not Phone1 as in the partner enum, so a member name
        /// shared across enums does not mean shared strings.
        /// </summary>
        [Common.B1BusinessObjectPropertyInformation("Phone1", "Tel1", Common.B1BusinessObjectPropertyValueType.String, 20)]
        Phone1,
        [Common.B1BusinessObjectPropertyInformation("Phone2", "Tel2", Common.B1BusinessObjectPropertyValueType.String, 20)]
        Phone2,
        [Common.B1BusinessObjectPropertyInformation("PlaceOfBirth", "BirthPlace", Common.B1BusinessObjectPropertyValueType.String, 3, LinkedTable = "OCRY", LinkedField = "Code")]
        PlaceOfBirth,
        [Common.B1BusinessObjectPropertyInformation("Position", "Position", Common.B1BusinessObjectPropertyValueType.String, 90)]
        Position,
        [Common.B1BusinessObjectPropertyInformation("Profession", "Profession", Common.B1BusinessObjectPropertyValueType.String, 50)]
        Profession,
        [Common.B1BusinessObjectPropertyInformation("Remarks1", "Notes1", Common.B1BusinessObjectPropertyValueType.String, 100)]
        Remarks1,
        [Common.B1BusinessObjectPropertyInformation("Remarks2", "Notes2", Common.B1BusinessObjectPropertyValueType.String, 100)]
        Remarks2,
        [Common.B1BusinessObjectPropertyInformation("Title", "Title", Common.B1BusinessObjectPropertyValueType.String, 10)]
        Title,

        UserDefinedField
    }
}
