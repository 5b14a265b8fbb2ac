/*
 * Shared base for the bank file readers. Subclasses implement ReadFile and use the helpers here to
 * count lines, cut the document number from a fixed position and find the customer. Positions in
 * Configuration are one-based, which is why each Substring subtracts 1.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using BankIn.Model;
using SBO.DataAccess;
using static SBO.DI.B1BusinessObjects;

namespace BankIn.Control.Formats
{
    public abstract class BaseFormat : IFormat
    {
        public abstract List<BankLine> ReadFile(Configuration configuration);

        /// <summary>
        /// Counts the lines that start with the prefix so a reader can show progress as n of total.
        /// It opens and reads the file in a pass of its own, separate from the reader's parsing
        /// pass.
        /// </summary>
        protected virtual int GetNumberOfLinesInFile(Configuration configuration, string prefixToCountAsLine)
        {
            var file = new StreamReader(configuration.File, Encoding.Default);

            int linesInFile = 0;
            while (file.Peek() >= 0)
            {
                var line = file.ReadLine();
                if (line != null && line.StartsWith(prefixToCountAsLine))
                {
                    linesInFile++;
                }
            }
            file.Close();

            return linesInFile;
        }

        /// <summary>
        /// Looks up the customer of an invoice in OINV by its document number.
        /// </summary>
        private static string GetCardCodeFromInvoice(int invoiceNo)
        {
            return DataLayer.GetValueAsString(string.Format("SELECT CardCode FROM {0} WHERE DocNum='{1}'", "OINV", invoiceNo));
        }

        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        protected static int GetDocNum(Configuration configuration, string data)
        {
            // Example: InvoiceStart 3 and InvoiceLenght 6 on "40123456..." take characters 3 to 8,
            // "123456", giving 123456. Text that is not a number throws.
            return Convert.ToInt32(data.Substring(configuration.InvoiceStart -1, configuration.InvoiceLenght), CultureInfo.InvariantCulture);
        }

        protected static string GetCardCode(Configuration configuration, string data, int docNum)
        {
            var cardCode = string.Empty;

            // A CardCodeStart of -1 means the customer is taken from the invoice instead of from
            // the line.
            if (configuration.CardCodeStart != -1)
            {
                var cardCodeFound = false;
                int cardCodeLength = configuration.CardCodeMinLenght;
                // Grows the candidate from the minimum length until a business partner with that
                // code exists. With minimum 3 and invoice length 8 it tries lengths 3 to 6,
                // because 7 + 8 exceeds 14. It also stops at the end of the line. When nothing
                // matches, the empty string is returned.
                while (!cardCodeFound && ((cardCodeLength + configuration.InvoiceLenght) <= 14) && ((configuration.CardCodeStart - 1 + cardCodeLength) <= data.Length))
                {
                    string cardCodeText = data.Substring(configuration.CardCodeStart - 1, cardCodeLength);
                    if (BusinessPartners.Exist(cardCodeText))
                    {
                        cardCode = cardCodeText;
                        cardCodeFound = true;
                    }
                    else
                    {
                        cardCodeLength++;
                    }
                }
            }
            else
            {
                cardCode = GetCardCodeFromInvoice(docNum);
            }

            return cardCode;
        }
    }
}
