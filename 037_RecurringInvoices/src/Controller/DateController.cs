/*
 * Resolves invoice dates and expands date placeholders in text. The bracket-token methods each
 * build a dictionary from token text to a number that is relative to a starting value or to the
 * invoice date, then run string.Replace for every key in turn, so a subject with no tokens comes
 * back unchanged. AdvancedReplace instead finds DATE[...] expressions by regex and formats a
 * shifted invoice date. The February helpers work as a pair: IsDateOutOutOfBounds lets February
 * days up to 30 pass, and ComputeInvoiceTemplateDateWithSpecialFebruaryCase turns them into the
 * month's last day. Month names and day counts come from the current year, not from the invoice
 * date.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;
using Elderix.Utilities;
using RecurringInvoices.Model;

namespace RecurringInvoices.Controller
{
    public static class DateController
    {
        // Use alternative invoice date?
        public static DateTime GetInvoiceDate(bool useAlternativeInvoiceDate, DateTime date, DateTime? alternativeInvoiceDate)
        {
            DateTime invoiceDate;

            // When the flag is set, alternativeInvoiceDate must have a value, because .Value on an
            // empty Nullable throws InvalidOperationException; otherwise the passed date is used
            // and the alternative is ignored.
            if (useAlternativeInvoiceDate) invoiceDate = alternativeInvoiceDate.Value;
            else invoiceDate = date;

            return invoiceDate;
        }

        public static DateTime ComputeInvoiceTemplateDateWithSpecialFebruaryCase(int day, int month, int year)
        {
            int newDay;
            // Only February is clamped: any day above 28 becomes 29 in a leap year and 28
            // otherwise, so day 30 in February of a leap year gives the 29th. Other months keep
            // the day as given, and the DateTime constructor throws ArgumentOutOfRangeException
            // for a day past the month's end, such as day 31 with month 4.
            if (month == Month.February && day > 28)
            {
                newDay = DateTime.IsLeapYear(year) ? 29 : 28;
            }
            else
            {
                newDay = day;
            }

            return new DateTime(year, month, newDay);
        }

        /// <summary>
        /// Builds 25 tokens, [Month-12] through [Month+12], each mapped to initialValue plus its
        /// offset, and replaces every occurrence in the subject with a month name. Negative offsets
        /// need no added sign because the number's own minus supplies it.
        /// </summary>
        public static string MonthReplace(string subjectString, int initialValue)
        {
            Dictionary<string, int> dictionary = new Dictionary<string, int>();

            for (int i = -12; i <= 12; i++)
            {
                int y = i + initialValue;

                // start=7 => [Month-1]
                if (i < 0)
                {
                    dictionary.Add("[Month" + (i) + "]", y);
                }
                // start=7 => [Month+1]
                else if (i > 0)
                {
                    dictionary.Add("[Month+" + i + "]", i + initialValue);
                }
                // start=7 => [Month]
                else
                {
                    dictionary.Add("[Month]", initialValue);
                }
            }

            // Keys cannot clash as substrings because each ends with a closing bracket, so
            // [Month+1] never matches inside [Month+12].
            foreach (var @var in dictionary.Keys)
            {
                int month = dictionary[@var];

                // Raw values wrap into 1..12: with initialValue 7, [Month-8] maps to -1, and
                // adding 12 gives 11; [Month+6] maps to 13, and subtracting 12 gives 1.
                while (month < 1) { month += 12; }
                while (month > 12) { month -= 12; }

                // The current year only serves to build a valid date. The name comes from the
                // "MMMM" format in the current culture and is then passed through ToFirstCase.
                DateTime dt = new DateTime(DateTime.Now.Year, month, 1);
                var monthName = dt.ToString("MMMM");

                subjectString = subjectString.Replace(@var, monthName.ToFirstCase());
            }

            return subjectString;
        }

        /// <summary>
        /// Uses the same token scheme as MonthReplace with [DaysInMonth...] tokens, but each token
        /// is replaced by the number of days in that month, so the year matters here.
        /// </summary>
        internal static string DaysInMonthReplace(string subjectString, int initialValue)
        {
            Dictionary<string, int> dictionary = new Dictionary<string, int>();

            for (int i = -12; i <= 12; i++)
            {
                int y = i + initialValue;

                // start=7 => [DaysInMonth-1]
                if (i < 0)
                {
                    dictionary.Add("[DaysInMonth" + (i) + "]", y);
                }
                // start=7 => [DaysInMonth+1]
                else if (i > 0)
                {
                    dictionary.Add("[DaysInMonth+" + i + "]", i + initialValue);
                }
                // start=7 => [DaysInMonth]
                else
                {
                    dictionary.Add("[DaysInMonth]", initialValue);
                }
            }

            foreach (var @var in dictionary.Keys)
            {
                int month = dictionary[@var];
                // The year starts from the current year, not the invoice date, and moves back or
                // forward once per 12-month wrap. With initialValue 1, [DaysInMonth-1] becomes
                // month 12 of the previous year and gives 31, while [DaysInMonth+1] gives 28 or 29
                // depending on whether the current year is a leap year.
                int year = DateTime.Now.Year;

                while (month < 1) { month += 12; year--; };
                while (month > 12) { month -= 12; year++; }

                DateTime dt = new DateTime(year, month, 1);
                // Days are read from the invariant culture's calendar, so the count does not
                // change with the user's culture settings.
                Calendar cal = CultureInfo.InvariantCulture.Calendar;
                int daysInMonth = cal.GetDaysInMonth(dt.Year, month);

                subjectString = subjectString.Replace(@var, daysInMonth.ToString());
            }

            return subjectString;
        }

        /// <summary>
        /// Tokens [Day-50] through [Day+50] hold plain day offsets from invoiceDate. Each is
        /// replaced by the day of month of the shifted date, without zero padding. With an invoice
        /// date on the 30th of a 30-day month, [Day+1] becomes 1 and [Day] becomes 30.
        /// </summary>
        internal static string DayReplace(string subjectString, DateTime invoiceDate)
        {
            Dictionary<string, int> dayDictionary = new Dictionary<string, int>();

            for (int i = -50; i <= 50; i++)
            {
                if (i < 0)
                {
                    dayDictionary.Add("[Day" + i + "]", i);
                }
                else if (i > 0)
                {
                    dayDictionary.Add("[Day+" + i + "]", i);
                }
                else
                {
                    dayDictionary.Add("[Day]", i);
                }
            }
            foreach (var @var in dayDictionary.Keys)
            {
                int offset = dayDictionary[@var];
                DateTime offsettedDate = invoiceDate.AddDays(offset);
                subjectString = subjectString.Replace(@var, offsettedDate.Day.ToString());
            }

            return subjectString;
        }

        /// <summary>
        /// Tokens [Year-50] through [Year+50] are replaced by initialValue plus the offset, written
        /// as a number with no wrapping. With initialValue n, [Year-3] becomes n-3.
        /// </summary>
        internal static string YearReplace(string subjectString, int initialValue)
        {
            Dictionary<string, int> dictionary = new Dictionary<string, int>();

            for (int i = -50; i <= 50; i++)
            {
                int y = i + initialValue;

                if (i < 0)
                {
                    dictionary.Add("[Year" + (i) + "]", y);
                }
                else if (i > 0)
                {
                    dictionary.Add("[Year+" + i + "]", i + initialValue);
                }
                else
                {
                    dictionary.Add("[Year]", initialValue);
                }
            }

            foreach (var @var in dictionary.Keys)
            {
                int year = dictionary[@var];

                subjectString = subjectString.Replace(@var, year.ToString());
            }

            return subjectString;
        }

        // An advanced replace of "date" variables
        public static string AdvancedReplace(string @var, DateTime invoiceDate)
        {
            try
            {
                // Matches DATE[year.month.day.format]. Each number group takes one leading
                // character of any kind, which allows a sign such as - or +, followed by digits.
                // One arbitrary separator character follows the day. The format may contain
                // letters, digits, underscore, hyphen, dot, space and slash, but no closing
                // bracket.
                Regex advancedVariablesRegex =
                    new Regex("DATE\\[(?<year>.[0-9]*)\\.(?<month>.[0-9]*)\\.(?<day>.[0-9]*).(?<format>.[a-zA-Z0-9_\\-. /]*)\\]");
                var matches = advancedVariablesRegex.Matches(@var);
                if (matches.Count > 0)
                {
                    for (int i = 0; i < matches.Count; i++)
                    {
                        var match = matches[i];
                        string wholeMatch = match.Value;

                        var day = Convert.ToInt32(match.Groups["day"].Value);
                        var month = Convert.ToInt32(match.Groups["month"].Value);
                        var year = Convert.ToInt32(match.Groups["year"].Value);
                        var format = match.Groups["format"].Value;

                        // Offsets apply in the order years, months, days, and AddMonths clamps to
                        // the month's end. Take an invoice date on the 31st with
                        // DATE[0.1.-1.dd.MM.yyyy]: it first moves to the 30th of a following
                        // 30-day month, then back one day to the 29th, and is formatted as
                        // dd.MM.yyyy.
                        var computedDate = invoiceDate.AddYears(year).AddMonths(month).AddDays(day);
                        // Replace swaps every copy of this exact match text, so an expression
                        // repeated word for word is handled on its first pass.
                        @var = @var.Replace(wholeMatch, computedDate.ToString(format));
                    }
                }
            }
            catch
            {
                // Any failure returns the string with the replacements made so far. This covers a
                // number group that Convert.ToInt32 rejects, a shift out of the DateTime range, or
                // a format that ToString rejects.
                return @var;
            }

            return @var;
        }

        /// <summary>
        /// Returns true when the day is below 1 or past the month's length. February instead
        /// accepts up to 30 in any year, leaving days 29 and 30 to be clamped by
        /// ComputeInvoiceTemplateDateWithSpecialFebruaryCase. For other months,
        /// DateTime.DaysInMonth throws ArgumentOutOfRangeException when month is outside 1..12.
        /// </summary>
        public static bool IsDateOutOutOfBounds(int day, int month, int year)
        {
            if (month != Month.February)
            {
                return day < 1 || DateTime.DaysInMonth(year, month) < day;
            }
            else
            {
                return day < 1 || 30 < day;
            }
        }

        /// <summary>
        /// Holds the month number that both February checks compare against.
        /// </summary>
        internal struct Month
        {
            internal const int February = 2;
        }
    }
}
