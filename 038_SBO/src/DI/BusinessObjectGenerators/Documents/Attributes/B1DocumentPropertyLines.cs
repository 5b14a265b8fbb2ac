/*
 * Describes a document line property by storing its line property type as an integer, a validation
 * flag and a user-defined field id on the base property.
 */
namespace SBO.DI.BusinessObjectGenerators.Documents.Attributes
{
    #region

    using System;

    using Common;

    using PropertyTypes;

    #endregion

    public class B1DocumentPropertyLines : B1BusinessObjectProperty
    {
        #region Constructors and Destructors

        public B1DocumentPropertyLines(B1DocumentPropertyTypeLines propertyType, bool validate = true, string udfUid = "")
        {
            Validate = validate;
            TypeAsInteger = Convert.ToInt32(propertyType);
            UdfUid = udfUid;
        }

        #endregion Constructors and Destructors
    }
}
