/*
 * Drives the B1Print add-on through the shared client on the invoice that B1PrintData inserts
 * (DocEntry 1, number 1001) and checks its output as files in the fixture's print, mail and
 * attachment folders, as OINV flags, or as log rows. Each test opens its own form state, and tests
 * in the "Addon" collection share one add-on and one company. Tests that change an action or
 * configuration row by SQL run the BOY_85_REFRESH menu before using it. Most of them put the old
 * value back in a finally block and refresh again.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.B1Print
{
    [Collection("Addon")]
    public class ExecutionTests : IClassFixture<B1PrintData>
    {
        private readonly AddonFixture _addon;

        public ExecutionTests(AddonFixture addon)
        {
            _addon = addon;
        }

        /// <summary>
        /// Counts files in every subfolder, and gives 0 when the folder does not exist yet, so a
        /// count can be taken before the first print or mail. For example, a missing folder gives
        /// 0, and after one print gives 1.
        /// </summary>
        private static int Files(string folder)
        {
            return Directory.Exists(folder) ? Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Length : 0;
        }

        [Fact]
        public void PrintPdfAndEmailMenusRunTheConfigurationInsteadOfTheClient()
        {
            // Resets the flag first, so the "Y" checked below can only come from this print and
            // not from an earlier test's print.
            AddonFixture.Sql("UPDATE OINV SET Printed = 'N' WHERE DocEntry = 1");
            _addon.Run("open 133 1");
            // Tests share these folders and leave files behind, so the test compares against
            // counts taken here rather than against absolute numbers.
            int prints = Files(B1PrintData.PrintFolder), mails = Files(B1PrintData.MailFolder);
            Assert.Contains("Printing report", _addon.Run("menu 520"));
            Assert.Equal("Y", AddonFixture.Value("SELECT Printed FROM OINV WHERE DocEntry = 1"));
            Assert.Equal(prints + 1, Files(B1PrintData.PrintFolder));
            // Removes the PDF so its existence afterwards proves this menu wrote it. File.Delete
            // does nothing for a missing file, and AttachFolder exists because the fixture created
            // it.
            File.Delete(B1PrintData.InvoicePdf);
            _addon.Run("menu 7176");
            Assert.True(File.Exists(B1PrintData.InvoicePdf));
            _addon.Run("menu 6657");
            // Any increase passes, because the number of files one mail writes is not fixed here.
            Assert.True(Files(B1PrintData.MailFolder) > mails);
        }

        [Fact]
        public void PreviewShowsTheReportInTheInternalViewer()
        {
            // Keeps the current value and writes it back unquoted in the finally block, so it is
            // treated as a number.
            var viewer = AddonFixture.Value("SELECT U_BOY_SHOW_VIEWER FROM [@BOY_85_ACTION] WHERE Code = 'RA-D002'");
            AddonFixture.Sql("UPDATE [@BOY_85_ACTION] SET U_BOY_SHOW_VIEWER = 1 WHERE Code = 'RA-D002'");
            try
            {
                _addon.Run("menu BOY_85_REFRESH");
                _addon.Run("open 133 1");
                Assert.Contains("opened: BOY_85_CVCFORM", _addon.Run("menu 519"));
            }
            finally
            {
                AddonFixture.Sql("UPDATE [@BOY_85_ACTION] SET U_BOY_SHOW_VIEWER = " + viewer + " WHERE Code = 'RA-D002'");
                _addon.Run("menu BOY_85_REFRESH");
            }
        }

        [Fact]
        public void PreviewWithTheWizardsShowActionOpensTheBuiltInViewer()
        {
            _addon.Run("open 133 1");
            // No setting is changed here, so the viewer must come from the action the startup
            // wizard configured.
            Assert.Contains("opened: BOY_85_CVCFORM", _addon.Run("menu 519"));
        }

        [Fact]
        public void AddModeBlocksOutputAndTheRightClickMenu()
        {
            // Opening without a key leaves the form without a loaded document. The print menu must
            // then be refused, and the right-click header must be absent.
            _addon.Run("open 133");
            Assert.Contains("Cannot execute B1 print and delivery in add or update mode", _addon.Run("menu 520"));
            Assert.DoesNotContain("BOY_85_RC_HEADER", _addon.Run("rightclick 133"));
            _addon.Run("close 133");
        }

        [Fact]
        public void RightClickMenuRunsTheChosenConfiguration()
        {
            _addon.Run("open 133 1");
            Assert.Contains("BOY_85_RC_HEADER", _addon.Run("rightclick 133"));
            File.Delete(B1PrintData.InvoicePdf);
            _addon.Run("menu BOY_85_REPPDF_1");
            Assert.True(File.Exists(B1PrintData.InvoicePdf));
        }

        [Fact]
        public void AddingADocumentRunsTheAddActionAndMarksItPrinted()
        {
            // The update has no WHERE clause, so it sets the add action on every configuration
            // line.
            AddonFixture.Sql("UPDATE [@BOY_85_REP_CONFIGL] SET U_BOY_ADD = 'RA-D001'");
            _addon.Run("menu BOY_85_REFRESH");
            _addon.Run("open 133");
            _addon.Run("set 133 4 C1");
            Assert.Contains("Printing report", _addon.Run("click 133 1"));
            // The newest DocEntry is the invoice this test just added through the form.
            Assert.Equal("Y", AddonFixture.Value("SELECT Printed FROM OINV WHERE DocEntry = (SELECT MAX(DocEntry) FROM OINV)"));
        }

        [Fact]
        public void PaymentTermsKeywordNamesThePaymentTermsOfTheTypedDocumentsPartner()
        {
            AddonFixture.Sql("INSERT INTO OCTG (GroupNum, PymntGroup) VALUES (3, 'Net 30')");
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType, GroupNum) VALUES ('C2', 'Beta', 'C', 3)");
            var saveFile = AddonFixture.Value("SELECT U_BOY_SAVE_FILE FROM [@BOY_85_ACTION] WHERE Code = 'RA-D003'");
            // In C#, "\\" becomes one backslash in the SQL string. With partner C2 in group 3, the
            // payment terms keyword becomes "Net 30", and the test expects the file Net 30.pdf in
            // the attachment folder.
            AddonFixture.Sql("UPDATE [@BOY_85_ACTION] SET U_BOY_SAVE_FILE = '$[ATTACHMENT_FOLDER]\\$[DOCUMENT_PAYMENTTERMS]' WHERE Code = 'RA-D003'");
            try
            {
                // Adds a new invoice for C2 through the form and closes it. The next line then
                // reopens that invoice by its DocEntry.
                foreach (var line in new[] { "menu BOY_85_REFRESH", "open 133", "set 133 4 C2", "click 133 1", "close 133" })
                {
                    _addon.Run(line);
                }
                _addon.Run("open 133 " + AddonFixture.Value("SELECT MAX(DocEntry) FROM OINV"));
                _addon.Run("menu 7176");
                Assert.True(File.Exists(Path.Combine(B1PrintData.AttachFolder, "Net 30.pdf")));
            }
            finally
            {
                // the other tests save invoice 1001's PDF by this action's own file name
                AddonFixture.Sql("UPDATE [@BOY_85_ACTION] SET U_BOY_SAVE_FILE = '" + saveFile + "' WHERE Code = 'RA-D003'");
                _addon.Run("menu BOY_85_REFRESH");
            }
        }

        [Fact]
        public void EmailSubjectReplacesEveryDateAndTimeKeyword()
        {
            var subject = AddonFixture.Value("SELECT U_BOY_MAIL_SUBJECT FROM [@BOY_85_ACTION] WHERE Code = 'RA-D004'");
            // Two date keywords check that every occurrence is replaced, not just the first. As
            // traced: 2024-03-05 with dd.MM gives 05.03, 2024-04-06 gives 06.04, and 930 with
            // HH:mm gives 09:30.
            AddonFixture.Sql("UPDATE [@BOY_85_ACTION] SET U_BOY_MAIL_SUBJECT = 'DateFormat(2024-03-05|dd.MM) DateFormat(2024-04-06|dd.MM) TimeFormat(930|HH:mm)' WHERE Code = 'RA-D004'");
            try
            {
                _addon.Run("menu BOY_85_REFRESH");
                _addon.Run("open 133 1");
                // Snapshot of the existing mail texts, or an empty list when the folder is
                // missing. Except then isolates the new file.
                var mails = Directory.Exists(B1PrintData.MailFolder) ? Directory.GetFiles(B1PrintData.MailFolder, "*.txt", SearchOption.AllDirectories) : new string[0];
                _addon.Run("menu 6657");
                // Single throws unless exactly one new .txt file appeared, so a second mail or no
                // mail fails the test.
                var mail = Directory.GetFiles(B1PrintData.MailFolder, "*.txt", SearchOption.AllDirectories).Except(mails).Single();
                Assert.Contains("Subject: 05.03 06.04 09:30" + System.Environment.NewLine, File.ReadAllText(mail));
            }
            finally
            {
                // Doubles single quotes so that a stored subject containing an apostrophe stays
                // valid SQL.
                AddonFixture.Sql("UPDATE [@BOY_85_ACTION] SET U_BOY_MAIL_SUBJECT = '" + subject.Replace("'", "''") + "' WHERE Code = 'RA-D004'");
                _addon.Run("menu BOY_85_REFRESH");
            }
        }

        [Fact]
        public void EmailOfALineIsSentWhenALaterLineCannotLoadItsReport()
        {
            // Copies the report definition used by the first RA-D004 line under code CR-T02, with
            // ".missing" appended to its file path, so that report cannot be loaded.
            AddonFixture.Sql("INSERT INTO [@BOY_85_REP_DEF] (Code, Name, U_BOY_FILE, U_BOY_SOURCE) SELECT 'CR-T02', 'Missing', U_BOY_FILE || '.missing', U_BOY_SOURCE FROM [@BOY_85_REP_DEF] WHERE Code = (SELECT U_BOY_CRYSTAL FROM [@BOY_85_REP_CONFIGL] WHERE U_BOY_EMAIL = 'RA-D004' LIMIT 1)");
            // Duplicates each RA-D004 line with LineId and VisOrder raised by 100, so the broken
            // copies come after the working lines.
            AddonFixture.Sql("INSERT INTO [@BOY_85_REP_CONFIGL] (DocEntry, LineId, VisOrder, U_BOY_CRYSTAL, U_BOY_EMAIL) SELECT DocEntry, LineId + 100, VisOrder + 100, 'CR-T02', 'RA-D004' FROM [@BOY_85_REP_CONFIGL] WHERE U_BOY_EMAIL = 'RA-D004'");
            try
            {
                _addon.Run("menu BOY_85_REFRESH");
                _addon.Run("open 133 1");
                int mails = Files(B1PrintData.MailFolder);
                _addon.Run("menu 6657");
                Assert.True(Files(B1PrintData.MailFolder) > mails);
            }
            finally
            {
                _addon.Run("close BOY_SBO_CRYSTALE");
                // Both test rows are found by code CR-T02, so the delete removes only what this
                // test inserted.
                AddonFixture.Sql("DELETE FROM [@BOY_85_REP_CONFIGL] WHERE U_BOY_CRYSTAL = 'CR-T02'");
                AddonFixture.Sql("DELETE FROM [@BOY_85_REP_DEF] WHERE Code = 'CR-T02'");
                _addon.Run("menu BOY_85_REFRESH");
            }
        }

        [Fact]
        public void DeliveryLogRecordsEachActionAndShowsIt()
        {
            _addon.Run("open 133 1");
            _addon.Run("menu 520");
            // Rows joins columns with "|", so the tail reads document number 1001, object type 13,
            // card C1, then the logged message.
            Assert.Contains(AddonFixture.Rows("SELECT * FROM [@BOY_85_DEL_LOG]"), r => r.EndsWith("|1001|13|C1|Printed on printer Default printer, copies 1"));
            _addon.Run("menu BOY_85_DEL_LOG");
            _addon.Run("click BOY_85_DEL_LOG BOY_28");
            Assert.Contains("Printed on printer", _addon.Run("show BOY_85_DEL_LOG"));
        }

        [Fact]
        public void LayoutDesignerMenuOffersTheConfiguration()
        {
            _addon.Run("open 133 1");
            // Answer 2 is given before the first run of menu 5895. That run must not open the
            // configuration form, while the second run must open it.
            _addon.Run("answer 2");
            Assert.DoesNotContain("BOY_85_REP_CONFIG", _addon.Run("menu 5895"));
            Assert.Contains("opened: BOY_85_REP_CONFIG", _addon.Run("menu 5895"));
        }
    }
}
