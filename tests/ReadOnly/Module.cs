using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using SAPbouiCOM;

// The add-on starts Shared beside the module (017 creates both); its user field holds the right-click style.
[assembly: Tests.AddonModule(typeof(Shared.Module))]
[assembly: Tests.AddonModule(typeof(ReadOnly.Module))]

namespace Tests.ReadOnly
{
    internal static class ReadOnlyClient
    {
        /// <summary>The grey a locked item gets.</summary>
        public static readonly int Grey = ColorTranslator.ToOle(Color.FromArgb(217, 229, 242));

        public static Item ActiveItem(string uid) => Client.Application.Forms.ActiveForm.Items.Item(uid);

        /// <summary>
        /// Right click on the active form and choose a context menu entry, in the client's order:
        /// right click before (the add-on adds its entries), the entry's menu event, right click after
        /// once the menu has closed. The stand-in's rightclick command raises both right click events
        /// before it shows the menu, so the test raises them itself.
        /// </summary>
        public static string RightClickAndChoose(this AddonFixture addon, string menu)
        {
            var form = Client.Application.Forms.ActiveForm;
            var raise = typeof(Application).GetMethod("RaiseRightClickEvent", BindingFlags.NonPublic | BindingFlags.Instance);
            raise.Invoke(Client.Application, new object[] { form, "", "", -1, true, new List<string>() });
            var output = Client.Application.Menus.Exists(menu) ? addon.Run("menu " + menu) : "[no entry " + menu + "]";
            raise.Invoke(Client.Application, new object[] { form, "", "", -1, false, new List<string>() });
            return output;
        }
    }
}
