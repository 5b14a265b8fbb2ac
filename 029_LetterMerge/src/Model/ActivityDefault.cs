/*
 * Holds the default settings for an activity created by a merge: the activity code, the closed,
 * inactive and personal flags, reminder settings, and whether the merge is saved as an activity
 * with the merged file attached as a given attachment type. All values are set once by the
 * constructor and can't be changed afterwards.
 */
using SBO.DataAccess;
using SBO.DI;
using SBO.Enviroment;

namespace LetterMerge.Model
{
    public class ActivityDefault
    {
        /// <summary>
        /// Arguments are matched by position, and several neighbouring parameters share a type
        /// (four bools, then a double and an int), so swapping two of them still compiles but sets
        /// the wrong values.
        /// </summary>
        public ActivityDefault(
                            string activity
                            , bool closed
                            , bool inactive
                            , bool personal
                            , bool reminder
                            , double reminderPeriod
                            , int reminderType
                            , bool saveAsActivity
                            , bool attachMergeFile
                            , AttachmentType attachMergeFileType
                          )
        {
            this.Activity = activity;
            this.AttachMergeFile = attachMergeFile;
            this.AttachMergeFileType = attachMergeFileType;
            this.Closed = closed;
            this.Inactive = inactive;
            this.Personal = personal;
            this.Reminder = reminder;
            this.ReminderPeriod = reminderPeriod;
            this.ReminderType = reminderType;
            this.SaveAsActivity = saveAsActivity;
        }

        public bool SaveAsActivity { get; private set; }
        public bool AttachMergeFile { get; private set; }
        public AttachmentType AttachMergeFileType { get; private set; }
        public string Activity { get; private set; }      
        public bool Personal { get; private set; }
        public bool Closed { get; private set; }
        public bool Inactive { get; private set; }
        public bool Reminder { get; private set; }
        public double ReminderPeriod { get; private set; }
        public int ReminderType { get; private set; }
    }
}
