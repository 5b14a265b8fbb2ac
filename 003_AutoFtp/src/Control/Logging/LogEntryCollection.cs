/*
 * Wraps a list of log entries so outside code can only read them by index and count, while the
 * assembly itself fills the list through InnerList.
 */
using System.Collections.Generic;

namespace AutoFtp.Control.Logging
{
    public class LogEntryCollection
    {
        private readonly List<LogEntry> _innerList;


        internal LogEntryCollection()
        {
            this._innerList = new List<LogEntry>();
        }


        /// <summary>
        /// An index outside 0 to Count minus 1 throws from the underlying list.
        /// </summary>
        public LogEntry this[int index]
        {
            get { return this._innerList[index]; }
        }


        public int Count
        {
            get { return this._innerList.Count; }
        }


        internal List<LogEntry> InnerList
        {
            get { return this._innerList; }
        }
    }
}
