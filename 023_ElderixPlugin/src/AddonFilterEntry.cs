using System;
using System.Collections.Generic;
using System.Linq;

namespace Elderix.Plugin
{
    /// <summary>
    /// Links one event type to the form types it applies to. _useSpecific false means "any form
    /// type", and in that case _formTypes is always empty.
    /// </summary>
    public class AddonFilterEntry
    {
        private readonly SAPbouiCOM.BoEventTypes _eventType;
        private readonly List<string> _formTypes;
        private bool _useSpecific;

        /// <summary>
        ///     Constructor setting required fields.
        /// </summary>
        /// <param name="eventType">The BoEventType that should be registered.</param>
        /// <param name="formTypes">
        ///     The form types that should be catched. If none are specified then the
        ///     AddonFilter will react on any form type.
        /// </param>
        public AddonFilterEntry(SAPbouiCOM.BoEventTypes eventType, params string[] formTypes)
        {
            _eventType = eventType;
            _formTypes = new List<string>();

            // No form types given means the entry applies to any form type.
            if (formTypes.Length == 0)
            {
                _useSpecific = false;
                return;
            }

            _useSpecific = true;

            // Null or empty strings and repeats are skipped. For example, ("139", "", "139",
            // "142") stores two form types.
            foreach (var formType in formTypes.Where(formType => !string.IsNullOrEmpty(formType) && !_formTypes.Contains(formType)))
            {
                _formTypes.Add(formType);
            }
        }

        /// <summary>
        ///     The eventtype of the FilterEntry.
        /// </summary>
        public SAPbouiCOM.BoEventTypes EventType => _eventType;

        /// <summary>
        ///     The formtypes that the entry should react upon.
        /// </summary>
        public List<string> FormTypes => _formTypes;

        /// <summary>
        ///     Method that adds formtypes to the entry.
        /// </summary>
        /// <param name="formTypes">The formtypes that should be added.</param>
        public void Add(string[] formTypes)
        {
            // An empty list widens the entry to any form type and drops the stored ones. Narrowing
            // it again later is not possible through Add.
            if (formTypes.Length == 0)
            {
                _useSpecific = false;
                _formTypes.Clear();
                return;
            }

            // An entry that already applies to any form type stays that way. Adding specific form
            // types to it has no effect.
            if (!_useSpecific)
            {
                return;
            }

            // Null or empty strings and form types already stored are skipped, so the list holds
            // no duplicates.
            foreach (var formType in formTypes.Where(formType => !string.IsNullOrEmpty(formType) && !_formTypes.Contains(formType)))
            {
                _formTypes.Add(formType);
            }
        }

        /// <summary>
        ///     Override of the ToString() method, which returns a string version of this entry.
        /// </summary>
        /// <returns>Returns a string representation of this entry.</returns>
        public override string ToString()
        {
            try
            {
                // This produces text like "<event type> - (2 FormTypes)". The count is 0 for an
                // entry that applies to any form type.
                return string.Format("{0} - ({1} FormTypes)", _eventType, _formTypes.Count);
            }
            catch
            {
                return base.ToString();
            }
        }
    }
}
