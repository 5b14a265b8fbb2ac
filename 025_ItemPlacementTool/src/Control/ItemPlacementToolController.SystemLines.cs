/*
 * Part of the ItemPlacementToolController partial class: applies a configuration's system lines to
 * items the form already has, finding each item by UID through the B1Form wrapper and changing the
 * SAPbouiCOM Item beneath it. Lines are applied in the order given, so when two lines name the
 * same UID, the later line's set values overwrite the earlier one's.
 */
using System.Collections.Generic;
using ItemPlacementTool.Model;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.FormItems;

namespace ItemPlacementTool.Control
{
    public static partial class ItemPlacementToolController
    {
        #region ApplySystemLines

        /// <summary>
        /// Moves, resizes, hides and restyles the form's own items. Lines that are inactive or have
        /// no item UID are skipped; a UID the form does not have throws. As for the UDF lines, a
        /// zero (or empty) Left, Top, Width, Height, color or font size and a pane of -1 keep what
        /// the item has.
        /// </summary>
        private static void ApplySystemLines(B1Form eventForm, IEnumerable<SystemLine> systemLines)
        {
            foreach (SystemLine systemLine in systemLines)
            {
                if (systemLine.Active && systemLine.ItemUid != string.Empty)
                {
                    B1Item b1Item = eventForm.Items[systemLine.ItemUid];
                    Item item = b1Item.InnerItem;

                    if (systemLine.Width != 0)
                    {
                        item.Width = systemLine.Width;
                    }
                    if (systemLine.Height != 0)
                    {
                        item.Height = systemLine.Height;
                    }

                    // Left and Top are held as text.
                    int.TryParse(systemLine.Left, out int left);
                    int.TryParse(systemLine.Top, out int top);
                    // A failed TryParse leaves 0, so blank or non-numeric text such as "abc" keeps
                    // the item where it is, while "-5" parses and is applied.
                    if (left != 0)
                    {
                        item.Left = left;
                    }
                    if (top != 0)
                    {
                        item.Top = top;
                    }

                    // Panes use -1 rather than 0 to mean "keep", because 0 is itself a pane number
                    // that a line can set.
                    if (systemLine.FromPane != -1)
                    {
                        item.FromPane = systemLine.FromPane;
                    }
                    if (systemLine.ToPane != -1)
                    {
                        item.ToPane = systemLine.ToPane;
                    }

                    // A null LinkTo is passed on as an empty string, so SetLinkToItem always
                    // receives a string.
                    SetLinkToItem(item, systemLine.LinkTo ?? string.Empty);

                    // Only items that show a caption take the line's description.
                    if (systemLine.OverrideDescription)
                    {
                        switch (b1Item.Type)
                        {
                            case BoFormItemTypes.it_STATIC:
                            case BoFormItemTypes.it_BUTTON:
                            case BoFormItemTypes.it_FOLDER:
                            case BoFormItemTypes.it_CHECK_BOX:
                            case BoFormItemTypes.it_OPTION_BUTTON:
                                b1Item.ItemValue = systemLine.Description;
                                break;
                        }
                    }

                    // Zero suppression is set through the form's EditTexts lookup rather than the
                    // plain Item, and only edit and extended-edit items take it; on other item
                    // types the flag is ignored.
                    if (systemLine.SuppressZeroes && (b1Item.Type == BoFormItemTypes.it_EDIT || b1Item.Type == BoFormItemTypes.it_EXTEDIT))
                    {
                        eventForm.EditTexts[systemLine.ItemUid].SuppressZeros = true;
                    }

                    // This flag, like Hide below, only switches its setting on: false leaves the
                    // item as it is, so a line can never un-hide an item or undo right
                    // justification.
                    if (systemLine.RightJustified)
                    {
                        item.RightJustified = true;
                    }
                    if (systemLine.TextStyle != 0)
                    {
                        item.TextStyle = (int)systemLine.TextStyle;
                    }
                    if (systemLine.ForeColor != 0)
                    {
                        item.ForeColor = systemLine.ForeColor;
                    }
                    if (systemLine.BackColor != 0)
                    {
                        item.BackColor = systemLine.BackColor;
                    }
                    if (systemLine.FontSize != 0)
                    {
                        item.FontSize = systemLine.FontSize;
                    }

                    if (systemLine.Hide)
                    {
                        item.Visible = false;
                    }
                }
            }
        }

        #endregion
    }
}
