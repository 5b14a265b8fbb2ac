/*
 * Applies macro "set" and "blank" commands to a form by writing values into items, matrix cells or
 * grid cells. SetCommand reads either the "$[...]" keyword syntax, which DynamicItemData splits
 * into item, column, type and row, or the old "uid|value|type" syntax. Plain items (column "0")
 * are routed back through SetCommandOldStyle, which acts by item type. Cells go through SetValue,
 * with their row chosen by GetRow. SetCommandOldStyle freezes the form and switches to the item's
 * pane while it works, and unfreezes the form even when an exception is rethrown.
 */
namespace UniversalFunctions.Functions.Macro.Control
{
    using System;
    using System.Globalization;

    using SAPbouiCOM;

    using SBO.Businesslogic;
    using SBO.UI;
    using SBO.UI.FormItems;

    using UniversalFunctions.Model;

    using BoFormItemTypes = SAPbouiCOM.BoFormItemTypes;

    /// <summary>
    /// The set data controller.
    /// </summary>
    public static class SetDataController
    {
        #region Methods

        /// <summary>
        /// Arguments are "$[$item.col.type]|value" (a row number may follow the type) or, when they
        /// do not start with "$", the old style "uid|value|type". An item (column "0") is set by its
        /// type as in the old style; a matrix or grid cell is set in the given row, else in the
        /// event's target row. Any other number of parts does nothing.
        /// </summary>
        public static void SetCommand(IFunctionActivationArguments activationsArguments, B1Form currentForm, string arguments)
        {
            // Anything not starting with "$" is handed whole to the old-style parser, which
            // expects "uid|value" or "uid|value|type".
            if (!arguments.StartsWith("$"))
            {
                SetCommandOldStyle(currentForm, arguments);
                return;
            }

            var data = arguments.Split('|');
            // Only exactly two parts are handled, so a value containing another "|" splits into
            // three parts and nothing is written.
            if (data.Length == 2)
            {
                string keyword, itemUid, columnUid, type, row;
                DynamicItemData.GetItemColumnAndTypeByKeyword(data[0], out keyword, out itemUid, out columnUid, out type, out row);
                // Column "0" marks a plain item, so the parts are rebuilt as "uid|value|type" and
                // use the old-style type handling (date, currency, number, check box and so on).
                if (columnUid == "0")
                {
                    SetCommandOldStyle(currentForm, itemUid + "|" + data[1] + "|" + type);
                }
                else if (itemUid != string.Empty)
                {
                    // An empty item uid from the keyword parser leaves the form untouched.
                    SetValue(currentForm, itemUid, columnUid, GetRow(activationsArguments, row), data[1]);
                }
            }
        }

        /// <summary>
        /// Gives the item or cell of "$[$item.col.0]" an empty value.
        /// </summary>
        public static void BlankCommand(IFunctionActivationArguments activationsArguments, string arguments)
        {
            string keyword, itemUid, columnUid, type, row;
            // Surrounding whitespace is trimmed so that a keyword padded with spaces still parses.
            DynamicItemData.GetItemColumnAndTypeByKeyword(arguments.Trim(), out keyword, out itemUid, out columnUid, out type, out row);
            if (itemUid != string.Empty)
            {
                SetValue(activationsArguments.CurrentForm, itemUid, columnUid, GetRow(activationsArguments, row), string.Empty);
            }
        }

        /// <summary>
        /// The row of a keyword when it is a number, else the event's target row.
        /// </summary>
        internal static int GetRow(IFunctionActivationArguments activationsArguments, string row)
        {
            int rowIndex;
            // A numeric row such as "3" gives row 3, while an empty or non-numeric row falls back
            // to the event's TargetRow.
            return int.TryParse(row, out rowIndex) ? rowIndex : activationsArguments.CommonEvent.TargetRow;
        }

        /// <summary>
        /// Writes a text value to an item (column "0") or to a matrix or grid cell.
        /// </summary>
        internal static void SetValue(B1Form currentForm, string itemUid, string columnUid, int row, string value)
        {
            var item = currentForm.Items[itemUid];
            // Column "0" writes the item's own value. Any other column is a cell: it is written
            // through the grid's DataTable when the item is a grid, and otherwise the item is
            // treated as a matrix column.
            if (columnUid == "0")
            {
                item.ItemValue = value;
            }
            else if (item.Type == BoFormItemTypes.it_GRID)
            {
                currentForm.Grids[itemUid].DataTable.SetValue(columnUid, row, value);
            }
            else
            {
                currentForm.Matrixes[itemUid].Columns[columnUid].SetValue(row, value);
            }
        }

        /// <summary>
        /// Sets the old style command data.
        /// </summary>
        /// <param name="currentForm">
        /// The current form to set data on.
        /// </param>
        /// <param name="arguments">
        /// The arguments.
        /// </param>
        private static void SetCommandOldStyle(B1Form currentForm, string arguments)
        {
            // If any step throws, the catch unfreezes the form and rethrows the same exception, so
            // the form is never left frozen.
            try
            {
                // Flicker.
                currentForm.Freeze();

                // Store pane settings.
                var currentUserFormPaneLevel = currentForm.PaneLevel;

                // With fewer than two or more than three parts, no item is touched, but the form
                // is still frozen and unfrozen.
                var data = arguments.Split('|');
                if (data.Length == 2 || data.Length == 3)
                {
                    var uid = data[0].Trim();
                    var paneUid = data[1].Trim();

                    // With no third part the type stays "0", which reaches the default branch and
                    // writes the value as plain text.
                    string type = "0";
                    if (data.Length == 3)
                    {
                        type = data[2].Trim();
                    }

                    var item = currentForm.Items[uid];
                    // Moves to the item's own pane before acting on it. The level saved above is
                    // restored after the switch, but only on the non-throwing path.
                    currentForm.PaneLevel = item.FromPane;

                    switch (item.Type)
                    {
                        case BoFormItemTypes.it_BUTTON:
                            item.Click();
                            break;
                        case BoFormItemTypes.it_EDIT:
                        case BoFormItemTypes.it_EXTEDIT:
                            // An empty value on an edit field clicks the item instead of writing
                            // to it.
                            if (paneUid != string.Empty)
                            {
                                switch (type.ToUpperInvariant())
                                {
                                    case "DATE":
                                        // Try to parse the date
                                        DateTime parsedDate;
                                        // Tries "yyyy-MM-dd" first, then "yyyyMMdd". If the second
                                        // format also fails, ParseExact throws a FormatException,
                                        // which reaches the outer catch.
                                        var hasWorked = DateTime.TryParseExact(
                                            paneUid, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedDate);
                                        
                                        if (!hasWorked)
                                        {
                                            // Try another format, if the first one didn't work out.
                                            parsedDate = DateTime.ParseExact(
                                                paneUid, "yyyyMMdd", CultureInfo.InvariantCulture);
                                        }

                                        currentForm.EditTexts[item.UniqueID].ValueAsDateTime = parsedDate;
                                        break;

                                    case "CURRENCY":
                                        // The invariant culture makes "." the decimal separator,
                                        // whatever the user's regional settings are.
                                        var parsedCurrency = Convert.ToDouble(paneUid, CultureInfo.InvariantCulture);
                                        currentForm.EditTexts[item.UniqueID].ValueAsDouble = parsedCurrency;

                                        break;

                                    case "NUMBER":
                                        // Convert.ToInt32 accepts only whole numbers, so text such
                                        // as "1.5" throws.
                                        currentForm.EditTexts[item.UniqueID].ValueAsInteger = Convert.ToInt32(paneUid, CultureInfo.InvariantCulture);
                                        break;

                                    default:
                                        currentForm.EditTexts[item.UniqueID].Value = paneUid;
                                        break;
                                }
                            }
                            else
                            {
                                item.Click();
                            }

                            break;
                        case BoFormItemTypes.it_CHECK_BOX:
                            var checkBox = currentForm.CheckBoxes[item.UniqueID];

                            // The value is compared exactly with the box's ValOn and ValOff
                            // strings. Any other value leaves the box unchanged, and Checked is
                            // only assigned when it actually changes.
                            if (paneUid == checkBox.ValOn)
                            {
                                if (checkBox.Checked == false)
                                {
                                    checkBox.Checked = true;
                                }
                            }
                            else if (paneUid == checkBox.ValOff)
                            {
                                if (checkBox.Checked)
                                {
                                    checkBox.Checked = false;
                                }
                            }

                            break;
                        case BoFormItemTypes.it_COMBO_BOX:
                            // An empty value on a combo box selects nothing.
                            if (paneUid != string.Empty)
                            {
                                var combo = currentForm.ComboBoxes[item.UniqueID];
                                combo.SelectByValue(paneUid);
                            }

                            break;
                        case BoFormItemTypes.it_FOLDER:
                            item.Click();
                            break;
                        case BoFormItemTypes.it_LINKED_BUTTON:
                            item.Click();
                            break;
                        case BoFormItemTypes.it_PANE_COMBO_BOX:
                            // A pane combo box has no empty-value check, so the value goes
                            // straight to SelectByValue.
                            currentForm.PaneComboBoxes[item.UniqueID].SelectByValue(paneUid);
                            break;
                        case BoFormItemTypes.it_PICTURE:
                            var picture = currentForm.PictureBoxes[item.UniqueID];
                            // The picture item's Picture property receives the value text
                            // unchanged.
                            picture.Picture = paneUid;
                            break;
                        // Item types not listed here are ignored; the pane level is still restored
                        // afterwards.
                        default:
                            break;
                    }

                    // Restore pane settings
                    currentForm.PaneLevel = currentUserFormPaneLevel;
                }

                // Visual flicker on
                currentForm.UnFreeze();
            }
            catch
            {
                // Visual flicker on
                currentForm.UnFreeze();

                // throw on again.
                throw;
            }
        }

        #endregion
    }
}
