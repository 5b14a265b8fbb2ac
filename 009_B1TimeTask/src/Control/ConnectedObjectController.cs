/*
 * Resolves a type code and id into an IConnectedObject, either a business partner ("2") or a sales
 * order ("17"), and caches the results in a static list. The first GetConnectedObject call loads
 * every distinct type/id pair referenced by BOY_38_TASK rows. A lookup missing from the list
 * queries OCRD or ORDR directly and appends the result. RefreshCache replaces the whole list with
 * a fresh load. GetConnectedObjectsAsValidValues supplies the two type codes with translated
 * labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SBO.DataAccess;
using Elderix.Utilities;
using B1TimeTask.Model;
using SBO.QuariFen.LRF;

namespace B1TimeTask.Control
{
    public static class ConnectedObjectController
    {
        public const string TypeCodeBusinessPartner = "2";
        public const string TypeCodeSalesOrder = "17";
        /// <summary>
        /// Stays null until the first GetConnectedObject or RefreshCache call. After that, entries
        /// are only appended, and the list changes otherwise only when RefreshCache replaces it.
        /// </summary>
        private static List<IConnectedObject> _existingObjects;

        public static IConnectedObject GetConnectedObject(string type, string id)
        {
            if (_existingObjects == null)
            {
                _existingObjects = GetFromDatabase();
            }

            // Matches on exact string equality of both type and id.
            IConnectedObject obj = _existingObjects.FirstOrDefault(x => x.ConnectedObjectType == type && x.Id == id);

            if (obj == null)
            {
                switch (type)
                {
                    case "2": //Business partner
                        if (!string.IsNullOrEmpty(id))
                        {
                            // For a business partner the id is the CardCode, so it serves as id,
                            // display value and code. Only the name comes from OCRD, with the id
                            // escaped by StringHelper first.
                            string name = DataLayer.GetValueAsString(string.Format("SELECT CardName FROM OCRD WHERE CardCode = N'{0}'", StringHelper.PrepareAsSqlValue(id)));
                            obj = new ConnectedObjectAdapter(id, id, type, id, name);
                        }
                        break;
                    case "17": //Sales order
                        int docEntry;
                        // The id must parse as an integer DocEntry. For example "abc" leaves obj
                        // null, so the method returns null.
                        if (!string.IsNullOrEmpty(id) && int.TryParse(id, out docEntry))
                        {
                            string query = string.Format(@"SELECT DocNum, CardCode, CardName FROM ORDR WHERE DocEntry = {0}", docEntry);

                            var record = DataLayer.GetRecord(query);
                            try
                            {
                                if (record.HasRow)
                                {
                                    string docNum = record.GetValueAsString("DocNum");
                                    string code = record.GetValueAsString("CardCode");
                                    string name = record.GetValueAsString("CardName");

                                    // The order's DocNum becomes the display value. Its customer's
                                    // CardCode and CardName become code and name. If no order row
                                    // exists, obj stays null.
                                    obj = new ConnectedObjectAdapter(id, docNum, type, code, name);
                                }
                            }
                            finally
                            {
                                record.Close();
                            }
                        }
                        break;
                    // Any other type code resolves to null.
                    default:
                        break;
                }


                // Only resolved objects are cached. A null result is not stored, so the next call
                // for the same pair queries the database again.
                if (obj != null && !_existingObjects.Any(x => x.ConnectedObjectType == obj.ConnectedObjectType && x.Id == obj.Id))
                {
                    _existingObjects.Add(obj);
                }

            }


            return obj;
        }

        



        /// <summary>
        /// Returns one object per distinct pair of type and id in the task table where both columns
        /// are non-null. The CASE expressions take Code, Name and DisplayValue from OCRD for '2'
        /// and from ORDR for '17', with DocNum cast to NVARCHAR so both branches return text.
        /// </summary>
        private static List<IConnectedObject> GetFromDatabase()
        {
            List<IConnectedObject> list = new List<IConnectedObject>();

            var query = new StringBuilder();

            query.AppendFormat("SELECT ");
            query.AppendFormat("T0.U_{0}, ", "BOY_CONNOBJ");
            query.AppendFormat("T0.U_{0}, ", "BOY_CONNOBJID");
            query.AppendFormat("CASE T0.U_{0} ", "BOY_CONNOBJ");
            query.AppendFormat("WHEN '2' THEN T0.U_{0} ", "BOY_CONNOBJID");
            query.AppendFormat("WHEN '17' THEN (SELECT TS0.CardCode FROM ORDR TS0 WHERE TS0.DocEntry = T0.U_{0}) ", "BOY_CONNOBJID");
            query.AppendFormat("END AS Code, ");
            query.AppendFormat("CASE T0.U_{0} ", "BOY_CONNOBJ");
            query.AppendFormat("WHEN '2' THEN (SELECT TS0.CardName FROM OCRD TS0 WHERE TS0.CardCode = T0.U_{0}) ", "BOY_CONNOBJID");
            query.AppendFormat("WHEN '17' THEN (SELECT TS0.CardName FROM ORDR TS0 WHERE TS0.DocEntry = T0.U_{0}) ", "BOY_CONNOBJID");
            query.AppendFormat("END AS Name, ");
            query.AppendFormat("CASE T0.U_{0} ", "BOY_CONNOBJ");
            query.AppendFormat("WHEN '2' THEN (SELECT TS0.CardCode FROM OCRD TS0 WHERE TS0.CardCode = T0.U_{0}) ", "BOY_CONNOBJID");
            query.AppendFormat("WHEN '17' THEN (SELECT CAST(TS0.DocNum AS NVARCHAR(20)) FROM ORDR TS0 WHERE TS0.DocEntry = T0.U_{0}) ", "BOY_CONNOBJID");
            query.AppendFormat("END AS DisplayValue ");
            query.AppendFormat("FROM [@{0}] T0 ", "BOY_38_TASK");
            query.AppendFormat("WHERE T0.U_{0} IS NOT NULL ", "BOY_CONNOBJ");
            query.AppendFormat("AND T0.U_{0} IS NOT NULL ", "BOY_CONNOBJID");
            // Grouping collapses the many tasks that point at the same object into one row. Each
            // CASE subquery depends only on the grouped columns.
            query.AppendFormat("GROUP BY T0.U_{0}, T0.U_{1} ", "BOY_CONNOBJ", "BOY_CONNOBJID");

            var records = DataLayer.GetRecords(query.ToString());
            try
            {
                
                foreach (var record in records.Rows)
                {
                    // The type is upper-cased before the switch compares it with "2" and "17".
                    string conObjType = record.GetValueAsString("U_BOY_CONNOBJ").ToUpperInvariant();
                    string conObjId = record.GetValueAsString("U_BOY_CONNOBJID");
                    string code = record.GetValueAsString("Code");
                    string name = record.GetValueAsString("Name");
                    string value = record.GetValueAsString("DisplayValue");

                    switch (conObjType)
                    {
                        case "2": //Business Partner
                            list.Add(new ConnectedObjectAdapter(conObjId, value, conObjType, code, name));
                            break;
                        case "17": //Sales Order
                            list.Add(new ConnectedObjectAdapter(conObjId, value, conObjType, code, name));
                            break;
                        default:
                            // One unknown type aborts the whole load, after the finally has closed
                            // the record set. A failed first load leaves the cache null, and a
                            // failed RefreshCache keeps the previous list.
                            throw new Exception("Unknown connection type");
                    }
                }

            }
            finally
            {
                records.Close();
            }

            return list;
        }
        public static Dictionary<string, string> GetConnectedObjectsAsValidValues()
        {
            // Builds a new dictionary on each call. Its keys equal the TypeCode constants above.
            Dictionary<string, string> list = new Dictionary<string, string>()
            {
                { "2", SboTranslation.BusinessPartner },
                { "17", SboTranslation.SalesOrder },
            };

            return list;
        }
   

        public static void RefreshCache()
        {
            _existingObjects = GetFromDatabase();
        }
    }
}
