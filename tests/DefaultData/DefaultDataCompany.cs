using System;
using System.Linq;
using SAPbouiCOM;

// The add-on starts Shared (012) and QuickCreate (017) beside the module: Shared's user field holds the right-click style; QuickCreate's forms raise the loaded events the module fills.
[assembly: Tests.AddonModule(typeof(Shared.Module), "DefaultData")]
[assembly: Tests.AddonModule(typeof(DefaultData.Module), "DefaultData")]
[assembly: Tests.AddonModule(typeof(QuickCreate.Module), "DefaultData")]

namespace Tests.DefaultData
{
    /// <summary>
    /// The company's groups, currency, shipping type, price lists, item group and tax groups the
    /// defaults refer to.
    /// </summary>
    public sealed class DefaultDataCompany
    {
        private static bool _filled;

        public DefaultDataCompany()
        {
            if (_filled)
            {
                return;
            }

            _filled = true;
            AddonFixture.Sql("INSERT INTO OCRG (GroupCode, GroupName, GroupType) VALUES (100, 'Customers', 'C'), (101, 'Vendors', 'S')");
            AddonFixture.Sql("INSERT INTO OCRN (CurrCode, CurrName) VALUES ('EUR', 'Euro')");
            AddonFixture.Sql("INSERT INTO OSHP (TrnspCode, TrnspName) VALUES (1, 'Post')");
            AddonFixture.Sql("INSERT INTO OPLN (ListNum, ListName) VALUES (1, 'Base'), (2, 'Retail')");
            AddonFixture.Sql("INSERT INTO OITB (ItmsGrpCod, ItmsGrpNam) VALUES (110, 'Tools')");
            AddonFixture.Sql("INSERT INTO OVTG (Code, Name, Category) VALUES ('S1', 'Sales 25%', 'O'), ('P1', 'Purchase 25%', 'I')");
        }
    }

    internal static class DefaultDataClient
    {
        /// <summary>Sets values on the configuration form ("select BOY_55 S", "set BOY_64 5") and updates it.</summary>
        public static string Configure(this AddonFixture addon, params string[] steps)
        {
            addon.Run("menu BOY_DEFAULT_CONFIG");
            foreach (var step in steps)
            {
                addon.Run(step.Insert(step.IndexOf(' '), " BOY_DEFAULT_CONFIG"));
            }

            var output = addon.Run("click BOY_DEFAULT_CONFIG 1");
            addon.Run("close BOY_DEFAULT_CONFIG");
            return output;
        }

        /// <summary>Right click on the active form and choose a context menu entry, as the client's user does.</summary>
        public static string RightClickAndChoose(this AddonFixture addon, string menu)
        {
            addon.Run("rightclick " + Client.Application.Forms.ActiveForm.UniqueID);
            return Client.Application.Menus.Exists(menu) ? addon.Run("menu " + menu) : "[no entry " + menu + "]";
        }

        /// <summary>Closes every open form of a type.</summary>
        public static void CloseAll(this AddonFixture addon, string formType)
        {
            while (!addon.Run("close " + formType).StartsWith("[error]"))
            {
            }
        }

        /// <summary>Answers the next file dialog with a file of the test folder, as the user does.</summary>
        public static void AnswerFileDialog(string fileName)
        {
            new System.Threading.Thread(() =>
            {
                System.Windows.Forms.Form dialog;
                while ((dialog = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.GetType().FullName.Contains("CommonDialog"))) == null)
                {
                    System.Threading.Thread.Sleep(50);
                }

                dialog.BeginInvoke(new Action(() =>
                {
                    dialog.Controls.OfType<System.Windows.Forms.ComboBox>().First(c => c.DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDown).Text = fileName;
                    dialog.Controls.OfType<System.Windows.Forms.Button>().First(b => b.Text != "Cancel").PerformClick();
                }));
            }) { IsBackground = true }.Start();
        }
    }
}
