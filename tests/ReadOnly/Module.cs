using System.Drawing;
using SAPbouiCOM;

// The add-on starts Shared beside the module (017 creates both); its user field holds the right-click style.
[assembly: Tests.AddonModule(typeof(Shared.Module), "ReadOnly")]
[assembly: Tests.AddonModule(typeof(ReadOnly.Module), "ReadOnly")]

namespace Tests.ReadOnly
{
    internal static class ReadOnlyClient
    {
        /// <summary>The grey a locked item gets.</summary>
        public static readonly int Grey = ColorTranslator.ToOle(Color.FromArgb(217, 229, 242));

        public static Item ActiveItem(string uid) => Client.Application.Forms.ActiveForm.Items.Item(uid);

        /// <summary>Right click on the active form and choose a context menu entry, as the client's user does.</summary>
        public static string RightClickAndChoose(this AddonFixture addon, string menu)
        {
            addon.Run("rightclick " + Client.Application.Forms.ActiveForm.UniqueID);
            return Client.Application.Menus.Exists(menu) ? addon.Run("menu " + menu) : "[no entry " + menu + "]";
        }
    }
}
