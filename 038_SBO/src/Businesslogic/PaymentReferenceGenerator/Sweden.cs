/*
 * Builds a numeric payment reference from a document number: its decimal digits, then a length
 * digit, then a check digit. AddLenghtControlChar must run before CalculateModulusControlChar,
 * because the check digit covers the length digit. Example: docNum 123 gives "1235", then check
 * digit 1, so "12351".
 */
using System;

namespace SBO.Businesslogic.PaymentReferenceGenerator
{
    public class Sweden
    {
        public static string GenerateReference(int docNum)
        {
            string referenceWithLenghtControlChar = docNum.ToString();

            // Add length char
            referenceWithLenghtControlChar = AddLenghtControlChar(referenceWithLenghtControlChar);

            // Calculate modulus and add controlchar
            referenceWithLenghtControlChar = CalculateModulusControlChar(referenceWithLenghtControlChar);

            return referenceWithLenghtControlChar;
        }

        /// <summary>
        /// Walks the digits from the right with weights 2, 1, 2, 1, and so on. A product of 10 or
        /// more adds its two digits. For "1235", 5×2=10 adds 1, then 3, 4 and 1 follow, for a sum
        /// of 9. A '-' from a negative number makes Convert.ToInt32 throw FormatException.
        /// </summary>
        private static string CalculateModulusControlChar(string referenceWithLenghtControlChar)
        {
            int sum = 0;
            char[] reference = referenceWithLenghtControlChar.ToCharArray();
            int indexMultiplication = 2;

            for (int i = reference.Length - 1; i >= 0; i--)
            {
                int tempNumber = Convert.ToInt32(reference[i].ToString());
                int tempSum = tempNumber * indexMultiplication;

                if (tempSum < 10)
                    sum = sum + tempSum;
                else
                {
                    int charFir = Convert.ToInt32(tempSum.ToString().Substring(0, 1));
                    int charLast = Convert.ToInt32(tempSum.ToString().Substring(1, 1));
                    sum = sum + (charFir + charLast);
                }

                if (indexMultiplication == 1)
                    indexMultiplication++;
                else
                    indexMultiplication--;
            }

            // Round the sum up to the next multiple of ten
            int roundedSum = sum;
            // Steps up to the next multiple of ten, so the check digit is 0 when the sum already
            // ends in 0. A sum of 9 gives 10 and digit 1.
            for (; roundedSum % 10 != 0; roundedSum++)
            {
            }

            // Calculate modulus
            int checkNumber = roundedSum - sum;

            // Add calculated modulus number and return value
            return referenceWithLenghtControlChar + checkNumber;
        }

        /// <summary>
        /// The length counts both control digits: 3 digits give 5, and 9 digits give 11, which the
        /// loop reduces to 1.
        /// </summary>
        private static string AddLenghtControlChar(string referenceWithoutControlChars)
        {
            int lengthChar = referenceWithoutControlChars.Length + Numberofcontrolchars;

            for (; lengthChar >= 10; lengthChar -= 10)
            { }

            // Add length char and return value
            referenceWithoutControlChars = referenceWithoutControlChars + lengthChar;
            return referenceWithoutControlChars;
        }

        private const int Numberofcontrolchars = 2;
    }
}
