/*
 * Holds the filter request for one event type: either a list of distinct, non-empty form type ids
 * or, when given none, all forms. The constructor and Add both skip null, empty and duplicate ids.
 * Add widens the entry to all forms when called with an empty array. AddonEventFilter reads
 * EventType and FormTypes to build its XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;

namespace SBO.QuariFen {
    /// <summary>
    /// Represents a single event filter entry in addon
    /// </summary>
    public class AddonFilterEntry {
        /// <summary>
        /// The event type
        /// </summary>
        private readonly BoEventTypes _eventType;
        /// <summary>
        /// The form types
        /// </summary>
        private readonly List<string> _formTypes;
        /// <summary>
        /// Determines whether to use specific or all forms
        /// </summary>
        private bool _useSpecific;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddonFilterEntry"/> class.
        /// </summary>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="formTypes">The form types.</param>
        public AddonFilterEntry(BoEventTypes eventType, params string[] formTypes) {
            _eventType = eventType;
            _formTypes = new List<string>();
            // No ids at all selects all forms. Ids that are all null or empty still make a
            // specific entry, but its list stays empty, which AddonEventFilter then writes as all
            // forms.
            if (formTypes.Length == 0) {
                _useSpecific = false;
            }
            else {
                _useSpecific = true;
                // The Where runs lazily, so Contains sees ids added earlier in this same loop. For
                // example, A, A and an empty string end up as the single id A.
                foreach (var formType in formTypes.Where(formType => !string.IsNullOrEmpty(formType) && !_formTypes.Contains(formType))) {
                    _formTypes.Add(formType);
                }
            }
        }

        /// <summary>
        /// Adds the specified form types.
        /// </summary>
        /// <param name="formTypes">The form types.</param>
        public void Add(string[] formTypes) {
            // An empty array widens the entry to all forms and drops its ids. Later calls cannot
            // narrow it again, because the specific flag stays false.
            if (formTypes.Length == 0) {
                _useSpecific = false;
                _formTypes.Clear();
                return;
            }
            //Only add form types when this is an entry with form types
            if (_useSpecific) {
                foreach (var formType in formTypes.Where(formType => !string.IsNullOrEmpty(formType) && !_formTypes.Contains(formType))) {
                    _formTypes.Add(formType);
                }
            }
        }


        /// <summary>
        /// Gets the type of the event.
        /// </summary>
        /// <value>The type of the event.</value>
        public BoEventTypes EventType {
            get { return _eventType; }
        }

        /// <summary>
        /// Gets the form types.
        /// </summary>
        /// <value>The form types.</value>
        public List<string> FormTypes {
            // Returns the live list, so a caller that changes it changes this entry directly,
            // without the duplicate and empty checks.
            get { return _formTypes; }
        }

        /// <summary>
        /// Converts to string representation.
        /// </summary>
        /// <returns>A <see cref="System.String"/>.</returns>
        public override string ToString() {
            try {
                return string.Format("{0} - ({1} FormTypes)", _eventType, _formTypes.Count);
            }
            catch {
                return base.ToString();
            }
        }
    }
}
