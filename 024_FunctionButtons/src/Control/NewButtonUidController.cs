/*
 * Picks the first free item UID of the form BOY_99_n, counting n up from 1 and comparing
 * case-insensitively; given "boy_99_1" and "BOY_99_2" it returns "BOY_99_3".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FunctionButtons.Model;
using SAPbobsCOM;

namespace FunctionButtons.Control
{
    public class NewButtonUidController
    {
        public static string GetNextSuggestedItemUid(IEnumerable<string> existingItemUids)
        {
            var i = 1;
            var suggestedItemUid = "BOY_99_" + i;
            while (existingItemUids.Any(x => x.ToUpperInvariant() == suggestedItemUid.ToUpperInvariant()))
            {
                i++;
                suggestedItemUid = "BOY_99_" + i;
            }

            return suggestedItemUid;
        }
    }
}
