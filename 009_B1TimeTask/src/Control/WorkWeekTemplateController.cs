/*
 * Creates and queries work-week templates kept in the @BOY_38_WWT user table.
 * SetupStandardConfiguration looks up a template named after the translated standard text. It adds
 * one through the BOY_38_WORKWEEKTMPL user object only when that lookup finds none, so repeated
 * calls add at most one. IsTemplateInUse checks whether any employee row in OHEM refers to a given
 * template number.
 */
#region

using System.Text;
using B1TimeTask.LRF;
using SBO.DataAccess;
using SBO.DI;
using Elderix.Utilities;

#endregion

namespace B1TimeTask.Control
{
    public static class WorkWeekTemplateController
    {
        public static void SetupStandardConfiguration()
        {
            if (!DoesStandardConfigExists())
            {
                var b1UserObject = new B1UserObjectDocument("BOY_38_WORKWEEKTMPL");
                // The name is cut to 254 characters both here and in DoesStandardConfigExists, so
                // the stored name and the searched name stay the same text. The description gets
                // the same shortened text.
                b1UserObject["U_BOY_NAME"].ValueAsString = StringHelper.ShortenString(Translation.Standard, 254);
                b1UserObject["U_BOY_DESCR"].ValueAsString = StringHelper.ShortenString(Translation.Standard, 254);
                // Default week: 8 + 7.5 + 7.5 + 7.5 + 6.5 = 37 hours, with Saturday, Sunday and
                // holidays at 0.
                b1UserObject["U_BOY_ST_MON"].ValueAsDouble = 8; // Monday
                b1UserObject["U_BOY_ST_TUE"].ValueAsDouble = 7.5; // Tuesday
                b1UserObject["U_BOY_ST_WED"].ValueAsDouble = 7.5; // Wednesday
                b1UserObject["U_BOY_ST_THU"].ValueAsDouble = 7.5; // Thursday
                b1UserObject["U_BOY_ST_FRI"].ValueAsDouble = 6.5; // Friday
                b1UserObject["U_BOY_ST_SAT"].ValueAsDouble = 0; // Saturday
                b1UserObject["U_BOY_ST_SUN"].ValueAsDouble = 0; // Sunday
                b1UserObject["U_BOY_ST_HOL"].ValueAsDouble = 0; // Holiday
                var docEntry = b1UserObject.Add();

                SetAllEmployeesToStandardWorkWeek(docEntry);
                System.GC.Collect();
            }
        }

        private static void SetAllEmployeesToStandardWorkWeek(int docEntry)
        {
            var query = new StringBuilder();
            query.AppendFormat("UPDATE ");
            query.AppendFormat("{0} T0 ", "OHEM");
            query.AppendFormat("SET T0.U_{0} = {1} ", "BOY_38_WWT", docEntry);
        }

        private static bool DoesStandardConfigExists()
        {
            var query = new StringBuilder();
            query.AppendFormat("SELECT ");
            query.AppendFormat("COUNT(*) ");
            query.AppendFormat("FROM [@{0}] T0 ", "BOY_38_WWT");
            // Quotes are doubled because the name is placed inside an N'...' literal, and an
            // apostrophe in the translation would otherwise end the literal early.
            query.AppendFormat("WHERE T0.U_{0} = N'{1}' ", "BOY_NAME", StringHelper.ShortenString(Translation.Standard, 254).Replace("'", "''"));
            // One or more matching rows count as existing, so a duplicate name still stops a new
            // template from being added.
            return DataLayer.GetValueAsInteger(query.ToString()) != 0;
        }

        public static bool IsTemplateInUse(int templateDocNum)
        {
            const string query = "SELECT COUNT(*) FROM {0} WHERE U_{1}={2}";
            // The number is formatted straight into the SQL text. A count above zero means at
            // least one employee row holds this value in U_BOY_38_WWT.
            return DataLayer.GetValueAsInteger(string.Format(query,
                                                             "OHEM",
                                                             "BOY_38_WWT",
                                                             templateDocNum)) > 0;
        }
    }
}
