/*
 * Wraps a List of selection templates and exposes only enumeration, add, remove and lookup by
 * code. Insertion order is kept, so the controller's load from a query ordered by Name gives name
 * order, while later additions go to the end. Duplicate codes are not rejected.
 */
using System.Collections;
using System.Collections.Generic;
using LetterMerge.Model;

namespace LetterMerge.Model
{
    public class BusinessPartnerSelectionCollection : IEnumerable<BusinessPartnerSelection>
    {
        private readonly List<BusinessPartnerSelection> _innerList;

        public BusinessPartnerSelectionCollection()
        {
            _innerList = new List<BusinessPartnerSelection>();
        }

        public IEnumerator<BusinessPartnerSelection> GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }

        public void Add(BusinessPartnerSelection item)
        {
            _innerList.Add(item);
        }

        /// <summary>
        /// BusinessPartnerSelection does not override Equals, so List.Remove matches by reference
        /// and removes only the first occurrence of that exact object.
        /// </summary>
        public void Remove(BusinessPartnerSelection item)
        {
            _innerList.Remove(item);
        }

        /// <summary>
        /// Linear scan that returns the first item whose Code matches exactly (case-sensitive
        /// string equality), or null if none matches.
        /// </summary>
        public BusinessPartnerSelection GetByCode(string code)
        {
            for (int i = 0; i < _innerList.Count; i++)
            {
                if (_innerList[i].Code == code)
                {
                    return _innerList[i];
                }
            }

            return null;
        }
    }
}
