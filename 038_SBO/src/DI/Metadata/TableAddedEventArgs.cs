/*
 * Carries a table's name and description as event data; only the constructor sets the two
 * properties.
 */
using System;

namespace SBO.DI.Metadata
{
    class TableAddedEventArgs : EventArgs
    {
        public string Table { get; private set; }

        public string Description { get; private set; }

        public TableAddedEventArgs(string table, string description)
        {
            Table = table;
            Description = description;
        }
    }
}
