using System;

namespace AutoFtp.Control.Logging
{
    /// <summary>
    /// An error of the XML log: an invalid setting or a log file that cannot be read.
    /// </summary>
    public class LogException : Exception
    {
        public LogException()
        {
        }

        public LogException(string message)
            : base(message)
        {
        }
    }
}
