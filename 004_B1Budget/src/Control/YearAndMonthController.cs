/*
 * Produces combo box choices for years and months; years use the same string as key and display
 * text.
 */
using System;
using System.Collections.Generic;

namespace B1Budget.Control{
    public static class YearAndMonthController {

        public static Dictionary<string, string> GetYearsAsValidValues(int yearsBackward, int yearsForward) {
            var dict = new Dictionary<string, string>();
            var currentYear = DateTime.Today.Year;
            // The range is inclusive: with yearsBackward 2 and yearsForward 1 in year Y it yields
            // Y-2 through Y+1, four entries, and if the two arguments sum to below zero the result
            // is empty.
            for (var year = currentYear - yearsBackward; year <= currentYear + yearsForward; year++) {
                dict.Add(year.ToString(), year.ToString());
            }
            return dict;
        }

        public static Dictionary<string, string> GetMonthsAsValidValues() {
            var dict = new Dictionary<string, string>();
            for (var month = 1; month <= 12; month++) {
                // The fixed year only makes a valid date; the value is the full month name in the
                // current culture, keyed "1" to "12".
                dict.Add(month.ToString(), new DateTime(2000, month, 1).ToString("MMMM"));
            }

            return dict;
        }
    }
}
