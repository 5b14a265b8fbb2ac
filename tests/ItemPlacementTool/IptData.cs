using System.Linq;
using SAPbouiCOM;

namespace Tests.ItemPlacementTool
{
    internal static class Ipt
    {
        /// <summary>
        /// Saves a new configuration for a form type through the module's configuration form. Before
        /// the save it runs the header command (or none); each line is a system line's cells as
        /// "COLUMN=VALUE" (BOY_11b item uid, d left, e top, i width, n hide). Returns what the save
        /// printed.
        /// </summary>
        public static string Save(this AddonFixture addon, string formType, string header, params string[][] lines)
        {
            addon.Run("menu BOY_IPT_CONFIG");
            addon.Run("menu 1282");
            addon.Run("set BOY_IPT_CONFIG BOY_55 " + formType);
            if (header != null)
            {
                addon.Run(header);
            }

            // a new configuration starts with one empty line
            for (int row = 1; row <= lines.Length; row++)
            {
                if (row > 1) addon.Run("click BOY_IPT_CONFIG BOY_5");
                foreach (var cell in lines[row - 1].Select(c => c.Split('=')))
                {
                    addon.Run($"set BOY_IPT_CONFIG BOY_11 {row} {cell[0]} {cell[1]}");
                }
            }

            var output = addon.Run("click BOY_IPT_CONFIG 1");
            addon.Run("close BOY_IPT_CONFIG");
            return output;
        }

        /// <summary>An item of the newest open form of a type.</summary>
        public static Item Item(string formType, string uid)
        {
            return Client.Application.Forms.Cast<Form>().Last(f => f.TypeEx == formType).Items.Item(uid);
        }
    }
}
