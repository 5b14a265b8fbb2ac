using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SAPbouiCOM;

[assembly: Tests.AddonModule(typeof(PLDExtensions.Module), "PLDExtensions")]

namespace Tests.PLDExtensions
{
    /// <summary>
    /// Report types and a layout of the company (RDOC/RITM, the client's layout list 60213 shows
    /// them), and how the user answers a file dialog and the client's context menu.
    /// </summary>
    public sealed class PrintLayoutDesigner
    {
        public PrintLayoutDesigner()
        {
            AddonFixture.Sql("INSERT INTO RTYP (Code, Name) VALUES ('INV2', 'A/R Invoice'), ('TNN3', 'Delivery')");
            AddonFixture.Sql("INSERT INTO RDOC (DocCode, DocName, TypeCode, Author) VALUES ('INV20001', 'Invoice', 'INV2', 'manager')");
            AddonFixture.Sql("INSERT INTO RITM (DocCode, ItemNum, String) VALUES ('INV20001', 0, 'Invoice'), ('INV20001', 1, 'Total &lt;net&gt;')");
        }

        /// <summary>
        /// Runs a command that shows a file dialog and answers the dialog with the path, as its
        /// user does (type the name, press Open or Save).
        /// </summary>
        public static string AnswerFileDialog(AddonFixture addon, string command, string path)
        {
            new Thread(() =>
            {
                System.Windows.Forms.Form dialog;
                while ((dialog = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.GetType().FullName.Contains("CommonDialog") && f.IsHandleCreated && f.Visible)) == null)
                {
                    Thread.Sleep(50);
                }
                dialog.BeginInvoke(new Action(() =>
                {
                    dialog.Controls.OfType<System.Windows.Forms.ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                    dialog.Controls.OfType<System.Windows.Forms.Button>().First(b => b.Text != "Cancel").PerformClick();
                }));
            }) { IsBackground = true }.Start();
            return addon.Run(command);
        }

        /// <summary>Right-clicks the newest form of a type and picks an entry of its context menu, as the client's user does.</summary>
        public static string RightClickAndPick(AddonFixture addon, string form, string menuUid)
        {
            return addon.Run("rightclick " + form) + addon.Run("menu " + menuUid);
        }
    }
}
