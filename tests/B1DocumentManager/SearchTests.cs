/*
 * Checks the search form opened from a record's context menu. It lists files below the record's
 * folder together with attachments and linked records. The constructor lays out files for C1 and
 * one for C2, a Contracts category and the object types the user chose to search. Search applies
 * any given commands, runs the search and returns the output together with a dump of the form.
 */
using System;
using System.IO;
using Xunit;

namespace Tests.B1DocumentManager
{
    [Collection("Addon")]
    public class SearchTests : IClassFixture<DocumentData>
    {
        private readonly AddonFixture _addon;

        public SearchTests(AddonFixture addon)
        {
            _addon = addon;
            DocumentData.Reset(addon);
            // Two files go in C1's Contracts category folder and one directly in C1's folder. A
            // fourth file for C2 must never show in C1's results.
            var folder = Directory.CreateDirectory(Path.Combine(DocumentData.BpRoot, "C1 - Alfa", "Contracts")).FullName;
            File.WriteAllText(Path.Combine(folder, "lease_REF_A1.txt"), "");
            File.WriteAllText(Path.Combine(folder, "draft.txt"), "");
            File.WriteAllText(Path.Combine(DocumentData.BpRoot, "C1 - Alfa", "memo.txt"), "");
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(DocumentData.BpRoot, "C2 - O'Neil")).FullName, "other.txt"), "");
            AddonFixture.Sql("INSERT INTO [@BOY_95_CATC] (Code, Name, U_BOY_FNAME, U_BOY_DESC, U_BOY_TYPE) VALUES ('00000001', '00000001', 'Contracts', 'Contracts', 1)");
            // The user's own choice of records to search in.
            AddonFixture.Sql("INSERT INTO [@BOY_95_SEARCHBO] (Code, Name, U_BOY_USER, U_BOY_OBJTYPE) VALUES ('1', '1', 'manager', '13'), ('2', '2', 'manager', '2')");
        }

        /// <summary>
        /// Opens C1 and the search form and applies the commands in order. It then presses BOY_34
        /// and appends the form dump, so the grid row count is part of the returned text.
        /// </summary>
        private string Search(params string[] commands)
        {
            _addon.Run("open 134 C1");
            AddonFixture.RightClickAndChoose("", "BOY_95_03", "134");
            foreach (var command in commands)
            {
                _addon.Run(command);
            }
            return _addon.Run("click BOY_95_SEARCH BOY_34") + _addon.Run("show BOY_95_SEARCH");
        }

        [Fact]
        public void SearchFindsTheFilesAttachmentsAndRecordsOfTheBusinessPartner()
        {
            var shown = Search();

            // Six rows: the three files below C1 - Alfa, the Offer.pdf attachment, document 1007
            // and the partner record. other.txt stays out.
            Assert.Contains("BOY_35 grid rows=6", shown);
            Assert.Contains("lease_REF_A1.txt", shown);
            Assert.Contains("memo.txt", shown);
            Assert.Contains("| FILE | Offer.pdf | C:\\Attachments\\Offer.pdf | 20240502", shown);
            Assert.Contains("| 13 | 1007 | Alfa (Spare wheels) | 20240301", shown);
            Assert.Contains("| 2 | C1 | Alfa |", shown);
        }

        [Fact]
        public void DatesTermCategoryAndKeywordsNarrowTheSearch()
        {
            DocumentData.Keyword("1", 1, "REF", "Reference", 3);
            // From a date only: no upper bound.
            var shown = Search("set BOY_95_SEARCH BOY_5 20240401");
            Assert.Contains("BOY_35 grid rows=4", shown);
            Assert.DoesNotContain("1007", shown);

            _addon.Run("set BOY_95_SEARCH BOY_5 \"\"");
            // With the from date cleared, a to date of 20240430 leaves a single row.
            _addon.Run("set BOY_95_SEARCH BOY_8 20240430");
            Assert.Contains("BOY_35 grid rows=1", _addon.Run("click BOY_95_SEARCH BOY_34") + _addon.Run("show BOY_95_SEARCH"));

            _addon.Run("close BOY_95_SEARCH");
            // Category Contracts and keyword REF with value A1 narrow the result to two rows: the
            // file named with REF_A1 and the Offer.pdf attachment.
            shown = Search("select BOY_95_SEARCH BOY_14 Contracts", "click BOY_95_SEARCH BOY_27", "click BOY_95_SEARCH BOY_16", "set BOY_95_KWF BOY_BD0_1 A1", "click BOY_95_KWF BOY_1");
            Assert.Contains("BOY_39 static \"REF: A1\"", shown);
            Assert.Contains("BOY_35 grid rows=2", shown);
            Assert.Contains("lease_REF_A1.txt", shown);
            Assert.Contains("Offer.pdf", shown);
        }

        [Fact]
        public void SearchNeedsSomethingToSearchInAndDatesInOrder()
        {
            AddonFixture.Sql("DELETE FROM [@BOY_95_SEARCHBO]");
            // With the stored choice deleted, BOY_25 leaves nothing to search in. The reversed
            // dates add the second message.
            var output = Search("click BOY_95_SEARCH BOY_25", "set BOY_95_SEARCH BOY_5 20240501", "set BOY_95_SEARCH BOY_8 20240401");

            Assert.Contains("[From date is later than to date] [Choose at least one thing to search for]", output);
            // Either fault alone leaves the grid empty.
            Assert.Contains("BOY_35 grid rows=0", output);
        }

        [Fact]
        public void RecordsToSearchInAreChosenAndKeptAsTheUsersDefault()
        {
            AddonFixture.Sql("DELETE FROM [@BOY_95_SEARCHBO]");
            _addon.Run("open 134 C1");
            AddonFixture.RightClickAndChoose("", "BOY_95_03", "134");
            _addon.Run("click BOY_95_SEARCH BOY_29");
            // Row 0 is the business partner, row 9 the invoice.
            _addon.Run("click BOY_95_SISFF BOY_3 9 BOY_6");
            // The tick becomes the user's stored choice, refilling the table emptied above.
            _addon.Run("click BOY_95_SISFF BOY_7");
            _addon.Run("click BOY_95_SISFF BOY_5");
            _addon.Run("click BOY_95_SEARCH BOY_25");

            Assert.Equal(new[] { "manager|13" }, AddonFixture.Rows("SELECT U_BOY_USER, U_BOY_OBJTYPE FROM [@BOY_95_SEARCHBO]"));
            // Now only object type 13 is searched, so document 1007 appears in the first row.
            Assert.Contains("0 | 13 | 1007 |", _addon.Run("click BOY_95_SEARCH BOY_34") + _addon.Run("show BOY_95_SEARCH"));
        }

        [Fact]
        public void ResultLinkOpensTheRecord()
        {
            Search("click BOY_95_SEARCH BOY_25");
            // The link column of result row 0 opens form 133 on document 1007.
            _addon.Run("click BOY_95_SEARCH BOY_35 0 BOY_36b");

            Assert.Contains("8 edit = \"1007\"", _addon.Run("show 133"));
        }
    }
}
