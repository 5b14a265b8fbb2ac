/*
 * Carries every input of one search as values fixed in the constructor. These are the root type
 * and search term, a date range, a business partner and an item each with its own keyword filter,
 * and the object types to include. It also holds category folders for items and business partners,
 * plus switches for searching files, searching SAP Business One data, limiting results to the
 * current user's data and including closed and frozen records.
 */
using System;
using System.Collections.Generic;

namespace B1DocumentManager.Model
{
    public class SearchOptions
    {
        /// <summary>
        /// Arguments are stored as passed, and searchString becomes SearchTerm. The private setters
        /// only fix the references: the stored List is the caller's own instance, so adding to it
        /// afterwards changes this object's list as well.
        /// </summary>
        public SearchOptions(RootType searchType, string searchString, DateTime fromDate, DateTime toDate, string businessPartner, KeywordCollection businessPartnerKeywordsFilter, string item, KeywordCollection itemKeywordsFilter, bool searchInFiles, List<string> objectTypesToIncludeInSearch, bool searchInSapBusinessOne, string categoryFolderItem, string categoryFolderBusinessPartner, bool currentUserDataOnly, bool includeClosedAndFrozenData)
        {
            this.SearchType = searchType;
            this.SearchTerm = searchString;
            this.SearchInSapBusinessOne = searchInSapBusinessOne;
            this.CategoryFolderItem = categoryFolderItem;
            this.CategoryFolderBusinessPartner = categoryFolderBusinessPartner;
            this.CurrentUserDataOnly = currentUserDataOnly;
            this.IncludeClosedAndFrozenData = includeClosedAndFrozenData;

            this.FromDate = fromDate;
            this.ToDate = toDate;
            this.BusinessPartner = businessPartner;
            this.BusinessPartnerKeywordsFilter = businessPartnerKeywordsFilter;
            this.Item = item;
            this.ItemKeywordsFilter = itemKeywordsFilter;
            this.SearchInFiles = searchInFiles;
            this.ObjectTypesToIncludeInSearch = objectTypesToIncludeInSearch;
        }

        public bool SearchInSapBusinessOne { get; private set; }
        public RootType SearchType { get; private set; }
        public string SearchTerm { get; private set; }

        public DateTime FromDate { get; private set; }

        public DateTime ToDate { get; private set; }

        public string BusinessPartner { get; private set; }

        public KeywordCollection BusinessPartnerKeywordsFilter { get; private set; }

        public string Item { get; private set; }

        public KeywordCollection ItemKeywordsFilter { get; private set; }

        public bool SearchInFiles { get; private set; }

        public List<string> ObjectTypesToIncludeInSearch { get; private set; }

        public string CategoryFolderItem { get; private set; }

        public string CategoryFolderBusinessPartner { get; private set; }

        public bool CurrentUserDataOnly { get; private set; }

        public bool IncludeClosedAndFrozenData { get; private set; }
    }
}
