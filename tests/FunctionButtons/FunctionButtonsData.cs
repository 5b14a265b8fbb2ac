using System.IO;
using System.Threading;
using SAPbouiCOM;
using SBO.QuariFen;

// 017 creates Shared and Universal Functions beside the module; buttons run Universal Functions.
[assembly: Tests.AddonModule(typeof(Shared.Module), "FunctionButtons")]
[assembly: Tests.AddonModule(typeof(UniversalFunctions.Module), "FunctionButtons")]
[assembly: Tests.AddonModule(typeof(FunctionButtons.Module), "FunctionButtons")]

namespace Tests.FunctionButtons
{
    /// <summary>A customer C1 and a supplier S1, once the add-on runs (tests/Common).</summary>
    public sealed class FunctionButtonsData
    {
        private static bool _filled;

        public FunctionButtonsData()
        {
            new AddonFixture();
            if (_filled)
            {
                return;
            }

            _filled = true;
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType) VALUES ('C1', 'Alfa', 'C'), ('S1', 'Beta', 'S')");
        }

        public static string Run(string line)
        {
            return Client.Execute(line);
        }

        /// <summary>Closes every open form of a type, as the user does.</summary>
        public static void CloseAll(string formType)
        {
            while (!Run("close " + formType).StartsWith("[error]"))
            {
            }
        }

        /// <summary>
        /// Stores a configuration as the configuration form saves one (lines "caption|function[|uf|mb|args|active in OK mode]",
        /// buttons BOY_99_1, BOY_99_2, ...), then reloads it and the event filter as the form does after saving.
        /// </summary>
        public static void Configure(string formType, string users, string userSetting, params string[] lines)
        {
            CloseAll(formType);
            var code = global::FunctionButtons.Control.ConfigurationController.GetNextCode();
            AddonFixture.Sql($"DELETE FROM [@BOY_BUTTONSL] WHERE Code IN (SELECT Code FROM [@BOY_BUTTONS_EX] WHERE U_BOY_FTEX = '{formType}')");
            AddonFixture.Sql($"DELETE FROM [@BOY_BUTTONS_EX] WHERE U_BOY_FTEX = '{formType}'");
            AddonFixture.Sql($"INSERT INTO [@BOY_BUTTONS_EX] (Code, Name, U_BOY_FTEX, U_BOY_USR, U_BOY_USRS, U_BOY_ISAC) VALUES ('{code}', '{code}', '{formType}', '{users}', '{userSetting}', 'Y')");
            for (int i = 0; i < lines.Length; i++)
            {
                var l = (lines[i] + "|||||").Split('|');
                AddonFixture.Sql("INSERT INTO [@BOY_BUTTONSL] (Code, LineId, U_KUID, U_BOY_K, U_BOY_KF, U_BOY_KU, U_BOY_MB, U_BOY_KM, U_BOY_KS, U_BOY_KT, U_BOY_KO) " +
                                 $"VALUES ('{code}', {i + 1}, 'BOY_99_{i + 1}', '{l[0]}', '{l[1]}', '{l[2]}', '{l[3]}', '{l[4]}', 'Y', 'Y', '{(l[5] == "" ? "Y" : l[5])}')");
            }

            global::FunctionButtons.Control.ConfigurationController.Refresh();
            Addon.SetupEventFilter();
        }

        /// <summary>A program that writes its arguments to a file of the test folder; the file's name comes out.</summary>
        public static string Launcher(string name, out string output)
        {
            var script = Path.Combine(AddonFixture.Folder, name + ".sh");
            output = Path.Combine(AddonFixture.Folder, name + ".txt");
            File.WriteAllText(script, "#!/bin/sh\necho \"$@\" > '" + output + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
            return script;
        }

        /// <summary>What a program of <see cref="Launcher"/> was given (waits a little for it).</summary>
        public static string Launched(string output)
        {
            for (int i = 0; i < 50 && !File.Exists(output); i++) Thread.Sleep(100);
            Thread.Sleep(100);
            return File.ReadAllText(output);
        }
    }
}
