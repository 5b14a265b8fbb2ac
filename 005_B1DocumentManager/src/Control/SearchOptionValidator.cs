/*
 * Checks search options before a search and returns false when any rule fails, appending each
 * failure to errors as a bracketed message. A FromDate later than ToDate is only an error when
 * ToDate is set, because DateTime.MinValue means no end date. Since && binds before ||, the
 * options also fail when neither files nor SAP Business One are searched, or when files are not
 * searched and no object type is chosen.
 */
using System;
using B1DocumentManager.LRF;
using B1DocumentManager.Model;

namespace B1DocumentManager.Control
{
    public static class SearchOptionValidator
    {
        public static bool Validate(SearchOptions searchOptions, out string errors)
        {
            var isValid = true;
            errors = String.Empty;
            if (searchOptions.FromDate > searchOptions.ToDate && searchOptions.ToDate != DateTime.MinValue)
            {
                isValid = false;
                errors += String.Format("[{0}] ", Translation.FromDateIsLaterThanToDate);
            }

            if (!searchOptions.SearchInFiles && !searchOptions.SearchInSapBusinessOne || !searchOptions.SearchInFiles &&
                                                                                        searchOptions.ObjectTypesToIncludeInSearch
                                                                                            .Count == 0)
            {
                isValid = false;
                errors += String.Format("[{0}] ", Translation.ChooseAtLeastOneThingToSearchFor);
            }
            return isValid;
        }
    }
}
