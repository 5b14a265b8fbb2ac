/*
 * Applies a colour, given as "target|colour", to a form item or to a column of a matrix or grid on
 * the current form. ColorCommand splits the argument and gets the colour from GetColorToSet. It
 * then resolves the target keyword through DynamicItemData into an item uid and a column uid. A
 * column uid other than "0" sends the colour to that column; otherwise it goes to the item itself.
 * Input without exactly two parts, or a keyword that resolves to no item, changes nothing.
 */
using System;
using System.Drawing;
using SAPbouiCOM;
using SBO.Businesslogic;
using UniversalFunctions.Functions.Macro.Model;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class ColorController
    {
        /// <summary>
        /// Works on the text after splitting on '|'. For example, "&lt;CURRENTITEM&gt;|Red" gives
        /// the target "&lt;CURRENTITEM&gt;" and the colour Red. Both ForeColorEx and BackColorEx
        /// take the same Color value; only colorType decides which one is set.
        /// </summary>
        public static void ColorCommand(IFunctionActivationArguments activationsArguments, string arguments, ColorType colorType)
        {
            string[] argumentParts = arguments.Split('|');
            // One pipe is required. "Red" alone or "a|b|c" fails this check, and the call does
            // nothing.
            if (argumentParts.Length == 2)
            {
                Color colorToSet = GetColorToSet(argumentParts);

                string currentItemUid;
                string matrixColumnUid;
                string itemType;
                string itemKeyBase;
                string currentRowGiven;

                DynamicItemData.GetItemColumnAndTypeByKeyword(argumentParts[0].Trim(), out currentRowGiven,
                                                              out currentItemUid, out matrixColumnUid, out itemType,
                                                              out itemKeyBase);

                if (!string.IsNullOrEmpty(currentItemUid))
                {
                    // A column uid of "0" means no column was resolved, so control falls through
                    // to colouring the whole item.
                    if (matrixColumnUid != "0")
                    {
                        BoFormItemTypes boFormItemTypes = activationsArguments.CurrentForm.Items[currentItemUid].Type;
                        // Only matrices and grids have their column coloured. For any other item
                        // type a column uid leads straight to the return, and nothing is changed.
                        switch (boFormItemTypes)
                        {
                            case BoFormItemTypes.it_MATRIX:
                                switch (colorType)
                                {
                                    case ColorType.ForeColor:
                                        activationsArguments.CurrentForm.Matrixes[currentItemUid].Columns[matrixColumnUid].ForeColorEx = colorToSet;
                                        break;
                                    case ColorType.BackColor:
                                        activationsArguments.CurrentForm.Matrixes[currentItemUid].Columns[matrixColumnUid].BackColorEx = colorToSet;
                                        break;
                                }
                                break;
                            case BoFormItemTypes.it_GRID:
                                switch (colorType)
                                {
                                    case ColorType.ForeColor:
                                        activationsArguments.CurrentForm.Grids[currentItemUid].Columns[matrixColumnUid].ForeColorEx = colorToSet;
                                        break;
                                    case ColorType.BackColor:
                                        activationsArguments.CurrentForm.Grids[currentItemUid].Columns[matrixColumnUid].BackColorEx = colorToSet;
                                        break;
                                }
                                break;
                        }
                        // Returning here keeps a column target from also colouring the item as a
                        // whole below.
                        return;
                    }
                    switch (colorType)
                    {
                        case ColorType.ForeColor:
                            activationsArguments.CurrentForm.Items[currentItemUid].ForeColorEx = colorToSet;
                            break;
                        case ColorType.BackColor:
                            activationsArguments.CurrentForm.Items[currentItemUid].BackColorEx = colorToSet;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("colorType");
                    }
                }
            }
        }

        /// <summary>
        /// Reads the second argument part, trimmed. "DISABLED" is matched in any letter case and
        /// maps to one fixed RGB colour. Any other text is passed to Color.FromName, so it must be
        /// a known colour name such as "Red" or "LightBlue" to give a visible colour.
        /// </summary>
        private static Color GetColorToSet(string[] argumentParts)
        {
            Color colorToSet;
            string valueToChangeTo = argumentParts[1].Trim();

            switch (valueToChangeTo.ToUpperInvariant())
            {
                case "DISABLED":
                    colorToSet = Color.FromArgb(217, 229, 242);
                    break;
                default:
                    colorToSet = Color.FromName(valueToChangeTo);
                    break;
            }

            return colorToSet;
        }
    }
}
