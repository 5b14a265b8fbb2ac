using System.Linq;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Converts between country codes and country names through the cached country table.
    /// </summary>
    public static class CountryFunctions
    {
        /// <summary>
        /// Returns null when the code is not in the table. The country table holds one name per
        /// country, so every language gets that name.
        /// </summary>
        public static string GetNameFromCode(string code, string language)
        {
            return CountryHelper.GetNameFromCode(code);
        }

        /// <summary>
        /// Matches the name ignoring case; returns null when no country has that name.
        /// </summary>
        public static string GetCodeFromName(string name)
        {
            var country = CountryHelper.GetCountries().Values.FirstOrDefault(x => string.Equals(x.Name, name, System.StringComparison.OrdinalIgnoreCase));
            return country == null ? null : country.Code;
        }
    }
}
