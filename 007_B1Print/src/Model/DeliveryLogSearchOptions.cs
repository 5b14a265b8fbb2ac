/*
 * Holds the filters for a delivery log search: object type, user, primary key, business partner
 * code, report action type and a date range. Every value is assigned once in the constructor,
 * since the setters are private and nothing else sets them; no value is checked or normalized.
 */
using System;
using SBO.UI;

namespace B1Print.Model
{
    public class DeliveryLogSearchOptions
    {
        public string ObjectType { get; private set; }
        public int User { get; private set; }
        public string PrimaryKey { get; private set; }
        public string BpCardCode { get; private set; }
        public ReportActionType ReportActionType { get; private set; }
        public DateTime FromDate { get; private set; }
        public DateTime ToDate { get; private set; }

        public DeliveryLogSearchOptions(string objectType, int user, string primaryKey, string bpCardCode, ReportActionType reportActionType, DateTime fromDate, DateTime toDate)
        {
            ObjectType = objectType;
            User = user;
            PrimaryKey = primaryKey;
            BpCardCode = bpCardCode;
            ReportActionType = reportActionType;
            FromDate = fromDate;
            ToDate = toDate;
        }
    }
}
