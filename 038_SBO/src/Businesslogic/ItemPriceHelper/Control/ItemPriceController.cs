/*
 * Works out the selling price of one item for one business partner on a given date and quantity,
 * rounded to the company's price precision. GetItemPrice loads the partner and item through cached
 * controllers and reads the base price from the partner's price list, or from an override list. It
 * then tries four sources in a fixed order, returning the first that gives a result: a special
 * price for the partner's card code, a special price for the price list, the partner's discount
 * group, and finally the plain base price. A special price resolves in up to three levels: the
 * record itself, a period discount for the date, and a volume discount for the quantity.
 */
using System;
using SBO.Businesslogic.ItemPriceHelper.Model;

namespace SBO.Businesslogic.ItemPriceHelper.Control
{
    public class ItemPriceController
    {
        #region Constructors and Destructors

        #endregion

        #region Members
        /// <summary>
        /// Number of price decimals from the company settings. It is static, so it is shared by all
        /// callers; it is loaded on the first GetItemPrice call and then kept until the process
        /// ends, since ClearCache does not reset it.
        /// </summary>
        private static int? _numberofPriceDecimals;
        #endregion

        #region Functions and subs

        /// <summary>
        ///     Clears the cache
        /// </summary>
        public static void ClearCache()
        {
            // Empties the caches of the three controllers this class reads from, so the next price
            // lookup loads partners, items and special prices again.
            BusinessPartnerController.ClearCache();
            ItemController.ClearCache();
            SpecialPriceController.ClearCache();
        }

        /// <summary>
        ///     Gets the item price object from SAP Business One
        /// </summary>
        /// <param name="bpCardCode">The b p card code.</param>
        /// <param name="itemCode">The item code.</param>
        /// <param name="date">The date.</param>
        /// <param name="quantity">The quantity.</param>
        /// <returns></returns>
        public static ItemPriceObject GetItemPrice(string bpCardCode, string itemCode, DateTime date, double quantity)
        {
            // Passing null means no override, so the partner's own price list decides both the
            // base price and the price-list special price.
            return GetItemPrice(bpCardCode, itemCode, date, quantity, null);
        }


        /// <summary>
        ///     Gets the item price.
        /// </summary>
        /// <param name="bpCardCode">The business parter code.</param>
        /// <param name="itemCode">The item code.</param>
        /// <param name="date">The date.</param>
        /// <param name="quantity">The quantity.</param>
        /// <param name="overWrittenPriceList">The over written price list.</param>
        /// <returns></returns>
        public static ItemPriceObject GetItemPrice(string bpCardCode, string itemCode, DateTime date, double quantity,
                                                   int? overWrittenPriceList)
        {
            // Loads the precision only once, on the first call; every later call reuses the stored
            // value.
            if (_numberofPriceDecimals == null)
            {
                _numberofPriceDecimals = B1CompanyInfo.GetCompanyInfo().DecimalAndSeparators.PricesAccuracy;
            }
            var businessPartner = BusinessPartnerController.GetBusinessPartner(bpCardCode);
            var item = ItemController.GetItem(itemCode);
            // GetOriginalItemPrice throws ArgumentException when the item has no price in the
            // chosen list. This happens before any special price is checked, so the whole lookup
            // fails even if a partner special price exists.
            var originalItemPrice = GetOriginalItemPrice(businessPartner, item, overWrittenPriceList);

            //1. Special price for BP
            var itemPriceForBp = GetResultFromSpecialPriceViaCardCode(businessPartner, item, originalItemPrice, date,
                                                                  quantity);
            // The sources are checked in order and the first non-null result wins, so a partner
            // special price always beats a price-list special price, a discount group or the base
            // price.
            if (itemPriceForBp != null)
            {
                //Trim the decimals so they match what is being show in the UI
                itemPriceForBp.Price = Math.Round(itemPriceForBp.Price, _numberofPriceDecimals.Value);
                // Math.Round without a MidpointRounding argument rounds halves to even, so with 2
                // decimals 10.125 becomes 10.12, not 10.13; every rounding in this method behaves
                // this way.
                itemPriceForBp.OriginalPrice = Math.Round(itemPriceForBp.OriginalPrice, _numberofPriceDecimals.Value);

                return itemPriceForBp;
            }
                
            //2. Special price for PriceList
            var itemPriceForPriceList = GetResultFromSpecialPriceViaPricelist(businessPartner, item, overWrittenPriceList,
                                                                              originalItemPrice, date, quantity);
            // This lookup uses the override list when one is given, the same list that supplied
            // the base price.
            if (itemPriceForPriceList != null)
            {
                //Trim the decimals so they match what is being show in the UI
                itemPriceForPriceList.Price = Math.Round(itemPriceForPriceList.Price, _numberofPriceDecimals.Value);
                itemPriceForPriceList.OriginalPrice = Math.Round(itemPriceForPriceList.OriginalPrice,
                                                                 _numberofPriceDecimals.Value);

                return itemPriceForPriceList;
            }
                

            //3. DiscountGroup - Will return NULL if the BP has no discount group object assigned
            var discountGroupResult = GetResultFromDiscountGroup(businessPartner, item, originalItemPrice);
            // Reached only when neither special price matched; a null result here means the
            // partner has no discount group object.
            if (discountGroupResult != null)
            {
                //Trim the decimals so they match what is being show in the UI
                discountGroupResult.Price = Math.Round(discountGroupResult.Price, _numberofPriceDecimals.Value);
                discountGroupResult.OriginalPrice = Math.Round(discountGroupResult.OriginalPrice,
                                                                 _numberofPriceDecimals.Value);

                return discountGroupResult;
            }
                

            //4. Fall back to the base price list
            var price = Math.Round(originalItemPrice.Price, _numberofPriceDecimals.Value);
            // No rule applied, so the discount is 0 and the same rounded base price is passed in
            // all three price positions, with the base list's currency.
            return new ItemPriceObject(price, originalItemPrice.Currency, 0, price, price, originalItemPrice.Currency);
        }

        /// <summary>
        /// Returns null when the partner's DiscountGroupObject is NoObject. Otherwise it applies
        /// the percentage from DiscountGroupController to the unrounded base price; GetItemPrice
        /// does the rounding.
        /// </summary>
        private static ItemPriceObject GetResultFromDiscountGroup(BusinessPartner businessPartner, Item item, ItemPrice originalItemPrice)
        {
            if (businessPartner.DiscountGroupObject == DiscountGroupObject.NoObject)
            {
                return null;
            }
            var discount = DiscountGroupController.GetDiscountToApply(businessPartner, item);
            
            // Example: a base price of 200 and a discount of 15 give 200 - 200*15/100 = 170. The
            // base price is passed unchanged in both "before discount" and original positions.
            return new ItemPriceObject(GetDiscountedPrice(originalItemPrice.Price, discount), originalItemPrice.Currency, discount, originalItemPrice.Price, originalItemPrice.Price, originalItemPrice.Currency);
        }

        /// <summary>
        /// Gets the result from special price based on PriceList
        /// </summary>
        /// <param name="businessPartner">The business partner.</param>
        /// <param name="item">The item.</param>
        /// <param name="overWrittenPriceList">The over written price list.</param>
        /// <param name="originalItemPrice">The original item price.</param>
        /// <param name="date">The date</param>
        /// <returns></returns>
        private static ItemPriceObject GetResultFromSpecialPriceViaPricelist(BusinessPartner businessPartner, Item item, int? overWrittenPriceList, ItemPrice originalItemPrice, DateTime date, double quantity)
        {
            ItemPriceObject iPriceObj = null;
            // Picks the override list when one is given, otherwise the partner's PriceList. This
            // is the same choice GetOriginalItemPrice makes, so the special price and the base
            // price refer to the same list.
            SpecialPrice specialPrice = SpecialPriceController.GetSpecialPrice(overWrittenPriceList == null ? businessPartner.PriceList : overWrittenPriceList.Value, item.ItemCode);
            if (specialPrice != null)
            {
                iPriceObj = GetResultFromSpecialPrice(specialPrice, item, originalItemPrice, date, quantity);
            }
            return iPriceObj;
        }

        /// <summary>
        /// Gets the result from special price based on CardCode
        /// </summary>
        /// <param name="businessPartner">The business partner.</param>
        /// <param name="item">The item.</param>
        /// <param name="originalItemPrice">The original item price.</param>
        /// <param name="date">The date.</param>
        /// <returns></returns>
        private static ItemPriceObject GetResultFromSpecialPriceViaCardCode(BusinessPartner businessPartner, Item item, ItemPrice originalItemPrice, DateTime date, double quantity)
        {
            ItemPriceObject iPriceObj = null;
            // Special prices are looked up here by card code and item code rather than by price
            // list; null means the partner has no special price for this item.
            SpecialPrice specialPrice = SpecialPriceController.GetSpecialPrice(businessPartner.BpCardCode, item.ItemCode);
            if (specialPrice != null)
            {
                iPriceObj = GetResultFromSpecialPrice(specialPrice, item, originalItemPrice, date, quantity);
            }
            return iPriceObj;
        }

        /// <summary>
        /// Resolves one special-price record. If Expand is set, a date-based period discount is
        /// tried first and wins if found. Otherwise, if Auto is set, the discount is applied to a
        /// list price. In all remaining cases the record's fixed price is used.
        /// </summary>
        private static ItemPriceObject GetResultFromSpecialPrice(SpecialPrice specialPrice, Item item, ItemPrice originalItemPrice, DateTime date, double quantity)
        {
            ItemPriceObject iPriceObj = null;
            if (specialPrice.Expand)
            {
                iPriceObj = GetResultFromSpecialPriceLevel2(specialPrice, item, originalItemPrice, date, quantity);
            }
            // A null from level 2 means no period entry matched the date. The record's own Auto or
            // fixed price then applies.
            if (iPriceObj != null)
            {
                return iPriceObj;
            }
            if (specialPrice.Auto)
            {
                // With Auto, the discount is applied to the item's price in the special price's
                // own PriceList, not the partner's list. For example, a list price of 80 with a
                // discount of 25 gives 60, in that list's currency. The original price and
                // currency still come from the base list.
                var itemPriceBeforeDiscount = item.ItemPrices[specialPrice.PriceList];

                return new ItemPriceObject(GetDiscountedPrice(itemPriceBeforeDiscount.Price, specialPrice.Discount),
                                           itemPriceBeforeDiscount.Currency, specialPrice.Discount,
                                           specialPrice.PriceBeforeDiscount, originalItemPrice.Price,
                                           originalItemPrice.Currency);
            }
            // Without Auto, the price and currency stored on the special-price record are returned
            // as they are.
            return new ItemPriceObject(specialPrice.Price, specialPrice.Currency, specialPrice.Discount,
                                     specialPrice.PriceBeforeDiscount, originalItemPrice.Price,
                                     originalItemPrice.Currency);
        }

        /// <summary>
        /// Subtracts a percentage discount. For example, 200 with 15 gives 170. A discount of 0
        /// returns the price unchanged, and 100 returns 0.
        /// </summary>
        private static double GetDiscountedPrice(double originalPrice, double discount)
        {
            return originalPrice - (originalPrice*discount/100);
        }
        /// <summary>
        /// Second level: finds the period discount that SpecialPriceController selects for the
        /// date. Inside a period entry it repeats the same order as level 1: the volume discount if
        /// Expand is set, then the Auto list price with the discount, then the entry's fixed price.
        /// Returns null only when no period entry is found.
        /// </summary>
        private static ItemPriceObject GetResultFromSpecialPriceLevel2(SpecialPrice specialPrice, Item item, ItemPrice originalItemPrice, DateTime date, double quantity)
        {
            ItemPriceObject iPriceObj = null;
            SpecialPricePeriodDiscount specialPricePeriodDiscount = SpecialPriceController.GetSpecialPricePeriodDiscount(specialPrice, item, date);
            if (specialPricePeriodDiscount != null)
            {
                if (specialPricePeriodDiscount.Expand)
                {
                    iPriceObj = GetResultFromSpecialPriceLevel3(specialPricePeriodDiscount, item,
                                                                       originalItemPrice, quantity);
                }
                // A null from level 3 means no volume entry matched the quantity, so the period
                // entry's own price rules apply.
                if (iPriceObj != null)
                {
                    return iPriceObj;
                }
                if (specialPricePeriodDiscount.Auto)
                {
                    var itemPriceBeforeDiscount = item.ItemPrices[specialPricePeriodDiscount.PriceList];

                    return new ItemPriceObject(
                        GetDiscountedPrice(itemPriceBeforeDiscount.Price, specialPricePeriodDiscount.Discount),
                        itemPriceBeforeDiscount.Currency, specialPricePeriodDiscount.Discount,
                        specialPricePeriodDiscount.PriceBeforeDiscount, originalItemPrice.Price,
                        originalItemPrice.Currency);
                }
                return new ItemPriceObject(specialPricePeriodDiscount.Price, specialPricePeriodDiscount.Currency,
                                         specialPricePeriodDiscount.Discount,
                                         specialPricePeriodDiscount.PriceBeforeDiscount, originalItemPrice.Price,
                                         originalItemPrice.Currency);
            }
            return iPriceObj;
        }

        /// <summary>
        /// Third level: the volume entry chosen for the quantity supplies the price and the
        /// discount. The currency and the price before discount come from the period entry, and the
        /// original price and currency come from the base list. Returns null when no volume entry
        /// matches.
        /// </summary>
        private static ItemPriceObject GetResultFromSpecialPriceLevel3(SpecialPricePeriodDiscount specialPricePeriodDiscount, Item item, ItemPrice originalItemPrice, double quantity)
        {
            ItemPriceObject iPriceObj = null;
            SpecialPriceVolumenDiscount specialPriceVolume = SpecialPriceController.GetSpecialPriceVolumeDiscount(specialPricePeriodDiscount, item, quantity);
            if (specialPriceVolume != null)
            {
                iPriceObj = new ItemPriceObject(specialPriceVolume.SpecialPrice, specialPricePeriodDiscount.Currency,
                                                specialPriceVolume.Discount,
                                                specialPricePeriodDiscount.PriceBeforeDiscount, originalItemPrice.Price,
                                                originalItemPrice.Currency);
            }
            return iPriceObj;
        }

        #region Utils

        /// <summary>
        /// Gets the original item price.
        /// </summary>
        /// <param name="businessPartner">The business partner.</param>
        /// <param name="item">The item.</param>
        /// <param name="overWrittenPriceList">The over written price list.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException">No price-data was found for item:  + item.ItemCode</exception>
        private static ItemPrice GetOriginalItemPrice(BusinessPartner businessPartner, Item item, int? overWrittenPriceList)
        {
            // Same selection rule as the price-list special price: the override list when given,
            // otherwise the partner's PriceList.
            int priceListNum = overWrittenPriceList == null
                                   ? businessPartner.PriceList
                                   : overWrittenPriceList.Value;


            // Checks for the key first, so a missing price list produces an ArgumentException
            // naming the item code.
            if (!item.ItemPrices.ContainsKey(priceListNum))
            {
                throw new ArgumentException("No price-data was found for item: " + item.ItemCode);
            }

            return item.ItemPrices[priceListNum];
        }

        #endregion
        #endregion
    }
}
