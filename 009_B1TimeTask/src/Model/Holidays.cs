using System;
using SBO.DataAccess;

namespace B1TimeTask.Model
{
    /// <summary>
    /// The holidays of the company's holiday calendar (OADM.HldCode, its date ranges in HLD1).
    /// </summary>
    public static class Holidays
    {
        public static bool IsHoliday(DateTime date)
        {
            var command = new DataLayerCommand("SELECT COUNT(*) FROM HLD1 T0 INNER JOIN OADM T1 ON T1.HldCode = T0.HldCode WHERE T0.StrDate <= @Date AND T0.EndDate >= @Date");
            command.AddParameter("@Date", date.Date);
            return DataLayer.GetValueAsInteger(command) > 0;
        }
    }
}
