/*
 * Provides iTextSharp helpers for PDF layout: a font factory, header and footer setup on a
 * Document, and full-width table templates, plus a set of ready-made static fonts. AddHeader and
 * AddFooter build their text from the shared Font12Bold and Font10Normal fields. The
 * GetTemplateTable overloads form a chain in which each longer overload calls a shorter one and
 * then overrides a few default-cell settings. The class keeps no state of its own beyond the
 * readonly font fields, so callers can use the methods in any order.
 */
namespace Elderix.Pdf
{
    public static class ITextSharp
    {
        public static iTextSharp.text.Font MakeFont(int fontSize, string type, bool bold, bool italic)
        {
            // Maps the family name to one of the iTextSharp base-font constants. The match is
            // exact and case-sensitive, so "courier", "Times Roman", null or any other unknown
            // string falls through to Helvetica. For example, MakeFont(10, "courier", true, false)
            // returns a 10 pt Helvetica Bold font, not Courier.
            int fontType;
            if (type == "Helvetica")
            {
                fontType = iTextSharp.text.Font.HELVETICA;
            }
            else if (type == "Courier")
            {
                fontType = iTextSharp.text.Font.COURIER;
            }
            else if (type == "Times_Roman")
            {
                fontType = iTextSharp.text.Font.TIMES_ROMAN;
            }
            else
            {
                fontType = iTextSharp.text.Font.HELVETICA;
            }

            int style;
            // The combined case must be tested first: if the bold-only branch came first, bold
            // plus italic would come out as plain BOLD.
            if (bold && italic)
            {
                style = iTextSharp.text.Font.BOLDITALIC;
            }
            else if (bold)
            {
                style = iTextSharp.text.Font.BOLD;
            }
            else if (italic)
            {
                style = iTextSharp.text.Font.ITALIC;
            }
            else
            {
                style = iTextSharp.text.Font.NORMAL;
            }

            // A new Font instance is built on every call, so the caller may change it freely
            // without affecting the shared static fonts below.
            return new iTextSharp.text.Font(fontType, fontSize, style);
        }

        /// <summary>
        /// Adds a header to the document.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="titel">The title of the document.</param>
        public static void AddHeader(ref iTextSharp.text.Document doc, string titel)
        {
            // Passing false as the second argument leaves out a page number, so the header shows
            // only the title in Font12Bold.
            iTextSharp.text.HeaderFooter header = new iTextSharp.text.HeaderFooter(new iTextSharp.text.Phrase(titel, Font12Bold), false);
            // BOTTOM_BORDER draws a rule under the header text, which separates it from the page
            // body.
            header.Border = iTextSharp.text.Rectangle.BOTTOM_BORDER;
            // The body only assigns doc.Header and never replaces doc itself. The ref modifier
            // still means the caller must pass a variable rather than an expression.
            doc.Header = header;
        }

        /// <summary>
        /// Adds a header to the document.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="titel">The title of the document.</param>
        public static void AddHeader(ref iTextSharp.text.Document doc, string titel, bool addCompanyName, string companyName)
        {
            iTextSharp.text.HeaderFooter header;
            // When addCompanyName is false, companyName is ignored, so it may be anything,
            // including null.
            if (addCompanyName)
            {
                // Produces text such as "Report (Acme)". C# string concatenation turns a null
                // companyName into an empty string, so addCompanyName true with null gives "Report
                // ()".
                header = new iTextSharp.text.HeaderFooter(new iTextSharp.text.Phrase(titel + " (" + companyName + ")", Font12Bold), false);
            }
            else
            {
                header = new iTextSharp.text.HeaderFooter(new iTextSharp.text.Phrase(titel, Font12Bold), false);
            }
            // Uses the same border and font as the single-title overload, so the two overloads
            // differ only in the header text.
            header.Border = iTextSharp.text.Rectangle.BOTTOM_BORDER;
            doc.Header = header;
        }

        /// <summary>
        /// Adds a footer to the document.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="titel">The title of the document.</param>
        /// <param name="showPagenumber">Specifies whether to show page numbers in the footer.</param>
        public static void AddFooter(ref iTextSharp.text.Document doc, string titel, bool showPagenumber)
        {
            // showPagenumber goes straight to the HeaderFooter constructor. When it is true, the
            // page number is appended after the title text on each page.
            iTextSharp.text.HeaderFooter footer = new iTextSharp.text.HeaderFooter(new iTextSharp.text.Phrase(titel, Font10Normal), showPagenumber);
            // Right alignment places the title, and the page number when shown, at the right
            // margin. The TOP_BORDER below puts a rule above the footer, which mirrors the rule
            // under the header.
            footer.Alignment = iTextSharp.text.Element.ALIGN_RIGHT;
            footer.Border = iTextSharp.text.Rectangle.TOP_BORDER;
            doc.Footer = footer;
        }

        /// <summary>
        /// Returns an empty PdfPTable with the specified cellborder and 100 % width.
        /// </summary>
        /// <param name="columns">The amount of columns of the table.</param>
        /// <param name="defaultCellBorder">The cellborder of the table.</param>
        public static iTextSharp.text.pdf.PdfPTable GetTemplateTable(int columns, int defaultCellBorder)
        {
            // The table gets the given number of equal-width columns. The overloads below all
            // start from this table.
            iTextSharp.text.pdf.PdfPTable table = new iTextSharp.text.pdf.PdfPTable(columns);
            // defaultCellBorder takes iTextSharp Rectangle border flags, such as
            // Rectangle.NO_BORDER, Rectangle.BOX, or Rectangle.TOP_BORDER |
            // Rectangle.BOTTOM_BORDER. DefaultCell settings apply to cells the table creates
            // itself, for example from AddCell with a Phrase. A PdfPCell built by the caller keeps
            // its own border and padding.
            table.DefaultCell.Border = defaultCellBorder;
            // A WidthPercentage of 100 stretches the table across the full width between the
            // document margins.
            table.WidthPercentage = 100;
            // All padding starts at zero. The overloads that take padding set only the top and
            // bottom values, so left and right padding stay zero in every template.
            table.DefaultCell.Padding = 0;
            return table;
        }

        /// <summary>
        /// Returns an empty PdfPTable with the specified cellborder and 100 % width.
        /// </summary>
        /// <param name="columns">The amount of columns of the table.</param>
        /// <param name="defaultCellBorder">The cellborder of the table.</param>
        /// <param name="defaultCellFixedHeight">The height of the default cells in the table.</param>
        public static iTextSharp.text.pdf.PdfPTable GetTemplateTable(int columns, int defaultCellBorder, int defaultCellFixedHeight)
        {
            // Reuses the base template, so border, full width and zero padding are already set
            // before the fixed height is applied.
            iTextSharp.text.pdf.PdfPTable table = GetTemplateTable(columns, defaultCellBorder);
            // FixedHeight forces every default cell to this height, converted from int to float,
            // whatever its content. Text that does not fit is not given extra room.
            table.DefaultCell.FixedHeight = defaultCellFixedHeight;
            return table;
        }

        /// <summary>
        /// Returns an empty PdfPTable with the specified cellborder and 100 % width.
        /// </summary>
        /// <param name="columns">The amount of columns of the table.</param>
        /// <param name="defaultCellBorder">The cellborder of the table.</param>
        /// <param name="defaultCellPaddingTop">The top padding of the default cells in the table.</param>
        /// <param name="defaultCellPaddingBottom">The bottom padding of the default cells in the table.</param>
        public static iTextSharp.text.pdf.PdfPTable GetTemplateTable(int columns, int defaultCellBorder, int defaultCellPaddingTop, int defaultCellPaddingBottom)
        {
            // Builds on the base template without a fixed height, so rows still size to their
            // content plus the given vertical padding.
            iTextSharp.text.pdf.PdfPTable table = GetTemplateTable(columns, defaultCellBorder);
            // Only vertical padding changes here. For example, GetTemplateTable(2,
            // Rectangle.NO_BORDER, 3, 1) gives 3 pt above, 1 pt below and 0 at the sides.
            table.DefaultCell.PaddingTop = defaultCellPaddingTop;
            table.DefaultCell.PaddingBottom = defaultCellPaddingBottom;
            return table;
        }

        /// <summary>
        /// Returns an empty PdfPTable with the specified cellborder and 100 % width.
        /// </summary>
        /// <param name="columns">The amount of columns of the table.</param>
        /// <param name="defaultCellBorder">The cellborder of the table.</param>
        /// <param name="defaultCellFixedHeight">The height of the default cells in the table.</param>
        /// <param name="defaultCellPaddingTop">The top padding of the default cells in the table.</param>
        /// <param name="defaultCellPaddingBottom">The bottom padding of the default cells in the table.</param>
        public static iTextSharp.text.pdf.PdfPTable GetTemplateTable(int columns, int defaultCellBorder, int defaultCellFixedHeight, int defaultCellPaddingTop, int defaultCellPaddingBottom)
        {
            // Chains through the fixed-height overload, which in turn calls the base template, so
            // all three layers of settings apply. For example, GetTemplateTable(3,
            // Rectangle.NO_BORDER, 20, 2, 2) gives three borderless columns at full width, cells
            // 20 high, and 2 pt padding top and bottom.
            iTextSharp.text.pdf.PdfPTable table = GetTemplateTable(columns, defaultCellBorder, defaultCellFixedHeight);
            table.DefaultCell.PaddingTop = defaultCellPaddingTop;
            table.DefaultCell.PaddingBottom = defaultCellPaddingBottom;
            return table;
        }

        #region Fonts Memebers
        /// <summary>
        /// Each field below is a single Font instance shared by every caller. Changing a property
        /// such as its size or color would change it for every later use, so callers who need a
        /// variant should use MakeFont instead. This first group is Helvetica in sizes 14 down to
        /// 6, in bold, normal and italic only.
        /// </summary>
        public static readonly iTextSharp.text.Font Font14Bold = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 14, iTextSharp.text.Font.BOLD);
        public static readonly iTextSharp.text.Font Font14Normal = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 14, iTextSharp.text.Font.NORMAL);
        public static readonly iTextSharp.text.Font Font14Italic = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 14, iTextSharp.text.Font.ITALIC);

        /// <summary>
        /// Font12Bold is the font that both AddHeader overloads use for the header text.
        /// </summary>
        public static readonly iTextSharp.text.Font Font12Bold = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 12, iTextSharp.text.Font.BOLD);
        public static readonly iTextSharp.text.Font Font12Normal = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 12, iTextSharp.text.Font.NORMAL);
        public static readonly iTextSharp.text.Font Font12Italic = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 12, iTextSharp.text.Font.ITALIC);

        public static readonly iTextSharp.text.Font Font10Bold = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 10, iTextSharp.text.Font.BOLD);
        /// <summary>
        /// Font10Normal is the font AddFooter uses for the footer text and page number.
        /// </summary>
        public static readonly iTextSharp.text.Font Font10Normal = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 10, iTextSharp.text.Font.NORMAL);
        public static readonly iTextSharp.text.Font Font10Italic = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 10, iTextSharp.text.Font.ITALIC);

        public static readonly iTextSharp.text.Font Font8Bold = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 8, iTextSharp.text.Font.BOLD);
        public static readonly iTextSharp.text.Font Font8Normal = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 8, iTextSharp.text.Font.NORMAL);
        public static readonly iTextSharp.text.Font Font8Italic = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 8, iTextSharp.text.Font.ITALIC);

        /// <summary>
        /// Size 6 exists only in this Font group; the named family groups below stop at 8.
        /// </summary>
        public static readonly iTextSharp.text.Font Font6Bold = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 6, iTextSharp.text.Font.BOLD);
        public static readonly iTextSharp.text.Font Font6Normal = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 6, iTextSharp.text.Font.NORMAL);
        public static readonly iTextSharp.text.Font Font6Italic = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 6, iTextSharp.text.Font.ITALIC);


        /// <summary>
        /// The Helvetica group repeats the settings of the Font group for sizes 14 to 8 and adds
        /// BOLDITALIC. For example, Helvetica14Bold and Font14Bold are equal in family, size and
        /// style, but they are separate objects.
        /// </summary>
        public static readonly iTextSharp.text.Font Helvetica14Bold = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 14, iTextSharp.text.Font.BOLD);
        public static readonly iTextSharp.text.Font Helvetica14Italic = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 14, iTextSharp.text.Font.ITALIC);
        public static readonly iTextSharp.text.Font Helvetica14BoldItalic = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 14, iTextSharp.text.Font.BOLDITALIC);
        public static readonly iTextSharp.text.Font Helvetica14Normal = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 14, iTextSharp.text.Font.NORMAL);

        public static readonly iTextSharp.text.Font Helvetica12Bold = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 12, iTextSharp.text.Font.BOLD);
        public static readonly iTextSharp.text.Font Helvetica12Italic = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 12, iTextSharp.text.Font.ITALIC);
        public static readonly iTextSharp.text.Font Helvetica12BoldItalic = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 12, iTextSharp.text.Font.BOLDITALIC);
        public static readonly iTextSharp.text.Font Helvetica12Normal = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 12, iTextSharp.text.Font.NORMAL);

        public static readonly iTextSharp.text.Font Helvetica10Bold = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 10, iTextSharp.text.Font.BOLD);
        public static readonly iTextSharp.text.Font Helvetica10Italic = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 10, iTextSharp.text.Font.ITALIC);
        public static readonly iTextSharp.text.Font Helvetica10BoldItalic = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 10, iTextSharp.text.Font.BOLDITALIC);
        public static readonly iTextSharp.text.Font Helvetica10Normal = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 10, iTextSharp.text.Font.NORMAL);

        public static readonly iTextSharp.text.Font Helvetica8Bold = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 8, iTextSharp.text.Font.BOLD);
        public static readonly iTextSharp.text.Font Helvetica8Italic = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 8, iTextSharp.text.Font.ITALIC);
        public static readonly iTextSharp.text.Font Helvetica8BoldItalic = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 8, iTextSharp.text.Font.BOLDITALIC);
        public static readonly iTextSharp.text.Font Helvetica8Normal = new iTextSharp.text.Font(iTextSharp.text.Font.HELVETICA, 8, iTextSharp.text.Font.NORMAL);


        /// <summary>
        /// Courier is a fixed-pitch family, which suits columns of aligned text. Like the other
        /// named groups, it has four styles for each of the sizes 14, 12, 10 and 8.
        /// </summary>
        public static readonly iTextSharp.text.Font Courier14Bold = new iTextSharp.text.Font(iTextSharp.text.Font.COURIER, 14, iTextSharp.text.Font.BOLD);
        public static readonly iTextSharp.text.Font Courier14Italic = new iTextSharp.text.Font(iTextSharp.text.Font.COURIER, 14, iTextSharp.text.Font.ITALIC);
        public static readonly iTextSharp.text.Font Courier14BoldItalic = new iTextSharp.text.Font(iTextSharp.text.Font.COURIER, 14, iTextSharp.text.Font.BOLDITALIC);
        public static readonly iTextSharp.text.Font Courier14Normal = new iTextSharp.text.Font(iTextSharp.text.Font.COURIER, 14, iTextSharp.text.Font.NORMAL);

        public static readonly iTextSharp.text.Font Courier12Bold = new iTextSharp.text.Font(iTextSharp.text.Font.COURIER, 12, iTextSharp.text.Font.BOLD);
        public static readonly iTextSharp.text.Font Courier12Italic = new iTextSharp.text.Font(iTextSharp.text.Font.COURIER, 12, iTextSharp.text.Font.ITALIC);
        public static readonly iTextSharp.text.Font Courier12BoldItalic = new iTextSharp.text.Font(iTextSharp.text.Font.COURIER, 12, iTextSharp.text.Font.BOLDITALIC);
        public static readonly iTextSharp.text.Font Courier12Normal = new iTextSharp.text.Font(iTextSharp.text.Font.COURIER, 12, iTextSharp.text.Font.NORMAL);

        public static readonly iTextSharp.text.Font Courier10Bold = new iTextSharp.text.Font(iTextSharp.text.Font.COURIER, 10, iTextSharp.text.Font.BOLD);
        public static readonly iTextSharp.text.Font Courier10Italic = new iTextSharp.text.Font(iTextSharp.text.Font.COURIER, 10, iTextSharp.text.Font.ITALIC);
        public static readonly iTextSharp.text.Font Courier10BoldItalic = new iTextSharp.text.Font(iTextSharp.text.Font.COURIER, 10, iTextSharp.text.Font.BOLDITALIC);
        public static readonly iTextSharp.text.Font Courier10Normal = new iTextSharp.text.Font(iTextSharp.text.Font.COURIER, 10, iTextSharp.text.Font.NORMAL);

        public static readonly iTextSharp.text.Font Courier8Bold = new iTextSharp.text.Font(iTextSharp.text.Font.COURIER, 8, iTextSharp.text.Font.BOLD);
        public static readonly iTextSharp.text.Font Courier8Italic = new iTextSharp.text.Font(iTextSharp.text.Font.COURIER, 8, iTextSharp.text.Font.ITALIC);
        public static readonly iTextSharp.text.Font Courier8BoldItalic = new iTextSharp.text.Font(iTextSharp.text.Font.COURIER, 8, iTextSharp.text.Font.BOLDITALIC);
        public static readonly iTextSharp.text.Font Courier8Normal = new iTextSharp.text.Font(iTextSharp.text.Font.COURIER, 8, iTextSharp.text.Font.NORMAL);


        /// <summary>
        /// These Times Roman fonts match what MakeFont returns for the type string "Times_Roman"
        /// with the same size and flags, but each field is one shared instance rather than a new
        /// object per call.
        /// </summary>
        public static readonly iTextSharp.text.Font Times_Roman14Bold = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 14, iTextSharp.text.Font.BOLD);
        public static readonly iTextSharp.text.Font Times_Roman14Italic = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 14, iTextSharp.text.Font.ITALIC);
        public static readonly iTextSharp.text.Font Times_Roman14BoldItalic = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 14, iTextSharp.text.Font.BOLDITALIC);
        public static readonly iTextSharp.text.Font Times_Roman14Normal = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 14, iTextSharp.text.Font.NORMAL);

        public static readonly iTextSharp.text.Font Times_Roman12Bold = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 12, iTextSharp.text.Font.BOLD);
        public static readonly iTextSharp.text.Font Times_Roman12Italic = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 12, iTextSharp.text.Font.ITALIC);
        public static readonly iTextSharp.text.Font Times_Roman12BoldItalic = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 12, iTextSharp.text.Font.BOLDITALIC);
        public static readonly iTextSharp.text.Font Times_Roman12Normal = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 12, iTextSharp.text.Font.NORMAL);

        public static readonly iTextSharp.text.Font Times_Roman10Bold = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 10, iTextSharp.text.Font.BOLD);
        public static readonly iTextSharp.text.Font Times_Roman10Italic = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 10, iTextSharp.text.Font.ITALIC);
        public static readonly iTextSharp.text.Font Times_Roman10BoldItalic = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 10, iTextSharp.text.Font.BOLDITALIC);
        public static readonly iTextSharp.text.Font Times_Roman10Normal = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 10, iTextSharp.text.Font.NORMAL);

        public static readonly iTextSharp.text.Font Times_Roman8Bold = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 8, iTextSharp.text.Font.BOLD);
        public static readonly iTextSharp.text.Font Times_Roman8Italic = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 8, iTextSharp.text.Font.ITALIC);
        public static readonly iTextSharp.text.Font Times_Roman8BoldItalic = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 8, iTextSharp.text.Font.BOLDITALIC);
        public static readonly iTextSharp.text.Font Times_Roman8Normal = new iTextSharp.text.Font(iTextSharp.text.Font.TIMES_ROMAN, 8, iTextSharp.text.Font.NORMAL);
        #endregion
    }
}
