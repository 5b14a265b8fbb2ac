namespace UniversalFunctions.Public.Log
{
    using System;

    using SBO.Logging;

    /// <summary>
    /// Writes entries to the log file, when logging is enabled.
    /// </summary>
    public class LogController
    {
        /// <summary>
        /// The default log name.
        /// </summary>
        private const string DefaultLogName = "EventLog";

        /// <summary>
        /// The default log source.
        /// </summary>
        private const string DefaultLogSource = "Application";

        /// <summary>
        /// A value indicating whether logging is enabled.
        /// </summary>
        private readonly bool _doLogging;

        /// <summary>
        /// The underlying log.
        /// </summary>
        private readonly SBO.Logging.Log _log;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogController"/> class.
        /// </summary>
        /// <param name="path">
        /// The folder to write the log file in.
        /// </param>
        /// <param name="doLogging">
        /// A value indicating whether logging is enabled.
        /// </param>
        /// <param name="fileName">
        /// The name of the log file, without extension.
        /// </param>
        public LogController(string path, bool doLogging, string fileName = null)
        {
            // The log file is always opened, even when logging is off; the flag only suppresses
            // writes.
            this._doLogging = doLogging;

            if (string.IsNullOrEmpty(fileName))
            {
                // With no file name given, the file is "<path>\EventLog.xml"; otherwise it is
                // "<path>\<fileName>.xml".
                this._log = new SBO.Logging.Log(DefaultLogName, string.Format("{0}\\EventLog.xml", path), DefaultLogSource);
                return;
            }

            this._log = new SBO.Logging.Log(DefaultLogName, string.Format("{0}\\{1}.xml", path, fileName), DefaultLogSource);
        }

        /// <summary>
        /// The type of a log entry.
        /// </summary>
        public enum LogControllerEntryType
        {
            /// <summary>
            /// An error.
            /// </summary>
            Error = 0,

            /// <summary>
            /// An information.
            /// </summary>
            Information = 1,

            /// <summary>
            /// A warning.
            /// </summary>
            Warning = 2,

            /// <summary>
            /// An unknown type.
            /// </summary>
            Unknown = 999
        }

        /// <summary>
        /// Writes a log entry.
        /// </summary>
        /// <param name="message">
        /// The message to write.
        /// </param>
        public void WriteLogEntry(string message)
        {
            if (this._doLogging)
            {
                this._log.WriteEntry(message);
            }
        }

        /// <summary>
        /// Writes a log entry of the given type.
        /// </summary>
        /// <param name="message">
        /// The message to write.
        /// </param>
        /// <param name="type">
        /// The type of the entry.
        /// </param>
        public void WriteLogEntry(string message, LogControllerEntryType type)
        {
            if (this._doLogging)
            {
                // The type check only happens when logging is on, so an undefined type is silently
                // ignored while logging is off.
                switch (type)
                {
                    case LogControllerEntryType.Error:
                        this._log.WriteEntry(message, LogEntryType.Error);
                        return;
                    case LogControllerEntryType.Information:
                        this._log.WriteEntry(message, LogEntryType.Information);
                        return;
                    case LogControllerEntryType.Warning:
                        this._log.WriteEntry(message, LogEntryType.Warning);
                        return;
                    case LogControllerEntryType.Unknown:
                        this._log.WriteEntry(message, LogEntryType.Unknown);
                        return;
                    default:
                        throw new ArgumentOutOfRangeException("type");
                }
            }
        }
    }
}
