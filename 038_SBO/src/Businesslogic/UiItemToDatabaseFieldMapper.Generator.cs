/*
 * Builds C# source text that maps form item IDs to the database aliases those items are bound to,
 * one region per form. The public method calls GetData for a fixed list of menu IDs and joins the
 * blocks. Each GetData opens a form through its menu, reads the form's items and their aliases
 * from the form's resource info, and renders them as a dictionary initializer. Every call
 * activates a menu and then reads whichever form is active, so the calls depend on live UI state
 * and run strictly one after another.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SBO.ID;
using SBO.UI;

namespace SBO.Businesslogic
{
    public static partial class UiItemToDatabaseFieldMapper
    {
        
        /// <summary>
        /// Each block ends with a blank line, so the returned string is a series of consecutive
        /// regions; the generated lines assume a dictionary named data exists where they are
        /// placed.
        /// </summary>
        public static string GenerateDataForNewVersionOfGetInformationMethod()
        {
            StringBuilder result = new StringBuilder();
            result.Append(GetData("2055").ToString());
            result.Append(GetData("2051").ToString());
            result.Append(GetData("2071").ToString());
            result.Append(GetData("2053").ToString());
            result.Append(GetData("2050").ToString());
            result.Append(GetData("2049").ToString());
            result.Append(GetData("2052").ToString());
            result.Append(GetData("2309").ToString());
            result.Append(GetData("2317").ToString());
            result.Append(GetData("2306").ToString());
            result.Append(GetData("2307").ToString());
            result.Append(GetData("2308").ToString());
            result.Append(GetData("2305").ToString());
            result.Append(GetData("39698").ToString());
            result.Append(GetData("2561").ToString());
            result.Append(GetData("2563").ToString());
            result.Append(GetData("3587").ToString());
            result.Append(GetData("3591").ToString());
            result.Append(GetData("3585").ToString());
            result.Append(GetData("3589").ToString());
            result.Append(GetData("2566").ToString());
            result.Append(GetData("2817").ToString());
            result.Append(GetData("2818").ToString());
            result.Append(GetData("3073").ToString());
            result.Append(GetData(Mainmenu.Inventory.PickAndPack.PickList).ToString());
            result.Append(GetData("4369").ToString());
            result.Append(GetData("4353").ToString());
            result.Append(GetData("3079").ToString());
            result.Append(GetData("3078").ToString());
            result.Append(GetData("3080").ToString());
            result.Append(GetData("1540").ToString());
            result.Append(GetData("3590").ToString());

            return result.ToString();
        }


        static StringBuilder GetData(string menuUid)
        {
            Dictionary<string, string> fieldMap = new Dictionary<string, string>();
            // The form is read from B1Form.ActiveForm right after activation, so this relies on
            // the menu having opened and focused its form by the next line.
            B1MenuItem.ActivateMenuItem(menuUid);
            B1Form form = B1Form.ActiveForm;
            // TypeEx keys the resource lookup, the generated variable name and the table lookup
            // below.
            var formUid = form.TypeEx;

            var formInfo = Connection.SboApplication.ResourceData.GetFormInfo(formUid);


            var items = form.Items;
            for (int i = 0; i < items.Count; i++)
            {
                // An item whose ID or alias lookup throws is skipped silently, an empty or null
                // alias is skipped, and for a repeated item ID the first alias is kept.
                try
                {
                    string itemUid = items[i].UniqueID;
                    string alias = formInfo.GetItemInfo(itemUid, "-1").Alias;

                    if (!String.IsNullOrEmpty(alias) && !fieldMap.ContainsKey(itemUid))
                    {
                        fieldMap.Add(itemUid, alias);
                    }
                }
                catch (Exception)
                {
                }
            }



            StringBuilder result = new StringBuilder();


            result.Append("#region Map" + form.TypeEx + " - " + form.Title);
            result.Append(Environment.NewLine);
            result.Append("var fieldMap" + formUid + " = new Dictionary<string, string>");
            result.Append(Environment.NewLine);
            result.Append("\t\t\t\t{");
            result.Append(Environment.NewLine);

            foreach (var item in fieldMap)
            {
                // For example, item "5" with alias "X" produces {"5".ToUpperInvariant(), "X"}, so
                // keys are upper-cased when the generated code runs, not here.
                result.Append("\t\t\t\t\t{\"" + item.Key + "\".ToUpperInvariant(), \"" + item.Value + "\"}," +
                              Environment.NewLine);
            }
            result.Append("\t\t\t\t};");
            result.Append(Environment.NewLine);
            // The table name comes from Table.GetFromFormType(formUid) and is likewise upper-cased
            // only inside the generated code.
            result.Append("\t\t\tdata.Add(\"" + Table.GetFromFormType(formUid) + "\".ToUpperInvariant(), fieldMap" + formUid + ");");
            result.Append(Environment.NewLine);
            result.Append("#endregion" + Environment.NewLine + Environment.NewLine);

            return result;
        }
    }
}
