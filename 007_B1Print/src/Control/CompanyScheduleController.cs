/*
 * Loads schedule records from the BOY_85_SCHEDULES user table into CompanySchedule objects and
 * keeps them in a static, lazily filled cache. GetSchedules and GetSchedule read through the
 * cache, and the first call after start-up or after ResetCache triggers one GetFromDatabase query.
 * Each row becomes one schedule, with column values converted to strings, integers, booleans,
 * dates and the ReportEvent enum. GetFromDatabase itself always queries and never touches the
 * cache.
 */
using System.Collections.Generic;
using System.Linq;
using B1Print.Model;
using SBO.DataAccess;
    using System.Text;

namespace B1Print.Control
{
    public static class CompanyScheduleController
    {
        /// <summary>
        /// Null means "not loaded yet"; GetSchedules fills it on demand and ResetCache sets it back
        /// to null.
        /// </summary>
        private static List<CompanySchedule> _companySchedules;

        /// <summary>
        /// Returns the first cached schedule whose ConfigurationId equals the argument exactly, or
        /// null when none matches (including when the list is empty).
        /// </summary>
        public static CompanySchedule GetSchedule(string configurationId)
        {
            return GetSchedules().FirstOrDefault(x => x.ConfigurationId == configurationId);
        }

        /// <summary>
        /// Only drops the reference; the reload happens on the next GetSchedules or GetSchedule
        /// call, not here.
        /// </summary>
        public static void ResetCache()
        {
            _companySchedules = null;
        }

        /// <summary>
        /// Hands out the cached list instance itself, so items a caller adds or removes stay in the
        /// cache until the next ResetCache.
        /// </summary>
        public static List<CompanySchedule> GetSchedules()
        {
            if (_companySchedules == null)
            {
                _companySchedules = GetFromDatabase();
            }

            return _companySchedules;
        }

        /// <summary>
        /// Builds a SELECT of twenty U_-prefixed columns, runs it, and maps every returned row to a
        /// new CompanySchedule; no rows gives an empty list.
        /// </summary>
        public static List<CompanySchedule> GetFromDatabase()
        {
            StringBuilder sql = new StringBuilder();

            // Each column listed here must match a name read below by GetValueAs..., so a new
            // field needs both an entry here and a read in the loop.
            sql.AppendFormat(
                "SELECT ");
            sql.AppendFormat(
                "U_{0}, ", "BOY_NAME");
            sql.AppendFormat(
                "U_{0}, ", "BOY_MASS");
            sql.AppendFormat(
                "U_{0}, ", "BOY_ACTION");
            sql.AppendFormat(
                "U_{0}, ", "BOY_RCONF");
            sql.AppendFormat(
                "U_{0}, ", "BOY_CONFID");
            sql.AppendFormat(
                "U_{0}, ", "BOY_IDAH");
            sql.AppendFormat(
                "U_{0}, ", "BOY_IDAP");
            sql.AppendFormat(
                "U_{0}, ", "BOY_ODSTBP");
            sql.AppendFormat(
                "U_{0}, ", "BOY_PDF");
            sql.AppendFormat(
                "U_{0}, ", "BOY_PDT");
            sql.AppendFormat(
                "U_{0}, ", "BOY_INF");
            sql.AppendFormat(
                "U_{0}, ", "BOY_INT");
            sql.AppendFormat(
                "U_{0}, ", "BOY_BPFROM");
            sql.AppendFormat(
                "U_{0}, ", "BOY_BPTO");
            sql.AppendFormat(
                "U_{0}, ", "BOY_BPGRP");
            sql.AppendFormat(
                "U_{0}, ", "BOY_BPIBWZB");
            sql.AppendFormat(
                "U_{0}, ", "BOY_BPPROP");
            sql.AppendFormat(
                "U_{0}, ", "BOY_BPPROPAO");
            sql.AppendFormat(
                "U_{0}, ", "BOY_PBPROPI");
            sql.AppendFormat(
                "U_{0} ", "BOY_ACTIVE");
            // The table name goes in square brackets because the user-table name begins with @.
            sql.AppendFormat(
                "FROM [@{0}] ", "BOY_85_SCHEDULES");

            var rs = DataLayer.GetRecords(sql.ToString());

            var result = new List<CompanySchedule>();

            // The finally block closes the record set even when a value conversion or a
            // constructor call throws part-way through the rows.
            try
            {
                foreach (var row in rs.Rows)
                {
                    var name = row.GetValueAsString("U_BOY_NAME");
                    var massType = row.GetValueAsString("U_BOY_MASS");
                    var configFile = row.GetValueAsString("U_BOY_RCONF");
                    var configId = row.GetValueAsString("U_BOY_CONFID");
                    // The stored integer is cast straight to ReportEvent, so the column values
                    // must line up with the enum's numeric values.
                    var action = (ReportEvent)row.GetValueAsInteger("U_BOY_ACTION");
                    var isIdAddressHeader = row.GetValueAsBoolean("U_BOY_IDAH");
                    var isIdAddressPersonOrAccount = row.GetValueAsBoolean("U_BOY_IDAP");
                    var onDemandSendToBp = row.GetValueAsBoolean("U_BOY_ODSTBP");
                    var periodDateFrom = row.GetValueAsDateTime("U_BOY_PDF");
                    var periodDateTo = row.GetValueAsDateTime("U_BOY_PDT");
                    var invoicedFrom = row.GetValueAsInteger("U_BOY_INF");
                    var invoicedTo = row.GetValueAsInteger("U_BOY_INT");
                    var active = row.GetValueAsBoolean("U_BOY_ACTIVE");
                    var bpFrom = row.GetValueAsString("U_BOY_BPFROM");
                    var bpTo = row.GetValueAsString("U_BOY_BPTO");
                    // Both -1 and 0 count as "no group"; for example a stored 0 reaches the
                    // schedule as null, while 5 stays 5.
                    int? bpGroup = row.GetValueAsInteger("U_BOY_BPGRP");
                    if (bpGroup == -1 || bpGroup == 0)
                    {
                        bpGroup = null;
                    }
                    var bpPropertyConditions = row.GetValueAsString("U_BOY_BPPROP");
                    var showInHud = row.GetValueAsBoolean("U_BOY_PBPROPI");
                    var bpPropertyValue = row.GetValueAsString("U_BOY_BPPROPAO");
                    var bpIibWZb = row.GetValueAsBoolean("U_BOY_BPIBWZB");

                    // Arguments are positional and come in a different order from the reads above
                    // (action before configId, active before the address flags), so this order
                    // must follow the CompanySchedule constructor.
                    result.Add(new CompanySchedule(
                        name,
                        massType,
                        configFile,
                        action,
                        configId,
                        active,
                        isIdAddressHeader,
                        isIdAddressPersonOrAccount,
                        onDemandSendToBp,
                        periodDateFrom,
                        periodDateTo,
                        invoicedFrom,
                        invoicedTo,
                        bpFrom,
                        bpTo,
                        bpGroup,
                        bpPropertyConditions,
                        showInHud,
                        bpPropertyValue,
                        bpIibWZb
                        ));
                }
            }
            finally
            {
                rs.Close();
            }
            
            return result;
        }
    }
}
