/*
 * Checks a business partner object and its address and contact person lines, and collects every
 * failure in one error list instead of stopping at the first. Validate first stores the object and
 * its header property maps in the base class fields, and the three passes read those fields, so
 * that call must come first. Each pass runs a length check on every property map. A map flagged
 * for validation that names both a linked table and a linked field also gets a linked data check.
 * Child lines are labeled by their one-based position, such as "Address 2", so an error can be
 * traced to its line.
 */
using System.Collections;
using System.Collections.Generic;
using SBO.DI.BusinessObjectGenerators.BusinessPartner.PropertyTypes;
using SBO.DI.BusinessObjectGenerators.Common;

namespace SBO.DI.BusinessObjectGenerators.BusinessPartner
{
    public class B1BusinessPartnerValidator : B1BusinessObjectValidator
    {
        public override IEnumerable<BusinessObjectValidationError> Validate(IB1BusinessObject businessObject)
        {
            // Replaces BusinessObject and HeaderPropertyMaps left by any earlier call; the header,
            // address and contact person passes all depend on both.
            SetHeaderPropertyMaps(businessObject, typeof(B1BusinessPartnerPropertyType));
            // All three passes share this one list through ref, so errors come out in header, then
            // address, then contact person order.
            var result = new List<BusinessObjectValidationError>();
            ValidateHeader(ref result);
            ValidateAddresses(ref result);
            ValidateContactPersons(ref result);
            return result;
        }

        private void ValidateHeader(ref List<BusinessObjectValidationError> result)
        {
            foreach (B1BusinessObjectPropertyMap headerMap in HeaderPropertyMaps)
            {
                // The length check runs on every map, even ones whose Validate flag is off; only
                // the linked data check below is gated.
                B1BusinessObjectValidatorHelper.ValidateDataLenghts("Header", BusinessObject, headerMap, ref result);

                if (headerMap.Validate &&
                    !string.IsNullOrEmpty(headerMap.B1BusinessObjectPropertyInformation.LinkedTable) &&
                    !string.IsNullOrEmpty(headerMap.B1BusinessObjectPropertyInformation.LinkedField))
                {
                    // TypeAsInteger holds the header property's enum value, cast back here to
                    // choose which check applies.
                    var propType = (B1BusinessPartnerPropertyType) headerMap.TypeAsInteger;

                    // Parent card and channel partner links are checked only for an existing card
                    // code, with no card type filter. Every other linked header field goes through
                    // the generic linked data check.
                    if (propType == B1BusinessPartnerPropertyType.ChannelBp
                        || propType == B1BusinessPartnerPropertyType.FatherCard)
                    {
                        // Validate if navigation link CardCode exist on the target business object
                        CommonValidator.ValidateCardCodeExist("Header", headerMap, BusinessObject,
                                                              CardCodeFilter.None, ref result);
                    }
                    else
                    {
                        CommonValidator.ValidateDynamicData("Header", headerMap, BusinessObject, ref result);
                    }
                }
            }
        }

        private void ValidateAddresses(ref List<BusinessObjectValidationError> result)
        {
            // Create the navigation property map
            var addressPropertyMapEntry = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps,
                                                                                         (int)
                                                                                         B1BusinessPartnerPropertyType.
                                                                                             Addresses);
            // Without an Addresses entry in the header maps there is no collection to walk, so no
            // address errors are added.
            if (addressPropertyMapEntry == null)
            {
                return;
            }

            var addressBusinessObjects = B1BusinessObjectController.GetValueAsList(addressPropertyMapEntry,
                                                                                                  BusinessObject);
            // A null collection is skipped, while an empty one just runs the loop zero times.
            if (addressBusinessObjects == null)
            {
                return;
            }
            // The child maps are built once and reused for every address line.
            var addressMaps = B1BusinessObjectController.
                GetPropertyMapFromMapEntry(addressPropertyMapEntry,
                                           typeof(
                                               B1BusinessPartnerPropertyTypeAddress), true);

            // The counter is one-based, so the first address is reported as "Address 1" and the
            // third as "Address 3".
            var index = 1;
            foreach (IB1BusinessObject addressBusinessObject in addressBusinessObjects)
            {
                var sourceLocation = string.Format("Address {0}", index);
                foreach (B1BusinessObjectPropertyMap addressMap in addressMaps)
                {
                    B1BusinessObjectValidatorHelper.ValidateDataLenghts(sourceLocation, addressBusinessObject, addressMap, ref result);

                    // Unlike the header, no property type gets the card code check here; every
                    // gated map uses the generic linked data check.
                    if (addressMap.Validate &&
                        !string.IsNullOrEmpty(addressMap.B1BusinessObjectPropertyInformation.LinkedTable) &&
                        !string.IsNullOrEmpty(addressMap.B1BusinessObjectPropertyInformation.LinkedField))
                    {
                        CommonValidator.ValidateDynamicData(sourceLocation, addressMap, addressBusinessObject, ref result);
                    }
                }

                // The counter advances only after all maps of the current line are checked, so
                // every error from one line shares its label.
                index++;
            }
        }

        /// <summary>
        /// Follows ValidateAddresses step for step. It differs only in using the ContactPersons
        /// entry, the contact person enum for the child maps and the "ContactPerson n" label.
        /// </summary>
        private void ValidateContactPersons(ref List<BusinessObjectValidationError> result)
        {
            // Create the navigation property map
            var contactPersonPropertyMapEntry = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps,
                                                                                               (int)
                                                                                               B1BusinessPartnerPropertyType.
                                                                                                   ContactPersons);
            if (contactPersonPropertyMapEntry == null)
            {
                return;
            }

            var contactPersonBusinessObjects = B1BusinessObjectController.GetValueAsList(contactPersonPropertyMapEntry,
                                                                                         BusinessObject);
            if (contactPersonBusinessObjects == null)
            {
                return;
            }
            var contactPersonMaps = B1BusinessObjectController.
                GetPropertyMapFromMapEntry(contactPersonPropertyMapEntry, 
                                           typeof(
                                               B1BusinessPartnerPropertyTypeContactPerson), true);

            var index = 1;
            foreach (IB1BusinessObject contactPersonBusinessObject in contactPersonBusinessObjects)
            {
                // The first contact person is reported as "ContactPerson 1", matching the address
                // numbering.
                var sourceLocation = string.Format("ContactPerson {0}", index);
                foreach (B1BusinessObjectPropertyMap contactPersonMap in contactPersonMaps)
                {
                    B1BusinessObjectValidatorHelper.ValidateDataLenghts(sourceLocation, contactPersonBusinessObject, contactPersonMap, ref result);

                    if (contactPersonMap.Validate &&
                        !string.IsNullOrEmpty(contactPersonMap.B1BusinessObjectPropertyInformation.LinkedTable) &&
                        !string.IsNullOrEmpty(contactPersonMap.B1BusinessObjectPropertyInformation.LinkedField))
                    {
                        CommonValidator.ValidateDynamicData(sourceLocation, contactPersonMap, contactPersonBusinessObject, ref result);
                    }
                }

                index++;
            }
        }
    }
}
