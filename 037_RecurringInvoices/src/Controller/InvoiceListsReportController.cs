/*
 * Builds a PDF list of recurring invoice records for a chosen selection and opens it.
 * CreateAndShowPdfReport builds a SQL query over [@BOY_ABON] joined to OCRD on the customer code.
 * It adds one filter for each chosen invoice day, month, active state and customer range, then
 * reads the matching rows through DataLayer. For each row it writes a customer heading, a flag
 * table, and a line table read by a second query against [@BOY_ABON_LINES], ending with totals.
 * The finished file gets a fixed name in the temp folder and goes to ExternalLauncher, while
 * EscapeSqlValue doubles quotes in text placed inside quoted SQL literals.
 */
namespace RecurringInvoices.Controller
{
    using System;
    using System.IO;
    using Elderix.Pdf;
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using LRF;
    using Model;
    using SBO.QuariFen.LRF;
    using SBO.Businesslogic;
    using SBO.DataAccess;
    using SBO.UI;

    /// <summary>
    /// Holds no fields, so each call rebuilds the query, the document and the file from its
    /// parameters alone, and nothing carries over between reports.
    /// </summary>
    internal static class InvoiceListsReportController
    {
        /// <summary>
        /// Throws NoDataException when neither active nor inactive records are requested, and
        /// CouldNotCreatePdfFileException when the output file cannot be opened. When the query
        /// returns no rows, it shows a status bar warning and writes no file.
        /// </summary>
        internal static void CreateAndShowPdfReport(ListReportParameters listReportParameters)
        {
            var sqlQuery = "SELECT OCRD.Address, OCRD.CardName, OCRD.ZipCode, OCRD.City, OCRD.Country, [@BOY_ABON].* FROM [@BOY_ABON] JOIN OCRD ON [@BOY_ABON].U_BOY_FP = OCRD.CardCode";
            // The always-true condition lets every optional filter below start with " AND "
            // without tracking whether it is the first one.
            sqlQuery += " WHERE 1=1 ";

            // Where
            if (listReportParameters.InvoiceDay != 0)
            {
                // An InvoiceDay of 0 means no day filter. A day of 15, for example, appends AND
                // U_BOY_DAG='15'.
                sqlQuery += " AND U_BOY_DAG='" + listReportParameters.InvoiceDay + "'";
            }
            // Each selected month adds its own AND, so choosing January and February keeps only
            // rows flagged 'Y' in both months. Choosing no month leaves the months unfiltered.
            if (listReportParameters.IncludeJan)
            {
                sqlQuery += " AND U_BOY_JAN='Y'";
            }
            if (listReportParameters.IncludeFeb)
            {
                sqlQuery += " AND U_BOY_FEB='Y'";
            }
            if (listReportParameters.IncludeMar)
            {
                sqlQuery += " AND U_BOY_MAR='Y'";
            }
            if (listReportParameters.IncludeApr)
            {
                sqlQuery += " AND U_BOY_APR='Y'";
            }
            if (listReportParameters.IncludeMay)
            {
                // May is tested against U_BOY_MAJ and October against U_BOY_OKT. The same column
                // names are read again when the flag cells are filled.
                sqlQuery += " AND U_BOY_MAJ='Y'";
            }
            if (listReportParameters.IncludeJun)
            {
                sqlQuery += " AND U_BOY_JUN='Y'";
            }
            if (listReportParameters.IncludeJul)
            {
                sqlQuery += " AND U_BOY_JUL='Y'";
            }
            if (listReportParameters.IncludeAug)
            {
                sqlQuery += " AND U_BOY_AUG='Y'";
            }
            if (listReportParameters.IncludeSep)
            {
                sqlQuery += " AND U_BOY_SEP='Y'";
            }
            if (listReportParameters.IncludeOct)
            {
                sqlQuery += " AND U_BOY_OKT='Y'";
            }
            if (listReportParameters.IncludeNov)
            {
                sqlQuery += " AND U_BOY_NOV='Y'";
            }
            if (listReportParameters.IncludeDec)
            {
                sqlQuery += " AND U_BOY_DEC='Y'";
            }

            // Where: Active
            if (listReportParameters.IncludeActive)
            {
                // With both options, the filter still requires 'Y' or 'N', so rows holding any
                // other value in U_BOY_AKT, or none, stay out of the report.
                if (listReportParameters.IncludeInactive)
                {
                    sqlQuery += " AND (U_BOY_AKT='Y' OR U_BOY_AKT='N')";
                }
                else
                {
                    sqlQuery += " AND (U_BOY_AKT='Y')";
                }
            }
                // Missing: Active
            else if (listReportParameters.IncludeInactive)
            {
                sqlQuery += " AND U_BOY_AKT='N'";
            }
            else
            {
                // Neither option can match anything, so the method stops here before any query
                // runs or any file is touched.
                throw new NoDataException();
            }

            // Where: Customers
            if (listReportParameters.FromCustomer != string.Empty
                && listReportParameters.ToCustomer != string.Empty)
            {
                // From customer = to customer
                if (listReportParameters.FromCustomer == listReportParameters.ToCustomer)
                {
                    // Equal bounds become an exact match instead of a range.
                    sqlQuery += " AND U_BOY_FP='" + EscapeSqlValue(listReportParameters.FromCustomer) + "'";
                }
                else
                {
                    // Both bounds are inclusive and compared as text under the database collation.
                    // A range from C100 to C200 therefore also takes in C1500.
                    sqlQuery += " AND (U_BOY_FP>='" + EscapeSqlValue(listReportParameters.FromCustomer) + "'" +
                                    " AND U_BOY_FP<='" + EscapeSqlValue(listReportParameters.ToCustomer) + "')";
                }
            }

            // Order by
            if (listReportParameters.SortByInvoiceDay)
            {
                // Sorting by invoice day still groups nothing by customer. Each row becomes its
                // own block in the PDF whatever the order.
                sqlQuery += " ORDER BY U_BOY_DAG";
            }
            else
            {
                sqlQuery += " ORDER BY U_BOY_FP";
            }

            // The reader stays open until the finally block below. That block closes it on every
            // path, including exceptions thrown while the PDF is being written.
            var recurringInvoices = DataLayer.GetRecords(sqlQuery);
            try
            {
                if (recurringInvoices.HasRows)
                {
                    // The warning is shown before the loop because each row triggers a further
                    // query and several table builds.
                    Notification.StatusbarWarning(Translation.GeneratingReportPleaseWait);
                    var pdfDocument = new Document(PageSize.A4);
                    // Every run writes to the same file name, and FileMode.Create overwrites the
                    // previous report. If that file is still held open elsewhere, the FileStream
                    // constructor throws.
                    var pdfFilePath = string.Format("{0}\\recurring_invoices.pdf", Path.GetTempPath());
                    try
                    {
                        PdfWriter.GetInstance(pdfDocument, new FileStream(pdfFilePath, FileMode.Create));
                    }
                    catch (Exception ex)
                    {
                        // Wraps the failure with the path in the message and keeps the original
                        // exception as the inner one.
                        throw new CouldNotCreatePdfFileException("Pdf file: '" + pdfFilePath + "' could not be created", ex);
                    }

                    // The footer text is the list title, the current day/month/year with 24-hour
                    // time, and the page label followed by a colon, separated by vertical bars.
                    Elderix.Pdf.ITextSharp.AddFooter(ref pdfDocument, Translation.InvoiceList + "   |   " + DateTime.Now.ToString("dd/MM/yyyy, HH:mm") + "   |   " + SboTranslation.Page + ": ", true);
                    Elderix.Pdf.ITextSharp.AddHeader(ref pdfDocument, Translation.InvoiceList, true, Connection.SboApplication.Company.Name);
                    // Header and footer are set up before Open, and content can only be added
                    // after Open.
                    pdfDocument.Open();
                    // Each record produces one block: a customer heading, a flag table, a line
                    // table with three summary rows, then either a page break or a separator.
                    foreach (var recurringInvoice in recurringInvoices.Rows)
                    {
                        // A single-column table holding one bold cell serves as the heading line
                        // for the record.
                        var customerTable = Elderix.Pdf.ITextSharp.GetTemplateTable(1, 2);
                        customerTable.DefaultCell.PaddingBottom = 5;

                        var cardCode = recurringInvoice.GetValueAsString("U_BOY_FP");
                        var cardName = recurringInvoice.GetValueAsString("CardName");
                        var address = recurringInvoice.GetValueAsString("Address");
                        var zipCode = recurringInvoice.GetValueAsString("ZipCode");
                        var city = recurringInvoice.GetValueAsString("City");
                        var country = recurringInvoice.GetValueAsString("Country");
                        // The heading shows the customer label, the code from U_BOY_FP, then name,
                        // address, zip code with city, and country, in that order.
                        customerTable.AddCell(
                            new Phrase(
                                string.Format("{0}: {1} - {2} - {3}, {4} {5} - {6}", SboTranslation.Customer,
                                    cardCode,
                                    cardName,
                                    address,
                                    zipCode,
                                    city,
                                    country),
                                Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        pdfDocument.Add(customerTable);

                        // There are fifteen columns: active, description, invoice day and the
                        // twelve months. The relative widths add up to 400, giving 10%, 20% and
                        // 10% to the first three columns and 5% to each month.
                        var recurringInvoiceTable = Elderix.Pdf.ITextSharp.GetTemplateTable(15, 15, Element.ALIGN_LEFT, 2);
                        recurringInvoiceTable.SetWidths(new[] { 40, 80, 40, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20 });
                        // DefaultCell settings only affect cells added after they are set. That is
                        // why alignment and padding are switched before each AddCell and reset
                        // afterwards: only the description column is left-aligned with padding.
                        recurringInvoiceTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        recurringInvoiceTable.AddCell(new Phrase(SboTranslation.Active, Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        recurringInvoiceTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        recurringInvoiceTable.DefaultCell.PaddingLeft = 5f;
                        recurringInvoiceTable.AddCell(new Phrase(SboTranslation.Description, Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        recurringInvoiceTable.DefaultCell.PaddingLeft = 0f;
                        recurringInvoiceTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        recurringInvoiceTable.AddCell(new Phrase(Translation.InvDay, Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        recurringInvoiceTable.AddCell(new Phrase(SboTranslation.JanuaryShort, Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        recurringInvoiceTable.AddCell(new Phrase(SboTranslation.FebruaryShort, Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        recurringInvoiceTable.AddCell(new Phrase(SboTranslation.MarchShort, Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        recurringInvoiceTable.AddCell(new Phrase(SboTranslation.AprilShort, Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        recurringInvoiceTable.AddCell(new Phrase(SboTranslation.MayShort, Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        recurringInvoiceTable.AddCell(new Phrase(SboTranslation.JuneShort, Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        recurringInvoiceTable.AddCell(new Phrase(SboTranslation.JulyShort, Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        recurringInvoiceTable.AddCell(new Phrase(SboTranslation.AugustShort, Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        recurringInvoiceTable.AddCell(new Phrase(SboTranslation.SeptemberShort, Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        recurringInvoiceTable.AddCell(new Phrase(SboTranslation.OctoberShort, Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        recurringInvoiceTable.AddCell(new Phrase(SboTranslation.NovemberShort, Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        recurringInvoiceTable.AddCell(new Phrase(SboTranslation.DecemberShort, Elderix.Pdf.ITextSharp.Helvetica10Bold));

                        // Each month cell stays blank unless its column holds exactly 'Y', in
                        // which case it shows "X".
                        var janVal = string.Empty;
                        var febVal = string.Empty;
                        var marVal = string.Empty;
                        var aprVal = string.Empty;
                        var majVal = string.Empty;
                        var junVal = string.Empty;
                        var julVal = string.Empty;
                        var augVal = string.Empty;
                        var sepVal = string.Empty;
                        var octVal = string.Empty;
                        var novVal = string.Empty;
                        var decVal = string.Empty;
                        if (recurringInvoice.GetValueAsString("U_BOY_JAN") == "Y")
                        {
                            janVal = "X";
                        }
                        if (recurringInvoice.GetValueAsString("U_BOY_FEB") == "Y")
                        {
                            febVal = "X";
                        }
                        if (recurringInvoice.GetValueAsString("U_BOY_MAR") == "Y")
                        {
                            marVal = "X";
                        }
                        if (recurringInvoice.GetValueAsString("U_BOY_APR") == "Y")
                        {
                            aprVal = "X";
                        }
                        if (recurringInvoice.GetValueAsString("U_BOY_MAJ") == "Y")
                        {
                            majVal = "X";
                        }
                        if (recurringInvoice.GetValueAsString("U_BOY_JUN") == "Y")
                        {
                            junVal = "X";
                        }
                        if (recurringInvoice.GetValueAsString("U_BOY_JUL") == "Y")
                        {
                            julVal = "X";
                        }
                        if (recurringInvoice.GetValueAsString("U_BOY_AUG") == "Y")
                        {
                            augVal = "X";
                        }
                        if (recurringInvoice.GetValueAsString("U_BOY_SEP") == "Y")
                        {
                            sepVal = "X";
                        }
                        if (recurringInvoice.GetValueAsString("U_BOY_OKT") == "Y")
                        {
                            octVal = "X";
                        }
                        if (recurringInvoice.GetValueAsString("U_BOY_NOV") == "Y")
                        {
                            novVal = "X";
                        }
                        if (recurringInvoice.GetValueAsString("U_BOY_DEC") == "Y")
                        {
                            decVal = "X";
                        }

                        // Only 'Y' shows "X", so 'N' and any other stored value both print as a
                        // blank cell.
                        var activeVal = string.Empty;
                        if (recurringInvoice.GetValueAsString("U_BOY_AKT") == "Y")
                        {
                            activeVal = "X";
                        }
                        // This record-level discount is not applied per line; it is used further
                        // down on the summed line totals.
                        var discount = recurringInvoice.GetValueAsDouble("U_BOY_DIS");
                        // Data cells go in the same order as the header cells and repeat the same
                        // alignment switches, so each value lands under its heading.
                        recurringInvoiceTable.AddCell(new Phrase(activeVal, Elderix.Pdf.ITextSharp.Helvetica10Normal));
                        recurringInvoiceTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        recurringInvoiceTable.DefaultCell.PaddingLeft = 5f;
                        recurringInvoiceTable.AddCell(new Phrase(recurringInvoice.GetValueAsString("U_BOY_KOM"), Elderix.Pdf.ITextSharp.Helvetica10Normal));
                        recurringInvoiceTable.DefaultCell.PaddingLeft = 0f;
                        recurringInvoiceTable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                        recurringInvoiceTable.AddCell(new Phrase(recurringInvoice.GetValueAsString("U_BOY_DAG"), Elderix.Pdf.ITextSharp.Helvetica10Normal));
                        recurringInvoiceTable.AddCell(new Phrase(janVal, Elderix.Pdf.ITextSharp.Helvetica10Normal));
                        recurringInvoiceTable.AddCell(new Phrase(febVal, Elderix.Pdf.ITextSharp.Helvetica10Normal));
                        recurringInvoiceTable.AddCell(new Phrase(marVal, Elderix.Pdf.ITextSharp.Helvetica10Normal));
                        recurringInvoiceTable.AddCell(new Phrase(aprVal, Elderix.Pdf.ITextSharp.Helvetica10Normal));
                        recurringInvoiceTable.AddCell(new Phrase(majVal, Elderix.Pdf.ITextSharp.Helvetica10Normal));
                        recurringInvoiceTable.AddCell(new Phrase(junVal, Elderix.Pdf.ITextSharp.Helvetica10Normal));
                        recurringInvoiceTable.AddCell(new Phrase(julVal, Elderix.Pdf.ITextSharp.Helvetica10Normal));
                        recurringInvoiceTable.AddCell(new Phrase(augVal, Elderix.Pdf.ITextSharp.Helvetica10Normal));
                        recurringInvoiceTable.AddCell(new Phrase(sepVal, Elderix.Pdf.ITextSharp.Helvetica10Normal));
                        recurringInvoiceTable.AddCell(new Phrase(octVal, Elderix.Pdf.ITextSharp.Helvetica10Normal));
                        recurringInvoiceTable.AddCell(new Phrase(novVal, Elderix.Pdf.ITextSharp.Helvetica10Normal));
                        recurringInvoiceTable.AddCell(new Phrase(decVal, Elderix.Pdf.ITextSharp.Helvetica10Normal));
                        pdfDocument.Add(recurringInvoiceTable);

                        var rowsTable = Elderix.Pdf.ITextSharp.GetTemplateTable(6, 2, 5, 5);
                        rowsTable.SetWidths(new[] { 60, 200, 45, 40, 60, 80 });
                        rowsTable.DefaultCell.PaddingLeft = 5f;
                        // Header cells sit at the bottom of their row. The first three columns
                        // keep the template alignment, and the last three, from unit price on, are
                        // right-aligned.
                        rowsTable.DefaultCell.VerticalAlignment = Element.ALIGN_BOTTOM;
                        rowsTable.AddCell(new Phrase(Translation.ItemNo, Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        rowsTable.AddCell(new Phrase(SboTranslation.Description, Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        rowsTable.AddCell(new Phrase(SboTranslation.Quantity, Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        rowsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        rowsTable.AddCell(new Phrase(SboTranslation.UnitPrice, Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        rowsTable.AddCell(new Phrase(Translation.DiscountPercentageWithSymbol, Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        rowsTable.AddCell(new Phrase(Translation.Total, Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        // From here on, line rows use top alignment, no top padding and no
                        // borders, unlike the header row.
                        rowsTable.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;
                        rowsTable.DefaultCell.PaddingTop = 0f;
                        rowsTable.DefaultCell.Border = Rectangle.NO_BORDER;

                        // This sum starts at zero for each record, so a record with no lines
                        // reports totals of 0.00.
                        var totalBeforeDiscount = 0D;
                        // A second reader is opened for each record while the outer reader is
                        // still open. DocEntry is escaped like the other quoted values.
                        var recurringInvoiceLines = DataLayer.GetRecords("SELECT * FROM [@BOY_ABON_LINES] WHERE DocEntry='" + EscapeSqlValue(recurringInvoice.GetValueAsString("DocEntry")) + "'");
                        try
                        {
                            foreach (var recurringInvoiceLine in recurringInvoiceLines.Rows)
                            {
                                var itemNo = recurringInvoiceLine.GetValueAsString("U_BOY_ART");
                                var itemDescription = recurringInvoiceLine.GetValueAsString("U_BOY_DESC");
                                var quantity = recurringInvoiceLine.GetValueAsDouble("U_BOY_AMO");
                                var unitPrice = recurringInvoiceLine.GetValueAsDouble("U_BOY_PRI");
                                var lineDiscount = recurringInvoiceLine.GetValueAsDouble("U_BOY_DIS");
                                // GetLineTotal is called twice per line: here unrounded for the
                                // sum, and below for display rounded to two decimals. The printed
                                // total can therefore differ by a cent from adding up the printed
                                // line totals.
                                totalBeforeDiscount += InvoiceTemplateController.GetLineTotal(quantity, unitPrice, lineDiscount);

                                rowsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                                rowsTable.AddCell(new Phrase(itemNo, Elderix.Pdf.ITextSharp.Helvetica10Bold));
                                rowsTable.AddCell(new Phrase(itemDescription, Elderix.Pdf.ITextSharp.Helvetica10Bold));
                                // The "N" format follows the current culture, with group
                                // separators and two decimals, so quantity also shows two
                                // decimals.
                                rowsTable.AddCell(new Phrase(quantity.ToString("N"), Elderix.Pdf.ITextSharp.Helvetica10Bold));
                                rowsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                                rowsTable.AddCell(new Phrase(Math.Round(unitPrice, 2).ToString("N"), Elderix.Pdf.ITextSharp.Helvetica10Bold));
                                rowsTable.AddCell(new Phrase(Math.Round(lineDiscount, 2).ToString("N"), Elderix.Pdf.ITextSharp.Helvetica10Bold));
                                rowsTable.AddCell(new Phrase(Math.Round(InvoiceTemplateController.GetLineTotal(quantity, unitPrice, lineDiscount), 2).ToString("N"), Elderix.Pdf.ITextSharp.Helvetica10Bold));
                            }
                        }
                        finally
                        {
                            // Closing inside the loop releases each line reader before the next
                            // record's reader is opened.
                            recurringInvoiceLines.Close();
                        }
                        // Each summary row starts with four empty cells so the label falls in the
                        // fifth column and the amount in the sixth. A top border is drawn above
                        // all three summary rows.
                        rowsTable.DefaultCell.Border = Rectangle.TOP_BORDER;

                        rowsTable.DefaultCell.VerticalAlignment = Element.ALIGN_BOTTOM;
                        rowsTable.AddCell(string.Empty);
                        rowsTable.AddCell(string.Empty);
                        rowsTable.AddCell(string.Empty);
                        rowsTable.AddCell(string.Empty);
                        rowsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        rowsTable.AddCell(new Phrase(Translation.TotalBeforeDiscount + ":", Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        rowsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        rowsTable.AddCell(new Phrase(Math.Round(totalBeforeDiscount, 2).ToString("N"), Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        rowsTable.DefaultCell.Border = Rectangle.TOP_BORDER;

                        rowsTable.AddCell(string.Empty);
                        rowsTable.AddCell(string.Empty);
                        rowsTable.AddCell(string.Empty);
                        rowsTable.AddCell(string.Empty);
                        rowsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        rowsTable.AddCell(new Phrase(Translation.DiscountPercentageWithSymbol + ":", Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        rowsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        rowsTable.AddCell(new Phrase(Math.Round(discount, 2).ToString("N"), Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        // The discount is a percentage of the summed line totals. For example,
                        // 250.00 with 10 gives 250 × 0.9 = 225.00, a discount of 0 leaves the sum
                        // unchanged, and 100 gives zero.
                        var finalTotal = totalBeforeDiscount * (1 - (discount / 100));
                        rowsTable.DefaultCell.Border = Rectangle.TOP_BORDER;

                        rowsTable.AddCell(string.Empty);
                        rowsTable.AddCell(string.Empty);
                        rowsTable.AddCell(string.Empty);
                        rowsTable.AddCell(string.Empty);
                        rowsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                        rowsTable.AddCell(new Phrase(Translation.Total + ":", Elderix.Pdf.ITextSharp.Helvetica10Bold));
                        rowsTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                        rowsTable.AddCell(new Phrase(Math.Round(finalTotal, 2).ToString("N"), Elderix.Pdf.ITextSharp.Helvetica10Bold));

                        pdfDocument.Add(rowsTable);

                        // With Details set, every record starts on a new page. Otherwise records
                        // follow each other, separated by a blank line, a horizontal rule and
                        // another blank line.
                        if (listReportParameters.Details)
                        {
                            pdfDocument.NewPage();
                        }
                        else
                        {
                            pdfDocument.Add(new Paragraph(" "));
                            var line = new Graphic();
                            line.SetLeading(5f);
                            // The rule is drawn with a line width of 2 across 100 percent of the
                            // page width.
                            line.SetHorizontalLine(2f, 100f);
                            pdfDocument.Add(line);
                            pdfDocument.Add(new Paragraph(" "));
                        }
                    }

                    // Closing the document writes out the remaining content and ends the file. It
                    // must happen before the launcher opens the path, or the file would be
                    // incomplete.
                    pdfDocument.Close();

                    ExternalLauncher.Run(pdfFilePath);
                }
                else
                {
                    // With no matching rows, no document is created and any earlier report file is
                    // left as it was.
                    Notification.StatusbarWarning(SboTranslation.NoData);
                }
            }
            finally
            {
                // Runs whether or not rows were found and whether or not PDF creation threw.
                recurringInvoices.Close();
            }
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its SQL string literal, e.g. O'Neil
        /// becomes O''Neil. A null input returns null, which C# string concatenation treats as an
        /// empty string.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            if (value == null)
            {
                return null;
            }
            return value.Replace("'", "''");
        }
    }
}
