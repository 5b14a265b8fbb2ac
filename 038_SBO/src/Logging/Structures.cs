/*
 * Defines the kinds of log entry and a set of string constants naming the parts of a log record.
 * The constants are grouped by nested structs and read as paths such as
 * LogXmlStructure.Events.Event.AttDate.
 */
using System;
using System.ComponentModel;

namespace SBO.Logging
{
    /// <summary>
    /// Error is 0, so default(LogEntryType) is Error, not Unknown; Unknown sits at 999, apart from
    /// the 0 to 2 range.
    /// </summary>
    public enum LogEntryType
    {
        // Fields
        [Description("Error")]
        Error = 0,
        [Description("Information")]
        Information = 1,
        [Description("Warning")]
        Warning = 2,
        [Description("Unknown")]
        Unknown = 999
    }
    /// <summary>
    /// These structs hold only const strings, which the compiler copies into each caller, so
    /// changing a value needs the code that uses it to be rebuilt.
    /// </summary>
    public struct LogXmlStructure
    {
        public struct Events
        {
            // Fields
            public const string Uid = "Events";
            public const string AttLogName = "LogName";
            public struct Event
            {
                // Fields
                public const string Uid = "Event";
                public const string AttDate = "Date";
                public const string AttTime = "Time";
                public const string AttType = "Type";
                public const string AttSource = "Source";
                public const string AttEventId = "EventId";
                public const string AttCategory = "Category";
                public const string AttUser = "User";
                public const string AttDatabase = "Database";

                public struct Message
                {
                    public const string Uid = "Message";
                }
            }
        }
    }
}
