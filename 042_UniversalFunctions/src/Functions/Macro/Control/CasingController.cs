using System.Globalization;
using SBO.Businesslogic;
using UniversalFunctions.Functions.Macro.Model;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class CasingController
    {
        /// <summary>
        /// Rewrites the value of the item or cell of "$[$item.col.0]" in upper case, lower case or
        /// with the first letter of each word in upper case ("my STRING" becomes "My String").
        /// </summary>
        public static void CasingCommand(IFunctionActivationArguments activationsArguments, string arguments, Case casing)
        {
            string keyword, itemUid, columnUid, type, row;
            DynamicItemData.GetItemColumnAndTypeByKeyword(arguments.Trim(), out keyword, out itemUid, out columnUid, out type, out row);

            if (itemUid != string.Empty)
            {
                var rowIndex = SetDataController.GetRow(activationsArguments, row);
                var value = DynamicItemData.GetItemValue(activationsArguments.CurrentForm, itemUid, columnUid, rowIndex, DynamicItemDataFormatType.String).ToString();

                switch (casing)
                {
                    case Case.Uppercase:
                        value = value.ToUpper();
                        break;
                    case Case.Lowercase:
                        value = value.ToLower();
                        break;
                    case Case.FirstCase:
                        value = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(value.ToLower());
                        break;
                }

                SetDataController.SetValue(activationsArguments.CurrentForm, itemUid, columnUid, rowIndex, value);
            }
        }
    }
}
