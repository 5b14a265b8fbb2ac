/*
 * Tests the recurring invoice reports: the template list written as a PDF, the warning when the
 * list has no data, and the customer history grid with its total. Each test drives the add-on
 * through text commands sent via the shared fixture. It then checks either the text pulled out of
 * the written PDF or the dump of the form. The constructor calls Company.Fill, and xUnit builds a
 * new instance for every test, so each test starts from the same company data.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using iTextSharp.text.pdf;
using Xunit;

namespace Tests.RecurringInvoices
{
    [Collection("Addon")]
    public class ReportTests
    {
        private readonly AddonFixture _addon;

        public ReportTests(AddonFixture addon)
        {
            _addon = addon;
            Company.Fill();
        }

        /// <summary>The texts the PDF shows, one line each.</summary>
        private static string PdfText()
        {
            var reader = new PdfReader(Company.PdfFile);
            // Each page's raw content stream is decoded as Windows-1252, and the operand of every
            // "(...)Tj" text operator is kept, trimmed, one per line. Pages are joined with
            // newlines too. The expected multi-line strings in the tests therefore depend on the
            // order in which the PDF draws its texts.
            var text = string.Join("\n", Enumerable.Range(1, reader.NumberOfPages).Select(page =>
                string.Join("\n", Regex.Matches(Encoding.GetEncoding(1252).GetString(reader.GetPageContent(page)), @"\((.*)\)Tj").Cast<Match>().Select(m => m.Groups[1].Value.Trim()))));
            reader.Close();
            return text;
        }

        [Fact]
        public void ListReportIsWrittenAsPdf()
        {
            Company.Template(40, "C200", 27, "JAN JUL", "Hosting plan");
            // The old PDF is deleted first, so the assertions can only pass on a file written by
            // this run.
            File.Delete(Company.PdfFile);
            _addon.CloseAll("BOY_ABON_LISTE");
            _addon.Run("menu BOY_ABON_RAP_LISTE");
            _addon.Run("set BOY_ABON_LISTE BOY_11 27");
            _addon.Run("click BOY_ABON_LISTE BOY_28");

            var text = PdfText();
            Assert.Contains("Customer: C200 - Beta ApS - Vestergade 9, 8000 Aarhus - DK", text);
            Assert.Contains("Hosting plan", text);
            // The line reads quantity 2 at price 90.00 with 10.00 percent discount: 2 × 90 = 180,
            // less 10 % gives 162.00.
            Assert.Contains("SUP\nOld text\n2.00\n90.00\n10.00\n162.00", text);
            // The header discount is applied to the line sum: 162.00 less 5 % gives 153.90.
            Assert.Contains("discount:\n162.00\nDiscount %:\n5.00\nTotal:\n153.90", text);
        }

        [Fact]
        public void ListWithNeitherActiveNorInactiveTemplatesHasNoData()
        {
            File.Delete(Company.PdfFile);
            _addon.CloseAll("BOY_ABON_LISTE");
            _addon.Run("menu BOY_ABON_RAP_LISTE");
            _addon.Run("click BOY_ABON_LISTE BOY_12");
            // After the click on BOY_12, running the report yields only a No Data warning, and the
            // next assertion shows no PDF is written.
            Assert.Contains("[status Warning] No Data", _addon.Run("click BOY_ABON_LISTE BOY_28"));
            Assert.False(File.Exists(Company.PdfFile));
        }

        [Fact]
        public void HistoryShowsTheInvoicesOfACustomer()
        {
            // Two invoices of C200 are seeded with totals 250 and 125, which feed the history grid
            // and its sum.
            AddonFixture.Sql("INSERT INTO OINV (DocEntry, DocNum, CardCode, DocTotal) VALUES (901, 9001, 'C200', 250), (902, 9002, 'C200', 125)");
            // H903 points to invoice entry 0 and carries 77 and 'Y' in the other fields, so it has
            // no matching OINV row.
            AddonFixture.Sql("INSERT INTO [@BOY_ABON_HIST] (Code, Name, U_BOY_DATE, U_BOY_BE, U_BOY_TE, U_BOY_DRTT, U_BOY_DRF, U_BOY_TT) VALUES " +
                             "('H901', 'H901', '2023-05-01', 40, 901, 0, 'N', '13'), ('H902', 'H902', '2023-06-01', 40, 902, 0, 'N', '13'), ('H903', 'H903', '2023-07-01', 40, 0, 77, 'Y', '13')");
            _addon.CloseAll("BOY_ABON_HISTORY");
            _addon.Run("menu BOY_ABON_HISTORY");
            _addon.Run("set BOY_ABON_HISTORY BOY_8 20230101");
            _addon.Run("set BOY_ABON_HISTORY BOY_9 20231231");
            _addon.Run("set BOY_ABON_HISTORY BOY_7 C200");
            _addon.Run("click BOY_ABON_HISTORY BOY_12");
            var form = _addon.Run("show BOY_ABON_HISTORY");

            Assert.Contains("BOY_13 grid rows=3\n", form);
            Assert.Contains("0 | 20230501 | 40 | 9001 | C200 | Beta ApS | 250 | N\n", form);
            // The row without an invoice shows number 0 and total 0, because no OINV row with
            // entry 0 exists.
            Assert.Contains("2 | 20230701 | 40 | 0 | C200 | Beta ApS | 0 | Y\n", form);
            // The disabled total is the sum of the three rows: 250 + 125 + 0 = 375.
            Assert.Contains("BOY_17 edit (disabled) = \"375\"", form);
        }
    }
}
