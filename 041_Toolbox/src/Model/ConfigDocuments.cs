/*
 * Holds the document-related settings as read-only values fixed by the constructor. It also turns
 * the two semicolon-separated form type strings into lists. When a string is null or empty, a
 * built-in list is returned instead, and the purchase list gains "540000988" only when
 * SboVersion.IsPurchaseQuotationSupported() is true. The IsPartOf methods rebuild the list on each
 * call and test exact membership.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SBO.Enviroment;

namespace Toolbox.Model
{
    public class ConfigDocuments
    {
        /// <summary>
        /// Arguments are positional, and their order differs from the property order below: the
        /// three strings come between useGoToNewSales and useOpenCloseRemarks. Callers must follow
        /// this signature exactly.
        /// </summary>
        public ConfigDocuments(bool useUpdateOpenItems, bool useEnterGoToLastLine, bool useLineSearch, bool useFlags, bool useJournalRemarksSystem, bool useStartInName, bool useGoToNewPurchase, bool useGoToNewSales, string journalRemarkTemplate, string goToNewSalesFormTypes, string goToNewPurchaseFormTypes, bool useOpenCloseRemarks)
        {
            UseUpdateOpenItems = useUpdateOpenItems;
            JournalRemarkTemplate = journalRemarkTemplate;
            GoToNewSalesFormTypes = goToNewSalesFormTypes;
            GoToNewPurchaseFormTypes = goToNewPurchaseFormTypes;
            UseOpenCloseRemarks = useOpenCloseRemarks;
            UseEnterGoToLastLine = useEnterGoToLastLine;
            UseLineSearch = useLineSearch;
            UseFlags = useFlags;
            UseJournalRemarksSystem = useJournalRemarksSystem;
            UseStartInName = useStartInName;
            UseGoToNewPurchase = useGoToNewPurchase;
            UseGoToNewSales = useGoToNewSales;
        }

        public bool UseUpdateOpenItems { get; private set; }

        public bool UseEnterGoToLastLine { get; private set; }

        public bool UseLineSearch { get; private set; }

        public bool UseFlags { get; private set; }

        public bool UseJournalRemarksSystem { get; private set; }

        public bool UseStartInName { get; private set; }

        public bool UseGoToNewPurchase { get; private set; }

        public bool UseGoToNewSales { get; private set; }

        public string JournalRemarkTemplate { get; private set; }

        public string GoToNewSalesFormTypes { get; private set; }

        public string GoToNewPurchaseFormTypes { get; private set; }

        public bool UseOpenCloseRemarks { get; private set; }

        public List<string> GetGoToNewPurchaseFormTypesAsList()
        {
            if (!string.IsNullOrEmpty(GoToNewPurchaseFormTypes))
            {
                // Splitting on ';' with RemoveEmptyEntries turns "181;;143;" into ["181", "143"].
                // Entries are not trimmed, so " 143" stays distinct from "143". A non-empty string
                // of only separators gives an empty list, not the defaults.
                return GoToNewPurchaseFormTypes.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }

            var list = new List<string>();

            list.Add("181");
            list.Add("65301");
            list.Add("65309");
            list.Add("143");
            list.Add("182");
            list.Add("141");
            list.Add("142");
            list.Add("60092");
            if (SboVersion.IsPurchaseQuotationSupported())
            {
                list.Add("540000988");
            }
            return list;
        }

        public List<string> GetGoToNewSalesFormTypesAsList()
        {
            if (!string.IsNullOrEmpty(GoToNewSalesFormTypes))
            {
                return GoToNewSalesFormTypes.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }

            // Default sales form types, used only when GoToNewSalesFormTypes is null or empty.
            return new List<string>
                       {
                           "179",
                           "140",
                           "65300",
                           "65308",
                           "133",
                           "60090",
                           "139",
                           "149",
                           "60091",
                           "180",
                       };
        }

        public bool IsPartOfGotoSalesConfiguration(string formType)
        {
            // List.Contains compares strings ordinally and case-sensitively, so formType must
            // equal an entry exactly. The list is rebuilt from GoToNewSalesFormTypes on every
            // call.
            return GetGoToNewSalesFormTypesAsList().Contains(formType);
        }

        public bool IsPartOfGotoPurchaseConfiguration(string formType)
        {
            return GetGoToNewPurchaseFormTypesAsList().Contains(formType);
        }
    }
}
