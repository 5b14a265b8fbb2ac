// Stands in for an Outlook mail item: recipients (";"-separated), subject, body and attachments, saved as a draft
// or sent into the mail drop folder.
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Outlook
{
    public interface _MailItem
    {
        string To { get; set; }
        string CC { get; set; }
        string BCC { get; set; }
        string Subject { get; set; }
        string Body { get; set; }
        string HTMLBody { get; set; }
        OlBodyFormat BodyFormat { get; set; }
        Attachments Attachments { get; }
        void Save();
        void Send();
    }

    public class MailItem : _MailItem
    {
        private string _draftFile;
        private string _htmlBody;

        public MailItem()
        {
            Attachments = new Attachments();
            BodyFormat = OlBodyFormat.olFormatPlain;
        }

        public string To { get; set; }
        public string CC { get; set; }
        public string BCC { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public OlBodyFormat BodyFormat { get; set; }
        public Attachments Attachments { get; private set; }

        /// <summary>Setting an HTML body makes the item an HTML mail.</summary>
        public string HTMLBody
        {
            get { return _htmlBody; }
            set
            {
                _htmlBody = value;
                BodyFormat = OlBodyFormat.olFormatHTML;
            }
        }

        /// <summary>Saves the item into the Drafts folder (over its earlier draft).</summary>
        public void Save()
        {
            DeleteDraft();
            _draftFile = Write(true);
        }

        /// <summary>Sends the item: it lands in the mail drop folder and leaves Drafts.</summary>
        public void Send()
        {
            DeleteDraft();
            Write(false);
        }

        private string Write(bool draft)
        {
            bool html = BodyFormat == OlBodyFormat.olFormatHTML;
            return MailDrop.Write(draft, null, To, CC, BCC, Subject, html, html ? HTMLBody : Body, Attachments.Files);
        }

        private void DeleteDraft()
        {
            if (_draftFile != null)
                MailDrop.Delete(_draftFile);
            _draftFile = null;
        }
    }

    public class Attachments
    {
        internal readonly List<KeyValuePair<string, byte[]>> Files = new List<KeyValuePair<string, byte[]>>();

        /// <summary>Attaches the file at Source (a path); its content is read now.</summary>
        public void Add(object Source)
        {
            var path = (string)Source;
            Files.Add(new KeyValuePair<string, byte[]>(Path.GetFileName(path), File.ReadAllBytes(path)));
        }
    }
}
