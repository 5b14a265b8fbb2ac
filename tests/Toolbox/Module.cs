using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using SAPbouiCOM;

// The add-on starts Shared beside the module (017 creates both); its right-click menu holds the configuration entries.
[assembly: Tests.AddonModule(typeof(Shared.Module), "Toolbox")]
[assembly: Tests.AddonModule(typeof(Toolbox.Module), "Toolbox")]
// Its quick-create forms tell the toolbox when they have loaded.
[assembly: Tests.AddonModule(typeof(QuickCreate.Module), "Toolbox")]

namespace Tests.Toolbox
{
    /// <summary>The company data and client steps the Toolbox tests share.</summary>
    internal static class Tool
    {
        private static bool _seeded;

        /// <summary>Where programs the add-on starts (a browser, a mail or PDF viewer) write their arguments.</summary>
        public static readonly string Launched = Path.Combine(AddonFixture.Folder, "launched.txt");

        /// <summary>Countries, partners, items, units, accounts, sales orders and their numbering series, once per test process.</summary>
        public static void Seed()
        {
            if (_seeded) return;
            _seeded = true;
            AddonFixture.Sql("INSERT INTO OCRY (Code, Name, IsEC) VALUES ('DK', 'Denmark', 'Y'), ('DE', 'Germany', 'Y'), ('US', 'USA', 'N')");
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType, Country, GroupNum, E_Mail, IntrntSite, U_BOY_TB_0) VALUES " +
                             "('10001', 'Alfa A/S', 'C', 'DK', 1, 'alfa@example.com', 'www.alfa.example', 'N'), ('10007', 'Hidden ApS', 'C', 'DK', 1, '', '', 'Y'), " +
                             "('L1', 'Lead', 'L', 'US', 1, '', '', 'N'), ('70001', 'Supplier', 'S', 'DE', 1, '', '', 'N')");
            AddonFixture.Sql("INSERT INTO OITM (ItemCode, ItemName, U_BOY_TB_0) VALUES ('1001', 'Chair', 'N'), ('1002', 'Table', 'N'), ('99999', 'Misc', 'N'), ('A-1', 'Lamp', 'Y')");
            AddonFixture.Sql("INSERT INTO OLGT (UnitCode, UnitName) VALUES (1, 'cm'), (4, 'm')");
            AddonFixture.Sql("INSERT INTO NNM1 (ObjectCode, Series, SeriesName) VALUES ('17', 1, 'Primary')");
            AddonFixture.Sql("INSERT INTO OCRG (GroupCode, GroupName, GroupType) VALUES (100, 'Customers', 'C')");
            AddonFixture.Sql("INSERT INTO OCTG (GroupNum, PymntGroup) VALUES (1, 'Net 8'), (2, 'Net 30')");
            AddonFixture.Sql("INSERT INTO ORDR (DocEntry, DocNum, CardCode, GroupNum, DocStatus) VALUES (1, 1, '10001', 1, 'O'), (2, 2, '10001', 1, 'O'), (3, 3, '10001', 1, 'C')");
            AddonFixture.Sql("INSERT INTO OACT (AcctCode, AcctName, PostAble, Levels, GrpLine, ActCurr, LocManTran, Finanse, ActType) VALUES " +
                             "('1', 'Assets', 'N', 1, 1, '', 'N', 'N', 'N'), ('2', 'Liabilities', 'N', 1, 2, '', 'N', 'N', 'N')");
            AddonFixture.Sql("INSERT INTO OACT (AcctCode, AcctName, PostAble, FatherNum, Levels, GrpLine, ActCurr, LocManTran, Finanse, ActType, DfltVat) VALUES " +
                             "('5820', 'Bank', 'Y', '1', 2, 1, 'DKK', 'N', 'Y', 'N', 'I25'), ('6800', 'Debtors', 'Y', '1', 2, 2, '##', 'Y', 'N', 'N', '')");
            SBO.Businesslogic.CountryHelper.Refresh();
            // The file dialogs open on the desktop folder: the test folder.
            Directory.CreateDirectory(Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"));
            File.WriteAllText(Path.Combine(Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"), "user-dirs.dirs"), "XDG_DESKTOP_DIR=\"" + AddonFixture.Folder + "\"\n");
            // Programs the add-on starts are found on the path: each writes what it was given.
            var bin = Path.Combine(AddonFixture.Folder, "bin");
            Directory.CreateDirectory(bin);
            foreach (var program in new[] { "iexplore.exe", "mailto:alfa@example.com" })
            {
                var script = Path.Combine(bin, program);
                File.WriteAllText(script, "#!/bin/sh\necho \"$(basename \"$0\") $@\" >> '" + Launched + "'\n");
                System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
            }
            Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
        }

        /// <summary>Opens a client form (on a record).</summary>
        public static Form Open(this AddonFixture addon, string formType, string key = "")
        {
            addon.Close(formType);
            addon.Run("open " + formType + " " + key);
            return Form(formType);
        }

        /// <summary>Runs client commands and returns what the client printed.</summary>
        public static string Do(this AddonFixture addon, params string[] lines)
        {
            return string.Concat(lines.Select(addon.Run));
        }

        /// <summary>Closes the open forms of these types, so the next command names a new form.</summary>
        public static void Close(this AddonFixture addon, params string[] formTypes)
        {
            foreach (var type in formTypes)
                for (int i = 0; i < 5 && !addon.Run("close " + type).Contains("[error]"); i++) { }
        }

        /// <summary>The newest open form of a type, as the client holds it.</summary>
        public static Form Form(string formType)
        {
            return Client.Application.Forms.Cast<Form>().Last(f => f.TypeEx == formType);
        }

        /// <summary>
        /// Saves the configuration as its user does in the configuration form: "pane:checkbox"
        /// ticks a check box on that pane ("pane:!checkbox" unticks it), any other step is a client command on the form.
        /// </summary>
        public static string Configure(this AddonFixture addon, params string[] steps)
        {
            addon.Close("BOY_TOOLBOX_CONFIG");
            var output = addon.Run("menu BOY_TOOLBOX_CONFIG");
            foreach (var step in steps)
            {
                var box = Regex.Match(step, @"^(\d):(!?)(\w+)$");
                if (!box.Success)
                {
                    output += addon.Run(step.Replace("FORM", "BOY_TOOLBOX_CONFIG"));
                    continue;
                }
                output += addon.Run("click BOY_TOOLBOX_CONFIG BOY_13_" + box.Groups[1].Value);
                if (((CheckBox)Form("BOY_TOOLBOX_CONFIG").Items.Item(box.Groups[3].Value).Specific).Checked == (box.Groups[2].Value == "!"))
                    output += addon.Run("click BOY_TOOLBOX_CONFIG " + box.Groups[3].Value);
            }
            if (Form("BOY_TOOLBOX_CONFIG").Mode == BoFormMode.fm_OK_MODE) Form("BOY_TOOLBOX_CONFIG").Mode = BoFormMode.fm_UPDATE_MODE;
            output += addon.Run("click BOY_TOOLBOX_CONFIG 1");
            addon.Close("BOY_TOOLBOX_CONFIG");
            return output;
        }

        /// <summary>
        /// Right-clicks an item of the newest form of a type and picks an entry of the menus while
        /// the context menu is open (after the right click's before-event).
        /// </summary>
        public static string RightClickAndPick(this AddonFixture addon, string form, string item, string menuUid)
        {
            string picked = null;
            _IApplicationEvents_RightClickEventEventHandler pick = (ref ContextMenuInfo info, out bool bubble) =>
            {
                bubble = true;
                if (info.BeforeAction && picked == null) picked = Client.Execute("menu " + menuUid);
            };
            Client.Application.RightClickEvent += pick;
            try
            {
                return addon.Run("rightclick " + form + " " + item) + picked;
            }
            finally
            {
                Client.Application.RightClickEvent -= pick;
            }
        }

        /// <summary>The menus selected (by the user or the add-on) while an action runs.</summary>
        public static List<string> Menus(Action action)
        {
            var menus = new List<string>();
            _IApplicationEvents_MenuEventEventHandler record = (ref MenuEvent info, out bool bubble) =>
            {
                bubble = true;
                if (info.BeforeAction) menus.Add(info.MenuUID);
            };
            Client.Application.MenuEvent += record;
            try
            {
                action();
            }
            finally
            {
                Client.Application.MenuEvent -= record;
            }
            return menus;
        }

        /// <summary>The user presses a key in an item: the client's key-down event before and after.</summary>
        public static bool Key(string formType, string itemUid, int character, BoEventTypes eventType = BoEventTypes.et_KEY_DOWN)
        {
            var raise = typeof(Application).GetMethod("RaiseItemEvent", BindingFlags.Instance | BindingFlags.NonPublic);
            var form = Form(formType);
            Func<bool, ItemEvent> key = before => new ItemEvent { EventType = eventType, BeforeAction = before, ActionSuccess = !before, ItemUID = itemUid, CharPressed = character };
            var bubble = (bool)raise.Invoke(Client.Application, new object[] { form, key(true) });
            if (bubble) raise.Invoke(Client.Application, new object[] { form, key(false) });
            return bubble;
        }

        /// <summary>What the programs the add-on started were given (waits a little for them).</summary>
        public static string TakeLaunched()
        {
            for (int i = 0; i < 50 && !File.Exists(Launched); i++) Thread.Sleep(100);
            Thread.Sleep(200);
            var text = File.Exists(Launched) ? File.ReadAllText(Launched) : "";
            File.Delete(Launched);
            return text;
        }
    }
}
