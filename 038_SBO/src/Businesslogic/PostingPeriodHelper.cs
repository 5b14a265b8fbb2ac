/*
 * Reads the posting period that contains a given date from the OFPR table. It returns either the
 * period's status, mapped to PostingPeriodStatus, or its AbsEntry key. Both queries bind the date
 * as a parameter and match it against each period's F_RefDate to T_RefDate range.
 */
using System;
using SBO.DI;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Contains common methods for working with the Posting Period information
    /// </summary>
    public static class PostingPeriodHelper
    {
        public static bool IsPostingPeriodLocked(DateTime docDate)
        {
            return GetPostingPeriodStatus(docDate) == PostingPeriodStatus.Locked;
        }
        public static PostingPeriodStatus GetPostingPeriodStatus(DateTime docDate)
        {
            const string sqlQuery = @"SELECT PeriodStat FROM OFPR WHERE @DocDate BETWEEN F_RefDate AND T_RefDate";
            var sqlCommand = new B1RecordsetCommand(sqlQuery);
            sqlCommand.AddParameter("@DocDate", docDate);
            // The status letter is upper-cased, so a lower-case code maps the same way. Any letter
            // other than N, S, C or Y yields Unknown.
            string result = sqlCommand.ExecuteAndGetStringValue().ToUpperInvariant();

            switch (result)
            {
                case "N":
                    return PostingPeriodStatus.Unlocked;
                case "S":
                    return PostingPeriodStatus.UnlockedExceptSales;
                case "C":
                    return PostingPeriodStatus.ClosingPeriod;
                case "Y":
                    return PostingPeriodStatus.Locked;
                default:
                    return PostingPeriodStatus.Unknown;
            }
        }

        public static int GetPostingPeriodFromDate(DateTime docDate)
        {
            const string sqlQuery = @"SELECT AbsEntry FROM OFPR WHERE @DocDate BETWEEN F_RefDate AND T_RefDate";
            var sqlCommand = new B1RecordsetCommand(sqlQuery);
            sqlCommand.AddParameter("@DocDate", docDate);
            return sqlCommand.ExecuteAndGetIntegerValue();
        }
    }
}
