/*
 * Two thin wrappers over SAP Business One UI grid columns: B1GridColumnPicture wraps a
 * PictureColumn and B1GridColumn wraps a general GridColumn. Nearly every member forwards straight
 * to the wrapped COM column, so reads and writes act on the live form. The Ex color properties
 * convert between the integer OLE colors the UI API uses and System.Drawing.Color. The SetInfo
 * overloads set width and title, and optionally editability, in one call.
 */
using System.Drawing;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Wraps a picture column. Besides the common column settings, it exposes per-row image paths
    /// through SetPath and GetPath.
    /// </summary>
    public class B1GridColumnPicture
    {
        /// <summary>
        /// The wrapped column. It is fixed at construction and never replaced.
        /// </summary>
        private readonly PictureColumn _innerColumn;

        public B1GridColumnPicture(PictureColumn innerColumn)
        {
            _innerColumn = innerColumn;
        }
        public int FontSize
        {
            get { return _innerColumn.FontSize; }
            set { _innerColumn.FontSize = value; }
        }
        /// <summary>
        /// Display type, sum type and sum value are kept on the column's ColumnSetting object, not
        /// on the column itself.
        /// </summary>
        public BoColumnDisplayType DisplayType
        {
            get { return _innerColumn.ColumnSetting.DisplayType; }
            set { _innerColumn.ColumnSetting.DisplayType = value; }
        }
        public BoColumnSumType SumType
        {
            get { return _innerColumn.ColumnSetting.SumType; }
            set { _innerColumn.ColumnSetting.SumType = value; }
        }
        public string SumValueAsString
        {
            get { return _innerColumn.ColumnSetting.SumValue; }
            set { _innerColumn.ColumnSetting.SumValue = value; }
        }
        /// <summary>
        /// Only a getter is offered, so the id cannot be changed through this wrapper.
        /// </summary>
        public string UniqueID
        {
            get { return _innerColumn.UniqueID; }
        }
        public int Width
        {
            get { return _innerColumn.Width; }
            set { _innerColumn.Width = value; }
        }
        /// <summary>
        /// BackColor and ForeColor carry the raw integer OLE values; the Ex variants below convert
        /// them.
        /// </summary>
        public int BackColor
        {
            get { return _innerColumn.BackColor; }
            set { _innerColumn.BackColor = value; }
        }
        public int ForeColor
        {
            get { return _innerColumn.ForeColor; }
            set { _innerColumn.ForeColor = value; }
        }
        /// <summary>
        /// Converts through ColorTranslator. OLE colors keep red in the low byte, so Color.Red is
        /// written as 255 and Color.Blue as 16711680.
        /// </summary>
        public Color BackColorEx
        {
            get { return ColorTranslator.FromOle(_innerColumn.BackColor); }
            set { _innerColumn.BackColor = ColorTranslator.ToOle(value); }
        }
        /// <summary>
        /// The same conversion as BackColorEx, applied to the text color.
        /// </summary>
        public Color ForeColorEx
        {
            get { return ColorTranslator.FromOle(_innerColumn.ForeColor); }
            set { _innerColumn.ForeColor = ColorTranslator.ToOle(value); }
        }
        public string Description
        {
            get { return _innerColumn.Description; }
            set { _innerColumn.Description = value; }
        }
        public bool Visible
        {
            get { return _innerColumn.Visible; }
            set { _innerColumn.Visible = value; }
        }
        public bool Editable
        {
            get { return _innerColumn.Editable; }
            set { _innerColumn.Editable = value; }
        }        
        public bool RightJustified
        {
            get { return _innerColumn.RightJustified; }
            set { _innerColumn.RightJustified = value; }
        }
        public int TextStyle
        {
            get { return _innerColumn.TextStyle; }
            set { _innerColumn.TextStyle = value; }
        }
        /// <summary>
        /// Forwards a click on the given row to the column. Here all three arguments are required,
        /// while B1GridColumn.Click defaults doubleClick to false and the mask to 0.
        /// </summary>
        public void Click(int rowIndex, bool doubleClick, int modifiersMask)
        {
            _innerColumn.Click(rowIndex, doubleClick, modifiersMask);
        }        
        /// <summary>
        /// Reads and writes the caption of the column's TitleObject; TitleObject gives access to
        /// the whole header object.
        /// </summary>
        public string Title
        {
            get { return _innerColumn.TitleObject.Caption; }
            set { _innerColumn.TitleObject.Caption = value; }
        }
        public ColumnTitle TitleObject
        {
            get { return _innerColumn.TitleObject; }
        }
        public BoGridColumnType Type
        {
            get { return _innerColumn.Type; }
            set { _innerColumn.Type = value; }
        }
        public bool AffectsFormMode
        {
            get { return _innerColumn.AffectsFormMode; }
            set { _innerColumn.AffectsFormMode = value; }
        }
        /// <summary>
        /// Sets the image path for the given row; GetPath reads it back for the same row index.
        /// </summary>
        public void SetPath(int rowIndex, string value)
        {
            _innerColumn.SetPath(rowIndex, value);
        }
        public string GetPath(int rowIndex)
        {
            return _innerColumn.GetPath(rowIndex);
        }
        /// <summary>
        /// Sets the width and then the title, and leaves editability as it is.
        /// </summary>
        public void SetInfo(int width, string title)
        {
            Width = width;
            Title = title;
        }
        /// <summary>
        /// Like the two-argument form, but sets Editable first.
        /// </summary>
        public void SetInfo(bool editable, int width, string title)
        {
            Editable = editable;
            Width = width;
            Title = title;
        }

    }
    /// <summary>
    /// Wraps a general grid column. InnerGridColumn also exposes the underlying COM object for
    /// calls this class does not forward.
    /// </summary>
    public class B1GridColumn
    {
        private readonly GridColumn _innerColumn;

        public B1GridColumn(GridColumn innerColumn)
        {
            _innerColumn = innerColumn;
        }

        public GridColumn InnerGridColumn
        {
            get
            {
                return _innerColumn;
            }
        }
        public int FontSize
        {
            get { return _innerColumn.FontSize; }
            set { _innerColumn.FontSize = value; }
        }        
        public string UniqueID
        {
            get { return _innerColumn.UniqueID; }
        }
        public int Width
        {
            get { return _innerColumn.Width; }
            set { _innerColumn.Width = value; }
        }
        public int BackColor
        {
            get { return _innerColumn.BackColor; }
            set { _innerColumn.BackColor = value; }
        }
        public int ForeColor
        {
            get { return _innerColumn.ForeColor; }
            set { _innerColumn.ForeColor = value; }
        }
        public Color BackColorEx
        {
            get { return ColorTranslator.FromOle(_innerColumn.BackColor); }
            set { _innerColumn.BackColor = ColorTranslator.ToOle(value); }
        }
        public Color ForeColorEx
        {
            get { return ColorTranslator.FromOle(_innerColumn.ForeColor); }
            set { _innerColumn.ForeColor = ColorTranslator.ToOle(value); }
        }
        public string Description
        {
            get { return _innerColumn.Description; }
            set { _innerColumn.Description = value; }
        }
        public bool Visible
        {
            get { return _innerColumn.Visible; }
            set { _innerColumn.Visible = value; }
        }
        public bool Editable
        {
            get { return _innerColumn.Editable; }
            set { _innerColumn.Editable = value; }
        }        
        public bool RightJustified
        {
            get { return _innerColumn.RightJustified; }
            set { _innerColumn.RightJustified = value; }
        }
        public int TextStyle
        {
            get { return _innerColumn.TextStyle; }
            set { _innerColumn.TextStyle = value; }
        }
        /// <summary>
        /// With the defaults, Click(2) sends a single click with a modifier mask of 0 to row index
        /// 2.
        /// </summary>
        public void Click(int rowIndex, bool doubleClick = false, int modifiersMask = 0)
        {
            _innerColumn.Click(rowIndex, doubleClick, modifiersMask);
        }        
        public string Title
        {
            get { return _innerColumn.TitleObject.Caption; }
            set { _innerColumn.TitleObject.Caption = value; }
        }
        public ColumnTitle TitleObject
        {
            get { return _innerColumn.TitleObject; }
        }
        public BoGridColumnType Type
        {
            get { return _innerColumn.Type; }
            set { _innerColumn.Type = value; }
        }
        public bool AffectsFormMode
        {
            get { return _innerColumn.AffectsFormMode; }
            set { _innerColumn.AffectsFormMode = value; }
        }
        /// <summary>
        /// Editable = Editable reads the current value and writes it back, so editability stays as
        /// it was and only the width and title change.
        /// </summary>
        public void SetInfo(int width, string title)
        {            
            Editable = Editable;
            Width = width;
            Title = title;
        }
        /// <summary>
        /// Sets editability, width and title, in that order.
        /// </summary>
        public void SetInfo(bool editable, int width, string title)
        {            
            Editable = editable;
            Width = width;
            Title = title;
        }

    }
}
