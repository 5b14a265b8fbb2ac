/*
 * Builds an item property attribute that stores the property type as an integer, with a validation
 * flag and an optional UDF id.
 */
using SBO.DI.BusinessObjectGenerators.Common;
using SBO.DI.BusinessObjectGenerators.Item.PropertyTypes;

namespace SBO.DI.BusinessObjectGenerators.Item.Attributes
{
    public class B1ItemProperty : B1BusinessObjectProperty
    {
        public B1ItemProperty(B1ItemPropertyType propertyType, bool validate = true, string udfUid = "")
        {
            Validate = validate;
            TypeAsInteger = System.Convert.ToInt32(propertyType);
            UdfUid = udfUid;
        }
    }
}
