/*
 * Holds one data-table row as the list of column objects it is given; the same list reference is
 * kept.
 */
using System.Collections.Generic;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1DataTableRow
    {
        public List<B1DataTableColumn> Columns { get; private set; }

        public B1DataTableRow(List<B1DataTableColumn> columns)
        {
            this.Columns = columns;
        }
    }
}
