/*
 * Exception for failures on a form data source, named either by table, with a reminder that
 * user-defined tables need their @ prefix, or by index.
 */
using System;

namespace SBO
{
    public class DbDataSourceException : Exception
    {
        public DbDataSourceException(string tableName)
            : base(string.Format("Error working with '{0}' as dbdatasource (Remember that userdefined tables must be referenced with its '@')", tableName))
        { }
        public DbDataSourceException(int index)
            : base(string.Format("Error working with 'Index {0}' as dbdatasource", index))
        { }
    }
}
