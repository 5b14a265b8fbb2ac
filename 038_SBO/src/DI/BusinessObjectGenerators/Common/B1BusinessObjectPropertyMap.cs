/*
 * Holds the mapping for one business object property: the reflected property, its numeric type id,
 * value type, UDF UID and validation flag. Only PropertyInfo and the information object can be
 * changed after construction.
 */
using System.Reflection;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    ///     Describes the mapping between a business object property and the behind the scene definition
    /// </summary>
    internal class B1BusinessObjectPropertyMap : IB1BusinessObjectPropertyMap
    {
        public B1BusinessObjectPropertyMap(PropertyInfo propertyInfo, int propertyType, B1BusinessObjectPropertyInformation b1BusinessObjectPropertyInformation, string udfUid, B1ValueType valueType, bool validate)
        {
            PropertyInfo = propertyInfo;
            // The attribute classes turn their property-type enum into an int with
            // Convert.ToInt32, so ids from different enums share this field and the enum type
            // itself is not kept.
            TypeAsInteger = propertyType;
            B1BusinessObjectPropertyInformation = b1BusinessObjectPropertyInformation;
            UdfUid = udfUid;
            ValueType = valueType;
            Validate = validate;
        }

        public PropertyInfo PropertyInfo { get; set; }

        public B1BusinessObjectPropertyInformation B1BusinessObjectPropertyInformation { get; set; }

        public string UdfUid { get; private set; }

        public B1ValueType ValueType { get; private set; }

        public int TypeAsInteger { get; private set; }

        public bool Validate { get; private set; }

        public override string ToString()
        {
            // Produces "type - valuetype - information"; a null information object adds nothing
            // after the last separator.
            return TypeAsInteger+" - "+ValueType+" - "+B1BusinessObjectPropertyInformation;
        }
    }
}
