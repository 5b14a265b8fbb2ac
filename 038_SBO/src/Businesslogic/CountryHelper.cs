/*
 * Caches the country table as a dictionary keyed by upper-cased code. The first GetCountries call
 * queries the database, and later calls return that same dictionary until Refresh replaces it.
 * Both lookup methods upper-case the requested code before searching.
 */
using System.Collections.Generic;
using SBO.DI;

namespace SBO.Businesslogic
{
    public static class CountryHelper
    {
        private static Dictionary<string, B1Country> _cachedCountries;

        public static Dictionary<string, B1Country> GetCountries()
        {
            return _cachedCountries ?? (_cachedCountries = GetFromDatabase());
        }

        public static void Refresh()
        {
            _cachedCountries = GetFromDatabase();
        }

        public static string GetNameFromCode(string code)
        {
            var result = GetB1CountryFromCode(code);
            return result == null ? null : result.Name;
        }

        public static B1Country GetB1CountryFromCode(string code)
        {
            var countries = GetCountries();
            // The lookup ignores case only because both sides are upper-cased, so "de" finds key
            // "DE"; a null code throws.
            return !countries.ContainsKey(code.ToUpperInvariant()) ? null : countries[code.ToUpperInvariant()];
        }

        private static Dictionary<string, B1Country> GetFromDatabase()
        {
            var recordset = new B1Recordset(string.Format("SELECT Code, Name, IsEC, AddrFormat, TaxIdDigts FROM {0}", "OCRY"));
            var cachedCountries = new Dictionary<string, B1Country>();

            while (!recordset.EoF)
            {
                // Add throws ArgumentException if two rows share a code after upper-casing, while
                // the B1Country keeps the code in its stored case.
                cachedCountries.Add(recordset.GetValueAsString("Code").ToUpperInvariant(), new B1Country(recordset.GetValueAsString("Code"), recordset.GetValueAsString("Name"), recordset.GetValueAsString("IsEC") == "Y", recordset.GetValueAsInteger("AddrFormat"), recordset.GetValueAsInteger("TaxIdDigts")));
                recordset.MoveNext();
            }
            System.GC.Collect();
            return cachedCountries;
        }
    }
}
