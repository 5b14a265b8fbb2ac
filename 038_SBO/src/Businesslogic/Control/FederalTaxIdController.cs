/*
 * Accepts a tax id when it starts with a cached country code and the rest is exactly that
 * country's NumberOfDigitsForTaxId characters long; for example, with "DE" set to 9, "DE123456789"
 * passes.
 */
using System;
using System.Linq;

namespace SBO.Businesslogic.Control
{
    public static class FederalTaxIdController
    {
        public static bool CheckIfFederalTaxIdIsValid(string federalTaxId)
        {
            var result = false;
            var countries = CountryHelper.GetCountries();

            // The prefix match is case-sensitive against the upper-cased keys, so lower-case ids
            // fail, and a null id throws.
            var countryCode = countries.Keys.FirstOrDefault(x => federalTaxId.StartsWith(x.ToUpperInvariant()));

            if (!String.IsNullOrEmpty(countryCode))
            {
                var taxIdNumbers = federalTaxId.Substring(countryCode.Length);
                if (taxIdNumbers.Length == countries[countryCode].NumberOfDigitsForTaxId)
                {
                    result = true;
                }
            }

            return result;
        }
    }
}
