/*
 * Suggests the first free item UID of the form BOYX_n for a new UDF line.
 */
#region

using System.Collections.Generic;
using System.Linq;

#endregion

namespace ItemPlacementTool.Control
{
    public static class NewUdfItemController
    {
        private const string ItemUidPrefix = "BOYX_";

        public static string GetNextSuggestedItemUid(IEnumerable<string> existingItemUids)
        {
            int counter = 1;
            string suggestedItemUid = string.Concat(ItemUidPrefix, counter);

            // The comparison ignores case, so with existing BOYX_1 and boyx_2 the result is
            // BOYX_3. An empty list gives BOYX_1, and a null entry would throw.
            while (existingItemUids.Any(
                                   x => x.ToUpperInvariant() ==
                                        suggestedItemUid.ToUpperInvariant()))
            {
                counter++;
                suggestedItemUid = string.Concat(ItemUidPrefix, counter);
            }

            return suggestedItemUid;
        }
    }
}
