/*
 * Represents one row of the delivery log user table, with B1Table naming the table and B1Field
 * naming each property's column. The full constructor fills every column. The parameterless
 * constructor leaves all properties at their defaults.
 */
#region Using Directives

using System;
using Elderix.Utilities;
using SBO;
using SBO.Businesslogic;

#endregion

namespace B1Print.Model
{
    [B1Table("@BOY_85_DEL_LOG")]
    public class DeliveryLogEntry : IB1Object
    {
        public DeliveryLogEntry()
        {
        }

        public DeliveryLogEntry(string code, string name, DateTime date, B1Time time, int userSign,
            ReportActionType reportActionType, string objectId, string entry, string id, string notes,
            string businessPartnerCode)
        {
            Code = code;
            Name = name;
            Date = date;
            Time = time;
            UserSign = userSign;
            ReportActionType = reportActionType;
            ObjectId = objectId;
            Entry = entry;
            Id = id;
            // Only the partner code and the notes pass through ShortenString, with limits of 15
            // and 254; the other arguments are stored as given.
            BusinessPartner = businessPartnerCode.ShortenString(15);
            Remarks = notes.ShortenString(254);
        }

        /// <summary>
        /// The setters are private, so code outside this class can set values only through the
        /// constructor.
        /// </summary>
        [B1Field("Code")]
        public string Code { get; private set; }

        [B1Field("Name")]
        public string Name { get; private set; }

        [B1Field("U_BOY_DATE")]
        public DateTime Date { get; private set; }

        [B1Field("U_BOY_TIME")]
        public B1Time Time { get; private set; }

        [B1Field("U_BOY_USER")]
        public int UserSign { get; private set; }

        [B1Field("U_BOY_ACTION")]
        public ReportActionType ReportActionType { get; private set; }

        /// <summary>
        /// Tables.DeliveryLog.Fields calls this column ObjectType. Every column name here is one of
        /// those constants with U_ prepended, and the table name is Tables.DeliveryLog.Uid with @
        /// prepended.
        /// </summary>
        [B1Field("U_BOY_OBJECTID")]
        public string ObjectId { get; private set; }

        [B1Field("U_BOY_ENTRY")]
        public string Entry { get; private set; }

        [B1Field("U_BOY_NOTES")]
        public string Remarks { get; private set; }

        [B1Field("U_BOY_ID")]
        public string Id { get; private set; }

        [B1Field("U_BOY_BP")]
        public string BusinessPartner { get; private set; }
    }
}
