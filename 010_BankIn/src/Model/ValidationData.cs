/*
 * Read-only input for FileHandler.ValidateData: the customer card code, document number and bank
 * amount that the file formats read from one bank line.
 */
namespace BankIn.Model
{
    public class ValidationData
    {
        public ValidationData (string cardCode, int docNum, double bankAmount)
        {
            CardCode = cardCode;
            DocNum = docNum;
            BankAmount = bankAmount;
        }

        public string CardCode
        {
            get;
            private set;
        }

        public int DocNum
        {
            get;
            private set;
        }

        public double BankAmount
        {
            get;
            private set;
        }
        
    }
}
