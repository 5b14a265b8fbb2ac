/*
 * Holds the data for one activity record for a business partner. Everything except AttachmentEntry
 * and BpCode is fixed by the constructor, and those two can be changed after it runs.
 * AttachmentEntry starts at a sentinel value until an attachment entry is assigned.
 */
using SAPbobsCOM;
using SBO.DataAccess;
using SBO.DI;
using SBO.Enviroment;
using System;

namespace LetterMerge.Model
{
    public class LetterMergeActivity
    {
        #region Activity Types

        /// <summary>
        /// One-letter activity-kind codes, one constant per kind; they are not referenced in this
        /// class.
        /// </summary>
        public const string ActivityMeeting = "M";
        public const string ActivityNote = "E";
        public const string ActivityOther = "N";
        public const string ActivityPhoneCall = "C";
        public const string ActivityTask = "T";
        /// <summary>
        /// Sentinel meaning that no attachment entry has been assigned yet; every new instance
        /// starts with it.
        /// </summary>
        public const int NoAttachmentEntry = -999;

        #endregion

        #region Class Properties
        public int AttachmentEntry { get; set; }
        public int HandleBy { get; private set; }
        public string BpCode { get; set; }
        public string Details { get; private set; }
        public string Notes { get; private set; }
        public string Type { get; private set; }
        public int ActivityType { get; private set; }
        public string Subject { get; private set; }
        public bool Closed { get; private set; }
        public bool Inactive { get; private set; }
        public bool IsPrivate { get; private set; }
        public bool Reminder { get; private set; }
        public double ReminderPeriod { get; private set; }
        public BoDurations DurationType { get; private set; }
        public int ContactPersonToUse { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Several parameter names differ from the property they fill: activity goes to Type,
        /// handledBy to HandleBy, isPrivate to IsPrivate and reminderDurationType to DurationType.
        /// Because the arguments are positional, callers must keep this order.
        /// </summary>
        public LetterMergeActivity(string bpCardCode, int handledBy,
                                   string details, string notes, string activity,
                                   int activityType, string subject,
                                   bool closed, bool inactive,
                                   bool isPrivate, int contactPersonToUse, bool reminder,
                                   double reminderPeriod, BoDurations reminderDurationType)
        {

            // Set first so that AttachmentEntry holds the sentinel until a caller replaces it.
            AttachmentEntry = NoAttachmentEntry;
            this.BpCode = bpCardCode;
            this.HandleBy = handledBy;
            this.Details = details;
            this.Notes = notes;
            this.Type = activity;
            this.ActivityType = activityType;
            this.Subject = subject;
            this.Closed = closed;
            this.Inactive = inactive;
            this.IsPrivate = isPrivate;
            this.Reminder = reminder;
            this.ReminderPeriod = reminderPeriod;
            this.DurationType = reminderDurationType;
            this.ContactPersonToUse = contactPersonToUse;
        }
        #endregion

    }
}
