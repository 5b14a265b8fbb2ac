/*
 * Reads every row of the OUTB table into Udt objects and keeps them in one static list that all
 * callers share. GetAll returns that list and queries again only when nothing is cached yet or the
 * caller passes false, and a new query replaces the cached list.
 */
namespace SBO.Businesslogic.Control
{
    using System;
    using System.Collections.Generic;
    using SBO.DI;

    using System.Xml.Serialization;

    public class UdtController
    {
        private static List<Businesslogic.Model.Udt> _cached;

        public static List<Businesslogic.Model.Udt> GetAll(bool getCached)
        {
            if (_cached == null || !getCached)
            {
                _cached = GetFromDatabase();
            }

            return _cached;
        }

        private static List<Businesslogic.Model.Udt> GetFromDatabase()
        {
            List<Businesslogic.Model.Udt> udts = new List<Businesslogic.Model.Udt>();

            var recordSet = new B1Recordset("SELECT TableName, Descr, " +

                               "TblNum, ObjectType, UsedInObj, LogTable FROM OUTB");

            // Walks the record set forward until EoF, reading each column by name and casting the
            // ObjectType integer to BoUTBTableType.
            while (!recordSet.EoF)
            {
                udts.Add(new Businesslogic.Model.Udt(
                    recordSet.GetValueAsString("TableName"),
                    recordSet.GetValueAsString("Descr"),
                    recordSet.GetValueAsInteger("TblNum"),
                    (SAPbobsCOM.BoUTBTableType)recordSet.GetValueAsInteger("ObjectType"),
                    recordSet.GetValueAsString("UsedInObj"),
                    recordSet.GetValueAsString("LogTable")));
                recordSet.MoveNext();
            }

            GC.Collect();

            return udts;
        }
    }
}
