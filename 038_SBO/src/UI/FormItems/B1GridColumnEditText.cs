/*
 * Wraps an SAP Business One UI API EditTextColumn of a grid and forwards each property and method
 * to it, so the wrapper keeps no column state of its own beyond the reference. Reads and writes go
 * straight to the live column. The color properties add conversion between OLE integers and
 * System.Drawing.Color, title text goes through the column's TitleObject, and display and sum
 * settings go through its ColumnSetting. The SetInfo overloads bundle several setters into one
 * call.
 */
using System;
using System.Drawing;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItems
{
    public class B1GridColumnEditText
    {
        /// <summary>
        /// The column passed in is stored as is, and every member later dereferences it; no null
        /// check is made here.
        /// </summary>
        public B1GridColumnEditText(EditTextColumn innerColumn)
        {
            _innerColumn = innerColumn;
        }

        /// <summary>
        /// Exposes the wrapped column for anything this class does not forward.
        /// </summary>
        public EditTextColumn InnerColumn { get { return _innerColumn; } }
        private readonly EditTextColumn _innerColumn;

        public int FontSize
        {
            get => _innerColumn.FontSize;
            set => _innerColumn.FontSize = value;
        }

        public String UniqueID
        {
            get => _innerColumn.UniqueID;
        }

        public int Width
        {
            get => _innerColumn.Width;
            set => _innerColumn.Width = value;

        }

        public int BackColor
        {
            get => _innerColumn.BackColor;
            set => _innerColumn.BackColor = value;
        }

        public int ForeColor
        {
            get => _innerColumn.ForeColor;
            set => _innerColumn.ForeColor = value;
        }

        /// <summary>
        /// Converts through the OLE integer stored in BackColor, whose low byte is red: setting
        /// Color.Red writes ToOle(Red) = 255 (0x0000FF), and reading 255 back gives a color with
        /// red 255, green 0 and blue 0.
        /// </summary>
        public Color BackColorEx
        {
            get => ColorTranslator.FromOle(BackColor);
            set => BackColor = ColorTranslator.ToOle(value);
        }

        /// <summary>
        /// Applies the same OLE conversion as BackColorEx, but to ForeColor.
        /// </summary>
        public Color ForeColorEx
        {
            get => ColorTranslator.FromOle(ForeColor);
            set => ForeColor = ColorTranslator.ToOle(value);
        }

        public string Description
        {
            get => _innerColumn.Description;
            set => _innerColumn.Description = value;
        }

        public bool Visible
        {
            get => _innerColumn.Visible;
            set => _innerColumn.Visible = value;
        }

        public bool Editable
        {
            get => _innerColumn.Editable;
            set => _innerColumn.Editable = value;
        }

        public bool RightJustified
        {
            get => _innerColumn.RightJustified;
            set => _innerColumn.RightJustified = value;
        }

        public int TextStyle
        {
            get => _innerColumn.TextStyle;
            set => _innerColumn.TextStyle = value;
        }

        public void Click(int rowIndex, bool doubleClick, int modifiersMask)
        {
            _innerColumn.Click(rowIndex, doubleClick, modifiersMask);
        }

        /// <summary>
        /// Reads and writes the caption of the column's title object, so it also reflects changes
        /// made through TitleObject.
        /// </summary>
        public string Title
        {
            get => _innerColumn.TitleObject.Caption;
            set => _innerColumn.TitleObject.Caption = value;
        }

        public ColumnTitle TitleObject
        {
            get => _innerColumn.TitleObject;
        }

        public BoGridColumnType Type
        {
            get => _innerColumn.Type;
            set => _innerColumn.Type = value;
        }

        public bool AffectsFormMode
        {
            get => _innerColumn.AffectsFormMode;
            set => _innerColumn.AffectsFormMode = value;
        }

        public string LinkedObjectType
        {
            get => _innerColumn.LinkedObjectType;
            set => _innerColumn.LinkedObjectType = value;
        }

        public void PressLink(int rowIndex)
        {
            _innerColumn.PressLink(rowIndex);
        }

        public void SetText(int rowIndex, String value)
        {
            _innerColumn.SetText(rowIndex, value);
        }

        public string GetText(int rowIndex)
        {
            return _innerColumn.GetText(rowIndex);
        }

        /// <summary>
        /// Sets the choose-from-list UID first and then the alias on the column.
        /// </summary>
        public void SetChooseFromList(string uid, string alias)
        {
            _innerColumn.ChooseFromListUID = uid;
            _innerColumn.ChooseFromListAlias = alias;
        }

        public string GetChooseFromListAlias()
        {
            return _innerColumn.ChooseFromListAlias;
        }

        public string GetChooseFromListUID()
        {
            return _innerColumn.ChooseFromListUID;
        }

        /// <summary>
        /// Writes Width before Title and leaves Editable unchanged.
        /// </summary>
        public void SetInfo(int width, string title)
        {
            Width = width;
            Title = title;
        }
        /// <summary>
        /// Works like the two-argument form, but sets Editable first.
        /// </summary>
        public void SetInfo(bool editable, int width, string title)
        {
            Editable = editable;
            Width = width;
            Title = title;
        }

        public void ClickPicker(int rowIndex)
        {
            _innerColumn.ClickPicker(rowIndex);
        }

        public BoPickerType PickerType
        {
            get => _innerColumn.PickerType;
        }

        /// <summary>
        /// DisplayType, SumType and SumValueAsString go through the column's ColumnSetting object
        /// rather than the column itself.
        /// </summary>
        public BoColumnDisplayType DisplayType
        {
            get => InnerColumn.ColumnSetting.DisplayType;
            set => InnerColumn.ColumnSetting.DisplayType = value;
        }
        public BoColumnSumType SumType
        {
            get => InnerColumn.ColumnSetting.SumType;
            set => InnerColumn.ColumnSetting.SumType = value;
        }
        /// <summary>
        /// The sum value is exchanged as a string in both directions.
        /// </summary>
        public String SumValueAsString
        {
            get => InnerColumn.ColumnSetting.SumValue;
            set => InnerColumn.ColumnSetting.SumValue = value;
        }

    }
}
