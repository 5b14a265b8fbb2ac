/*
 * Lists the value kinds a property attribute can declare; the business-partner enums use String,
 * Integer, Double, DateTime, YesNoEnum and five Bo-prefixed kinds.
 */
using System;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    public enum B1BusinessObjectPropertyValueType
    {
        String,
        Integer,
        Double,
        DateTime,
        YesNoEnum,
        BoDocumentTypes,
        Unknown,
        BoStatus,
        BoItemTreeTypes,
        BoDocSpecialLineType,
        BoCardTypes,
        BoFatherCardTypes,
        BoVatStatus,
        BoAddressType,
        BoGenderTypes,
        BoInventorySystem,
        BoGlMethods,
        BoIssueMethod,
        ItemTypeEnum
    }
}
