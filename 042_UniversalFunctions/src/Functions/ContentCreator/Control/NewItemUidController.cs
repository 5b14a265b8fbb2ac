/*
 * Suggests the first free menu UID, made of a fixed prefix plus a counter starting at 1, and
 * compares it against the given UIDs without regard to case.
 */
using System;
using SAPbouiCOM;
using SBO.UI.FormItems;
using System.Collections.Generic;
using System.Linq;


namespace UniversalFunctions.Functions.ContentCreator.Control
{
    public static class NewItemUidController
    {
        public static string GetNextSuggestedMenuUid(IEnumerable<string> existingItemUids)
        {
            int suggestedItemIndex = 1;
            var suggestedItemUid = "BRABETEC_UF" + suggestedItemIndex;
            // Each pass scans the whole list again, so if prefix1 and prefix2 are taken the result
            // is prefix3.
            while (existingItemUids.Any(x => x.ToUpperInvariant() == suggestedItemUid.ToUpperInvariant()))
            {
                suggestedItemIndex++;
                suggestedItemUid = "BRABETEC_UF" + suggestedItemIndex;
            }
            return suggestedItemUid;
        }
    }
}
