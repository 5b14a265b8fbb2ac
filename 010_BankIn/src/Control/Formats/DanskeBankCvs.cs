/*
 * Reads a comma-separated bank export into BankLine objects, one per data row after a header row.
 * The file is opened twice: once to count data rows for the status-bar progress text, and once to
 * parse them. Each row's text column is passed to the base class to find a document number and
 * then a customer code. FileHandler.ValidateData then supplies the name, document amount,
 * comments, validity, balance flag and line type, which are stored with the parsed date and
 * amount.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using BankIn.Model;
using SBO.UI;

namespace BankIn.Control.Formats
{
    public class DanskeBankCvs : BaseFormat
    {
        public override List<BankLine> ReadFile(Configuration configuration)
        {
            List<BankLine> returnData;
            StreamReader sr;
            bool firstLine;
            string line;
            string[] lineSplitByComma;
            int docEntry;
            string fileLine;
            string payCondition, bankDateSubstr, amountSubstr, cardCode;
            DateTime bankDate;
            double bankAmount;
            ValidationResult validationResult;
            int numberOfLinesInFile;
            int lineProcessed;

            returnData = new List<BankLine>();
            numberOfLinesInFile = GetNumberOfLinesInFile(configuration);
            sr = new StreamReader(configuration.File, Encoding.Default);
            firstLine = true;
            lineProcessed = 0;
            // Peek returns -1 at the end of the stream, which ends the loop; the first line read
            // is the header and is skipped.
            while (sr.Peek() >= 0)
            {
                line = sr.ReadLine();
                if (firstLine == true)
                {
                    firstLine = false;
                }
                else if (line != null)
                {
                    fileLine = line;

                    lineSplitByComma = fileLine.Split(new char[] { ',' });

                    bankDateSubstr = lineSplitByComma[0].Replace("\"", string.Empty);
                    payCondition = lineSplitByComma[3].Replace("\"", string.Empty);
                    // The amount's own comma splits it across columns 5 and 6, so the thousands
                    // dots are removed from the whole part and the two pieces are rejoined with a
                    // dot: "1.234" and "56" give "1234.56".
                    amountSubstr = lineSplitByComma[5].Replace(".", string.Empty).Replace("\"", string.Empty) + "." + lineSplitByComma[6].Replace("\"", string.Empty);

                    // A date not in dd-MM-yyyy form throws here, and the exception leaves the
                    // whole read.
                    bankDate = DateTime.ParseExact(bankDateSubstr, "dd-MM-yyyy", CultureInfo.InvariantCulture);
                    docEntry = GetDocNum(configuration, payCondition);
                    bankAmount = Convert.ToDouble(amountSubstr, CultureInfo.InvariantCulture);
                    cardCode = GetCardCode(configuration, payCondition, docEntry);
 
                    validationResult = FileHandler.ValidateData(new ValidationData(cardCode, docEntry, bankAmount));
                    lineProcessed++;
                    Notification.StatusbarWarning(string.Format("Indlæser linier ({0}/{1})", lineProcessed, numberOfLinesInFile));

                    returnData.Add(new BankLine(bankDate, cardCode, validationResult.CardName, docEntry, validationResult.DocAmount, bankAmount, validationResult.Comments, validationResult.Valid, validationResult.AccountBalance, validationResult.BankLineType));
                }
            }

            sr.Close();

            return returnData;
        }

        protected override int GetNumberOfLinesInFile(Configuration configuration, string prefixToCountAsLine = null)
        {
            int returnValue;
            StreamReader sr;

            sr = new StreamReader(configuration.File, Encoding.Default);
            // Starts at -1 so the header line is not counted; an empty file returns -1.
            returnValue = -1;

            while (sr.Peek() >= 0)
            {
                sr.ReadLine();
                returnValue++;
            }

            sr.Close();

            return returnValue;
        }
    }
}
