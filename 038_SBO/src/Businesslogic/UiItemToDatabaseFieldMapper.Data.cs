using System.Collections.Generic;
using SBO.ID;

namespace SBO.Businesslogic
{
    public static partial class UiItemToDatabaseFieldMapper
    {
        /// <summary>
        /// Fills the item-to-field maps, keyed by upper-cased header table and then by upper-cased
        /// item uid, in the form GenerateDataForNewVersionOfGetInformationMethod writes them. The
        /// marketing documents share one screen layout, so every document table gets the same map
        /// of its header items; the business partner form (OCRD) maps its code and name.
        /// </summary>
        private static void BuildDataStructure(Dictionary<string, Dictionary<string, string>> data)
        {
            var marketingDocumentFormTypes = new[] { "133", "179", "140", "180", "139", "149", "65300", "65308", "141", "65301", "65309", "181", "143", "182", "540000988", "142" };

            foreach (var formType in marketingDocumentFormTypes)
            {
                var table = Table.GetFromFormType(formType).ToUpperInvariant();
                if (data.ContainsKey(table))
                {
                    continue;
                }

                data.Add(table, new Dictionary<string, string>
                {
                    {"4".ToUpperInvariant(), "CardCode"},
                    {"54".ToUpperInvariant(), "CardName"},
                    {"8".ToUpperInvariant(), "DocNum"},
                    {"10".ToUpperInvariant(), "DocDate"},
                    {"12".ToUpperInvariant(), "DocDueDate"},
                    {"46".ToUpperInvariant(), "TaxDate"},
                    {"14".ToUpperInvariant(), "NumAtCard"},
                    {"16".ToUpperInvariant(), "Comments"},
                    {"29".ToUpperInvariant(), "DocTotal"},
                });
            }

            data.Add("OCRD", new Dictionary<string, string> { { "5", "CardCode" }, { "7", "CardName" } });
        }
    }
}
