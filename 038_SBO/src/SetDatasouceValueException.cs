/*
 * Exception raised when a datasource value is written to an item that is bound to no data source.
 */
using System;

namespace SBO
{
    public class SetDatasouceValueException : Exception
    {
        public SetDatasouceValueException(object source)
            : base(source + " - Item not bound to a dbds or an uds. Do this before using SetDatasourceValue")
        { }
    }
}
