/*
 * Reads and writes the employee approval flag ("Y" or "N") on time registration records.
 * ApproveTimeRegistration sets the flag on one registration document by key through the
 * user-object API. ApproveDay and RevertApproval both go through SetApproval, which runs one SQL
 * UPDATE over every BOY_38_TIMEREG_EX row for an employee and date. IsDayApproved counts the 'Y'
 * and 'N' rows for one employee and date and turns them into a DayStatus. AreDaysApproved calls it
 * once per calendar day, so a range costs one query per day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SBO.DI;
using SBO.DataAccess;
using Elderix.Utilities;

namespace B1TimeTask.Control
{
    public static class ApprovalController
    {
        public static void ApproveTimeRegistration(int docEntry, bool status)
        {
            try
            {
                B1UserObjectDocument o = new B1UserObjectDocument("BOY_38_TIME_REG");
                o.GetByKey(docEntry);
                // true writes "Y" and false writes "N".
                o["U_BOY_APP_EMP"].ValueAsString = status ? "Y" : "N";
                o.Update();
            }
            finally
            {
                // Sits in finally, so it runs whether GetByKey or Update succeeds or throws.
                GC.Collect();
            }

        }


        public static Model.DayStatus IsDayApproved(int employeeId, DateTime date)
        {
            var query = new StringBuilder();

            query.AppendFormat(" DECLARE @employee INT");
            query.AppendFormat(" SET @employee = {0}", employeeId);

            query.AppendFormat(" DECLARE @date DATETIME");
            query.AppendFormat(" SET @date = '{0}'", DateTimeHelper.PrepareAsSqlValue(date));

            query.AppendFormat(" SELECT");
            // Rows whose flag is neither 'Y' nor 'N', such as NULL, fall into neither count.
            query.AppendFormat(" (SELECT COUNT(*) FROM [@{0}] WHERE U_{1} = @employee AND U_{2} = @date AND U_{3} = 'Y') AS Approved, "
                , "BOY_38_TIMEREG_EX"
                , "BOY_EMPFK"
                , "BOY_DT"
                , "BOY_APP_EMP");

            query.AppendFormat(" (SELECT COUNT(*) FROM [@{0}] WHERE U_{1} = @employee AND U_{2} = @date AND U_{3} = 'N') AS NotApproved"
                , "BOY_38_TIMEREG_EX"
                , "BOY_EMPFK"
                , "BOY_DT"
                , "BOY_APP_EMP");


            var record = DataLayer.GetRecord(query.ToString());
            try
            {
                if (record.HasRow)
                {
                    int approved = record.GetValueAsInteger("Approved");
                    int notApproved = record.GetValueAsInteger("NotApproved");

                    // Worked cases: 3 approved and 0 not gives approved, not empty. 2 and 1 gives
                    // not approved, not empty. 0 and 0 gives not approved, empty. A day with no
                    // rows is never approved.
                    bool isApproved = (notApproved == 0 && approved + notApproved != 0);
                    bool isEmpty = (approved + notApproved == 0);

                    return new Model.DayStatus(isApproved, isEmpty);
                }

                // The finally below still closes the record when this throws.
                throw new Exception("Could not determine if day is approved");
            }
            finally
            {
                record.Close();
            }
        }

        public static void ApproveDay(int employeeId, DateTime date, double difference)
        {
            SetApproval(employeeId, date, true);
        }

        public static void RevertApproval(int employeeId, DateTime date)
        {
            SetApproval(employeeId, date, false);
        }

        private static void SetApproval(int employeeId, DateTime date, bool approve)
        {
            var query = new StringBuilder();

            query.AppendFormat(" UPDATE ");
            query.AppendFormat(" [@{0}] ", "BOY_38_TIMEREG_EX");
            query.AppendFormat(" SET U_{0} = '{1}' ", "BOY_APP_EMP", approve ? "Y" : "N");
            query.AppendFormat(" WHERE U_{0} = {1} ", "BOY_EMPFK", employeeId);
            query.AppendFormat(" AND U_{0} = '{1}' ", "BOY_DT", DateTimeHelper.PrepareAsSqlValue(date));

            DataLayer.ExecuteCommand(query.ToString());
            GC.Collect();
        }

        public static Model.DayStatus[] AreDaysApproved(int employeeId, DateTime from, DateTime to)
        {
            List<Model.DayStatus> list = new List<Model.DayStatus>();
            // Compares only the Date parts, so both ends are inclusive whatever the times of day
            // are. From Monday 14:00 to Wednesday 09:00 yields three statuses. A from after to
            // yields an empty array.
            while (from.Date <= to.Date)
            {
                list.Add(IsDayApproved(employeeId, from));
                from = from.AddDays(1);
            }

            return list.ToArray();
        }
    }
}
