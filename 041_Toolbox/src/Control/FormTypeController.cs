/*
 * Builds the list of form type entries a user can tick, either the sales group or the purchase
 * group, each with its form type code, a title from the application's form resources and a
 * selected flag. GetList first splits the semicolon-separated previous selection into a list, then
 * calls AddType once per code in a fixed order, so the returned order is the order of those calls.
 * When the previous selection is empty every entry starts selected; otherwise only the listed
 * codes do.
 */
namespace Toolbox.Control
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using SBO.Enviroment;
    using SBO.UI;
    using SBO.UI.Events;

    using Toolbox.LRF;
    using Toolbox.Model;

    internal static class FormTypeController
    {
        public static List<FormTypeEntry> GetList(DisplayTypeEnum displayType, string alreadySelected)
        {
            var toReturn = new List<FormTypeEntry>();
            var selected = TransformAlreadySelected(alreadySelected);

            // For example, "" or ";;" yields no entries, so every type comes back selected;
            // "149;142" yields a non-empty list, so the sales list has only 149 ticked and 142 is
            // ignored because it is not in that group.
            bool defaultSelected = selected.Count == 0 ? true : false;
            switch (displayType)
            {
                case DisplayTypeEnum.SalesDocuments:
                    AddType(selected, defaultSelected, toReturn, "149");
                    AddType(selected, defaultSelected, toReturn, "139");
                    AddType(selected, defaultSelected, toReturn, "140");
                    AddType(selected, defaultSelected, toReturn, "180");
                    AddType(selected, defaultSelected, toReturn, "133");
                    AddType(selected, defaultSelected, toReturn, "60090");
                    AddType(selected, defaultSelected, toReturn, "179");
                    AddType(selected, defaultSelected, toReturn, "60091");
                    AddType(selected, defaultSelected, toReturn, "65300");
                    AddType(selected, defaultSelected, toReturn, "65308");
                    break;
                case DisplayTypeEnum.PurchaseDocument:
                    // 540000988 is offered only when IsPurchaseQuotationSupported returns true;
                    // otherwise the purchase list starts at 142 and has one entry fewer.
                    if (SboVersion.IsPurchaseQuotationSupported())
                    {
                        AddType(selected, defaultSelected, toReturn, "540000988");
                    }

                    AddType(selected, defaultSelected, toReturn, "142");
                    AddType(selected, defaultSelected, toReturn, "143");
                    AddType(selected, defaultSelected, toReturn, "182");
                    AddType(selected, defaultSelected, toReturn, "141");
                    AddType(selected, defaultSelected, toReturn, "181");
                    AddType(selected, defaultSelected, toReturn, "60092");
                    AddType(selected, defaultSelected, toReturn, "65301");
                    AddType(selected, defaultSelected, toReturn, "65309");
                    break;
                default:
                    // Any other enum value throws instead of returning an empty list.
                    throw new ArgumentOutOfRangeException("displayType");
            }

            return toReturn;
        }

        /// <summary>
        /// A code found in selected is always ticked; otherwise it takes defaultSelected, which is
        /// true only when nothing was previously selected.
        /// </summary>
        private static void AddType(List<string> selected, bool defaultSelected, List<FormTypeEntry> toReturn, string formType)
        {
            var selectedType = defaultSelected;

            if (selected.Contains(formType))
            {
                selectedType = true;
            }

            // The title is read from the running application's form resource data for this code,
            // so a live connection is needed.
            var title = Connection.SboApplication.ResourceData.GetFormInfo(formType).Title;
            // Only 60090 gets the translated payment text appended, giving "<title> + <payment
            // text>".
            if (formType == "60090")
            {
                title += string.Format(" + {0}", Translation.Payment);
            }

            toReturn.Add(new FormTypeEntry(selectedType, formType, title));
        }

        private static List<string> TransformAlreadySelected(string alreadySelected)
        {
            // alreadySelected must not be null. Empty pieces are dropped, so "a;;b;" gives [a, b];
            // duplicates stay but only matter to Contains.
            return alreadySelected.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }
    }
}
