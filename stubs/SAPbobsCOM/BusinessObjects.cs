// Part of the DI API stand-in: Company.GetBusinessObject — which object and which of the client's
// tables serve each object type.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SAPbobsCOM
{
    internal static class BusinessObjects
    {
        /// <summary>Marketing documents: header table and line table.</summary>
        static readonly Dictionary<BoObjectTypes, string[]> Documents = new Dictionary<BoObjectTypes, string[]>
        {
            { BoObjectTypes.oInvoices, new[] { "OINV", "INV1" } }, { BoObjectTypes.oCreditNotes, new[] { "ORIN", "RIN1" } },
            { BoObjectTypes.oDeliveryNotes, new[] { "ODLN", "DLN1" } }, { BoObjectTypes.oReturns, new[] { "ORDN", "RDN1" } },
            { BoObjectTypes.oOrders, new[] { "ORDR", "RDR1" } }, { BoObjectTypes.oQuotations, new[] { "OQUT", "QUT1" } },
            { BoObjectTypes.oPurchaseInvoices, new[] { "OPCH", "PCH1" } }, { BoObjectTypes.oPurchaseCreditNotes, new[] { "ORPC", "RPC1" } },
            { BoObjectTypes.oPurchaseDeliveryNotes, new[] { "OPDN", "PDN1" } }, { BoObjectTypes.oPurchaseReturns, new[] { "ORPD", "RPD1" } },
            { BoObjectTypes.oPurchaseOrders, new[] { "OPOR", "POR1" } }, { BoObjectTypes.oPurchaseQuotations, new[] { "OPQT", "PQT1" } },
            { BoObjectTypes.oDownPayments, new[] { "ODPI", "DPI1" } }, { BoObjectTypes.oPurchaseDownPayments, new[] { "ODPO", "DPO1" } },
            { BoObjectTypes.oDrafts, new[] { "ODRF", "DRF1" } }, { BoObjectTypes.oInventoryGenEntry, new[] { "OIGN", "IGN1" } },
            { BoObjectTypes.oInventoryGenExit, new[] { "OIGE", "IGE1" } }, { BoObjectTypes.oStockTransfer, new[] { "OWTR", "WTR1" } },
            { BoObjectTypes.oCorrectionInvoice, new[] { "OCSI", "CSI1" } }, { BoObjectTypes.oCorrectionInvoiceReversal, new[] { "OCSV", "CSV1" } },
            { BoObjectTypes.oCorrectionPurchaseInvoice, new[] { "OCPI", "CPI1" } }, { BoObjectTypes.oCorrectionPurchaseInvoiceReversal, new[] { "OCPV", "CPV1" } },
        };

        /// <summary>Objects loaded by key: table and key columns.</summary>
        static readonly Dictionary<BoObjectTypes, string[]> Keyed = new Dictionary<BoObjectTypes, string[]>
        {
            { BoObjectTypes.oChartOfAccounts, new[] { "OACT", "AcctCode" } }, { BoObjectTypes.oVatGroups, new[] { "OVTG", "Code" } },
            { BoObjectTypes.oPriceLists, new[] { "OPLN", "ListNum" } }, { BoObjectTypes.oSpecialPrices, new[] { "OSPP", "ItemCode", "CardCode" } },
            { BoObjectTypes.oItemProperties, new[] { "OITG", "ItmsTypCod" } }, { BoObjectTypes.oUsers, new[] { "OUSR", "INTERNAL_K" } },
            { BoObjectTypes.oCurrencies, new[] { "OCRN", "CurrCode" } },
            { BoObjectTypes.oPaymentTermsTypes, new[] { "OCTG", "GroupNum" } }, { BoObjectTypes.oManufacturers, new[] { "OMRC", "FirmCode" } },
            { BoObjectTypes.oShippingTypes, new[] { "OSHP", "TrnspCode" } }, { BoObjectTypes.oLengthMeasures, new[] { "OLGT", "UnitCode" } },
            { BoObjectTypes.oWeightMeasures, new[] { "OWGT", "UnitCode" } }, { BoObjectTypes.oSalesPersons, new[] { "OSLP", "SlpCode" } },
            { BoObjectTypes.oCustomsGroups, new[] { "OARG", "CstGrpCode" } }, { BoObjectTypes.oProductTrees, new[] { "OITT", "Code" } },
            { BoObjectTypes.oSalesOpportunities, new[] { "OOPR", "OpprId" } }, { BoObjectTypes.oActivityTypes, new[] { "OCLT", "Code" } },
            { BoObjectTypes.oAdditionalExpenses, new[] { "OEXD", "ExpnsCode" } }, { BoObjectTypes.oSalesTaxCodes, new[] { "OSTC", "Code" } },
            { BoObjectTypes.oQueryCategories, new[] { "OQCN", "CategoryId" } }, { BoObjectTypes.oFactoringIndicators, new[] { "OIDC", "Code" } },
            { BoObjectTypes.oInventoryCycles, new[] { "OCYC", "Code" } }, { BoObjectTypes.oBPPriorities, new[] { "OBPP", "PrioCode" } },
            { BoObjectTypes.oUserQueries, new[] { "OUQR", "IntrnalKey", "QCategory" } }, { BoObjectTypes.oEmployeesInfo, new[] { "OHEM", "empID" } },
            { BoObjectTypes.oCustomerEquipmentCards, new[] { "OINS", "insID" } }, { BoObjectTypes.oServiceContracts, new[] { "OCTR", "ContractID" } },
            { BoObjectTypes.oServiceCalls, new[] { "OSCL", "callID" } }, { BoObjectTypes.oTerritories, new[] { "OTER", "territryID" } },
            { BoObjectTypes.oUserLanguages, new[] { "OLNG", "Code" } },
            { BoObjectTypes.oHouseBankAccounts, new[] { "DSC1", "AbsEntry" } }, { BoObjectTypes.oPickLists, new[] { "OPKL", "AbsEntry" } },
            { BoObjectTypes.oSalesForecast, new[] { "OFCT", "AbsID" } }, { BoObjectTypes.oBudgetDistribution, new[] { "OBGD", "BgdCode" } },
            { BoObjectTypes.oBanks, new[] { "ODSC", "AbsEntry" } },
        };

        /// <summary>
        /// Unlike the DI API, where each type in Keyed gets an object with its own interface and
        /// named properties, every type listed in Keyed here gets the same KeyedObject class, told
        /// apart only by its table and key columns.
        /// </summary>
        public static object Create(CompanyClass company, BoObjectTypes type)
        {
            string[] t;
            if (Documents.TryGetValue(type, out t)) return new DocumentObject(company, type, t[0], t[1]);
            switch (type)
            {
                case BoObjectTypes.BoRecordset: return new RecordsetClass(company);
                case BoObjectTypes.BoBridge: return new SBObobObject(company);
                case BoObjectTypes.oBusinessPartners: return new BusinessPartnerObject(company);
                case BoObjectTypes.oItems: return new ItemObject(company);
                case BoObjectTypes.oItemGroups: return new ItemGroupObject(company);
                case BoObjectTypes.oWarehouses: return new WarehouseObject(company);
                case BoObjectTypes.oUserTables: return new UserTableMDObject(company);
                case BoObjectTypes.oUserFields: return new UserFieldMDObject(company);
                case BoObjectTypes.oUserKeys: return new UserKeyMDObject(company);
                case BoObjectTypes.oUserObjectsMD: return new UserObjectMDObject(company);
                case BoObjectTypes.oMessages: return new MessageObject(company);
                case BoObjectTypes.oIncomingPayments: return new PaymentObject(company, "ORCT");
                case BoObjectTypes.oVendorPayments: return new PaymentObject(company, "OVPM");
                case BoObjectTypes.oPaymentsDrafts: return new PaymentObject(company, "OPDF");
                case BoObjectTypes.oProductionOrders: return new ProductionOrderObject(company);
                case BoObjectTypes.oSalesTaxInvoice: return new TaxInvoiceObject(company, "OTSI");
                case BoObjectTypes.oPurchaseTaxInvoice: return new TaxInvoiceObject(company, "OTPI");
                case BoObjectTypes.oJournalEntries: return new JournalEntryObject(company);
                case BoObjectTypes.oContacts: return new ContactObject(company);
                case BoObjectTypes.oAttachments2: return new AttachmentObject(company);
                case BoObjectTypes.oMultiLanguageTranslations: return new TranslationObject(company);
                case BoObjectTypes.oUserPermissionTree: return new PermissionTreeObject(company);
            }
            if (Keyed.TryGetValue(type, out t))
            {
                var keys = new string[t.Length - 1];
                Array.Copy(t, 1, keys, 0, keys.Length);
                return new KeyedObject(company, t[0], keys);
            }
            // an object kept in a table the company database does not have: it finds nothing
            return new KeyedObject(company, type.ToString().Substring(1), "Code");
        }
    }
}
