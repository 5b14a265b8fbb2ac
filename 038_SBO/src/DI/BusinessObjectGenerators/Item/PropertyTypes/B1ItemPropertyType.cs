/*
 * Describes the fields of an item as enum members whose B1BusinessObjectPropertyInformation
 * attribute gives a first name, a second name, a value type, a number and optional link or
 * read-only settings. Most members are scalar fields. Prices, Warehouses and UserDefinedField
 * carry no attribute at all, so nothing in this enum describes their data. Members take their
 * numbers from their order, with AssetItem as 0.
 */
using SBO.DI.BusinessObjectGenerators.Common;

namespace SBO.DI.BusinessObjectGenerators.Item.PropertyTypes
{
    public enum B1ItemPropertyType
    {
        [B1BusinessObjectPropertyInformation("AssetItem", "AssetItem", B1BusinessObjectPropertyValueType.YesNoEnum, 1, false, false, "", "")]
        AssetItem,
        [B1BusinessObjectPropertyInformation("BarCode", "CodeBars", B1BusinessObjectPropertyValueType.String, 16, false, false, "", "")]
        BarCode,
        /// <summary>
        /// CostAccountingMethod, GlMethod, IssueMethod and ItemType use enum value types
        /// (BoInventorySystem, BoGlMethods, BoIssueMethod, ItemTypeEnum), each with number 1.
        /// </summary>
        [B1BusinessObjectPropertyInformation("CostAccountingMethod", "EvalSystem", B1BusinessObjectPropertyValueType.BoInventorySystem, 1, false, false, "", "")]
        CostAccountingMethod,
        /// <summary>
        /// DefaultWarehouse links to OWHS.WhsCode, the same table and field as WarehouseCode in
        /// B1ItemPropertyTypeWarehouse and in the document line enum.
        /// </summary>
        [B1BusinessObjectPropertyInformation("DefaultWarehouse", "DfltWH", B1BusinessObjectPropertyValueType.String, 8, false, false, "", "", LinkedTable = "OWHS", LinkedField = "WhsCode")]
        DefaultWarehouse,
        [B1BusinessObjectPropertyInformation("ForeignName", "FrgnName", B1BusinessObjectPropertyValueType.String, 100, false, false, "", "")]
        ForeignName,
        /// <summary>
        /// Frozen, FrozenFrom, FrozenTo and FrozenRemarks cover columns frozenFor, frozenFrom,
        /// frozenTo and frozenComm: a YesNoEnum flag, two DateTime bounds with -1 and a String of
        /// 30. The Valid group below repeats the same shape over validFor, validFrom, validTo and
        /// validComm.
        /// </summary>
        [B1BusinessObjectPropertyInformation("Frozen", "frozenFor", B1BusinessObjectPropertyValueType.YesNoEnum, 1, false, false, "", "")]
        Frozen,
        [B1BusinessObjectPropertyInformation("FrozenFrom", "frozenFrom", B1BusinessObjectPropertyValueType.DateTime, -1, false, false, "", "")]
        FrozenFrom,
        [B1BusinessObjectPropertyInformation("FrozenTo", "frozenTo", B1BusinessObjectPropertyValueType.DateTime, -1, false, false, "", "")]
        FrozenTo,
        [B1BusinessObjectPropertyInformation("FrozenRemarks", "frozenComm", B1BusinessObjectPropertyValueType.String, 30, false, false, "", "")]
        FrozenRemarks,
        [B1BusinessObjectPropertyInformation("Valid", "validFor", B1BusinessObjectPropertyValueType.YesNoEnum, 1, false, false, "", "")]
        Valid,
        [B1BusinessObjectPropertyInformation("ValidFrom", "validFrom", B1BusinessObjectPropertyValueType.DateTime, -1, false, false, "", "")]
        ValidFrom,
        [B1BusinessObjectPropertyInformation("ValidTo", "validTo", B1BusinessObjectPropertyValueType.DateTime, -1, false, false, "", "")]
        ValidTo,
        [B1BusinessObjectPropertyInformation("ValidRemarks", "validComm", B1BusinessObjectPropertyValueType.String, 30, false, false, "", "")]
        ValidRemarks,
        /// <summary>
        /// Members GlMethod, InventoryUoM and MainSupplier differ in case from their first names
        /// GLMethod, InventoryUOM and Mainsupplier, so a case-sensitive match between member name
        /// and first string fails for these three.
        /// </summary>
        [B1BusinessObjectPropertyInformation("GLMethod", "GLMethod", B1BusinessObjectPropertyValueType.BoGlMethods, 1, false, false, "", "")]
        GlMethod,
        [B1BusinessObjectPropertyInformation("InventoryItem", "InvntItem", B1BusinessObjectPropertyValueType.YesNoEnum, 1, false, false, "", "")]
        InventoryItem,
        [B1BusinessObjectPropertyInformation("InventoryUOM", "InvntryUom", B1BusinessObjectPropertyValueType.String, 20, false, false, "", "")]
        InventoryUoM,
        [B1BusinessObjectPropertyInformation("IsPhantom", "Phantom", B1BusinessObjectPropertyValueType.YesNoEnum, 1, false, false, "", "")]
        IsPhantom,
        [B1BusinessObjectPropertyInformation("IssueMethod", "IssueMthd", B1BusinessObjectPropertyValueType.BoIssueMethod, 1, false, false, "", "")]
        IssueMethod,
        /// <summary>
        /// ItemCode here has no link, while the document line ItemCode links to OITM.ItemCode.
        /// </summary>
        [B1BusinessObjectPropertyInformation("ItemCode", "ItemCode", B1BusinessObjectPropertyValueType.String, 20, false, false, "", "")]
        ItemCode,
        [B1BusinessObjectPropertyInformation("ItemName", "ItemName", B1BusinessObjectPropertyValueType.String, 100, false, false, "", "")]
        ItemName,
        /// <summary>
        /// ItemsGroupCode, Manufacturer and ShipType are Integer entries linked to OITB.ItmsGrpCod,
        /// OMRC.FirmCode and OSHP.TrnspCode, so linking is not limited to String entries.
        /// </summary>
        [B1BusinessObjectPropertyInformation("ItemsGroupCode", "ItmsGrpCod", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "", LinkedTable = "OITB", LinkedField = "ItmsGrpCod")]
        ItemsGroupCode,
        [B1BusinessObjectPropertyInformation("ItemType", "ItemType", B1BusinessObjectPropertyValueType.ItemTypeEnum, 1, false, false, "", "")]
        ItemType,
        /// <summary>
        /// MainSupplier reads from the second name CardCode, linked to OCRD.CardCode, so its member
        /// name and its column name share no text.
        /// </summary>
        [B1BusinessObjectPropertyInformation("Mainsupplier", "CardCode", B1BusinessObjectPropertyValueType.String, 15, false, false, "", "", LinkedTable = "OCRD", LinkedField = "CardCode")]
        MainSupplier,
        [B1BusinessObjectPropertyInformation("ManageBatchNumbers", "ManBtchNum", B1BusinessObjectPropertyValueType.YesNoEnum, 1, false, false, "", "")]
        ManageBatchNumbers,
        [B1BusinessObjectPropertyInformation("ManageSerialNumbers", "ManSerNum", B1BusinessObjectPropertyValueType.YesNoEnum, -1, false, false, "", "")]
        ManageSerialNumbers,
        [B1BusinessObjectPropertyInformation("ManageSerialNumbersOnReleaseOnly", "ManOutOnly", B1BusinessObjectPropertyValueType.YesNoEnum, -1, false, false, "", "")]
        ManageSerialNumbersOnReleaseOnly,
        [B1BusinessObjectPropertyInformation("ManageStockByWarehouse", "ByWh", B1BusinessObjectPropertyValueType.YesNoEnum, -1, false, false, "", "")]
        ManageStockByWarehouse,
        [B1BusinessObjectPropertyInformation("Manufacturer", "FirmCode", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "", LinkedTable = "OMRC", LinkedField = "FirmCode")]
        Manufacturer,
        [B1BusinessObjectPropertyInformation("MaxInventory", "MaxLevel", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "")]
        MaxInventory,
        [B1BusinessObjectPropertyInformation("MinInventory", "MinLevel", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "")]
        MinInventory,
        [B1BusinessObjectPropertyInformation("Picture", "PicturName", B1BusinessObjectPropertyValueType.String, 200, false, false, "", "")]
        Picture,
        [B1BusinessObjectPropertyInformation("PurchaseItem", "PrchseItem", B1BusinessObjectPropertyValueType.YesNoEnum, 1, false, false, "", "")]
        PurchaseItem,
        [B1BusinessObjectPropertyInformation("SalesItem", "SellItem", B1BusinessObjectPropertyValueType.YesNoEnum, 1, false, false, "", "")]
        SalesItem,
        [B1BusinessObjectPropertyInformation("ShipType", "ShipType", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "", LinkedTable = "OSHP", LinkedField = "TrnspCode")]
        ShipType,
        /// <summary>
        /// Prices, Warehouses and UserDefinedField have no attribute, so a lookup of
        /// B1BusinessObjectPropertyInformation on any of them finds none. A member added before
        /// them shifts the numbers of all three.
        /// </summary>
        Prices,
        Warehouses,
        UserDefinedField
    }
}
