/*
 * Describes the fields of a document special line as enum members with attributes: an Integer line
 * reference, a String text field with 64000 and a line type of the enum value type
 * BoDocSpecialLineType.
 */
using SBO.DI.BusinessObjectGenerators.Common;

namespace SBO.DI.BusinessObjectGenerators.Documents.PropertyTypes
{
    public enum B1DocumentPropertyTypeSpecialLines
    {
        [B1BusinessObjectPropertyInformation("AfterLineNumber", "AftLineNum", B1BusinessObjectPropertyValueType.Integer, -1, false, false, "", "")]
        AfterLineNumber,
        [B1BusinessObjectPropertyInformation("LineText", "LineText", B1BusinessObjectPropertyValueType.String, 64000, false, false, "", "")]
        LineText,
        [B1BusinessObjectPropertyInformation("LineType", "LineType", B1BusinessObjectPropertyValueType.BoDocSpecialLineType, 1, false, false, "", "")]
        LineType
    }
}
