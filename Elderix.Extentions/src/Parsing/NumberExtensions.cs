using System.Globalization;

namespace Elderix.Extentions.Parsing
{
    /// <summary>
    /// Number to text the same way on every machine, whatever the user's language setting.
    /// </summary>
    public static class NumberExtensions
    {
        /// <summary>
        /// The number written with the invariant culture: 1 gives "1", -1500 gives "-1500".
        /// </summary>
        public static string ToStringInvariant(this int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
