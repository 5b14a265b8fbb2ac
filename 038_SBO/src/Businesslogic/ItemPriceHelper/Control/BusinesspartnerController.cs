/*
 * Looks up a business partner's price list, discount object and discount relation in OCRD by card
 * code and wraps them in a BusinessPartner. Results are cached per card code in a static
 * dictionary, so repeated calls return the same instance without querying again until ClearCache
 * empties the cache.
 */
using System;
using System.Collections.Generic;
using SBO.DI;
using SBO.UI;
using SBO.Businesslogic.ItemPriceHelper.Model;

namespace SBO.Businesslogic.ItemPriceHelper.Control {
    /// <summary>
    /// Controller for businesspartners
    /// </summary>
    public static class BusinessPartnerController {
        #region Caching

        /// <summary>
        /// Null until the first lookup and again after ClearCache. Keys use the default ordinal
        /// string comparer, so card codes that differ only in case are cached separately.
        /// </summary>
        private static Dictionary<string, BusinessPartner> _cachedBusinesspartners;

        /// <summary>
        /// Cear cache
        /// </summary>
        public static void ClearCache() {
            // Dropping the dictionary discards every entry; the next GetBusinessPartner call
            // creates a new one and queries the database again.
            _cachedBusinesspartners = null;
        }

        /// <summary>
        /// Get Businesspartner with more detail
        /// </summary>
        /// <param name="bpCardCode"></param>
        /// <returns></returns>
        public static BusinessPartner GetBusinessPartner(string bpCardCode) {
            if (string.IsNullOrEmpty(bpCardCode))
                throw new ArgumentException("bpCardCode was null or empty string");

            if (_cachedBusinesspartners == null)
                _cachedBusinesspartners = new Dictionary<string, BusinessPartner>();

            // A hit returns the same object that earlier calls received.
            if (_cachedBusinesspartners.ContainsKey(bpCardCode))
                return _cachedBusinesspartners[bpCardCode];

            // PrepareAsSqlValue doubles single quotes before the code is embedded, so A'B becomes
            // A''B.
            var rs = new B1Recordset(@"DECLARE @cardCode AS NVARCHAR(15) SET @cardCode = N'" + PrepareAsSqlValue(bpCardCode) + "' " +
                                     "SELECT TOP 1 T0.ListNum, T0.DscntObjct, T0.DscntRel " +
                                     "FROM OCRD T0 WHERE T0.CardCode = @cardCode ");

            // A missing partner throws and caches nothing, so a later call with the same code
            // queries again.
            if (rs.RecordCount == 0) {
                GC.Collect();
                throw new ArgumentException(string.Format("BusinessPartner with CardCode: {0} was not found",
                    bpCardCode));
            }

            var pricelist = rs.GetValueAsInteger("ListNum");
            var discountAbsolute = rs.GetValueAsString("DscntRel");

            // The integer is cast straight to the enum, so a number the enum does not name is
            // still accepted.
            var discountGroupObject = (DiscountGroupObject)rs.GetValueAsInteger("DscntObjct");

            GC.Collect();

            var bp = new BusinessPartner(bpCardCode, pricelist, discountGroupObject, discountAbsolute);
            _cachedBusinesspartners.Add(bpCardCode, bp);

            return bp;
        }

        private static string PrepareAsSqlValue(string stringToPrepare) {
            return stringToPrepare.Replace("'", "''");
        }

        #endregion
    }
}
