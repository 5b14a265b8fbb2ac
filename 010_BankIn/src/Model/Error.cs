/*
 * Holds an unchangeable pair of a customer card code and an error description.
 * BankInDataController collects one for each failed payment and passes the list to ErrorForm.
 */
namespace BankIn.Model
{
    public class Error
    {
        
        public Error (string cardCode, string errorDescription)
        {
            CardCode = cardCode;
            ErrorDescription = errorDescription;
        }

        public string CardCode
        {
            get;
            private set;
        }

        public string ErrorDescription
        {
            get;
            private set;
        }
    }
}
