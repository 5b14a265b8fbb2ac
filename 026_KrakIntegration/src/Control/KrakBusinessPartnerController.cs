/*
 * Builds a directory search record from a business partner object by copying its name, address and
 * contact fields, the U_BOY_24_1 user field value and the digits of its tax id.
 */
using System;
using KrakIntegration.Model;
using SAPbobsCOM;

namespace KrakIntegration.Control
{
    public static class KrakBusinessPartnerController
    {
        /// <summary>A partner of the company in the directory's terms, to search the directory for it.</summary>
        public static KrakBusinesspartner GetKrakBusinessPartner(IBusinessPartners businessPartner)
        {
            string krakUid = Convert.ToString(businessPartner.UserFields.Fields.Item("U_BOY_24_1").Value);
            int number;
            // The TryParse result is ignored: a missing or non-numeric value such as "" or "A12"
            // leaves Number at 0, while KrakUid keeps the raw text.
            int.TryParse(krakUid, out number);

            return new KrakBusinesspartner
            {
                Number = number,
                KrakUid = krakUid,
                BusinesspartnerName = businessPartner.CardName,
                Address = businessPartner.Address,
                PostalCode = businessPartner.ZipCode,
                City = businessPartner.City,
                Phone = businessPartner.Phone1,
                CellPhone = businessPartner.Cellular,
                CvrNumber = CvrController.GetCvrDigitsFromString(businessPartner.FederalTaxID ?? string.Empty),
                Url = businessPartner.Website,
                Email = businessPartner.EmailAddress
            };
        }
    }
}
