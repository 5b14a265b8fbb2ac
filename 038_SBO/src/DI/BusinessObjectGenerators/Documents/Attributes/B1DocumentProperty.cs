/*
 * Records a document property's validation flag, its property type as an integer, and its udfUid
 * on inherited members.
 */
using System;
using SBO.DI.BusinessObjectGenerators.Common;
using SBO.DI.BusinessObjectGenerators.Documents.PropertyTypes;

namespace SBO.DI.BusinessObjectGenerators.Documents.Attributes
{
    public class B1DocumentProperty : B1BusinessObjectProperty
    {
        public B1DocumentProperty(B1DocumentPropertyType propertyType, bool validate = true, string udfUid = "")
        {
            Validate = validate;
            // Convert.ToInt32 stores the enum's underlying number, not its name.
            TypeAsInteger = Convert.ToInt32(propertyType);
            UdfUid = udfUid; 
        }
    }
}
