using System.Collections.Generic;
using System.Linq;

namespace Elderix.Plugin
{
    /// <summary>
    /// Holds at most one entry per event type. Adding an event type that is already present merges
    /// the form types into the existing entry, so Count equals the number of distinct event types.
    /// </summary>
    public class AddonEventFilter
    {
        private readonly List<AddonFilterEntry> _entries;

        public AddonEventFilter()
        {
            _entries = new List<AddonFilterEntry>();

            CatchProgressbarEvent = false;
            CatchStatusbarEvent = false;
        }

        public bool CatchStatusbarEvent { get; set; }

        public bool CatchProgressbarEvent { get; set; }

        /// <summary>
        ///     Method for adding a whole AddonFilterEntry instance to the filter.
        /// </summary>
        /// <param name="entry">The AddonFilterEntry instance that should be added.</param>
        public void Add(AddonFilterEntry entry)
        {
            // The form types are copied into an array to reuse the params overload, so merging
            // follows one code path. An entry with no form types becomes an empty array, which
            // registers the event for any form type.
            var formTypes = new string[entry.FormTypes.Count];

            for (var i = 0; i < entry.FormTypes.Count; i++)
            {
                formTypes[i] = entry.FormTypes[i];
            }

            Add(entry.EventType, formTypes);
        }

        /// <summary>
        ///     Method for creating and adding an AddonFilterEntry instance to the filter.
        /// </summary>
        /// <param name="eventType">The BoEventType for the AddonFilterEntry.</param>
        /// <param name="formTypes">The params that should be/contain the formtypes that should be catched.</param>
        public void Add(SAPbouiCOM.BoEventTypes eventType, params string[] formTypes)
        {
            AddonFilterEntry existing = null;
            var loop = 0;
            var hasMatch = false;
            // This is a linear search that stops at the first entry with the same event type. When
            // the search finds one, "existing" points to that entry. When it finds none,
            // "existing" holds the last entry looked at, but it is only used when hasMatch is
            // true.
            while (!hasMatch && loop < _entries.Count)
            {
                existing = _entries[loop];
                if (existing.EventType == eventType)
                {
                    hasMatch = true;
                }
                else
                {
                    loop++;
                }
            }

            if (hasMatch)
            {
                // Merging follows AddonFilterEntry.Add. An empty formTypes turns the existing
                // entry into one for any form type. A new list for an entry that is already "any
                // form" is ignored.
                existing.Add(formTypes);
            }
            else
            {
                // An empty formTypes creates an entry for any form type. Duplicate and null or
                // empty strings are dropped here too.
                _entries.Add(new AddonFilterEntry(eventType, formTypes));
            }
        }

        /// <summary>
        ///     The count of entries in the filter.
        /// </summary>
        public int Count => _entries.Count;

        /// <summary>
        ///     Gets the AddonFilterEntry for the given index.
        /// </summary>
        /// <param name="index">The index of the entry to be returned.</param>
        /// <returns>Returns the AddonFilterEntry for the given index.</returns>
        public AddonFilterEntry this[int index] => _entries[index];

        /// <summary>
        ///     Resets the filter, i.e. removes all entries from the filter.
        /// </summary>
        public void Reset()
        {
            // Only the entries are cleared. CatchStatusbarEvent and CatchProgressbarEvent keep
            // their values.
            _entries.Clear();
        }
    }
}
