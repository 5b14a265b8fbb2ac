namespace SBO.UI.FormItemCollections
{
    //Helper: when used with datatable: only a subset of datatable types are compatible with B1: int, short, date, amount, sum and quantity.
    public class DataTableCollection
    {
        /// <summary>
        /// Every lookup goes through this form's data tables, so this collection holds no state of
        /// its own.
        /// </summary>
        private readonly B1Form _b1Form ;

        public DataTableCollection(B1Form b1Form)
        {
            _b1Form = b1Form;
        }

        /// <summary>
        /// Adds a new dataTable to the Collection
        /// </summary>
        /// <param name="uid">Unique ID to use for referencing the dataTable</param>
        /// <returns></returns>
        public SBO.UI.FormItems.B1DataTable Add(string uid)
        {
            // A duplicate uid is rejected by the form's data table collection, and that error is
            // not caught here.
            return new SBO.UI.FormItems.B1DataTable(_b1Form.InnerFormDataTables.Add(uid));
        }

        /// <summary>
        /// Returns the table with the specified UID ("1")
        /// </summary>
        /// <param name="uid">Unique ID of the table to return</param>
        /// <returns></returns>
        public SBO.UI.FormItems.B1DataTable this[string uid]
        {
            get
            {
                try
                {
                    // A new wrapper is created on each access, so two reads of the same uid return
                    // different wrapper instances.
                    return new SBO.UI.FormItems.B1DataTable(_b1Form.InnerFormDataTables.Item(uid));
                }
                catch
                {
                    // Every failure, whatever its cause, is reported as not found, along with the
                    // form's TypeEx to help trace which form was queried.
                    throw new DataTableNowFoundException(uid, _b1Form.TypeEx);
                }
            }
        }

        /// <summary>
        /// Returns the table at the specified index (2)
        /// </summary>
        /// <param name="index">The index of the table to return</param>
        /// <returns></returns>
        public SBO.UI.FormItems.B1DataTable this[int index]
        {
            get
            {
                try
                {
                    return new SBO.UI.FormItems.B1DataTable(_b1Form.InnerFormDataTables.Item(index));
                }
                catch
                {
                    // Errors with an out-of-range index are also reported as not found, not as an
                    // index error.
                    throw new DataTableNowFoundException(index, _b1Form.TypeEx);
                }
            }
        }

        /// <summary>
        /// Gets the total count of datatables on a Form
        /// </summary>
        public int Count
        {
            get { return _b1Form.InnerFormDataTables.Count; }
        }
    }
}
