/*
 * Checks the document manager's configuration: defaults, root folders, categories, keywords and
 * templates. The form tests drive each form by commands and read the saved rows back with SQL. The
 * keyword and template rules are also checked without a form, by calling
 * KeywordController.Validate and TemplateAdministrationFormController.UpdateTemplates directly. A
 * refused save shows up as the table keeping its earlier contents, because validation rejects the
 * whole batch.
 */
using System.Collections.Generic;
using System.IO;
using global::B1DocumentManager.Control;
using global::B1DocumentManager.Model;
using Xunit;

namespace Tests.B1DocumentManager
{
    [Collection("Addon")]
    public class ConfigurationTests : IClassFixture<DocumentData>
    {
        private readonly AddonFixture _addon;

        public ConfigurationTests(AddonFixture addon)
        {
            _addon = addon;
            // Runs before every test, so each form opens on the same configuration rows.
            DocumentData.Reset(addon);
        }

        [Fact]
        public void DefaultsFormSavesTheDefaults()
        {
            _addon.Run("menu BOY_95_09");
            _addon.Run("click BOY_95_DEFAULT BOY_1");
            _addon.Run("click BOY_95_DEFAULT 1");

            // The defaults live in a single row with code SETUP. The click on BOY_1 is the only
            // change made before OK.
            Assert.Equal(new[] { "SETUP|Y|N|Y" }, AddonFixture.Rows("SELECT Code, U_BOY_CAC, U_BOY_SIF, U_BOY_SID FROM [@BOY_95_DEFAULTS]"));
        }

        [Fact]
        public void FolderFormSavesTheRootFolders()
        {
            // A real folder is created, since the form refuses a root path that does not exist.
            var folder = Directory.CreateDirectory(Path.Combine(AddonFixture.Folder, "other")).FullName;
            _addon.Run("menu BOY_95_01");
            _addon.Run("set BOY_95_CONFIG BOY_3 \"" + folder + "\"");
            // BOY_6 is the only toggle clicked. The saved row holds the new partner root with the
            // item root inactive.
            _addon.Run("click BOY_95_CONFIG BOY_6");
            _addon.Run("click BOY_95_CONFIG 1");

            Assert.Equal(new[] { folder + "|Y|N" }, AddonFixture.Rows("SELECT U_BOY_BP_ROOT, U_BOY_BP_ACT, U_BOY_ITM_ACT FROM [@BOY_95_CONFIG]"));
        }

        [Fact]
        public void ActiveRootFolderMustExistAndOneMustBeActive()
        {
            _addon.Run("menu BOY_95_01");
            _addon.Run("set BOY_95_CONFIG BOY_4 /no/such/folder");
            // The missing item folder fails validation, and the stored item root stays the one
            // DocumentData set up.
            Assert.Contains("Items root folder does not exist", _addon.Run("click BOY_95_CONFIG 1"));
            Assert.Equal(DocumentData.ItemRoot, AddonFixture.Value("SELECT U_BOY_ITM_ROOT FROM [@BOY_95_CONFIG]"));

            // The other configuration forms open only with at least one active root folder.
            DocumentData.Folders("", "", "N", "N");
            // Without this, the menu below could still see a cached configuration with active
            // roots.
            DocumentData.ClearCaches();
            Assert.Contains("No root folders are active", _addon.Run("menu BOY_95_02"));
            Assert.DoesNotContain("BOY_95_KEYS", _addon.Run("forms"));
        }

        [Fact]
        public void CategoryFormAddsCategoriesOfTheChosenRoot()
        {
            _addon.Run("menu BOY_95_10");
            // Root 2 is chosen before BOY_5 adds the line, so the saved category carries
            // U_BOY_TYPE 2.
            _addon.Run("select BOY_95_CCF BOY_3 2");
            _addon.Run("click BOY_95_CCF BOY_5");
            _addon.Run("set BOY_95_CCF BOY_1 1 BOY_1d Manuals");
            _addon.Run("set BOY_95_CCF BOY_1 1 BOY_1c \"User manuals\"");
            _addon.Run("click BOY_95_CCF 1");

            Assert.Equal(new[] { "Manuals|User manuals|2" }, AddonFixture.Rows("SELECT U_BOY_FNAME, U_BOY_DESC, U_BOY_TYPE FROM [@BOY_95_CATC]"));
        }

        [Fact]
        public void CategoryNeedsNameAndDescriptionAndTheDefaultStays()
        {
            AddonFixture.Sql("INSERT INTO [@BOY_95_CATC] (Code, Name, U_BOY_FNAME, U_BOY_DESC, U_BOY_TYPE) VALUES ('00000001', '00000001', 'Contracts', 'Contracts', 1)");
            // Making this category the default is what blocks its removal below.
            AddonFixture.Sql("UPDATE [@BOY_95_DEFAULTS] SET U_BOY_DCBP = '00000001'");
            _addon.Run("menu BOY_95_10");
            _addon.Run("click BOY_95_CCF BOY_1 1");
            // The answer is set before BOY_6 raises the question.
            _addon.Run("answer 1");
            Assert.Contains("Cannot remove selected since it is the default category", _addon.Run("click BOY_95_CCF BOY_6"));

            _addon.Run("click BOY_95_CCF BOY_5");
            _addon.Run("set BOY_95_CCF BOY_1 2 BOY_1d Offers");
            // The new line has a name but no description. The save is refused, and only the
            // original category remains.
            Assert.Contains("One or more lines is missing a name or description", _addon.Run("click BOY_95_CCF 1"));
            Assert.Equal("1", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_95_CATC]"));
        }

        [Fact]
        public void KeywordFormSavesKeywordsOfTheChosenRoot()
        {
            _addon.Run("menu BOY_95_02");
            // Row 0 is the matrix's empty line. The saved row shows the Custom type stored as key
            // type 3, root 1 and no favorite.
            _addon.Run("select BOY_95_KEYS BOY_1 0 BOY_2b Custom");
            _addon.Run("set BOY_95_KEYS BOY_1 0 BOY_2a REF");
            _addon.Run("set BOY_95_KEYS BOY_1 0 BOY_2c Reference");
            _addon.Run("set BOY_95_KEYS BOY_1 0 BOY_2e A;B");
            _addon.Run("click BOY_95_KEYS 1");

            Assert.Equal(new[] { "REF|Reference|1|3|A;B|N" }, AddonFixture.Rows("SELECT U_BOY_KEYWORD, U_BOY_DESC, U_BOY_ROOT, U_BOY_KEYTYPE, U_BOY_V_VAL, U_BOY_FAV FROM [@BOY_95_KEYS]"));
        }

        [Fact]
        public void KeywordsAreValidatedBeforeTheyAreSaved()
        {
            // Varies only keyword, description, type and favorite. It leaves the three string
            // arguments empty and the root on BusinessPartner.
            KeywordConfiguration Keyword(string keyword, string description, KeywordType type, bool favorite = false) =>
                new KeywordConfiguration(keyword, description, type, "", "", "", RootType.BusinessPartner, favorite);

            var result = KeywordController.Validate(new List<KeywordConfiguration> { Keyword("A", "a", KeywordType.Custom), Keyword("A", "a", KeywordType.Custom), Keyword("B_C", "b", KeywordType.Custom), Keyword("D", "", KeywordType.Custom), Keyword("P1", "p", KeywordType.Project), Keyword("P2", "p", KeywordType.Project) });
            // Each kind of fault is reported once and in this order, even though A repeats. Custom
            // occurring five times is allowed, while Project twice is not. The text is written
            // with CRLF and converted to the platform newline so the comparison holds on any
            // system.
            Assert.Equal("Error: A keyword is used more than once\r\nKeyword B_C contains illegal character _\r\nKeyword is missing description: D\r\nKeyword type is used more than once: Project\r\n".Replace("\r\n", System.Environment.NewLine), result.ErrorMessage);

            var favorites = KeywordController.Validate(new List<KeywordConfiguration> { Keyword("A", "a", KeywordType.Custom, true), Keyword("B", "b", KeywordType.Custom, true), Keyword("C", "c", KeywordType.Custom, true) });
            // Three favorites go past the limit of two, and a failed validation returns no
            // keywords at all.
            Assert.Contains("You can only select two favorites", favorites.ErrorMessage);
            Assert.Empty(favorites.Keywords);
        }

        [Fact]
        public void TemplateFormAddsTemplates()
        {
            var file = DocumentData.SourceFile("offer.dotx");
            _addon.Run("menu BOY_95_08");
            _addon.Run("set BOY_TEMPL BOY_1 \"" + file + "\"");
            // BOY_7 adds a line for the file set in BOY_1. After the line is named, row 0 is
            // selected and BOY_9 marks it as default, which is the Y in the saved row.
            _addon.Run("click BOY_TEMPL BOY_7");
            _addon.Run("set BOY_TEMPL BOY_2 0 BOY_3b Offer");
            _addon.Run("click BOY_TEMPL BOY_2 0");
            _addon.Run("click BOY_TEMPL BOY_9");
            _addon.Run("click BOY_TEMPL 1");

            Assert.Equal(new[] { "Offer|" + file + "|1|Y" }, AddonFixture.Rows("SELECT U_BOY_NAME, U_BOY_PATH, U_BOY_ROOT, U_BOY_DEF FROM [@BOY_95_TEMPL]"));
        }

        [Fact]
        public void TemplatesNeedAnExistingFileAndOneDefaultAtMost()
        {
            var file = DocumentData.SourceFile("letter.dotx");
            // Both templates are flagged default and the second path does not exist. The message
            // lists both faults and neither template is stored.
            var result = TemplateAdministrationFormController.UpdateTemplates(new[] { new TemplateConfiguration("", true, "A", file, RootType.Items), new TemplateConfiguration("", true, "B", "/no/such.dotx", RootType.Items) });

            Assert.Contains("File does not exist: /no/such.dotx", result.ErrorMessage);
            Assert.Contains("You can only select one default template", result.ErrorMessage);
            Assert.Equal("0", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_95_TEMPL]"));
        }
    }
}
