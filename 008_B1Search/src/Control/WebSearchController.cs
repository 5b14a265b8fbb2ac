/*
 * Maps the web search types to public search sites and opens a search there through
 * ExternalLauncher, counting launches in a shared static field. IsWebSearch reports whether a type
 * is one of the four that DoWebSearch handles.
 */
using System;
using B1Search.Model;
using SBO.Businesslogic;
using SBO.UI;
using Translation = B1Search.LRF.Translation;

namespace B1Search.Control
{
    public static class WebSearchController
    {
        /// <summary>
        /// Static, so it accumulates across all callers for the life of the process.
        /// </summary>
        public static int WebSearches;

        /// <summary>
        /// Determines whether the Search Type selected is a web search
        /// </summary>
        public static bool IsWebSearch(SearchType? searchType)
        {
            // Null, and any type outside the four cases below, yields false.
            var isWebSearch = false;

            if (searchType != null)
            {
                switch (searchType)
                {
                    case SearchType.Google:
                    case SearchType.Bing:
                    case SearchType.Wikipedia:
                    case SearchType.Twitter:
                        isWebSearch = true;
                        break;
                }
            }

            return isWebSearch;
        }

        public static void DoWebSearch(SearchType? searchType, string searchString)
        {
            if (searchType != null)
            {
                // Incremented before the switch, so a non-null type with no matching case is
                // counted even though nothing is launched.
                WebSearches++;

                switch (searchType)
                {
                    case SearchType.Google:
                        ExternalLauncher.Run(string.Format("http://www.google.com/search?q={0}", searchString));
                        break;

                    case SearchType.Bing:
                        ExternalLauncher.Run(string.Format("http://www.bing.com/search?q={0}", searchString));
                        break;

                    case SearchType.Wikipedia:
                        ExternalLauncher.Run(string.Format("http://en.wikipedia.org/w/index.php?title=Special%3ASearch&search={0}", searchString));
                        break;

                    case SearchType.Twitter:
                        ExternalLauncher.Run(string.Format("http://twitter.com/#search?q={0}", searchString));
                        break;
                }
            }
        }
    }
}
