// Stands in for an Exchange mail message: saved, it lands in the mail drop folder's Drafts; sent, it leaves Drafts
// and lands in the mail drop folder, from the service's user.
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum BodyType
    {
        HTML,
        Text
    }

    public class MessageBody
    {
        public MessageBody(string text)
        {
            Text = text;
            BodyType = BodyType.HTML;
        }

        internal string Text { get; private set; }
        public BodyType BodyType { get; set; }

        public static implicit operator MessageBody(string text)
        {
            return new MessageBody(text);
        }
    }

    public class EmailAddressCollection : List<string>
    {
    }

    public class AttachmentCollection
    {
        internal readonly List<KeyValuePair<string, byte[]>> Files = new List<KeyValuePair<string, byte[]>>();

        /// <summary>Attaches the file at fileName; its content is read now.</summary>
        public void AddFileAttachment(string fileName)
        {
            Files.Add(new KeyValuePair<string, byte[]>(Path.GetFileName(fileName), File.ReadAllBytes(fileName)));
        }
    }

    public class EmailMessage
    {
        private readonly ExchangeService _service;
        private string _draftFile;

        public EmailMessage(ExchangeService service)
        {
            _service = service;
            ToRecipients = new EmailAddressCollection();
            CcRecipients = new EmailAddressCollection();
            BccRecipients = new EmailAddressCollection();
            Attachments = new AttachmentCollection();
        }

        public string Subject { get; set; }
        public MessageBody Body { get; set; }
        public EmailAddressCollection ToRecipients { get; private set; }
        public EmailAddressCollection CcRecipients { get; private set; }
        public EmailAddressCollection BccRecipients { get; private set; }
        public AttachmentCollection Attachments { get; private set; }

        public void Save()
        {
            // A second Save replaces the earlier draft file here, while EWS throws on Save for an
            // item that already has an id and expects Update instead.
            if (_draftFile != null)
                MailDrop.Delete(_draftFile);
            _draftFile = Write(true);
        }

        public void SendAndSaveCopy()
        {
            if (_draftFile != null)
                MailDrop.Delete(_draftFile);
            _draftFile = null;
            Write(false);
        }

        private string Write(bool draft)
        {
            string from = _service.Credentials == null ? null : _service.Credentials.Username;
            MessageBody body = Body ?? new MessageBody(string.Empty);
            return MailDrop.Write(draft, from, string.Join(";", ToRecipients), string.Join(";", CcRecipients), string.Join(";", BccRecipients),
                Subject, body.BodyType == BodyType.HTML, body.Text, Attachments.Files);
        }
    }
}
