/*
 * Adds nothing to GridColumnCollection; the constructor only passes the grid to the base.
 */
using SAPbouiCOM;

namespace SBO.UI.FormItemCollections
{
    public class GridPictureColumnCollection : GridColumnCollection
    {
        public GridPictureColumnCollection(Grid innerGrid)
            : base(innerGrid)
        {
        }
    }
}
