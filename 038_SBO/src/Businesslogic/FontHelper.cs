using System;
using SBO.Enviroment;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Used to make proper defaults for fonts independently of the fontsize the client
    /// is set up
    /// </summary>
    public static class FontHelper
    {
        /// <summary>
        /// Correct from the default font size. <see cref="ClientConfiguration"/>
        /// </summary>
        /// <param name="wantedSizeInDefaultFont">The wanted size in default font.</param>
        /// <returns></returns>
        public static int CorrectForFontSize(int wantedSizeInDefaultFont)
        {
            // Sizes are designed for font size 10 and scaled proportionally: at 12, a width of 100
            // becomes 120.
            var currentFontSize = ClientConfiguration.CurrentConfiguration.FontSize;
            if (10 != currentFontSize)
            {
                var forrProzent = Convert.ToDouble(currentFontSize) / Convert.ToDouble(10);
                wantedSizeInDefaultFont = Convert.ToInt32(wantedSizeInDefaultFont * forrProzent);
            }

            return wantedSizeInDefaultFont;
        }
    }
}
