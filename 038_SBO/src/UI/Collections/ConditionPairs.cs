/*
 * A string-to-string dictionary whose indexer, Add and Remove hide the base members with new and
 * only forward to them. Calls made through a Dictionary-typed reference reach the base members
 * directly.
 */
using System.Collections.Generic;

namespace SBO.UI.Collections
{
    public class ConditionPairs : Dictionary<string, string>
    {
        public new string this[string alias]
        {
            get
            {
                return base[alias];
            }
            set
            {
                base[alias] = value;
            }
        }

        public new void Add(string alias, string value)
        {
            base.Add(alias, value);
        }

        public new void Remove(string alias)
        {
            base.Remove(alias);
        }
    }
}
