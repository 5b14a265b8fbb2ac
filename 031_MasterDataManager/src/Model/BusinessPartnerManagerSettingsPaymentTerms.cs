namespace MasterDataManager.Model
{
    /// <summary>
    /// Model for PaymentTermsSettings
    /// </summary>
    public class BusinessPartnerManagerSettingsPaymentTerms
    {
        /// <summary>
        /// Model for PaymentTermsSettings
        /// </summary>
        /// <param name="allowPartialDeliveryOnSalesOrder">Integer for the field: allow partial delivery on sales order (<see cref="Module.IgnoreValueInteger"/> if ignored)</param>
        /// <param name="allowPartialDeliveryPerRow">Integer for the field: allow partial delivery per row (<see cref="Module.IgnoreValueInteger"/> if ignored)</param>
        /// <param name="commitmentLimit">Double for the field: commitment limit (if <see cref="commitmentLimitChange"/> is <c>false</c> ignored)</param>
        /// <param name="commitmentLimitChange">Bool for the field: commitment limit (<c>true</c> in order to change it)</param>
        /// <param name="creditLimit">Double for the field: credit limit (if <see cref="creditLimitChange"/> is <c>false</c> ignored)</param>
        /// <param name="creditLimitChange">Bool for the field: credit limit (<c>true</c> in order to change it)</param>
        /// <param name="dunningTerm">String for the field: dunning term (<see cref="Module.IgnoreValueString"/> if ignored)</param>
        /// <param name="interestOnArrears">Double for the field: interest in arrears % (if <see cref="interestOnArrearsChange"/> is <c>false</c> ignored)</param>
        /// <param name="interestOnArrearsChange">Bool for the field: interest in arrears (<c>true</c> in order to change it)</param>
        /// <param name="paymentTerms">Integer for the field: payment terms (<see cref="Module.IgnoreValueInteger"/> if ignored)</param>
        /// <param name="pricelist">Integer for the field: pricelist (<see cref="Module.IgnoreValueInteger"/> if ignored)</param>
        /// <param name="priority">Integer for the field: priority (<see cref="Module.IgnoreValueInteger"/> if ignored)</param>
        /// <param name="totalDiscount">Double for the field: total discount % (if <see cref="totalDiscountChange"/> is <c>false</c> ignored)</param>
        /// <param name="totalDiscountChange">Bool for the field: total discount % (<c>true</c> in order to change it)</param>
        public BusinessPartnerManagerSettingsPaymentTerms(int allowPartialDeliveryOnSalesOrder, int allowPartialDeliveryPerRow, double commitmentLimit, bool commitmentLimitChange, double creditLimit, bool creditLimitChange, string dunningTerm, double interestOnArrears, bool interestOnArrearsChange, int paymentTerms, int pricelist, int priority, double totalDiscount, bool totalDiscountChange)
        {
            AllowPartialDeliveryOnSalesOrder = allowPartialDeliveryOnSalesOrder;
            AllowPartialDeliveryPerRow = allowPartialDeliveryPerRow;
            CommitmentLimit = commitmentLimit;
            CommitmentLimitChange = commitmentLimitChange;
            CreditLimit = creditLimit;
            CreditLimitChange = creditLimitChange;
            DunningTerm = dunningTerm;
            InterestOnArrears = interestOnArrears;
            InterestOnArrearsChange = interestOnArrearsChange;
            PaymentTerms = paymentTerms;
            Pricelist = pricelist;
            Priority = priority;
            TotalDiscount = totalDiscount;
            TotalDiscountChange = totalDiscountChange;
        }

        /// <summary>
        /// Integer for the field: allow partial delivery on sales order (<see cref="Module.IgnoreValueInteger"/> if ignored)
        /// </summary>
        public int AllowPartialDeliveryOnSalesOrder { get; private set; }
        /// <summary>
        /// Integer for the field: allow partial delivery per row (<see cref="Module.IgnoreValueInteger"/> if ignored)
        /// </summary>
        public int AllowPartialDeliveryPerRow { get; private set; }
        /// <summary>
        /// Double for the field: commitment limit (if <see cref="CommitmentLimitChange"/> is <c>false</c> ignored)
        /// </summary>
        public double CommitmentLimit { get; private set; }
        /// <summary>
        /// Bool for the field: commitment limit (<c>true</c> in order to change it)
        /// </summary>
        public bool CommitmentLimitChange { get; private set; }
        /// <summary>
        /// Double for the field: credit limit (if <see cref="CreditLimitChange"/> is <c>false</c> ignored)
        /// </summary>
        public double CreditLimit { get; private set; }
        /// <summary>
        /// Bool for the field: credit limit (<c>true</c> in order to change it)
        /// </summary>
        public bool CreditLimitChange { get; private set; }
        /// <summary>
        /// String for the field: dunning term (<see cref="Module.IgnoreValueString"/> if ignored)
        /// </summary>
        public string DunningTerm { get; private set; }
        /// <summary>
        /// Double for the field: interest in arrears % (if <see cref="InterestOnArrearsChange"/> is <c>false</c> ignored)
        /// </summary>
        public double InterestOnArrears { get; private set; }
        /// <summary>
        /// Bool for the field: interest in arrears (<c>true</c> in order to change it)
        /// </summary>
        public bool InterestOnArrearsChange { get; private set; }
        /// <summary>
        /// Integer for the field: payment terms (<see cref="Module.IgnoreValueInteger"/> if ignored)
        /// </summary>
        public int PaymentTerms { get; private set; }
        /// <summary>
        /// Integer for the field: pricelist (<see cref="Module.IgnoreValueInteger"/> if ignored)
        /// </summary>
        public int Pricelist { get; private set; }
        /// <summary>
        /// Integer for the field: priority (<see cref="Module.IgnoreValueInteger"/> if ignored)
        /// </summary>
        public int Priority { get; private set; }
        /// <summary>
        /// Double for the field: total discount % (if <see cref="TotalDiscountChange"/> is <c>false</c> ignored)
        /// </summary>
        public double TotalDiscount { get; private set; }
        /// <summary>
        /// Bool for the field: total discount % (<c>true</c> in order to change it)
        /// </summary>
        public bool TotalDiscountChange { get; private set; }
    }
}
