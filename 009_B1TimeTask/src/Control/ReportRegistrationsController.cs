/*
 * Builds the SQL for the time registration selection screen and the value lists for its month and
 * year pickers. Both SQL methods select the same columns from the time registration table joined
 * to employees, tasks and business partners. They start the WHERE clause with 1 = 1 so that
 * caller-supplied condition fragments can be appended in order. The personal variant also filters
 * on the current employee. The management variant instead adds the employee's full name as the
 * first column. Column headings come from translation strings, so they follow the UI language.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Elderix.Utilities;

namespace B1TimeTask.Control
{
    /// <summary>
    /// Contains methods related to registrations selection screen
    /// </summary>
    public static class ReportRegistrationsController
    {
        #region Selection sql
        
        /// <summary>
        /// Gets the sql to select time registrations matching the input of the selection screen
        /// </summary>
        /// <param name="andConditions">All and conditions</param>
        /// <returns>Sql to select time registrations matching the input of the selection screen</returns>
        public static string GetMyRegistrationsSql(List<string> andConditions)
        {
            var builder = new StringBuilder();

            // Each fragment begins with a space so consecutive appends do not run together into
            // invalid SQL.
            builder.AppendFormat(" SELECT");

            // The U_ prefix plus the field name forms the user-defined column name, and the alias
            // is the translated heading in single quotes.
            builder.AppendFormat(" T0.U_{0} AS '{1}',", "BOY_DT", SBO.QuariFen.LRF.SboTranslation.Date);

            builder.AppendFormat(" T0.DocEntry AS '{0}',", LRF.Translation.RegistrationNumber);

            builder.AppendFormat(" T0.U_{0} AS '{1}',", "BOY_TASKFK", LRF.Translation.Task);

            // Task name and business partner columns come from the joined task row T2, while date,
            // hours and remarks come from the registration row T0.
            builder.AppendFormat(" T2.U_{0} AS '{1}',", "BOY_NAME", LRF.Translation.Task + " " + SBO.QuariFen.LRF.SboTranslation.Name);
            builder.AppendFormat(" T2.U_{0} AS '{1}',", "BOY_BP_C", SBO.QuariFen.LRF.SboTranslation.BpCode);
            builder.AppendFormat(" T2.U_{0} AS '{1}',", "BOY_BP_N", SBO.QuariFen.LRF.SboTranslation.BpName);

            builder.AppendFormat(" T0.U_{0} AS '{1}',", "BOY_HOURS", LRF.Translation.Hours);

            // Picks billable hours by the task's billing type: hourly rate and fixed price both
            // show the registration's invoiced hours, and not billable shows the literal '0'.
            // There is no ELSE, so any other billing type value yields NULL; for example, a task
            // whose type matches none of the three values gets an empty billable hours cell.
            builder.AppendFormat(" CASE ");
            builder.AppendFormat(" WHEN T2.U_{0} = {1} THEN T0.U_{2}", "BOY_BILLT", (int)Model.BillingType.HourlyRate, "BOY_INV_HOURS");
            builder.AppendFormat(" WHEN T2.U_{0} = {1} THEN T0.U_{2}", "BOY_BILLT", (int)Model.BillingType.FixedPrice, "BOY_INV_HOURS");
            builder.AppendFormat(" WHEN T2.U_{0} = {1} THEN '{2}' ", "BOY_BILLT", (int)Model.BillingType.NotBillable, 0);
            builder.AppendFormat(" END AS '{0}',", LRF.Translation.Billable + " " + LRF.Translation.Hours);

            builder.AppendFormat(" T0.U_{0} AS '{1}',", "BOY_APP_EMP", LRF.Translation.Approved);
            builder.AppendFormat(" T0.U_{0} AS '{1}',", "BOY_INTCOM_EX", LRF.Translation.InternalRemark);
            builder.AppendFormat(" T0.U_{0} AS '{1}'", "BOY_EXTCOM_EX", LRF.Translation.ExternalRemark);

            // All joins are inner, so a registration appears only if its employee, its task and
            // the task's business partner code all have matching rows.
            builder.AppendFormat(" FROM [@{0}]  T0", "BOY_38_TIMEREG_EX");
            builder.AppendFormat(" INNER JOIN OHEM T1 ON T0.U_{0} = T1.EmpID", "BOY_EMPFK");
            builder.AppendFormat(" INNER JOIN [@{1}] T2 ON T0.[U_{0}] = T2.DocEntry", "BOY_TASKFK", "BOY_38_TASK");
            builder.AppendFormat(" INNER JOIN [dbo].OCRD T3 ON T2.U_{0} = T3.CardCode", "BOY_BP_C");
            
            builder.AppendFormat(" WHERE 1 = 1");

            //Special my registrations
            builder.AppendFormat(" AND T1.EmpID = '{0}'", EmployeeController.CurrentEmployee.Id);

            // Each condition is appended right after the WHERE clause, so it must begin with its
            // own connective such as " AND". Because it is passed as a format string, a literal
            // brace in it must be doubled, or AppendFormat throws a FormatException.
            foreach (string andCondition in andConditions)
            {
                builder.AppendFormat(andCondition);
            }

            // No ORDER BY is added, so row order is left to the database unless a condition
            // supplies one.
            return builder.ToString();
        }

        /// <summary>
        /// Gets the sql to select time registrations matching the input of the selection screen
        /// </summary>
        /// <param name="andConditions">All and conditions</param>
        /// <returns>Sql to select time registrations matching the input of the selection screen</returns>
        public static string GetRegistrationsMangamentSql(List<string> andConditions)
        {
            var builder = new StringBuilder();

            builder.AppendFormat(" SELECT");

            // The name is built by concatenating first and last name with a space and uses a fixed
            // alias rather than a translated one.
            builder.AppendFormat(" T1.Firstname + ' ' + T1.LastName AS Name,");

            builder.AppendFormat(" T0.U_{0} AS '{1}',", "BOY_DT", SBO.QuariFen.LRF.SboTranslation.Date);

            builder.AppendFormat(" T0.DocEntry AS '{0}',", LRF.Translation.RegistrationNumber);

            builder.AppendFormat(" T0.U_{0} AS '{1}',", "BOY_TASKFK", LRF.Translation.Task);

            builder.AppendFormat(" T2.U_{0} AS '{1}',", "BOY_NAME", LRF.Translation.Task + " " + SBO.QuariFen.LRF.SboTranslation.Name);
            builder.AppendFormat(" T2.U_{0} AS '{1}',", "BOY_BP_C", SBO.QuariFen.LRF.SboTranslation.BpCode);
            builder.AppendFormat(" T2.U_{0} AS '{1}',", "BOY_BP_N", SBO.QuariFen.LRF.SboTranslation.BpName);

            builder.AppendFormat(" T0.U_{0} AS '{1}',", "BOY_HOURS", LRF.Translation.Hours);

            builder.AppendFormat(" CASE ");
            builder.AppendFormat(" WHEN T2.U_{0} = {1} THEN T0.U_{2}", "BOY_BILLT", (int)Model.BillingType.HourlyRate, "BOY_INV_HOURS");
            builder.AppendFormat(" WHEN T2.U_{0} = {1} THEN T0.U_{2}", "BOY_BILLT", (int)Model.BillingType.FixedPrice, "BOY_INV_HOURS");
            builder.AppendFormat(" WHEN T2.U_{0} = {1} THEN '{2}' ", "BOY_BILLT", (int)Model.BillingType.NotBillable, 0);
            builder.AppendFormat(" END AS '{0}',", LRF.Translation.Billable + " " + LRF.Translation.Hours);

            builder.AppendFormat(" T0.U_{0} AS '{1}',", "BOY_APP_EMP", LRF.Translation.Approved);
            builder.AppendFormat(" T0.U_{0} AS '{1}',", "BOY_INTCOM_EX", LRF.Translation.InternalRemark);
            builder.AppendFormat(" T0.U_{0} AS '{1}'", "BOY_EXTCOM_EX", LRF.Translation.ExternalRemark);

            builder.AppendFormat(" FROM [@{0}]  T0", "BOY_38_TIMEREG_EX");
            builder.AppendFormat(" INNER JOIN OHEM T1 ON T0.U_{0} = T1.EmpID", "BOY_EMPFK");
            builder.AppendFormat(" INNER JOIN [@{1}] T2 ON T0.[U_{0}] = T2.DocEntry", "BOY_TASKFK", "BOY_38_TASK");
            builder.AppendFormat(" INNER JOIN [dbo].OCRD T3 ON T2.U_{0} = T3.CardCode", "BOY_BP_C");
            
            // Unlike the personal query, no employee filter is added here, so every employee's
            // registrations match unless the appended conditions restrict them.
            builder.AppendFormat(" WHERE 1 = 1");

            foreach (string andCondition in andConditions)
            {
                builder.AppendFormat(andCondition);
            }

            return builder.ToString();
        }
        
        #endregion

        #region Valid Values

        
        /// <summary>
        /// Gets all months as valid values
        /// </summary>
        public static Dictionary<string, string> GetMonthsAsValidValues()
        {
            // The empty first entry lets the picker show no month. Keys "1" to "12" are month
            // numbers, so a selected key can be compared directly with a date's month.
            return new Dictionary<string, string>
                       {
                           {string.Empty, string.Empty},
                           {"1", LRF.Translation.January},
                           {"2", LRF.Translation.February},
                           {"3", LRF.Translation.March},
                           {"4", LRF.Translation.April},
                           {"5", LRF.Translation.May},
                           {"6", LRF.Translation.June},
                           {"7", LRF.Translation.July},
                           {"8", LRF.Translation.August},
                           {"9", LRF.Translation.September},
                           {"10", LRF.Translation.October},
                           {"11", LRF.Translation.November},
                           {"12", LRF.Translation.December}
                       };
        }

        /// <summary>
        /// Gets all years as valid values
        /// </summary>
        public static Dictionary<string, string> GetYearsAsValidValues()
        {
            // An empty key is added first so the picker can be left blank, and the years follow in
            // ascending insertion order.
            var yearValidValues = new Dictionary<string, string>();
            yearValidValues.Add(string.Empty, string.Empty);

            //Go back 11 years
            for (int backwards = 11; backwards > 0; backwards--)
            {
                // If the current year is Y, this loop adds Y-11 through Y-1. The current year and
                // the next ten are then added, giving 22 years plus the empty entry.
                string year = DateTime.Now.AddYears(-backwards).Year.ToString(CultureInfo.InvariantCulture);
                yearValidValues.Add(year, year);
            }

            //Current year
            string currentYear = DateTime.Now.Year.ToString(CultureInfo.InvariantCulture);
            yearValidValues.Add(currentYear, currentYear);

            //Go forwards 10 years
            for (int forwards = 1; forwards < 11; forwards++)
            {
                string year = DateTime.Now.AddYears(+forwards).Year.ToString(CultureInfo.InvariantCulture);
                yearValidValues.Add(year, year);
            }

            return yearValidValues;
        }
        #endregion
    }
}
