/*
 * Turns a bank file into validated bank lines. GetBankLines loads the Configuration for the code
 * given to the constructor, picks an IFormat reader by the configuration's Type and lets it read
 * the file; the readers call the static ValidateData for each line. ValidateData looks up the
 * customer name and then takes one of two paths. A line with a document number is checked against
 * a single invoice, or failing that a down payment. A line with DocNum 0 is checked against the
 * summed rows of [@BOY_ACCOUNT_BANK] for the customer. Both paths return a ValidationResult with
 * the verdict, Danish comments, the document amount and the line type.
 */
using System;
using System.Collections.Generic;
using Elderix.Utilities;
using SBO.DataAccess;
using SBO.DI;
using BankIn.Control.Formats;
using BankIn.Model;

namespace BankIn.Control
{
    public class FileHandler
    {
        private readonly string _configurationCode;

        public FileHandler(string configurationCode)
        {
            _configurationCode = configurationCode;
        }

        /// <summary>
        /// The configuration row is read again on every call, so a changed row takes effect on the
        /// next read.
        /// </summary>
        public List<BankLine> GetBankLines()
        {
            var configuration = ConfigurationController.GetConfiguration(_configurationCode);

            IFormat format;

            switch (configuration.Type)
            {
                case "EDI4":
                    format = new Edi4();
                    break;
                case "DB_CSV":
                    format = new DanskeBankCvs();
                    break;
                case "DB_XML":
                    format = new DanskeBankXml();
                    break;
                case "PGSE":
                    format = new PlusGirot();
                    break;
                // A Type code other than the four above stops the read before any file is opened.
                default:
                    throw new Exception("Unknown format");
            }

            return format.ReadFile(configuration);
        }

        public static ValidationResult ValidateData(ValidationData validationData)
        {
            bool valid = true;
            var comment = string.Empty;
            string cardName;
            // An empty card code means the reader matched no business partner. The line is marked
            // invalid but still goes on to the document check.
            if (validationData.CardCode == string.Empty)
            {
                cardName = string.Empty;
                comment += "Kunde ikke fundet";
                valid = false;
            }
            else
            {
                cardName = DataLayer.GetValueAsString(string.Format("SELECT CardName FROM {0} WHERE CardCode=N'{1}'", "OCRD", StringHelper.PrepareAsSqlValue(validationData.CardCode)));
            }

            // Only the document path receives the comment and flag built above. The balance path
            // builds its own comment and verdict and keeps only cardName.
            if (validationData.DocNum != 0)
            {
                return ValidateNormalDocument(validationData, comment, cardName, valid);
            }

            return ValidateAccountBalance(validationData, cardName);
        }

        private static ValidationResult ValidateAccountBalance(ValidationData validationData, string cardName)
        {
            const string invoicesInCompensationSql = "SELECT * FROM [@BOY_ACCOUNT_BANK] WHERE U_BOY_CUS = N'{0}'";
            
            var selectQuery = string.Format(invoicesInCompensationSql, StringHelper.PrepareAsSqlValue(validationData.CardCode));

            var invoices = new B1Recordset(selectQuery);

            string comment;
            bool valid;
            double docAmount;
            bool accountBalance = false;

            // With no rows there is nothing to compare, so the line is invalid with DocAmount 0.
            if (invoices.RecordCount == 0)
            {
                comment = "Kan ikke finde faktura data i tabel til udligning!";

                docAmount = 0;

                return new ValidationResult(false, cardName, comment, docAmount, false, BankLineType.Invoice);
            }

            string bilag = string.Empty;

            double debit = 0;
            double credit = 0;
            double docTotal = 0;

            // c counts processed rows so the last row can be told apart and appended without a
            // separator.
            int c = 0;

            while (!invoices.EoF)
            {
                debit += invoices.GetValueAsDouble("U_BOY_DEB");
                credit += invoices.GetValueAsDouble("U_BOY_CRE");

                var transNo = invoices.GetValueAsInteger("U_BOY_BITY");

                // Every row's debit and credit is summed, but only rows whose U_BOY_BITY is 13 or
                // 30 add their U_BOY_BINR to the listed text.
                if (c < invoices.RecordCount - 1)
                {
                    if (transNo == 13 || transNo == 30)
                    {
                        bilag += invoices.GetValueAsString("U_BOY_BINR") + ", ";
                    }
                }
                else
                {
                    if (transNo == 13 || transNo == 30)
                    {
                        bilag += invoices.GetValueAsString("U_BOY_BINR");
                    }
                }

                c++;               
                invoices.MoveNext();
            }

            // If the last row was not type 13 or 30, the text still ends with the separator of an
            // earlier row, so it is trimmed here.
            if (bilag.EndsWith(", "))
            {
                bilag = bilag.Remove(bilag.Length - 2, 2);
            }

            // When credit is greater than or equal to debit, docTotal stays 0.
            if (debit > credit)
            {
                docTotal = debit - credit;
            }

            // Example: debit rows of 1500.00 and 200.00 against a credit of 300.00 give 1400.00. A
            // bank amount of exactly 1400.00 then makes the line valid with AccountBalance true.
            docTotal = Math.Round(docTotal, 2);

            if (validationData.BankAmount == docTotal)
            {
                valid = true;
                accountBalance = true;
            }
            else
            {
                valid = false;
            }
            // DocAmount holds the computed balance even on a mismatch, so the difference can be
            // seen.
            docAmount = docTotal;

            comment = "Udligning af flere bilag: " + bilag;

            return new ValidationResult(valid, cardName, comment, docAmount, accountBalance, BankLineType.Invoice);
        }

        /// <summary>
        /// Tries the number as an invoice in OINV first and, if that does not validate, as a down
        /// payment in ODPI. docAmount and bankLineType stay 0 and Invoice unless one of the checks
        /// passes.
        /// </summary>
        private static ValidationResult ValidateNormalDocument(ValidationData validationData, string comments, string cardName, bool valid)
        {
            double docAmount = 0;
            var bankLineType = BankLineType.Invoice;
            var rs = new B1Recordset("SELECT CardCode, DocTotal, PaidSum, DocStatus FROM OINV WHERE DocNum = '" + validationData.DocNum + "'");

            if (rs.RecordCount != 0)
            {
                var cardCode = rs.GetValueAsString("CardCode");
                var docTotal = rs.GetValueAsDouble("DocTotal");
                var paidSum = rs.GetValueAsDouble("PaidSum");
                var docStatus = rs.GetValueAsString("DocStatus");
                ValidateDocument(validationData.CardCode, validationData.BankAmount, ref docAmount, ref comments, ref bankLineType, ref valid, cardCode, docTotal, paidSum, docStatus, BankLineType.Invoice);
            }
            else
            {
                valid = false;
            }

            // valid is reset before the down-payment check. An invoice failure, or the empty card
            // code flagged by ValidateData, is therefore judged again against the ODPI row.
            if (!valid)
            {
                valid = true;

                rs = new B1Recordset("SELECT CardCode, DocTotal, PaidSum, DocStatus FROM ODPI WHERE DocNum = '" + validationData.DocNum + "'");

                if (rs.RecordCount != 0)
                {
                    // A down payment that is found replaces the invoice comments; when none
                    // exists, the invoice comments are kept.
                    comments = string.Empty;

                    var cardCode = rs.GetValueAsString("CardCode");
                    var docTotal = rs.GetValueAsDouble("DocTotal");
                    var paidSum = rs.GetValueAsDouble("PaidSum");
                    var docStatus = rs.GetValueAsString("DocStatus");
                    ValidateDocument(validationData.CardCode, validationData.BankAmount, ref docAmount, ref comments, ref bankLineType, ref valid, cardCode, docTotal, paidSum, docStatus, BankLineType.DownPayment);
                }
                else
                {
                    valid = false;
                }
            }

            // Failed lines get the document number as a prefix, for example "Dokument '1042': "
            // ahead of the joined reasons.
            if (!valid)
                comments = "Dokument '" + validationData.DocNum + "': " + comments;

            return new ValidationResult(valid, cardName, comments, docAmount, false, bankLineType);
        }

        /// <summary>
        /// Runs up to four checks on one document row and joins the failures with ", ": card code
        /// match, exact bank amount against DocTotal, status 'C', and PaidSum above zero, the last
        /// only for a document that is not closed. It can only clear valid, never set it, so a
        /// false passed in stays false. comments is always replaced with this call's text, which is
        /// empty when all checks pass.
        /// </summary>
        private static void ValidateDocument(string cardCode, double bankAmount, ref double docAmount, ref string comments, ref BankLineType bankLineType, ref bool valid, string cardCodeToTest, double docTotalToTest, double paidSumToTest, string docStatusToTest, BankLineType typeToSetIfValid)
        {
            string comment = string.Empty;
            if (cardCode != cardCodeToTest)
            {
                comment += "Kunde og dokument passer ikke sammen";
                valid = false;
            }
            // This is an exact double comparison, so 100.00 against 100.004 counts as a mismatch.
            if (bankAmount != docTotalToTest)
            {
                if (comment != string.Empty)
                {
                    comment += ", Dokument og beløb passer ikke sammen";
                }
                else
                {
                    comment += "Dokument og beløb passer ikke sammen";
                }

                valid = false;
            }
            if (docStatusToTest == "C")
            {
                if (comment != string.Empty)
                {
                    comment += ", Dokument er ikke åben";
                }
                else
                {
                    comment += "Dokument er ikke åben";
                }

                valid = false;
            }
            else if (paidSumToTest > 0)
            {
                if (comment != string.Empty)
                {
                    comment += ", Dokument er allerede betalt eller delbetalt";
                }
                else
                {
                    comment += "Dokument er allerede betalt eller delbetalt";
                }

                valid = false;
            }

            // Example: card matches, bank 250.00 equals DocTotal 250.00, status 'O', PaidSum 0.
            // valid stays true, docAmount becomes 250.00 and the type is the one passed in.
            if (valid)
            {
                docAmount = docTotalToTest;
                bankLineType = typeToSetIfValid;
            }

            comments = comment;
        }
    }
}
