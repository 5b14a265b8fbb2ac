/*
 * Finds the Monday on or before a given date by stepping back one day at a time.
 */
using System;

namespace B1TimeTask.Control
{
    public class DateTimeController
    {
        public static DateTime GetFirstDayOfWeek(DateTime selectedDate)
        {
            var startDate = selectedDate;
            // A Monday input comes back unchanged, and the time of day is kept, so Thursday 15:00
            // gives Monday 15:00.
            while (startDate.DayOfWeek != DayOfWeek.Monday)
            {
                startDate = startDate.AddDays(-1);
            }

            return startDate;
        }
    }
}
