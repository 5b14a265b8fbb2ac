/*
 * The verdict of FileHandler.ValidateData for one bank line. DocAmount is 0 when a document check
 * fails, but on the balance path it holds the computed balance even on a mismatch. AccountBalance
 * is true only when that balance equals the bank amount.
 */
using System;

namespace BankIn.Model
{
    public class ValidationResult
    {
        public ValidationResult(bool valid, string cardName, string comments, double docAmount, bool accountBalance, BankLineType bankLineType)
        {
            Valid = valid;
            CardName = cardName;
            Comments = comments;
            DocAmount = docAmount;
            AccountBalance = accountBalance;
            BankLineType = bankLineType;
        }

        public bool Valid { get; private set; }

        public String CardName { get; private set; }

        public String Comments { get; private set; }

        public double DocAmount { get; private set; }

        public bool AccountBalance { get; private set; }
        
        public BankLineType BankLineType { get; private set; }
    }
}
