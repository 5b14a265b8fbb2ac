using System;
using System.IO;
using System.Linq;
using System.Reflection;
using SAPbouiCOM;

// The add-on starts Shared beside the module (012 creates both); its user field holds the right-click style.
[assembly: Tests.AddonModule(typeof(Shared.Module))]
[assembly: Tests.AddonModule(typeof(DefaultData.Module))]

namespace Tests.DefaultData
{
    /// <summary>
    /// The company's groups, currency, shipping type, price lists, item group and tax groups the
    /// defaults refer to, and the items of the client's business partner (134) and item (150) forms
    /// that the client stand-in leaves out, added as those forms load.
    /// </summary>
    public sealed class DefaultDataCompany
    {
        private static readonly string[] BusinessPartnerItems =
        {
            "3:F", "40:C:CardType:C,S,L", "16:C:GroupCode:100,101", "11:C:Currency:EUR", "102:C:ShipType:1", "222:E:ProjectCod", "345:E",
            "430:C:LangCode", "97:E:IntrstRate", "81:C:ListNum:1,2", "83:E:Discount", "85:E:CreditLine", "87:E:DebtLine", "283:C", "215:C:BankCountr",
            "209:C:BankCode", "124:C:DflAccount", "76:C:VatStatus:Y,N,E", "183:E:ECVatGroup"
        };

        private static readonly string[] ItemItems =
        {
            "163:F", "214:C:ItemType:I,L,T", "42:K:AssetItem", "14:K:InvntItem", "13:K:SellItem", "12:K:PrchseItem", "39:C:ItmsGrpCod:110", "172:K:Phantom",
            "249:C:IssueMthd:B,M", "114:C:FirmCode", "35:C:ShipType:1", "16:E:CardCode", "20:E:BuyUnitMsr", "151:E", "153:E", "117:C", "149:C::P1",
            "55:E", "155:E", "157:E", "69:C::S1", "251:E:InvntryUom", "83:K:ByWh", "88:E", "90:E:MinLevel", "213:E:MaxLevel"
        };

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
            Client.Application.ItemEvent += AddClientItems;
            // The file dialogs open on the test folder as the user's desktop.
            File.WriteAllText(Path.Combine(Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"), "user-dirs.dirs"), "XDG_DESKTOP_DIR=\"" + AddonFixture.Folder + "\"\n");
        }

        private static void AddClientItems(string formUid, ref ItemEvent pVal, out bool bubbleEvent)
        {
            bubbleEvent = true;
            if (pVal.EventType != BoEventTypes.et_FORM_LOAD || !pVal.BeforeAction || (pVal.FormTypeEx != "134" && pVal.FormTypeEx != "150"))
            {
                return;
            }

            var form = Client.Application.Forms.Item(formUid);
            var table = pVal.FormTypeEx == "134" ? "OCRD" : "OITM";
            foreach (var parts in (pVal.FormTypeEx == "134" ? BusinessPartnerItems : ItemItems).Select(i => i.Split(':')))
            {
                // The stand-in has the type and the item group as edit texts; the client has combo boxes.
                if (parts[0] == "40" || parts[0] == "39")
                {
                    typeof(Items).GetMethod("Remove", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form.Items, new object[] { form.Items.Item(parts[0]) });
                }

                var item = form.Items.Add(parts[0], parts[1] == "C" ? BoFormItemTypes.it_COMBO_BOX : parts[1] == "K" ? BoFormItemTypes.it_CHECK_BOX : parts[1] == "F" ? BoFormItemTypes.it_FOLDER : BoFormItemTypes.it_EDIT);
                if (parts.Length > 2 && parts[2].Length > 0)
                {
                    ((dynamic)item.Specific).DataBind.SetBound(true, table, parts[2]);
                }

                foreach (var value in parts.Length > 3 ? parts[3].Split(',') : new string[0])
                {
                    ((ComboBox)item.Specific).ValidValues.Add(value, value);
                }
            }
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

        /// <summary>
        /// Right click on the active form and choose a context menu entry, in the client's order: right
        /// click before (the module adds its entry), the entry's menu event, right click after (the
        /// module removes it). The stand-in's rightclick command raises both before it shows the menu.
        /// </summary>
        public static string RightClickAndChoose(this AddonFixture addon, string menu)
        {
            var form = Client.Application.Forms.ActiveForm;
            var raise = typeof(Application).GetMethod("RaiseRightClickEvent", BindingFlags.NonPublic | BindingFlags.Instance);
            raise.Invoke(Client.Application, new object[] { form, "", "", -1, true, new System.Collections.Generic.List<string>() });
            var output = Client.Application.Menus.Exists(menu) ? addon.Run("menu " + menu) : "[error] no entry " + menu;
            raise.Invoke(Client.Application, new object[] { form, "", "", -1, false, new System.Collections.Generic.List<string>() });
            return output;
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
