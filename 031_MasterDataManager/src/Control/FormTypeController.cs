using System;
using System.Collections.Generic;
using MasterDataManager.Model;
using SBO.Businesslogic.FormInfo;
using SBO.DataAccess;
using SBO.DI;

namespace MasterDataManager.Control
{
    public static class FormTypeController
    {
        public static IEnumerable<FormSettingsFormType> GetFormTypes()
        {
            var resultList = new List<FormSettingsFormType>();

            // Rows are ordered by category so the callers receive the types already grouped.
            var formTypes = DataLayer.GetRecords("SELECT Name, U_BOY_FORM, U_BOY_CAT FROM [@BOY_81_FORMTYPES] ORDER BY U_BOY_CAT");
            try
            {      
                foreach (var ft in formTypes.Rows)
                {
                    resultList.Add(new FormSettingsFormType(ft.GetValueAsString("U_BOY_FORM"), ft.GetValueAsString("Name"), (FormTypeCategory)ft.GetValueAsInteger("U_BOY_CAT")));
                }

                return resultList;
            }
            finally
            {
                // The recordset is closed even when a row conversion throws.
                formTypes.Close();
            }
        }

        /// <summary>
        /// Seeds the default list only when the table is completely empty. Once any row exists,
        /// defaults that were later deleted are not restored.
        /// </summary>
        public static void SetupDefaultFormTypes()
        {
            if (DataLayer.GetValueAsInteger("SELECT Count(*) FROM [@BOY_81_FORMTYPES]") == 0)
            {
                var ut = new B1UserTable("BOY_81_FORMTYPES");

                //Business Partners
                AddFormType(ut, "134", FormTypeCategory.BusinessPartners); //Business Partner Master Data

                //Financial
                AddFormType(ut, "392", FormTypeCategory.Financials); //Incoming Payment
                AddFormType(ut, "390", FormTypeCategory.Financials); //Check for Payment
                AddFormType(ut, "229", FormTypeCategory.Financials);
                AddFormType(ut, "670", FormTypeCategory.Financials); // Internal Reconciliation
                AddFormType(ut, "800", FormTypeCategory.Financials); //Journal Vouchers
                AddFormType(ut, "75", FormTypeCategory.Financials); //Journal Entry

                //Sales Opportunity 
                AddFormType(ut, "320", FormTypeCategory.SalesOpportunities);

                //Sales AR
                AddFormType(ut, "149", FormTypeCategory.SalesAr); //Sales Quotation
                AddFormType(ut, "139", FormTypeCategory.SalesAr); //Sales Order
                AddFormType(ut, "140", FormTypeCategory.SalesAr); //Delivery
                AddFormType(ut, "180", FormTypeCategory.SalesAr); //Returns
                AddFormType(ut, "65308", FormTypeCategory.SalesAr); //Return Request
                AddFormType(ut, "65300", FormTypeCategory.SalesAr); //Down Payment Invoice
                AddFormType(ut, "133", FormTypeCategory.SalesAr); //A/R Invoice
                AddFormType(ut, "60090", FormTypeCategory.SalesAr); //A/R Credit Memo
                AddFormType(ut, "179", FormTypeCategory.SalesAr); //A/R Reserve Invoice
                AddFormType(ut, "60091", FormTypeCategory.SalesAr); //Sales Opportunities

                //Purchasing AP
                AddFormType(ut, "142", FormTypeCategory.PurchasingAp); //Purchase Quotation
                AddFormType(ut, "143", FormTypeCategory.PurchasingAp); //Purchase Order
                AddFormType(ut, "182", FormTypeCategory.PurchasingAp); //Goods Reciept PO
                AddFormType(ut, "65309", FormTypeCategory.PurchasingAp); //Goods Return Request
                AddFormType(ut, "65301", FormTypeCategory.PurchasingAp); //A/P Down Payment Invoice
                AddFormType(ut, "141", FormTypeCategory.PurchasingAp); //A/P Invoice
                AddFormType(ut, "181", FormTypeCategory.PurchasingAp); //A/P Credit Memo
                AddFormType(ut, "60092", FormTypeCategory.PurchasingAp); //A/P Reserve Invoice
                AddFormType(ut, "992", FormTypeCategory.PurchasingAp); //Purchase Request

                //Banking
                AddFormType(ut, "170", FormTypeCategory.Banking); //Deposit
                AddFormType(ut, "606", FormTypeCategory.Banking); //Bill of exchange
                AddFormType(ut, "612", FormTypeCategory.Banking); //Bill of exchange Payment
                AddFormType(ut, "614", FormTypeCategory.Banking); //Billfol exchange Reconciliation
                AddFormType(ut, "426", FormTypeCategory.Banking); //Electronic Payment
                AddFormType(ut, "854", FormTypeCategory.Banking); //Petty Cash
                AddFormType(ut, "850", FormTypeCategory.Banking); //Expences
                AddFormType(ut, "385", FormTypeCategory.Banking); //Closure of deposit to cash
                AddFormType(ut, "841", FormTypeCategory.Banking); //Cash flow per project
                AddFormType(ut, "655", FormTypeCategory.Banking); //ALM, Audit trail for links between transactions

                //Inventory
                AddFormType(ut, "150", FormTypeCategory.Inventory); //Items
                AddFormType(ut, "721", FormTypeCategory.Inventory); //Inventory Transfer Request
                AddFormType(ut, "720", FormTypeCategory.Inventory); //Warehouse Reconciliation
                AddFormType(ut, "940", FormTypeCategory.Inventory); //Warehouse Allocation
                AddFormType(ut, "70001", FormTypeCategory.Inventory); //Final Transaction Cycle
                AddFormType(ut, "155", FormTypeCategory.Inventory); //Price List
                AddFormType(ut, "81", FormTypeCategory.Inventory); //Goods Receipt
                AddFormType(ut, "85", FormTypeCategory.Inventory); //Goods Issue
                
                //Production
                AddFormType(ut, "672", FormTypeCategory.Production); //Routing details
                AddFormType(ut, "65211", FormTypeCategory.Production); //Bill of Materials
                AddFormType(ut, "65214", FormTypeCategory.Production); //Production Order
                AddFormType(ut, "65213", FormTypeCategory.Production); //Production Order Issue
                // This code is filed under Mrp, not Production, even though it sits in the
                // production block.
                AddFormType(ut, "65201", FormTypeCategory.Mrp); //Material Requirements Planning Details

                // Drops the COM-backed user table object and forces a collection so the DI object
                // is released promptly.
                ut = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Adds one row keyed by form type unless GetByKey already finds it, so a code repeated in
        /// the list is added only once.
        /// </summary>
        private static void AddFormType(B1UserTable ut, string formType, FormTypeCategory category)
        {
            if (!ut.GetByKey(formType))
            {
                var descr = new TypeAndDescription(formType).Description;
                // Name is cut to 30 characters, the field's length limit. A 45-character
                // description keeps its first 30 characters.
                if (descr.Length > 30)
                {
                    descr = descr.Substring(0,30);
                }

                ut.Name = descr;
                ut["U_BOY_CAT"].ValueAsInteger = Convert.ToInt32(category);
                ut["U_BOY_FORM"].ValueAsString = formType;
                // The row Code is generated automatically, and U_BOY_FORM carries the form type.
                ut.AddWithAutoCode(false);
            }   
        }


    }
}
