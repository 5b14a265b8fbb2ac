/*
 * Wraps a SAP UI grid checkbox column and forwards almost every member to it one-to-one. Display
 * and summing settings go through the column's ColumnSetting object, the title through
 * TitleObject, and the two Ex color properties convert between System.Drawing.Color and the
 * integer OLE color the column stores. Check and Uncheck fold the two-argument Check call into
 * one-argument helpers, and SetInfo sets several properties in one call.
 */
using System.Drawing;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1GridColumnCheckBox
    {
        /// <summary>
        /// Held for the wrapper's lifetime; the wrapper keeps no state of its own, so two wrappers
        /// over one column see the same values.
        /// </summary>
        private readonly CheckBoxColumn _innerColumn;

        public B1GridColumnCheckBox(CheckBoxColumn innerColumn)
        {
            _innerColumn = innerColumn;
        }

        public int FontSize
        {
            get { return _innerColumn.FontSize; }
            set { _innerColumn.FontSize = value; }
        }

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

        /// <summary>
        /// Passes the column's sum text through unchanged; no numeric parsing is done here.
        /// </summary>
        public string SumValueAsString
        {
            get { return _innerColumn.ColumnSetting.SumValue; }
            set { _innerColumn.ColumnSetting.SumValue = value; }
        }

        public string UniqueId { get { return _innerColumn.UniqueID; } }

        public int Width
        {
            get { return _innerColumn.Width; }
            set { _innerColumn.Width = value; }
        }

        /// <summary>
        /// Raw OLE color integer; BackColorEx below reads and writes the same value as a Color.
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

        public Color BackColorEx
        {
            // OLE colors pack red in the low byte: Color.FromArgb(255, 0, 0) becomes 255
            // (0x0000FF), and FromOle(255) gives back red 255, green 0, blue 0; alpha is dropped
            // on write.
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

        public void Click(int rowIndex, bool doubleClick, int modifiersMask)
        {
            _innerColumn.Click(rowIndex, doubleClick, modifiersMask);
        }
        #region ICheckBoxColumn
        public string Title
        {
            // Title reads and writes TitleObject.Caption, so it and TitleObject show the same
            // text.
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

        public bool IsChecked(int rowIndex)
        {
            return _innerColumn.IsChecked(rowIndex);
        }

        public void Check(int rowIndex)
        {
            // Both helpers call the column's Check with an explicit flag, so Check always ticks
            // and Uncheck always clears the given row.
            _innerColumn.Check(rowIndex, true);
        }

        public void Uncheck(int rowIndex)
        {
            _innerColumn.Check(rowIndex, false);
        }

        public void SetInfo(int width, string title)
        {
            Width = width;
            Title = title;
        }

        /// <summary>
        /// Editable is set before width and title; the two-argument overload leaves Editable as it
        /// was.
        /// </summary>
        public void SetInfo(bool editable, int width, string title)
        {
            Editable = editable;
            Width = width;
            Title = title;
        }
        #endregion
    }
}
