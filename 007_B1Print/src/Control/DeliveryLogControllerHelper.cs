/*
 * Builds only the WHERE clause for a delivery log search, adding one AND condition for each option
 * that is set, and hands that text to DataLayer.ObjectGenerator<DeliveryLogEntry>.GetRecords to
 * get the matching entries.
 */
using System.Collections.Generic;
using System.Text;
using B1Print.Model;
using Elderix.Utilities;
using SBO.DataAccess;

namespace B1Print.Control {
    public class DeliveryLogControllerHelper {
        public static List<DeliveryLogEntry> GetDeliveries(DeliveryLogSearchOptions deliveryLogSearchOptions) {
            var cmd = new StringBuilder ();

            cmd.AppendFormat ("WHERE 1=1 "); // This is bogus - it is only here to make further extensions easier

            if (!string.IsNullOrEmpty (deliveryLogSearchOptions.BpCardCode)) {
                // Text values go through PrepareAsSqlValue before being placed inside the quoted
                // literal; BP code and primary key use N'' literals.
                cmd.AppendFormat (" AND U_{0} = N'{1}' ", "BOY_BP", deliveryLogSearchOptions.BpCardCode.PrepareAsSqlValue ());                
            }

            if (!string.IsNullOrEmpty (deliveryLogSearchOptions.PrimaryKey)) {
                cmd.AppendFormat (" AND U_{0} = N'{1}' ", "BOY_ENTRY", deliveryLogSearchOptions.PrimaryKey.PrepareAsSqlValue ());
            }

            // DateTime.MinValue means no lower bound; dates are written as yyyyMMdd strings and
            // both bounds are inclusive.
            if (deliveryLogSearchOptions.FromDate != System.DateTime.MinValue) {
                cmd.AppendFormat (" AND U_{0} >= '{1}' ", "BOY_DATE", deliveryLogSearchOptions.FromDate.ToString ("yyyyMMdd"));
            }

            if (deliveryLogSearchOptions.ToDate != System.DateTime.MinValue) {
                cmd.AppendFormat (" AND U_{0} <= '{1}' ", "BOY_DATE", deliveryLogSearchOptions.ToDate.ToString("yyyyMMdd"));                
            }

            if (!string.IsNullOrEmpty (deliveryLogSearchOptions.ObjectType)) {
                // Unlike the BP code and key filters, the object type is written as a plain, non-N
                // literal.
                cmd.AppendFormat (" AND U_{0} = '{1}' ", "BOY_OBJECTID", deliveryLogSearchOptions.ObjectType.PrepareAsSqlValue ());
            }

            // Zero means no action filter; otherwise the enum's integer value is compared
            // unquoted.
            if (deliveryLogSearchOptions.ReportActionType != 0) {
                cmd.AppendFormat (" AND U_{0} = {1} ", "BOY_ACTION", (int) deliveryLogSearchOptions.ReportActionType);                
            }

            // A user value of 0 means deliveries by any user are returned.
            if (deliveryLogSearchOptions.User != 0) {
                cmd.AppendFormat (" AND U_{0} = {1} ", "BOY_USER", deliveryLogSearchOptions.User);
            }

            return DataLayer.ObjectGenerator <DeliveryLogEntry>.GetRecords (cmd.ToString ());
        }
    }
}
