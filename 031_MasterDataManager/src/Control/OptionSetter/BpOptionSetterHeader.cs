/*
 * Copies optional header settings onto an SAP Business One business partner, with one setter per
 * field. Each setter leaves the partner unchanged when the header holds its "not set" marker: "X"
 * for currency and -999 for the numeric fields. The group setter picks its value from the
 * partner's current card type, which SetBpType can change, so calling SetBpType first makes the
 * group match the new type.
 */
using System;
using MasterDataManager.Model;
using SAPbobsCOM;

namespace MasterDataManager.Control.OptionSetter
{
    public class BpOptionSetterHeader
    {
        /// <summary>
        /// Shared by all the setters and never replaced after construction.
        /// </summary>
        private readonly BusinessPartnerManagerSettingsHeader _header;
        
        public BpOptionSetterHeader(BusinessPartnerManagerSettingsHeader header)
        {
            _header = header;
        }

        #region Public Methods

        /// <summary>
        /// Sets the currency for a BusinessPartner (if set)
        /// </summary>
        /// <param name="bp">BusinessPartner</param>
        public void SetCurrency(BusinessPartners bp)
        {
            if (_header.Currency != "X")
            {
                bp.Currency = _header.Currency;
            }
        }

        /// <summary>
        /// Set the CustomerGroup or SupplierGroup, depending
        /// on the kind of BP that has been provided.
        /// </summary>
        /// <param name="bp">BusinessPartner</param>
        public void SetCustomerAndSupplierGroup(BusinessPartners bp)
        {
            switch (bp.CardType)
            {
                // Leads get the customer group too; any card type not listed here leaves GroupCode
                // unchanged.
                case BoCardTypes.cCustomer:
                case BoCardTypes.cLid:
                    if (_header.CustomerGroup != -999)
                    {
                        bp.GroupCode = _header.CustomerGroup;   
                    }
                    break;
                case BoCardTypes.cSupplier:
                    if (_header.SupplierGroup != -999)
                    {
                        bp.GroupCode = _header.SupplierGroup;
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets the BpType if applicable.
        /// </summary>
        /// <param name="bp">BusinessPartner</param>
        public void SetBpType(BusinessPartners bp)
        {
            if (_header.Type != -999)
            {
                // The header's integer is cast straight to the enum, so it must already hold a
                // valid BoCardTypes value.
                bp.CardType = (BoCardTypes) _header.Type;
            }
        }
        #endregion
    }
}
