/*
 * Immutable record of one attachment, holding a folder path, a file name and a date that the
 * constructor sets and that are read-only outside the class.
 */
namespace B1DocumentManager.Model
{
    internal class ActivityAttachment
    {
        public string Path { get; private set; }
        public string Filename { get; private set; }
        public System.DateTime AttachmentDate { get; private set; }

        public ActivityAttachment(string path, string filename, System.DateTime attachmentDate)
        {
            Path = path;
            Filename = filename;
            AttachmentDate = attachmentDate;
        }
    }
}
