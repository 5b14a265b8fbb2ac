/*
 * Immutable containers that describe one search request and its hits. SearchOptions carries the
 * search term, date range, result cap and notification text, plus a list of SearchObjects. Each
 * SearchObjects entry names an object type, its strict, conditional and advanced filter lists, and
 * flags for lines, current-user data and closed or frozen data. SearchObjectFilter pairs a field
 * with an operation and an optional value, and SearchResult holds one found record. The shown code
 * sets every property only in a constructor, so instances don't change after they are built.
 */
using System;
using System.Collections.Generic;
using Elderix.Utilities;
using SAPbobsCOM;

namespace BusinessObjectSearch.Model
{
    public class SearchResult
    {
        public SearchResult(string objectType, string objectKey, string id, string details, DateTime date)
        {
            this.ObjectType = objectType;
            this.ObjectKey = objectKey;
            this.Id = id;
            this.Details = details;
            this.Date = date;
            
        }
        public string ObjectType { get; private set; }
        public string ObjectKey { get; private set; }
        public string Id { get; private set; }
        public string Details { get; private set; }
        public DateTime Date { get; private set; }
        
    }
    public class SearchOptions
    {
        /// <summary>
        /// The constructor checks nothing: a null list, a FromDate after ToDate or a negative limit
        /// are all kept as given. The list is stored by reference, so later changes the caller
        /// makes to it show through SearchObjects.
        /// </summary>
        public SearchOptions(string searchTerm, List<SearchObjects> searchObjects, DateTime fromDate, DateTime toDate, int searchResultLimit, string notificationDuringSearch)
        {
            this.FromDate = fromDate;
            this.NotificationDuringSearch= notificationDuringSearch;
            this.SearchResultLimit= searchResultLimit;
            this.SearchObjects = searchObjects;
            // SearchTerm is stored as given; each query escapes it where it is placed in the SQL.
            this.SearchTerm = searchTerm;
            this.ToDate = toDate;
        }
        public int SearchResultLimit { get; private set; }
        public DateTime FromDate { get; private set; }
        public List<SearchObjects> SearchObjects { get; private set; }
        public string SearchTerm { get; private set; }
        public DateTime ToDate { get; private set; }
        public string NotificationDuringSearch { get; private set; }

    }
    public class SearchObjectFilter
    {
        /// <summary>
        /// Value defaults to null, so a filter built from only a field and an operation has a null
        /// Value.
        /// </summary>
        public SearchObjectFilter(string field, SearchOperation searchOperation, string value = null)
        {
            this.Field = field;
            this.SearchOperation = searchOperation;
            this.Value = value;
        }
        public string Field { get; private set; }
        public string Value { get; private set; }
        public SearchOperation SearchOperation { get; private set; }
    }
    public class SearchObjects
    {
        /// <summary>
        /// All three filter lists are kept by reference, as passed, with no null check, so callers
        /// must allow for null or empty lists.
        /// </summary>
        public SearchObjects(string objectType, List<SearchObjectFilter> strictFilter, List<SearchObjectFilter> conditionalFilter, List<string> advancedFilter, bool includeLines, bool currentUserDataOnly, bool includeClosedAndFrozenData)
        {
            this.ConditionalFilter = conditionalFilter;
            this.AdvancedFilter = advancedFilter;
            this.StrictFilter = strictFilter;
            this.IncludeLines = includeLines;
            this.ObjectType = objectType;
            this.CurrentUserDataOnly = currentUserDataOnly;
            this.IncludeClosedAndFrozenData = includeClosedAndFrozenData;
        }
        public List<SearchObjectFilter> StrictFilter { get; private set; }
        public bool IncludeLines { get; private set; }
        public bool IncludeClosedAndFrozenData { get; private set; }
        public bool CurrentUserDataOnly { get; private set; }
        public List<SearchObjectFilter> ConditionalFilter { get; private set; }
        public List<string> AdvancedFilter { get; private set; }
        public string ObjectType { get; private set; }
    }
}
