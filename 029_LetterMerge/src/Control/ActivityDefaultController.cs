/*
 * Reads and writes the single settings row, keyed "Setup", of the ActivityDefault user table, and
 * converts its U_ columns to and from an ActivityDefault model object. GetConfiguration creates
 * the row on first use through CreateInitialActivityDefault and then reads it again.
 * SaveToDatabase never creates the row and throws if it is missing, so in the code shown a save
 * only works after GetConfiguration has run at least once against the company.
 */
using System;
using LetterMerge.Model;
using SBO.DI;
using Exception = System.Exception;

namespace LetterMerge.Control
{
    public abstract class ActivityDefaultController
    {
        #region Fields

        /// <summary>
        /// Key and name of the one row both public methods look up; every read and write goes
        /// through this single record.
        /// </summary>
        private const string Code = "Setup";

        #endregion Fields

        #region Methods

        public static ActivityDefault GetConfiguration()
        {
            var b1UserTable = new B1UserTable(LetterMerge.Tables.ActivityDefault.Uid);
            // On a miss the row is created with defaults and fetched again; if the second lookup
            // also fails, the method throws instead of returning defaults.
            if (!b1UserTable.GetByKey(Code))
            {
                // The same table object is passed in, so the second GetByKey reloads it with
                // whatever Add stored.
                CreateInitialActivityDefault(b1UserTable);

                if (!b1UserTable.GetByKey(Code))
                {
                    throw new Exception("Unable to get Default Activities. Please restart addon");
                }
            }

            string activity = b1UserTable["U_" + LetterMerge.Tables.ActivityDefault.Fields.Activity].ValueAsString;
            // Boolean columns are read with ValueAsBool, while SaveToDatabase writes them as "Y"
            // or "N" strings, so both sides rely on that encoding.
            bool closed = b1UserTable["U_" + LetterMerge.Tables.ActivityDefault.Fields.Closed].ValueAsBool;
            bool inactive = b1UserTable["U_" + LetterMerge.Tables.ActivityDefault.Fields.Inactive].ValueAsBool;
            bool personal = b1UserTable["U_" + LetterMerge.Tables.ActivityDefault.Fields.Personal].ValueAsBool;
            bool reminder = b1UserTable["U_" + LetterMerge.Tables.ActivityDefault.Fields.Reminder].ValueAsBool;
            double reminderPeriod = b1UserTable["U_" + LetterMerge.Tables.ActivityDefault.Fields.ReminderPeriod].ValueAsDouble;
            int reminderType = b1UserTable["U_" + LetterMerge.Tables.ActivityDefault.Fields.ReminderType].ValueAsInteger;
            bool saveAsActivity = b1UserTable["U_" + LetterMerge.Tables.ActivityDefault.Fields.SaveAsActivity].ValueAsBool;
            bool attachMergeFile = b1UserTable["U_" + LetterMerge.Tables.ActivityDefault.Fields.AttachMergeFile].ValueAsBool;
            // The stored integer is cast straight to AttachmentType without a range check; only 1
            // and 2 are named members.
            AttachmentType attachMergeFileType = (AttachmentType)b1UserTable["U_" + LetterMerge.Tables.ActivityDefault.Fields.AttachMergeFileType].ValueAsInteger;

            ActivityDefault returnOb = new ActivityDefault(activity, closed, inactive, personal, reminder, reminderPeriod, reminderType, saveAsActivity, attachMergeFile, attachMergeFileType);
            return returnOb;
        }

        public static void SaveToDatabase(ActivityDefault activityDefault)
        {
            var b1UserTable = new B1UserTable(LetterMerge.Tables.ActivityDefault.Uid);
            // There is no create-on-miss here, unlike GetConfiguration.
            if (!b1UserTable.GetByKey(Code))
            {
                throw new Exception("Unable to get Default Activities. Please restart addon");
            }

            b1UserTable["U_" + LetterMerge.Tables.ActivityDefault.Fields.Activity].ValueAsString = activityDefault.Activity;
            // Booleans are written as "Y" or "N", the form GetConfiguration reads back with
            // ValueAsBool.
            b1UserTable["U_" + LetterMerge.Tables.ActivityDefault.Fields.AttachMergeFile].ValueAsString = activityDefault.AttachMergeFile ? "Y" : "N";
            b1UserTable["U_" + LetterMerge.Tables.ActivityDefault.Fields.AttachMergeFileType].ValueAsInteger = Convert.ToInt32(activityDefault.AttachMergeFileType);
            b1UserTable["U_" + LetterMerge.Tables.ActivityDefault.Fields.Closed].ValueAsString = activityDefault.Closed ? "Y" : "N";
            b1UserTable["U_" + LetterMerge.Tables.ActivityDefault.Fields.Inactive].ValueAsString = activityDefault.Inactive ? "Y" : "N";
            b1UserTable["U_" + LetterMerge.Tables.ActivityDefault.Fields.Personal].ValueAsString = activityDefault.Personal ? "Y" : "N";
            b1UserTable["U_" + LetterMerge.Tables.ActivityDefault.Fields.Reminder].ValueAsString = activityDefault.Reminder ? "Y" : "N";
            b1UserTable["U_" + LetterMerge.Tables.ActivityDefault.Fields.ReminderPeriod].ValueAsDouble = activityDefault.ReminderPeriod;
            b1UserTable["U_" + LetterMerge.Tables.ActivityDefault.Fields.ReminderType].ValueAsInteger = activityDefault.ReminderType;
            b1UserTable["U_" + LetterMerge.Tables.ActivityDefault.Fields.SaveAsActivity].ValueAsString = activityDefault.SaveAsActivity ? "Y" : "N";

            // Update writes the row loaded by GetByKey back to the table; a false result is turned
            // into an exception.
            if (!b1UserTable.Update())
            {
                throw new Exception("Unable to save Default Activities");
            }
        }

        /// <summary>
        /// Sets only Code, Name and ReminderPeriod (15); every other column keeps whatever the
        /// fresh table object holds. The result of Add is not checked here; the caller's second
        /// GetByKey is what detects a failed insert.
        /// </summary>
        private static void CreateInitialActivityDefault(B1UserTable ut)
        {
            ut.Code = Code;
            ut.Name = Code;
            ut["U_" + LetterMerge.Tables.ActivityDefault.Fields.ReminderPeriod].ValueAsDouble = 15;
            ut.Add();

            GC.Collect();
        }

        #endregion Methods
    }
}
