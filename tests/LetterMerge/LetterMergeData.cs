using System.IO;
using Xunit;

[assembly: Tests.AddonModule(typeof(LetterMerge.Module), "LetterMerge")]

namespace Tests.LetterMerge
{
    /// <summary>
    /// Partners (C1 with contact person and bill-to address, C2, vendor S1, 25 more customers), an
    /// activity type, the activity defaults and four templates (plain-text .doc files for the Word
    /// stand-in), once the add-on runs.
    /// </summary>
    public sealed class LetterMergeData
    {
        private static bool _filled;
        public static readonly string Template = Path.Combine(AddonFixture.Folder, "letter.doc");
        public static readonly string TextFile = Path.Combine(AddonFixture.Folder, "letter.txt");
        public static readonly string FieldsFile = Path.Combine(AddonFixture.Folder, "fields.doc");
        public static readonly string Attachments = Path.Combine(AddonFixture.Folder, "attach") + "/";

        public LetterMergeData()
        {
            new AddonFixture();
            if (_filled)
            {
                return;
            }

            _filled = true;
            File.WriteAllText(Template, "Dear <<CPRS NAME>>\n<<CARDNAME>> (<<CARDTYPE>>)\n<<ADBT CITY>>");
            Directory.CreateDirectory(Attachments);
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType, CntctPrsn, BillToDef) VALUES ('C1', 'Alfa', 'C', 'Ann', 'B1'), ('C2', 'Beta', 'C', NULL, NULL), ('S1', 'Sigma', 'S', NULL, NULL)");
            AddonFixture.Sql("INSERT INTO OCLT (Code, Name) VALUES ('1', 'Letter')");
            // 25 more customers: a mass merge of all customers runs in two batches of Word documents.
            for (var i = 10; i < 35; i++)
            {
                AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType) VALUES ('X" + i + "', 'Xeno " + i + "', 'C')");
            }

            // Activity defaults: save as activity, attaching the merged document.
            AddonFixture.Sql("INSERT INTO [@BOY_20_BFCFGD] (Code, Name, U_BOY_A, U_BOY_SAA, U_BOY_AMF, U_BOY_AMFT, U_BOY_CLO, U_BOY_IN, U_BOY_PER, U_BOY_REM, U_BOY_REMP, U_BOY_REMT) VALUES ('Setup', 'Setup', 'M', 'Y', 'Y', 2, 'N', 'N', 'N', 'N', 0, 1)");
            // The default letter, a missing file, a file that is no Word document, and the field-map letter.
            File.WriteAllText(TextFile, "x");
            File.WriteAllText(FieldsFile, "<<CardFName>>|<<U_Color>>");
            AddonFixture.Sql("INSERT INTO [@BOY_20_BFCFG] (Code, Name, U_BOY_PATH, U_BOY_DESC, U_BOY_DEFA) VALUES ('T1', 'T1', '" + Template + "', 'Letter', 'Y'), " +
                             "('T2', 'T2', '/nowhere/a.doc', 'Gone', 'N'), ('T3', 'T3', '" + TextFile + "', 'Text', 'N'), ('T4', 'T4', '" + FieldsFile + "', 'Fields', 'N')");
            AddonFixture.Sql("INSERT INTO OCPR (CntctCode, CardCode, Name) VALUES (1, 'C1', 'Ann'), (2, 'C1', 'Bob')");
            AddonFixture.Sql("UPDATE OADP SET AttachPath = '" + Attachments + "'");
            AddonFixture.Sql("INSERT INTO CRD1 (CardCode, Address, AdresType, City) VALUES ('C1', 'B1', 'B', 'Oslo')");
        }

        /// <summary>Opens the partner on form 134 and types its contact person into field "117" (none by default).</summary>
        public static void OpenPartner(string cardCode, string contact = "")
        {
            Run("open 134 " + cardCode);
            Run("set 134 117 \"" + contact + "\"");
        }

        /// <summary>The text of the one merged document the attachments folder holds, read and then removed.</summary>
        public static string MergedDocument()
        {
            var file = Assert.Single(Directory.GetFiles(Attachments, "Merge_*.doc"));
            var text = File.ReadAllText(file);
            File.Delete(file);
            return text;
        }

        public static string Run(string line)
        {
            return SAPbouiCOM.Client.Execute(line);
        }
    }
}
