using SAPbouiCOM;
using SBO.Businesslogic;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class ClickController
    {
        /// <summary>
        /// Clicks the item of "$[$item.col.0]", or the cell of a matrix column in the keyword's row
        /// (else the event's target row). A keyword that gives no item uid does nothing.
        /// </summary>
        public static void ClickCommand(IFunctionActivationArguments activationsArguments, string arguments, bool doubleClick)
        {
            string keyword, itemUid, columnUid, type, row;
            DynamicItemData.GetItemColumnAndTypeByKeyword(arguments.Trim(), out keyword, out itemUid, out columnUid, out type, out row);

            if (itemUid != string.Empty)
            {
                if (columnUid == "0")
                {
                    activationsArguments.CurrentForm.Items[itemUid].Click(doubleClick);
                }
                else
                {
                    activationsArguments.CurrentForm.Matrixes[itemUid].Columns[columnUid].Cells
                        .Item(SetDataController.GetRow(activationsArguments, row))
                        .Click(doubleClick ? BoCellClickType.ct_Double : BoCellClickType.ct_Regular);
                }
            }
        }
    }
}
