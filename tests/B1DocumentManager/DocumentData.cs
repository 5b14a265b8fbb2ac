using System;
using System.Collections.Generic;
using System.IO;
using SAPbouiCOM;
using SBO.QuariFen;
using SBOLicense;

[assembly: Tests.AddonModule(typeof(B1DocumentManager.Module), "B1DocumentManager", "BOY_95_B1DM")]

namespace Tests.B1DocumentManager
{
    /// <summary>
    /// Sets the module's licence component valid (the test's own call), makes the two root
    /// folders and fills the company once: customers, an item, an invoice and an activity with an
    /// attachment.
    /// </summary>
    public sealed class DocumentData
    {
        public static readonly string BpRoot = Path.Combine(AddonFixture.Folder, "bp");
        public static readonly string ItemRoot = Path.Combine(AddonFixture.Folder, "items");
        public static readonly string Source = Path.Combine(AddonFixture.Folder, "source");
        private static bool _filled;

        public DocumentData()
        {
            AddonFixture.SetComponentStatus("BOY_95_B1DM", SboLicenseStatus.Valid);
            if (_filled)
            {
                return;
            }
            _filled = true;
            Directory.CreateDirectory(BpRoot);
            Directory.CreateDirectory(ItemRoot);
            Directory.CreateDirectory(Source);
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType, frozenFor, validFor) VALUES ('C1', 'Alfa', 'C', 'N', 'N'), ('C2', 'O''Neil', 'C', 'N', 'N')");
            AddonFixture.Sql("INSERT INTO OITM (ItemCode, ItemName) VALUES ('I1', 'Bike')");
            AddonFixture.Sql("INSERT INTO OINV (DocEntry, DocNum, CardCode, CardName, DocDate, TaxDate, DocStatus, Comments, UserSign) VALUES (7, 1007, 'C1', 'Alfa', '2024-03-01', '2024-03-01', 'O', 'Spare wheels', 1)");
            AddonFixture.Sql("INSERT INTO OCLG (ClgCode, CardCode, AtcEntry) VALUES (1, 'C1', 5)");
            AddonFixture.Sql("INSERT INTO ATC1 (AbsEntry, Line, trgtPath, FileName, FileExt, Date) VALUES (5, 1, 'C:\\Attachments', 'Offer', 'pdf', '2024-05-02')");
        }

        /// <summary>
        /// Closes the module's and the client's forms, empties the module's tables (the folder
        /// configuration is set to both roots, active) and the root folders.
        /// </summary>
        public static void Reset(AddonFixture addon)
        {
            foreach (var form in new[] { "BOY_95_DEFAULT", "BOY_95_CONFIG", "BOY_95_CCF", "BOY_95_KEYS", "BOY_TEMPL", "BOY_ATTACH", "BOY_95_KWF", "BOY_95_SISFF", "BOY_95_SEARCH", "134", "150", "133" })
            {
                while (!addon.Run("close " + form).StartsWith("[error]"))
                {
                }
            }
            foreach (var table in new[] { "BOY_95_KEYS", "BOY_95_TEMPL", "BOY_95_SEARCHBO", "BOY_95_CATC" })
            {
                AddonFixture.Sql("DELETE FROM [@" + table + "]");
            }
            AddonFixture.Sql("UPDATE [@BOY_95_DEFAULTS] SET U_BOY_CAC = 'Y', U_BOY_SIF = 'Y', U_BOY_SID = 'Y', U_BOY_DCBP = '-999B', U_BOY_DCI = '-999I'");
            Folders(BpRoot, ItemRoot, "Y", "Y");
            foreach (var root in new[] { BpRoot, ItemRoot })
            {
                foreach (var directory in Directory.GetDirectories(root))
                {
                    Directory.Delete(directory, true);
                }
            }
            ClearCaches();
        }

        /// <summary>The controllers keep what they read; the tests change the tables behind them.</summary>
        public static void ClearCaches()
        {
            foreach (var controller in new[] { "FolderConfigurationController", "KeywordController", "CategoryController", "DefaultConfigurationController" })
            {
                var type = typeof(global::B1DocumentManager.Module).Assembly.GetType("B1DocumentManager.Control." + controller);
                foreach (var field in type.GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static))
                {
                    if (!field.IsLiteral)
                    {
                        field.SetValue(null, null);
                    }
                }
            }
        }

        /// <summary>The folder configuration as its form saves it.</summary>
        public static void Folders(string bpRoot, string itemRoot, string bpActive, string itemActive)
        {
            AddonFixture.Sql("DELETE FROM [@BOY_95_CONFIG]");
            AddonFixture.Sql(string.Format("INSERT INTO [@BOY_95_CONFIG] (Code, Name, U_BOY_BP_ROOT, U_BOY_ITM_ROOT, U_BOY_BP_ACT, U_BOY_ITM_ACT) VALUES ('Setup', 'Setup', '{0}', '{1}', '{2}', '{3}')", bpRoot, itemRoot, bpActive, itemActive));
        }

        /// <summary>A keyword as its form saves it: root 1 (business partner) or 2 (item), type as KeywordType.</summary>
        public static void Keyword(string code, int root, string keyword, string description, int type, string favorite = "N", string defaultValue = "")
        {
            AddonFixture.Sql(string.Format("INSERT INTO [@BOY_95_KEYS] (Code, Name, U_BOY_KEYWORD, U_BOY_ROOT, U_BOY_DESC, U_BOY_KEYTYPE, U_BOY_FAV, U_BOY_DEF_VAL) VALUES ('{0}', '{0}', '{1}', '{2}', '{3}', {4}, '{5}', '{6}')", code, keyword, root, description, type, favorite, defaultValue));
        }

        /// <summary>A file in the source folder.</summary>
        public static string SourceFile(string name, string text = "content")
        {
            var path = Path.Combine(Source, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>The files below a root folder, relative to it, with '/' between folders.</summary>
        public static List<string> Files(string root)
        {
            var files = new List<string>();
            foreach (var file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
            {
                files.Add(file.Substring(root.Length + 1).Replace('\\', '/'));
            }
            files.Sort(StringComparer.Ordinal);
            return files;
        }
    }
}
