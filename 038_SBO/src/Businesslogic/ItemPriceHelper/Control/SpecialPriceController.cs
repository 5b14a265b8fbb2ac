/*
 * Resolves special prices for an item, either for a business partner or for a price list, together
 * with the period discounts and volume tiers layered on them. It reads OSPP, SPP1 and SPP2 and
 * caches results in three static dictionaries. The public lookups query on demand and cache misses
 * as null, while FillCache loads all rows up front, each stage reading the cache filled before it.
 * Each layer derives its price from the one below: the period price is the special price less the
 * period discount percent, and the volume price is the period price less the tier percent. List
 * prices come from ItemController, so its caching and exceptions carry over here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SBO.DI;
using SBO.Businesslogic.ItemPriceHelper.Model;

namespace SBO.Businesslogic.ItemPriceHelper.Control {

    public class SpecialPriceController {

        #region Cached records
        /// <summary>
        /// Keyed "cardCode|itemCode", where the card code may be a price list marker such as "*3".
        /// A null value records that no OSPP row exists, so the query is not repeated.
        /// </summary>
        private static Dictionary<string, SpecialPrice> _cachedSpecialPrices;
        /// <summary>
        /// Key shapes depend on who adds the entry: FillCache uses
        /// "cardCode|itemCode|fromDate|toDate", while GetSpecialPricePeriodDiscount uses
        /// "cardCode|itemCode|date|". In both, dates become text through DateTime's
        /// culture-dependent default formatting.
        /// </summary>
        private static Dictionary<string, SpecialPricePeriodDiscount> _cachedSpecialPricePeriodDiscount;
        /// <summary>
        /// Keyed "cardCode|itemCode|periodLineNum|quantity", with the quantity or tier amount
        /// formatted by the current culture; a null value records that no tier applies.
        /// </summary>
        private static Dictionary<string, SpecialPriceVolumenDiscount> _cachedSpecialPriceVolumenDiscount;


        /// <summary>
        /// Clears the cached special prices
        /// </summary>
        public static void ClearCache() {
            // Nulling all three makes each lookup and fill recreate its dictionary, so later calls
            // go back to the database.
            _cachedSpecialPrices = null;
            _cachedSpecialPricePeriodDiscount = null;
            _cachedSpecialPriceVolumenDiscount = null;
        }


        /// <summary>
        /// Fills the cache of special prices
        /// </summary>
        public static void FillCache() {

            // The order matters because period rows look up their special price in the first cache
            // and volume rows look up their period in the second, both by indexer. A row whose
            // parent entry is absent throws KeyNotFoundException.
            FillSpecialPricesCache();
            FillSpecialPricePeriodDiscountCache();
            FillSpecialPriceVolumeDiscountCache();

        }

        /// <summary>
        /// Fills the cache with spesial prices
        /// </summary>
        private static void FillSpecialPricesCache() {
            // Existing entries are kept. A loaded row replaces an entry already cached under the
            // same key, including a cached miss.
            if (_cachedSpecialPrices == null) {
                _cachedSpecialPrices = new Dictionary<string, SpecialPrice>();
            }
            // Loads every OSPP row with no filter, covering both business partner rows and price
            // list rows.
            B1Recordset rsQry = new B1Recordset("SELECT ItemCode, CardCode, Price, Currency, Discount, ListNum, AutoUpdt, EXPAND FROM OSPP");
            while (!rsQry.EoF) {

                string itemCode = rsQry.GetValueAsString("ItemCode");
                string cardCode = rsQry.GetValueAsString("CardCode");
                int priceList = rsQry.GetValueAsInteger("ListNum");
                double discount = rsQry.GetValueAsDouble("Discount");
                double price = rsQry.GetValueAsDouble("Price");
                string currency = rsQry.GetValueAsString("Currency");
                bool autoUpate = rsQry.GetValueAsString("AutoUpdt") == "Y";
                bool expand = rsQry.GetValueAsString("EXPAND") == "Y";

                // This is the same key shape GetSpecialPriceData builds, so a filled entry answers
                // later GetSpecialPrice calls without a query.
                string cacheKey = cardCode + "|" + itemCode;

                double itemPrice;
                double priceBeforeDiscount;

                // List 0 means the price was entered directly, so the undiscounted price is
                // recovered by dividing out the discount: price 90 at discount 10 gives 90 / 0.9 =
                // 100. A discount of 100 divides by zero and yields infinity or NaN, as double
                // division does.
                if (priceList == 0) {
                    priceBeforeDiscount = price / ((100 - discount) / 100);
                } else {
                    // For any other list, the undiscounted price is that list's price from
                    // ItemController, which queries and caches the item and throws
                    // ArgumentException if the code is not in OITM.
                    Item item = ItemController.GetItem(itemCode);
                    itemPrice = item.ItemPrices[priceList].Price;
                    priceBeforeDiscount = itemPrice;
                }

                SpecialPrice specialPrice = new SpecialPrice(cardCode, priceList, discount, price, priceBeforeDiscount, currency, autoUpate, expand);
                _cachedSpecialPrices[cacheKey] = specialPrice;

                rsQry.MoveNext();
            }
            GC.Collect();
        }

        /// <summary>
        /// Fills the cache with special price period discounts
        /// </summary>
        private static void FillSpecialPricePeriodDiscountCache() {
            if (_cachedSpecialPricePeriodDiscount == null) {
                _cachedSpecialPricePeriodDiscount = new Dictionary<string, SpecialPricePeriodDiscount>();
            }
            // Each SPP1 period row is joined to its OSPP parent on item code and card code.
            B1Recordset rsQry = new B1Recordset("SELECT T0.ItemCode, T0.CardCode, T0.LINENUM, T1.Price, T0.Currency, T0.Discount, T0.ListNum, T0.FromDate, T0.ToDate, T0.AutoUpdt, T0.EXPAND FROM SPP1 T0 JOIN OSPP T1 ON T1.ItemCode = T0.ItemCode AND T1.CardCode = T0.CardCode");
            while (!rsQry.EoF) {
                string itemCode = rsQry.GetValueAsString("ItemCode");
                string cardCode = rsQry.GetValueAsString("CardCode");
                int lineNum = rsQry.GetValueAsInteger("LINENUM");
                string currency = rsQry.GetValueAsString("Currency");
                double discount = rsQry.GetValueAsDouble("Discount");
                int priceList = rsQry.GetValueAsInteger("ListNum");
                DateTime fromDate = rsQry.GetValueAsDateTimeEx("FromDate");
                DateTime toDate = rsQry.GetValueAsDateTimeEx("ToDate");
                bool autoUpate = rsQry.GetValueAsString("AutoUpdt") == "Y";
                bool expand = rsQry.GetValueAsString("EXPAND") == "Y";

                // Relies on FillSpecialPricesCache having run; the period price is derived from
                // the cached special price rather than from a column of this row.
                SpecialPrice special = _cachedSpecialPrices[cardCode + "|" + itemCode];

                // Applies the period discount to the special price: 90 less 10 percent gives 81.
                double price = special.Price - (special.Price * discount / 100);

                // fromDate and toDate are turned into text with the current culture, and the
                // volume fill rebuilds this same key to find its parent.
                string cacheKey = cardCode + "|" + itemCode + "|" + fromDate + "|" + toDate;

                double itemPrice;
                if (priceList == 0) {
                    // For list 0 this divides the period discount back out, which returns the
                    // special price: 81 / 0.9 = 90.
                    itemPrice = price / ((100 - discount) / 100);
                } else {
                    itemPrice = ItemController.GetItem(itemCode).ItemPrices[priceList].Price;
                }

                SpecialPricePeriodDiscount specialPricePeriodDiscount = new SpecialPricePeriodDiscount(cardCode, priceList, discount, price, itemPrice, currency, autoUpate, expand, lineNum);
                // Add throws if the key is already present, so filling twice without ClearCache
                // fails here; the special price fill, by contrast, assigns through the indexer.
                _cachedSpecialPricePeriodDiscount.Add(cacheKey, specialPricePeriodDiscount);
                rsQry.MoveNext();
            }
            GC.Collect();
        }

        /// <summary>
        /// Fills the cache with special price volume discounts
        /// </summary>
        private static void FillSpecialPriceVolumeDiscountCache() {
            if (_cachedSpecialPriceVolumenDiscount == null) {
                _cachedSpecialPriceVolumenDiscount = new Dictionary<string, SpecialPriceVolumenDiscount>();
            }
            // Each SPP2 tier is joined to its SPP1 period through SPP1LNum to obtain the period
            // dates needed for the parent key.
            B1Recordset rsQry = new B1Recordset("SELECT T0.ItemCode, T0.CardCode, T0.Amount, T0.Discount, T1.FromDate, T1.ToDate FROM SPP2 T0 JOIN SPP1 T1 ON T1.ItemCode = T0.ItemCode AND T1.CardCode = T0.CardCode AND T0.SPP1LNum = T1.LINENUM");

            while (!rsQry.EoF) {
                string itemCode = rsQry.GetValueAsString("ItemCode");
                string cardCode = rsQry.GetValueAsString("CardCode");
                double amount = rsQry.GetValueAsDouble("Amount");
                double discount = rsQry.GetValueAsDouble("Discount");
                DateTime fromDate = rsQry.GetValueAsDateTimeEx("FromDate");
                DateTime toDate = rsQry.GetValueAsDateTimeEx("ToDate");

                // Relies on the period fill having run, and on the dates being formatted the same
                // way as when that key was built.
                SpecialPricePeriodDiscount special = _cachedSpecialPricePeriodDiscount[cardCode + "|" + itemCode + "|" + fromDate + "|" + toDate];


                // Applies the tier discount on top of the period price: 81 less 10 percent gives
                // 72.9.
                double price = special.Price - (special.Price * (discount / 100));
                // Keyed by tier amount, so GetSpecialPriceVolumeDiscount finds these entries only
                // for a quantity whose text equals a tier amount; other quantities query SPP2.
                string cacheKey = special.BpCardCode + "|" + itemCode + "|" + special.LineNum + "|" + amount;
                SpecialPriceVolumenDiscount specialPriceVolumenDiscount = new SpecialPriceVolumenDiscount(discount, price);
                _cachedSpecialPriceVolumenDiscount.Add(cacheKey, specialPriceVolumenDiscount);
                rsQry.MoveNext();
            }
            GC.Collect();
        }
        #endregion

        /// <summary>
        /// Gets the special price for a BP and item if one is defined
        /// </summary>
        /// <param name="bpCardCode">CardCode of the BP</param>
        /// <param name="itemCode">ItemCode of the item</param>
        /// <returns>Special price or null if not found</returns>
        public static SpecialPrice GetSpecialPrice(string bpCardCode, string itemCode) {
            return GetSpecialPriceData(bpCardCode, itemCode);
        }



        /// <summary>
        /// Gets the special price for a pricelist and item if one is defined
        /// </summary>
        /// <param name="pricelist">List number</param>
        /// <param name="itemCode">ItemCode of the item</param>
        /// <returns>Special price or null if not found</returns>
        public static SpecialPrice GetSpecialPrice(int pricelist, string itemCode) {
            // Price list special prices are stored in OSPP under a card code made of an asterisk
            // and the list number, so list 3 is looked up as "*3".
            return GetSpecialPriceData(String.Format("*{0}", pricelist), itemCode);
        }


        /// <summary>
        /// Gets the special price period discount for a special price, item and date
        /// </summary>
        /// <param name="specialPrice">Special price</param>
        /// <param name="item">Item</param>
        /// <param name="date">Date</param>
        public static SpecialPricePeriodDiscount GetSpecialPricePeriodDiscount(SpecialPrice specialPrice, Item item, DateTime date) {
            if (_cachedSpecialPricePeriodDiscount == null) {
                _cachedSpecialPricePeriodDiscount = new Dictionary<string, SpecialPricePeriodDiscount>();
            }
            // Build cache key
            string cacheKey = specialPrice.BpCardCode + "|" + item.ItemCode + "|" + date + "|";
            if (_cachedSpecialPricePeriodDiscount.ContainsKey(cacheKey)) {
                return _cachedSpecialPricePeriodDiscount[cacheKey];
            } else {
                StringBuilder sbQry = new StringBuilder();
                sbQry.AppendFormat("DECLARE @itemCode AS NVARCHAR(20) ");
                sbQry.AppendFormat("SET @itemcode = N'{0}' ", PrepareAsSqlValue(item.ItemCode));
                sbQry.AppendFormat("DECLARE @cardCode AS NVARCHAR(15) ");
                sbQry.AppendFormat("SET @cardCode = N'{0}' ", PrepareAsSqlValue(specialPrice.BpCardCode));
                sbQry.AppendFormat("DECLARE @date AS VARCHAR(100) ");
                // Formatted as yyyyMMdd with the invariant culture, so the literal does not depend
                // on the current culture.
                sbQry.AppendFormat("SET @date = '{0}' ", date.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture));
                sbQry.AppendFormat("SELECT ");                
                sbQry.AppendFormat("T0.LINENUM, ");
                sbQry.AppendFormat("T0.AutoUpdt, ");
                sbQry.AppendFormat("T0.ListNum, ");
                sbQry.AppendFormat("T0.Currency, ");
                sbQry.AppendFormat("T0.Discount, ");
                sbQry.AppendFormat("T0.Expand, ");
                sbQry.AppendFormat("T0.FromDate ");
                sbQry.AppendFormat("FROM SPP1 T0 ");
                sbQry.AppendFormat("WHERE T0.CardCode = @cardCode ");
                sbQry.AppendFormat("AND T0.ItemCode = @itemCode ");
                // A period matches when the date lies between its FromDate and ToDate inclusive,
                // or on or after its FromDate when ToDate is empty.
                sbQry.AppendFormat("AND (@date BETWEEN T0.FromDate AND T0.ToDate OR (@date >= T0.FromDate AND T0.ToDate IS NULL)) ");

                B1Recordset rsQry = new B1Recordset(sbQry.ToString());
                if (rsQry.RecordCount == 0) {
                    GC.Collect();
                    // Place in cache that the special price does not have a discount
                    _cachedSpecialPricePeriodDiscount.Add(cacheKey, null);
                    return null;
                }
                else {
                    // The query has no ORDER BY, so when several periods overlap the date, the
                    // values come from whichever row the recordset is positioned on first.
                    string bpCardCode = specialPrice.BpCardCode;
                    int priceList = rsQry.GetValueAsInteger("ListNum");
                    double discount = rsQry.GetValueAsDouble("Discount");
                    // Uses the same derivation as the fill: a special price of 90 with a period
                    // discount of 10 gives 81.
                    double price = specialPrice.Price - (specialPrice.Price * discount / 100);
                    string currency = rsQry.GetValueAsString("Currency");
                    bool autoUpate = rsQry.GetValueAsString("AutoUpdt") == "Y";
                    bool expand = rsQry.GetValueAsString("Expand") == "Y";
                    int lineNum = rsQry.GetValueAsInteger("LINENUM");

                    double itemPrice;
                        if (priceList == 0) {
                            itemPrice = price / ((100 - discount) / 100);
                        } else {
                            // Reads the list price from the Item passed in rather than fetching it
                            // through ItemController.
                            itemPrice = item.ItemPrices[priceList].Price;
                        }

                        SpecialPricePeriodDiscount specialPricePeriodDiscount = new SpecialPricePeriodDiscount(bpCardCode, priceList, discount, price, itemPrice, currency, autoUpate, expand, lineNum);
                        _cachedSpecialPricePeriodDiscount.Add(cacheKey, specialPricePeriodDiscount);
                    return specialPricePeriodDiscount;
                }
            }
        }



        /// <summary>
        /// Gets the special price volume discount for a special price period discount, item, quantity
        /// </summary>
        /// <param name="specialPricePeriodDiscount">SpecialPricePeriodDiscount</param>
        /// <param name="item">Item</param>
        /// <param name="quantity">Quantity</param>
        public static SpecialPriceVolumenDiscount GetSpecialPriceVolumeDiscount(SpecialPricePeriodDiscount specialPricePeriodDiscount, Item item, double quantity) {
            if (_cachedSpecialPriceVolumenDiscount == null) {
                _cachedSpecialPriceVolumenDiscount = new Dictionary<string, SpecialPriceVolumenDiscount>();
            }
            // Build cache key
            string cacheKey = specialPricePeriodDiscount.BpCardCode + "|" + item.ItemCode + "|" + specialPricePeriodDiscount.LineNum + "|" + quantity;
            if (_cachedSpecialPriceVolumenDiscount.ContainsKey(cacheKey)) {
                return _cachedSpecialPriceVolumenDiscount[cacheKey];
            }
            StringBuilder sbQry = new StringBuilder();
            sbQry.AppendFormat("DECLARE @itemCode AS NVARCHAR(20) ");
            sbQry.AppendFormat("SET @itemcode = N'{0}' ", PrepareAsSqlValue(item.ItemCode));
            sbQry.AppendFormat("DECLARE @cardCode AS NVARCHAR(15) ");
            sbQry.AppendFormat("SET @cardCode = N'{0}' ", PrepareAsSqlValue(specialPricePeriodDiscount.BpCardCode));
            sbQry.AppendFormat("DECLARE @quantity AS NUMERIC(19,6) ");
            // Invariant formatting keeps a decimal point in the SQL literal whatever the current
            // culture, so 2.5 is never written as 2,5.
            sbQry.AppendFormat("SET @quantity = {0} ", quantity.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sbQry.AppendFormat("DECLARE @ssp1LineNum AS INT ");
            sbQry.AppendFormat("SET @ssp1LineNum = {0} ", specialPricePeriodDiscount.LineNum);
            sbQry.AppendFormat("SELECT TOP 1 ");
            sbQry.AppendFormat("T0.Discount ");
            sbQry.AppendFormat("FROM SPP2 T0 ");
            sbQry.AppendFormat("WHERE T0.ItemCode = @itemCode ");
            sbQry.AppendFormat("AND T0.CardCode = @cardCode ");
            sbQry.AppendFormat("AND T0.SPP1LNum = @ssp1LineNum ");
            sbQry.AppendFormat("AND T0.Amount <= @quantity ");
            // Selects the largest tier amount not above the quantity: with tiers at 10 and 50, a
            // quantity of 30 uses the tier at 10, and a quantity of 5 matches none.
            sbQry.AppendFormat("ORDER BY T0.Amount DESC ");

            B1Recordset rsQry = new B1Recordset(sbQry.ToString());

            if (rsQry.RecordCount == 0) {
                GC.Collect();
                // Place in cache that the special price does not have a discount
                _cachedSpecialPriceVolumenDiscount.Add(cacheKey, null);
                return null;
            }

            double discount = rsQry.GetValueAsDouble("Discount");
            // Applies the tier discount to the period price: 81 less 10 percent gives 72.9.
            double price = specialPricePeriodDiscount.Price - (specialPricePeriodDiscount.Price * (discount / 100));
            SpecialPriceVolumenDiscount specialPriceVolumenDiscount = new SpecialPriceVolumenDiscount(discount, price);
            _cachedSpecialPriceVolumenDiscount.Add(cacheKey, specialPriceVolumenDiscount);
            return specialPriceVolumenDiscount;
        }

        /// <summary>
        /// Gets the special price for a given item and card code/pricelist
        /// </summary>
        private static SpecialPrice GetSpecialPriceData(string codeForCardCodeField, string itemCode) {
            if (_cachedSpecialPrices == null) {
                _cachedSpecialPrices = new Dictionary<string, SpecialPrice>();
            }
            // Build cache key
            string cacheKey = codeForCardCodeField + "|" + itemCode;
            if (_cachedSpecialPrices.ContainsKey(cacheKey)) {
                return _cachedSpecialPrices[cacheKey];
            }
            else {
                StringBuilder sbQry = new StringBuilder();
                sbQry.Append("DECLARE @itemCode AS NVARCHAR(20) "); 
                sbQry.AppendFormat("SET @itemcode = N'{0}' ", PrepareAsSqlValue(itemCode));
                sbQry.Append("DECLARE @cardCode AS NVARCHAR(15) ");
                sbQry.AppendFormat("SET @cardCode = N'{0}' ", PrepareAsSqlValue(codeForCardCodeField));
                sbQry.Append("SELECT ");
                sbQry.Append("T0.Price, ");
                sbQry.Append("T0.Currency, ");
                sbQry.Append("T0.Discount, ");
                sbQry.Append("T0.ListNum, ");
                sbQry.Append("T0.AutoUpdt, ");
                sbQry.Append("T0.EXPAND ");
                sbQry.AppendFormat("FROM {0} T0 ", "OSPP");
                sbQry.Append("WHERE T0.CardCode = @cardCode ");
                sbQry.Append("AND T0.ItemCode = @itemCode");
                
                B1Recordset rsQry = new B1Recordset(sbQry.ToString());
                if (rsQry.RecordCount == 0) {
                    GC.Collect();
                    // Place in cache that the item does not exist
                    _cachedSpecialPrices.Add(cacheKey, null);
                    return null;
                }
                else {
                    // When several rows match, only the first one read is used.
                    int priceList = rsQry.GetValueAsInteger("ListNum");
                    double discount = rsQry.GetValueAsDouble("Discount");
                    double price = rsQry.GetValueAsDouble("Price");
                    string currency = rsQry.GetValueAsString("Currency");
                    bool autoUpate = rsQry.GetValueAsString("AutoUpdt") == "Y";
                    bool expand = rsQry.GetValueAsString("EXPAND") == "Y";

                    double itemPrice;
                    // For list 0 the discount is divided back out: price 90 at discount 10 gives
                    // 100.
                    if (priceList == 0) {
                        itemPrice = price / ((100 - discount) / 100);
                    } else {
                        // For a non-zero list, an unknown item code throws ArgumentException from
                        // ItemController, and nothing is cached for this key.
                        itemPrice = ItemController.GetItem(itemCode).ItemPrices[priceList].Price;
                    }

                    GC.Collect();
                    SpecialPrice specialPrice = new SpecialPrice(codeForCardCodeField, priceList, discount, price, itemPrice, currency, autoUpate, expand);
                    _cachedSpecialPrices.Add(cacheKey, specialPrice);
                    return specialPrice;
                }
            }
        }

        /// <summary>
        /// Uses the same quote doubling as ItemController; each value escaped here is placed inside
        /// a quoted literal.
        /// </summary>
        private static string PrepareAsSqlValue(string stringToPrepare) {
            return stringToPrepare.Replace("'", "''");
        }
    }

}
