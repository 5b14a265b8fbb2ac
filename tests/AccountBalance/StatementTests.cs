/*
 * Produces statements from the report form and reads the PDF pages back. The tests cover one
 * statement per customer in the range, a supplier statement from the second menu, and a page break
 * forced by the lines-per-page field. They also cover the checks that stop a run before any PDF is
 * written.
 */
using System.IO;
using Xunit;

namespace Tests.AccountBalance
{
    [Collection("Addon")]
    public class StatementTests : IClassFixture<AccountBalanceFixture>
    {
        private readonly AccountBalanceFixture _addon;

        public StatementTests(AccountBalanceFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void MenuProducesOnePdfWithAStatementPerCustomer()
        {
            _addon.OpenReport("10001", "10002");
            _addon.Produce();

            var pages = _addon.PdfPages();
            Assert.Equal(2, pages.Length);
            Assert.Contains("Alfa A/S\nStrandvej 5\n2900 Hellerup", pages[0]);
            Assert.Contains("Customer No. 10001", pages[0]);
            // 500 brought forward, invoice 1,000, payment 400; then the ageing: 1,000 not due, 100 in 0-30 days.
            Assert.Contains("Opening Balance\n500.00", pages[0]);
            Assert.Contains("101\nInvoice 101", pages[0]);
            // 1,100.00 is the closing balance: 500 opening, plus 1,000, less 400.
            Assert.Contains("Total Transactions:\n1,000.00\n400.00\n1,100.00", pages[0]);
            Assert.Contains("Not Due\n1,000.00\n0-30 Days\n100.00", pages[0]);
            Assert.Contains("Beta ApS", pages[1]);
            Assert.DoesNotContain("Gamma", pages[1]);
        }

        [Fact]
        public void SupplierStatementFromThePurchasingMenu()
        {
            _addon.OpenReport("70001", "70001", "BOY_10_KONTOUDTOG2", "BOY_31");
            // The supplier form lacks BOY_24, the item that the pay-in slip tests click.
            Assert.DoesNotContain("BOY_24", _addon.Run("show BOY_10_KONTOUDTOG"));
            _addon.Produce();

            var page = Assert.Single(_addon.PdfPages());
            Assert.Contains("Delta Supply", page);
            // A bill is a credit: 0.00 debit and 640.00 credit, leaving -640.00.
            Assert.Contains("Bill 301\n02/12/2024\n0.00\n640.00\n-640.00", page);
        }

        [Fact]
        public void LinesPerPageTypedOnTheFormBreaksTheFirstPage()
        {
            _addon.OpenReport("10001", "10001");
            // One line per page puts invoice 101 alone on page one and moves payment 201 to page
            // two, which repeats the column header.
            _addon.Run("set BOY_10_KONTOUDTOG BOY_37 1");
            _addon.Produce();

            var pages = _addon.PdfPages();
            Assert.Equal(2, pages.Length);
            Assert.Contains("Invoice 101", pages[0]);
            Assert.Contains("Date\nReference\nText", pages[1]);
            Assert.Contains("Payment 201", pages[1]);
        }

        [Fact]
        public void MissingDatesAndEmptySelectionsWriteNoPdf()
        {
            _addon.OpenReport("10001", "10001");
            _addon.Run("set BOY_10_KONTOUDTOG BOY_8 \"\"");
            Assert.Contains("No term start date chosen", _addon.Produce());
            // The check fails before the PDF is written, so the file must not exist.
            Assert.False(File.Exists(_addon.PdfFile));

            _addon.OpenReport("10001", "10001");
            _addon.Run("set BOY_10_KONTOUDTOG BOY_12 \"\"");
            Assert.Contains("No due date chosen", _addon.Produce());

            // A customer with neither lines in the period nor an opening balance is left out.
            _addon.OpenReport("10003", "10003");
            Assert.Contains("No Data", _addon.Produce());
            Assert.False(File.Exists(_addon.PdfFile));
        }

        [Fact]
        public void LinesPerPageOutsideOneToFiftyFiveIsRefused()
        {
            _addon.OpenReport("10001", "10001");
            // 56 is the first value above the limit of 55.
            Assert.Contains("has to be between", _addon.Run("set BOY_10_KONTOUDTOG BOY_37 56"));
        }
    }
}
