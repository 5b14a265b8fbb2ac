using System;
using SBO.DI.BusinessObjectGenerators.Common;
using SBO.Businesslogic;

namespace SBO.DI.BusinessObjectGenerators.Documents.Attributes
{
    /// <summary>
    /// Used to mark a property to be part of a special line to
    /// propagate when interfaced with SBO
    /// </summary>
    public class B1DocumentPropertySpecialLines : B1BusinessObjectProperty
    {
        /// <summary>
        /// Stores the enum as an integer in the base TypeAsInteger; validation is on unless turned
        /// off.
        /// </summary>
        public B1DocumentPropertySpecialLines(PropertyTypes.B1DocumentPropertyTypeSpecialLines propertyType, bool validate = true)
            : base()
        {
            Validate = validate;
            TypeAsInteger = Convert.ToInt32(propertyType);
        }
    }
}
