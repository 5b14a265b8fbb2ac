/*
 * Exception raised when a datasource value is read from an item that is bound to no data source.
 */
using System;

namespace SBO
{
    public class GetDatasouceValueException : Exception
    {
        public GetDatasouceValueException(object source)
            : base(source + " - Item not bound to a dbds or an uds. Do this before using GetDatasourceValue")
        { }
    }
}
