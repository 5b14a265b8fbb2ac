/*
 * Exercises the attach form, which puts a chosen file into a folder named after the record open in
 * the client, below DocumentData.BpRoot or ItemRoot. Each test opens a record and picks the attach
 * entry from the context menu. It then fills the form, presses OK and compares the files under a
 * root with expected relative paths. Whether the source file still exists afterwards tells copying
 * apart from moving.
 */
using System.IO;
using Xunit;

namespace Tests.B1DocumentManager
{
    [Collection("Addon")]
    public class AttachTests : IClassFixture<DocumentData>
    {
        private readonly AddonFixture _addon;

        public AttachTests(AddonFixture addon)
        {
            _addon = addon;
            DocumentData.Reset(addon);
        }

        [Fact]
        public void AttachCopiesTheFileIntoTheRecordsFolderWithItsKeywords()
        {
            // With keyword REF and default R_1, contract_v1.txt becomes contract-v1_REF_R-1.txt.
            // Underscores in the file name and in the value turn into hyphens, and the keyword and
            // value are appended after underscores.
            DocumentData.Keyword("1", 1, "REF", "Reference", 3, defaultValue: "R_1");
            var file = DocumentData.SourceFile("contract_v1.txt");
            _addon.Run("open 134 C1");
            AddonFixture.RightClickAndChoose("", "BOY_95_05", "134");
            _addon.Run("set BOY_ATTACH BOY_7 \"" + file + "\"");
            var output = _addon.Run("click BOY_ATTACH 1");

            Assert.Contains("Document attached as", output);
            // The folder name is the record code, a spaced hyphen and the record name, as in C1 -
            // Alfa.
            Assert.Equal(new[] { "C1 - Alfa/contract-v1_REF_R-1.txt" }, DocumentData.Files(DocumentData.BpRoot));
            // The source is still there, so by default the file is copied, not moved.
            Assert.True(File.Exists(file));
            Assert.DoesNotContain("BOY_ATTACH", _addon.Run("forms"));
        }

        [Fact]
        public void AttachFromADocumentTagsItAndMovesTheFileUnderAFreeName()
        {
            DocumentData.Keyword("1", 1, "DOC", "Document", 4);
            _addon.Run("open 133 7");
            // The same source name is attached twice. On the second pass the first target name is
            // taken, so the file gets the -1 suffix.
            foreach (var expected in new[] { "C1 - Alfa/offer_DOC-13_1007.txt", "C1 - Alfa/offer_DOC-13_1007-1.txt" })
            {
                var file = DocumentData.SourceFile("offer.txt");
                AddonFixture.RightClickAndChoose("", "BOY_95_05", "133");
                // Opened from a document, the form already fills the keyword field with 1007.
                Assert.Contains("BOY_BD0_1 edit = \"1007\"", _addon.Run("show BOY_ATTACH"));
                _addon.Run("set BOY_ATTACH BOY_7 \"" + file + "\"");
                // BOY_16 switches to moving, which is why the source is gone afterwards.
                _addon.Run("click BOY_ATTACH BOY_16");
                _addon.Run("click BOY_ATTACH 1");

                Assert.Contains(expected, DocumentData.Files(DocumentData.BpRoot));
                Assert.False(File.Exists(file));
            }
        }

        [Fact]
        public void ASlashInThePartnersNameStaysInItsOneFolder()
        {
            // INSERT OR IGNORE keeps the statement from failing when the shared database already
            // holds this partner.
            AddonFixture.Sql("INSERT OR IGNORE INTO OCRD (CardCode, CardName, CardType, frozenFor, validFor) VALUES ('C3', 'Firma A/S', 'C', 'N', 'N')");
            _addon.Run("open 134 C3");
            AddonFixture.RightClickAndChoose("", "BOY_95_05", "134");
            _addon.Run("set BOY_ATTACH BOY_7 \"" + DocumentData.SourceFile("note.txt") + "\"");
            _addon.Run("click BOY_ATTACH 1");

            // The slash in Firma A/S is written as a hyphen, so the name makes one folder instead
            // of a nested one.
            Assert.Equal(new[] { "C3 - Firma A-S/note.txt" }, DocumentData.Files(DocumentData.BpRoot));
        }

        [Fact]
        public void TemplateIsCopiedIntoTheChosenCategoryFolder()
        {
            var template = DocumentData.SourceFile("manual.dotx", "template");
            AddonFixture.Sql("INSERT INTO [@BOY_95_TEMPL] (Code, Name, U_BOY_NAME, U_BOY_PATH, U_BOY_ROOT, U_BOY_DEF) VALUES ('00000001', '00000001', 'Manual', '" + template + "', 2, 'N')");
            AddonFixture.Sql("INSERT INTO [@BOY_95_CATC] (Code, Name, U_BOY_FNAME, U_BOY_DESC, U_BOY_TYPE) VALUES ('00000001', '00000001', 'Manuals', 'Manuals', 2)");
            _addon.Run("open 150 I1");
            AddonFixture.RightClickAndChoose("", "BOY_95_05", "150");
            _addon.Run("click BOY_ATTACH BOY_16");
            _addon.Run("select BOY_ATTACH BOY_11 Manual");
            _addon.Run("select BOY_ATTACH BOY_14 Manuals");
            _addon.Run("click BOY_ATTACH 1");

            // The template row's root 2 and the category's type 2 agree, so the copy lands below
            // ItemRoot in the Manuals folder. The template file itself is left in place.
            Assert.Equal(new[] { "I1 - Bike/Manuals/manual.dotx" }, DocumentData.Files(DocumentData.ItemRoot));
            Assert.True(File.Exists(template));
        }

        [Fact]
        public void AttachNeedsAnActiveRootFolderAndAFile()
        {
            // Leaves the item root inactive. ClearCaches makes the add-on read the changed
            // configuration before the next record is opened.
            DocumentData.Folders(DocumentData.BpRoot, DocumentData.ItemRoot, "Y", "N");
            DocumentData.ClearCaches();
            _addon.Run("open 150 I1");
            Assert.Contains("Root folder is not active", AddonFixture.RightClickAndChoose("", "BOY_95_05", "150"));
            Assert.DoesNotContain("BOY_ATTACH", _addon.Run("forms"));

            _addon.Run("open 134 C2");
            AddonFixture.RightClickAndChoose("", "BOY_95_05", "134");
            _addon.Run("set BOY_ATTACH BOY_7 /no/such.txt");
            // A source path that does not exist gives an error status, keeps the form open and
            // copies nothing. The user can then correct the path on the same form, as the next
            // step does.
            Assert.Contains("[status Error]", _addon.Run("click BOY_ATTACH 1"));
            Assert.Contains("BOY_ATTACH", _addon.Run("forms"));
            Assert.Empty(DocumentData.Files(DocumentData.BpRoot));

            _addon.Run("set BOY_ATTACH BOY_7 \"" + DocumentData.SourceFile("note.txt") + "\"");
            _addon.Run("click BOY_ATTACH 1");
            // The apostrophe in O'Neil survives into the folder name.
            Assert.Equal(new[] { "C2 - O'Neil/note.txt" }, DocumentData.Files(DocumentData.BpRoot));
        }
    }
}
