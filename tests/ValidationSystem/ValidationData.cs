using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using SAPbouiCOM;
using SBO.QuariFen;
using UniversalFunctions.Model;
using ValidationSystem.Model;
using WinForms = System.Windows.Forms;
using RuleController = ValidationSystem.Control.ConfigurationController;
using UfController = UniversalFunctions.Control.ConfigurationController;

namespace Tests.ValidationSystem
{
    internal static class Validation
    {
        /// <summary>A Universal Function (042) that shows its text on the status bar; returns its code.</summary>
        public static string Uf(string text)
        {
            var configuration = Configuration.CreateEmptyInstance();
            configuration.Code = UfController.GetNextCode();
            configuration.Name = text;
            configuration.Function = global::UniversalFunctions.Module.GetPaneLevelAsString(global::UniversalFunctions.Module.PaneLevelMessage);
            configuration.Message = new ConfigurationMessage(text, "SS", false);
            global::UniversalFunctions.Control.UdoController.AddUdoObject(configuration, false);
            UfController.Refresh();
            return configuration.Code;
        }

        /// <summary>
        /// Stores a rule through the module's UDO code and reloads the rules and the event filter,
        /// as the editor does after saving; returns its DocEntry.
        /// </summary>
        public static int Rule(string name, string formType, BoEventTypes eventType, string item, string uf, Action<ValidationConfig> fill = null)
        {
            var rule = ValidationConfig.CreateEmptyConfiguration();
            rule.Name = name;
            rule.Trigger.FormType = formType;
            rule.Trigger.EventType = eventType;
            rule.Trigger.ItemUid = item;
            rule.NoCondition.UniversalFunction = uf;
            fill?.Invoke(rule);
            global::ValidationSystem.Control.UdoController.AddUdoObject(rule);
            RuleController.Refresh();
            Addon.SetupEventFilter();
            return int.Parse(AddonFixture.Value($"SELECT MAX(DocEntry) FROM [@BOY_40_CONFIG] WHERE U_BOY_NAME = '{name}'"));
        }

        /// <summary>Right click on an item of the active form and choose a context menu entry, as the client's user does.</summary>
        public static string RightClickAndChoose(this AddonFixture addon, string item, string menu)
        {
            addon.Run("rightclick " + Client.Application.Forms.ActiveForm.UniqueID + " " + item);
            return Client.Application.Menus.Exists(menu) ? Client.Application.Menus.Item(menu).String + "\n" + addon.Run("menu " + menu) : "[no entry " + menu + "]";
        }

        /// <summary>Runs a command that shows a file dialog and answers it with the path, as its user does.</summary>
        public static string AnswerDialog(this AddonFixture addon, string command, string path)
        {
            var answerer = new Thread(() =>
            {
                for (int i = 0; i < 300; i++, Thread.Sleep(100))
                {
                    try
                    {
                        var dialog = WinForms.Application.OpenForms.Cast<WinForms.Form>().FirstOrDefault(f => f.Visible && f.Controls.OfType<WinForms.Button>().Any(b => b.Text == "Open" || b.Text == "Save" || b.Text == "OK"));
                        if (dialog == null) continue;
                        dialog.Invoke(new Action(() =>
                        {
                            var folder = dialog.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(dialog) as WinForms.FolderBrowserDialog;
                            if (folder != null) folder.SelectedPath = path;
                            else dialog.Controls.OfType<WinForms.ComboBox>().First(c => c.DropDownStyle == WinForms.ComboBoxStyle.DropDown).Text = path;
                            dialog.Controls.OfType<WinForms.Button>().First(b => b.Text == "Open" || b.Text == "Save" || b.Text == "OK").PerformClick();
                        }));
                        return;
                    }
                    catch (InvalidOperationException)
                    {
                        // the open forms changed while they were read
                    }
                }
            }) { IsBackground = true };
            answerer.Start();
            var output = addon.Run(command);
            answerer.Join();
            return output;
        }
    }
}
