namespace LanroVo
{
    public partial class LanroVoWhatIfRec
    {
        /// <summary>
        /// One selected row of the what-if matrix on its way to a purchase or production order.
        /// A class, so the document keys written to a row in the order loops stay on the row in
        /// the list; RowNum is the row's matrix position, where the keys are written back.
        /// </summary>
        private class ProcessRows
        {
            public int RowNum;
            public string CardCode;
            public string ItemCode;
            public string ItemName;
            public string UOM;
            public string SupWhs;
            public string SupType;
            public System.DateTime DueDate;
            public double QtyReq;
            public double OrdQty;
            public double Discount;
            public int DocNum;
            public int DocEntry;
        }
    }
}
