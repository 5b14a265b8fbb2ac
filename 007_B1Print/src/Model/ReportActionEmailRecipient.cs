/*
 * Describes one email recipient of a report action: the recipient type (such as To), how its
 * address is found, and a direct address and email category, all set once in the constructor.
 */
namespace B1Print.Model
{
    public class ReportActionEmailRecipient
    {
        public RecipientType Type { get; private set; }
        public RecipientEmailType EmailType { get; private set; }
        public string DirectEmail { get; private set; }
        public string EmailCategory { get; private set; }

        public ReportActionEmailRecipient(RecipientType type, RecipientEmailType emailType, string directEmail, string emailCategory)
        {
            Type = type;
            EmailCategory = emailCategory;
            EmailType = emailType;
            DirectEmail = directEmail;
        }
    }
}
