using System;
using System.Globalization;

namespace Elderix.Utilities
{
    public static class DateTimeHelper
    {
        /// <summary>
        /// The date part as yyyyMMdd, the form SQL Server reads the same way in every language
        /// setting; the time of day is dropped. For example, 5 March 2014 gives "20140305".
        /// </summary>
        public static string PrepareAsSqlValue(DateTime value)
        {
            return value.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }
    }
}
