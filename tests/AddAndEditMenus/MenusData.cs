using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using AddAndEditMenus.Control;
using SAPbouiCOM;
using UniversalFunctions.Model;
using WinForms = System.Windows.Forms;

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

        /// <summary>A Universal Function (042) that shows its text on the status bar; returns its code.</summary>
        public static string Uf(string text)
        {
            var configuration = Configuration.CreateEmptyInstance();
            configuration.Code = global::UniversalFunctions.Control.ConfigurationController.GetNextCode();
            configuration.Name = text;
            configuration.Function = global::UniversalFunctions.Module.GetPaneLevelAsString(global::UniversalFunctions.Module.PaneLevelMessage);
            configuration.Message = new ConfigurationMessage(text, "SS", false);
            global::UniversalFunctions.Control.UdoController.AddUdoObject(configuration, false);
            global::UniversalFunctions.Control.ConfigurationController.Refresh();
            return configuration.Code;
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

        /// <summary>Runs a command that shows a file dialog and answers it with the path, as its user does.</summary>
        public static string AnswerDialog(this AddonFixture addon, string command, string path)
        {
            new Thread(() =>
            {
                WinForms.Form dialog;
                while ((dialog = WinForms.Application.OpenForms.Cast<WinForms.Form>().FirstOrDefault(f => f.GetType().FullName.Contains("CommonDialog") && f.IsHandleCreated && f.Visible)) == null)
                {
                    Thread.Sleep(50);
                }

                dialog.BeginInvoke(new Action(() =>
                {
                    dialog.Controls.OfType<WinForms.ComboBox>().First(c => c.DropDownStyle == WinForms.ComboBoxStyle.DropDown).Text = path;
                    dialog.Controls.OfType<WinForms.Button>().First(b => b.Text != "Cancel").PerformClick();
                }));
            }) { IsBackground = true }.Start();
            return addon.Run(command);
        }
    }
}
