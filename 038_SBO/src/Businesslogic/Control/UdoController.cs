using System.Collections.Generic;
using SAPbobsCOM;
using SBO.Businesslogic.Model;
using SBO.DI;

namespace SBO.Businesslogic.Control
{
    /// <summary>
    /// The UDO holding class, used in lite applications only. This implementation is caching based. In the case of updates,
    /// or additions - inform the framework about the change by instantiation of a new instance of this class with the parameter
    /// getCached set to false, in order to rebuild the key store.
    /// </summary>
    public class UdoController
    {
        /// <summary>
        /// This is a single static list shared by every caller and every instance of the class.
        /// Whatever one caller does to the returned list, the others see it, because the same list
        /// object is handed out each time.
        /// </summary>
        private static List<Udo> _cached;

        public static List<Udo> GetAll(bool getCached)
        {
            // The database is read on first use, or whenever the caller passes false. Passing
            // false replaces the shared list for all later callers, even those that pass true.
            if (_cached == null || !getCached)
            {
                _cached = GetFromDatabase();
            }
            return _cached;
        }

        /// <summary>
        /// Fetches the collection of UDOs from the centre database.
        /// </summary>
        private static List<Udo> GetFromDatabase()
        {
            var lst = new List<Udo>();
            // The columns are read below by name. A column removed from this SELECT must also be
            // removed from the constructor call, or the read by that name will not find it.
            var qry = new B1Recordset("SELECT Code, Name, TableName, LogTable, Type, MngSeries, CanDelete, CanClose, CanCancel, ExtName, CanFind, CanYrTrnsf, CanDefForm, CanLog, OvrWrtDll, UIDFormat, CanArchive FROM OUDO");
            while (!qry.EoF)
            {
                // The constructor arguments are positional, so their order must match the Udo
                // constructor exactly. The integer type column is cast directly to BoUTBTableType.
                // Any value outside that enumeration still passes the cast unchecked.
                lst.Add(new Udo(qry.GetValueAsString("Code"), qry.GetValueAsString("Name"),
                    qry.GetValueAsString("TableName"), qry.GetValueAsString("LogTable"),
                    (BoUTBTableType)qry.GetValueAsInteger("TYPE"), qry.GetValueAsBoolean("MngSeries"), qry.GetValueAsBoolean("CanDelete"),
                    qry.GetValueAsBoolean("CanClose"), qry.GetValueAsBoolean("CanCancel"), qry.GetValueAsString("ExtName"),
                    qry.GetValueAsBoolean("CanFind"), qry.GetValueAsBoolean("CanYrTrnsf"), qry.GetValueAsBoolean("CanDefForm"),
                    qry.GetValueAsBoolean("CanLog"), qry.GetValueAsBoolean("OvrWrtDll"), qry.GetValueAsBoolean("UIDFormat"),
                    qry.GetValueAsBoolean("CanArchive")));
                // Without this step EoF never becomes true and the loop never ends.
                qry.MoveNext();
            }
            // Forces a full collection each time the list is rebuilt from the database.
            System.GC.Collect();
            return lst;
        }
    }
}
