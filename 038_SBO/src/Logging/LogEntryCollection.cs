/*
 * Exposes log entries through a read-only indexer and Count, backed by a list created empty in the
 * constructor.
 */
using System.Collections.Generic;

namespace SBO.Logging
{
    public class LogEntryCollection
    {
        private readonly List<LogEntry> _innerList;

        internal LogEntryCollection()
        {
            _innerList = new List<LogEntry>();
        }

        public LogEntry this[int index]
        {
            get { return _innerList[index]; }
        }

        public int Count
        {
            get { return _innerList.Count; }
        }

        /// <summary>
        /// Returns the underlying list itself, so entries added through it within the assembly show
        /// up in the indexer and Count.
        /// </summary>
        internal List<LogEntry> InnerList
        {
            get { return _innerList; }
        }
    }
}
