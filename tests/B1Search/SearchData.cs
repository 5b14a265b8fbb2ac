using System.IO;
using System.Threading;
using SAPbouiCOM;

// 017 creates Shared and Universal Functions beside the module; custom searches run Universal Functions.
[assembly: Tests.AddonModule(typeof(Shared.Module), "B1Search")]
[assembly: Tests.AddonModule(typeof(UniversalFunctions.Module), "B1Search")]
[assembly: Tests.AddonModule(typeof(B1Search.Module), "B1Search")]

namespace Tests.B1Search
{
    /// <summary>
    /// Partners (C1 customer, S1 supplier, C2 frozen, C3 frozen for a period that includes today), an item and
    /// A/R invoices (101 open, 102 closed) to search for, once the add-on runs (tests/Common).
    /// </summary>
    public sealed class SearchData
    {
        private static bool _filled;

        public SearchData()
        {
            new AddonFixture();
            if (_filled)
            {
                return;
            }

            _filled = true;
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType, frozenFor, validFor, frozenFrom, frozenTo) VALUES ('C1', 'Alfa Kunde', 'C', 'N', 'N', NULL, NULL), " +
                             "('S1', 'Alfa Lev', 'S', 'N', 'N', NULL, NULL), ('C2', 'Alfa Frozen', 'C', 'Y', 'N', NULL, NULL), ('C3', 'Alfa Paused', 'C', 'Y', 'N', '2020-01-01', '2099-12-31')");
            AddonFixture.Sql("INSERT INTO OINV (DocEntry, DocNum, CardCode, CardName, DocDate, DocStatus, Comments) VALUES (1, 101, 'C1', 'Alfa Kunde', '2026-01-05', 'O', 'Gamma'), (2, 102, 'C1', 'Alfa Kunde', '2026-01-06', 'C', 'Gamma')");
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

        /// <summary>The search form once its search (on a thread of its own) has shown <paramref name="text"/> and ended.</summary>
        public static string Results(string text)
        {
            string shown = "";
            for (int i = 0; i < 100; i++, Thread.Sleep(100))
            {
                shown = Run("show BOY_63_02");
                if (shown.Contains(text) && !shown.Contains("BOY_3 buttoncombo (disabled)"))
                {
                    break;
                }
            }

            return shown;
        }

        /// <summary>A search from the toolbar by a search type: the search form once it shows <paramref name="expected"/>.</summary>
        public static string Search(string term, string type, string expected)
        {
            CloseAll("BOY_63_02");
            Run("set BOY_63_01 BOY_2 " + term);
            Run("select BOY_63_01 BOY_3 " + type);
            return Results(expected);
        }

        /// <summary>A custom search as the customization form stores it, reloaded as the form reloads it after saving.</summary>
        public static string CustomSearch(string name, string sql, string resultString, string activator = "", string function = "")
        {
            var code = global::B1Search.Control.SearchCustomizationController.GetNextCode();
            AddonFixture.Sql("INSERT INTO [@BOY_63_SCONFIG] (Code, Name, U_BOY_GNAME, U_BOY_STYPE, U_BOY_CANDELETE, U_BOY_ACTIVE, U_BOY_SQL, U_BOY_RESTRING, U_BOU_ACSTRING, U_BOY_UFUNCTION, U_BOY_USR, U_BOY_USRS) " +
                             $"VALUES ('{code}', '{name}', '{name}', 999, 'Y', 'Y', '{sql.Replace("'", "''")}', '{resultString}', '{activator}', '{function}', '', '0')");
            global::B1Search.View.SearchCustomizationForm.ReloadToolbarForm();
            return code;
        }

        /// <summary>A folder of this test process.</summary>
        public static string Folder(string name)
        {
            var folder = Path.Combine(AddonFixture.Folder, name);
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
