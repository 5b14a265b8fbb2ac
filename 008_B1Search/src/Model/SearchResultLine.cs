/*
 * Holds one search hit as four strings and orders hits by TypeString, then ResultString, so that
 * sorting groups results by type; ObjectType and ObjectKey play no part in the order.
 */
using System;

namespace B1Search.Model
{
    public class SearchResultLine : IComparable<SearchResultLine>
    {
        public SearchResultLine(string typeString, string resultString, string objectType, string objectKey)
        {
            TypeString = typeString;
            ResultString = resultString;
            ObjectType = objectType;
            ObjectKey = objectKey;
        }

        public string TypeString { get; internal set; }
        public string ResultString { get; private set; }
        public string ObjectType { get; private set; }
        public string ObjectKey { get; private set; }


        /// <summary>
        /// Both comparisons use string.CompareTo, which is culture-sensitive; other and this
        /// instance's TypeString and ResultString must be non-null or a NullReferenceException is
        /// thrown.
        /// </summary>
        public int CompareTo(SearchResultLine other)
        {
            if (TypeString.CompareTo(other.TypeString) != 0)
                return TypeString.CompareTo(other.TypeString);
            if (ResultString.CompareTo(other.ResultString) == 0)
                return 0;
            return ResultString.CompareTo(other.ResultString);
        }
    }
}
