/*
 * Describes the fields of an item warehouse entry: WarehouseCode linked to OWHS.WhsCode, then
 * InStock, Committed and Ordered as read-only Double entries over columns OnHand, IsCommited and
 * OnOrder. UserDefinedField has no attribute, so a lookup on it finds none.
 */
using SBO.DI.BusinessObjectGenerators.Common;
using System;

namespace SBO.DI.BusinessObjectGenerators.Item.PropertyTypes
{
    public enum B1ItemPropertyTypeWarehouse
    {
        [B1BusinessObjectPropertyInformation("WarehouseCode", "WhsCode", B1BusinessObjectPropertyValueType.String, 8, false, false, "", "", LinkedTable = "OWHS", LinkedField = "WhsCode")]
        WarehouseCode,
        [B1BusinessObjectPropertyInformation("InStock", "OnHand", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "", ReadOnly = true)]
        InStock,
        [B1BusinessObjectPropertyInformation("Committed", "IsCommited", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "", ReadOnly = true)]
        Committed,
        [B1BusinessObjectPropertyInformation("Ordered", "OnOrder", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "", ReadOnly = true)]
        Ordered,
        UserDefinedField
    }
}
