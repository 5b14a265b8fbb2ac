/*
 * Immutable carrier for the accounting options applied to business partners. Most account codes
 * arrive as a pair: the account string and a bool that says whether that account should be written
 * at all, so an unset account can be distinguished from one deliberately left unchanged.
 * BlockDunningLetters, TaxGroup and TaxStatus have no such flag. Every property is assigned once
 * in the constructor and has a private setter that nothing else in the class uses.
 */
namespace MasterDataManager.Model {
    public class BusinessPartnerManagerSettingsAccounting {
        /// <summary>
        /// Takes 31 positional arguments: the dunning value, fourteen account/flag pairs in the
        /// order of the properties below, then tax group and tax status. Because adjacent account
        /// strings share a type, swapping two of them still compiles, so callers must keep this
        /// exact order.
        /// </summary>
        public BusinessPartnerManagerSettingsAccounting(int blockDunningLetters, string downPaymentClearingAcct, bool downPaymentClearingAcctChange, string accountReceivablePayableAcct, bool accountReceivablePayableAcctChange, string downPaymentAccount, bool downPaymentAccountChange, string assetsAccount, bool assetsAccountChange, string billOfExchangeAccountReceivable, bool billOfExchangeAccountReceivableChange, string billOfExchangeAccountPayable, bool billOfExchangeAccountPayableChange, string billOfExchangeOnCollection, bool billOfExchangeOnCollectionChange, string billOfExchangePresentation, bool billOfExchangePresentationChange, string assetsBillOfExchangeAccountPayable, bool assetsBillOfExchangeAccountPayableChange, string billOfExchangeDiscountedAccount, bool billOfExchangeDiscountedAccountChange, string unpaidBillOfExchangeAccount, bool unpaidBillOfExchangeAccountChange, string doubtfulDebtsAccount, bool doubtfulDebtsAccountChange, string domesticAccount, bool domesticAccountChange, string foreignAccount, bool foreignAccountChange, string taxGroup, int taxStatus) {
            // Stored as an int rather than a bool; how its values are interpreted is left to the
            // code that reads it.
            BlockDunningLetters = blockDunningLetters;
            // From here each account string is assigned together with its Change flag on the next
            // line.
            DownPaymentClearingAcct = downPaymentClearingAcct;
            DownPaymentClearingAcctChange = downPaymentClearingAcctChange;
            AccountReceivablePayableAcct = accountReceivablePayableAcct;
            AccountReceivablePayableAcctChange = accountReceivablePayableAcctChange;
            DownPaymentAccount = downPaymentAccount;
            DownPaymentAccountChange = downPaymentAccountChange;
            AssetsAccount = assetsAccount;
            AssetsAccountChange = assetsAccountChange;
            BillOfExchangeAccountReceivable = billOfExchangeAccountReceivable;
            BillOfExchangeAccountReceivableChange = billOfExchangeAccountReceivableChange;
            BillOfExchangeAccountPayable = billOfExchangeAccountPayable;
            BillOfExchangeAccountPayableChange = billOfExchangeAccountPayableChange;
            BillOfExchangeOnCollection = billOfExchangeOnCollection;
            BillOfExchangeOnCollectionChange = billOfExchangeOnCollectionChange;
            BillOfExchangePresentation = billOfExchangePresentation;
            BillOfExchangePresentationChange = billOfExchangePresentationChange;
            AssetsBillOfExchangeAccountPayable = assetsBillOfExchangeAccountPayable;
            AssetsBillOfExchangeAccountPayableChange = assetsBillOfExchangeAccountPayableChange;
            BillOfExchangeDiscountedAccount = billOfExchangeDiscountedAccount;
            BillOfExchangeDiscountedAccountChange = billOfExchangeDiscountedAccountChange;
            UnpaidBillOfExchangeAccount = unpaidBillOfExchangeAccount;
            UnpaidBillOfExchangeAccountChange = unpaidBillOfExchangeAccountChange;
            DoubtfulDebtsAccount = doubtfulDebtsAccount;
            DoubtfulDebtsAccountChange = doubtfulDebtsAccountChange;
            DomesticAccount = domesticAccount;
            DomesticAccountChange = domesticAccountChange;
            ForeignAccount = foreignAccount;
            ForeignAccountChange = foreignAccountChange;
            // Tax group and tax status are stored without a Change flag, unlike the accounts
            // above.
            TaxGroup = taxGroup;
            TaxStatus = taxStatus;
        }

        /// <summary>
        /// Holds the dunning value unchanged from the constructor argument.
        /// </summary>
        public int BlockDunningLetters { get; private set; }
        /// <summary>
        /// Each account property is followed by its Change flag, and readers should consult the
        /// flag before using the account value.
        /// </summary>
        public string DownPaymentClearingAcct { get; private set; }
        public bool DownPaymentClearingAcctChange { get; private set; }
        public string AccountReceivablePayableAcct { get; private set; }
        public bool AccountReceivablePayableAcctChange { get; private set; }
        public string DownPaymentAccount { get; private set; }
        public bool DownPaymentAccountChange { get; private set; }
        public string AssetsAccount { get; private set; }
        public bool AssetsAccountChange { get; private set; }
        public string BillOfExchangeAccountReceivable { get; private set; }
        public bool BillOfExchangeAccountReceivableChange { get; private set; }
        public string BillOfExchangeAccountPayable { get; private set; }
        public bool BillOfExchangeAccountPayableChange { get; private set; }
        public string BillOfExchangeOnCollection { get; private set; }
        public bool BillOfExchangeOnCollectionChange { get; private set; }
        public string BillOfExchangePresentation { get; private set; }
        public bool BillOfExchangePresentationChange { get; private set; }
        /// <summary>
        /// Note that this pair combines "assets" with the payable bill-of-exchange account,
        /// distinct from the plain payable one above.
        /// </summary>
        public string AssetsBillOfExchangeAccountPayable { get; private set; }
        public bool AssetsBillOfExchangeAccountPayableChange { get; private set; }
        public string BillOfExchangeDiscountedAccount { get; private set; }
        public bool BillOfExchangeDiscountedAccountChange { get; private set; }
        public string UnpaidBillOfExchangeAccount { get; private set; }
        public bool UnpaidBillOfExchangeAccountChange { get; private set; }
        public string DoubtfulDebtsAccount { get; private set; }
        public bool DoubtfulDebtsAccountChange { get; private set; }
        /// <summary>
        /// Domestic and foreign accounts form separate pairs, so each can be changed independently.
        /// </summary>
        public string DomesticAccount { get; private set; }
        public bool DomesticAccountChange { get; private set; }
        public string ForeignAccount { get; private set; }
        public bool ForeignAccountChange { get; private set; }
        /// <summary>
        /// The tax group string has no flag, so any value it holds, including empty or null, is
        /// kept exactly as passed in.
        /// </summary>
        public string TaxGroup { get; private set; }
        /// <summary>
        /// Tax status is an int without a Change flag; what counts as "no change" is decided by the
        /// consuming code.
        /// </summary>
        public int TaxStatus { get; private set; }
    }
}
