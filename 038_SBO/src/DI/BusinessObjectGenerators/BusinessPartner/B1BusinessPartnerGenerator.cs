/*
 * Fills a SAP Business One business partner from an IB1BusinessObject by mapping its properties
 * onto the DI API object through reflection, and can then save it. GetBusinessObject takes a fresh
 * template and builds the header property maps on first use. It then writes header fields, then
 * address lines, then contact person lines. The address, contact and user-field sub-objects are
 * fetched lazily and cached in fields for one call; GetBusinessObject clears them at the start and
 * Add clears them again afterward. Add wraps GetBusinessObject with the save and turns any failure
 * into one exception.
 */
using System;
using SAPbobsCOM;
using SBO.DI.BusinessObjectGenerators.BusinessPartner.PropertyTypes;
using SBO.DI.BusinessObjectGenerators.Common;

namespace SBO.DI.BusinessObjectGenerators.BusinessPartner
{
    public class B1BusinessPartnerGenerator : B1BusinessObjectGenerator<IBusinessPartners>
    {
        private Fields _headerUdfFieldsObject;
        private BPAddresses _addressObject;
        private Fields _addressUdfFieldsObject;
        private ContactEmployees _contactPersonObject;
        private Fields _contactPersonUdfFieldsObject;

        public B1BusinessPartnerGenerator():base(typeof(B1BusinessPartnerPropertyType)) 
        {
        }

        #region IBusinessObjectGenerator Members

        public override void Add(IB1BusinessObject businessObject)
        {
            try
            {
                // Builds the whole partner, header and both line lists, before the save is tried,
                // so mapping errors also land in the catch below.
                SapObject = GetBusinessObject(businessObject);

                // The DI API Add returns 0 on success; any other code becomes an exception
                // carrying the last error's number and description.
                if (SapObject.Add() != 0)
                    throw new Exception(GetLastError.ErrorNumberAndDescription);
            }
            catch (Exception ex)
            {
                // Every failure, including the one thrown just above, is rewrapped with the
                // original as inner exception, so callers always see this message prefix.
                throw new Exception(string.Format("Error generating document with BusinessObjectGenerator ({0})", ex.Message), ex);
            }
            finally
            {
                // Runs on success and failure alike, so none of this partner's DI objects stay
                // referenced into the next call.
                SapObject = null;
                _addressObject = null;
                _addressUdfFieldsObject = null;
                _contactPersonObject = null;
                _contactPersonUdfFieldsObject = null;
                _headerUdfFieldsObject = null;
                GC.Collect();
            }
        }

        public override IBusinessPartners GetBusinessObject(IB1BusinessObject businessObject)
        {
            BusinessObject = businessObject;
            // Each call starts from a new template object, and the cached sub-objects are reset to
            // null because they came from the previous SapObject.
            SapObject = B1BusinessObjects.BusinessPartners.TemplateObject;
            _addressObject = null;
            _addressUdfFieldsObject = null;
            _contactPersonObject = null;
            _contactPersonUdfFieldsObject = null;
            _headerUdfFieldsObject = null;

            // Maps are built only once per generator, from the type of the first object passed in;
            // later calls reuse them, so one generator is fed one business object type.
            if (HeaderPropertyMaps == null)
            {
                var businessObjectType = businessObject.GetType();
                HeaderPropertyMaps = B1BusinessObjectController.GetPropertyMaps(businessObjectType
                    , B1BusinessObjectController.GetAllB1BusinessObjectPropertyInformation(typeof(B1BusinessPartnerPropertyType))
                    , typeof(B1BusinessPartnerPropertyType)
                    , true
                );
            }

            // SetHeaderData skips the Addresses and ContactPersons map entries; the next two calls
            // turn those entries into address and contact person lines.
            SetHeaderData();
            SetAddressData();
            SetContactPersonData();

            return SapObject;
        }

        #endregion

        private void SetContactPersonData()
        {
            var contactPersonMapEntry = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, (int)B1BusinessPartnerPropertyType.ContactPersons);
            // With no mapping for contact persons, or a null list, no contact data is written and
            // the partner keeps the template's lines.
            if (contactPersonMapEntry == null)
            {
                return;
            }
            var value = B1BusinessObjectController.GetValueAsList(contactPersonMapEntry, BusinessObject);
            if (value == null)
            {
                return;
            }

            var contactPersontPropertyMap = B1BusinessObjectController.GetPropertyMapFromMapEntry(contactPersonMapEntry, typeof(B1BusinessPartnerPropertyTypeContactPerson), true);
            bool firstItem = true;
            // The first item fills the line the collection already holds, and each later item
            // first calls Add to append another. Three contacts give one fill plus two Add calls.
            foreach (IB1BusinessObject item in value)
            {
                if (firstItem)
                {
                    firstItem = false;
                }
                else
                {
                    GetContactPersonObject().Add();
                }

                foreach (B1BusinessObjectPropertyMap propertyMap in contactPersontPropertyMap)
                {
                    // Entries tagged UserDefinedField go to the contact's user fields; all others
                    // are set by reflection directly on the ContactEmployees object.
                    var propertyType = (B1BusinessPartnerPropertyTypeContactPerson)propertyMap.TypeAsInteger;
                    switch (propertyType)
                    {
                        case B1BusinessPartnerPropertyTypeContactPerson.UserDefinedField:
                            B1BusinessObjectController.SetUdfViaReflection(item, propertyMap, GetContactPersonUdfFieldsObject());
                            break;

                        default:
                            B1BusinessObjectController.SetPropertyViaReflection(item, propertyMap, GetContactPersonObject());
                            break;
                    }
                }
            }
        }

        private Fields GetContactPersonUdfFieldsObject()
        {
            // Caches the user-fields object on first use and reuses it for every contact line in
            // this call. GetBusinessObject and Add reset it to null.
            return this._contactPersonUdfFieldsObject ?? (this._contactPersonUdfFieldsObject = GetContactPersonObject().UserFields.Fields);
        }

        private ContactEmployees GetContactPersonObject()
        {
            return this._contactPersonObject ?? (this._contactPersonObject = SapObject.ContactEmployees);
        }

        private void SetAddressData()
        {
            var addressMapEntry = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, (int)B1BusinessPartnerPropertyType.Addresses);
            if (addressMapEntry == null)
            {
                return;
            }
            var value = B1BusinessObjectController.GetValueAsList(addressMapEntry, BusinessObject);
            if (value == null)
            {
                return;
            }

            var addressPropertyMap = B1BusinessObjectController.GetPropertyMapFromMapEntry(addressMapEntry, typeof(B1BusinessPartnerPropertyTypeAddress), true);
            bool firstItem = true;
            // Same first-item rule as contact persons: two addresses fill the existing line, then
            // call Add once before the second.
            foreach (IB1BusinessObject item in value)
            {                
                if (firstItem)
                {
                    firstItem = false;
                }
                else
                {
                    GetAddressObject().Add();
                }

                foreach (B1BusinessObjectPropertyMap propertyMap in addressPropertyMap)
                {
                    var propertyType = (B1BusinessPartnerPropertyTypeAddress)propertyMap.TypeAsInteger;
                    switch (propertyType)
                    {
                        case B1BusinessPartnerPropertyTypeAddress.UserDefinedField:
                            B1BusinessObjectController.SetUdfViaReflection(item, propertyMap, GetAddressUdfFieldsObject());
                            break;

                        default:
                            B1BusinessObjectController.SetPropertyViaReflection(item, propertyMap, GetAddressObject());
                            break;
                    }
                }
            }
        }

        private Fields GetAddressUdfFieldsObject()
        {
            return this._addressUdfFieldsObject ?? (this._addressUdfFieldsObject = GetAddressObject().UserFields.Fields);
        }

        private BPAddresses GetAddressObject()
        {
            return this._addressObject ?? (this._addressObject = SapObject.Addresses);
        }

        private void SetHeaderData()
        {
            // Casts each entry's TypeAsInteger to B1BusinessPartnerPropertyType to choose between
            // a user field, a skip, or a plain property on SapObject.
            foreach (B1BusinessObjectPropertyMap propertyMap in HeaderPropertyMaps)
            {
                var propertyType = (B1BusinessPartnerPropertyType)propertyMap.TypeAsInteger;

                switch (propertyType)
                {
                    case B1BusinessPartnerPropertyType.UserDefinedField:
                        B1BusinessObjectController.SetUdfViaReflection(BusinessObject, propertyMap, GetHeaderUdfFieldsObject());
                        break;

                    case B1BusinessPartnerPropertyType.ContactPersons:
                    case B1BusinessPartnerPropertyType.Addresses:
                        break;

                    default:
                        B1BusinessObjectController.SetPropertyViaReflection(BusinessObject, propertyMap, SapObject);
                        break;
                }
            }
        }

        private Fields GetHeaderUdfFieldsObject()
        {
            return this._headerUdfFieldsObject ?? (this._headerUdfFieldsObject = this.SapObject.UserFields.Fields);
        }
    }
}
