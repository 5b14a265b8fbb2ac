using System.Data.Odbc;
using SBO.DataAccess.AdoNet;

namespace SBO.DataAccess.Hana
{
    /// <summary>
    /// The current row of an ODBC reader; an ODBC reader is an ADO.NET reader, so the values are
    /// read the same way as by AdoNetDataLayerReaderRow.
    /// </summary>
    public class HanaDataLayerReaderRow : AdoNetDataLayerReaderRow
    {
        public HanaDataLayerReaderRow(OdbcDataReader reader) : base(reader)
        {
        }
    }
}
