/*
 * Serves currency codes read from the OCRN table through a static list that is loaded on the first
 * GetCurrencies call and reused until Refresh reloads it. GetCurrencyFromString searches that
 * cached list, while the local and system currency getters build a new B1Currency from company
 * info on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.DI;

namespace SBO.Businesslogic
{
    public class Currencies
    {
        /// <summary>
        /// Null until the first load, then shared by every caller.
        /// </summary>
        private static List<B1Currency> _cachedCurrencies; 
        public static List<B1Currency> GetCurrencies()
        {
            if (_cachedCurrencies != null)
            {
                return _cachedCurrencies;
            }
            else
            {
                _cachedCurrencies = GetFromDatabase();
                return _cachedCurrencies;
            }
        }

        private static List<B1Currency> GetFromDatabase()
        {
            var _l = new List<B1Currency>(); 
            var rs = new B1Recordset("SELECT CurrCode FROM OCRN");

            while (!rs.EoF)
            {
                _l.Add(new B1Currency(rs.GetValueAsString("CurrCode")));
                rs.MoveNext();
            }

            GC.Collect();
            return _l;
        }

        public static B1Currency GetCurrencyFromString(string inputString)
        {
            var enumerable = GetCurrencies(); 
            // Picks the first code, in the order the table returned them, that appears anywhere
            // inside the upper-cased input, so "100 eur" matches EUR; if one code is contained in
            // another, whichever comes first in the list wins.
            var match = enumerable.FirstOrDefault(currency  => inputString.ToUpperInvariant()
                .Contains(currency.CurrencyCode.ToUpperInvariant()));   
            
            if (match == null)
            {
                throw new ArgumentException("Unknown currency.", "inputString");
            }

            return match;
        }

        /// <summary>
        /// Refreshes the list of currencies contained in dbase. 
        /// </summary>
        public static void Refresh()
        {
            _cachedCurrencies = GetFromDatabase();
        }

        public static B1Currency GetLocalCurrency()
        {
            return new B1Currency(B1CompanyInfo.GetCompanyInfo().LocalCurrency); 
        }

        public static B1Currency GetSystemCurrency()
        {
            return new B1Currency(B1CompanyInfo.GetCompanyInfo().SystemCurrency);
        }
    }

}
