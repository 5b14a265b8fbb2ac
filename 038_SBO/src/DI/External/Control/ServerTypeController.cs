using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;
using SBO.DI.External.Model;

namespace SBO.DI.External.Control
{
    /// <summary>
    /// The database server types the login offers, rebuilt on every call like the language list.
    /// </summary>
    internal static class ServerTypeController
    {
        public static List<ServerType> GetSupportedServerTypes()
        {
            return new List<ServerType>
                                   {
                                       new ServerType("MSSQL2005", "MS SQL 2005", BoDataServerTypes.dst_MSSQL2005),
                                       new ServerType("MSSQL2008", "MS SQL 2008", BoDataServerTypes.dst_MSSQL2008),
                                       new ServerType("MSSQL2012", "MS SQL 2012", BoDataServerTypes.dst_MSSQL2012),
                                       new ServerType("MSSQL2014", "MS SQL 2014", BoDataServerTypes.dst_MSSQL2014),
                                       new ServerType("HANA", "SAP HANA", BoDataServerTypes.dst_HANADB)
                                   };
        }

        /// <summary>
        /// Comparison ignores case; an unknown or empty code falls back to MS SQL 2008, the type a
        /// new stored connection starts with.
        /// </summary>
        public static BoDataServerTypes GetSapValueFromCode(string code)
        {
            var result = GetSupportedServerTypes().FirstOrDefault(x => x.Code.ToUpperInvariant() == (code ?? string.Empty).ToUpperInvariant());
            return result == null ? BoDataServerTypes.dst_MSSQL2008 : result.DataServerType;
        }

        /// <summary>
        /// An unsupported server type gives null.
        /// </summary>
        public static string GetCodeFromSapValue(BoDataServerTypes serverType)
        {
            var result = GetSupportedServerTypes().FirstOrDefault(x => x.DataServerType == serverType);
            return result == null ? null : result.Code;
        }
    }
}
