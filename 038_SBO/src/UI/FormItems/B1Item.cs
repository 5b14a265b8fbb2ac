/*
 * Wraps an SAPbouiCOM Item together with the B1Form that owns it, and forwards position, size,
 * pane, color and state properties straight to the item. No values are cached: every read and
 * write goes to the wrapped item. The placement helpers move this item relative to another one.
 * Their string overloads resolve the UID through the form's GetItem and then call the B1Item
 * overloads. ItemValue and TextStyle translate between strings or enum values and the
 * type-specific objects behind the item.
 */
using System;
using System.Drawing;
using System.Threading;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
  public class B1Item
  {
    /// <summary>
    /// Gets the unique ID of this item
    /// </summary>
    public string UniqueID { get { return _innerItem.UniqueID; } }
    /// <summary>
    /// The wrapped item, assigned once in the constructor and used by every property and method
    /// here.
    /// </summary>
    private readonly Item _innerItem;
    public Item InnerItem { get { return _innerItem; } }
    /// <summary>
    /// The owning form. It is used only to resolve other items by UID for placement and link
    /// buttons.
    /// </summary>
    private readonly B1Form _innerForm;
    public B1Form InnerForm { get { return _innerForm; } }

    /// <summary>
    /// Neither argument is checked, so a null item only fails when a member first uses it.
    /// </summary>
    public B1Item(Item innerItem, B1Form innerForm)
    {
      _innerItem = innerItem;
      _innerForm = innerForm;
    }
    #region Exposed properties
    public int FromPane
    {
      get { return _innerItem.FromPane; }
      set { _innerItem.FromPane = value; }
    }
    public int ToPane
    {
      get { return _innerItem.ToPane; }
      set { _innerItem.ToPane = value; }
    }
    public bool AffectsFormMode
    {
      get { return _innerItem.AffectsFormMode; }
      set { _innerItem.AffectsFormMode = value; }
    }
	/// <summary>
	/// Gets the default background color of the Item.
	/// </summary>
    public int BackColor
    {
      get { return _innerItem.BackColor; }
      set { _innerItem.BackColor = value; }
    }
	/// <summary>
	/// Gets the default background color of the Item.
	/// </summary>
    public Color BackColorEx
    {
      get { return ColorTranslator.FromOle(_innerItem.BackColor); }
      set { _innerItem.BackColor = ColorTranslator.ToOle(value); }
    }
	/// <summary>
	/// Gets the default foreground color of the Item.
	/// </summary>
    public int ForeColor
    {
      get { return _innerItem.ForeColor; }
      set { _innerItem.ForeColor = value; }
    }
	/// <summary>
	/// Gets the default foreground color of the Item.
	/// </summary>
    public Color ForeColorEx
    {
      get { return ColorTranslator.FromOle(_innerItem.ForeColor); }
      set { _innerItem.ForeColor = ColorTranslator.ToOle(value); }
    }

    public string Description
    {
      get { return _innerItem.Description; }
      set { _innerItem.Description = value; }
    }
    public int Left
    {
      get { return _innerItem.Left; }
      set { _innerItem.Left = value; }
    }
    public int Top
    {
      get { return _innerItem.Top; }
      set { _innerItem.Top = value; }
    }
    public int Height
    {
      get { return _innerItem.Height; }
      set { _innerItem.Height = value; }
    }
    public int Width
    {
      get { return _innerItem.Width; }
      set { _innerItem.Width = value; }
    }
    public bool Visible
    {
      get { return _innerItem.Visible; }
      set { _innerItem.Visible = value; }
    }
    public bool Enabled
    {
      get { return _innerItem.Enabled; }
      set { _innerItem.Enabled = value; }
    }

    public bool RightJustified
    {
      get { return _innerItem.RightJustified; }
      set { _innerItem.RightJustified = value; }
    }
    #endregion

    #region Exposed Methods

    /// <summary>
    /// Offsets are relative. Move(5, -3) on an item at Left 10, Top 20 leaves it at 15, 17, and
    /// negative values move it left or up.
    /// </summary>
    public void Move(int rightMove, int topMove)
    {
      _innerItem.Left += rightMove;
      _innerItem.Top += topMove;
    }

    /// <summary>
    /// Focus is given through Click, so it gets the same retries.
    /// </summary>
    public void Focus()
    {
      Click();
    }

	/// <summary>
	/// Makes up to three attempts, pausing 10 ms before each retry. If the third call also throws,
	/// that exception reaches the caller.
	/// </summary>
	public void Click() {
		try {
			_innerItem.Click();
		}
		catch {
			try {
				Thread.Sleep(10);
				_innerItem.Click();
			}
			catch {
				Thread.Sleep(10);
				_innerItem.Click();
			}
		}
	}

	/// <summary>
	/// Uses the same three-attempt pattern as Click(), choosing a double or a regular click type
	/// from the flag on each attempt.
	/// </summary>
	public void Click(bool doubleClick) {
			try {
				_innerItem.Click((doubleClick) ? BoCellClickType.ct_Double : BoCellClickType.ct_Regular);
			} catch {
				try {
					Thread.Sleep(10);
					_innerItem.Click((doubleClick) ? BoCellClickType.ct_Double : BoCellClickType.ct_Regular);
				}
				catch {
					Thread.Sleep(10);
					_innerItem.Click((doubleClick) ? BoCellClickType.ct_Double : BoCellClickType.ct_Regular);
				}
			}
		}

    public void Refresh()
    {
      _innerItem.Refresh();
    }

    public void Update()
    {
      _innerItem.Update();
    }

    /// <summary>
    /// Sets the range of panes the item appears on, writing ToPane before FromPane.
    /// </summary>
    public void Panelevel(int fromPanelevel, int toPanelevel)
    {
      _innerItem.ToPane = toPanelevel;
      _innerItem.FromPane = fromPanelevel;
    }
    /// <summary>
    /// Shows the item on one pane only by making both ends of the range equal.
    /// </summary>
    public void Panelevel(int panelevel)
    {
      _innerItem.ToPane = panelevel;
      _innerItem.FromPane = panelevel;
    }
    /// <summary>
    /// Grows the item by the given amounts, or shrinks it with negative ones. A width of 80 plus 20
    /// gives 100.
    /// </summary>
    public void ResizeDynamic(int extraWidth, int extraHeight)
    {
      _innerItem.Width += extraWidth;
      _innerItem.Height += extraHeight;
    }
    public void ResizeAbsolute(int width, int height)
    {
      _innerItem.Width = width;
      _innerItem.Height = height;
    }

    public void PlaceBelow(string baseItemUid, int spacing)
    {
      // Resolves the UID on the owning form, then delegates to the overload taking a B1Item.
      var baseItem = _innerForm.GetItem(baseItemUid);
      PlaceBelow(baseItem, spacing);
    }
    public void PlaceBelow(string baseItemUid)
    {
      var baseItem = _innerForm.GetItem(baseItemUid);
      PlaceBelow(baseItem);
    }
    /// <summary>
    /// Aligns the left edges and puts the top just under the base item. With base Top 20, Height 14
    /// and spacing 5, Top becomes 39.
    /// </summary>
    public void PlaceBelow(B1Item baseItem, int spacing)
    {
      _innerItem.Left = baseItem.Left;
      _innerItem.Top = baseItem.Top + baseItem.Height + spacing;
    }
    /// <summary>
    /// Uses DefaultBelowVerticalSpacing of 1, so the same base item gives Top 35.
    /// </summary>
    public void PlaceBelow(B1Item baseItem)
    {
      _innerItem.Left = baseItem.Left;
      _innerItem.Top = baseItem.Top + baseItem.Height + DefaultBelowVerticalSpacing;
    }

    /// <summary>
    /// Marked obsolete so that every caller gets a compiler warning. The message names PlaceAboveEx
    /// as the replacement.
    /// </summary>
    [Obsolete("WARNING: This method is faulty and the Ex-version should be used instead. Check your GUI to see that it still works. (Ask JD for more information.)")]
    public void PlaceAbove(string baseItemUid, int spacing)
    {
      var baseItem = _innerForm.GetItem(baseItemUid);
      PlaceAbove(baseItem, spacing);
    }
    [Obsolete("WARNING: This method is faulty and the Ex-version should be used instead. Check your GUI to see that it still works. (Ask JD for more information.)")]
    public void PlaceAbove(string baseItemUid)
    {
      var baseItem = _innerForm.GetItem(baseItemUid);
      PlaceAbove(baseItem);
    }
    [Obsolete("WARNING: This method is faulty and the Ex-version should be used instead. Check your GUI to see that it still works. (Ask JD or KL for more information.)")]
    public void PlaceAbove(B1Item baseItem, int spacing)
    {
      _innerItem.Left = baseItem.Left;
      _innerItem.Top = baseItem.Top - baseItem.Height - spacing;
    }
    [Obsolete("WARNING: This method is faulty and the Ex-version should be used instead. Check your GUI to see that it still works. (Ask JD or KL for more information.)")]
    public void PlaceAbove(B1Item baseItem)
    {
      _innerItem.Left = baseItem.Left;
      _innerItem.Top = baseItem.Top - baseItem.Height - DefaultAboveVerticalSpacing;
    }

    /// <summary>
    /// Resolves the UID on the form and delegates, like the other string overloads.
    /// </summary>
    public void PlaceAboveEx(string baseItemUid, int spacing)
    {
      var baseItem = _innerForm.GetItem(baseItemUid);
      PlaceAboveEx(baseItem, spacing);
    }
    public void PlaceAboveEx(string baseItemUid)
    {
      var baseItem = _innerForm.GetItem(baseItemUid);
      PlaceAboveEx(baseItem);
    }
    /// <summary>
    /// Subtracts this item's own height, so its bottom edge ends spacing units above the base
    /// item's top. With base Top 50, own Height 14 and spacing 1, Top becomes 35.
    /// </summary>
    public void PlaceAboveEx(B1Item baseItem, int spacing)
    {
      _innerItem.Left = baseItem.Left;
      _innerItem.Top = baseItem.Top - _innerItem.Height - spacing;
    }
    /// <summary>
    /// Uses DefaultAboveVerticalSpacing of 1 as the gap.
    /// </summary>
    public void PlaceAboveEx(B1Item baseItem)
    {
      _innerItem.Left = baseItem.Left;
      _innerItem.Top = baseItem.Top - _innerItem.Height - DefaultAboveVerticalSpacing;
    }

    public void PlaceRightTo(string baseItemUid, int spacing)
    {
      var baseItem = _innerForm.GetItem(baseItemUid);
      PlaceRightTo(baseItem, spacing);
    }
    public void PlaceRightTo(string baseItemUid)
    {
      var baseItem = _innerForm.GetItem(baseItemUid);
      PlaceRightTo(baseItem);
    }
    /// <summary>
    /// Sets Left to the base item's right edge plus spacing and aligns the tops. With base Left 10,
    /// Width 80 and spacing 15, Left becomes 105.
    /// </summary>
    public void PlaceRightTo(B1Item baseItem, int spacing)
    {
      _innerItem.Left = baseItem.Left + baseItem.Width + spacing;
      _innerItem.Top = baseItem.Top;
    }
    /// <summary>
    /// Uses DefaultRightToHorizontalSpacing of 15, a wider gap than the left-side default of 3.
    /// </summary>
    public void PlaceRightTo(B1Item baseItem)
    {
      _innerItem.Left = baseItem.Left + baseItem.Width + DefaultRightToHorizontalSpacing;
      _innerItem.Top = baseItem.Top;
    }

    public void PlaceLeftTo(string baseItemUid, int spacing)
    {
      var baseItem = _innerForm.GetItem(baseItemUid);
      PlaceLeftTo(baseItem, spacing);
    }
    public void PlaceLeftTo(string baseItemUid)
    {
      var baseItem = _innerForm.GetItem(baseItemUid);
      PlaceLeftTo(baseItem);
    }
    /// <summary>
    /// Uses this item's own width so that its right edge ends spacing units before the base item's
    /// left edge. With base Left 100, own Width 40 and spacing 3, Left becomes 57.
    /// </summary>
    public void PlaceLeftTo(B1Item baseItem, int spacing)
    {
      _innerItem.Left = baseItem.Left - _innerItem.Width - spacing;
      _innerItem.Top = baseItem.Top;
    }
    public void PlaceLeftTo(B1Item baseItem)
    {
      _innerItem.Left = baseItem.Left - _innerItem.Width - DefaultLeftToHorizontalSpacing;
      _innerItem.Top = baseItem.Top;
    }


    /// <summary>
    /// Sets the editable state the platform applies by itself whenever the form is in the given
    /// mode. The mode is passed as its integer value, and the flag becomes mvb_True or mvb_False.
    /// </summary>
    public void SetEnabledStatus(BoAutoFormMode mode, bool isEnabled)
    {
      var ber = isEnabled ? BoModeVisualBehavior.mvb_True : BoModeVisualBehavior.mvb_False;
      _innerItem.SetAutoManagedAttribute(BoAutoManagedAttr.ama_Editable, (int) mode, ber);
    }
    /// <summary>
    /// Does the same for visibility instead of editability.
    /// </summary>
    public void SetVisibility(BoAutoFormMode mode, bool isVisible)
    {
      var ber = isVisible ? BoModeVisualBehavior.mvb_True : BoModeVisualBehavior.mvb_False;
      _innerItem.SetAutoManagedAttribute(BoAutoManagedAttr.ama_Visible, (int)mode, ber);
    }

    /// <summary>
    /// Reads or writes the one string each supported item type stands for. That is the Value of
    /// edit and extended edit fields; the Caption of buttons, labels, check boxes, folders and
    /// option buttons; the Picture of picture items; and the selected value of combo boxes.
    /// </summary>
    public string ItemValue
    {
      get
      {
        // The switch runs on the item's live Type on every access. Any type without a case throws,
        // and the message names that type.
        switch (_innerItem.Type)
        {
          case BoFormItemTypes.it_EDIT:
            var editTextSpecific = (EditText)_innerItem.Specific;
            return editTextSpecific.Value;
          case BoFormItemTypes.it_BUTTON:
            var buttonSpecific = (Button)_innerItem.Specific;
            return buttonSpecific.Caption;
          case BoFormItemTypes.it_STATIC:
            var staticTextSpecific = (StaticText)_innerItem.Specific;
            return staticTextSpecific.Caption;
          case BoFormItemTypes.it_CHECK_BOX:
            var checkBoxSpecific = (CheckBox)_innerItem.Specific;
            return checkBoxSpecific.Caption;
          case BoFormItemTypes.it_COMBO_BOX:
            var comboBoxSpecific = (ComboBox)_innerItem.Specific;
            string comboBoxSpecificValue;
            // Any exception while reading the selected value gives an empty string instead of
            // reaching the caller.
            try
            {
              comboBoxSpecificValue = comboBoxSpecific.Selected.Value;
            }
            catch (Exception)
            {
              comboBoxSpecificValue = string.Empty;
            }
            return comboBoxSpecificValue;
          case BoFormItemTypes.it_FOLDER:
            var folderSpecific = (Folder)_innerItem.Specific;
            return folderSpecific.Caption;
          case BoFormItemTypes.it_OPTION_BUTTON:
            var optionBtnSpecific = (OptionBtn)_innerItem.Specific;
            return optionBtnSpecific.Caption;
          // Unlike the combo box case above, an exception while reading this selection is not
          // caught.
          case BoFormItemTypes.it_PANE_COMBO_BOX:
            var paneComboBoxSpecific = (PaneComboBox)_innerItem.Specific;
            return paneComboBoxSpecific.Selected.Value;
          case BoFormItemTypes.it_PICTURE:
            var pictureBoxSpecific = (PictureBox)_innerItem.Specific;
            return pictureBoxSpecific.Picture;
          case BoFormItemTypes.it_EXTEDIT:
            var extEditTextSpecific = (EditText)_innerItem.Specific;
            return extEditTextSpecific.Value;
          default:
            throw new Exception(string.Format("The Item you get ({0}) can't return a string value", _innerItem.Type));
        }
      }
      set
      {
        // The setter covers the same types except the pane combo box. A pane combo box falls to
        // the default case and throws, and the message includes the value.
        switch (_innerItem.Type)
        {
          case BoFormItemTypes.it_EDIT:
            var editTextSpecific = (EditText)InnerItem.Specific;
            editTextSpecific.Value = value;
            break;
          case BoFormItemTypes.it_BUTTON:
            var buttonSpecific = (IButton)InnerItem.Specific;
            buttonSpecific.Caption = value;
            break;
          case BoFormItemTypes.it_STATIC:
            var staticTextSpecific = (StaticText)InnerItem.Specific;
            staticTextSpecific.Caption = value;
            break;
          case BoFormItemTypes.it_CHECK_BOX:
            var checkBoxSpecific = (CheckBox)InnerItem.Specific;
            checkBoxSpecific.Caption = value;
            break;
          case BoFormItemTypes.it_FOLDER:
            var folderSpecific = (Folder)InnerItem.Specific;
            folderSpecific.Caption = value;
            break;
          case BoFormItemTypes.it_OPTION_BUTTON:
            var optionBtnSpecific = (OptionBtn)InnerItem.Specific;
            optionBtnSpecific.Caption = value;
            break;
          case BoFormItemTypes.it_PICTURE:
            var pictureBoxSpecific = (PictureBox)InnerItem.Specific;
            pictureBoxSpecific.Picture = value;
            break;
          // A combo box is set by selecting the entry whose value matches the string, not by
          // writing text into it.
          case BoFormItemTypes.it_COMBO_BOX:
            var comboBoxSpecific = (ComboBox)InnerItem.Specific;
            comboBoxSpecific.Select(value, BoSearchKey.psk_ByValue);
            break;
          case BoFormItemTypes.it_EXTEDIT:
            var extEditTextSpecific = (EditText)InnerItem.Specific;
            extEditTextSpecific.Value = value;
            break;
          default:
            throw new Exception(
              string.Format("The Item you set ({0}) with value '{1}' can't receive a string value", _innerItem.Type,
                            value));
        }
      }
    }

    /// <summary>
    /// Stores the target's UID in the item's LinkTo. The two overloads differ only in where that
    /// UID comes from.
    /// </summary>
    public void LinkTo(B1Item linkItem)
    {
      InnerItem.LinkTo = linkItem.UniqueID;
    }
    public void LinkTo(string linkItemUid)
    {
      InnerItem.LinkTo = linkItemUid;
    }

    public BoFormItemTypes Type
    {
      get { return _innerItem.Type; }
    }

    public BoTextStyle TextStyle
    {
      get
      {
        // Only the eight listed numbers are recognised. Any other number, including a sum such as
        // 3, reads back as ts_NORMAL.
        switch (_innerItem.TextStyle)
        {
          case 0: return BoTextStyle.ts_NORMAL;
          case 1: return BoTextStyle.ts_BOLD;
          case 2: return BoTextStyle.ts_ITALIC;
          case 4: return BoTextStyle.ts_UNDERLINE;
          case 8: return BoTextStyle.ts_SIZE_MEDIUM;
          case 16: return BoTextStyle.ts_SIZE_LARGE;
          case 32: return BoTextStyle.ts_COLOR_RED;
          case 64: return BoTextStyle.ts_COLOR_BLUE;
          default: return BoTextStyle.ts_NORMAL;
        }
      }
      set
      {
        // Each case writes the enum member's own integer value. A value matching no case leaves
        // the item's style unchanged.
        switch (value)
        {
          case BoTextStyle.ts_NORMAL: 
            _innerItem.TextStyle = (int)BoTextStyle.ts_NORMAL;
            break;
          case BoTextStyle.ts_BOLD: 
            _innerItem.TextStyle = (int)BoTextStyle.ts_BOLD;
            break;
          case BoTextStyle.ts_ITALIC: 
            _innerItem.TextStyle = (int)BoTextStyle.ts_ITALIC;
            break;
          case BoTextStyle.ts_UNDERLINE:
            _innerItem.TextStyle = (int)BoTextStyle.ts_UNDERLINE;
            break;
          case BoTextStyle.ts_SIZE_MEDIUM:
            _innerItem.TextStyle = (int)BoTextStyle.ts_SIZE_MEDIUM;
            break;
          case BoTextStyle.ts_SIZE_LARGE:
            _innerItem.TextStyle = (int)BoTextStyle.ts_SIZE_LARGE;
            break;
          case BoTextStyle.ts_COLOR_RED:
            _innerItem.TextStyle = (int)BoTextStyle.ts_COLOR_RED;
            break;
          case BoTextStyle.ts_COLOR_BLUE:
            _innerItem.TextStyle = (int)BoTextStyle.ts_COLOR_BLUE;
            break;
        }
      }
    }

    public int FontSize
    {
      get { return InnerItem.FontSize; }
      set { InnerItem.FontSize = value; }
    }

    #endregion

    #region ToString
    public override string ToString()
    {
      // An item with UID "5", Description "Name" and type it_EDIT gives "UID: 5 - Name (it_EDIT)".
      return string.Format("UID: {0} - {1} ({2})", UniqueID, Description, Type);
    }
    #endregion

    #region Spacing defaults
    /// <summary>
    /// These are the gaps used by the placement overloads that take no spacing argument.
    /// </summary>
    private const int DefaultRightToHorizontalSpacing = 15;
    private const int DefaultLeftToHorizontalSpacing = 3;
    private const int DefaultAboveVerticalSpacing = 1;
    private const int DefaultBelowVerticalSpacing = 1;
    #endregion

    #region LinkToLinkButton
        /// <summary>
        /// Puts the link button 1 unit to the left of this item and 2 units lower. With item Left
        /// 100, Top 40 and button Width 12, the button goes to Left 87, Top 42.
        /// </summary>
        public void LinkToLinkButton(string linkButtonItemUid)
    {
      var linkButton = InnerForm.GetItem(linkButtonItemUid);
      linkButton.Left = InnerItem.Left - linkButton.Width - 1;
      linkButton.Top = InnerItem.Top + 2;
    }
    /// <summary>
    /// Applies the same placement to an item that is already resolved, with no form lookup.
    /// </summary>
    public void LinkToLinkButton(B1Item linkButtonItem)
    {
      linkButtonItem.Left = InnerItem.Left - linkButtonItem.Width - 1;
      linkButtonItem.Top = InnerItem.Top + 2;
    }
    #endregion
	/// <summary>
	/// Sets Left and Top to -5000 through the forwarding properties, placing the item far to the
	/// left of and above the form origin while it stays on the form.
	/// </summary>
	public void MoveOffScreen() {
		Left = -5000;
		Top = -5000;
	}
  }
}
