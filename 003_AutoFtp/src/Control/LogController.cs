using AutoFtp.Control.Logging;

namespace AutoFtp.Control
{
    // Wraps the Log-class so that code here can enable/disble logging on the fly 
    internal static class LogController
    {
        // This value is set when starting a grind. As a grind is seen as a transaction
        // all debug info is either carried through or if debug is disabled, none of the 
        // values are returned
        private static bool _doLogging = true;

        /// <summary>
        /// Entries are dropped while logging is off for the current run; nothing is buffered for
        /// later.
        /// </summary>
        public static void WriteDefaultLogEntry(string text)
        {
            if(_doLogging)
                Log.WriteDefaultLogEntry(text);
        }

        /// <summary>
        /// Call at the start of each run; the flag keeps its value until the next call.
        /// </summary>
        public static void Initialize(bool logEnabled)
        {
            _doLogging = logEnabled;
        }
    }
}
