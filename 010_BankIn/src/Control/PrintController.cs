/*
 * Builds a landscape A4 PDF summary of one bank import and opens it. Print writes a header
 * paragraph with the import's number, date, configuration and account. It then adds a
 * twelve-column table with one row per PrintParamsLine, a totals row and optional comments, and
 * hands the file to ExternalLauncher. Failures are reported on the status bar rather than thrown.
 */
using System;
using System.Globalization;
using System.IO;
using BankIn.Model;
using Elderix.Pdf;
using iTextSharp.text;
using iTextSharp.text.pdf;
using SBO.Businesslogic;
using SBO.UI;

namespace BankIn.Control
{
    public static class PrintController
    {
        public static void Print(PrintParams printParams)
        {
            try
            {
                bool canContinue = true;
                Notification.StatusbarWarning("Opretter print. Vent venligst...");
                // The same fixed name in the temp folder is used for every print, so each print
                // overwrites the previous file.
                string fileName = string.Format("{0}\\Bank.pdf",Path.GetTempPath());
                var document = new Document(PageSize.A4.Rotate());
                try
                {
                    // FileMode.Create fails while the previous Bank.pdf is still held open. Any
                    // failure here stops the print with its own status message instead of reaching
                    // the outer catch.
                    PdfWriter.GetInstance(document, new FileStream(fileName, FileMode.Create));
                }
                catch
                {
                    Notification.StatusbarError("Der er allerede en bankindlæsning åben. Luk den og prøv igen");
                    canContinue = false;
                }

                if (canContinue)
                {
                    ITextSharp.AddHeader(ref document, "Bankindlæsning", true, Connection.SboApplication.Company.Name);
                    ITextSharp.AddFooter(ref document, "Udskrevet: " + DateTime.Now.ToString("dd/MM/yyyy, kl. HH:mm") + "   |   Side: ", true);            
                    document.Open();
                    document.Add(new Paragraph("Nummer: " + printParams.Nummer + " - Indlæsningsdato: " + printParams.Indlæsningsdato + " - Konfiguration: " + printParams.Konfiguration + " - Konto: " + printParams.Bankkonto, ITextSharp.Helvetica10Normal));
                    document.Add(new Paragraph(" "));
                    PdfPTable table = ITextSharp.GetTemplateTable(12, 2, 2, 2);
                    // These are relative widths summing to 845. The comment column gets 200/845,
                    // about 24% of the table, and the # column gets 25/845, about 3%.
                    table.SetWidths(new[] { 25, 50, 60, 150, 40, 70, 60, 40, 40, 200, 50, 60 });
                    table.AddCell(new Paragraph("#", ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph("Bank dato", ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph("Kunde", ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph("Kundenavn", ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph("Faktura", ITextSharp.Helvetica8Bold));
                    // Cells take their alignment from DefaultCell at the moment they are added, so
                    // alignment is switched before each group: amounts right, check marks centred,
                    // text left.
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    table.AddCell(new Paragraph("Beløb (Faktura)", ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph("Beløb (Bank)", ITextSharp.Helvetica8Bold));
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.AddCell(new Paragraph("Auto", ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph("Manuel", ITextSharp.Helvetica8Bold));
                    // Reset to left so the remaining header cells, and the first cells of each
                    // data row, start left-aligned.
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.AddCell(new Paragraph("Kommentar", ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph("Ref. (Bank)", ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph("Ref. (Journal)", ITextSharp.Helvetica8Bold));
                    // Danish formatting with dot thousands groups and comma decimals, so with "N"
                    // the value 1234567.891 prints as 1.234.567,89.
                    var nfi = new CultureInfo("da-DK").NumberFormat;
                    nfi.NumberDecimalSeparator = ",";
                    nfi.NumberDecimalDigits = 2;
                    nfi.NumberGroupSeparator = ".";
                    nfi.NumberGroupSizes = new[] { 3 };
                    foreach (PrintParamsLine line in printParams.Lines)
                    {                        
                        table.AddCell(new Paragraph(string.Format("{0}", line.Hash), ITextSharp.Helvetica8Bold));
                        table.AddCell(new Paragraph(line.Bankdato.ToShortDateString(), ITextSharp.Helvetica8Normal));
                        table.AddCell(new Paragraph(string.Format("{0}", line.Cardcode), ITextSharp.Helvetica8Normal));
                        table.AddCell(new Paragraph(string.Format("{0}", line.Cardname), ITextSharp.Helvetica8Normal));
                        // An invoice number of 0 leaves the cell empty.
                        table.AddCell(line.Faktura != 0 ? new Paragraph(string.Format("{0}", line.Faktura), ITextSharp.Helvetica8Normal) : new Paragraph(string.Empty, ITextSharp.Helvetica10Normal));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        table.AddCell(new Paragraph(line.Fakturabeløb.ToString("N", nfi), ITextSharp.Helvetica8Normal));
                        table.AddCell(new Paragraph(line.Bankbeløb.ToString("N", nfi), ITextSharp.Helvetica8Normal));
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        // The Auto and Manuel columns show an X only for the exact value "Y".
                        table.AddCell(line.Auto == "Y" ? new Paragraph("X", ITextSharp.Helvetica8Normal) : new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                        table.AddCell(line.Manuelt == "Y" ? new Paragraph("X", ITextSharp.Helvetica8Normal) : new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                        // Left again so the comment column and the next row's first cells are not
                        // centred.
                        table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(new Paragraph(string.Format("{0}", line.LinieKommentar), ITextSharp.Helvetica8Normal));
                        // References of 0 print as empty cells.
                        table.AddCell(line.BankRef != 0 ? new Paragraph(string.Format("{0}", line.BankRef), ITextSharp.Helvetica8Normal) : new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                        table.AddCell(line.JournalRef != 0 ? new Paragraph(string.Format("{0}", line.JournalRef), ITextSharp.Helvetica8Normal) : new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                    }

                    // Borders are removed from here on, which affects only the totals row because
                    // it holds the last cells added.
                    table.DefaultCell.Border = 0;
                    // The totals row is exactly twelve cells: five blanks, "Samlet" under Beløb
                    // (Faktura), the total under Beløb (Bank), and five more blanks. A PdfPTable
                    // does not write an unfinished last row.
                    table.AddCell(new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                    table.AddCell(new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                    table.AddCell(new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                    table.AddCell(new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                    table.AddCell(new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                    table.AddCell(new Paragraph("Samlet", ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph(printParams.Total.ToString("N", nfi), ITextSharp.Helvetica8Bold));
                    table.AddCell(new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                    table.AddCell(new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                    table.AddCell(new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                    table.AddCell(new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                    table.AddCell(new Paragraph(string.Empty, ITextSharp.Helvetica8Normal));
                    document.Add(table);
                    if (printParams.Comments != string.Empty)
                    {
                        document.Add(new Paragraph("Kommentar:", ITextSharp.Helvetica10Bold));
                        document.Add(new Paragraph(printParams.Comments, ITextSharp.Helvetica10Normal));
                    }
                    // Closing finishes writing the file, which has to happen before the launcher
                    // opens it.
                    document.Close();
                    ExternalLauncher.Run(fileName);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown, so the caller gets no sign of failure beyond this
                // status bar message.
                Notification.StatusbarError("Fejl under åbning af PDF: " + ex.Message);
            }            
        }
    }
}
