/*
 * Collects column descriptions for a matrix defined in XML. Each public Add method picks an item
 * type and calls one of three private Add overloads, which differ only in binding: none, a user
 * data source, or a table and field. Columns are appended to one list in call order, and
 * MatrixColumnCollection hands that list out as it is.
 */
using System.Collections.Generic;
using System.Drawing;
using SAPbouiCOM;
using Image = System.Drawing.Image;

namespace SBO.UI.FormItems.Xml
{
    public class XmlMatrixColumnCollection
    {
        /// <summary>
        /// The order of this list is the order in which the Add methods were called.
        /// </summary>
        private readonly List<XmlMatrixColumn> _colums;

        public XmlMatrixColumnCollection()
        {
            _colums = new List<XmlMatrixColumn>();
        }

        /// <summary>
        /// Returns the internal list itself, not a copy, so changes made through it change this
        /// collection.
        /// </summary>
        public List<XmlMatrixColumn> MatrixColumnCollection
        {
            get { return _colums; }
        }

        /// <summary>
        /// Steps shared by all three overloads: throw for a UID over ten characters before anything
        /// is added, create the column, and set title, width, editable and visible. The column is
        /// then appended and returned so callers can set more on it. This overload leaves DataBind
        /// unset.
        /// </summary>
        private XmlMatrixColumn Add(BoFormItemTypes type, string colUid, string caption, int width, bool editable, bool visible, bool displayDesc)
        {
            if (colUid.Length > 10)
            {
                throw new UidToLongException(colUid, 10, this);
            }
            var xmlColumn = new XmlMatrixColumn(colUid, type);
            // DisplayDesc is only ever switched on here; callers pass true for combo boxes and
            // false for every other type.
            if (displayDesc)
            {
                xmlColumn.DisplayDesc = true;
            }
            xmlColumn.Title = caption;
            xmlColumn.Width = width;
            xmlColumn.Editable = editable;
            xmlColumn.Visible = visible;
            _colums.Add(xmlColumn);
            return xmlColumn;
        }

        private XmlMatrixColumn Add(BoFormItemTypes type, string colUid, string caption, int width, bool editable, bool visible, string udsUid, bool displayDesc)
        {
            if (colUid.Length > 10)
            {
                throw new UidToLongException(colUid, 10, this);
            }
            var xmlColumn = new XmlMatrixColumn(colUid, type);
            if (displayDesc)
            {
                xmlColumn.DisplayDesc = true;
            }
            xmlColumn.Title = caption;
            xmlColumn.Width = width;
            xmlColumn.Editable = editable;
            xmlColumn.Visible = visible;
            // An empty table name with the UID as alias binds the column to a user data source.
            // For example, AddEditText(..., "UDS1") yields DataBind(true, "", "UDS1").
            xmlColumn.DataBind = new XmlMatrixColumnDataBind(true, string.Empty, udsUid);
            _colums.Add(xmlColumn);
            return xmlColumn;
        }

        private XmlMatrixColumn Add(BoFormItemTypes type, string colUid, string caption, int width, bool editable, bool visible, string table, string field, bool displayDesc)
        {
            if (colUid.Length > 10)
            {
                throw new UidToLongException(colUid, 10, this);
            }
            var xmlColumn = new XmlMatrixColumn(colUid, type);
            if (displayDesc)
            {
                xmlColumn.DisplayDesc = true;
            }
            xmlColumn.Title = caption;
            xmlColumn.Width = width;
            xmlColumn.Editable = editable;
            xmlColumn.Visible = visible;
            // Here the same bind type carries a real table and field, binding the column to
            // database data.
            xmlColumn.DataBind = new XmlMatrixColumnDataBind(true, table, field);
            _colums.Add(xmlColumn);
            return xmlColumn;
        }

        public XmlMatrixColumn AddEditText(string colUid, string caption, int width, bool editable, bool visible)
        {
            return Add(BoFormItemTypes.it_EDIT, colUid, caption, width, editable, visible, false);
        }

        public XmlMatrixColumn AddEditText(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
        {
            return Add(BoFormItemTypes.it_EDIT, colUid, caption, width, editable, visible, udsUid, false);
        }

        /// <summary>
        /// Linked buttons go through the unbound Add first, so the UID check and list append happen
        /// before LinkedObject is set.
        /// </summary>
        public XmlMatrixColumn AddLinkedButton(string colUid, string caption, int width, bool editable, bool visible, BoLinkedObject linkedObject)
        {
            var xmlMatrixColumn = Add(BoFormItemTypes.it_LINKED_BUTTON, colUid, caption, width, editable, visible, false);
            xmlMatrixColumn.LinkedObject = linkedObject;
            return xmlMatrixColumn;
        }

        public XmlMatrixColumn AddLinkedButton(string colUid, string caption, int width, bool editable, bool visible, string udsUid, BoLinkedObject linkedObject)
        {
            var xmlMatrixColumn = Add(BoFormItemTypes.it_LINKED_BUTTON, colUid, caption, width, editable, visible, udsUid, false);
            xmlMatrixColumn.LinkedObject = linkedObject;
            return xmlMatrixColumn;
        }

        /// <summary>
        /// In all three linked-button variants the returned column is the same instance already
        /// stored in the list, so setting LinkedObject afterwards updates the stored column.
        /// </summary>
        public XmlMatrixColumn AddLinkedButton(string colUid, string caption, int width, bool editable, bool visible, string table, string field, BoLinkedObject linkedObject)
        {
            var xmlMatrixColumn = Add(BoFormItemTypes.it_LINKED_BUTTON, colUid, caption, width, editable, visible, table, field, false);
            xmlMatrixColumn.LinkedObject = linkedObject;
            return xmlMatrixColumn;
        }

        public XmlMatrixColumn AddEditText(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
        {
            return Add(BoFormItemTypes.it_EDIT, colUid, caption, width, editable, visible, table, field, false);
        }

        /// <summary>
        /// Combo box columns are the only ones created with displayDesc true, in each of their
        /// three binding variants.
        /// </summary>
        public XmlMatrixColumn AddComboBox(string colUid, string caption, int width, bool editable, bool visible)
        {
            return Add(BoFormItemTypes.it_COMBO_BOX, colUid, caption, width, editable, visible,true);
        }

        public XmlMatrixColumn AddComboBox(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
        {
            return Add(BoFormItemTypes.it_COMBO_BOX, colUid, caption, width, editable, visible, udsUid,true);
        }

        public XmlMatrixColumn AddComboBox(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
        {
            return Add(BoFormItemTypes.it_COMBO_BOX, colUid, caption, width, editable, visible, table, field,true);
        }

        /// <summary>
        /// Check box columns follow the same three binding variants, with DisplayDesc left at its
        /// default.
        /// </summary>
        public XmlMatrixColumn AddCheckBox(string colUid, string caption, int width, bool editable, bool visible)
        {
            return Add(BoFormItemTypes.it_CHECK_BOX, colUid, caption, width, editable, visible,false);
        }

        public XmlMatrixColumn AddCheckBox(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
        {
            return Add(BoFormItemTypes.it_CHECK_BOX, colUid, caption, width, editable, visible, udsUid,false);
        }

        public XmlMatrixColumn AddCheckBox(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
        {
            return Add(BoFormItemTypes.it_CHECK_BOX, colUid, caption, width, editable, visible, table, field,false);
        }

        /// <summary>
        /// Picture columns take the same width, editable and visible arguments as the others;
        /// nothing picture-specific is set here.
        /// </summary>
        public XmlMatrixColumn AddPictureBox(string colUid, string caption, int width, bool editable, bool visible)
        {
            return Add(BoFormItemTypes.it_PICTURE, colUid, caption, width, editable, visible,false);
        }

        public XmlMatrixColumn AddPictureBox(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
        {
            return Add(BoFormItemTypes.it_PICTURE, colUid, caption, width, editable, visible, udsUid,false);
        }

        public XmlMatrixColumn AddPictureBox(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
        {
            return Add(BoFormItemTypes.it_PICTURE, colUid, caption, width, editable, visible, table, field,false);
        }
    }
}
