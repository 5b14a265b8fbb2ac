/*
 * Pairs a business partner code with a text describing what is wrong with it; both values are set
 * once, in the constructor.
 */
namespace BankOut.Model
{
    public class ErrorObject
    {
        public ErrorObject(string cardCode, string errorDescription)
        {
            CardCode = cardCode;
            ErrorDescription = errorDescription;
        }

        public string CardCode { get; private set; }
        public string ErrorDescription { get; private set; }
    }
}
