/*
 * Loads an item's master data and prices from SAP Business One by item code and keeps each result
 * in a static cache until ClearCache is called. On a cache miss it queries OITM for the item's 64
 * property flags, group, manufacturer, last purchase price and evaluated price. It then queries
 * ITM1 for one price per price list and builds an Item from both results. Two synthetic price list
 * numbers sit beside the real ones: -2 holds the evaluated price in company currency and -1 the
 * last purchase price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SBO.DI;
using SBO.Businesslogic.ItemPriceHelper.Model;

namespace SBO.Businesslogic.ItemPriceHelper.Control {

    public class ItemController {

        /// <summary>
        /// Keyed by item code with the default ordinal, case-sensitive comparer, so codes that
        /// differ only in case are fetched and cached separately. It is null until the first
        /// GetItem call, either at start or after ClearCache.
        /// </summary>
        private static Dictionary<string, Item> _cachedItems;

        /// <summary>
        /// Clears the cached item prices
        /// </summary>
        public static void ClearCache() {
            // GetItem recreates the dictionary on its next call, so every item is then read again
            // from the database.
            _cachedItems = null;
        }
        /// <summary>
        /// Gets the item with the supplied SAP Business One item code
        /// </summary>
        public static Item GetItem(string itemCode) {
            if (String.IsNullOrEmpty(itemCode)) {
                throw new ArgumentException("itemCode was null or empty string");
            }
            if (_cachedItems == null) {
                _cachedItems = new Dictionary<string, Item>();
            }
            // A cached item is returned as the same instance, so all callers share one Item per
            // code.
            if (_cachedItems.ContainsKey(itemCode)) {
                return _cachedItems[itemCode];
            }
            else {
                // Fetch item info
                StringBuilder sbQry = new StringBuilder();
                // The code is escaped by doubling its quotes, placed in an N'...' literal and
                // assigned to a variable that the WHERE clause compares against.
                sbQry.Append("DECLARE @itemCode AS NVARCHAR(20) "); 
                sbQry.AppendFormat("SET @itemcode = N'{0}' ", PrepareAsSqlValue(itemCode)); 
                sbQry.Append("SELECT TOP 1 ");
                // Emits T0.QryGroup1 through T0.QryGroup64, each followed by a comma; the FirmCode
                // column that follows keeps the select list valid.
                for (int i = 1; i <= 64; i++) {
                    sbQry.AppendFormat("T0.QryGroup{0}, ", i);
                }
                sbQry.Append("T0.FirmCode, ");
                sbQry.Append("T0.ItmsGrpCod, ");
                sbQry.Append("T0.LastPurPrc, ");
                sbQry.Append("T0.LastPurCur, ");
                sbQry.Append("T0.LstEvlPric ");
                sbQry.Append("FROM OITM T0 ");
                sbQry.Append("WHERE T0.ItemCode = @itemCode ");

                B1Recordset rsQry = new B1Recordset(sbQry.ToString());
                // A missing item throws without being cached, so each later request for that code
                // queries OITM again.
                if (rsQry.RecordCount == 0) {
                    GC.Collect();
                    throw new ArgumentException(String.Format("Item with ItemCode: {0} was not found", itemCode));
                }


                Dictionary<int, bool> qryGroupMemberShips = new Dictionary<int, bool>();
                for (int i = 1; i <= 64; i++) {
                    // Only the exact string "Y" counts as membership; any other value, including
                    // empty, gives false. Keys 1 to 64 are all present.
                    qryGroupMemberShips.Add(i, rsQry.GetValueAsString(String.Format("QryGroup{0}", i)) == "Y");
                }
                int itemGroupID = rsQry.GetValueAsInteger("ItmsGrpCod");
                int manufacturerID = rsQry.GetValueAsInteger("FirmCode");
                double lastPurchasePrice = rsQry.GetValueAsDouble("LastPurPrc");
                string lastPurchasePriceCurrency = rsQry.GetValueAsString("LastPurCur");
                double avaragePrice = rsQry.GetValueAsDouble("LstEvlPric");
                GC.Collect();

                /* Set fixed prices to item prices  
                 *  
                 * -2 = avarage price 
                 * -1 = last purchase price 
                 *  
                */
                Dictionary<int, ItemPrice> prices = new Dictionary<int, ItemPrice>() {
                    { -2, new ItemPrice(avaragePrice, B1CompanyInfo.GetCompanyInfo().LocalCurrency) },
                    { -1, new ItemPrice(lastPurchasePrice, lastPurchasePriceCurrency) }
                };


                // Get item prices
                StringBuilder sbQryItemPrices = new StringBuilder();
                sbQryItemPrices.Append("DECLARE @itemCode AS NVARCHAR(20) "); 
                sbQryItemPrices.AppendFormat("SET @itemcode = N'{0}' ", PrepareAsSqlValue(itemCode)); 
                sbQryItemPrices.Append("SELECT ");
                sbQryItemPrices.Append("T0.Price, ");
                sbQryItemPrices.Append("T0.Currency, ");
                sbQryItemPrices.Append("T0.PriceList ");
                sbQryItemPrices.Append("FROM ITM1 T0 ");
                sbQryItemPrices.Append("WHERE T0.ItemCode = @itemCode ");

                B1Recordset rsQryItemPrices = new B1Recordset(sbQryItemPrices.ToString());
                // Each ITM1 row for the item adds one entry keyed by its price list number. An
                // item with no rows still gets an Item holding only the -2 and -1 entries.
                while (!rsQryItemPrices.EoF) {
                    int priceList = rsQryItemPrices.GetValueAsInteger("PriceList");
                    // Fixed prices are always defined first, thus these always have priority
                    if (!prices.ContainsKey(priceList)) {
                        prices.Add(priceList, new ItemPrice(rsQryItemPrices.GetValueAsDouble("Price"), rsQryItemPrices.GetValueAsString("Currency")));
                    }
                    rsQryItemPrices.MoveNext();
                }
                GC.Collect();

                // Create the item and place it in the cache
                Item item = new Item(itemCode, itemGroupID, manufacturerID, qryGroupMemberShips, prices);
                // This is reached only after both queries succeed, so a failed lookup leaves
                // nothing in the cache.
                _cachedItems.Add(itemCode, item);

                return item;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its N'...' literal; for example,
        /// AB'C becomes AB''C.
        /// </summary>
        private static string PrepareAsSqlValue(string stringToPrepare) {
            return stringToPrepare.Replace("'", "''");
        }
    }

}
