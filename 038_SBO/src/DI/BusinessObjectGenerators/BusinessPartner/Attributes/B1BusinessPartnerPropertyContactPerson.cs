using System;
using SBO.DI.BusinessObjectGenerators.BusinessPartner.PropertyTypes;
using SBO.DI.BusinessObjectGenerators.Common;

namespace SBO.DI.BusinessObjectGenerators.BusinessPartner.Attributes
{
    /// <summary>
    /// Marks a business partner property as a contact-person field, storing the enum value as an
    /// integer.
    /// </summary>
    public class B1BusinessPartnerPropertyContactPerson : B1BusinessObjectProperty
    {
        ///<summary>
        ///Used to denote a B1 BusinessPartner Business Object property as a contact person field.
        ///</summary>
        ///<param name="propertyType">Identification type of the property</param>
        ///<param name="validate">Denotes whether the property is validated</param>
        ///<param name="udfUid">UID of the user defined field</param>
        public B1BusinessPartnerPropertyContactPerson(B1BusinessPartnerPropertyTypeContactPerson propertyType, bool validate = true, string udfUid = "")
        {
            Validate = validate;

            // The enum value becomes the integer type id, so reordering the enum changes which
            // field is mapped.
            TypeAsInteger = Convert.ToInt32(propertyType);

            UdfUid = udfUid;
        }
    }
}
