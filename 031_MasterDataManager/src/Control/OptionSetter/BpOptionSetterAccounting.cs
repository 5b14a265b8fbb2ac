/*
 * Copies accounting options from a BusinessPartnerManagerSettingsAccounting object onto a DI API
 * BusinessPartners object, one setter per option. Each setter leaves the partner untouched when
 * its option holds the ignore value or its change flag is false. Integer and string options are
 * compared with Module.IgnoreValueInteger and Module.IgnoreValueString, while account codes use
 * separate boolean change flags. SetAdditionalAccounts first indexes the partner's existing
 * account lines by type, then passes that index to AddUpdateAdditionalAccount for each flagged
 * account. That method updates, blanks or appends a line for the account.
 */
using System.Collections.Generic;
using MasterDataManager.Model;
using SAPbobsCOM;

namespace MasterDataManager.Control.OptionSetter
{
    /// <summary>
    /// Class for option setting of accounting settings
    /// </summary>
    public class BpOptionSetterAccounting
    {
        /// <summary>
        /// Settings read by every setter; the reference is fixed at construction and never
        /// reassigned.
        /// </summary>
        private readonly BusinessPartnerManagerSettingsAccounting _accounting;

        /// <summary>
        /// Class for option setting of accounting settings
        /// </summary>
        /// <param name="accounting"><see cref="BusinessPartnerManagerSettingsAccounting"/></param>
        public BpOptionSetterAccounting(BusinessPartnerManagerSettingsAccounting accounting)
        {
            _accounting = accounting;
        }

        internal void SetBlockDunningLetters(BusinessPartners bp)
        {
            // -999 (Module.IgnoreValueInteger) means leave the field as it is; any other value is
            // cast straight to BoYesNoEnum without a range check.
            if (_accounting.BlockDunningLetters != Module.IgnoreValueInteger)
            {
                bp.BlockDunning = (BoYesNoEnum) _accounting.BlockDunningLetters;
            }
        }

        internal void SetDownPaymentClearingAccount(BusinessPartners bp)
        {
            // Controlled by a change flag instead of a sentinel, so whatever code is held, an
            // empty one included, is written when the flag is set.
            if (_accounting.DownPaymentClearingAcctChange)
            {
                bp.DownPaymentClearAct = _accounting.DownPaymentClearingAcct;
            }
        }

        internal void SetAccountReceivablePayableAccount(BusinessPartners bp)
        {
            // Same flag rule as the clearing account; the code goes to DebitorAccount.
            if (_accounting.AccountReceivablePayableAcctChange)
            {
                bp.DebitorAccount = _accounting.AccountReceivablePayableAcct;
            }
        }

        internal void SetAdditionalAccounts(BusinessPartners bp)
        {
            // The AccountRecivablePayables collection is only touched when at least one of the
            // twelve additional-account flags is set.
            if (_accounting.DownPaymentAccountChange ||
                _accounting.AssetsAccountChange ||
                _accounting.UnpaidBillOfExchangeAccountChange ||
                _accounting.AssetsBillOfExchangeAccountPayableChange ||
                _accounting.BillOfExchangeAccountPayableChange ||
                _accounting.BillOfExchangeAccountReceivableChange ||
                _accounting.BillOfExchangeDiscountedAccountChange ||
                _accounting.BillOfExchangeOnCollectionChange ||
                _accounting.BillOfExchangePresentationChange ||
                _accounting.DomesticAccountChange ||
                _accounting.DoubtfulDebtsAccountChange ||
                _accounting.ForeignAccountChange)
            {
                BPAccountReceivablePayble bpAccountReceivablePayble = bp.AccountRecivablePayables;
                // Maps each account type already present on the partner to its line index, so
                // AddUpdateAdditionalAccount can tell whether to update a line or add one.
                var currentData = new Dictionary<BoBpAccountTypes, int>();
                for (int i = 0; i < bpAccountReceivablePayble.Count; i++)
                {
                    bpAccountReceivablePayble.SetCurrentLine(i);
                    // aAccountBalance lines are left out, so they are never treated as an existing
                    // additional account; a type found on two lines would make Dictionary.Add
                    // throw.
                    if (bpAccountReceivablePayble.AccountType != BoBpAccountTypes.aAccountBalance)
                    {
                        currentData.Add(bpAccountReceivablePayble.AccountType, i);
                    }
                }

                // Each flagged account is handled in this fixed order, and all calls share
                // currentData, so earlier calls decide whether later new types reuse the current
                // line or append one.
                if (_accounting.DownPaymentAccountChange)
                {
                    AddUpdateAdditionalAccount(bpAccountReceivablePayble, currentData, _accounting.DownPaymentAccount, BoBpAccountTypes.aDownpayment);
                }

                if (_accounting.AssetsAccountChange)
                {
                    AddUpdateAdditionalAccount(bpAccountReceivablePayble, currentData, _accounting.AssetsAccount, BoBpAccountTypes.aAsset);
                }

                if (_accounting.UnpaidBillOfExchangeAccountChange)
                {
                    AddUpdateAdditionalAccount(bpAccountReceivablePayble, currentData, _accounting.UnpaidBillOfExchangeAccount, BoBpAccountTypes.aUnpaidBills);
                }

                if (_accounting.AssetsBillOfExchangeAccountPayableChange)
                {
                    // The payable assets bill-of-exchange account is written under the
                    // aPaymentBlock type.
                    AddUpdateAdditionalAccount(bpAccountReceivablePayble, currentData, _accounting.AssetsBillOfExchangeAccountPayable, BoBpAccountTypes.aPaymentBlock);
                }

                if (_accounting.BillOfExchangeAccountPayableChange)
                {
                    AddUpdateAdditionalAccount(bpAccountReceivablePayble, currentData, _accounting.BillOfExchangeAccountPayable, BoBpAccountTypes.aBillOfExchangePayable);
                }

                if (_accounting.BillOfExchangeAccountReceivableChange)
                {
                    AddUpdateAdditionalAccount(bpAccountReceivablePayble, currentData, _accounting.BillOfExchangeAccountReceivable, BoBpAccountTypes.aBillOfexchangeReceivable);
                }

                if (_accounting.BillOfExchangeDiscountedAccountChange)
                {
                    AddUpdateAdditionalAccount(bpAccountReceivablePayble, currentData, _accounting.BillOfExchangeDiscountedAccount, BoBpAccountTypes.aDiscountedBills);
                }

                if (_accounting.BillOfExchangeOnCollectionChange)
                {
                    AddUpdateAdditionalAccount(bpAccountReceivablePayble, currentData, _accounting.BillOfExchangeOnCollection, BoBpAccountTypes.aDirectCollection);
                }

                if (_accounting.BillOfExchangePresentationChange)
                {
                    AddUpdateAdditionalAccount(bpAccountReceivablePayble, currentData, _accounting.BillOfExchangePresentation, BoBpAccountTypes.aCollection);
                }

                if (_accounting.DomesticAccountChange)
                {
                    AddUpdateAdditionalAccount(bpAccountReceivablePayble, currentData, _accounting.DomesticAccount, BoBpAccountTypes.aLocal);
                }

                if (_accounting.DoubtfulDebtsAccountChange)
                {
                    AddUpdateAdditionalAccount(bpAccountReceivablePayble, currentData, _accounting.DoubtfulDebtsAccount, BoBpAccountTypes.aBadDebits);
                }

                if (_accounting.ForeignAccountChange)
                {
                    AddUpdateAdditionalAccount(bpAccountReceivablePayble, currentData, _accounting.ForeignAccount, BoBpAccountTypes.aForegin);
                }
            }
        }

        /// <summary>
        /// Existing type with a code overwrites that line's code; existing type with an empty code
        /// blanks the line; missing type with a code writes a new line; missing type with an empty
        /// code does nothing.
        /// </summary>
        private static void AddUpdateAdditionalAccount(BPAccountReceivablePayble bpAccountReceivablePayble, Dictionary<BoBpAccountTypes, int> currentData, string accountCode, BoBpAccountTypes accountType)
        {
            if(currentData.ContainsKey(accountType))
            {
                if (!string.IsNullOrEmpty(accountCode))
                {
                    bpAccountReceivablePayble.SetCurrentLine(currentData[accountType]);
                    bpAccountReceivablePayble.AccountCode = accountCode;
                }
                else
                {
                    // The code is cleared and the line's type becomes aAccountBalance, taking it
                    // out of the additional-account types; currentData keeps its entry for the
                    // type.
                    bpAccountReceivablePayble.SetCurrentLine(currentData[accountType]);
                    bpAccountReceivablePayble.AccountCode = accountCode;
                    bpAccountReceivablePayble.AccountType = BoBpAccountTypes.aAccountBalance;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(accountCode))
                {
                    // With nothing tracked yet, no Add call is made and the values go onto the
                    // line currently selected. A second new type in the same run then sees Count 1
                    // and appends a line.
                    if (currentData.Count != 0)
                    {
                        bpAccountReceivablePayble.Add();
                    }

                    bpAccountReceivablePayble.AccountType = accountType;
                    bpAccountReceivablePayble.AccountCode = accountCode;

                    // Index -1 only marks the type as present; it also makes Count non-zero, so
                    // every later new type in this run calls Add first.
                    currentData.Add(bpAccountReceivablePayble.AccountType, -1);
                }
            }
        }

        internal void SetTaxStatus(BusinessPartners bp)
        {
            // Same -999 rule as SetBlockDunningLetters, with the value cast to BoVatStatus.
            if (_accounting.TaxStatus != Module.IgnoreValueInteger)
            {
                bp.VatLiable = (BoVatStatus) _accounting.TaxStatus;
            }
        }

        internal void SetTaxGroup(BusinessPartners bp)
        {
            // "X" (Module.IgnoreValueString) means no change; the comparison is ordinal and
            // case-sensitive, so "x" would be written as a group code.
            if (_accounting.TaxGroup != Module.IgnoreValueString)
            {
                bp.VatGroup = _accounting.TaxGroup;
            }
        }
    }
}
