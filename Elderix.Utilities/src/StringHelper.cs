using System;
using System.Globalization;
using System.Linq;

namespace Elderix.Utilities
{
    /// <summary>
    /// String helpers, callable as StringHelper.X(value) or as extensions value.X().
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// Doubles single quotes so the value can stand inside a '...' or N'...' SQL literal.
        /// For example, "O'Neil" becomes "O''Neil". A null value throws.
        /// </summary>
        public static string PrepareAsSqlValue(this string value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Cuts the value to at most maxLength characters; shorter values and null come back as
        /// they are.
        /// </summary>
        public static string ShortenString(this string value, int maxLength)
        {
            return ShortenString(value, maxLength, string.Empty);
        }

        /// <summary>
        /// Like ShortenString(value, maxLength), but a value that is cut ends with the suffix,
        /// which counts towards maxLength: ("abcdefgh", 6, "...") gives "abc...".
        /// </summary>
        public static string ShortenString(this string value, int maxLength, string suffix)
        {
            if (value == null || value.Length <= maxLength)
                return value;

            return value.Substring(0, Math.Max(0, maxLength - suffix.Length)) + suffix;
        }

        /// <summary>
        /// Lower-cases the value and capitalises the first letter of each space-separated word.
        /// Runs of spaces collapse to one: "  new   YORK" becomes "New York". A null value throws.
        /// </summary>
        public static string ToFirstCase(this string value)
        {
            return string.Join(" ", value.ToLowerInvariant()
                                         .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                                         .Select(word => word.Substring(0, 1).ToUpperInvariant() + word.Substring(1)));
        }

        /// <summary>
        /// string.Format with the value as the format, in the current culture:
        /// "{0}-{1}".FormatWith(1, "a") gives "1-a".
        /// </summary>
        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }
    }
}
