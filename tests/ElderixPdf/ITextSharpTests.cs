/*
 * Checks the Elderix.Pdf ITextSharp helpers. Print writes a small two-page document to memory and
 * reads each page's raw content stream back as ASCII, where shown text appears as '(text)Tj'. It
 * adds the header and footer before Open, puts the column table on page one and the data row on
 * page two, so the asserts can check each page for its own text. The other tests check
 * GetTemplateTable's cell settings and MakeFont's mapping without writing a document.
 */
using System.IO;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;
using PdfHelper = Elderix.Pdf.ITextSharp;

namespace Tests.ElderixPdf
{
    public class ITextSharpTests
    {
        // Builds a two-page list the way the print controllers do and returns each page's content stream.
        private static string[] Print(bool companyAndPageNumbers)
        {
            var output = new MemoryStream();
            var document = new Document(PageSize.A4);
            // Binds the writer to the document and the stream; the returned writer is not needed.
            PdfWriter.GetInstance(document, output);
            if (companyAndPageNumbers)
            {
                // With true and ACME, the header reads 'Invoice list (ACME)'. The footer flag true
                // adds the page number as a separate text run after 'Page: '.
                PdfHelper.AddHeader(ref document, "Invoice list", true, "ACME");
                PdfHelper.AddFooter(ref document, "Printed 01/02/2024   |   Page: ", true);
            }
            else
            {
                PdfHelper.AddHeader(ref document, "Invoice list");
                PdfHelper.AddFooter(ref document, "Printed 01/02/2024", false);
            }
            document.Open();
            // Read against the template test, the arguments are 2 columns, bottom border, fixed
            // height 2 and top padding 2.
            PdfPTable table = PdfHelper.GetTemplateTable(2, Rectangle.BOTTOM_BORDER, 2, 2);
            table.AddCell(new Phrase("Customer", PdfHelper.Helvetica10Bold));
            table.AddCell(new Phrase("Amount", PdfHelper.Helvetica10Bold));
            document.Add(table);
            // Forces the second table onto page two.
            document.NewPage();
            // No border, height 12 and no padding arguments, so all padding stays 0.
            table = PdfHelper.GetTemplateTable(2, 0, 12);
            table.AddCell(new Phrase("C20000", PdfHelper.MakeFont(8, "Courier", false, false)));
            table.AddCell(new Phrase("1,250.00", PdfHelper.Font8Normal));
            document.Add(table);
            document.Close();

            // MemoryStream.ToArray still works after document.Close has closed the stream.
            var reader = new PdfReader(output.ToArray());
            var pages = new string[reader.NumberOfPages];
            for (int i = 0; i < pages.Length; i++)
            {
                // GetPageContent counts pages from 1.
                pages[i] = Encoding.ASCII.GetString(reader.GetPageContent(i + 1));
            }
            return pages;
        }

        [Fact]
        public void HeaderFooterAndTablesMakeAPdf()
        {
            var pages = Print(true);

            Assert.Equal(2, pages.Length);
            // The parentheses in the header are escaped as \( and \) inside the PDF string.
            Assert.All(pages, page => Assert.Contains(@"(Invoice list \(ACME\))Tj", page));
            Assert.All(pages, page => Assert.Contains("(Printed 01/02/2024   |   Page: )Tj", page));
            Assert.Contains("(1)Tj", pages[0]);
            Assert.Contains("(2)Tj", pages[1]);
            Assert.Contains("(Customer)Tj", pages[0]);
            Assert.Contains("(C20000)Tj", pages[1]);
            Assert.Contains("(1,250.00)Tj", pages[1]);
        }

        [Fact]
        public void HeaderWithoutCompanyAndFooterWithoutPageNumber()
        {
            var pages = Print(false);

            Assert.Contains("(Invoice list)Tj", pages[1]);
            Assert.Contains("(Printed 01/02/2024)Tj", pages[1]);
            // With the footer flag false, page two carries no page number.
            Assert.DoesNotContain("(2)Tj", pages[1]);
        }

        [Fact]
        public void TemplateTableIsFullWidthWithOnlyTheGivenPadding()
        {
            var table = PdfHelper.GetTemplateTable(3, Rectangle.TOP_BORDER, 20, 5, 6);

            Assert.Equal(100, table.WidthPercentage);
            Assert.Equal(Rectangle.TOP_BORDER, table.DefaultCell.Border);
            Assert.Equal(20, table.DefaultCell.FixedHeight);
            // Order here is top, bottom, left, right. The fourth and fifth arguments set top 5 and
            // bottom 6, and left and right stay 0.
            Assert.Equal(new[] { 5f, 6f, 0f, 0f }, new[] { table.DefaultCell.PaddingTop, table.DefaultCell.PaddingBottom, table.DefaultCell.PaddingLeft, table.DefaultCell.PaddingRight });
        }

        [Theory]
        [InlineData("Courier", true, true, Font.COURIER, Font.BOLDITALIC)]
        [InlineData("Times_Roman", true, false, Font.TIMES_ROMAN, Font.BOLD)]
        [InlineData("Helvetica", false, true, Font.HELVETICA, Font.ITALIC)]
        [InlineData("courier", false, false, Font.HELVETICA, Font.NORMAL)]
        [InlineData(null, false, false, Font.HELVETICA, Font.NORMAL)]
        public void MakeFontMapsNameAndStyle(string name, bool bold, bool italic, int family, int style)
        {
            // Only the exact names Courier, Times_Roman and Helvetica are matched. Lower-case
            // 'courier' and null both fall back to Helvetica normal, and the size 9 is kept in
            // every case.
            var font = PdfHelper.MakeFont(9, name, bold, italic);

            Assert.Equal(family, font.Family);
            Assert.Equal(style, font.Style);
            Assert.Equal(9, font.Size);
        }
    }
}
