/*
 * One line of a bank file as shown to the user. It joins the file's values (date, customer,
 * document number, bank amount) with the outcome of FileHandler.ValidateData (name, document
 * amount, comments, verdict, balance flag, type). Every property is set once in the constructor.
 */
using System;

namespace BankIn.Model
{
    public class BankLine
    {
        /// <summary>
        /// docAmount comes before bankAmount in this parameter list, the reverse of the property
        /// order below, so swapped arguments would still compile.
        /// </summary>
        public BankLine(DateTime bankDate, string cardCode, string cardName, int docNum, double docAmount,
                        double bankAmount, string comments, bool valid, bool accountBalance, BankLineType bankLineType)
        {
            BankDate = bankDate;
            CardCode = cardCode;
            CardName = cardName;
            DocNum = docNum;
            BankAmount = bankAmount;
            DocAmount = docAmount;
            Comments = comments;
            Valid = valid;
            AccountBalance = accountBalance;
            BankLineType = bankLineType;
        }

        public BankLineType BankLineType { get; private set; }

        public DateTime BankDate { get; private set; }

        public string CardCode { get; private set; }

        public string CardName { get; private set; }

        public int DocNum { get; private set; }

        public double BankAmount { get; private set; }

        public double DocAmount { get; private set; }

        public String Comments { get; private set; }

        public bool Valid { get; private set; }

        public bool AccountBalance { get; private set; }
    }
}
