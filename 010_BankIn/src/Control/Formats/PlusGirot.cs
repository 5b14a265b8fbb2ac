/*
 * Reads a "PGSE" bank file line by line. A line starting with "30" sets the bank date for the
 * lines that follow, and each line starting with "40" becomes one BankLine. For each "40" line it
 * cuts out the document number, amount and customer, validates them through
 * FileHandler.ValidateData and shows progress on the status bar. The file is read twice: once to
 * count "40" lines and once to parse them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using SBO.UI;
using BankIn.Model;

namespace BankIn.Control.Formats
{
    public class PlusGirot : BaseFormat
    {
        public override List<BankLine> ReadFile(Configuration configuration)
        {
            var bankLines = new List<BankLine>();

            // Stays MinValue for any "40" line that comes before the first "30" line.
            DateTime bankDate = DateTime.MinValue;

            int linesInFile = this.GetNumberOfLinesInFile(configuration, "40");

            var file = new StreamReader(configuration.File, Encoding.Default);

            int i = 0;
            while (file.Peek() >= 0)
            {
                var line = file.ReadLine();
                if (line == null)
                {
                    continue;
                }

                if (line.StartsWith("30"))
                {
                    bankDate = GetBankDate(line);
                }

                if (line.StartsWith("40"))
                {
                    var docNum = GetDocNum(configuration, line);
                    var bankAmount = GetBankAmount(line);
                    var cardCode = GetCardCode(configuration, line, docNum);
                    
                    var validationData = new ValidationData(cardCode, docNum, bankAmount);

                    var validationResult = FileHandler.ValidateData(validationData);
                    
                    // i is increased after it is formatted, so progress runs from 0 up to one less
                    // than the count.
                    Notification.StatusbarWarning(string.Format("Indlæser linier ({0}/{1})", i++, linesInFile));

                    bankLines.Add(new BankLine(bankDate, cardCode, validationResult.CardName, docNum, validationResult.DocAmount, bankAmount, validationResult.Comments, validationResult.Valid, validationResult.AccountBalance, validationResult.BankLineType));
                }
            }

            file.Close();

            return bankLines;
        }

        private static double GetBankAmount(string linie)
        {
            // Offsets are zero-based. The 11 characters from position 27 are the whole amount and
            // the next 2 are the decimals, so "00000012345" and "50" give "00000012345.50", which
            // parses as 12345.5 with the invariant culture.
            return Convert.ToDouble(string.Format("{0}.{1}", linie.Substring(27, 11), linie.Substring(38, 2)), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Pre: Skal være i formatet: ÅÅMMDD
        /// Pre: Må ikke være null eller hvidtrum
        /// Post: result - Dato
        /// </summary>
        private static DateTime GetBankDate(string linie)
        {
            DateTime date;
            // The date is the six characters at zero-based positions 18 to 23.
            var bankDate = linie.Substring(18, 6);
            var succeded = DateTime.TryParseExact(bankDate, "yyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date);

            if (!succeded)
            {
                throw new Exception(string.Format("Ikke muligt at omforme {0} til en gyldig dato", bankDate));
            }

            return date;
        }
    }
}
