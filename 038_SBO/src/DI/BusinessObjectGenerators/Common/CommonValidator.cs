/*
 * Checks that a value set on a business object refers to something that exists in the company
 * database: a card code in OCRD, an item code in OITM, or a value in whichever table and field the
 * property map links to. Each check reads the value through B1BusinessObjectController, skips
 * empty values and upper-cases the rest. It then compares the value with a list of upper-cased
 * values that is fetched once and held in static fields. A miss appends a
 * BusinessObjectValidationError to the caller's list instead of throwing. The card and item lists
 * are tied to the filter they were loaded with, and RefreshCache drops all three caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// Contains all common extensions used by various business objects
    /// </summary>
    internal static class CommonValidator
    {
        /// <summary>
        /// Validate that a businessObject has a valid CardCode
        /// </summary>
        /// <param name="sourceLocationDetails">The source location details.</param>
        /// <param name="map">The map.</param>
        /// <param name="businessObject">The business object.</param>
        /// <param name="cardCodeFilter">The card code filter to use when validating the card code</param>
        /// <param name="result">The result where validation error message will be added (if any).</param>
        internal static void ValidateCardCodeExist(string sourceLocationDetails, IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject, CardCodeFilter cardCodeFilter, ref List<BusinessObjectValidationError> result)
        {
            // Upper-casing here and in every cached code makes the membership test
            // case-insensitive, so 'c1000' matches a stored 'C1000'.
            string cardCode = B1BusinessObjectController.GetValueAsString(map, businessObject).ToUpperInvariant();
            if (string.IsNullOrEmpty(cardCode))
            {
                // An empty card code is not reported here; a missing value is left to other
                // validation.
                return;
            }

            // Use cache for leigth of check.
            if (_cachedCardCodes == null || _cachedCardCodeFilter != cardCodeFilter)
            {
                // Reached only when no list is cached or the filter differs from the one the
                // cached list was built with, so calls that alternate between two filters reload
                // the list each time. The '1=1' base lets every case append an AND clause.
                string sqlSelect = "SELECT CardCode FROM OCRD WHERE 1=1 ";
                switch (cardCodeFilter)
                {
                    case CardCodeFilter.Lead:
                        sqlSelect += "AND CardType = 'L'";
                        break;
                    case CardCodeFilter.Customer:
                        sqlSelect += "AND CardType = 'C'";
                        break;
                    case CardCodeFilter.Supplier:
                        sqlSelect += "AND CardType = 'S'";
                        break;
                    case CardCodeFilter.LeadOrCustomer:
                        sqlSelect += "AND (CardType = 'L' OR CardType = 'C')";
                        break;
                    case CardCodeFilter.CustomerOrSupplier:
                        sqlSelect += "AND (CardType = 'C' OR CardType = 'S')";
                        break;
                    case CardCodeFilter.LeadOrSupplier:
                        sqlSelect += "AND (CardType = 'L' OR CardType = 'S')";
                        break;
                    // None adds no condition, so any business partner code counts as valid.
                    case CardCodeFilter.None:
                        break;
                    default:
                        // An undefined filter throws before either cache field changes, so the
                        // previous list and filter stay as they were.
                        throw new ArgumentOutOfRangeException("cardCodeFilter");
                }

                // The filter is recorded only after the list has loaded. If the query throws,
                // neither field changes and the next call queries again.
                _cachedCardCodes = B1Recordset.GetArrayAsStrings(sqlSelect).Select(x => x.ToUpperInvariant()).ToList();
                _cachedCardCodeFilter = cardCodeFilter;
            }

            // List.Contains compares ordinally and scans the whole cached list on every call.
            if (!_cachedCardCodes.Contains(cardCode))
            {
                // The message and the error record carry the upper-cased code, not the text as it
                // was entered.
                result.Add(new BusinessObjectValidationError(
                    ValidationErrorType.CardCodeDoesNotExist,
                    sourceLocationDetails + " - Tested CardCode '" + cardCode + "' was not found in the database when setting property '" + map.B1BusinessObjectPropertyInformation.PropertyName + "'",
                    null,
                    businessObject,
                    sourceLocationDetails,
                    map.B1BusinessObjectPropertyInformation.PropertyName,
                    map.B1BusinessObjectPropertyInformation.ValueType,
                    cardCode,
                    -1,
                    -1,
                    map.PropertyInfo.Name));
            }
        }
        /// <summary>
        /// Validate that a businessObject has a valid ItemCode
        /// </summary>
        /// <param name="sourceLocationDetails">The source location details.</param>
        /// <param name="map">The map.</param>
        /// <param name="businessObject">The business object.</param>
        /// <param name="itemCodeFilter">The <see cref="ItemCodeFilter"/>, that identify how to query for item code. For example only check inventory items, etc</param>
        /// <param name="result">The result where validation error message will be added (if any).</param>
        internal static void ValidateItemCodeExist(string sourceLocationDetails, IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject, ItemCodeFilter itemCodeFilter, ref List<BusinessObjectValidationError> result)
        {
            // Same flow as the card-code check, run against OITM with its own cache and filter.
            string itemCode = B1BusinessObjectController.GetValueAsString(map, businessObject).ToUpperInvariant();
            if (string.IsNullOrEmpty(itemCode))
            {
                return;
            }

            // Use cache for leigth of check.
            if (_cachedItemCodes == null || _cachedItemCodeFilter != itemCodeFilter)
            {
                string sqlSelect = "SELECT ItemCode FROM OITM WHERE 1=1 ";
                switch (itemCodeFilter)
                {
                    // Inventory, Sales and Purchase keep items flagged 'Y' in InvntItem, SellItem
                    // or PrchseItem; None accepts any item code.
                    case ItemCodeFilter.Inventory:
                        sqlSelect += "AND InvntItem='Y'";
                        break;
                    case ItemCodeFilter.Sales:
                        sqlSelect += "AND SellItem='Y'";
                        break;
                    case ItemCodeFilter.Purchase:
                        sqlSelect += "AND PrchseItem='Y'";
                        break;
                    case ItemCodeFilter.None:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("itemCodeFilter");
                }

                // The card and item caches are independent, so changing one filter never reloads
                // the other list.
                _cachedItemCodes = B1Recordset.GetArrayAsStrings(sqlSelect).Select(x => x.ToUpperInvariant()).ToList();
                _cachedItemCodeFilter = itemCodeFilter;
            }

            if (!_cachedItemCodes.Contains(itemCode))
            {
                result.Add(
                    new BusinessObjectValidationError(ValidationErrorType.ItemCodeDoesNotExist,
                                                      sourceLocationDetails + " - Tested ItemCode '" + itemCode + "' was not found in the database when setting property '" + map.B1BusinessObjectPropertyInformation.PropertyName + "'",
                                                      null, businessObject,
                                                      sourceLocationDetails,
                                                      map.B1BusinessObjectPropertyInformation.PropertyName,
                                                      map.B1BusinessObjectPropertyInformation.ValueType,
                                                      itemCode,
                                                      -1,
                                                      -1,
                                                      map.PropertyInfo.Name));
            }
        }
        /// <summary>
        /// Checks a value against the column named by the map's LinkedField in the table named by
        /// LinkedTable. The value is first turned into a string: strings are upper-cased, integers
        /// and enums become decimal text, and nullable integers use their value. Enums are
        /// therefore matched by number, not by name.
        /// </summary>
        internal static void ValidateDynamicData(string sourceLocationDetails, IB1BusinessObjectPropertyMap map, IB1BusinessObject businessObject, ref List<BusinessObjectValidationError> result)
        {
            // Create a string repsentation of value
            string valueAsString;
            switch (map.ValueType)
            {
                case B1ValueType.String:
                    string stringValue = B1BusinessObjectController.GetValueAsString(map, businessObject).ToUpperInvariant();
                    if (string.IsNullOrEmpty(stringValue))
                    {
                        // Empty values are checked in another validation method.
                        return;
                    }

                    valueAsString = stringValue;

                    break;                
                case B1ValueType.Integer:
                case B1ValueType.Enum:
                    int valueInteger = B1BusinessObjectController.GetValueAsInteger(map, businessObject);
                    // Zero counts as empty for integers and enums, so 0 is never looked up in the
                    // linked table.
                    if (valueInteger == 0)
                    {
                            // Empty values are checked in another validation method.
                        return;
                    }

                    // For example, 42 becomes '42' and is matched against the upper-cased text of
                    // the linked column; upper-casing leaves digits unchanged.
                    valueAsString = valueInteger.ToString().ToUpperInvariant();
                        break;                
                case B1ValueType.NullableInteger:
                    int? nullableValueInteger = B1BusinessObjectController.GetValueAsNullableInteger(map, businessObject);
                    if (nullableValueInteger == null)
                    {
                            // Empty values are checked in another validation method.
                        return;
                    }

                    valueAsString = nullableValueInteger.Value.ToString().ToUpperInvariant();
                        break;
                default:
                    // Any other value type returns without a check and adds no error.
                    return;
            }

            // Use cache for leigth of check.
            string tableName = map.B1BusinessObjectPropertyInformation.LinkedTable;
            // The cache is keyed by table and field, so each linked field keeps its own values.
            string cacheKey = tableName + "." + map.B1BusinessObjectPropertyInformation.LinkedField;
            // Unlike the card and item caches, an entry here is never replaced: a linked field's
            // values are loaded once and kept until RefreshCache.
            if (_dynamicValidationCache == null || !_dynamicValidationCache.ContainsKey(cacheKey))
            {
                string fieldName = map.B1BusinessObjectPropertyInformation.LinkedField;

                // Reads every row of the linked column: table T and field F give 'SELECT F FROM
                // T', cached under the key 'T.F'.
                string sqlSelect = string.Format("SELECT {0} FROM {1}", fieldName, tableName);

                // The dictionary is created on first use and again after RefreshCache has set it
                // to null.
                if (_dynamicValidationCache == null)
                {
                    _dynamicValidationCache = new Dictionary<string, List<string>>();
                }

                // The query runs before Add, so a failing query leaves no key behind and the next
                // call retries.
                _dynamicValidationCache.Add(cacheKey, B1Recordset.GetArrayAsStrings(sqlSelect).Select(x => x.ToUpperInvariant()).ToList());
            }

            // Check
            if (!_dynamicValidationCache[cacheKey].Contains(valueAsString))
            {
                // Unlike the card and item messages, this one labels the tested value with the
                // property's CLR name, map.PropertyInfo.Name.
                result.Add(new BusinessObjectValidationError(ValidationErrorType.ValueDoesNotExistInDatabase,
                                                             sourceLocationDetails + " - Tested " + map.PropertyInfo.Name + " '" + valueAsString + "' was not found in the database when setting property '" + map.B1BusinessObjectPropertyInformation.PropertyName + "'",
                                                             null,
                                                             businessObject,
                                                             sourceLocationDetails,
                                                             map.B1BusinessObjectPropertyInformation.PropertyName,
                                                             map.B1BusinessObjectPropertyInformation.ValueType,
                                                             valueAsString,
                                                             -1,
                                                             -1,
                                                             map.PropertyInfo.Name));
            }
        }

        /// <summary>
        /// Nulling the lists is enough to force the next check of each kind to query again. The
        /// stored filters are left as they are.
        /// </summary>
        public static void RefreshCache()
        {
            _cachedCardCodes = null;
            _cachedItemCodes = null;
            _dynamicValidationCache = null;
        }

        /// <summary>
        /// Codes loaded for _cachedCardCodeFilter; null before the first card-code check and after
        /// RefreshCache.
        /// </summary>
        private static List<string> _cachedCardCodes;
        private static List<string> _cachedItemCodes;
        /// <summary>
        /// The filter the cached card list was built with, compared with each call's filter to
        /// decide whether to reload.
        /// </summary>
        private static CardCodeFilter? _cachedCardCodeFilter;
        private static ItemCodeFilter? _cachedItemCodeFilter;
        /// <summary>
        /// Maps 'table.field' to the upper-cased values of that column.
        /// </summary>
        private static Dictionary<string, List<string>> _dynamicValidationCache;
    }
}
