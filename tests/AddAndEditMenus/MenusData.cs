using System.Linq;
using System.Reflection;
using AddAndEditMenus.Control;
using SAPbouiCOM;

namespace Tests.AddAndEditMenus
{
    internal static class MenusData
    {
        private static int _code = 100;

        /// <summary>An added menu row in the module's table; returns its Code.</summary>
        public static string AddMenu(string uid, string title, string parent, string users = "", int userSetting = 0, string function = "")
        {
            var code = (_code++).ToString();
            AddonFixture.Sql($"INSERT INTO [@BOY_60_ANM] (Code, Name, U_BOY_60_MU, U_BOY_60_T, U_BOY_60_PMU, U_BOY_60_P, U_BOY_60_U, U_BOY_60_US, U_BOY_60_F, U_BOY_60_IP, U_BOY_60_CAT) VALUES ('{code}', '{code}', '{uid}', '{title}', '{parent}', 0, '{users}', '{userSetting}', '{function}', '', '')");
            return code;
        }

        /// <summary>The client's language changes: the add-on sets its menus and data up again, as at start.</summary>
        public static void Restart()
        {
            AddMenuController.Refresh();
            EditMenuController.Refresh();
            typeof(Application).GetMethod("RaiseAppEvent", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Client.Application, new object[] { BoAppEventTypes.aet_LanguageChanged });
        }

        /// <summary>Presses a matrix's add-line button; returns the new line's row.</summary>
        public static int AddLine(this AddonFixture addon, string button, string matrix)
        {
            addon.Run("click BOY_60_AEM " + button);
            return ((Matrix)Client.Application.Forms.Item("BOY_60_AEM").Items.Item(matrix).Specific).RowCount;
        }

        /// <summary>The matrix row whose column shows the value; 0 when none does.</summary>
        public static int Row(string matrix, string column, string value)
        {
            var cells = ((Matrix)Client.Application.Forms.Item("BOY_60_AEM").Items.Item(matrix).Specific).Columns.Item(column).Cells;
            return Enumerable.Range(1, cells.Count).FirstOrDefault(r => ((EditText)cells.Item(r).Specific).Value == value);
        }
    }
}
