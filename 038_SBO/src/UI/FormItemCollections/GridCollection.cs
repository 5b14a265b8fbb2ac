/*
 * Creates grid items on a form and wraps them as B1Grid objects, or wraps an existing grid found
 * by its unique ID. Each Add method asks CreateItem for a grid item, sets its width and height,
 * sets its selection mode and binds it to the inner table of the given B1DataTable. The AddToPane
 * variants pass a pane level to CreateItem where the Add variants pass null. The overloads that
 * take collapsLevel also set the grid's CollapseLevel once the table is bound.
 */
namespace SBO.UI.FormItemCollections
{
    using SBO.UI.FormItems;

    /// <summary>
    /// All the grids on a specific form.
    /// </summary>
    public class GridCollection : ItemCollection
    {
        public GridCollection(B1Form innerB1Form)
            : base(innerB1Form)
        {
        }

        /// <summary>
        /// Builds a grid the same way as the shorter Add, then sets CollapseLevel after the data
        /// table has been attached.
        /// </summary>
        public B1Grid Add(
            string itemUid,
            B1DataTable dataTable,
            int collapsLevel,
            int width,
            int height,
            SAPbouiCOM.BoMatrixSelect selectionMode)
        {
            var item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_GRID, null);
            item.Width = width;
            item.Height = height;
            var grid = (SAPbouiCOM.Grid)item.Specific;
            grid.SelectionMode = selectionMode;
            grid.DataTable = dataTable.InnerDataTable;
            grid.CollapseLevel = collapsLevel;

            return new B1Grid(item, InnerB1Form);
        }

        /// <summary>
        /// When no selection mode is given, ms_Auto is used. No collapse level is set here.
        /// </summary>
        public B1Grid Add(
            string itemUid,
            B1DataTable dataTable,
            int width,
            int height,
            SAPbouiCOM.BoMatrixSelect selectionMode = SAPbouiCOM.BoMatrixSelect.ms_Auto)
        {
            var item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_GRID, null);
            item.Width = width;
            item.Height = height;
            var grid = (SAPbouiCOM.Grid)item.Specific;
            grid.SelectionMode = selectionMode;
            grid.DataTable = dataTable.InnerDataTable;

            return new B1Grid(item, InnerB1Form);
        }

        /// <summary>
        /// Same steps as the Add overload with collapse level, except that panelevel goes to
        /// CreateItem in place of null.
        /// </summary>
        public B1Grid AddToPane(
            int panelevel,
            string itemUid,
            B1DataTable dataTable,
            int collapsLevel,
            int width,
            int height,
            SAPbouiCOM.BoMatrixSelect selectionMode)
        {
            var item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_GRID, panelevel);
            item.Width = width;
            item.Height = height;
            var grid = (SAPbouiCOM.Grid)item.Specific;
            grid.SelectionMode = selectionMode;
            grid.DataTable = dataTable.InnerDataTable;
            grid.CollapseLevel = collapsLevel;

            return new B1Grid(item, InnerB1Form);
        }

        public B1Grid AddToPane(
            int panelevel,
            string itemUid,
            B1DataTable dataTable,
            int width,
            int height,
            SAPbouiCOM.BoMatrixSelect selectionMode = SAPbouiCOM.BoMatrixSelect.ms_Auto)
        {
            var item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_GRID, panelevel);
            item.Width = width;
            item.Height = height;
            var grid = (SAPbouiCOM.Grid)item.Specific;
            grid.SelectionMode = selectionMode;
            grid.DataTable = dataTable.InnerDataTable;

            return new B1Grid(item, InnerB1Form);
        }

        /// <summary>
        /// Each read builds a new B1Grid around the item returned by GetItem, so two reads give two
        /// separate wrappers over the same item.
        /// </summary>
        public B1Grid this[string itemUid]
        {
            get
            {
                return new B1Grid(GetItem(itemUid), InnerB1Form);
            }
        }
    }
}
