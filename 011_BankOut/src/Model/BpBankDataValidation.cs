/*
 * Carries eight bank-related strings for one record into a validation check. All are set together
 * by the constructor, and the private setters keep outside code from changing them later, so a
 * check sees the values as they were when the object was built.
 */
namespace BankOut.Model
{
    /// <summary>
    /// Holds bank data that is checked during the validation
    /// </summary>
    public class BpBankDataValidation
    {
        /// <summary>
        /// No argument is checked; nulls and empty strings are stored as given.
        /// </summary>
        public BpBankDataValidation(string bankCountry, string bankId, string bankAccount, string bankRegNo, string bankFormat, string costDevide, string paymentMethod, string bankEntry)
        {
            BankCountry = bankCountry;
            BankId = bankId;
            BankAccount = bankAccount;
            BankRegNo = bankRegNo;
            BankFormat = bankFormat;
            CostDevide = costDevide;
            PaymentMethod = paymentMethod;
            BankEntry = bankEntry;
        }

        public string BankCountry { get; private set; }
        public string BankId { get; private set; }
        public string BankAccount { get; private set; }
        public string BankRegNo { get; private set; }
        public string BankFormat { get; private set; }
        public string CostDevide { get; private set; }
        public string PaymentMethod { get; private set; }
        public string BankEntry { get; private set; }
    }
}
