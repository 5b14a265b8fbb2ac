/*
 * Renders a PrintData as a landscape A4 PDF under a fixed name in the temp folder, then opens it
 * with the external launcher. The PDF has a header and footer, a line identifying the export, a
 * 13-column table with one row per PrintDateLine, and a borderless totals row. An optional comment
 * block follows the table. Progress and failures are shown in the status bar. An exception
 * anywhere in the process is caught and reported there, so no error leaves this method.
 */
using System;
using System.Globalization;
using System.IO;
using BankOut.Model;
using Elderix.Pdf;
using iTextSharp.text;
using iTextSharp.text.pdf;
using SBO.Businesslogic;
using SBO.DI;
using SBO.UI;

namespace BankOut.Control
{
    public static class PrintController
    {
        public static void Print(PrintData printData)
        {
            try
            {
                // Set to false when the PDF file cannot be created, and that skips all rendering
                // and the launch.
                bool fileOpend = true;
                Notification.StatusbarWarning("Opretter print. Vent venligst...");

                // Every print reuses this path, so a new print overwrites the last one. If a
                // viewer still holds the file open, FileMode.Create fails, and the catch below
                // reports that an export is already open.
                string path = String.Format("{0}\\BankOut.pdf", Path.GetTempPath());
                Document document = new Document(PageSize.A4.Rotate());
                try
                {
                    PdfWriter.GetInstance(document, new FileStream(path, FileMode.Create));
                }
                catch
                {
                    Notification.StatusbarError("Der er allerede en bankudlæsning åben. Luk den og prøv igen");
                    fileOpend = false;
                }
                if (fileOpend)
                {
                    ITextSharp.AddHeader(ref document, "Bankudlæsning", true, SBO.UI.Connection.SboApplication.Company.Name);
                    ITextSharp.AddFooter(ref document, "Udskrevet: " + DateTime.Now.ToString("dd/MM/yyyy, kl. HH:mm") + "   |   Side: ", true);

                    document.Open();

                    document.Add(new Paragraph("Nummer: " + printData.Number + " - Indlæsningsdato: " + printData.Date + " - Konfiguration: " + printData.ConfigCode + " - Konto: " + printData.BankAccount, ITextSharp.Helvetica10Normal));
                    document.Add(new Paragraph(" "));

                    // The width array has one relative width for each of the 13 columns, in the
                    // same order as the header cells.
                    PdfPTable table = ITextSharp.GetTemplateTable(13, 2, 2, 2);
                    table.SetWidths(new[] { 20, 50, 60, 120, 60, 70, 60, 55, 80, 60, 90, 60, 65 });
                    // The first nine headers use the template's default alignment. The last four
                    // are right-aligned so they line up with their numeric columns.
                    table.AddCell(new Paragraph("#", ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph("Faktura", ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph("Kunde", ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph("Kundenavn", ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph("Kontosaldo", ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph("Bogføringsdato", ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph("Forfaldsdato", ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph("Bilagsdato", ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph("Betalingsreference", ITextSharp.Helvetica8Bold));

                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    table.AddCell(new Paragraph("Faktura beløb", ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph("Betalingsbeløb", ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph("Ref. (Bank)", ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph("Ref. (Journal)", ITextSharp.Helvetica8Bold));

                    // The number format gives two decimals, a comma as decimal mark and dots
                    // between groups of three. With "N", 1234567.5 prints as "1.234.567,50".
                    NumberFormatInfo numformat = new System.Globalization.CultureInfo("da-DK").NumberFormat;
                    numformat.NumberDecimalSeparator = ",";
                    numformat.NumberDecimalDigits = 2;
                    numformat.NumberGroupSeparator = ".";
                    numformat.NumberGroupSizes = new[] { 3 };

                    foreach (PrintDateLine pdl in printData.Lines)
                    {
                        // Alignment is reset to left on each row, because the previous row ended
                        // with the right-aligned amount columns.
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        // Adding string.Empty turns a null value into an empty cell instead of
                        // passing null to Paragraph.
                        table.AddCell(new Paragraph(pdl.Hash + string.Empty, ITextSharp.Helvetica8Bold));
                        table.AddCell(new Paragraph(pdl.Invoice + string.Empty, ITextSharp.Helvetica8Normal));
                        table.AddCell(new Paragraph(pdl.CardCode + string.Empty, ITextSharp.Helvetica8Normal));
                        table.AddCell(new Paragraph(pdl.CardName + string.Empty, ITextSharp.Helvetica8Normal));
                        table.AddCell(new Paragraph(pdl.Balance.ToString("N", numformat) + string.Empty, ITextSharp.Helvetica8Normal));
                        table.AddCell(new Paragraph(new B1BOB().FormatDateToString(pdl.DocDate), ITextSharp.Helvetica8Normal));
                        table.AddCell(new Paragraph(new B1BOB().FormatDateToString(pdl.DocDueDate), ITextSharp.Helvetica8Normal));
                        table.AddCell(new Paragraph(new B1BOB().FormatDateToString(pdl.TaxDate), ITextSharp.Helvetica8Normal));
                        table.AddCell(new Paragraph(pdl.PaymentReference + string.Empty, ITextSharp.Helvetica8Normal));

                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(new Paragraph(pdl.InvoiceAmount.ToString("N", numformat), ITextSharp.Helvetica8Normal));
                        table.AddCell(new Paragraph(pdl.PaymentAmount.ToString("N", numformat), ITextSharp.Helvetica8Normal));
                        // A reference of 0 prints as an empty cell, so 0 is treated as "no
                        // reference".
                        table.AddCell(pdl.BankRef != 0 ? new Paragraph(pdl.BankRef + string.Empty, ITextSharp.Helvetica8Normal) : new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                        table.AddCell(pdl.JournalRef != 0 ? new Paragraph(pdl.JournalRef + string.Empty, ITextSharp.Helvetica8Normal) : new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                    }
                    // The totals row has no borders. Eight blank cells are followed by "Total" in
                    // the ninth column. The two totals sit under the invoice and payment amount
                    // columns, and two blanks complete the 13 cells. The totals are taken from
                    // PrintData and are not summed here.
                    table.DefaultCell.Border = Rectangle.NO_BORDER;

                    table.AddCell(new Paragraph(string.Empty, ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                    table.AddCell(new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                    table.AddCell(new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                    table.AddCell(new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                    table.AddCell(new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                    table.AddCell(new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                    table.AddCell(new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                    table.AddCell(new Paragraph("Total", ITextSharp.Helvetica8Bold));

                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    table.AddCell(new Paragraph(printData.InvoiceTotal.ToString("N", numformat), ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph(printData.PaymentTotal.ToString("N", numformat), ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                    table.AddCell(new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));

                    document.Add(table);

                    // The comment heading and text are added only when Comments differs from the
                    // empty string.
                    if (printData.Comments != string.Empty)
                    {
                        document.Add(new Paragraph("Kommentar:", ITextSharp.Helvetica10Bold));
                        document.Add(new Paragraph(printData.Comments, ITextSharp.Helvetica10Normal));
                    }

                    // The document is closed before launching, so the viewer opens a complete
                    // file.
                    document.Close();

                    // Vis PDF
                    ExternalLauncher.Run(path);
                }
            }
            catch (Exception ex)
            {
                Notification.StatusbarError("Fejl under åbning af PDF: " + ex.Message);
            }
        }
    }
}
