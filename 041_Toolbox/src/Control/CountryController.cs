/*
 * Returns the Country value stored for one card code, by building a query with the code passed
 * through PrepareAsSqlValue.
 */
namespace Toolbox.Control
{
    using Elderix.Utilities;

    using SBO.DataAccess;

    internal static class CountryController
    {
        public static string GetCountryFromBusinessPartner(string cardcode)
        {
            return DataLayer.GetValueAsString(string.Format("SELECT Country FROM {0} WHERE CardCode = N'{1}'", "OCRD", StringHelper.PrepareAsSqlValue(cardcode)));
        }
    }
}
