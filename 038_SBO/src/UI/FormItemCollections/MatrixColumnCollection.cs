using System.Collections.Generic;
using System;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// <para>Represents a collection of columns for a matrix</para>
    /// </summary>
    public class MatrixColumnCollection
    {
        #region Fields

        /// <summary>
        /// Column objects are cached per UID and per index separately, so the same column may sit
        /// in both caches.
        /// </summary>
        private readonly B1Matrix _innerMatrix;
        private Columns _innerColumns;
        private Dictionary<string, Column> _cachedColumnsByColUid;
        private Dictionary<int, Column> _cachedColumnsByIndex;

        /// <summary>
        /// Caches the first lookup per UID; entries are never cleared, even by Remove, so a removed
        /// or re-added column can still resolve to the old object.
        /// </summary>
        private Column GetCachedColumnByColUid(string colUid)
        {
            if (_cachedColumnsByColUid == null)
                _cachedColumnsByColUid = new Dictionary<string, Column>();

            if (!_cachedColumnsByColUid.ContainsKey(colUid))
                _cachedColumnsByColUid.Add(colUid, InnerColumns.Item(colUid));

            return _cachedColumnsByColUid[colUid];
        }

        /// <summary>
        /// Index-keyed cache; after a removal, indexes shift but cached entries keep pointing to
        /// the columns they first resolved.
        /// </summary>
        private Column GetCachedColumnByIndex(int index)
        {
            if (_cachedColumnsByIndex == null)
                _cachedColumnsByIndex = new Dictionary<int, Column>();

            if (!_cachedColumnsByIndex.ContainsKey(index))
                _cachedColumnsByIndex.Add(index, InnerColumns.Item(index));

            return _cachedColumnsByIndex[index];
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Forbids the generation of a standard-constructor
        /// </summary>
        public MatrixColumnCollection(B1Matrix innerMatrix)
        {
            _innerMatrix = innerMatrix;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a reference to the model-class of the collection
        /// </summary>
        private Columns InnerColumns
        {
            // Resolves the matrix columns lazily on first use and reuses them afterwards.
            get { return _innerColumns ?? (_innerColumns = _innerMatrix.InnerMatrix.Columns); }
        }

        /// <summary>
        /// Gets a reference to the enveloping class
        /// </summary>
        public B1Matrix InnerMatrix
        {
            get { return _innerMatrix; }
        }

        #endregion

        #region Methods

        #region Adding

        /// <summary>
        /// Creates a new column
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The added column object</returns>
        private B1Column Add(BoFormItemTypes type, string colUid, string caption, int width, bool editable, bool visible, bool displayDesc)
        {
            // Column UIDs are limited to 10 characters; a null colUid throws a
            // NullReferenceException here rather than ArgumentNullException.
            if (colUid.Length > 10)
                throw new UidToLongException(colUid, 10, this);

            Columns innerColumns = InnerColumns;

            Column newColumn = innerColumns.Add(colUid, type);
            // DisplayDesc is only ever switched on, never explicitly off; combo box columns pass
            // true so they show descriptions.
            if (displayDesc)
                newColumn.DisplayDesc = true;
            // The column caption is set as given, without the Hebrew accelerator handling buttons
            // and option buttons get.
            newColumn.TitleObject.Caption = caption;
            newColumn.Width = width;
            newColumn.Editable = editable;
            newColumn.Visible = visible;

            return new B1Column(newColumn, _innerMatrix);
        }

        /// <summary>
        /// Creates a new column
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The added column object</returns>
        private B1Column Add(BoFormItemTypes type, string colUid, string caption, int width, bool editable, bool visible, string udsUid, bool displayDesc)
        {
            if (colUid.Length > 10)
                throw new UidToLongException(colUid, 10, this);

            Columns innerColumns = InnerColumns;

            Column newColumn = innerColumns.Add(colUid, type);
            if (displayDesc)
                newColumn.DisplayDesc = true;
            newColumn.TitleObject.Caption = caption;
            newColumn.Width = width;
            newColumn.Editable = editable;
            newColumn.Visible = visible;
            // A binding failure is rethrown with the UDS UID in the message; the column has
            // already been added at that point and stays in the matrix.
            try { newColumn.DataBind.SetBound(true, string.Empty, udsUid); }
            catch (Exception ex) { throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, ex.Message)); }

            return new B1Column(newColumn, _innerMatrix);
        }

        /// <summary>
        /// Creates a new column
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The added column object</returns>
        private B1Column Add(BoFormItemTypes type, string colUid, string caption, int width, bool editable, bool visible, string table, string field, bool displayDesc)
        {
            if (colUid.Length > 10)
                throw new UidToLongException(colUid, 10, this);

            Columns innerColumns = InnerColumns;

            Column newColumn = innerColumns.Add(colUid, type);
            if (displayDesc)
                newColumn.DisplayDesc = true;
            newColumn.TitleObject.Caption = caption;
            newColumn.Width = width;
            newColumn.Editable = editable;
            newColumn.Visible = visible;
            // As above, a failed table binding leaves the new column in place; the message reminds
            // that user-defined tables need the '@' prefix.
            try { newColumn.DataBind.SetBound(true, table, field); }
            catch (Exception ex) { throw new Exception(string.Format("Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}", table, field, ex.Message)); }

            return new B1Column(newColumn, _innerMatrix);
        }

        #region EditText Columns

        /// <summary>
        /// Creates a new column
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The added column object</returns>
        public B1Column AddEditText(string colUid, string caption, int width, bool editable, bool visible)
        {
            return Add(BoFormItemTypes.it_EDIT, colUid, caption, width, editable, visible, false);
        }

        /// <summary>
        /// Creates a new column
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The added column object</returns>
        public B1Column AddEditText(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
        {
            return Add(BoFormItemTypes.it_EDIT, colUid, caption, width, editable, visible, udsUid, false);
        }

        /// <summary>
        /// Creates a new column
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The added column object</returns>
        public B1Column AddEditText(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
        {
            return Add(BoFormItemTypes.it_EDIT, colUid, caption, width, editable, visible, table, field, false);
        }

        #endregion

        #region LinkedBtn Columns

        /// <summary>
        /// Creates a new column
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The added column object</returns>
        public B1Column AddLinkedButton(string colUid, string caption, int width, bool editable, bool visible, BoLinkedObject linkedObject)
        {
            B1Column newColumn = Add(BoFormItemTypes.it_LINKED_BUTTON, colUid, caption, width, editable, visible, false);

            // The linked object can only be set after the column exists, via its extended object.
            LinkedButton innerLinkedButton = (LinkedButton)newColumn.InnerColumn.ExtendedObject;
            innerLinkedButton.LinkedObject = linkedObject;

            return newColumn;
        }

        /// <summary>
        /// Creates a new column
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The added column object</returns>
        public B1Column AddLinkedButton(string colUid, string caption, int width, bool editable, bool visible, string udsUid, BoLinkedObject linkedObject)
        {
            B1Column newColumn = Add(BoFormItemTypes.it_LINKED_BUTTON, colUid, caption, width, editable, visible, udsUid, false);

            LinkedButton innerLinkedButton = (LinkedButton)newColumn.InnerColumn.ExtendedObject;
            innerLinkedButton.LinkedObject = linkedObject;

            return newColumn;
        }

        /// <summary>
        /// Creates a new column
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The added column object</returns>
        public B1Column AddLinkedButton(string colUid, string caption, int width, bool editable, bool visible, string table, string field, BoLinkedObject linkedObject = BoLinkedObject.lf_None)
        {
            B1Column newColumn = Add(BoFormItemTypes.it_LINKED_BUTTON, colUid, caption, width, editable, visible, table, field, false);

            LinkedButton innerLinkedButton = (LinkedButton)newColumn.InnerColumn.ExtendedObject;
            innerLinkedButton.LinkedObject = linkedObject;

            return newColumn;
        }

        #endregion

        #region ComboBox Columns

        /// <summary>
        /// Creates a new column
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The added column object</returns>
        public B1Column AddComboBox(string colUid, string caption, int width, bool editable, bool visible)
        {
            // Combo box columns always display descriptions instead of raw values.
            return Add(BoFormItemTypes.it_COMBO_BOX, colUid, caption, width, editable, visible, true);
        }

        /// <summary>
        /// Creates a new column
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The added column object</returns>
        public B1Column AddComboBox(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
        {
            return Add(BoFormItemTypes.it_COMBO_BOX, colUid, caption, width, editable, visible, udsUid, true);
        }

        /// <summary>
        /// Creates a new column
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The added column object</returns>
        public B1Column AddComboBox(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
        {
            return Add(BoFormItemTypes.it_COMBO_BOX, colUid, caption, width, editable, visible, table, field, true);
        }

        #endregion

        #region CheckBox Columns

        /// <summary>
        /// Creates a new column
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The added column object</returns>
        public B1Column AddCheckBox(string colUid, string caption, int width, bool editable, bool visible)
        {
            return Add(BoFormItemTypes.it_CHECK_BOX, colUid, caption, width, editable, visible, false);
        }

        /// <summary>
        /// Creates a new column
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The added column object</returns>
        public B1Column AddCheckBox(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
        {
            return Add(BoFormItemTypes.it_CHECK_BOX, colUid, caption, width, editable, visible, udsUid, false);
        }

        /// <summary>
        /// Creates a new column
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The added column object</returns>
        public B1Column AddCheckBox(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
        {
            return Add(BoFormItemTypes.it_CHECK_BOX, colUid, caption, width, editable, visible, table, field, false);
        }

        #endregion

        #region PictureBox Columns

        /// <summary>
        /// Creates a new column
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The added column object</returns>
        public B1Column AddPictureBox(string colUid, string caption, int width, bool editable, bool visible)
        {
            return Add(BoFormItemTypes.it_PICTURE, colUid, caption, width, editable, visible, false);
        }

        /// <summary>
        /// Creates a new column
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The added column object</returns>
        public B1Column AddPictureBox(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
        {
            return Add(BoFormItemTypes.it_PICTURE, colUid, caption, width, editable, visible, udsUid, false);
        }

        /// <summary>
        /// Creates a new column
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The added column object</returns>
        public B1Column AddPictureBox(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
        {
            return Add(BoFormItemTypes.it_PICTURE, colUid, caption, width, editable, visible, table, field, false);
        }

        #endregion

        #endregion

        #region Removing

        /// <summary>
        /// Removes a column from the collection by reference
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        public void Remove(B1Column column)
        {
            // Removal goes through the UI API; the index cache is dropped, the UID cache keeps
            // its entries.
            InnerColumns.Remove(column.UniqueID);
            _cachedColumnsByIndex = null;
        }

        /// <summary>
        /// Removes a column from the collection by reference
        /// </summary>
        /// <param name="colUid">The UniqueID of the column to remove</param>
        /// <exception cref="ArgumentNullException"></exception>
        public void Remove(string colUid)
        {
            InnerColumns.Remove(colUid);
            _cachedColumnsByIndex = null;
        }

        /// <summary>
        /// Removes a column from the collection by reference
        /// </summary>
        /// <param name="index">The Index of the column to remove within the collection</param>
        /// <exception cref="ArgumentNullException"></exception>
        public void Remove(int index)
        {
            InnerColumns.Remove(index);
            _cachedColumnsByIndex = null;
        }

        #endregion

        #endregion

        #region Indexer

        /// <summary>
        /// Get the specified column in the matrix-collection by UniqueId
        /// </summary>
        /// <param name="colUid">UniqueID of the column</param>
        /// <exception cref="ArgumentNullException"/>
        /// <returns>The requested column-object</returns>
        public B1Column this[string colUid]
        {
            get
            {
                // Repeated access returns new wrappers around the same cached Column object.
                return new B1Column(GetCachedColumnByColUid(colUid), _innerMatrix);
            }
        }

        /// <summary>
        /// Get the specified column in the matrix-collection by Index
        /// </summary>
        /// <param name="index">Index of the column</param>
        /// <returns>The requested column-object</returns>
        public B1Column this[int index]
        {
            get
            {
                return new B1Column(GetCachedColumnByIndex(index), _innerMatrix);
            }
        }

        /// <summary>
        /// Returns the count of columns withing the collection
        /// </summary>
        public int Count
        {
            // Always asks the UI API, so it reflects removals that the caches do not.
            get { return InnerColumns.Count; }
        }

        #endregion
    }
}
