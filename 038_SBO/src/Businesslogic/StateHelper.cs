/*
 * Loads every state row (Code, Name, Country) into a static cache and answers lookups from it. The
 * cache is filled on first use, and Refresh replaces it. Code and Country are upper-cased on load
 * and the inputs are upper-cased when compared, so lookups ignore case; Name keeps its stored
 * casing.
 */
using System.Collections.Generic;
using System.Linq;
using SBO.DI;

namespace SBO.Businesslogic
{
    public static class StateHelper
    {
        /// <summary>
        /// Null until the first GetStates() or Refresh call; after that, every lookup filters this
        /// list.
        /// </summary>
        private static List<State> _cachedStates;

        public static List<State> GetStates(string country)
        {
            return GetStates().Where(state => state.Country.ToUpperInvariant() == country.ToUpperInvariant()).ToList();
        }

        public static State GetState(string country, string stateCode)
        {
            if (string.IsNullOrEmpty(country) || string.IsNullOrEmpty(stateCode))
            {
                return null;
            }
            // Returns the first match, or null when the country has no state with that code. For
            // example, ("us", "ny") matches a row loaded as "US"/"NY".
            return GetStates(country).Where(state => state.Code.ToUpperInvariant() == stateCode.ToUpperInvariant()).FirstOrDefault();
        }

        public static List<State> GetStates()
        {
            // Returns the cached list itself rather than a copy, so a caller that changes it also
            // changes what later lookups see.
            return _cachedStates ?? (_cachedStates = GetFromDatabase());
        }

        public static void Refresh()
        {
            _cachedStates = GetFromDatabase();
        }

        private static List<State> GetFromDatabase()
        {
            var result = new List<State>();
            var recordSet = new B1Recordset("SELECT Code, Name, Country FROM OCST");
            while (!recordSet.EoF)
            {
                result.Add(new State(recordSet.GetValueAsString("Code").ToUpperInvariant(), recordSet.GetValueAsString("Name"), recordSet.GetValueAsString("Country").ToUpperInvariant()));
                recordSet.MoveNext();
            }
            return result;
        }
    }
}
