/*
 * Holds a From/To pair of dates that can only be set through a constructor. The parameterless
 * constructor spans the whole range from DateTime.MinValue to DateTime.MaxValue.
 */
using System;

namespace B1Search.Model
{
    public class DateRange
    {
        public DateRange(DateTime from, DateTime to)
        {
            From = from;
            To = to;
        }

        public DateRange()
            : this(DateTime.MinValue, DateTime.MaxValue)
        {
        }

        public DateTime From { get; private set; }

        public DateTime To { get; private set; }
    }
}
