using System;
using JetBrains.Annotations;

namespace SBO
{
    /// <summary>
    /// Specify that a class needs to be mapped into the SBO database
    /// e.g. mapping a class to a database table. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true), MeansImplicitUse]
    public class B1ClassIdentifier : Attribute
    {
        /// <summary>
        /// Uid is the table, UDO or data name that the class maps to. Where a query is built, it is
        /// the bracketed name in FROM.
        /// </summary>
        public String Uid { get; private set; }
        public B1ClassIdentifierType Type { get; set; }

        public B1ClassIdentifier(B1ClassIdentifierType type, String uid)
        {
            this.Uid = uid;
            this.Type = type;
        }
    }

    /// <summary>
    /// Typed shorthand for a table mapping. Several identifiers may sit on one class, one for each
    /// identifier type.
    /// </summary>
    public class B1Table : B1ClassIdentifier
    {
        /// <summary>
        /// Define a table where the field in the tabel is filled with data
        /// </summary>
        /// <param name="uid">Name of the table e.g OSBO</param>
        public B1Table(String uid)
            : base(B1ClassIdentifierType.Table, uid)
        {
        }
    }

    public class B1Udo : B1ClassIdentifier
    {
        public B1Udo(String uid)
            : base(B1ClassIdentifierType.Udo, uid)
        {
        }
    }

    public class B1Data : B1ClassIdentifier
    {
        public B1Data(String uid)
            : base(B1ClassIdentifierType.Data, uid)
        {
        }
    }
}
