/*
 * Collects the events and forms the add-on wants to receive and sends them to the SAP Business One
 * UI API as one XML filter document. It can also edit the application's live filter in place. An
 * instance keeps at most one AddonFilterEntry per event type and merges repeated Add calls into
 * the existing entry. ApplyToSap then hands the application a whole filter built from what was
 * collected. The two static methods bypass the instance list: they read the current filter from
 * the application, change one event type and write it back only when something changed. An event
 * type with no form types means all forms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SAPbouiCOM;
namespace SBO.QuariFen {

    /// <summary>
    /// Represents the event filters in the add-on
    /// </summary>
    public class AddonEventFilter {
        /// <summary>
        /// The event filter entries
        /// </summary>
        private readonly List<AddonFilterEntry> _entries;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddonEventFilter"/> class.
        /// </summary>
		public AddonEventFilter() {
			// One entry per event type; both Add overloads keep this by searching before
			// inserting.
			_entries = new List<AddonFilterEntry>();

			CatchProgressbarEvent = false;
			CatchStatusbarEvent = false;
		}

        /// <summary>
        /// Adds the specified entry.
        /// </summary>
        /// <param name="entry">The entry.</param>
        public void Add(AddonFilterEntry entry) {
            // Copies the entry's form list into an array and passes it through the params
            // overload. The ids are merged into any existing entry for that event type, and the
            // entry object itself is never stored. An entry with no form types therefore turns an
            // existing entry into an all-forms one.
            var formTypes = new string[entry.FormTypes.Count];
            for (int i = 0; i < entry.FormTypes.Count; i++) {
                formTypes[i] = entry.FormTypes[i];
            }
            Add(entry.EventType, formTypes);
        }

        /// <summary>
        /// Adds the specified event type.
        /// </summary>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="formTypes">The form types.</param>
        public void Add(BoEventTypes eventType, params string[] formTypes) {
            AddonFilterEntry entry = null;
            int index = 0;
            var found = false;
            // Linear search by event type; when a match is found, entry holds it and the loop
            // stops.
            while (!found && index < _entries.Count) {
                entry = _entries[index];
                if (entry.EventType == eventType) {
                    found = true;
                }
                else {
                    index++;
                }
            }

            if (found) {
                // Merging follows AddonFilterEntry.Add: an empty formTypes switches the entry to
                // all forms, and ids added to an all-forms entry are dropped.
                entry.Add(formTypes);
            }
            else {
                // A new event type given no form types becomes an all-forms entry.
                _entries.Add(new AddonFilterEntry(eventType, formTypes));
            }
        }

        /// <summary>
        /// Gets the <see cref="SBO.QuariFen.AddonFilterEntry"/> at the specified index.
        /// </summary>
        public AddonFilterEntry this[int index] {
            get { return _entries[index]; }
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public int Count {
            get { return _entries.Count; }
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset() {
            _entries.Clear();
        }

        /// <summary>
        /// Gets a value indicating whether the statusbar event is to be caught.
        /// </summary>
        /// <value>
        ///   <c>true</c> if statusbar event is to be caught; otherwise, <c>false</c>.
        /// </value>
        public bool CatchStatusbarEvent { get; set; }

        /// <summary>
        /// Gets a value indicating whether the progressbar event is to be caught.
        /// </summary>
        /// <value>
        ///   <c>true</c> if progressbar event is to be caught; otherwise, <c>false</c>.
        /// </value>
        public bool CatchProgressbarEvent { get; set; }

        /// <summary>
        /// Applies to sap.
        /// </summary>
        public void ApplyToSap() {
            // Writes one event element per entry, with the type attribute set to the enum's
            // integer value. For example, an entry holding form types 139 and 140 gets a forms
            // element with two form children whose form_id values are 139 and 140.
            var data = new StringBuilder();
            data.AppendFormat("<?xml version=\"1.0\" encoding=\"utf-16\"?><filter><events>");
            foreach (var entry in _entries) {
                data.AppendFormat("<event type=\"{0}\">", Convert.ToInt32(entry.EventType));
                data.AppendFormat("<forms>");
                if (entry.FormTypes.Count > 0) {
                    foreach (var formType in entry.FormTypes) {
                        data.AppendFormat("<form form_id=\"{0}\"/>", formType);
                    }
                }
                else {
                    // An empty list stands for all forms and is written as the single ALL_FORMS
                    // form id.
                    data.AppendFormat("<form form_id=\"ALL_FORMS\"/>");
                }
                data.AppendFormat("</forms>");
                data.AppendFormat("</event>");
            }
            data.AppendFormat("</events></filter>");

            // The filter document is passed to SetFilter as a whole. This differs from the static
            // methods below, which edit the filter the application already has.
            EventFilters filters = new EventFilters();
            filters.LoadFromXML(data.ToString());
            SBO.UI.Connection.SboApplication.SetFilter(filters);
        }

        /// <summary>
        /// Adds to current event filter.
        /// </summary>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="formTypes">The form types.</param>
        public static void AddToCurrentEventFilter(BoEventTypes eventType, params string[] formTypes) {
            // Works on the application's current filter, not on any instance list, so other event
            // types already set there are kept as they are.
            EventFilters eventFilter = SBO.UI.Connection.SboApplication.GetFilter();
            EventFilter filter = null;
            //See if event type allready have filter
            for (var i = 0; i < eventFilter.Count; i++) {
                EventFilter tempFilter = eventFilter.Item(i);
                if (tempFilter.EventType == eventType) {
                    filter = tempFilter;
                    break;
                }
            }
            //Add new if no filter allready existing
            var addedNewFormType = false;
            // A newly added event type counts as a change even with no form types, which leaves it
            // covering all forms.
            if (filter == null) {
                filter = eventFilter.Add(eventType);
                addedNewFormType = true;
            }
            else if (filter.Count == 0) {
                //Existing filter already covers all forms
                return;
            }
            // Collects the form ids already present so that only missing ones are added. For
            // example, with 139 present, adding 139 and 140 adds just 140.
            var formTypesNeeded = new List<string>();
            for (var i = 0; i < filter.Count; i++) {
                formTypesNeeded.Add(filter.Item(i).StringValue);
            }

            foreach (var formTypeToAdd in formTypes) {
                if (!formTypesNeeded.Contains(formTypeToAdd)) {
                    filter.AddEx(formTypeToAdd);
                    addedNewFormType = true;
                }
            }

            // SetFilter runs only when something was added, so repeating a call with the same
            // forms does not reapply the filter.
            if (addedNewFormType) {
                SBO.UI.Connection.SboApplication.SetFilter(eventFilter);
            }
        }


        /// <summary>
        /// Removes from current event filter.
        /// </summary>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="formTypes">The form types.</param>

		public static void RemoveFromCurrentEventFilter(BoEventTypes eventType, params string[] formTypes) {
            // Same lookup as AddToCurrentEventFilter; an event type missing from the live filter
            // leaves nothing to remove.
            EventFilters eventFilter = SBO.UI.Connection.SboApplication.GetFilter();
            EventFilter filter = null;
            //See if event type allready have filter
            for (var i = 0; i < eventFilter.Count; i++) {
                EventFilter tempFilter = eventFilter.Item(i);
                if (tempFilter.EventType == eventType) {
                    filter = tempFilter;
                    break;
                }
            }
            if (filter == null) {
                return;
            }

            var formTypesInFilter = new List<string>();
            for (var i = 0; i < filter.Count; i++) {
                formTypesInFilter.Add(filter.Item(i).StringValue);
            }

            var removedFormType = false;
            foreach (var formTypeToRemove in formTypes) {
                if (formTypesInFilter.Contains(formTypeToRemove)) {
                    filter.RemoveEx(formTypeToRemove);
                    // When the last form id is gone, the whole event type is removed. An event
                    // type with zero form ids is treated as covering all forms, so leaving it
                    // would widen the filter instead of narrowing it.
                    if (filter.Count == 0) {
                        eventFilter.Remove(eventType);
                    }
                    removedFormType = true;
                }
            }

            // The filter is written back only after at least one form id was actually removed.
            if (removedFormType) {
                SBO.UI.Connection.SboApplication.SetFilter(eventFilter);
            }
        }
    }
}
