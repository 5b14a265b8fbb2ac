/*
 * A list of SubModule items that can flag an item as special while adding it, and finds an item by
 * Uid, returning the first match or null when none matches.
 */
using System.Collections.Generic;

namespace Config.Model
{
    public class SubModuleCollection : List<SubModule>
    {
        public void AddSpecial(SubModule item)
        {
            item.SpecialModule = true;

            Add(item);
        }

        public SubModule GetByUid(string uid)
        {
            for (int i = 0; i < Count; i++)
            {
                SubModule item = this[i];

                if (item.Uid == uid)
                {
                    return item;
                }
            }

            return null;
        }
    }
}
