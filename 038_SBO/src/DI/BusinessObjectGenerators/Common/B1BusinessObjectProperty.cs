/*
 * A base attribute holding a property type as an integer, a udfUid, a validation flag and an
 * optional B1BusinessObjectPropertyInformation. B1BusinessPartnerPropertyAddress, for example,
 * sets these from its enum argument.
 */
using System;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// Property attribute containing information for BusinessObjectPropertyGenerator.
    /// </summary>
    public class B1BusinessObjectProperty : Attribute
    {
        protected internal int TypeAsInteger { get; protected set; }
        public string UdfUid { get; protected set; }
        public bool Validate { get; set; }

        internal B1BusinessObjectPropertyInformation B1BusinessObjectPropertyInformation { get; set; }

        /// <summary>
        /// Leaves TypeAsInteger at 0, UdfUid null and Validate false until a derived constructor
        /// sets them.
        /// </summary>
        internal B1BusinessObjectProperty()
        { }

        internal B1BusinessObjectProperty(int typeAsInteger, string udfUid, bool validate, B1BusinessObjectPropertyInformation b1BusinessObjectPropertyInformation = null)
        {
            TypeAsInteger = typeAsInteger;
            UdfUid = udfUid;
            Validate = validate;
            B1BusinessObjectPropertyInformation = b1BusinessObjectPropertyInformation;
        }
    }
}
