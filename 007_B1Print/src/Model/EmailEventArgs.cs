/*
 * Event data carrying an email send type, fixed by the constructor.
 */
using System;

namespace B1Print.Model
{
    public class EmailEventArgs : EventArgs
    {
        public EmailEventArgs(EmailSendType emailType)
        {
            EmailType = emailType;
        }

        public EmailSendType EmailType { get; private set; }

    }
}
