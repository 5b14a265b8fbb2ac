/*
 * An attribute that tags a property with a business partner address property type, stored as its
 * integer value in TypeAsInteger, together with a validation flag and a udfUid that defaults to an
 * empty string.
 */
using System;
using SBO.DI.BusinessObjectGenerators.BusinessPartner.PropertyTypes;
using SBO.DI.BusinessObjectGenerators.Common;

namespace SBO.DI.BusinessObjectGenerators.BusinessPartner.Attributes
{
    /// <summary>
    /// Property attribute containing information for BusinessObjectPropertyGenerator.
    /// </summary>
    public class B1BusinessPartnerPropertyAddress : B1BusinessObjectProperty
    {
        public B1BusinessPartnerPropertyAddress(B1BusinessPartnerPropertyTypeAddress propertyType, bool validate = true, string udfUid = "")
        {
            Validate = validate;
            TypeAsInteger = Convert.ToInt32(propertyType);
            UdfUid = udfUid;
        }
    }
}
