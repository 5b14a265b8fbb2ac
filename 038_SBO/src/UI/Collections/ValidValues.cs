using System;
using System.Collections.Generic;
using System.Globalization;

namespace SBO.UI.Collections
{
    /// <summary>
    /// Valid values for a combo box keyed by value, with the description as dictionary value;
    /// entries are enumerated in the order they were added.
    /// </summary>
    public class ValidValues : Dictionary<string, string>
    {
        /// <summary>
        /// Commonly used valid values.
        /// </summary>
        public static class Common
        {
            /// <summary>
            /// The years from 2000, value and description alike (e.g. "2024"), up to 2020 and on to the
            /// current year + 1, so that the current year (which callers select) is always there.
            /// </summary>
            public static ValidValues Years2000To2020
            {
                get
                {
                    var years = new ValidValues();
                    for (var year = 2000; year <= Math.Max(2020, DateTime.Today.Year + 1); year++)
                    {
                        years.Add(year.ToString(CultureInfo.InvariantCulture), year.ToString(CultureInfo.InvariantCulture));
                    }
                    return years;
                }
            }

            /// <summary>
            /// The months with two-digit values and English names: "01" January … "12" December.
            /// </summary>
            public static ValidValues MonthsUk
            {
                get
                {
                    var months = new ValidValues();
                    for (var month = 1; month <= 12; month++)
                    {
                        months.Add(month.ToString("00", CultureInfo.InvariantCulture), CultureInfo.GetCultureInfo("en-GB").DateTimeFormat.GetMonthName(month));
                    }
                    return months;
                }
            }
        }
    }
}
