using SBO.DI.BusinessObjectGenerators.BusinessPartner.PropertyTypes;
using SBO.DI.BusinessObjectGenerators.Common;

namespace SBO.DI.BusinessObjectGenerators.BusinessPartner.Attributes
{
    /// <summary>
    /// Business partner attribute is the way we map properties in a user business object to properties in SAP business object.
    /// </summary>
    public class B1BusinessPartnerProperty : B1BusinessObjectProperty
    {
        /// <summary>
        /// Constructor for business partner attribute
        /// </summary>
        /// <param name="propertyType">Which set of SAP properties (mapping table) do you want to use</param>
        /// <param name="validate">Should the property be validated against business object</param>
        /// <param name="udfUid">Id of the user defined field</param>
        public B1BusinessPartnerProperty(B1BusinessPartnerPropertyType propertyType, bool validate = true, string udfUid = "")
        {
            // TypeAsInteger keeps the partner property type as its integer value so the shared
            // mapping code can compare it without knowing this enum; an empty UdfUid is the
            // default when no user defined field is meant.
            Validate = validate;
            TypeAsInteger = (int)propertyType;
            UdfUid = udfUid;
        }
    }
}
