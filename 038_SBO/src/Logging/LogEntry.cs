/*
 * Holds one log record and defines its sort order and one-line text form. Message, type, event id,
 * category and time are fixed after construction, while Id, user, database and source can still be
 * reassigned. Sorting a list of entries puts the newest first.
 */
using System;

namespace SBO.Logging
{
    public class LogEntry : IComparable<LogEntry>
    {
        internal LogEntry(
            int id, 
            DateTime dateTime,
            string source, 
            string message, 
            LogEntryType type,
            int eventId, 
            int category, 
            string user, 
            string database)
        {
            Id = id;
            Source = source;
            Message = message;
            Type = type;
            EventId = eventId;
            Category = category;
            DateTime = dateTime;
            Database = database;
            User = user;
        }

        public int Id { get; set; }

        public string User { get; set; }

        public string Database { get; set; }

        public string Source { get; set; }

        public string Message { get; private set; }

        public LogEntryType Type { get; private set; }

        public int EventId { get; private set; }

        public int Category { get; private set; }

        public DateTime DateTime { get; private set; }
        
        public override string ToString()
        {
            // Produces the date, the time to the minute, the type name and the message, separated
            // by " | ".
            return DateTime.ToString("yyyy-MM-dd | HH:mm") + " | " + Type + " | " + Message;
        }

        /// <summary>
        /// Reverses both comparisons so the newest entries sort first; for equal times the higher
        /// Id comes first, so ids 5 and 3 at the same minute order as 5, then 3.
        /// </summary>
        public int CompareTo(LogEntry other)
        {
            if (DateTime == other.DateTime)
            {
                return -Id.CompareTo(other.Id);
            }

            return -DateTime.CompareTo(other.DateTime);
        }
    }
}
