using System;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// <para>Represents a collection of Matrices for a Form</para>
    /// </summary>
    public class MatrixCollection : ItemCollection
    {
        public MatrixCollection(B1Form innerB1Form)
            : base(innerB1Form)
        {
        }

        /// <summary>
        /// Adds a new item to the collection
        /// </summary>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="width">The width of the item</param>
        /// <param name="height">The Height of the item</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1Matrix Add(string itemUid, int width, int height)
        {
            // Without a selection mode the UI API default applies.
            Item newItem = CreateItem(itemUid, BoFormItemTypes.it_MATRIX);
            newItem.Width = width;
            newItem.Height = height;

            return new B1Matrix(newItem, InnerB1Form);
        }

        /// <summary>
        /// Adds a new item to the collection
        /// </summary>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="width">The width of the item</param>
        /// <param name="height">The Height of the item</param>
        /// <param name="selectionMode">Selectionmode of the matrix</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1Matrix Add(string itemUid, int width, int height, BoMatrixSelect selectionMode)
        {
            Item newItem = CreateItem(itemUid, BoFormItemTypes.it_MATRIX);
            newItem.Width = width;
            newItem.Height = height;

            // Selection mode is set through the matrix specific object, after size is applied.
            Matrix innerMatrix = (Matrix)newItem.Specific;
            innerMatrix.SelectionMode = selectionMode;

            return new B1Matrix(newItem, InnerB1Form);
        }

        /// <summary>
        /// Adds a new item to a pane of the form
        /// </summary>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="width">The width of the item</param>
        /// <param name="height">The Height of the item</param>
        /// <param name="paneLevel">Level of the pane</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1Matrix AddToPane(int panelevel, string itemUid, int width, int height)
        {
            // Like Add, but the matrix is placed on the given pane level.
            Item newItem = CreateItem(itemUid, BoFormItemTypes.it_MATRIX, panelevel);
            newItem.Width = width;
            newItem.Height = height;

            return new B1Matrix(newItem, InnerB1Form);
        }

        /// <summary>
        /// Adds a new item to a pane of the form
        /// </summary>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="width">The width of the item</param>
        /// <param name="height">The Height of the item</param>
        /// <param name="paneLevel">Level of the pane</param>
        /// <param name="selectionMode">Selectionmode of the matrix</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1Matrix AddToPane(int panelevel, string itemUid, int width, int height, BoMatrixSelect selectionMode)
        {
            Item newItem = CreateItem(itemUid, BoFormItemTypes.it_MATRIX, panelevel);
            newItem.Width = width;
            newItem.Height = height;

            Matrix innerMatrix = (Matrix)newItem.Specific;
            innerMatrix.SelectionMode = selectionMode;

            return new B1Matrix(newItem, InnerB1Form);
        }

        /// <summary>
        /// Get the specified matrix in the collection by UniqueId
        /// </summary>
        /// <param name="itemUid">UniqueID of the item</param>
        /// <returns>The requested object</returns>
        public B1Matrix this[string itemUid]
        {
            get { return new B1Matrix(GetItem(itemUid), InnerB1Form); }
        }
    }
}
