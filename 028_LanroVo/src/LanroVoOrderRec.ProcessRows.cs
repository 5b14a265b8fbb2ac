/*
 * Groups one row's codes, due date, quantity, discount and document number into a private value
 * type nested in LanroVoOrderRec.
 */
namespace LanroVo
{
    public partial class LanroVoOrderRec
    {
        /// <summary>
        /// Being a struct, each assignment or by-value pass copies all nine fields, so changing a
        /// copy leaves the original unchanged.
        /// </summary>
        private struct ProcessRows
        {
            public string Code;
            public string CardCode;
            public string ItemCode;
            public string SupWhs;
            public string SupType;
            public System.DateTime DueDate;
            public double QtyReq;
            public double Discount;
            public int DocNum;
        }
    }
}
