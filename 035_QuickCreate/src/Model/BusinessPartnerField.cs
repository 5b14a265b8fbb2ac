using System;
using SBO;

namespace QuickCreate.Model
{
    /// <summary>
    /// A field of the quick create business partner form: a system item (ItemUid) or an OCRD user
    /// field (Udf), with its position on the form (999 = not shown). Rows of the customized fields
    /// table; sorting orders by position.
    /// </summary>
    [B1Table("@BOY_23_QCCBF")]
    public class BusinessPartnerField : IB1Object, IComparable<BusinessPartnerField>
    {
        public BusinessPartnerField()
        {
        }

        public BusinessPartnerField(string itemUid, int position, string udf, string name)
        {
            ItemUid = itemUid;
            Position = position;
            Udf = udf;
            Name = name;
        }

        [B1Field("U_BOY_ITEMUID")]
        public string ItemUid { get; private set; }

        [B1Field("U_BOY_POSITION")]
        public int Position { get; set; }

        [B1Field("U_BOY_UDF")]
        public string Udf { get; private set; }

        public string Name { get; private set; }

        public int CompareTo(BusinessPartnerField other)
        {
            return Position.CompareTo(other.Position);
        }
    }
}
