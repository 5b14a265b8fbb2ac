using System;
using System.Security.Permissions;

namespace AutoFtp.Control.Logging
{
    /// <summary>
    /// Represents different types of log entries that can be written to the log.
    /// </summary>
    public enum LogEntryType
    {
        /// <summary>
        /// An error entry.
        /// </summary>
        Error = 0,
        /// <summary>
        /// An information entry.
        /// </summary>
        Information = 1,
        /// <summary>
        /// A warning entry.
        /// </summary>
        Warning = 2,
        /// <summary>
        /// An unknown entry.
        /// </summary>
        Unknown = 999
    }

    /// <summary>
    /// Represents the log xml structure used by the <see cref="Log">Log class.</see>.
    /// </summary>
    public struct LogXmlStructure
    {
        /// <summary>
        /// Represents the Events element.
        /// </summary>
        public struct Events
        {
            /// <summary>
            /// The Unique Identifier (UID) of the element.
            /// </summary>
            public const string Uid = "Events";

            /// <summary>
            /// The Unique Identifier (UID) of the LogName attribute.
            /// </summary>
            public const string AttLogName = "LogName";

            /// <summary>
            /// Represents the Event element.
            /// </summary>
            public struct Event
            {
                /// <summary>
                /// The Unique Identifier (UID) of the element.
                /// </summary>
                public const string Uid = "Event";

                /// <summary>
                /// The Unique Identifier (UID) of the Date attribute.
                /// </summary>
                public const string AttDate = "Date";

                /// <summary>
                /// The Unique Identifier (UID) of the Time attribute.
                /// </summary>
                public const string AttTime = "Time";

                /// <summary>
                /// The Unique Identifier (UID) of the Type attribute.
                /// </summary>
                public const string AttType = "Type";

                /// <summary>
                /// The Unique Identifier (UID) of the Source attribute.
                /// </summary>
                public const string AttSource = "Source";

                /// <summary>
                /// The Unique Identifier (UID) of the EventId attribute.
                /// </summary>
                public const string AttEventId = "EventId";

                /// <summary>
                /// The Unique Identifier (UID) of the Category attribute.
                /// </summary>
                public const string AttCategory = "Category";

                /// <summary>
                /// The Unique Identifier (UID) of the User attribute.
                /// </summary>
                public const string AttUser = "User";

                /// <summary>
                /// The Unique Identifier (UID) of the Database attribute.
                /// </summary>
                public const string AttDatabase = "Database";

                /// <summary>
                /// Represents the Message element.
                /// </summary>
                public struct Message
                {
                    /// <summary>
                    /// The Unique Identifier (UID) of the element.
                    /// </summary>
                    public const string Uid = "Message";
                }
            }
        }
    }
}
