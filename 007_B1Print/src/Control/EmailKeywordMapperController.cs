/*
 * Expands DateFormat(date|format) and TimeFormat(time|format) keywords inside a text into
 * formatted values. ReplaceEmailKeywords runs the date pass and then the time pass over the same
 * string. Each pass finds its keywords with a case-insensitive regex, parses the first group and
 * writes the result back using the second group as the format string. A keyword whose value fits
 * none of the accepted layouts stops the whole call with an exception, so a text with one bad
 * keyword gives no result at all.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace B1Print.Control
{
    public static class EmailKeywordMapperController
    {
        /// <summary>
        /// Each group is one character of any kind followed by letters, digits, dots, underscores,
        /// hyphens, colons, spaces and slashes, and the format group also allows percent signs.
        /// Text that breaks these character sets is not matched and stays in the output unchanged.
        /// </summary>
        private const string DateFormat = @"DateFormat\((?<date>.[.a-zA-Z0-9_\-\: /]*)\|(?<format>.[.a-zA-Z0-9_\-\: /%]*)\)";
        private const string TimeFormat = @"TimeFormat\((?<date>.[.a-zA-Z0-9_\-\: /]*)\|(?<format>.[.a-zA-Z0-9_\-\: /%]*)\)";

        public static string ReplaceEmailKeywords(string input)
        {
            // Dates are handled before times; each pass replaces every keyword found,
            // including every identical copy of each keyword.
            input = ReplacteDateFormat(input);
            input = ReplacteTimeFormat(input);
            return input;
        }

        private static string ReplacteDateFormat(string input)
        {
            var regex = new Regex(DateFormat, RegexOptions.IgnoreCase);
            MatchCollection matches = regex.Matches(input);

            // Each match is replaced in turn, so every different DateFormat keyword in the text
            // is handled.
            foreach (Match match in matches)
            {
                string keyword = match.Value;
                string date = match.Groups["date"].Value;
                string format = match.Groups["format"].Value;

                // TODAY is matched in any letter case. It formats the current local time with the
                // current culture, since no culture is passed to ToString.
                if (date.ToUpperInvariant() == "TODAY")
                {
                    input = input.Replace(keyword, DateTime.Now.ToString(format));
                    continue;
                }

                try
                {
                    // Any value other than TODAY must be exactly yyyy-MM-dd. The catch below takes
                    // every exception, so a format string that ToString rejects also ends in the
                    // invalid-date exception.
                    DateTime dateTime = DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None);
                    input = input.Replace(keyword, dateTime.ToString(format));
                    continue;
                }
                catch
                {
                }

                throw new Exception(string.Format("Invalid date send to DateFormat({0}). (Needs to be yyyy-MM-dd)", date));
            }

            return input;
        }

        private static string ReplacteTimeFormat(string input)
        {
            var regex = new Regex(TimeFormat, RegexOptions.IgnoreCase);
            MatchCollection matches = regex.Matches(input);

            foreach (Match match in matches)
            {
                string keyword = match.Value;
                string date = match.Groups["date"].Value;
                string format = match.Groups["format"].Value;

                try
                {
                    // The four layouts are tried in order and the first that parses wins. For
                    // example 930 fails as HHmm, is padded to 0930 on the second try, and with the
                    // format HH:mm becomes 09:30. Output uses the invariant culture, unlike the
                    // date pass.
                    DateTime dateTime = DateTime.ParseExact(date, "HHmm", CultureInfo.InvariantCulture, DateTimeStyles.None);
                    input = input.Replace(keyword, dateTime.ToString(format, CultureInfo.InvariantCulture));
                    continue;
                }
                catch
                {
                }

                try
                {
                    DateTime dateTime = DateTime.ParseExact(date.PadLeft(4, '0'), "HHmm", CultureInfo.InvariantCulture, DateTimeStyles.None);
                    input = input.Replace(keyword, dateTime.ToString(format, CultureInfo.InvariantCulture));
                    continue;
                }
                catch
                {
                }

                try
                {
                    DateTime dateTime = DateTime.ParseExact(date, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None);
                    input = input.Replace(keyword, dateTime.ToString(format, CultureInfo.InvariantCulture));
                    continue;
                }
                catch
                {
                }

                try
                {
                    DateTime dateTime = DateTime.ParseExact(date, "H:mm", CultureInfo.InvariantCulture, DateTimeStyles.None);
                    input = input.Replace(keyword, dateTime.ToString(format, CultureInfo.InvariantCulture));
                    continue;
                }
                catch
                {
                }

                // Reached only when all four attempts failed. There is no TODAY shortcut for
                // times.
                throw new Exception(string.Format("Invalid time send to TimeFormat({0}) (Time needs to be in HHmm, Hmm, HH:mm or H:mm) ", date));

            }

            return input;
        }

    }
}
