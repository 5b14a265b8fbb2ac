using System;

namespace SBO.Businesslogic.EAN
{
    /// <summary>
    /// Computes an EAN-13 check digit from the digits that come before it.
    /// </summary>
    public static class Ean13
    {
        /// <summary>
        /// Berregn sidste tal i en 13 spejl streg kode.
        /// </summary>
        /// <param name="eanPrefix">Det kundespecifikke navn på stregkoden</param>
        /// <param name="number">Det autogenerede nummer til stregkoden</param>
        /// <returns></returns>
        public static int CalculateControleDigit(string eanPrefix, string number)
        {
            // Weights run 3,1,3,... from the rightmost digit. For "400638133393": the sum is 89,
            // and (10 - 9) % 10 gives 1.
            string kode = eanPrefix + number;
            int i = kode.Length - 1;
            int x = 1;
            int y = 0;
            while (i >= 0)
            {
                x = (x == 3 ? 1 : 3);
                // Any non-digit character makes Convert.ToInt32 throw FormatException. An empty
                // input returns 0.
                int CharCode = (Convert.ToInt32(kode[i].ToString()));
                y += CharCode * x;
                i--;
            }
            // The outer % 10 turns a remainder of 0 into a check digit of 0 rather than 10.
            return (10 - (y % 10)) % 10;
        }
    }
}
