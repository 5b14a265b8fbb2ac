/*
 * Fetches a business partner's CardType from OCRD by card code, escaping the code before it enters
 * the SQL text.
 */
using Elderix.Utilities;
using SBO.DataAccess;

namespace FunctionButtons.Control
{
    public static class BusinessPartnerController
    {
        public static string GetBpTypeFromCardCode(string bpCode)
        {
            return DataLayer.GetValueAsString(string.Format("SELECT CardType FROM {0} WHERE CardCode = N'{1}'", "OCRD", StringHelper.PrepareAsSqlValue(bpCode)));
        }
    }
}
