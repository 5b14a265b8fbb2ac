// Stands in for iTextSharp 4.x's iTextSharp.text.pdf.Graphic (a horizontal rule added to a
// document), which the served iTextSharp.LGPLv2.Core package lacks. Drawn by its LineSeparator.
using iTextSharp.text.pdf.draw;

namespace iTextSharp.text.pdf
{
    public class Graphic : LineSeparator
    {
        /// <summary>Sets the space between the current line of text and the rule below it.</summary>
        public void SetLeading(float leading)
        {
            Offset = -leading;
        }

        /// <summary>Draws a centred horizontal rule, lineWidth thick, percentage of the text width long.</summary>
        public void SetHorizontalLine(float lineWidth, float percentage)
        {
            LineWidth = lineWidth;
            Percentage = percentage;
            Alignment = Element.ALIGN_CENTER;
        }
    }
}
