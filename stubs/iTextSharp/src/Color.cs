// Stands in for iTextSharp 4.x's iTextSharp.text.Color, which the served iTextSharp.LGPLv2.Core
// package names BaseColor. Only the members the add-on's callers use.
namespace iTextSharp.text
{
    public class Color : BaseColor
    {
        public static readonly Color GRAY = new Color(128, 128, 128);

        public Color(int red, int green, int blue) : base(red, green, blue)
        {
        }
    }
}
