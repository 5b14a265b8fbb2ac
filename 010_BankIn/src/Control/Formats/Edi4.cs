/*
 * Reads a fixed-width bank text file line by line and turns each line starting with FI030 into a
 * BankLine; every other line is skipped. The date and amount come from fixed character positions,
 * while the document and customer come from the shared base-class lookups. Each line is then
 * checked through FileHandler.ValidateData.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using SBO.UI;

namespace BankIn.Control.Formats
{
    public class Edi4 : BaseFormat
    {
        public override List<Model.BankLine> ReadFile(Model.Configuration configuration)
        {
            var returnList = new List<Model.BankLine>();
            int numberOfLines = GetNumberOfLinesInFile(configuration, "FI030");
            // Encoding.Default is the system's ANSI code page, so the file is decoded with that
            // encoding.
            var sr = new StreamReader(configuration.File, Encoding.Default);
            int lineNumber = 0;
            while (sr.Peek() >= 0)
            {
                string linie = sr.ReadLine();
                if (linie != null && linie.StartsWith("FI030"))
                {
                    DateTime date = GetBankDate(linie);
                    int docNum = GetDocNum(configuration, linie);                                                            
                    double amount = GetBankAmount(linie);
                    string cardcode = GetCardCode(configuration, linie, docNum);                                                            
                    Model.ValidationResult validationResult = FileHandler.ValidateData(new Model.ValidationData(cardcode, docNum, amount));
                    Notification.StatusbarWarning(string.Format("Indlæser linier ({0}/{1})", lineNumber++, numberOfLines));
                    returnList.Add(new Model.BankLine(date, cardcode, validationResult.CardName, docNum, validationResult.DocAmount, amount, validationResult.Comments,validationResult.Valid, validationResult.AccountBalance,validationResult.BankLineType));
                }
            }
            sr.Close();
            return returnList;
        }

        private static double GetBankAmount(string linie)
        {
            // Characters 64–76 hold the whole units and 77–78 the decimals, so "0000000012345" and
            // "50" become "0000000012345.50", which is 12345.5. A line shorter than 79 characters
            // makes Substring throw.
            return Convert.ToDouble(string.Format("{0}.{1}", linie.Substring(64, 13), linie.Substring(77, 2)),CultureInfo.InvariantCulture);
        }

        private static DateTime GetBankDate(string linie)
        {
            // The date is the eight characters from position 56, in year, month, day order with no
            // separators; any other form makes ParseExact throw FormatException.
            string dateString = linie.Substring(56, 8);
            return DateTime.ParseExact(dateString, "yyyyMMdd", CultureInfo.InvariantCulture);
        }
    }
}
