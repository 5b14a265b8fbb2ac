/*
 * Drives the B1Print setup forms (actions, report definitions, configurations, mass delivery,
 * schedules and account balance) by client command lines and checks the rows they save through
 * SQL. Export, import and saving an email action call the module's controllers directly. All tests
 * share the company and forms that B1PrintData prepared, including the shared folder it gave the
 * startup wizard. A few tests close forms a sibling test may have left open before starting.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using B1Print.Control;
using B1Print.Control.ImportExport;
using B1Print.Model;
using Xunit;

namespace Tests.B1Print
{
    [Collection("Addon")]
    public class FormTests : IClassFixture<B1PrintData>
    {
        private readonly AddonFixture _addon;

        public FormTests(AddonFixture addon)
        {
            _addon = addon;
        }

        private string Run(params string[] lines)
        {
            // Runs the lines in order and joins every output, so one assertion can search the
            // replies of a whole sequence.
            return string.Concat(lines.Select(_addon.Run));
        }

        [Fact]
        public void ReportActionFormAddsAnAction()
        {
            Run("menu BOY_85_REPORT_ACTION", "menu 1282", "set BOY_85_REPORT_ACTION BOY_24 RA-T01", "set BOY_85_REPORT_ACTION BOY_25 Test", "select BOY_85_REPORT_ACTION BOY_38 3");
            // The first save is expected to be refused because the file template field BOY_35 is
            // still empty. The next line fills it and saves again.
            Assert.Contains("File template is missing", Run("click BOY_85_REPORT_ACTION 1"));
            Run("set BOY_85_REPORT_ACTION BOY_35 Test", "click BOY_85_REPORT_ACTION 1");
            // Name and U_BOY_TYPE are joined by "|", so the form's name Test and option 3 read
            // "Test|3".
            Assert.Equal("Test|3", AddonFixture.Value("SELECT Name || '|' || U_BOY_TYPE FROM [@BOY_85_ACTION] WHERE Code = 'RA-T01'"));
        }

        [Fact]
        public void ActionsAreExportedAndImportedUnderANewCode()
        {
            var folder = Path.Combine(AddonFixture.Folder, "actions");
            // Exports only RA-D003. The single file name must combine the code, the action name
            // and the type label in brackets.
            ReportActionImportExportController.ExportAll(folder, ReportActionController.GetReportActions().Values.Where(a => a.Code == "RA-D003"), true);
            var files = Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f).ToArray();
            Assert.Equal(new[] { "Report Action - RA-D003 - Save Document Report (Save report).xml" }, files);
            ReportActionImportExportController.ImportAll(new Dictionary<string, bool> { { Path.Combine(folder, files[0]), true } });
            // Two rows with this name show that the import added a new action beside RA-D003
            // instead of overwriting it.
            Assert.Equal("2", AddonFixture.Value("SELECT COUNT(*) FROM [@BOY_85_ACTION] WHERE Name = 'Save Document Report'"));
        }

        [Fact]
        public void EmailActionKeepsItsBodyFormatAndAdditionalAttachmentsWhenSaved()
        {
            // Uses an HTML body and two attachment paths separated by ";", the two values whose
            // round trip is checked below.
            var email = new ReportActionEmail("RA-T02", "Subject", "<b>Body</b>", EmailBodyFormat.Html, ReportExportType.Pdf, "File.pdf", @"C:\Terms.pdf;C:\Prices.pdf", false, GroupType.DocLevel,
                EmailDeliveryMethod.Outlook, false, new List<ReportActionEmailRecipient>(), null, EmailDeliveryMethod.Outlook, false, null, null, null, false, false);
            ReportActionController.AddReportActionToUdo(new ReportAction("RA-T02", "Mail", ReportActionType.EmailReport, null, email, null, null, null, null, null, false));
            // Reloads the action by its code after the UDO save, so the asserts read what was
            // stored, not the object built above.
            var loaded = ReportActionController.GetReportActions()["RA-T02"].ReportActionEmail;
            Assert.Equal(EmailBodyFormat.Html, loaded.BodyFormat);
            Assert.Equal(@"C:\Terms.pdf;C:\Prices.pdf", loaded.AdditionalAttachments);
        }

        [Fact]
        public void ReportDefinitionFormAddsADefinition()
        {
            // The report path lies in the shared folder the fixture passed to the startup wizard.
            var report = Path.Combine(B1PrintData.SharedFolder, "Documents.rpt");
            Run("menu BOY_85_REPORT_DEF", "menu 1282", "set BOY_85_REP_DEF BOY_6 CR-T01", "set BOY_85_REP_DEF BOY_7 Test", "set BOY_85_REP_DEF BOY_9 " + report, "click BOY_85_REP_DEF 1");
            Assert.Equal(new[] { "CR-T01|Test" }, AddonFixture.Rows("SELECT Code, Name FROM [@BOY_85_REP_DEF] WHERE Code = 'CR-T01'"));
        }

        [Fact]
        public void ReportConfigurationFormAddsAConfiguration()
        {
            Run("menu BOY_85_REPORT_CONFIG", "select BOY_85_REP_CONFIG BOY_8 PURCHASE", "select BOY_85_REP_CONFIG BOY_9 00000010", "set BOY_85_REP_CONFIG BOY_6 Orders",
                "set BOY_85_REP_CONFIG BOY_25 1 BOY_27 CR-D001", "set BOY_85_REP_CONFIG BOY_25 1 BOY_28 RA-D001", "click BOY_85_REP_CONFIG 1");
            Assert.Equal("PURCHASE|Orders|CR-D001|RA-D001", AddonFixture.Value("SELECT U_BOY_CATEGORY || '|' || U_BOY_DESC || '|' || U_BOY_CRYSTAL || '|' || U_BOY_PRINT FROM [@BOY_85_REP_CONFIG] H JOIN [@BOY_85_REP_CONFIGL] L ON L.DocEntry = H.DocEntry WHERE U_BOY_TYPE = '00000010'"));
        }

        [Fact]
        public void ReportSelectionOpensForTheBusinessPartner()
        {
            Run("open 134 C1", "rightclick 134");
            Assert.Contains("opened: BOY_85_REP_SEL", Run("menu BOY_85_RC_BP"));
            Assert.Contains("\"65\" (65=Business Partner Code)", Run("show BOY_85_REP_SEL"));
        }

        [Fact]
        public void MassDeliveryPreviewsAndRunsTheDocuments()
        {
            Run("menu BOY_85_NO_CDP1", "select BOY_85_CDPRINT BOY_2 DP-008", "select BOY_85_CDPRINT BOY_4 5", "click BOY_85_CDPRINT BOY_7");
            // The preview row shows 2024-03-01 as 20240301, an empty column, then the card code
            // and name.
            Assert.Contains("| 1001 | 20240301 |  | C1 | Alfa |", Run("show BOY_85_CDPPF"));
            File.Delete(B1PrintData.InvoicePdf);
            Run("click BOY_85_CDPPF BOY_13", "click BOY_85_CDPPF BOY_7");
            // The file can appear after the click returns, so the test polls up to 100 times at
            // 100 ms, about ten seconds.
            for (int i = 0; i < 100 && !File.Exists(B1PrintData.InvoicePdf); i++) System.Threading.Thread.Sleep(100);
            Assert.True(File.Exists(B1PrintData.InvoicePdf));
        }

        [Fact]
        public void MassDeliveryConfigurationFormAddsAConfiguration()
        {
            Run("menu BOY_85_NO_CDPCONFIG", "menu 1282", "set BOY_85_CDPC BOY_8 MD-T01", "set BOY_85_CDPC BOY_9 Test", "select BOY_85_CDPC BOY_11 00000006", "click BOY_85_CDPC 1");
            Assert.Equal(new[] { "MD-T01|Test" }, AddonFixture.Rows("SELECT Code, Name FROM [@BOY_85_CUSTOMPRINT] WHERE Code = 'MD-T01'"));
        }

        [Fact]
        public void ScheduleIsSavedOnTheServerAndShownAgain()
        {
            // The server credentials and the company registration are set up before the schedules
            // form saves anything to the server.
            SqlServer.EnterCredentials();
            SqlServer.RegisterCompany();
            Run("menu BOY_85_SCHEDULES", "set BOY_85_SFPRINT BOY_30 Monthly", "select BOY_85_SFPRINT BOY_2 DP-008", "select BOY_85_SFPRINT BOY_4 1", "set BOY_85_SFPRINT BOY_82 error@example.com",
                "click BOY_85_SFPRINT BOY_35_4", "select BOY_85_SFPRINT BOY_57 5", "set BOY_85_SFPRINT BOY_71 15", "click BOY_85_SFPRINT 1", "close BOY_85_SFPRINT");

            // the recurrence is kept on the server only, and read back when the schedule is found
            var form = Run("menu BOY_85_SCHEDULES", "menu 1281", "set BOY_85_SFPRINT BOY_30 Monthly", "click BOY_85_SFPRINT 1", "click BOY_85_SFPRINT BOY_35_4", "show BOY_85_SFPRINT");
            // The form is closed before the asserts, so a failing assertion does not leave it open
            // for the next test.
            Run("close BOY_85_SFPRINT");
            Assert.Contains("BOY_57 combobox = \"5\"", form);
            Assert.Contains("BOY_71 edit = \"15\"", form);
        }

        [Fact]
        public void AccountBalancePreviewsTheCustomers()
        {
            Run("menu BOY_85_ACCTBAL", "set BOY_85_ACCTBAL BOY_5 C1", "set BOY_85_ACCTBAL BOY_6 C1", "click BOY_85_ACCTBAL BOY_11", "click BOY_85_ACCTBAL BOY_26", "click BOY_85_ACCTBAL BOY_13");
            Assert.Contains("C1", Run("show BOY_95_ABPRE"));
        }

        [Fact]
        public void AccountBalanceWithOrAndNoPropertyCheckedPreviewsTheCustomers()
        {
            // Closes the preview and selection forms first, so the menu opens a fresh selection
            // form even if the previous account balance test left them open.
            Run("close BOY_95_ABPRE", "close BOY_85_ACCTBAL");
            Run("menu BOY_85_ACCTBAL", "set BOY_85_ACCTBAL BOY_5 C1", "set BOY_85_ACCTBAL BOY_6 C1", "click BOY_85_ACCTBAL BOY_11", "click BOY_85_ACCTBAL BOY_26",
                "click BOY_85_ACCTBAL BOY_12", "click SBO_85_PROP BOY_3", "click SBO_85_PROP BOY_4", "click SBO_85_PROP BOY_10");
            // The preview click's output is kept before the forms are closed, and the assertion
            // reads it afterwards.
            var output = Run("click BOY_85_ACCTBAL BOY_13");
            Run("close BOY_95_ABPRE", "close BOY_85_ACCTBAL");
            Assert.Contains("opened: BOY_95_ABPRE", output);
        }
    }
}
