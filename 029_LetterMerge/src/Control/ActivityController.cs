/*
 * Creates activity records through the DI API for a letter merge. One method registers a file as
 * an attachment and stores the key it receives on the activity. The other copies the activity's
 * fields into a Contacts object and adds it. If AddActivityAttachment runs first, AddActivity
 * links that attachment through AttachmentEntry; if the entry is left at the skip value, the
 * activity is added without one. Both methods return false when the DI add call reports a nonzero
 * result.
 */
using System;
using System.IO;
using LetterMerge.Model;
using SBO.DI;

namespace LetterMerge.Control
{
    public static class ActivityController
    {
        public static bool AddActivityAttachment(LetterMergeActivity activity, AttachmentType attachmentType, string sourceFilePath, string targetFilePath)
        {
            // The source file must exist even for a merged document, where only the file at the
            // target path is attached.
            if (!File.Exists(sourceFilePath))
            {
                throw new Exception(IXVONIX.Translation.FileDoesNotExist);
            }

            var succes = true;

            // A template is attached from a copy made at the target path, which GetTargetFilePath
            // places in the temp folder with a time stamp in its name; File.Copy does not
            // overwrite, so an existing file there throws.
            if (attachmentType == AttachmentType.Template)
            {
                File.Copy(sourceFilePath, targetFilePath);
            }

            var attachment = B1BusinessObjects.Attachments2.TemplateObject;
            attachment.Lines.FileName = Path.GetFileName(targetFilePath);
            attachment.Lines.SourcePath = Path.GetDirectoryName(targetFilePath);
            attachment.Lines.Override = SAPbobsCOM.BoYesNoEnum.tYES;

            // Add returns 0 on success; on failure AttachmentEntry keeps whatever value it had
            // before.
            if (attachment.Add() != 0)
            {
                succes = false;
            }
            else
            {
                // The new entry is the key DI gives the attachment just added.
                activity.AttachmentEntry = GetNewObjectKey.KeyAsInteger;
            }

            // The temporary copy is deleted whether or not the add succeeded, because a failed add
            // is only reported through its result code.
            if (attachmentType == AttachmentType.Template)
            {
                File.Delete(targetFilePath);
            }

            return succes;
        }

        public static bool AddActivity(LetterMergeActivity activity)
        {
	        var oContact = B1BusinessObjects.Contacts.TemplateObject;

            // The one-letter codes match the keys offered by SharedView.GetActivityValidValues;
            // any other letter throws before anything is written.
            switch (activity.Type)
            {
                case "C":
                    oContact.Activity = SAPbobsCOM.BoActivities.cn_Conversation;
                    break;
                case "M":
                    oContact.Activity = SAPbobsCOM.BoActivities.cn_Meeting;
                    break;
                case "T":
                    oContact.Activity = SAPbobsCOM.BoActivities.cn_Task;
                    break;
                case "E":
                    oContact.Activity = SAPbobsCOM.BoActivities.cn_Note;
                    break;
                case "N":
                    oContact.Activity = SAPbobsCOM.BoActivities.cn_Other;
                    break;
                default:
                    throw new Exception("Activity " + activity.Type + " was not accepted as a valid activity main type");
            }

            oContact.ActivityType = activity.ActivityType;

	        if (activity.Subject != string.Empty)
	        {
                oContact.Subject = activity.Subject;
	        }

            oContact.CardCode = activity.BpCode;

	        if (activity.ContactPersonToUse != 0)
	        {
                oContact.ContactPersonCode = activity.ContactPersonToUse;
	        }

            oContact.HandledBy = activity.HandleBy;
            oContact.Details = activity.Details;
            oContact.Notes = activity.Notes;

            // One timestamp fills start and end date and time, so the activity is recorded with
            // zero duration at the moment of the merge.
            var currentDateTime = DateTime.Now;

            oContact.StartDate = currentDateTime;
            oContact.EndDuedate = currentDateTime;
            oContact.StartTime = currentDateTime;
            oContact.EndTime = currentDateTime;
           
            if (activity.AttachmentEntry != SkipAttachment)
            {
                oContact.AttachmentEntry = activity.AttachmentEntry;
            }

            oContact.Personalflag = activity.IsPrivate ? SAPbobsCOM.BoYesNoEnum.tYES : SAPbobsCOM.BoYesNoEnum.tNO;
            oContact.Inactiveflag = activity.Inactive ? SAPbobsCOM.BoYesNoEnum.tYES : SAPbobsCOM.BoYesNoEnum.tNO;
            oContact.Closed = activity.Closed ? SAPbobsCOM.BoYesNoEnum.tYES : SAPbobsCOM.BoYesNoEnum.tNO;

	        // A reminder is never set on a task, even when the activity asks for one.
	        if (activity.Reminder && oContact.Activity != SAPbobsCOM.BoActivities.cn_Task)
	        {
                oContact.Reminder = SAPbobsCOM.BoYesNoEnum.tYES;
                oContact.ReminderPeriod = activity.ReminderPeriod;
                oContact.ReminderType = activity.DurationType;
            }

            var success = oContact.Add() == 0;

            if (success)
            {
                // Only successful adds are counted.
                Module.FeedbackNumberOfMergesWithActivity++;
            }

            return success;
        }

        /// <summary>
        /// Marker value for AttachmentEntry meaning no attachment is linked to the activity.
        /// </summary>
        private const int SkipAttachment = -999;
    }
}
