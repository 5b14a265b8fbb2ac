using System;
using System.Globalization;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Week arithmetic uses Monday as the first day and ISO 8601 week numbers.
    /// </summary>
    public abstract class DateFunctions
    {
        private static readonly Calendar Cal = CultureInfo.InvariantCulture.Calendar;

        /// <summary>
        /// Får den første dag/dato i uge x indenfor året endeligt (ved slutningen af året går den til næste år hvis man f.eks. spørger om uge 6)
        /// Uge start dagen er: Mandag
        /// </summary>
        /// <param name="week">ugen som der søges for</param>
        /// <returns>Den første dag i denne om nævnte uge</returns>
        public static DateTime GetFirstDayOfWeek(int week)
        {
            // If the current week number is greater than the requested one, the week is looked up
            // in next year, otherwise in this year.
            int lastWeek = GetIso8601WeekFromDateTime(DateTime.Now);
            DateTime firstDay = GetFirstDayOfWeek(week, lastWeek <= week ? DateTime.Now.Year : DateTime.Now.Year + 1);
            bool found = false;
            // Steps one day at a time until a day with the requested week number turns up; a week
            // number no date ever reaches keeps this loop running forever.
            while (!found)
            {
                if (GetIso8601WeekFromDateTime(firstDay) == week)
                {
                    found = true;
                }
                else
                {
                    firstDay = firstDay.AddDays(1);
                }
            }
            return firstDay;
        }

        /// <summary>
        /// Får den første dag/dato i uge x indenfor året
        /// Uge start dagen er: Mandag
        /// </summary>
        /// <param name="week">ugen som der søges for</param>
        /// <param name="year">året som der søges efter ugen i</param>
        /// <returns>Den første dag i denne om nævnte uge</returns>
        public static DateTime GetFirstDayOfWeek(int week, int year)
        {
            var firstDay = new DateTime(year, 1, 1);

            // A year starting Friday to Sunday belongs its first days to the previous year's last
            // week, so the search moves forward to Monday; Monday to Thursday moves back to the
            // Monday on or before 1 January.
            if (firstDay.DayOfWeek == DayOfWeek.Friday || firstDay.DayOfWeek == DayOfWeek.Saturday || firstDay.DayOfWeek == DayOfWeek.Sunday)
            {
                while (firstDay.DayOfWeek != DayOfWeek.Monday)
                {
                    firstDay = firstDay.AddDays(1);
                }
            }
            else
            {
                while (firstDay.DayOfWeek != DayOfWeek.Monday)
                {
                    firstDay = firstDay.AddDays(-1);
                }
            }

            bool found = false;
            // Stops only on a Monday in the requested week, so the result is always a Monday; a
            // week the year does not contain keeps the loop running.
            while (!found)
            {
                int wNum = GetIso8601WeekFromDateTime(firstDay);
                if (wNum == week && firstDay.DayOfWeek == DayOfWeek.Monday)
                {
                    found = true;
                }
                else
                {
                    firstDay = firstDay.AddDays(1);
                }
            }
            return firstDay;
        }

        public static int GetIso8601WeekFromDateTime(DateTime date)
        {
            DayOfWeek day = Cal.GetDayOfWeek(date);
            // Moving Monday to Wednesday forward three days lands on the Thursday of the same
            // week, whose week number is the ISO one; e.g. Monday 29 December 2014 is read as
            // Thursday 1 January 2015, week 1.
            if (day == DayOfWeek.Monday || day == DayOfWeek.Tuesday || day == DayOfWeek.Wednesday)
            {
                date = date.AddDays(3);
            }
            return Cal.GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        }

        /// <summary>
        /// Får den sidste dag/dato i uge x indenfor året enadeligt
        /// </summary>
        /// <param name="week">ugen som der søges i</param>
        /// <returns>Den sidste dag i denne om nævnte uge</returns>
        public static DateTime GetLastDayOfWeek(int week)
        {
            // Six days after the Monday is the Sunday of the same week.
            return GetFirstDayOfWeek(week).AddDays(6);
        }

        /// <summary>
        /// Får den sidste dag/dato i uge x indenfor året
        /// </summary>
        /// <param name="week">ugen som der søges i</param>
        /// <param name="year">året som der søges efter ugen i</param>
        /// <returns>Den sidste dag i denne om nævnte uge</returns>
        public static DateTime GetLastDayOfWeek(int week, int year)
        {
            return GetFirstDayOfWeek(week, year).AddDays(6);
        }

        /// <summary>
        /// Får den første hele uge i en måned
        /// </summary>
        /// <param name="month">måneden som der søges i</param>
        /// <returns>Den første hele uge i måden som der søges i</returns>
        public static int GetFirstFullWeekOfMonth(int month)
        {
            // Returns the week of the first Monday of the month in the current year, the first
            // week that lies wholly in the month.
            var firstDay = new DateTime(DateTime.Now.Year, month, 1);
            return GetIso8601WeekFromDateTime(firstDay.AddDays((8 - (int)firstDay.DayOfWeek) % 7));
        }

        /// <summary>
        /// Får den første hele uge i en måned
        /// </summary>
        /// <param name="month">Måneden som der søges i</param>
        /// <param name="year">Året som der søges i</param>
        /// <returns>Den første hele uge i måden som der søges i</returns>
        public static int GetFirstFullWeekOfMonth(int month, int year)
        {
            var firstDay = new DateTime(year, month, 1);
            return GetIso8601WeekFromDateTime(firstDay.AddDays((8 - (int)firstDay.DayOfWeek) % 7));
        }

        /// <summary>
        /// Monday is 1 and Sunday 7; -1 is kept only if the day matches none of the cases.
        /// </summary>
        public static int GetDayNumberDK(DateTime date)
        {
            var dayNumberDk = -1;
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    dayNumberDk = 1;
                    break;
                case DayOfWeek.Tuesday:
                    dayNumberDk = 2;
                    break;
                case DayOfWeek.Wednesday:
                    dayNumberDk = 3;
                    break;
                case DayOfWeek.Thursday:
                    dayNumberDk = 4;
                    break;
                case DayOfWeek.Friday:
                    dayNumberDk = 5;
                    break;
                case DayOfWeek.Saturday:
                    dayNumberDk = 6;
                    break;
                case DayOfWeek.Sunday:
                    dayNumberDk = 7;
                    break;
            }
            return dayNumberDk;
        }

        public static string GetDayNameDK(DateTime date)
        {
            // The day name is taken from the Danish culture and its first letter upper-cased, e.g.
            // "mandag" becomes "Mandag"; an empty name is returned unchanged.
            CultureInfo cultureInfoDk = new CultureInfo("da-DK");
            string dayName = cultureInfoDk.DateTimeFormat.GetDayName(date.DayOfWeek);
            if(dayName.Length > 0)
            {
                dayName = dayName.Substring(0, 1).ToUpperInvariant() + dayName.Substring(1);
            }
            return dayName;
        }
    }
}
