using System;
using SBO.DI.BusinessObjectGenerators.Common;
using SBO.DI.BusinessObjectGenerators.Documents.PropertyTypes;

namespace SBO.DI.BusinessObjectGenerators.Documents.Attributes
{
    /// <summary>
    /// Marks a document property as an additional-expenses field. The enum value is stored as an
    /// integer type id.
    /// </summary>
    public class B1DocumentPropertyAdditionalExpenses : B1BusinessObjectProperty
    {
        /// <summary>
        /// Used to denote a B1 Document Business Object property as an additional expenses field.
        /// </summary>
        /// <param name="propertyType">Identification type of the property</param>
        /// <param name="validate">Denotes whether the property is validated</param>
        /// <param name="udfUid">UID of the user defined field</param>
        public B1DocumentPropertyAdditionalExpenses(B1DocumentPropertyTypeAdditionalExpenses propertyType, bool validate = true, string udfUid = "")
        {
            Validate = validate;
            // The underlying enum value is kept, so renumbering the enum changes the mapping.
            TypeAsInteger = Convert.ToInt32(propertyType);
            UdfUid= udfUid;
        }
    }
}
