/*
 * Describes the fields of an item price entry: an editable Currency linked to OCRN.CurrCode, an
 * editable Price, a read-only PriceList linked to OPLN.ListNum, and UserDefinedField with no
 * attribute.
 */
using SBO.DI.BusinessObjectGenerators.Common;
using System;

namespace SBO.DI.BusinessObjectGenerators.Item.PropertyTypes
{
    public enum B1ItemPropertyTypePricelist
    {
        [B1BusinessObjectPropertyInformation("Currency", "Currency", B1BusinessObjectPropertyValueType.String, 3, false, false, "", "", LinkedTable = "OCRN", LinkedField = "CurrCode")]
        Currency,
        [B1BusinessObjectPropertyInformation("Price", "Price", B1BusinessObjectPropertyValueType.Double, -1, false, false, "", "")]
        Price,
        [B1BusinessObjectPropertyInformation("PriceList", "PriceList", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "", ReadOnly = true, LinkedTable = "OPLN", LinkedField = "ListNum")]
        PriceList,
        UserDefinedField
    }
}
