/*
 * Checks an item business object and collects validation errors instead of stopping at the first
 * one. Validate builds the header property maps for the item type, then checks the header, the
 * warehouse rows and the price rows in that order, so errors come back in that order. Each check
 * runs the same two steps per property: a data length check, then, for properties marked for
 * validation that name both a linked table and a linked field, a check against that linked data.
 * All three helpers add to the one result list.
 */
using System.Collections;
using System.Collections.Generic;
using SBO.DI.BusinessObjectGenerators.Common;
using SBO.DI.BusinessObjectGenerators.Item.PropertyTypes;

namespace SBO.DI.BusinessObjectGenerators.Item
{
    public class B1ItemValidator : B1BusinessObjectValidator
    {
        public override IEnumerable<BusinessObjectValidationError> Validate(
            IB1BusinessObject businessObject)
        {
            // The helpers read HeaderPropertyMaps, so this call must come before them.
            SetHeaderPropertyMaps(businessObject, typeof(B1ItemPropertyType));
            List<BusinessObjectValidationError> result = new List<BusinessObjectValidationError>();

            ValidateHeader(ref result);
            ValidateWarehouses(ref result);
            ValidatePrices(ref result);

            return result;
        }

        /// <summary>
        /// Main supplier properties are checked as existing supplier card codes; other linked
        /// properties get the generic dynamic data check.
        /// </summary>
        private void ValidateHeader(ref List<BusinessObjectValidationError> result)
        {
            foreach (B1BusinessObjectPropertyMap map in HeaderPropertyMaps)
            {
                B1BusinessObjectValidatorHelper.ValidateDataLenghts("Header", this.BusinessObject, map, ref result);

                // A property with only one of LinkedTable or LinkedField set gets the length check
                // alone.
                if (map.Validate &&
                    !string.IsNullOrEmpty(map.B1BusinessObjectPropertyInformation.LinkedTable) &&
                    !string.IsNullOrEmpty(map.B1BusinessObjectPropertyInformation.LinkedField))
                {
                    // The map's integer type is cast to the item property enum so the main
                    // supplier case can be told apart.
                    B1ItemPropertyType propertyType = (B1ItemPropertyType) map.TypeAsInteger;

                    if (propertyType == B1ItemPropertyType.MainSupplier)
                    {
                        CommonValidator.ValidateCardCodeExist("Header", map, this.BusinessObject,
                            CardCodeFilter.Supplier,
                            ref result);
                        // Skips the dynamic data check, so a main supplier value is checked only
                        // once against linked data.
                        continue;
                    }

                    CommonValidator.ValidateDynamicData("Header", map, this.BusinessObject, ref result);
                }
            }
        }

        /// <summary>
        /// Validates each price row against the price list property maps, labelling errors by row.
        /// </summary>
        private void ValidatePrices(ref List<BusinessObjectValidationError> result)
        {
            //34 = Prices
            B1BusinessObjectPropertyMap priceSheetMap = B1BusinessObjectController.GetPropertyMapEntry(
                HeaderPropertyMaps, 34);
            // An item whose header has no price entry, or whose price value is not a list, adds no
            // errors here.
            if (priceSheetMap == null)
            {
                return;
            }

            IList rows = B1BusinessObjectController.GetValueAsList(priceSheetMap, this.BusinessObject);
            if (rows == null)
            {
                return;
            }

            IEnumerable<IB1BusinessObjectPropertyMap> maps =
                B1BusinessObjectController.GetPropertyMapFromMapEntry(priceSheetMap, typeof(B1ItemPropertyTypePricelist), true);

            // Row numbers start at 1, so the third row's errors are labelled "Prices 3".
            int currentRow = 1;
            string getDescription = "";
            foreach (IB1BusinessObject row in rows)
            {
                getDescription = string.Format("Prices {0}", currentRow);

                foreach (B1BusinessObjectPropertyMap map in maps)
                {
                    B1BusinessObjectValidatorHelper.ValidateDataLenghts(getDescription, row, map, ref result);

                    if (map.Validate &&
                        !string.IsNullOrEmpty(map.B1BusinessObjectPropertyInformation.LinkedTable) &&
                        !string.IsNullOrEmpty(map.B1BusinessObjectPropertyInformation.LinkedField))
                    {
                        CommonValidator.ValidateDynamicData(getDescription, map, row, ref result);
                    }
                }
                currentRow++;
            }
        }

        /// <summary>
        /// Works like ValidatePrices, but for the warehouse detail rows and the warehouse property
        /// maps.
        /// </summary>
        private void ValidateWarehouses(ref List<BusinessObjectValidationError> result)
        {
            //35 = Warehouse Details
            B1BusinessObjectPropertyMap warehouseSheetMap = B1BusinessObjectController.GetPropertyMapEntry(
                HeaderPropertyMaps, 35);
            if (warehouseSheetMap == null)
            {
                return;
            }

            IList rows = B1BusinessObjectController.GetValueAsList(warehouseSheetMap, this.BusinessObject);
            if (rows == null)
            {
                return;
            }

            IEnumerable<IB1BusinessObjectPropertyMap> maps =
                B1BusinessObjectController.GetPropertyMapFromMapEntry(warehouseSheetMap,
                    typeof(B1ItemPropertyTypeWarehouse), true);

            int currentRow = 1;
            string getDescription = "";
            foreach (IB1BusinessObject row in rows)
            {
                // The second warehouse row gives the label "Warehouses 2".
                getDescription = string.Format("Warehouses {0}", currentRow);

                foreach (B1BusinessObjectPropertyMap map in maps)
                {
                    B1BusinessObjectValidatorHelper.ValidateDataLenghts(getDescription, row, map, ref result);

                    if (map.Validate &&
                        !string.IsNullOrEmpty(map.B1BusinessObjectPropertyInformation.LinkedTable) &&
                        !string.IsNullOrEmpty(map.B1BusinessObjectPropertyInformation.LinkedField))
                    {
                        CommonValidator.ValidateDynamicData(getDescription, map, row, ref result);
                    }
                }
                currentRow++;
            }
        }
    }
}
