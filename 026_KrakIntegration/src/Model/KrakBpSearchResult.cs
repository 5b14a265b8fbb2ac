/*
 * Holds the directory hits of one search. A hit counts as unique only when the list has exactly
 * one entry; UniqueMatch then gives that entry, and null in every other case, including an empty
 * list.
 */
using System.Collections.Generic;

namespace KrakIntegration.Model
{
    /// <summary>The directory hits of one search.</summary>
    public class KrakBpSearchResult
    {
        public KrakBpSearchResult()
        {
            KrakBusinessPartners = new List<KrakBusinesspartner>();
        }

        public List<KrakBusinesspartner> KrakBusinessPartners { get; private set; }

        public KrakBusinesspartner UniqueMatch
        {
            get { return IsUniqueMatch() ? KrakBusinessPartners[0] : null; }
        }

        public bool IsUniqueMatch()
        {
            return KrakBusinessPartners.Count == 1;
        }
    }
}
