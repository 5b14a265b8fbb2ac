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
    }
}
