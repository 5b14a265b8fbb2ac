/*
 * Validates a document business object and collects every problem found instead of stopping at the
 * first. Validate prepares the header maps, then runs four passes in fixed order (header, lines,
 * special lines, additional expenses), each appending to one shared list. Each pass runs the
 * length check on every map. Maps flagged Validate with both LinkedTable and LinkedField set also
 * get a lookup check. Card and item codes use a filter chosen from the document type given to the
 * constructor; other linked fields go to the generic dynamic-data check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SBO.DI.BusinessObjectGenerators.Common;
using BoUtil = SBO.DI.BusinessObjectGenerators.Common.B1BusinessObjectController;
using BoValidatorHelper = SBO.DI.BusinessObjectGenerators.Common.B1BusinessObjectValidatorHelper;
using Propertytypes = SBO.DI.BusinessObjectGenerators.Documents.PropertyTypes;

namespace SBO.DI.BusinessObjectGenerators.Documents
{
    public class B1DocumentValidator : B1BusinessObjectValidator
    {
        /// <summary>
        /// Set once in the constructor and decides the card-code and item-code filters. A value
        /// missing from those switches makes validation throw.
        /// </summary>
        private readonly B1DocumentType _documentType;

        public B1DocumentValidator(B1DocumentType documentType)
        {
            _documentType = documentType;
        }

        public override IEnumerable<BusinessObjectValidationError> Validate(IB1BusinessObject businessObject)
        {
            // Runs before the passes, all of which read HeaderPropertyMaps and BusinessObject from
            // the base class.
            SetHeaderPropertyMaps(businessObject, typeof(Propertytypes.B1DocumentPropertyType));
            var result = new List<BusinessObjectValidationError>();
            // The call order sets the order of errors in the result: header errors come first,
            // then lines, special lines and expenses.
            ValidateHeader(ref result);
            ValidateLines(ref result);
            ValidateSpecialLines(ref result);
            ValidateAdditionalExpenses(ref result);

            // An empty list means the document passed every check.
            return result;
        }

        // Header
        private void ValidateHeader(ref List<BusinessObjectValidationError> result)
        {
            // Every header map gets the length check; a lookup check follows only when the map is
            // flagged Validate and has both LinkedTable and LinkedField set.
            foreach (B1BusinessObjectPropertyMap responseHeaderPropertyMap in HeaderPropertyMaps)
            {
                BoValidatorHelper.ValidateDataLenghts("Header", BusinessObject, responseHeaderPropertyMap, ref result);
                if (responseHeaderPropertyMap.Validate && !string.IsNullOrEmpty(responseHeaderPropertyMap.B1BusinessObjectPropertyInformation.LinkedTable) && !string.IsNullOrEmpty(responseHeaderPropertyMap.B1BusinessObjectPropertyInformation.LinkedField))
                {
                    // CardCode needs a partner filter that depends on the document type; any other
                    // linked header field is checked generically.
                    if (responseHeaderPropertyMap.TypeAsInteger == (int)Propertytypes.B1DocumentPropertyType.CardCode)
                    {
                        ValidateHeaderCardCode(responseHeaderPropertyMap, ref result);
                    }
                    else
                    {
                        CommonValidator.ValidateDynamicData("Header", responseHeaderPropertyMap, BusinessObject, ref result);
                    }
                }
            }
        }

        private void ValidateHeaderCardCode(IB1BusinessObjectPropertyMap map, ref List<BusinessObjectValidationError> result)
        {
            // Sales orders and quotations accept a lead or a customer, the other sales documents
            // accept only a customer, and every listed purchase document accepts only a supplier.
            CardCodeFilter propertyFilter;
            switch (_documentType)
            {
                case B1DocumentType.SalesOrder:
                case B1DocumentType.SalesQuotation:
                    propertyFilter = CardCodeFilter.LeadOrCustomer;
                    break;
                case B1DocumentType.SalesInvoice:
                case B1DocumentType.SalesCreditMemo:
                case B1DocumentType.SalesDelivery:
                case B1DocumentType.SalesReturn:
                case B1DocumentType.SalesDownpayment:
                    propertyFilter = CardCodeFilter.Customer;
                    break;
                case B1DocumentType.PurchaseInvoice:
                case B1DocumentType.PurchaseCreditMemo:
                case B1DocumentType.PurchaseDelivery:
                case B1DocumentType.PurchaseReturn:
                case B1DocumentType.PurchaseOrder:
                case B1DocumentType.PurchaseDownpayment:
                case B1DocumentType.PurchaseQuotation:
                    propertyFilter = CardCodeFilter.Supplier;
                    break;
                default:
                    // Any document type not listed throws ArgumentOutOfRangeException. A new
                    // document type therefore needs a case here and in ValidateLinesItemCode.
                    throw new ArgumentOutOfRangeException();
            }
            CommonValidator.ValidateCardCodeExist("Header", map, BusinessObject, propertyFilter, ref result);
        }

        // Lines
        private void ValidateLines(ref List<BusinessObjectValidationError> result)
        {
            // When there is no lines map, or the lines value is null, there is nothing to check
            // and the pass adds no errors.
            var linesMap = BoUtil.GetPropertyMapEntry(HeaderPropertyMaps, (int)Propertytypes.B1DocumentPropertyType.Lines);
            if (linesMap == null)
            {
                return;
            }
            var editedValue = BoUtil.GetValueAsList(linesMap, BusinessObject);
            if (editedValue == null)
            {
                return;
            }
            // The line property maps are built once from the lines map entry and reused for every
            // line.
            var propertyMaps = BoUtil.GetPropertyMapFromMapEntry(linesMap, typeof(Propertytypes.B1DocumentPropertyTypeLines), true);
            var i = 1;
            foreach (IB1BusinessObject line in editedValue)
            {
                var sourceLocationDetails = String.Format("Line {0}", i);
                foreach (B1BusinessObjectPropertyMap responseLinePropertyMap in propertyMaps)
                {
                    BoValidatorHelper.ValidateDataLenghts(sourceLocationDetails, line, responseLinePropertyMap, ref result);
                    if (responseLinePropertyMap.Validate && !string.IsNullOrEmpty(responseLinePropertyMap.B1BusinessObjectPropertyInformation.LinkedTable) && !string.IsNullOrEmpty(responseLinePropertyMap.B1BusinessObjectPropertyInformation.LinkedField))
                    {
                        // ItemCode is checked with a sales or purchase filter. Other linked line
                        // fields go to the generic check against the line object, not the header.
                        if (responseLinePropertyMap.TypeAsInteger == (int)Propertytypes.B1DocumentPropertyTypeLines.ItemCode)
                        {
                            ValidateLinesItemCode(sourceLocationDetails, responseLinePropertyMap, line, ref result);
                        }
                        else
                        {
                            CommonValidator.ValidateDynamicData(sourceLocationDetails, responseLinePropertyMap, line, ref result);
                        }
                    }
                }
                i += 1;
            }
        }

        private void ValidateLinesItemCode(string sourceLocationDetails, IB1BusinessObjectPropertyMap map, IB1BusinessObject line, ref List<BusinessObjectValidationError> result)
        {
            ItemCodeFilter propertyFilter;
            // Every listed sales type uses the Sales filter and every listed purchase type the
            // Purchase filter; unlike the card-code switch, orders and quotations get no separate
            // case.
            switch (_documentType)
            {
                case B1DocumentType.SalesInvoice:
                case B1DocumentType.SalesCreditMemo:
                case B1DocumentType.SalesDelivery:
                case B1DocumentType.SalesReturn:
                case B1DocumentType.SalesOrder:
                case B1DocumentType.SalesQuotation:
                case B1DocumentType.SalesDownpayment:
                    propertyFilter = ItemCodeFilter.Sales;
                    break;
                case B1DocumentType.PurchaseInvoice:
                case B1DocumentType.PurchaseCreditMemo:
                case B1DocumentType.PurchaseDelivery:
                case B1DocumentType.PurchaseReturn:
                case B1DocumentType.PurchaseOrder:
                case B1DocumentType.PurchaseDownpayment:
                case B1DocumentType.PurchaseQuotation:
                    propertyFilter = ItemCodeFilter.Purchase;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            CommonValidator.ValidateItemCodeExist(sourceLocationDetails, map, line, propertyFilter, ref result);
        }

        // Special Lines
        private void ValidateSpecialLines(ref List<BusinessObjectValidationError> result)
        {
            // Special lines get only the length check, with no linked-field lookups.
            var specialLinesMap = BoUtil.GetPropertyMapEntry(HeaderPropertyMaps, (int)Propertytypes.B1DocumentPropertyType.SpecialLines);
            if (specialLinesMap == null)
            {
                return;
            }
            var editedValue = BoUtil.GetValueAsList(specialLinesMap, BusinessObject);
            if (editedValue == null)
            {
                return;
            }
            var propertyMaps = BoUtil.GetPropertyMapFromMapEntry(specialLinesMap, typeof(Propertytypes.B1DocumentPropertyTypeSpecialLines), true);
            var i = 1;
            foreach (IB1BusinessObject line in editedValue)
            {
                foreach (B1BusinessObjectPropertyMap responseSpecialLinesPropertyMap in propertyMaps)
                {
                    BoValidatorHelper.ValidateDataLenghts("Special Lines " + i, line, responseSpecialLinesPropertyMap, ref result);
                }
                i += 1;
            }
        }

        // Additional Expenses
        private void ValidateAdditionalExpenses(ref List<BusinessObjectValidationError> result)
        {
            // Follows ValidateLines but has no item-code case, so every linked field goes to the
            // generic check.
            var linesMap = BoUtil.GetPropertyMapEntry(HeaderPropertyMaps, (int)Propertytypes.B1DocumentPropertyType.AdditionExpenses);
            if (linesMap == null)
            {
                return;
            }
            var editedValue = BoUtil.GetValueAsList(linesMap, BusinessObject);
            if (editedValue == null)
            {
                return;
            }
            var propertyMaps = BoUtil.GetPropertyMapFromMapEntry(linesMap, typeof(Propertytypes.B1DocumentPropertyTypeAdditionalExpenses), true);
            var i = 1;
            foreach (IB1BusinessObject line in editedValue)
            {
                var sourceLocationDetails = String.Format("Additional Expenses Line {0}", i);
                foreach (B1BusinessObjectPropertyMap responseLinePropertyMap in propertyMaps)
                {
                    BoValidatorHelper.ValidateDataLenghts(sourceLocationDetails, line, responseLinePropertyMap, ref result);
                    if (responseLinePropertyMap.Validate && !string.IsNullOrEmpty(responseLinePropertyMap.B1BusinessObjectPropertyInformation.LinkedTable) && !string.IsNullOrEmpty(responseLinePropertyMap.B1BusinessObjectPropertyInformation.LinkedField))
                    {
                        CommonValidator.ValidateDynamicData(sourceLocationDetails, responseLinePropertyMap, line, ref result);
                    }
                }
                i += 1;
            }
        }
    }
}
