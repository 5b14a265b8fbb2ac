/*
 * Computes the modulus-10 check digit for a 15-digit payment reference, following the Luhn scheme.
 */
using System;
using SBO.DI;

namespace SBO.Businesslogic
{
    public class Fik
    {
        public static int GetFik75KontrolCifre(string paymentRef)
        {
            if (paymentRef.Length != 15)
            {
                throw new Exception("Udregning af kontrolCifre kan kun ske på et 15-cifret PaymentRef");
            }

            var i = 2;
            var summa = 0;

            // Walks from the rightmost digit with weights 2, 1, 2, and so on; a doubled digit
            // giving 10 to 18 adds its two digits, so 7·2=14 adds 5.
            for (int x = 0; x < paymentRef.Length; x++)
            {
                var dskRefNr = Convert.ToInt32(paymentRef.Substring(paymentRef.Length - 1 - x, 1));

                var prod = dskRefNr * i;
                if (prod >= 10)
                {
                    var first = Convert.ToInt32(prod.ToString().Substring(0, 1));
                    var last = Convert.ToInt32(prod.ToString().Substring(1, 1));
                    summa += first + last;
                }
                else
                {
                    summa += prod;
                }
                i = (i == 2) ? 1 : 2;
            }
            // A sum of 34 gives rest 4 and check digit 6, while a multiple of 10 gives 0.
            var rest = summa % 10;

            int kontrolcifre;
            if (rest != 0)
            {
                kontrolcifre = 10 - rest;
            }
            else
            {
                kontrolcifre = 0;
            }

            return kontrolcifre;
        }
    }
}
