using System.Collections.Generic;
using B1DocumentManager.Model;
using SBO.DataAccess;

namespace B1DocumentManager.Control
{
    /// <summary>
    /// Reads the files attached to a business partner's activities: each activity points at an
    /// attachment entry, whose lines name the stored files.
    /// </summary>
    internal static class ActivityAttachmentController
    {
        /// <summary>
        /// One attachment per attachment line of the partner's activities, with the full path of
        /// the stored file, its name with extension and the date it was attached.
        /// </summary>
        public static List<ActivityAttachment> GetAttachments(string cardCode)
        {
            var attachments = new List<ActivityAttachment>();

            var command = new DataLayerCommand("SELECT ATC1.trgtPath, ATC1.FileName, ATC1.FileExt, ATC1.Date FROM OCLG INNER JOIN ATC1 ON ATC1.AbsEntry = OCLG.AtcEntry WHERE OCLG.CardCode = @CardCode ORDER BY ATC1.AbsEntry, ATC1.Line");
            command.AddParameter("@CardCode", cardCode);

            var records = DataLayer.GetRecords(command);
            try
            {
                foreach (var row in records.Rows)
                {
                    var fileName = row.GetValueAsString("FileName");
                    var extension = row.GetValueAsString("FileExt");
                    if (!string.IsNullOrEmpty(extension))
                    {
                        fileName += "." + extension;
                    }

                    attachments.Add(new ActivityAttachment(row.GetValueAsString("trgtPath") + "\\" + fileName, fileName, row.GetValueAsDateTime("Date")));
                }
            }
            finally
            {
                records.Close();
            }

            return attachments;
        }
    }
}
