using System;
using JetBrains.Annotations;

namespace SBO
{
    /// <summary>
    /// Specify that a method needs to be mapped into the SBO database using its uid
    /// either via FieldMapping (mapping a classes field directly into a SBO table), 
    /// or via SubTableMapping mapping into a sub table of another class 
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true), MeansImplicitUse]
    public class B1PropertyIdentifier : Attribute
    {
        /// <summary>
        /// Type is what the map builders filter on. A subclass fixes it through the base
        /// constructor.
        /// </summary>
        public B1PropertyIdentifierType Type { get; set; }
        /// <summary>
        /// Uid is the column name placed in brackets in the generated SELECT.
        /// </summary>
        public String Uid { get; private set; }

        /// <summary>
        /// Don't ever set this property to a empty string ("" or string.Emty).
        /// Set it to empty string if you need to remove old value.
        /// </summary>
        public Object DoNotSetIfThisValue { get; set; }

		/// <summary>
		/// Several attributes may be placed on one property, and the map builders add one entry for
		/// each matching attribute.
		/// </summary>
		public B1PropertyIdentifier(B1PropertyIdentifierType type, String uid)
        {
            this.Type = type;
            this.Uid = uid;
        }
    }

    /// <summary>
    /// Specify that a field needs to be mapped into the SBO database
    /// e.g. mapping a classfield into a database table for a field
    /// in a database table. This class direcly maps the field to the uid given
    /// ***** This field does NOT support UDF fields directly since they are not fields
    /// ***** but sub tables for the SBO database ****
    /// </summary>
    public class B1Field : B1PropertyIdentifier
    {
        /// <summary>
        /// Used by GetB1PropertyIdentiferMap when the Field type is requested. Its Uid becomes a
        /// column of the class's own table.
        /// </summary>
        public B1Field(String uid)
            : base(B1PropertyIdentifierType.Field, uid)
        {
        }  
    }

    /// <summary>
    /// Specify that a sub table needs to be mapped into the SBO database
    /// e.g. mapping a classfield into a database table for a sub field in a sub table,
    /// UDF support,
    /// *****The existence of this mapping requieres the class to be a part of a
    /// parent class with a B1Table/B1Udo/B1Data Identifier ********
    /// The mapping is made based on the HeaderPropertyUidToMatch and LinesPropertyUidToMatch
    /// properties each pointing to a B1Table/B1Udo/B1Data Identifier uid
    /// </summary>
    public class B1SubTable : B1PropertyIdentifier
    {
        /// <summary>
        /// Sets up a mapping based on only one uid becomming the HeaderPropertyUidToMatch and LinesPropertyUidToMatch
        /// </summary>
        /// <param name="uid">matches the value of sub table to match both in header and lines table.</param>
        /// <param name="mappingUid">matches the value of both B1Table/B1Udo/B1Data Identifier Uids</param>
        public B1SubTable(String uid, String mappingUid)
            : base(B1PropertyIdentifierType.SubTable, uid)
        {
            // With a single mapping UID, the header and the lines match on the same column name.
            this.HeaderPropertyUidToMatch = mappingUid;
            this.LinesPropertyUidToMatch = mappingUid;
        }

        ///<summary>
        /// Sets up a mapping differender uids becomming the HeaderPropertyUidToMatch and LinesPropertyUidToMatch
        /// </summary>
        /// <param name="uid">matches the value of sub table to match both in header and lines table.</param>
        /// <param name="headerPropertyUidToMatch">matches the value of a B1Table/B1Udo/B1Data Identifier Uid, which contains the actual values to match</param>
        /// <param name="linesPropertyUidToMatch">matches the value of a B1Table/B1Udo/B1Data Identifier Uid, which contains the property that should match the value of the headers B1Table/B1Udo/B1Data Identifier Uid</param>
        public B1SubTable(String uid, String headerPropertyUidToMatch, String linesPropertyUidToMatch)
            : base(B1PropertyIdentifierType.SubTable, uid)
        {
            // BuildLineSql filters on the lines column only, using the header result keys as the
            // values. HeaderPropertyUidToMatch is not used there.
            this.HeaderPropertyUidToMatch = headerPropertyUidToMatch;
            this.LinesPropertyUidToMatch = linesPropertyUidToMatch;
        }

        public String HeaderPropertyUidToMatch { get; private set; }
        public String LinesPropertyUidToMatch { get; private set; }

    }

    /// <summary>
    /// To use together with B1Data - allow the assignment of which property name corresponds to the static column name in the datatable
    /// </summary>
    public class B1DataColumn : B1PropertyIdentifier
    {
        /// <summary>
        /// Uid names a static column of the datatable that is bound through B1Data.
        /// </summary>
        public B1DataColumn(String uid)
            : base(B1PropertyIdentifierType.DataColumn, uid)
        {
        }
    }
}
